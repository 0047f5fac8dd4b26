/*
 * Loads the NIC whitelist links of one policy as policy_nic_white_list entities, with each key
 * column returned as text for the current database type, and reports the elapsed time.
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
	public class policy_nic_white_listService : BaseService
	{
        public static policy_nic_white_listService create()
        {
            return new policy_nic_white_listService();
        } 


        public List<policy_nic_white_list> GetPloicyFKDataBySerialForEntity(string policy_key)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string sqlSerial = DataAccessLayer.GuidToStr(da.isMySQL, "serial", "serial");
            string sqlPolicyKey = DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "policy_key");
            string sqlWherePolicyKey = DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "");
            string sqlWhitelistKey = DataAccessLayer.GuidToStr(da.isMySQL, "whitelist_key", "whitelist_key");
            // With an empty alias, sqlWherePolicyKey is the text form of policy_key, compared here
            // with the given key after its quotes are doubled.
            string sql = $@"SELECT {sqlSerial},{sqlPolicyKey},{sqlWhitelistKey}
                FROM policy_nic_white_list 
                WHERE {sqlWherePolicyKey}=N'{policy_key?.Replace("'", "''")}'";
            System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();
            s.Start();
            // Each column arrives as text from GuidToStr and is read as a string, and NULL becomes
            // an empty string.
            List<policy_nic_white_list> lstresult = (from r in da.getTable(sql).AsEnumerable()
                                          select new policy_nic_white_list
                                          {
                                              serial = (r.IsNull("serial") ? string.Empty : r.Field<string>("serial")),
                                              policy_key = (r.IsNull("policy_key") ? string.Empty : r.Field<string>("policy_key")),
                                              whitelist_key = (r.IsNull("whitelist_key") ? string.Empty : r.Field<string>("whitelist_key")),
                                          }).ToList();
            s.Stop();
            // The stopwatch covers both the query and the mapping before the time is reported.
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(s.Elapsed.TotalMilliseconds);
            return lstresult;
        }

        public policy_nic_white_listService()
        {

        }
	}
}
