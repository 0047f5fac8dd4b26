/*
 * Manages the per-policy settings row in policy_web_upload_backup. The read methods run at once
 * through getItems and log their elapsed time. The write methods return SQL text for the caller to
 * run: ParameterPrepareSql batches for insert, update and enable, and a plain string for delete.
 * Setting values travel as named parameters. Policy keys are pasted into the text instead, after
 * StrToGuid or after doubling single quotes. Insert is the only method that executes on its own:
 * it runs on the inherited conn inside the given Trans, and it copies policy_usb_devices rows
 * rather than rows of this table.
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
    public class policy_web_upload_backupService : BaseService
    {
        public enum WebUploadBackupEnableStatus { Y, N }

        public static policy_web_upload_backupService create()
        {
            return new policy_web_upload_backupService();
        }
        /// <summary>
        /// The private constructor means instances come only from create().
        /// </summary>
        private policy_web_upload_backupService()
        {

        }
        public int Insert(string serial, string newSerial, Trans tran)
        {
            int result = 0;
            String sql = string.Empty;
            // Copies every policy_usb_devices row of serial under newSerial, keeping usb_key and
            // read_only. Single quotes are doubled, so O'Brien becomes O''Brien. A null key turns
            // into an empty literal, because string.Format renders a null argument as "".
            sql = string.Format("insert into policy_usb_devices\r\n" +
       "(policy_key,usb_key,read_only) select '{0}',usb_key,read_only from\r\n" +
                             "policy_usb_devices  WHERE policy_key=N'{1}'", newSerial?.Replace("'", "''"), serial?.Replace("'", "''"));
            // Returns the affected-row count that ExecuteNonQuery reports for the copy.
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

        public List<policy_web_upload_backup> GetByPolicyKey(string policy_key)
        {
            var sql = SQL.getDAL();

            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "serial", "serial");
            var sPolicy_key = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "policy_key");
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);

            // The key is inserted into the text after StrToGuid, while the two key columns come
            // back through GuidToStr under their own names.
            var strSql = string.Format(@"
SELECT {0},{1},enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable
  FROM policy_web_upload_backup
  WHERE policy_key={2}", sSerial, sPolicy_key, pPolicyKeyText);
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<policy_web_upload_backup> items = sql.getItems<policy_web_upload_backup>(strSql);
            sw.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);

            return items;
        }

        public List<policy_web_upload_backup> GetByPolicyKey(List<string> Lstpolicy_key)
        {
            var sql = SQL.getDAL();

            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "serial", "serial");
            var sPolicy_key = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "policy_key");
            // Passing an empty second argument gives the converted column with no alias, for use
            // in the WHERE clause. Matching is therefore done against the converted text form of
            // policy_key.
            string COL_POLICY_KEY = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "");

            // Keys become N'…' literals with quotes doubled, not StrToGuid values. For example,
            // ["a","b'c"] gives IN (N'a',N'b''c'). An empty list gives IN (N''), and a null key is
            // joined as an empty string.
            var strSql = string.Format(@"
SELECT {0},{1},enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable
  FROM policy_web_upload_backup
  WHERE {2} IN (N'{3}')", sSerial, sPolicy_key, COL_POLICY_KEY, string.Join("',N'", Lstpolicy_key.Select(k => k?.Replace("'", "''"))));
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<policy_web_upload_backup> items = sql.getItems<policy_web_upload_backup>(strSql);
            sw.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);

            return items;
        }

        /// <summary>
        /// When psw is null, a freshly constructed entity is used, so every parameter carries that
        /// entity's default field values.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertPPS(string policy_key, policy_web_upload_backup psw = null)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();
            var strSql = new StringBuilder();
            var sql = SQL.getDAL();

            string pSerialText = DataAccessLayer.SerialByDBType(sql.isMySQL);
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);
            if (psw == null)
            {
                psw = new policy_web_upload_backup();
            }
            
            // Only serial and policy_key are pasted into the text. All seven settings go through
            // the single parameter set below.
            strSql.AppendFormat($@"
INSERT INTO policy_web_upload_backup(serial,policy_key,enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable) 
values({pSerialText},{pPolicyKeyText},@enable,@backup_path,@available_space_limit,@account,@password,@domain_name,@whitelist_enable);");

            var sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = strSql.ToString();
            // ParametersWithAll holds one set of parameters, which matches the single INSERT in
            // the text.
            sqlParam.ParametersWithAll = new List<List<System.Data.Common.DbParameter>> { new List<System.Data.Common.DbParameter> {
                sql.CreateParameter("@enable", psw.enable),
                sql.CreateParameter("@backup_path", psw.backup_path),
                sql.CreateParameter("@available_space_limit", psw.available_space_limit),
                sql.CreateParameter("@account", psw.account),
                sql.CreateParameter("@password", psw.password),
                sql.CreateParameter("@domain_name", psw.domain_name),
                sql.CreateParameter("@whitelist_enable", psw.whitelist_enable)
} };

            result.Add(sqlParam);

            return result;
        }

        /// <summary>
        /// Unlike the insert builders, psw is dereferenced without a null check, so it must be
        /// non-null. Every row of the policy has all seven settings overwritten.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetUpdatePPS(string policy_key, policy_web_upload_backup psw)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();

            var sql = SQL.getDAL();
            var strSql = new StringBuilder();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);

            strSql.AppendFormat(@"
UPDATE policy_web_upload_backup SET enable=@enable,backup_path=@backup_path,available_space_limit=@available_space_limit,account=@account,password=@password
,domain_name=@domain_name,whitelist_enable=@whitelist_enable
WHERE policy_key={0};
", pPolicyKeyText, psw.enable);
            DataAccessLayer.ParameterPrepareSql sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = strSql.ToString();
            sqlParam.ParametersWithAll = new List<List<System.Data.Common.DbParameter>> { new List<System.Data.Common.DbParameter> {
                sql.CreateParameter("@enable", psw.enable),
                sql.CreateParameter("@backup_path", psw.backup_path),
                sql.CreateParameter("@available_space_limit", psw.available_space_limit),
                sql.CreateParameter("@account", psw.account),
                sql.CreateParameter("@password", psw.password),
                sql.CreateParameter("@domain_name", psw.domain_name),
                sql.CreateParameter("@whitelist_enable", psw.whitelist_enable)
} };
            result.Add(sqlParam);
            return result;
        }

        /// <summary>
        /// Changes only enable and leaves the other settings untouched.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetEnablePPS(string policy_key, string sEnable)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();

            var sql = SQL.getDAL();
            var strSql = new StringBuilder();
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);

            strSql.AppendFormat(@"
UPDATE policy_web_upload_backup SET enable=@enable
WHERE policy_key={0};
", pPolicyKeyText);
            DataAccessLayer.ParameterPrepareSql sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = strSql.ToString();
            sqlParam.ParametersWithAll = new List<List<System.Data.Common.DbParameter>> { new List<System.Data.Common.DbParameter> {
                // sEnable passes through ConvertObjToString with "N" supplied as its second
                // argument.
                sql.CreateParameter("@enable", BelbeTraLibrary.Commons.Convert.ConvertObjToString(sEnable, "N"))
} };
            result.Add(sqlParam);
            return result;
        }

        /// <summary>
        /// Returns a plain string rather than a ParameterPrepareSql, because nothing here is
        /// parameterised.
        /// </summary>
        public string GetDeleteSql(string item_key, string _is_offline_policy)
        {
            var sql = SQL.getDAL();
            var strSql = new StringBuilder();
            // This is the converted policy_key column, which the text compares against the
            // unconverted policy.serial values of the subquery.
            var sSerial = DataAccessLayer.GuidToStr(sql.isMySQL, "policy_key", "");
            //            删除属于该配置项的配置
            strSql.AppendFormat(@"
delete from policy_web_upload_backup where {2} in
(
select serial from policy where item_key='{0}' and isnull(is_customize_policy,'N')='Y'
and isnull(is_offline_policy,'N')='{1}'
);", item_key?.Replace("'", "''"), _is_offline_policy?.Replace("'", "''"), sSerial);
            return strSql.ToString();
        }
        /// <summary>
        /// Builds the same statement and parameter set as GetInsertPPS; only the whitespace inside
        /// the SQL text differs.
        /// </summary>
        public List<DataAccessLayer.ParameterPrepareSql> GetInsertSql(string policy_key, policy_web_upload_backup psw = null)
        {
            var result = new List<DataAccessLayer.ParameterPrepareSql>();

            var sql = SQL.getDAL();
            var strSql = new StringBuilder();

            string pSerialText = DataAccessLayer.SerialByDBType(sql.isMySQL);
            string pPolicyKeyText = DataAccessLayer.StrToGuid(sql.isMySQL, policy_key);
            if (psw == null)
            {
                psw = new policy_web_upload_backup();
            }

            strSql.AppendFormat($@"
            INSERT INTO policy_web_upload_backup(serial,policy_key,enable,backup_path,available_space_limit,account,password,domain_name,whitelist_enable) 
            values({pSerialText},{pPolicyKeyText},@enable,@backup_path,@available_space_limit,@account,@password,@domain_name,@whitelist_enable);");


            var sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = strSql.ToString();
            sqlParam.ParametersWithAll = new List<List<System.Data.Common.DbParameter>> { new List<System.Data.Common.DbParameter> {
                sql.CreateParameter("@enable", psw.enable),
                sql.CreateParameter("@backup_path", psw.backup_path),
                sql.CreateParameter("@available_space_limit", psw.available_space_limit),
                sql.CreateParameter("@account", psw.account),
                sql.CreateParameter("@password", psw.password),
                sql.CreateParameter("@domain_name", psw.domain_name),
                sql.CreateParameter("@whitelist_enable", psw.whitelist_enable)
} };


            result.Add(sqlParam);
            return result;
        }
    }
}
