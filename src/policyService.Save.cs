/*
 * Saves a policy and all its child settings by collecting every SQL statement into one shared list
 * and running that list with a single call at the end. Save_policy copies the needed keys from the
 * incoming policy onto a scratch policy object and passes it, with the list, to helpers. Each
 * helper queues a delete of that policy's rows in one child table and then, only when there is
 * something to store, one batched insert whose rows are built in C#. After the child tables come
 * an optional apply_computer update, a cleanup of policy_apply and inserts into
 * policy_apply_change for affected computers and users. The two InsertPolicyApplyChange overloads
 * build such change statements for callers to queue themselves.
 */
using BelbeTra.Entity.Model;
using BelbeTraLibrary.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using BelbeTraSystem.Data;
using BelbeTra.Entity.PolicyEntities;
using BelbeTra.Entity;
using System.Text;
using ParameterPrepareSql = BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql;

namespace BelbeTra.BLL
{
    public partial class policyService : BaseService
    {
        #region 添加/修改

        /// <summary>
        /// Orip is the policy as it was before editing and p is the edited one; both are read, and
        /// p.serial is the key for every child table. No statement runs until the final
        /// ExecuteNoneQuery, so each call before it only appends to ps. For the optional lists, a
        /// null list skips that helper and leaves the table's existing rows as they are, while an
        /// empty list still reaches the helper and clears them.
        /// </summary>
        public Result Save_policy(policy Orip, policy p
            , List<policy_audit_files_detail1> policy_audit_files_detail
            , List<UsbDevicesClass> Usblst
            , DataTable dtSSID, string ApplyComputer, DataTable dtGateway
            , List<invdevwhite> Portablelst
            , List<policy_firewall_rules> lstFirewall
           , Dictionary<string, policy_deny_im_transfer> dicDenyIMTSetting
           , List<application_inheritance_group1> lstAppDenyGrp
            , List<string> lstApplication_key_always_deny
           , List<nic_white_list> NicWhitelst
           , List<application> LstDenyPrintApp
           , PolicyScrWaterMarkSettings pswms
           , List<water_mark_exception> lstWaterMarkException
           , List<vpn> LstVPN
           , PolicyWebUploadBackupSettings pwubs
           )
        {
            DataAccessLayer dal = SQL.getDAL();
            List<ParameterPrepareSql> ps = new List<ParameterPrepareSql>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            // For a customized policy, the statements from GetCustomizedPolicyDeleteSQL go into
            // the list ahead of the policy row's insert or update.
            if (p.is_customize_policy == "Y")
            {
                ps.AddRange(GetCustomizedPolicyDeleteSQL(p));
            }

            // The policy row is written together with the screen watermark and web upload backup
            // settings objects, so pswms and pwubs must not be null here; they are dereferenced
            // again further down.
            ps.AddRange(GetInsertUpdatePSql(p, pswms.psw, pwubs.pwub));
            ps.Add(sql);
            // Gets both the old and the new policy and appends its statements to the same list,
            // after the policy row's own statements.
            Save_policy_water_mark_exception(Orip, p, ps, lstWaterMarkException);

            sql = new ParameterPrepareSql();
            // Clears this policy's audit file details, so the rows added by
            // SetPolicy_audit_files_detail_PPS replace the old set instead of adding to it.
            sql.sql = "delete from policy_audit_files_detail where policy_key=@serial";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@serial", p.serial) } };
            ps.Add(sql);
            // pTemp carries only the fields each helper reads and is filled step by step just
            // before the helper that needs them. Helpers such as SetPolicy_url_PPS overwrite null
            // keys with "" on the object they get, so that change lands on pTemp and the fields of
            // p stay as they were.
            policy pTemp = new policy();
            pTemp.application_key = p.application_key;
            pTemp.serial = p.serial;
            policy_audit_files_detailService policy_audit_files_detail_ser = new policy_audit_files_detailService();
            policy_audit_files_detail_ser.SetPolicy_audit_files_detail_PPS(policy_audit_files_detail, pTemp, ps);

            policy_deny_appService policy_deny_app_ser = new policy_deny_appService();
            // The same service is called twice through two overloads: first with the list of
            // always-deny application keys, then with the application deny groups.
            policy_deny_app_ser.SetPolicy_deny_app_PPS(pTemp, ps, lstApplication_key_always_deny);


            policy_deny_app_ser.SetPolicy_deny_app_PPS(pTemp, ps, lstAppDenyGrp);


            pTemp.captuer_application_key = p.captuer_application_key;
            this.SetPolicy_screencapture_app_PPS(pTemp, ps);

            pTemp.url_key = p.url_key;
            pTemp.url_key_always_deny = p.url_key_always_deny;
            this.SetPolicy_url_PPS(pTemp, ps);

            pTemp.deny_usb_devices = p.deny_usb_devices;
            this.SetPolicy_usb_devices_PPS(pTemp, ps, Usblst);

            // Portable device and NIC whitelist rows are only replaced when a list is passed; the
            // delete sits inside each helper, so a null list keeps the stored rows.
            if (Portablelst != null)
            {
                SetPolicy_portable_devices_PPS(pTemp, ps, Portablelst);
            }
            if (NicWhitelst != null)
            {
                SetPolicy_nic_white_list_PPS(pTemp, ps, NicWhitelst);
            }

            // Only runs for the JALLATIX custom build and only for a non-empty list. An empty list
            // therefore leaves the old deny-print rows in place, because the delete is queued
            // inside the helper.
            if (Utility.CustomID == CustomID.JALLATIX && LstDenyPrintApp != null && LstDenyPrintApp.Count > 0)
            {
                this.SetPolicy_deny_print_app_PPS(pTemp, ps, LstDenyPrintApp);
            }

            this.Setpolicy_src_watermark_app_PPS(pTemp, ps, pswms);

            this.Setpolicy_web_upload_backup_whitelist_PPS(pTemp, ps, pwubs);

            if (lstFirewall != null)
            {
                SetPolicy_firewall_rules_PPS(pTemp, ps, lstFirewall);
            }

            // dtGateway and dtSSID must be non-null tables with the columns the helpers read,
            // since both helpers loop over their rows without a null check.
            this.SetPolicy_deny_im_transfer_PPS(pTemp, ps, dicDenyIMTSetting);
            pTemp.gateways = p.gateways;
            SetPolicy_Gateway(pTemp, ps, dtGateway);

            pTemp.ssid_key = p.ssid_key;
            SetPolicy_SSID(pTemp, ps, dtSSID);

            // VPN rows are only written for the DALTAZA custom build; LstVPN must not be null
            // there, because SetPolicy_vpn loops over it directly.
            if (Utility.CustomID == CustomID.DALTAZA)
            {
                SetPolicy_vpn(pTemp, ps, LstVPN);
            }

            pTemp.whitelist_key = p.whitelist_key;
            SetPolicy_WhiteList(pTemp, ps);

            // Only an empty string skips this update. A null ApplyComputer does not equal
            // string.Empty, so it still queues the UPDATE with a null value.
            if (!string.Empty.Equals(ApplyComputer))
            {
                sql = new ParameterPrepareSql();
                sql.sql = @"
UPDATE policy 
   SET apply_computer = @apply_computer 
 WHERE serial = @serial; ";
                sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@apply_computer", ApplyComputer), dal.CreateParameter("@serial", p.serial) } };
                ps.Add(sql);
            }

            // This cleanup is not limited to the policy being saved; it removes stale policy_apply
            // rows for every policy.
            ps.Add(SetClearPolicyApplyErrorData());

            // Queues a change row for every computer and user without an explicit policy_apply
            // entry when either the old or the new version is not marked "N" as default. For
            // example, Orip "Y" and p "N" still queue it, and only "N" on both sides skips it. A
            // null is_default on either object throws here.
            if (!Orip.is_default.Equals("N") || !p.is_default.Equals("N"))
            {
                ps.Add(InsertPolicyApplyChange(p.is_offline_policy));
            }

            sql = new ParameterPrepareSql();
            // Queues a change row for each item applied to this policy, copying its
            // deny_setting_type as item_type. Items that already have any row in
            // policy_apply_change are skipped, so repeated saves do not pile up duplicates for one
            // item_key.
            sql.sql = @"
INSERT INTO policy_apply_change(serial,item_type,item_key)
SELECT NEWID(), deny_setting_type,item_key
FROM policy_apply
WHERE policy_key=@policy_key AND item_key IN
(
SELECT item_key
  FROM policy_apply
  WHERE policy_key=@policy_key
  AND item_key NOT IN (SELECT DISTINCT item_key FROM policy_apply_change)
 )";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            // Runs every queued statement in list order through one call, and its Result is what
            // the caller gets back.
            return dal.ExecuteNoneQuery(ps, true, true);
        }

