using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Queries of the software licence pages.
    /// </summary>
    public class softwareLicenseService : BaseService
    {
        public static softwareLicenseService create()
        {
            return new softwareLicenseService();
        }

        /// <summary>
        /// The rows of the query, run with the parameters that the prepared statements carry
        /// (the first parameter list of each).
        /// </summary>
        public DataTable getDataTable(string sql, List<DataAccessLayer.ParameterPrepareSql> sqlList)
        {
            List<DbParameter> parameters = (sqlList ?? new List<DataAccessLayer.ParameterPrepareSql>())
                .Where(p => p.ParametersWithAll != null && p.ParametersWithAll.Count > 0)
                .SelectMany(p => p.ParametersWithAll[0]).ToList();
            return GetDAL().getTable(sql, parameters);
        }
    }
}
