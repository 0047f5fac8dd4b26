using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    /// <summary>
    /// The services' entity context: it holds the store (BelbeTraEntities) that their queries run on.
    /// </summary>
    public class BelbeTraEntitiesBILLContext
    {
        private readonly BelbeTraEntities entities = new BelbeTraEntities();

        public BelbeTraEntities BelbeTraEntities
        {
            get { return entities; }
        }
    }

    /// <summary>
    /// Runs store queries through the data access layer and gives each row back as an item: a
    /// simple type takes the first column, a class takes the columns of its properties' names.
    /// Each query opens and closes its own connection, so none stays open (Connection is null).
    /// </summary>
    public class BelbeTraEntities
    {
        public int? CommandTimeout { get; set; }

        public DbConnection Connection
        {
            get { return null; }
        }

        public IEnumerable<T> ExecuteStoreQuery<T>(string sql)
        {
            DataAccessLayer dal = BelbeTraSystem.Data.SQL.getDAL();
            dal.CommandTimeout = CommandTimeout ?? 0;
            DataTable table = dal.getTable(sql);
            List<T> items = new List<T>();
            bool simple = typeof(T) == typeof(string) || typeof(T).IsValueType;
            foreach (DataRow row in table.Rows)
            {
                if (simple)
                {
                    items.Add(row.IsNull(0) ? default(T) : (T)DataAccessLayer.ToType(row[0], typeof(T)));
                    continue;
                }
                T item = Activator.CreateInstance<T>();
                foreach (PropertyInfo property in typeof(T).GetProperties())
                {
                    if (table.Columns.Contains(property.Name))
                    {
                        BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(property, item, row[property.Name]);
                    }
                }
                items.Add(item);
            }
            return items;
        }
    }
}
