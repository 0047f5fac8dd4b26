/*
 * Reads and rebuilds the policy_vpn rows that link a policy to VPN entries, building SQL through
 * the data-access layer from SQL.getDAL(). Key strings pass through StrToGuid, and key columns are
 * read through GuidToStr, so one query shape serves both the isMySQL and the non-MySQL branch. The
 * read methods run their queries at once. The write methods only return ParameterPrepareSql
 * batches for the caller to run. GetDeletePPS clears every row of a policy, and GetInsertPPS adds
 * one row per VPN, which together rewrite a policy's VPN list.
 */
using BelbeTraSystem.Data;
using System;
using System.Text;
// system 
using System.Collections.Generic;
using System.Linq;
using BelbeTra.Entity;
using BelbeTraSystem.System;
using BelbeTra.DAL;
using BelbeTraLibrary.ExtensionMethods;
using System.Diagnostics;
using System.Data;

namespace BelbeTra.BLL
{
    public class policy_vpnService : BaseService
    {
        /// <summary>
        /// Returns a new instance on each call; nothing is cached or shared between instances here.
        /// </summary>
        public static policy_vpnService create()
        {
            return new policy_vpnService();
        }

        public List<policy_vpn> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            // Wraps the single key in a one-element list, so its results and logging are exactly
            // those of the list version.
            return GetAllpolicy_vpnForProcess(new List<string>() { policy_key });
        }

        public List<policy_vpn> GetAllpolicy_vpnForProcess(List<string> allPolicyKeys)
        {
            var sql = SQL.getDAL();
            // The converted keys are pasted straight into the SQL text; they are not passed as
            // parameters.
            var sAllPolicyKeys = allPolicyKeys.Select(i => DataAccessLayer.StrToGuid(sql.isMySQL, i)).ToList();
            // The extra null keeps the IN list from ever being empty. With no keys the query
            // becomes "IN (null)", which matches no rows instead of being a syntax error.
            sAllPolicyKeys.Add("null");
            // Each key column is passed along with the name that the row mapping below reads back
            // ("policy_key", "serial", "vpn_key").
            string sql_policy_key = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "policy_key");
            string sPSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "serial", "serial");
            string sAVpnKey = DataAccessLayer.GuidToStr(sql.isMySQL, "vpn_key", "vpn_key");

            var strSql = $@"SELECT {sPSerial},{sql_policy_key},{sAVpnKey} FROM policy_vpn WHERE policy_key IN ({string.Join(",", sAllPolicyKeys)})";
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Any column that comes back as DBNull becomes an empty string, so the returned
            // policy_vpn objects never carry null fields.
            var result = sql.getTable(strSql).AsEnumerable().Select(i =>
            {
                return new policy_vpn()
                {
                    serial = i.IsNull("serial") ? string.Empty : i.Field<String>("serial"),
                    policy_key = i.IsNull("policy_key") ? string.Empty : i.Field<String>("policy_key"),
                    vpn_key = i.IsNull("vpn_key") ? string.Empty : i.Field<String>("vpn_key")
                };
            }).ToList();
            sw.Stop();
            // The timing covers both the query and the mapping to objects. It is reported in
            // milliseconds.
            ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);

            return result;
        }

        public List<vpn> get_vpn_for_deny_vpn_group(List<string> lstKeys)
        {
            var sql = SQL.getDAL();
            // Works on a DeepClone of lstKeys, then adds null so that an empty list still yields a
            // valid IN clause.
            var sAllPolicyKeys = lstKeys.DeepClone().Select(i => DataAccessLayer.StrToGuid(sql.isMySQL, i)).ToList();
            sAllPolicyKeys.Add("null");

            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "serial", "serial");
            // Returns every vpn row, not only the matching ones, with selected marking membership.
            // For example, keys {A} against vpn rows A and B gives A → 'Y' and B → 'N'. The
            // brackets quote desc because it is a reserved word.
            var strSql = $"SELECT CASE WHEN serial IN ({string.Join(",", sAllPolicyKeys)}) THEN N'Y' ELSE N'N' END AS selected,{sSerial},adapter, [desc] FROM vpn; ";

            List<vpn> items = sql.getTable(strSql).AsEnumerable().Select(i =>
            {
                return new vpn()
                {
                    selected = i.IsNull("selected") ? "N" : i.Field<String>("selected"),
                    serial = i.IsNull("serial") ? string.Empty : i.Field<String>("serial"),
                    adapter = i.IsNull("adapter") ? string.Empty : i.Field<String>("adapter"),
                    desc = i.IsNull("desc") ? string.Empty : i.Field<String>("desc")
                };
            }).ToList();

            return items;
        }

        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string policy_key, List<policy_vpn> LstPolicyVpn)
        {
            List<DataAccessLayer.ParameterPrepareSql> result = new List<DataAccessLayer.ParameterPrepareSql>();
            var sql = SQL.getDAL();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);
            var sPolicyVpnSelect = new StringBuilder();
            // Computed once and pasted unchanged into every INSERT statement below.
            string pSerialText = DataAccessLayer.SerialByDBType(sql.isMySQL);

            // Appends one INSERT per list element into a single SQL string. An empty list produces
            // one batch entry whose sql is empty.
            foreach (var item in LstPolicyVpn)
            {
                string pVpnKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, item.vpn_key);
                sPolicyVpnSelect.AppendFormat($@"
INSERT INTO policy_vpn(serial ,policy_key ,vpn_key) VALUES ({pSerialText},{pPolicyKeyText},{pVpnKeyText});
");
            }

            // The result always holds exactly one entry with no parameters attached.
            var strSql = new DataAccessLayer.ParameterPrepareSql();
            strSql.sql = sPolicyVpnSelect.ToString();
            result.Add(strSql);

            return result;
        }

        public List<DataAccessLayer.ParameterPrepareSql> GetDeletePPS(string policy_key)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();
            var sql = SQL.getDAL();

            DataAccessLayer.ParameterPrepareSql strSqlPolicy_vpn = new DataAccessLayer.ParameterPrepareSql();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);
            // Removes every VPN link of the policy. Pairing it with GetInsertPPS replaces the list
            // instead of adding to it.
            strSqlPolicy_vpn.sql = $"DELETE FROM policy_vpn WHERE policy_key = {pPolicyKeyText};";
            result.Add(strSqlPolicy_vpn);
            return result;
        }
    }
}
