/*
 * Reads the print-app deny links of several policies at once. The 同步 region builds insert and
 * delete SQL text for these links without running it. There, GetDAL() is used only to learn the
 * database type, which decides how serials and keys are written.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTra.BLL
{
	public class policy_deny_print_appService : BaseService
	{
        public static policy_deny_print_appService create()
        {
            return new policy_deny_print_appService();
        } 

        /// <summary>
        /// Every key goes into one IN list with its quotes doubled. Example: keys p1 and p2 give IN
        /// (N'p1',N'p2').
        /// </summary>
        public List<policy_deny_print_app> GetPloicyFKDataBySerialForEntity(List<string> Lstpolicy_key)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string sqlSerial = DataAccessLayer.GuidToStr(da.isMySQL, "serial", "serial");
            string sqlPolicyKey =DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "policy_key");
            string sqlWherePolicyKey = DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "");
            // With a column name as the alias, GuidToStr returns each column as text under its own
            // name, which is why all three fields below are read as strings.
            string sqlAppKey =DataAccessLayer.GuidToStr(da.isMySQL, "app_key", "app_key");
            string sql = $@"SELECT {sqlSerial},{sqlPolicyKey},{sqlAppKey}
                FROM policy_deny_print_app 
                WHERE {sqlWherePolicyKey} IN (N'{string.Join("',N'", Lstpolicy_key.Select(k => k?.Replace("'", "''"))) }')";
            System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();
            s.Start();
            List<policy_deny_print_app> lstresult = (from r in da.getTable(sql).AsEnumerable()
                select new policy_deny_print_app
                {
                    // A NULL column becomes an empty string instead of null.
                    serial = (r.IsNull("serial") ? string.Empty : r.Field<string>("serial")),
                    policy_key = (r.IsNull("policy_key") ? string.Empty : r.Field<string>("policy_key")),
                    app_key = (r.IsNull("app_key") ? string.Empty : r.Field<string>("app_key")),
                }).ToList();
            s.Stop();
            // The timing covers both the query and the mapping.
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(s.Elapsed.TotalMilliseconds);
            return lstresult;
        }
        #region 同步
        /// <summary>
        /// Returns a single insert statement with a new serial from SerialByDBType and both keys
        /// converted by StrToGuid; running it is left to the caller.
        /// </summary>
        public string GetInsertSQL(string policy_key, string app_key)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            DataAccessLayer da = GetDAL();

            string policy_key_guid = DataAccessLayer.StrToGuid(da.isMySQL, policy_key);
            string serial = DataAccessLayer.SerialByDBType(da.isMySQL);
            string app_key_guid = DataAccessLayer.StrToGuid(da.isMySQL, app_key);
            s.AppendFormat("insert into policy_deny_print_app(serial,policy_key,app_key) values({0},{1},{2});", serial, policy_key_guid, app_key_guid);
            return s.ToString();
        }

        /// <summary>
        /// Returns a delete for every link of the given policies, with the keys formatted as in
        /// GetPloicyFKDataBySerialForEntity.
        /// </summary>
        public string GetDeleteSQL(List<string> Lstpolicy_key)
        {
            string sqlWherePolicyKey = DataAccessLayer.GuidToStr(GetDAL().isMySQL, "policy_key", "");
            return $@"delete from policy_deny_print_app where {sqlWherePolicyKey} IN (N'{string.Join("',N'", Lstpolicy_key.Select(k => k?.Replace("'", "''"))) }');";
        }
        #endregion
    }
}