        /// <summary>
        /// <para>进行数据清洁，清楚policy_apply数据中不存在的电脑及用户组</para>
        /// </summary>
        /// <returns></returns>
        public ParameterPrepareSql SetClearPolicyApplyErrorData()
        {
            // deny_setting_type 0, or null, marks a computer key found in belbetra.serial. A value
            // of 1 marks a user key found in users.users_key. Other types are not touched.
            ParameterPrepareSql sql = new ParameterPrepareSql();
            // Two DELETE statements in one command text. ISNULL makes a null deny_setting_type
            // count as 0, so rows with a null type are checked against belbetra.serial.
            sql.sql = @"
DELETE FROM policy_apply WHERE ISNULL(deny_setting_type,0)=0 AND item_key NOT IN (SELECT DISTINCT serial FROM belbetra);
DELETE FROM policy_apply WHERE ISNULL(deny_setting_type,0)=1 AND item_key NOT IN (SELECT DISTINCT users_key FROM users);";
            return sql;
        }


        /// <summary>
        /// Returns the statement without running it; the caller adds it to its own list.
        /// </summary>
        public ParameterPrepareSql InsertPolicyApplyChange( string is_offline_policy)
        {
            DataAccessLayer dal = SQL.getDAL();
            ParameterPrepareSql sql = new ParameterPrepareSql();
            // Picks computers that are not deleted and not disabled, and users that are not
            // deleted other than 'administrator_user_key', which have no policy_apply row of their
            // type for the given offline flag and no pending change row of that type. Each gets a
            // new NEWID() serial, with item_type 0 for computers and 1 for users.
            sql.sql = @"
INSERT INTO policy_apply_change(serial,item_type,item_key)
SELECT NEWID(),0 ,serial
  FROM belbetra
  WHERE ISNULL(isdelete,0)=0 AND ISNULL(recorddisable,'N')='N' 
    AND serial NOT IN (SELECT DISTINCT item_key FROM policy_apply WHERE deny_setting_type=0 AND is_offline_policy=@is_offline_policy)
    AND serial NOT IN (SELECT DISTINCT item_key FROM policy_apply_change WHERE item_type=0)
UNION
SELECT NEWID(),1,users_key
  FROM users
  WHERE ISNULL(isdelete,0)=0 AND users_key<>'administrator_user_key' 
    AND users_key NOT IN (SELECT DISTINCT item_key FROM policy_apply WHERE deny_setting_type=1 AND is_offline_policy=@is_offline_policy)
    AND users_key NOT IN (SELECT DISTINCT item_key FROM policy_apply_change WHERE item_type=1)
";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@is_offline_policy", is_offline_policy) } };
            return sql;
        }

        /// <summary>
        /// Same change rows as the other overload, but limited to items assigned in policy_apply to
        /// one of the given policies. lstPolicyKeys must not be null, since its Count is read
        /// straight away.
        /// </summary>
        public ParameterPrepareSql InsertPolicyApplyChange(string is_offline_policy,List<string > lstPolicyKeys)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<System.Data.Common.DbParameter> parameters = new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@is_offline_policy", is_offline_policy) };
            // An empty key list is swapped for one empty-string key so the IN clause still has an
            // element and stays valid SQL; that key then matches only a policy_apply row whose
            // policy_key is itself empty.
            List<string> keys = lstPolicyKeys.Count > 0 ? lstPolicyKeys : new List<string>() { "" };
            List<string> keyNames = new List<string>();
            // Gives each key its own parameter. For example, keys ["A","B"] produce @policy_key0
            // and @policy_key1, and the list placeholder becomes "@policy_key0,@policy_key1".
            for (int i = 0; i < keys.Count; i++)
            {
                string name = "@policy_key" + i;
                keyNames.Add(name);
                parameters.Add(dal.CreateParameter(name, keys[i]));
            }
            ParameterPrepareSql sql = new ParameterPrepareSql();
            // The {0} placeholder appears twice, so both halves of the UNION use the same key
            // parameters. Here a null is_offline_policy in policy_apply is compared as 'N', and
            // joining belbetra and users keeps only computers and users that still exist and are
            // active.
            sql.sql = string.Format(@"
INSERT INTO policy_apply_change(serial,item_type,item_key)
SELECT NEWID(),0 ,t.item_key FROM
(
    SELECT item_key FROM policy_apply pa
    INNER JOIN belbetra st ON st.serial=pa.item_key
    WHERE ISNULL( pa.deny_setting_type,0)=0 AND ISNULL(is_offline_policy,'N')=@is_offline_policy 
    AND ISNULL(st.isdelete,0)=0 AND ISNULL(st.recorddisable,'N')='N'
    AND pa.policy_key IN ({0})
)t
WHERE t.item_key NOT IN (SELECT DISTINCT item_key FROM policy_apply_change WHERE item_type=0)
UNION
SELECT NEWID(),1 ,t.item_key FROM
(
    SELECT item_key FROM policy_apply pa
    INNER JOIN users us ON us.users_key=pa.item_key
    WHERE ISNULL( pa.deny_setting_type,0)=1 AND ISNULL(is_offline_policy,'N')=@is_offline_policy 
    AND ISNULL(us.isdelete,0)=0 AND users_key<>'administrator_user_key' 
    AND pa.policy_key IN ({0})
)t
WHERE t.item_key NOT IN (SELECT DISTINCT item_key FROM policy_apply_change WHERE item_type=1);

", String.Join(",", keyNames));
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { parameters };
            return sql;
        }


        /// <summary>
        /// Replaces this policy's rows in policy_web_upload_whitelist with one row per
        /// comma-separated key in whitelist_key.
        /// </summary>
        void SetPolicy_WhiteList(policy p, List<ParameterPrepareSql> ps)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            sql = new ParameterPrepareSql();
            sql.sql = @"
