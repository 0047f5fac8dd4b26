using System.Collections.Generic;
using System.Text;

namespace BelbeTraSystem.Data
{
    /// <summary>
    /// Statements that the services ask the data access layer to build (SQL.create(provider)...),
    /// written in T-SQL; they are translated where the database is MySQL.
    /// </summary>
    public partial class DataAccessLayer
    {
        /// <summary>
        /// Every URL with its name, marked selected when its key is among urlKeys and always-deny
        /// when among urlAlwaysDenyKeys (comma separated lists).
        /// </summary>
        public string GetUrlByKey(string urlKeys, string urlAlwaysDenyKeys)
        {
            return string.Format(@"select case when url.url_key in ('{0}') then N'Y' else N'N' end as selected,
case when url.url_key in ('{1}') then N'Y' else N'N' end as always_deny, 0 as deny_url_type, url_key, web_site_name, url,
web_site_name + N'(' + url + N')' as name, url_title, N'' as allow_time, url_description
from url", KeyList(urlKeys), KeyList(urlAlwaysDenyKeys));
        }

        /// <summary>
        /// Puts the apply memo (parameter @policy_apply_memo) in front of each item's apply history,
        /// making the history of an item that has none.
        /// </summary>
        public string getProcessApplyHistorySQL(string memo, List<string> itemKeys, string denySettingType)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string itemKey in itemKeys)
            {
                string key = (itemKey ?? string.Empty).Replace("'", "''");
                int type = denySettingType == "1" ? 1 : 0;
                if (isMySQL)
                {
                    sb.AppendFormat(@"INSERT INTO policy_apply_history (policy_apply_history_key, item_key, deny_setting_type, policy_apply_memo, is_offline_policy)
VALUES (UUID(), '{0}', {1}, @policy_apply_memo, 'N') ON DUPLICATE KEY UPDATE policy_apply_memo = CONCAT(@policy_apply_memo, policy_apply_memo);
", key, type);
                }
                else
                {
                    sb.AppendFormat(@"IF EXISTS (SELECT * FROM policy_apply_history WHERE item_key = '{0}')
UPDATE policy_apply_history SET policy_apply_memo = @policy_apply_memo + policy_apply_memo WHERE item_key = '{0}'
ELSE INSERT INTO policy_apply_history (policy_apply_history_key, item_key, deny_setting_type, policy_apply_memo) VALUES (NEWID(), '{0}', {1}, @policy_apply_memo);
", key, type);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The newest file-encryption password stored for the policy (column pwd).
        /// </summary>
        public string getPolicyFileEncryptPwd(string policyKey)
        {
            return string.Format(@"SELECT TOP 1 pwd FROM file_encrypt_pwd WHERE deny_rule_type = 1 AND encrypt_type = 2 AND main_key = '{0}'
ORDER BY create_date DESC, create_time DESC", (policyKey ?? string.Empty).Replace("'", "''"));
        }

        /// <summary>
        /// An INSERT for each row of the table, as BaseService.GetInsertSql writes one row.
        /// </summary>
        public StringBuilder GetInsertSQL(global::System.Data.DataTable table)
        {
            StringBuilder sb = new StringBuilder();
            foreach (global::System.Data.DataRow row in table.Rows)
            {
                sb.Append(BelbeTra.BLL.BaseService.GetInsertSql(row));
            }
            return sb;
        }

        private static string KeyList(string keys)
        {
            return (keys ?? string.Empty).Replace("'", "''").Replace(",", "','");
        }
    }
}
