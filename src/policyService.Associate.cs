/*
 * Builds SQL text that replaces, moves, copies or clears the child rows of security policies:
 * firewall rules, IM transfer denials, USB devices, apps, URLs, SSIDs, gateways, watermark apps
 * and others. It also reads default policy keys, gateway rows and SSID rows. Many methods only
 * return SQL, as a string or a StringBuilder, or add it to a ParameterPrepareSql list so the
 * caller can run the statements in one batch. The isMySQL flag or the ConnectionManager provider
 * decides how GUID keys are written (UUID_TO_BIN or UUID versus quoted text or NEWID) and whether
 * TOP or LIMIT is used. Apply-history lines use localized strings from lng and the current time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;

using BelbeTraSystem.Data;

using BelbeTra.DAL;
using BelbeTra.Entity.Model;
using System.Transactions;
using BelbeTra.BLL.Business;
using BelbeTra.Entity;
using BelbeTra.Entity.Pclist;
using BelbeTraLibrary;
using BelbeTraLibrary.Enums;

namespace BelbeTra.BLL
{
    public partial class policyService : BaseService
    {
        /// <summary>
        /// Adds one ParameterPrepareSql to ps whose text deletes every existing firewall-rule row
        /// of the policy and then inserts one row per entry of lstFireware. Because the delete
        /// comes first in the same text, running it replaces the policy's rule set instead of
        /// appending to it. An empty list yields only the delete, which leaves the policy with no
        /// rules. Each inserted row gets a new GUID serial, and the rule key is the serial read
        /// through the cast to firewall_rules.
        /// </summary>
        private void SetPolicy_firewall_rules_PPS(policy p, List<DataAccessLayer.ParameterPrepareSql> ps, List<Entity.policy_firewall_rules> lstFireware)
        {
            SQL.getDAL();
            // {0} and {2} are left unquoted because the caller supplies either UUID_TO_BIN(N'...')
            // for MySQL or N'...' for other providers, while {1} is always quoted text.
            string p_sql = @"INSERT INTO policy_firewall_rules
           (serial
           ,policy_key
           ,firewall_rules_key)
     VALUES
           ({0}
           ,N'{1}'
           ,{2});";
            StringBuilder psbsql = new StringBuilder();
            psbsql.AppendFormat("delete from policy_firewall_rules where policy_key=N'{0}';", p.serial);
            foreach (policy_firewall_rules pfr in lstFireware)
            {
                // Example: a rule whose serial is k becomes UUID_TO_BIN(N'k') on MySQL and N'k'
                // otherwise; the same choice is made for the new row serial.
                psbsql.AppendFormat(p_sql, 
                    isMySQL ? string.Format("UUID_TO_BIN(N'{0}')", Guid.NewGuid().ToString()) : string.Format("N'{0}'", Guid.NewGuid().ToString()),
                    p.serial,
                    isMySQL ? string.Format("UUID_TO_BIN(N'{0}')", ((firewall_rules)pfr).serial.ToString()) : string.Format("N'{0}'", ((firewall_rules)pfr).serial.ToString()) );
            }

            // The whole delete-plus-inserts batch is carried in the sql property alone, with no
            // separate parameters.
            var pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = psbsql.ToString();

            ps.Add(pps);
        }

        /// <summary>
        /// Uses the same delete-then-insert pattern for IM transfer denials, but takes each row's
        /// serial from the entry's own serial instead of generating a new GUID. Only the dictionary
        /// values are read. im_name and deny_mode are written as N'...' literals. An empty
        /// dictionary clears the policy's rows.
        /// </summary>
        private void SetPolicy_deny_im_transfer_PPS(policy p, List<DataAccessLayer.ParameterPrepareSql> ps, Dictionary<string, policy_deny_im_transfer> dicDenyIMTSetting)
        {
            SQL.getDAL();
            string p_sql = @"INSERT INTO policy_deny_im_transfer
           (serial
           ,policy_key
           ,im_name
           ,deny_mode)
     VALUES
           ({0}
           ,N'{1}'
           ,N'{2}',N'{3}');";
            StringBuilder psbsql = new StringBuilder();
            psbsql.AppendFormat("delete from policy_deny_im_transfer where policy_key=N'{0}';", p.serial);
            foreach (KeyValuePair<string, policy_deny_im_transfer> kv in dicDenyIMTSetting)
            {
                psbsql.AppendFormat(p_sql,
                    isMySQL ? string.Format("UUID_TO_BIN(N'{0}')", kv.Value.serial.ToString()) : string.Format("N'{0}'", kv.Value.serial.ToString()),
                    p.serial,
                    kv.Value.im_name,
                    kv.Value.deny_mode
                    );
            }

            var pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = psbsql.ToString();

            ps.Add(pps);
        }

        /// <summary>
        /// A non-empty _policy_key is returned unchanged, and a null one also passes the !=
        /// String.Empty test and comes back as null. Otherwise the method returns the serial of the
        /// default policy for the requested mode, or an empty string when there is none. "Y"
        /// selects the offline default; any other value, null included, selects the online one. If
        /// several rows match, the first row returned is used, and the query has no ORDER BY.
        /// </summary>
        public string GetDefaultPolicyKey(string is_offline_policy, string _policy_key)
        {
            if (_policy_key != String.Empty)
                return _policy_key;
            DataTable dtpolicy = new DataTable();
            string policy_key = String.Empty;
            string _sql_query_dfpolicy = String.Empty;

            // isnull(...,'N') makes policies whose flags are NULL count as online and non-default.
            if (is_offline_policy == "Y")
                _sql_query_dfpolicy = @"select serial from policy where isnull(is_offline_policy,'N')='Y' and isnull(is_default,'N')='Y' ";
            else
                _sql_query_dfpolicy = @"select serial from policy where isnull(is_offline_policy,'N')='N' and isnull(is_default,'N')='Y' ";

            dtpolicy = conn.GetDataTable(_sql_query_dfpolicy);
            if (dtpolicy.Rows.Count > 0)
                policy_key = dtpolicy.Rows[0]["serial"].ToString();

            return policy_key;
        }

        /// <summary>
        /// Returns insert statements that copy the policy's latest file-encrypt password to one row
        /// per computer in ComputerKeys. Those rows are written with deny_rule_type 1, encrypt_type
        /// 0 and main_key set to the computer serial. An empty key list returns "" before any query
        /// is run. A missing or empty password also yields "".
        /// </summary>
        public string get_file_encrypt_queue_sql(policy np, List<string> ComputerKeys)
        {
            DataAccessLayer sql = SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            if (ComputerKeys.Count == 0) return sb.ToString();

            // Keys are joined into one IN list with single quotes doubled; for example ["a","b"]
            // becomes in ('a','b'). The organization's full name comes from vorg through a
            // correlated subquery.
            DataTable dtComputers = sql.getTable(string.Format(@"select computer_guid, computername,ip, serial,userid,organization_key, (select fullname from vorg where
org_key=belbetra.organization_key) as orgName from belbetra where serial in ('{0}') ", string.Join("','", ComputerKeys.Select(k => k == null ? null : k.Replace("'", "''")))));

            // Picks one password of type 1/2 for this policy, sorted descending on create_date +
            // create_time. SQL Server uses TOP 1 and MySQL replaces the whole text with a LIMIT 1
            // form.
            string sql_pwd = string.Format(@"select top 1 (pwd) from file_encrypt_pwd where deny_rule_type=1 and encrypt_type=2 and main_key='{0}' order by create_date + create_time DESC;", np.serial);

            if (ConnectionManager.ProviderName == DBProvider.MySQL)
                sql_pwd = string.Format(@"select pwd from file_encrypt_pwd where deny_rule_type=1 and encrypt_type=2 and main_key='{0}' order by create_date + create_time DESC limit 1;", np.serial);

            string pwd = sql.ExecuteScalar_String(sql_pwd);

            if (!String.IsNullOrEmpty(pwd))
            {
                // One timestamp is taken once, so every inserted row shares the same create_date
                // and create_time.
                BelbeTraSystem.Struct.CustomDateTime nowCDT = BelbeTraSystem.System.DateTime.getCustDateTimeString(BelbeTraSystem.System.DateTime.NowToString());
                foreach (DataRow dr in dtComputers.Rows)
                {
                    // Only orgName has its quotes doubled here; the other row values and the
                    // password are inserted as read. writer_key is the current userKey.
                    sb.AppendFormat(@"insert into file_encrypt_pwd (file_encrypt_pwd_key, deny_rule_type, org_key, organization_name
, main_key, computer_name, encrypt_type, pwd, create_date, create_time, writer_key) 
values(N'{0}',1,N'{1}',N'{2}',N'{3}',N'{4}',0,N'{5}',N'{6}',N'{7}',N'{8}');",
                        Guid.NewGuid().ToString()
                        , dr["organization_key"].ToString()
                        , dr["orgName"].ToString().Replace("'", "''")
                        , dr["serial"].ToString()
                        , dr["computername"].ToString()
                        , pwd
                        , nowCDT.Date
                        , nowCDT.Time
                        , userKey
                        );
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Runs the query directly and returns the policy's gateway rows, with the mac column
        /// exposed as gatewayIP.
        /// </summary>
        public DataTable get_Gateway_sql(string serial)
        {
            string sql = string.Format("SELECT mac as gatewayIP, [desc] FROM policy_gateway WHERE policy_key='{0}'", serial == null ? null : serial.Replace("'", "''"));
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// Works in two queries. The first reads the policy's comma-separated ssid_key list; the
        /// second returns the joined policy_ssid/ssid rows for those SSID serials.
        /// </summary>
        public DataTable get_Gateway_SSID_sql(string serial)
        {
            string serialValue = serial == null ? null : serial.Replace("'", "''");
            string sql = string.Format("SELECT serial, policy_name, ssid_key FROM policy WHERE serial IN ('{0}')", serialValue);
            // The variable sql is reused: after the loop it holds the ssid_key of the last row
            // read, not query text.
            foreach (DataRow dr in conn.GetDataTable(sql).Rows)
                sql = dr["ssid_key"].ToString();
            // Example: "k1,,k2" splits into k1 and k2, since empty entries are dropped, and later
            // becomes IN ('k1','k2').
            string[] sArray = sql.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            string var_ssid_key_compareExpression = string.Empty;
            // SQL Server casts both sides to VARCHAR(36) so the key columns compare as text; MySQL
            // compares the columns directly. Any other provider string leaves the expression
            // empty.
            switch (ConnectionManager.ProviderNameString)
            {
                case "System.Data.SqlClient":
                    var_ssid_key_compareExpression = "CAST(ps.ssid_key AS VARCHAR(36)) = CAST(s.serial AS VARCHAR(36))";
                    break;
                case "MySql.Data.MySqlClient":
                    var_ssid_key_compareExpression = "ps.ssid_key = s.serial";
                    break;
            }

            // The inner join to policy keeps only links whose policy row exists, and rows are
            // filtered both by this policy and by the listed SSID serials.
            sql = string.Format(@"SELECT ps.serial as psserial ,s.serial, ps.policy_key, s.ssid, s.mac 
                                           FROM policy_ssid ps 
                                     INNER JOIN ssid s ON {0} 
                                     INNER JOIN policy p ON ps.policy_key = p.serial
                                          WHERE ps.policy_key='{1}' AND s.serial IN ('{2}');", var_ssid_key_compareExpression, serialValue, string.Join("','", sArray.Select(k => k.Replace("'", "''")).ToArray()));
            DbCommand dbc = conn.GetSqlStringCommond(sql);
            return conn.ExecuteDataTable(dbc);
        }
        /// <summary>
        /// Builds one history line in the form "[yyyy/MM/dd HH:mm:ss] &lt;apply text&gt;:&lt;policy
        /// name&gt;" followed by \r\n. Arguments {1} and {2} are given in swapped order so the
        /// apply text comes before the name. An empty policy name is replaced by the no-policy
        /// text. Offline policies get "--" and the offline label appended. The invariant culture
        /// keeps the slashes and the 24-hour clock fixed whatever the thread culture is. Quotes in
        /// the name are doubled because the line ends up inside SQL.
        /// </summary>
        public string get_PolicyApplyHistory(policy np, List<string> item_key)
        {
            string str_change_policy_msg = lng.getString("SECURITYPOLICYAPPLY_MSG_APPLYRULE");
            string str_no_policy_msg = lng.getString("SECURITYPOLICYAPPLY_MSG_NOPOLICY");
            string str_is_offline_policy = lng.getString("OFFLINESECURITYPOLICYAPPLY");

            return String.Format("[{0}] {2}:{1} \r\n"
                , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)
                , np.policy_name == String.Empty ? str_no_policy_msg + (np.is_offline_policy == "Y" ? "--" + str_is_offline_policy : string.Empty) : np.policy_name.Replace("'", "''") + (np.is_offline_policy == "Y" ? "--" + str_is_offline_policy : string.Empty)
                , str_change_policy_msg
                );
        }

        /// <summary>
        /// Wraps the history line in provider-specific SQL that records it against each item in
        /// item_key, using _DenyType.
        /// </summary>
        public string get_PolicyApplyHistory_sql(policy np, List<string> item_key)
        {
            string _change_policy_msg = get_PolicyApplyHistory(np, item_key);
            return SQL.create(ConnectionManager.ProviderNameString).getProcessApplyHistorySQL(_change_policy_msg, item_key, _DenyType);
        }

        /// <summary>
        /// Builds the customized-policy variant of the history line: the apply text, then the
        /// customized label instead of a policy name, then the offline suffix when
        /// is_offline_policy is "Y".
        /// </summary>
        public string get_PolicyCustomizeApplyHistory(policy np, List<string> item_key)
        {
            string str_change_msg = lng.getString("SECURITYPOLICYAPPLY_MSG_APPLYRULE");
            string str_customized = lng.getString("POLICYSETTING_LOG_CUSTOMIZED");
            string str_is_offline_policy = lng.getString("OFFLINESECURITYPOLICYAPPLY");

            return String.Format("[{0}] {1}:{2}{3} \r\n"
                , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo)
                , str_change_msg
                , str_customized
                , np.is_offline_policy == "Y" ? "--" + str_is_offline_policy : string.Empty
                );
        }

        public string get_PolicyCustomizeApplyHistory_sql(policy np, List<string> item_key)
        {
            string _change_policy_msg = get_PolicyCustomizeApplyHistory(np, item_key);
            return SQL.create(ConnectionManager.ProviderNameString).getProcessApplyHistorySQL(_change_policy_msg, item_key, _DenyType);
        }

        /// <summary>
        /// Returns the SQL that carries an item's policy details over to new_policy_key. It first
        /// looks up the item's current association: deny_type "0" reads a computer from belbetra
        /// and "1" reads a user from users. policy_type then decides between moving the rows of the
        /// item's customized policies and copying the rows of its assigned or default policy.
        /// Unless the caller has already changed the file-encrypt password, the original password
        /// is copied as well. An empty string is returned when no matching item row is found.
        /// </summary>
        public string GetPlicyAssociateSql(string new_policy_key
            , string item_key
            , string _is_offline_policy
            , policy_customize_block.CustomizeBlockType _customizeBlockType
            , string deny_type
            , bool bFileEncryptPwdModified
            , List<pclist> lst_tmp_belbetra)
        {
            StringBuilder sb = new StringBuilder();
            string sql_main_key = string.Empty;
            switch (deny_type)
            {
                case "0":
                    // The filter ISNULL(pa.is_offline_policy,'N') turns a missing policy_apply row
                    // into 'N'. Items with no apply row are therefore found only for online
                    // lookups; an offline lookup returns no row and the method returns "".
                    // is_customize 'Y' maps to '0', 'N' maps to '2', and NULL maps to '1'.
                    // ori_policy_key is the applied key, or else the default key, or else ''.
                    // Example: an item with no apply row, looked up online with default policy D,
                    // gets policy_type '1' and ori_policy_key D.
                    sql_main_key = string.Format(@"
SELECT tb1.serial, tb1.computername, tb1.policy_key, tb1.default_key, tb1.is_customize, 
		CASE WHEN ISNULL(tb1.is_customize,'')='Y' THEN '0'
			 WHEN ISNULL(tb1.is_customize,'')='N' THEN '2'
		ELSE '1' END policy_type,
		CASE WHEN ISNULL(tb1.policy_key,'')='' 
			THEN CASE WHEN ISNULL(tb1.default_key,'')='' THEN '' ELSE tb1.default_key END 
		ELSE tb1.policy_key END ori_policy_key
  FROM ( SELECT s.serial, s.computername, pa.policy_key, 
                (SELECT serial FROM policy WHERE is_default = 'Y' AND ISNULL(is_offline_policy,'N')='{1}') AS default_key, 
                (SELECT is_customize_policy FROM policy WHERE serial = pa.policy_key) AS is_customize
	       FROM belbetra s
	  LEFT JOIN policy_apply pa ON pa.item_key = s.serial
	      WHERE s.recorddisable = 'N' and ISNULL(s.isdelete,0) = 0
          AND ISNULL(pa.is_offline_policy,'N')='{1}'
	   )tb1
 WHERE serial = '{0}'", item_key, _is_offline_policy);
                    break;
                case "1":
                    sql_main_key = string.Format(@"
SELECT tb1.users_key, tb1.disaplay_name, tb1.policy_key, tb1.default_key, tb1.is_customize, 
		CASE WHEN ISNULL(tb1.is_customize,'')='Y' THEN '0'
			 WHEN ISNULL(tb1.is_customize,'')='N' THEN '2'
		ELSE '1' END policy_type,
		CASE WHEN ISNULL(tb1.policy_key,'')='' 
			THEN CASE WHEN ISNULL(tb1.default_key,'')='' THEN '' ELSE tb1.default_key END 
		ELSE tb1.policy_key END ori_policy_key
  FROM ( SELECT s.users_key, s.disaplay_name, pa.policy_key, 
                (SELECT serial FROM policy WHERE is_default = 'Y' AND ISNULL(is_offline_policy,'N')='{1}') AS default_key, 
                (SELECT is_customize_policy FROM policy WHERE serial = pa.policy_key) AS is_customize
	       FROM users s
	  LEFT JOIN policy_apply pa ON pa.item_key = s.users_key
	      WHERE ISNULL(s.isdelete,0) = 0
          AND ISNULL(pa.is_offline_policy,'N')='{1}'
	   )tb1
 WHERE users_key = '{0}'", item_key, _is_offline_policy);
                    break;
            }


            DbCommand dbc = conn.GetSqlStringCommond(sql_main_key);
            DataTable dt = conn.ExecuteDataTable(dbc);

            if (dt.Rows.Count > 0)
            {
                string ori_policy_key = dt.Rows[0]["ori_policy_key"].ToString();
                // One timestamp is shared by the password inserts below.
                BelbeTraSystem.Struct.CustomDateTime nowCDT = BelbeTraSystem.System.DateTime.getCustDateTimeString(BelbeTraSystem.System.DateTime.NowToString());

                string policy_type = dt.Rows[0]["policy_type"].ToString();
                switch (policy_type)
                {
                    case "0":
                        // Type '0' means the item already has a customized policy. Its child rows
                        // are moved, not copied: every row belonging to the item's customized
                        // policies in the same offline mode is re-pointed to new_policy_key. Keys
                        // here are compared as quoted text.
                        sb.AppendFormat(@"
UPDATE policy_usb_devices 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_deny_app 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_url 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_audit_files_detail 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}');
UPDATE policy_screencapture_app 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_ssid 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_gateway 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 

UPDATE policy_firewall_rules 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 
UPDATE policy_deny_im_transfer 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 

UPDATE policy_portable_devices 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 

UPDATE policy_web_upload_whitelist 
   SET policy_key = '{0}'
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 

", new_policy_key, item_key, _is_offline_policy);


                        // The watermark-app table is handled separately. The new key is converted
                        // with StrToGuid and the column with GuidToStr according to the provider's
                        // isMySQL, instead of being quoted like the tables above.
                        DataAccessLayer sqlSRCW = SQL.getDAL();
                        string str_NewPolicyKey = BelbeTraSystem.Data.DataAccessLayer.StrToGuid(sqlSRCW.isMySQL, new_policy_key);
                        string str_policy_key = BelbeTraSystem.Data.DataAccessLayer.GuidToStr(sqlSRCW.isMySQL, "policy_key");

                        sb.AppendFormat(@"
UPDATE policy_src_watermark_app 
   SET policy_key = {0}
 WHERE {3} IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key = '{1}' AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); 

", str_NewPolicyKey, item_key, _is_offline_policy, str_policy_key);
                        break;

                    // Types '1' and '2' copy the rows of ori_policy_key (the applied or default
                    // policy) into new_policy_key. Nothing is copied when ori_policy_key is empty,
                    // which happens when there is neither an applied policy nor a default one.
                    case "1":
                    case "2":
                        SQL.getDAL();
                        // Each INSERT ... SELECT duplicates the source rows under new_policy_key
                        // with a new serial and relies on the table's column order for positional
                        // inserts. {2} (UUID_TO_BIN(UUID()) or NEWID()) is used only for the
                        // gateway, firewall and IM transfer tables; the rest use {3} (UUID() or
                        // NEWID()).
                        if (!ori_policy_key.Equals(String.Empty))
                        {
                            //insert usb_device
                            //insert policy_deny_app
                            //insert policy_url
                            //insert policy_audit_files_detail
                            //insert policy_screencapture_app
                            //insert policy_ssid
                            //insert policy_gateway
                            //insert firewall_rules
                            //insert policy_deny_im_transfer
                            //insert policy_src_watermark_app

                            sb.AppendFormat(@"
INSERT INTO policy_usb_devices SELECT {3}, '{0}', usb_key, read_only FROM policy_usb_devices WHERE policy_key = '{1}';
INSERT INTO policy_deny_app(serial,policy_key,app_key,type,always_deny) SELECT {3}, '{0}', app_key,type,always_deny FROM policy_deny_app WHERE policy_key = '{1}';
INSERT INTO policy_url SELECT {3}, '{0}', url_key, always_deny FROM policy_url WHERE policy_key = '{1}';
INSERT INTO policy_audit_files_detail SELECT {3}, '{0}', scan_path, include_sub_folder, scan_conditions, audit_action_add, audit_action_delete, audit_action_modify, audit_action_rename, enable_data_backup, save_file_path, account, password, domain_name, audit_action_read FROM policy_audit_files_detail WHERE policy_key = '{1}';
INSERT INTO policy_screencapture_app SELECT {3}, '{0}', app_key FROM policy_screencapture_app WHERE policy_key = '{1}';
INSERT INTO policy_ssid SELECT {3}, '{0}', ssid, mac, ssid_key FROM policy_ssid WHERE policy_key = '{1}';
INSERT INTO policy_gateway SELECT {2}, '{0}', mac, [desc],gateway_key FROM policy_gateway WHERE policy_key = '{1}';
INSERT INTO policy_firewall_rules SELECT {2}, '{0}', firewall_rules_key FROM policy_firewall_rules WHERE policy_key = '{1}';
INSERT INTO policy_deny_im_transfer SELECT {2}, '{0}', im_name,deny_mode FROM policy_deny_im_transfer WHERE policy_key = '{1}';
INSERT INTO policy_portable_devices SELECT {3}, '{0}', portable_devices_key FROM policy_portable_devices WHERE policy_key = '{1}';
INSERT INTO policy_web_upload_whitelist SELECT {3}, '{0}', whitelist_key FROM policy_web_upload_whitelist WHERE policy_key = '{1}';

", new_policy_key
 , ori_policy_key
 , isMySQL ? "UUID_TO_BIN(UUID())" : "NEWID()"
 , isMySQL ? "UUID()" : "NEWID()");

                            // The watermark-app copy converts both keys with StrToGuid so they
                            // match that table's key form; its serial uses {3}.
                            str_NewPolicyKey = BelbeTraSystem.Data.DataAccessLayer.StrToGuid(isMySQL, new_policy_key);
                            string str_ori_policy_key = BelbeTraSystem.Data.DataAccessLayer.StrToGuid(isMySQL, ori_policy_key);

                            sb.AppendFormat(@"
INSERT INTO policy_src_watermark_app(serial,policy_key,app_key) SELECT {3}, {0}, app_key FROM policy_src_watermark_app WHERE policy_key = {1};
", str_NewPolicyKey, str_ori_policy_key
 , isMySQL ? "UUID_TO_BIN(UUID())" : "NEWID()"
 , isMySQL ? "UUID()" : "NEWID()");

                        }
                        break;
                }


                // Runs only when the caller has not already changed the file-encrypt password. A
                // non-empty password found for ori_policy_key is inserted for new_policy_key. When
                // the customize block is FileEncrypt, a second row is also written for the
                // computer or user itself, filled with the details GetBelbetraInfo finds in
                // lst_tmp_belbetra.
                if (!bFileEncryptPwdModified)
                {
                    string pwd = create().getPolicyFileEncryptPwd(ori_policy_key, false);
                    if (!pwd.Equals(String.Empty))
                    {
                        sb.AppendFormat(sql_insert_file_encrypt_pwd_policy
                            , Guid.NewGuid().ToString()
                            , new_policy_key
                            , pwd
                            , nowCDT.Date
                            , nowCDT.Time
                            , userKey
                            );
                        if (_customizeBlockType.Equals(policy_customize_block.CustomizeBlockType.FileEncrypt))
                        {
                            belbetraInfo _belbetra_info = GetBelbetraInfo(lst_tmp_belbetra, item_key, deny_type);

                            sb.AppendFormat(sql_insert_file_encrypt_pwd_computer_or_user
                                , Guid.NewGuid().ToString()
                                , item_key
                                , pwd
                                , nowCDT.Date
                                , nowCDT.Time
                                , userKey
                                , deny_type
                                , _belbetra_info.computername
                                , _belbetra_info.org_key
                                , _belbetra_info.org_name
                                , _belbetra_info.userid
                                );
                        }
                    }
                }

            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends to the caller's builder the deletes for the child rows of the item's customized
        /// policies in the given offline mode, and returns that same builder so calls can be
        /// chained. item_key is placed inside IN ('...'). The two watermark tables are cleared
        /// first, with the column converted by GuidToStr per provider; the other tables compare
        /// policy_key as quoted text.
        /// </summary>
        public StringBuilder get_policy_associate_clear_sql(StringBuilder sb, string new_policy_key, string item_key, string _is_offline_policy)
        {
            DataAccessLayer sqlNewPolicyKey = SQL.getDAL();
            string str_policy_key = BelbeTraSystem.Data.DataAccessLayer.GuidToStr(sqlNewPolicyKey.isMySQL, "policy_key");

            sb.AppendFormat(@"
DELETE FROM policy_src_watermark
 WHERE {3} IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy, str_policy_key);

            sb.AppendFormat(@"
DELETE FROM policy_src_watermark_app
 WHERE {3} IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy, str_policy_key);

            sb.AppendFormat(@"
DELETE FROM policy_usb_devices
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_deny_app 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_url 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_audit_files_detail 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_screencapture_app
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_ssid 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_gateway 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            sb.AppendFormat(@"
DELETE FROM policy_deny_im_transfer 
 WHERE policy_key IN (  SELECT serial 
                          FROM policy 
                         WHERE policy.item_key IN ('{1}') AND ISNULL(policy.is_customize_policy,'N')='Y' AND ISNULL(is_offline_policy,'N')='{2}'); ", new_policy_key, item_key, _is_offline_policy);

            return sb;
        }

        /// <summary>
        /// Turns a comma-separated list into a SQL value list, passing each item through
        /// getDBString. Example: "x,,y" becomes N'x',N'y' (after getDBString), because empty
        /// entries are dropped.
        /// </summary>
        public String StringItemToSqlItem(String stringItems)
        {
            string[] sArray = stringItems.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string str = String.Empty;
            foreach (string s in sArray)
                str += "N'" + BelbeTraSystem.System.Validate.getDBString(s) + "',";
            // Removes the trailing comma left by the loop. Input that is empty or only commas
            // produces '' so that an IN ('') clause stays valid SQL.
            if (str.Length > 0)
                str = str.TrimEnd(new Char[] { ',' });
            else
                str = "''";
            return str;
        }
    }
}
