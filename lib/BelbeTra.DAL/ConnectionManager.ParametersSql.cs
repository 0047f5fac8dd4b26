using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace BelbeTra.DAL
{
    public partial class ConnectionManager
    {
        /// <summary>
        /// One statement of a batch that ExecuteParameterSQL runs.
        /// </summary>
        public class ParametersSql
        {
            public string sql;
        }

        /// <summary>
        /// Runs the statements in one transaction, rolled back when one fails: iValue is the count
        /// of rows changed; a failure comes back as Error with its message.
        /// </summary>
        public BelbeTraLibrary.Commons.Result ExecuteParameterSQL(List<ParametersSql> statements)
        {
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result { Error = false, Value = string.Empty };
            using (Trans tran = new Trans())
            {
                try
                {
                    foreach (ParametersSql statement in statements.Where(s => !string.IsNullOrWhiteSpace(s.sql)))
                    {
                        result.iValue += ExecuteNonQuery(statement.sql, tran);
                    }
                    tran.Commit();
                    result.Value = result.iValue.ToString();
                }
                catch (DbException ex)
                {
                    tran.RollBack();
                    result.Error = true;
                    result.Value = ex.Message;
                }
            }
            return result;
        }
    }
}