DELETE 
  FROM policy_web_upload_whitelist 
 WHERE policy_key = @policy_key; ";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            // A null whitelist_key is treated as empty, and RemoveEmptyEntries drops blanks. For
            // example, "a,,b" gives two rows, while null or "" gives none, though the delete above
            // still clears the old rows.
            var keys = (p.whitelist_key ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string key in keys)
            {
                // Each row lists its values in the same order as the placeholders in the template
                // below: serial, policy_key, whitelist_key.
                List<object> pr = new List<object>(new object[] { Guid.NewGuid(), p.serial, key });
                ParametersRows.Add(pr);
            }
            if (ParametersRows.Count > 0)
            {
                // The angle-bracket template is passed both to getNewCMD for the command text and
                // to getParameterInfoFromSQLCmd for each parameter's type and size, so the two
                // always match. The batch then runs once per entry in ParametersRows.
                string sqlstr = @"
INSERT 
  INTO policy_web_upload_whitelist ( serial
                                    ,policy_key
                                    ,whitelist_key)
VALUES ( <serial, uniqueidentifier,>
        ,<policy_key, varchar(50),>
        ,<whitelist_key, varchar(255),>); ";
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }
        /// <summary>
        /// Stores only the SSID rows marked selected "Y". The table must have the columns selected,
        /// ssid, mac and serial, because a missing column throws when it is read.
        /// </summary>
        private void SetPolicy_SSID(policy p, List<ParameterPrepareSql> ps, DataTable dtSSID)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            foreach (DataRow dr in dtSSID.Rows)
            {
                if (dr["selected"].ToString() == "Y")
                {
                    // The values follow the placeholder order: policy_key, ssid, mac, then the
                    // row's own serial as ssid_key. The new row's serial is made in SQL, so it is
                    // not part of this list.
                    List<object> pr = new List<object>(new object[] { p.serial, dr["ssid"].ToString(), dr["mac"].ToString(), dr["serial"].ToString() });
                    ParametersRows.Add(pr);
                }
            }

            sql = new ParameterPrepareSql();
            sql.sql = @"DELETE FROM policy_ssid WHERE policy_key = @policy_key;";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string guid_suf = "newid()";
                // The serial expression is chosen by provider name: newid() by default, uuid() for
                // the MySQL client.
                if (dal.ProviderName == "MySql.Data.MySqlClient") { guid_suf = "uuid()"; }

                string sqlstr = string.Format(@"INSERT INTO policy_ssid
                               (serial
                               ,policy_key
                               ,ssid
                               ,mac
                               ,ssid_key)
                         VALUES
                               ({0}
                               ,<policy_key, varchar(50),>
                               ,<ssid, varchar(255),>
                               ,<mac, varchar(255),>
                               ,<ssid_key, varchar(50),>);", guid_suf);
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Same pattern as SetPolicy_SSID for gateways: only rows with selected "Y" are kept, and
        /// the values go in as mac, desc and the row serial as gateway_key.
        /// </summary>
        private void SetPolicy_Gateway(policy p, List<ParameterPrepareSql> ps, DataTable dtGateways)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            foreach (DataRow dr in dtGateways.Rows)
            {
                if (dr["selected"].ToString() == "Y")
                {
                    List<object> pr = new List<object>(new object[] { p.serial, dr["mac"].ToString(), dr["desc"].ToString(), dr["serial"].ToString() });
                    ParametersRows.Add(pr);
                }
            }


            sql = new ParameterPrepareSql();
            sql.sql = @"DELETE FROM policy_gateway WHERE policy_key = @policy_key;";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string guid_suf = "newid()";
                // For MySQL the generated serial goes through UUID_TO_BIN(UUID()), and the
                // finished command is also passed through ConverToMySQL.
                if (dal.ProviderName == "MySql.Data.MySqlClient") { guid_suf = "UUID_TO_BIN(UUID())"; }

                // desc is in brackets because it is an SQL keyword; the desc placeholder is typed
                // ntext.
                string sqlstr = string.Format(@"INSERT INTO policy_gateway
                               (serial
                               ,policy_key
                               ,mac
                               ,[desc]
                               ,gateway_key)
                         VALUES
                               ({0}
                               ,<policy_key, varchar(50),>
                               ,<mac, varchar(255),>
                               ,<desc, ntext,>
                               ,<gateway_key, nvarchar(50),>);",
                 guid_suf);
                sql = new ParameterPrepareSql();
                sql.sql = dal.ConverToMySQL(dal.getNewCMD(sqlstr), true);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Replaces this policy's VPN links with one row per item in LstVPN whose selected flag is
        /// "Y". Unlike the other helpers, the delete here is also built from a placeholder template
        /// with one parameter row.
        /// </summary>
        private void SetPolicy_vpn(policy p, List<ParameterPrepareSql> ps,List<vpn> LstVPN)
        {


            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();
            // SerialByDBType gives the SQL expression for the new row's serial for the current
            // database type, and it is put into the INSERT through {0}.
            string guid_suf = DataAccessLayer.SerialByDBType(dal.isMySQL);
            string delstr = "DELETE FROM policy_vpn WHERE policy_key = <policy_key, varchar(50),>;";
            sql.sql = dal.ConverToMySQL(dal.getNewCMD(delstr), true);
            sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(delstr);
            sql.ParametersRows = new List<List<object>>() { new List<object>(new object[] { p.serial }) };
            ps.Add(sql);
            foreach (var item in LstVPN)
            {
                if (!item.selected.Equals("Y"))
                {
                    continue;
                }
                ParametersRows.Add(new List<object>(new object[] { p.serial, item.serial }));
            }

            if (ParametersRows.Count > 0)
            {
                string sqlstr = string.Format("INSERT INTO policy_vpn(serial,policy_key,vpn_key) VALUES({0},<policy_key, varchar(50),>,<vpn_key, varchar(50),>);", guid_suf);
                sql = new ParameterPrepareSql();
                sql.sql = dal.ConverToMySQL(dal.getNewCMD(sqlstr), true);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Replaces the policy's screen capture application rows with one row per comma-separated
        /// key in captuer_application_key; a null or empty value leaves the table empty for this
        /// policy.
        /// </summary>
        private void SetPolicy_screencapture_app_PPS(policy p, List<ParameterPrepareSql> ps)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            p.captuer_application_key = string.IsNullOrEmpty(p.captuer_application_key) ? "" : p.captuer_application_key;

            string[] iKeys = p.captuer_application_key.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string key in iKeys)
            {
                // The serial is made in C# with Guid.NewGuid, so it takes the first placeholder,
                // unlike the SSID and gateway inserts where SQL makes it.
                List<object> pr = new List<object>(new object[] { Guid.NewGuid(), p.serial, key });
                ParametersRows.Add(pr);
            }

            sql = new ParameterPrepareSql();
            sql.sql = @"delete from policy_screencapture_app where policy_key=@policy_key";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string sqlstr = @"INSERT INTO policy_screencapture_app
           (serial
           ,policy_key
           ,app_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<app_key, varchar(50),>)";
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Writes one policy_url row for each URL key that is either allowed or always denied, with
        /// always_deny marking which is which.
        /// </summary>
        void SetPolicy_url_PPS(policy p, List<ParameterPrepareSql> ps)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            p.url_key = string.IsNullOrEmpty(p.url_key) ? "" : p.url_key;
            p.url_key_always_deny = string.IsNullOrEmpty(p.url_key_always_deny) ? "" : p.url_key_always_deny;
            //访问时允许地址
            string[] selectKeys = p.url_key.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            //设为访问黑名单的URL
            List<string> should_denyKeys = new List<string>(p.url_key_always_deny.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
            //一并保存
            List<string> allKeys = new List<string>(selectKeys);
            // Merges the deny keys into the allowed keys without duplicates. For example, url_key
            // "a,b" and url_key_always_deny "b,c" give a, b and c, stored as a N, b Y, c Y, so a
            // key in both lists is stored once as denied.
            foreach (var item in should_denyKeys)
            {
                if (!allKeys.Contains(item))
                {
                    allKeys.Add(item);
                }
            }
            foreach (string key in allKeys)
            {
                List<object> pr = new List<object>(new object[] { Guid.NewGuid(), p.serial, key, should_denyKeys.Contains(key) ? 'Y' : 'N' });
                ParametersRows.Add(pr);
            }

            sql = new ParameterPrepareSql();
            sql.sql = @"delete from policy_url where policy_key=@policy_key";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string sqlstr = @"INSERT INTO policy_url
           (serial
           ,policy_key
           ,url_key
           ,always_deny)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<url_key, varchar(50),>
           ,<always_deny, char(1),>)";
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Stores one row per key in deny_usb_devices. Usblst only decides the read-only flag and
        /// must not be null.
        /// </summary>
        private void SetPolicy_usb_devices_PPS(policy p, List<ParameterPrepareSql> ps, List<UsbDevicesClass> Usblst)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            p.deny_usb_devices = string.IsNullOrEmpty(p.deny_usb_devices) ? "" : p.deny_usb_devices;

            string[] iKeys = p.deny_usb_devices.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            // Devices in Usblst that are not in deny_usb_devices are ignored. For example, deny
            // "u1,u2" with u2 marked read_only "Y" gives u1 "N" and u2 "Y".
            List<string> readonlyKeys = Usblst.Where(i => i.read_only == "Y").Select(i => i.serial).ToList();

            foreach (string key in iKeys)
            {
                List<object> pr = new List<object>(new object[] { Guid.NewGuid(), p.serial, key, readonlyKeys.Contains(key) ? "Y" : "N" });
                ParametersRows.Add(pr);
            }

            sql = new ParameterPrepareSql();
            sql.sql = @"delete from policy_usb_devices where policy_key=@policy_key";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string sqlstr = @"INSERT INTO policy_usb_devices
           (serial
           ,policy_key
           ,usb_key
           ,read_only)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<usb_key, varchar(50),>
           ,<read_only, char(1),>)";
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        /// <summary>
        /// Writes one row per device in the list, using each device's serial as
        /// portable_devices_key; repeated devices are not filtered and give repeated rows.
        /// </summary>
        void SetPolicy_portable_devices_PPS(policy p, List<ParameterPrepareSql> ps, List<invdevwhite> Portablelst)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();

            foreach (invdevwhite ddc in Portablelst)
            {
                List<object> pr = new List<object>(new object[] { Guid.NewGuid(), p.serial, ddc.serial });
                ParametersRows.Add(pr);
            }


            sql = new ParameterPrepareSql();
            sql.sql = @"delete from policy_portable_devices where policy_key=@policy_key";
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            if (ParametersRows.Count > 0)
            {
                string sqlstr = @"INSERT INTO policy_portable_devices
           (serial
           ,policy_key
           ,portable_devices_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<policy_key, varchar(50),>
           ,<portable_devices_key, varchar(50),>)";
                sql = new ParameterPrepareSql();
                sql.sql = dal.getNewCMD(sqlstr);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }

        void SetPolicy_nic_white_list_PPS(policy p, List<ParameterPrepareSql> ps, List<nic_white_list> NicWhitelst)
        {
            DataAccessLayer dal = SQL.getDAL();
            string guid_suf = DataAccessLayer.SerialByDBType(dal.isMySQL);
            // GetDeletePPS and GuidToStr fit the column name to the database type, and the result
            // is placed in the WHERE clause of the delete.
            string wh_key = DataAccessLayer.GuidToStr(dal.isMySQL, "policy_key", "");
            List<List<object>> ParametersRows = new List<List<object>>();
            ParameterPrepareSql sql = new ParameterPrepareSql();
            sql.sql = string.Format(@"delete from policy_nic_white_list where {0}=@policy_key;", wh_key);
            sql.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() { dal.CreateParameter("@policy_key", p.serial) } };
            ps.Add(sql);

            // One row per list entry, with item.serial as whitelist_key; an empty list leaves only
            // the delete.
            foreach (var item in NicWhitelst)
            {
                ParametersRows.Add(new List<object>(new object[] { p.serial, item.serial }));
            }
            if (ParametersRows.Count > 0)
            {
                string sqlstr = string.Format(@"
INSERT INTO policy_nic_white_list (serial,policy_key,whitelist_key) VALUES ({0} ,<policy_key, varchar(50),>,<whitelist_key, varchar(50),>);
", guid_suf);
                sql = new ParameterPrepareSql();
                sql.sql = dal.ConverToMySQL(dal.getNewCMD(sqlstr), true);
                sql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sqlstr);
                sql.ParametersRows = ParametersRows;
                ps.Add(sql);
            }
        }
        /// <summary>
        /// Hands the delete and insert work to policy_src_watermark_appService; its statements are
        /// added in that order, delete first.
        /// </summary>
        void Setpolicy_src_watermark_app_PPS(policy p, List<ParameterPrepareSql> ps, PolicyScrWaterMarkSettings pswms)
        {
            policy_src_watermark_appService service = policy_src_watermark_appService.create();
            ps.AddRange(service.GetDeletePPS(p.serial));
            ps.AddRange(service.GetInsertPPS(p.serial, pswms.LstPolicyScrWaterMarkApp));
        }

        /// <summary>
        /// Same delete-then-insert handoff as the watermark helper, using the whitelist from the
        /// web upload backup settings.
        /// </summary>
        void Setpolicy_web_upload_backup_whitelist_PPS(policy p, List<ParameterPrepareSql> ps, PolicyWebUploadBackupSettings pswms)
        {
            policy_web_upload_backup_whitelistService service = policy_web_upload_backup_whitelistService.create();
            ps.AddRange(service.GetDeletePPS(p.serial));
            ps.AddRange(service.GetInsertPPS(p.serial, pswms.LstPolicyWebUploadBackupWhiteList));
        }
        /// <summary>
        /// Joins the service's delete SQL and one insert per application into a single command text
        /// with no parameters, added to the list as one statement.
        /// </summary>
        private void SetPolicy_deny_print_app_PPS(policy p, List<ParameterPrepareSql> ps, List<application> LstDenyPrintApp)
        {
            List<List<object>> ParametersRows = new List<List<object>>();
            StringBuilder sb = new StringBuilder();
            policy_deny_print_appService service = policy_deny_print_appService.create();
            sb.Append(service.GetDeleteSQL(new List<string>() { p.serial }));
            foreach (application app in LstDenyPrintApp)
            {
                sb.Append(service.GetInsertSQL(p.serial, app.application_key));
            }
            var sql = new ParameterPrepareSql();
            sql.sql = sb.ToString();
            ps.Add(sql);
        }
        #endregion
    }
}
