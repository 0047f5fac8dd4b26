/*
 * Reads and writes the deny_setting record that holds the deny mode. Save clears the table and
 * inserts one row under a fixed key with deny_rule_type 1. GetCount counts rows of that rule type,
 * and GetDenySetting2 reads deny_setting_type back from the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;

namespace BelbeTra.BLL
{
    public class deny_settingService : BaseService
    {
        /// <summary>
        /// Both create and instance return a new object, and the private constructor leaves these
        /// as the only ways to get one.
        /// </summary>
        public static deny_settingService create()
        {
            return new deny_settingService();
        }
        private deny_settingService()
        {
        }

        public static deny_settingService instance
        {
            get { return new deny_settingService(); }
        }

        public int GetCount()
        {
            // -1 is returned only when the query gives back no row at all.
            int count = -1;
            DataTable dt = null;
            string sql = @"select count(*) as cnt from deny_setting where deny_rule_type = 1";
            dt = conn.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                count = Convert.ToInt32(dt.Rows[0]["cnt"]);
            }
            return count;
        }

        /// <summary>
        /// 保存deny_setting`s type
        /// </summary>
        /// <returns></returns>
        public Result Save(int deny_setting_type)
        {
            // Result is filled field by field, then replaced by the outcome of the statement
            // below.
            Result result;
            result.Error = false;
            result.Value = string.Empty;
            // Any value other than 1 is stored as 0, so the column holds only 0 or 1.
            deny_setting_type = deny_setting_type.Equals(1) ? 1 : 0;
            // The delete and the insert run as one batch, so the table ends up holding just this
            // row. deny_rule_type is 1, so GetCount sees this row.
            String strSql = String.Format(@"delete from deny_setting;insert into deny_setting(deny_setting_key,deny_setting_type,deny_rule_type) 
values ('{0}',{1},1);", "C2F4AAE4-4D2C-4EEB-8A05-A0D8B44068B5", deny_setting_type);
            result = SQL.getDAL().ExecuteNoneQuery(strSql);
            return result;
        }

        public int GetDenySetting2()
        {
            int desySetting = 0;
            DataTable dt = SQL.getDAL().getTable("select deny_setting.* from deny_setting");
            if (dt.Rows.Count > 0)
            {
                // With no row, or with a value that does not parse, the result stays 0.
                Int32.TryParse(dt.Rows[0]["deny_setting_type"].ToString(), out desySetting);
            }
            return desySetting;
        }
    }
}
