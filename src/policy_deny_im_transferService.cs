/*
 * Loads the IM transfer deny rows of one policy key as policy_deny_im_transfer entities and
 * reports how long the query and mapping took.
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
	public class policy_deny_im_transferService : BaseService
	{
        public static policy_deny_im_transferService create()
        {
            return new policy_deny_im_transferService();
        }

        public List<policy_deny_im_transfer> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            List<policy_deny_im_transfer> talist = new List<policy_deny_im_transfer>();
            // The database type comes from the inherited isMySQL member, not da.isMySQL. On MySQL
            // the serial is selected as text through BIN_TO_UUID, and policy_key is compared
            // directly with the quoted key, whose quotes are doubled.
            string sql = string.Format(@"SELECT {0}, pdit.policy_key,pdit.im_name,pdit.deny_mode
FROM policy_deny_im_transfer pdit
where pdit.policy_key=N'{1}'", isMySQL ? "BIN_TO_UUID(pdit.serial) as serial" : "pdit.serial", policy_key?.Replace("'", "''"));
            // The stopwatch spans both the query and the mapping, and the elapsed milliseconds go
            // to WriteSpendTimeWithMethod.
            System.Diagnostics.Stopwatch s = new System.Diagnostics.Stopwatch();
            s.Start();
            talist = (from r in da.getTable(sql).AsEnumerable()
                      select new policy_deny_im_transfer
                      {
                          // serial has no NULL check: it is parsed from text on MySQL and read as
                          // a Guid otherwise, so a malformed or null value throws instead of
                          // defaulting.
                          serial = isMySQL ? Guid.Parse(r.Field<string>("serial")) : r.Field<Guid>("serial"),
                          policy_key = (r.IsNull("policy_key") ? string.Empty : r.Field<string>("policy_key")),
                          im_name = (r.IsNull("im_name") ? string.Empty : r.Field<string>("im_name")),
                          deny_mode = (r.IsNull("deny_mode") ? string.Empty : r.Field<string>("deny_mode")),
                      }).ToList();
            s.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(s.Elapsed.TotalMilliseconds);
            return talist;
        }
        public policy_deny_im_transferService()
        {

        }

	}
}
