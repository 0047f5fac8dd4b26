/*
 * Maintains policy_priority rows, which tie an item key to priority item keys for a deny setting
 * type and offline flag, and records touched item keys in policy_apply_change. Insert and Delete
 * each send one multi-statement batch through a single ExecuteNoneQuery call. The lookup method
 * maps the rows it reads to entities and logs its elapsed time. isMySQL picks the SQL dialect
 * throughout.
 */
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelbeTra.BLL
{
    public class policy_priorityService:BaseService
    {
        public static policy_priorityService create() {
            return new policy_priorityService();
        }

        /// <summary>
        /// Doubles single quotes, and on MySQL doubles backslashes too, so O'Neil becomes O''Neil.
        /// A null value stays null, and string.Format and string.Join render it as an empty
        /// literal.
        /// </summary>
        private string SqlText(string value)
        {
            if (value == null) return null;
            string escaped = value.Replace("'", "''");
            return isMySQL ? escaped.Replace("\\", "\\\\") : escaped;
        }

        /// <summary>
        /// Only text that parses as an int is emitted, in invariant form: "7" gives 7, while "x" or
        /// null gives NULL. A filter such as deny_setting_type=NULL then matches no rows.
        /// </summary>
        private static string SqlNumber(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString(CultureInfo.InvariantCulture) : "NULL";
        }

        /// <summary>
        /// Replaces the priorities of each item key by deleting the old rows first. It then adds
        /// one policy_priority row per item and priority pair, and one policy_apply_change row per
        /// item, so 2 items and 3 priorities give 6 plus 2 inserts. An empty item list gives IN
        /// ('') and no inserts.
        /// </summary>
        public Result Insert(string denyBy, string is_offline_policy, List<string> lstitem_key, List<string> lstpriority_item_key)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sb = new StringBuilder();            
            // The deletes come first in the batch, because placed after the inserts they would
            // remove the new rows too.
            sb.AppendFormat("DELETE from policy_priority WHERE is_offline_policy='{0}' AND deny_setting_type={1} AND item_key IN ('{2}');", SqlText(is_offline_policy), SqlNumber(denyBy), string.Join("','", lstitem_key.Select(SqlText)));
            sb.AppendFormat("DELETE from policy_apply_change WHERE item_type={0} AND item_key IN ('{1}');", SqlNumber(denyBy), string.Join("','", lstitem_key.Select(SqlText)));                                 
            var serialExp = isMySQL ? "UUID_TO_BIN(UUID())" : "newid()";
            foreach (string str_item_key in lstitem_key)
            {
                foreach (string priority_item_key in lstpriority_item_key)
                {
                    sb.AppendFormat(@"INSERT INTO policy_priority
           (serial
           ,item_key
           ,deny_setting_type
           ,priority_item_key
           ,is_offline_policy)
     VALUES({0},N'{1}',{2},N'{3}',N'{4}');", serialExp, SqlText(str_item_key), SqlNumber(denyBy), SqlText(priority_item_key), SqlText(is_offline_policy));

                }
                sb.AppendFormat(@"INSERT INTO policy_apply_change
           (serial
           ,item_type
           ,item_key)
     VALUES
           ({0}
           ,{1}
           ,'{2}');", isMySQL ? "uuid()" : "newid()", SqlNumber(denyBy), SqlText(str_item_key));
            }
            result = dal.ExecuteNoneQuery(sb.ToString());
            return result;
        }       
        /// <summary>
        /// Runs the same two deletes as Insert without adding any rows.
        /// </summary>
        public Result Delete(string denyBy, string is_offline_policy, List<string> lstitem_key)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("DELETE from policy_priority WHERE is_offline_policy='{0}' AND deny_setting_type={1} AND item_key IN ('{2}');", SqlText(is_offline_policy), SqlNumber(denyBy), string.Join("','", lstitem_key.Select(SqlText)));
            sb.AppendFormat("DELETE from policy_apply_change WHERE item_type={0} AND item_key IN ('{1}');", SqlNumber(denyBy), string.Join("','", lstitem_key.Select(SqlText)));
            result = dal.ExecuteNoneQuery(sb.ToString());
            return result;
        }
        public List<Entity.policy_priority> GetPloicyFKDataBySerialForEntity(string item_key,string is_offline_policy,string denyBy)
        {
            DataAccessLayer dal = SQL.getDAL();

            var serial_exp = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            // ISNULL lets rows with a null offline flag match 'N' and rows with a null deny type
            // match 0.
            string sql = string.Format(@"SELECT {0},item_key,deny_setting_type,priority_item_key,is_offline_policy
                FROM policy_priority 
                WHERE item_key=N'{1}' AND ISNULL(is_offline_policy,'N')='{2}' AND ISNULL(deny_setting_type,0)={3}",serial_exp,SqlText(item_key),SqlText(is_offline_policy),SqlNumber(denyBy));
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Null columns map to empty strings, or to 0 for deny_setting_type.
            List<policy_priority> list = dal.getTable(sql).AsEnumerable().Select(i => new policy_priority()
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                item_key = i.IsNull("item_key") ? string.Empty : i.Field<string>("item_key"),
                deny_setting_type = i.IsNull("deny_setting_type") ? 0 : i.Field<int>("deny_setting_type"),
                priority_item_key = i.IsNull("priority_item_key") ? string.Empty : i.Field<string>("priority_item_key"),
                is_offline_policy = i.IsNull("is_offline_policy") ? string.Empty : i.Field<string>("is_offline_policy"),
                
            }).ToList();
            sw.Stop();
            // Only the query and the mapping are timed before the milliseconds are logged.
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return list;
        }


        
    }
}
