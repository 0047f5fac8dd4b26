using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public partial class BaseService
    {
        private readonly BelbeTraEntitiesBILLContext entitiesContext = new BelbeTraEntitiesBILLContext();

        /// <summary>
        /// The entity context that the services run their store queries on.
        /// </summary>
        protected BelbeTraEntitiesBILLContext BelbeTraEntitiesBILLContext
        {
            get { return entitiesContext; }
        }

        /// <summary>
        /// True when keys is a comma-separated list of quoted keys or numbers, as the log services'
        /// DeleteLog and TransferLog put it into their SQL.
        /// </summary>
        protected static bool IsKeyList(string keys)
        {
            return keys != null && System.Text.RegularExpressions.Regex.IsMatch(keys, @"^\s*('[\w\-]*'|-?[0-9]+)\s*(,\s*('[\w\-]*'|-?[0-9]+)\s*)*\z");
        }

        /// <summary>
        /// The services' name for BelbeTraSystem.Data.SQL, which hands out the data access layer.
        /// </summary>
        public static class SQL
        {
            public static DataAccessLayer getDAL()
            {
                return BelbeTraSystem.Data.SQL.getDAL();
            }

            public static DataAccessLayer create(string providerName)
            {
                return BelbeTraSystem.Data.SQL.create(providerName);
            }
        }
    }
}
