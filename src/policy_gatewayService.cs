/*
 * Reads the gateways of a policy, and lists all gateways with a selected flag that marks the keys
 * passed in. MySQL is detected by provider name, and on MySQL serials are read as text with
 * BIN_TO_UUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using BelbeTraLibrary;
using System.Data;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraEnum = BelbeTraSystem.Enum;
using BelbeTraDB = BelbeTraSystem.Data;
using BelbeTraModel = BelbeTra.Entity.Model;
using DataAccessLayer = BelbeTraSystem.Data.DataAccessLayer;
using ParameterPrepareSql = BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql;
using BelbeTraSystem.System;

namespace BelbeTra.BLL
{
    public class policy_gatewayService : BaseService
    {
        public static new policy_gatewayService create()
        {
            return new policy_gatewayService();
        }

        public List<policy_gateway> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            // desc is bracketed because it is an SQL keyword.
            string sql = string.Format(@"SELECT serial,policy_key,mac,[desc],gateway_key FROM policy_gateway WHERE policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"));
            List<policy_gateway> lst = new List<policy_gateway>();
            DataAccessLayer dal = SQL.getDAL();

            #region take time
            Stopwatch watch = new Stopwatch();
            watch.Start();
            lst = dal.getItems<policy_gateway>(sql);
            watch.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            #endregion

            return lst;
        }

        /// <summary>
        /// Keys is a list of serials joined by "','". It is split on that separator, quotes inside
        /// each part are doubled, and the parts are joined back. Example: "k1','k2" gives in
        /// ('k1','k2'). A null or empty Keys gives in (''). selected is 'Y' for listed gateways and
        /// 'N' for the rest.
        /// </summary>
        public DataTable get_gateway_for_deny_gateway_group(string Keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            // On SQL Server the serial is cast to text for the IN comparison. The plain serial
            // column is returned as is.
            string sql_serial = "cast(serial as varchar(50))";
            string sqlM_serial = "serial";
            if (dal.ProviderName == "MySql.Data.MySqlClient")
            {
                sql_serial = "BIN_TO_UUID(serial)";
                sqlM_serial = "BIN_TO_UUID(serial) as serial";
            }
            string keyList = string.Join("','", (Keys ?? string.Empty)
                .Split(new string[] { "','" }, StringSplitOptions.None)
                .Select(k => k.Replace("'", "''")));
            string sql = string.Format(@"select case when {0} in ('{1}') then N'Y' else N'N' end as selected,{2},mac,[desc] from gateway; ", sql_serial, keyList, sqlM_serial);

            DataTable dt = dal.getTable(sql);
            // selected is made writable so its values can be changed in the returned table.
            dt.Columns["selected"].ReadOnly = false;
            return dt;
        }
    }
}
