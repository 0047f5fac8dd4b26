/*
 * Links policies to entries of the web_upload_backup_whitelist catalogue through rows in
 * policy_web_upload_backup_whitelist. The single-key read returns the whole catalogue with each
 * entry flagged as selected or not. The list read returns only linked entries, tagged with the
 * owning policy key. GetInsertPPS turns the entries flagged 'Y' into link rows. GetDeletePPS
 * clears one policy's links, and GetDeleteSql clears them across the customised policies of an
 * item. Insert and formatXml follow the same code as the backup settings service.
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
using System.Diagnostics;

namespace BelbeTra.BLL
{
    public class policy_web_upload_backup_whitelistService : BaseService
    {
        public static policy_web_upload_backup_whitelistService create()
        {
            return new policy_web_upload_backup_whitelistService();
        }
        /// <summary>
        /// The private constructor means instances come only from create().
        /// </summary>
        private policy_web_upload_backup_whitelistService()
        {

        }
        /// <summary>
        /// Copies a policy's policy_usb_devices rows under newSerial inside the given transaction,
        /// doubling quotes in both keys, and returns the affected-row count.
        /// </summary>
        public int Insert(string serial, string newSerial, Trans tran)
        {
            int result = 0;
            String sql = string.Empty;
            sql = string.Format("insert into policy_usb_devices\r\n" +
       "(policy_key,usb_key,read_only) select '{0}',usb_key,read_only from\r\n" +
                             "policy_usb_devices  WHERE policy_key=N'{1}'", newSerial?.Replace("'", "''"), serial?.Replace("'", "''"));
            result += conn.ExecuteNonQuery(sql, tran);
            return result;

        }
        private String formatXml(String xml)
        {
            return xml.Replace("&", "&amp;")
                         .Replace("<", "&lt;")
                         .Replace(">", "&gt;")
                         .Replace("\"", "&quot;")
                         .Replace("'", "&apos;");
        }

        public List<web_upload_backup_whitelist> GetByPolicyKey(string policy_key)
        {
            var sql = SQL.getDAL();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);
            string sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "wubw.serial", "serial");
            // The LEFT JOIN keeps every catalogue entry. selected is 'Y' only where this policy
            // has a link row. For example, catalogue entries A and B with a link to B give A → 'N'
            // and B → 'Y'. Duplicate link rows would repeat their catalogue entry.
            var strSql = string.Format(@"
            SELECT {0} ,wubw.title,wubw.url,wubw.memo,CASE WHEN pwubw.serial is null then 'N' else 'Y' end selected
              FROM web_upload_backup_whitelist wubw
              LEFT JOIN  (
               select * from  policy_web_upload_backup_whitelist
                 where policy_key ={1}
              ) pwubw ON wubw.serial=pwubw.whitelist_key
            ", sSerial, pPolicyKeyText);
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<web_upload_backup_whitelist> items = sql.getItems<web_upload_backup_whitelist>(strSql);
            sw.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);

            return items;
        }

        public List<web_upload_backup_whitelist> GetByPolicyKey(List<string> allPolicyKeys)
        {
            var sql = SQL.getDAL();
            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "wubw.serial", "serial");
            var sSerial1 = DataAccessLayer.GuidToStr(sql.isMySQL, "pwubw.policy_key", "policy_key");
            // Each key is converted with StrToGuidList, and null is added so that an empty key
            // list still yields a valid IN clause.
            var allPolicyKeysStrList = DataAccessLayer.StrToGuidList(sql.isMySQL, allPolicyKeys);
            allPolicyKeysStrList.Add("null");
            // Because of the INNER JOIN, only linked entries come back, one per link row, so an
            // entry shared by two policies appears twice with different policy_key values.
            string strSql = $@"
SELECT {sSerial} ,wubw.title,wubw.url,wubw.memo,CASE WHEN pwubw.serial is null then 'N' else 'Y' end selected,{sSerial1}
  FROM web_upload_backup_whitelist wubw
  INNER JOIN policy_web_upload_backup_whitelist pwubw
  ON wubw.serial=pwubw.whitelist_key
  where pwubw.policy_key in ({string.Join(",", allPolicyKeysStrList)});
";
            var result = sql.getItems<web_upload_backup_whitelist>(strSql);

            return result;
        }
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string policy_key, List<BelbeTra.Entity.web_upload_backup_whitelist> LstPolicyScrWaterMarkApp)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();
            var sql = SQL.getDAL();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);

            // Only entries whose selected is exactly "Y" are inserted; "y" or "N" are skipped. A
            // null selected throws a NullReferenceException here.
            var sWhiteListSelect = LstPolicyScrWaterMarkApp.Where(i => i.selected.Equals("Y")).ToList();
            var sInsertPolicyWhiteList = new StringBuilder();
            foreach (var item in sWhiteListSelect)
            {
                // Produces one INSERT per selected entry, each with the same policy key and that
                // entry's serial converted by StrToGuid.
                string pSerialText = DataAccessLayer.SerialByDBType(sql.isMySQL);
                string pSerialWhiteListText = DataAccessLayer.StrToGuid(sql.isMySQL, item.serial);
                sInsertPolicyWhiteList.AppendFormat($@"
INSERT INTO policy_web_upload_backup_whitelist
           (serial ,policy_key ,whitelist_key)
     VALUES ({pSerialText},{pPolicyKeyText},{pSerialWhiteListText});
");
            }

            // Always returns a single entry without parameters. If no entry is selected, its sql
            // is empty.
            var strSql = new DataAccessLayer.ParameterPrepareSql();
            strSql.sql = sInsertPolicyWhiteList.ToString();
            result.Add(strSql);

            return result;
        }

        public List<DataAccessLayer.ParameterPrepareSql> GetDeletePPS(string policy_key)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();
            var sql = SQL.getDAL();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);


            DataAccessLayer.ParameterPrepareSql strSqlPolicy_src_watermark_app = new DataAccessLayer.ParameterPrepareSql();
            // Deletes every whitelist link of the policy, so that GetInsertPPS can then write the
            // new selection.
            strSqlPolicy_src_watermark_app.sql = string.Format($"DELETE FROM policy_web_upload_backup_whitelist WHERE policy_key={pPolicyKeyText};");
            result.Add(strSqlPolicy_src_watermark_app);
            return result;
        }

        /// <summary>
        /// Builds a delete from policy_web_upload_backup_whitelist for every customized policy of the item
        /// whose offline flag equals _is_offline_policy; a null flag is treated as 'N'.
        /// </summary>
        public string GetDeleteSql(string item_key, string _is_offline_policy)
        {
            var sql = SQL.getDAL();
            var strSql = new StringBuilder();
            // The converted policy_key column with no alias, compared in the text against the raw
            // policy.serial values of the subquery.
            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "");
            //            删除属于该配置项的配置
            strSql.AppendFormat(@"
delete from policy_web_upload_backup_whitelist where {2} in
(
select serial from policy where item_key='{0}' and isnull(is_customize_policy,'N')='Y'
and isnull(is_offline_policy,'N')='{1}'
);", item_key?.Replace("'", "''"), _is_offline_policy?.Replace("'", "''"), sSerial);
            return strSql.ToString();
        }
    }
}
