/*
 * Maintains the belbetra computer records. It finds which serials are bound to assets and
 * soft-deletes records, optionally adding their computer names to ignorelist. It also sets the
 * wait-confirm and policy-apply-switch columns, reassigns records when users are removed or moved,
 * and lists live computers for policy screens. Serial lists arrive as one string joined by "','":
 * SplitSerials breaks it up, SerialParameterList writes matching @serial0, @serial1 …
 * placeholders, and AddSerialParameters binds the values, so all three must work on the same
 * array. The serial-list writes that take a Trans catch any exception and return its message in
 * Result.Value with Error set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BelbeTra.DAL;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Struct;
using System.Data.Common;
using BelbeTra.Entity.PolicyEntities.PolicyApply;
using BelbeTraLibrary;
using BelbeTraSystem.Data;
using BelbeTraLibrary.ExtensionMethods;

namespace BelbeTra.BLL
{
    public class belbetraService : BaseService
    {
        /// <summary>
        /// Row shape built by GetComputerList. selected always comes back as "N" from that query,
        /// and custodian and custodian_org are empty strings rather than null when the joins find
        /// nothing.
        /// </summary>
        public class ComputerForPolicyPriority
        {
            public string selected { get; set; }
            public string serial { get; set; }
            public string computername { get; set; }
            public string custodian { get; set; }
            public string custodian_org { get; set; }
        }

        /// <summary>
        /// Optional translation source. When the service is built through create() it stays null,
        /// and getComputerListForPolicyApply uses its built-in label for a customised policy
        /// instead.
        /// </summary>
        private Languages lng = null;

        /// <summary>
        /// The constructors are private, so these factories are the only way to get an instance;
        /// pass lng to get translated labels.
        /// </summary>
        public static belbetraService create()
        {
            return new belbetraService();
        }
        public static belbetraService create(Languages lng)
        {
            return new belbetraService(lng);
        }

        private belbetraService() { }
        private belbetraService(Languages lng) { this.lng = lng; }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Splits on the three-character separator "','", so callers pass values already joined for
        /// a quoted IN list, e.g. "A1','B2" gives A1 and B2. Null or empty input gives one empty
        /// entry, so the IN clause still holds one placeholder and tests for an empty serial.
        /// </summary>
        private static string[] SplitSerials(string serials)
        {
            return (serials ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
        }

        private static string SerialParameterList(string[] serials)
        {
            return string.Join(", ", serials.Select((s, i) => "@serial" + i));
        }

        /// <summary>
        /// Binds each entry as a string under the same indexed name SerialParameterList generated,
        /// so it must receive the same array or placeholders are left unbound.
        /// </summary>
        private void AddSerialParameters(DbCommand cmd, string[] serials)
        {
            for (int i = 0; i < serials.Length; i++)
            {
                conn.AddInParameter(cmd, "@serial" + i, DbType.String, serials[i]);
            }
        }

        /// <summary>
        /// 取得 belbetra 中已綁定的實體資產(DataTable)，以序號搜尋範圍
        /// </summary>
        public DataTable IsComputerBindAsset(string belbetra_serial)
        {
            string[] serialValues = SplitSerials(belbetra_serial);
            // The inner joins keep only serials that have an asset whose equipment type exists in
            // product_type. A serial bound to several assets returns several rows, and deleted
            // records are not filtered out.
            string sql = string.Format(@"
SELECT st.serial, st.computername, ats.equipment_name, ats.asset_id, pt.product_type_name
 FROM belbetra AS st
 INNER JOIN assets AS ats ON ats.belbetra_serial = st.serial
 INNER JOIN product_type AS pt ON pt.product_type_key = ats.equipment_type_key
 WHERE (st.serial IN ({0}))", SerialParameterList(serialValues));
            DbCommand cmd = conn.GetSqlStringCommond(sql);
            AddSerialParameters(cmd, serialValues);
            return conn.ExecuteDataTable(cmd);
        }


        public Result delComputerFlow(string belbetra_serial, Trans mTrans)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = String.Empty;
            try
            {
                string[] serialValues = SplitSerials(belbetra_serial);
                // Soft delete: rows stay in belbetra with isdelete=1, which the other queries here
                // filter on. iValue receives the affected count reported by conn.
                string sql = string.Format("UPDATE belbetra SET isdelete=1 WHERE serial IN ({0});", SerialParameterList(serialValues));
                DbCommand cmd = conn.GetSqlStringCommond(sql);
                AddSerialParameters(cmd, serialValues);
                result.iValue = conn.ExecuteNonQuery(cmd, mTrans);
            }
            catch (Exception e)
            {
                result.Error = true;
                result.Value = e.Message;
            }
            return result;
        }

        /// <summary>
        /// 資產表刪除的同時，更新排除名單
        /// </summary>
        public Result IgnorListComputerSetting(string serials, string[] computernames, Trans mTrans)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = String.Empty;
            try
            {
                //抓取ignore存在的資料
                string sql = string.Format(@"SELECT computername, ignore_memo FROM ignorelist WHERE computername IN ('{0}')", string.Join("','", computernames.Select(c => EscapeSqlText(c))));
                // Finds which of the given names are already ignored. This lookup runs without
                // mTrans; only the final batch below joins the transaction.
                DbCommand cmd = conn.GetSqlStringCommond(sql);
                DataTable dt = conn.ExecuteDataTable(cmd);

                //取得exception的資產名稱
                List<string> queryAddInToIgnoreList = new List<string>();
                // Each name not found in ignorelist becomes a one-row SELECT of the name and an
                // empty memo. An empty computernames array adds nothing and leaves only the soft
                // delete.
                for (int i = 0; i < computernames.Length; i++)
                {
                    // DataTable.Select has its own filter syntax in which a quote inside a literal
                    // is also doubled, so names containing apostrophes still match the fetched
                    // rows.
                    if (dt.Select((string.Format("computername='{0}'", computernames[i].Replace("'", "''")))).Length == 0)
                    {
                        queryAddInToIgnoreList.Add(string.Format("SELECT '{0}', '{1}'", EscapeSqlText(computernames[i]), string.Empty));
                    }
                }

                string[] serialValues = SplitSerials(serials);
                // The soft delete comes first; the ignorelist insert is appended to the same text,
                // so both run in one ExecuteNonQuery under mTrans.
                sql = string.Format("UPDATE belbetra SET isdelete=1 WHERE serial IN ({0});", SerialParameterList(serialValues));

                if (queryAddInToIgnoreList.Count > 0)
                {
                    // E.g. new names PC1 and PC2 give INSERT INTO ignorelist (computername,
                    // ignore_memo) SELECT 'PC1', '' UNION SELECT 'PC2', ''. UNION also collapses a
                    // name passed twice into one inserted row.
                    sql += string.Format(@"INSERT INTO ignorelist (computername, ignore_memo) {0}"
                        , string.Join(" UNION ", queryAddInToIgnoreList));
                }

                cmd = conn.GetSqlStringCommond(sql);
                AddSerialParameters(cmd, serialValues);
                result.iValue = conn.ExecuteNonQuery(cmd, mTrans);
            }
            catch (Exception e)
            {
                result.Error = true;
                result.Value = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Apply Computer ConfirmComputerSetting
        /// </summary>
        public Result WaitConfirmComputerSetting(string serials, WaitConfirmStatus mStatus, Trans mTrans)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = String.Empty;

            try
            {
                string[] serialValues = SplitSerials(serials);
                // recorddisable receives the enum member's name. recorddisable_type is "0" when
                // that name is "N" and "1" otherwise, so N gives 'N','0'. Other queries here treat
                // only recorddisable 'N' or null as active, so any other status drops the computer
                // from the count and from the policy list.
                string sql = string.Format(@"UPDATE belbetra SET recorddisable=N'{0}', recorddisable_type=N'{1}' WHERE serial IN ({2})",
                                            mStatus, mStatus.ToString().Equals("N") ? "0" : "1", SerialParameterList(serialValues));
                DbCommand cmd = conn.GetSqlStringCommond(sql);
                AddSerialParameters(cmd, serialValues);
                result.iValue = conn.ExecuteNonQuery(cmd, mTrans);
            }
            catch (Exception e)
            {
                result.Error = true;
                result.Value = e.Message;
            }
            return result;
        }



        public List<BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply> getComputerListForPolicyApply(string is_offline_policy, string mLoginUserKey)
        {
            // Organization condition for mLoginUserKey, built on alias s and column
            // organization_key. Its text is inserted verbatim at {3}, after the fixed WHERE tests,
            // so it must fit there.
            string authRight = SecurityBase.getBindOrganizationSQLCondition1(mLoginUserKey, false, "s", "organization_key");

            // Label shown for a computer whose applied policy has an empty policy_name.
            string defaultPolicyName = (lng == null ? "個人化原則" : lng.getString("SECURITYPOLICYAPPLY_MSG_CUSTOMIZEPOLICY"));
            DataTable dt = policyService.create().GetDefaultPolicyKey_DataTable(is_offline_policy);
            string default_policy_name = string.Empty;
            string default_usb_status = string.Empty;
            // Fixed-width yyyyMMddHHmmss text in the invariant calendar, so plain string
            // comparison against limited_start_time and limited_end_time orders times correctly,
            // both here and at {4} in the SQL.
            string searchTimeNow = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);

            // With no default policy row both defaults stay empty, so computers without an applied
            // policy get an empty policy name and an empty usb_status.
            if (dt.Rows.Count > 0)
            {
                default_policy_name = dt.Rows[0]["policy_name"].ToString();

                // deny_external "N" gives "N". Otherwise a current time inside the limited window
                // also gives "N", and a time outside it gives "R" when deny_external_attribute is
                // "R", else "Y". E.g. with deny_external "Y" and empty window times, "" compares
                // below now, so the end test fails and the result is "Y" or "R".
                default_usb_status = dt.Rows[0]["deny_external"].ToString() == "N"
                                ? "N"
                                : (dt.Rows[0]["limited_start_time"].ToString().CompareTo(searchTimeNow) <= 0 && dt.Rows[0]["limited_end_time"].ToString().CompareTo(searchTimeNow) >= 0
                                    ? "N"
                                    : dt.Rows[0]["deny_external_attribute"].ToString() == "R" ? "R" : "Y");  //"N":沒啟用外接式USB控管;"Y":啟用USB限制;"R"啟用USB唯讀
            }


            // Table hint inserted after belbetra s at {6}. It is left out when isMySQL is set,
            // since the hint is SQL Server syntax.
            string nolock = isMySQL == true ? string.Empty : "with (nolock)";



            // Placeholders: {0} offline flag, {1} customised-policy label, {2} default policy name
            // with "*" appended (shown when no policy is applied), {3} organization condition, {4}
            // current time, {5} default USB status, {6} lock hint. Deleted, disabled and hosttype
            // '9' records are excluded. Unassigned computers get 'UnAssigned' as org key and path
            // and sort by that. priority_item is 'Y' when policy_priority holds a row for the
            // serial in the same mode. A serial with several matching policy_apply rows appears
            // once per row.
            string sql = string.Format(@"
              SELECT s.ip,
                     s.user_field1, s.user_field2, s.user_field3, s.user_field4, s.user_field5, s.user_field6,
                     s.user_field7, s.user_field8, s.user_field9, s.user_field10, s.user_field11, s.user_field12,
                     s.etc, s.userid, s.version, s.hosttype,
                     SUBSTRING(s.audit_date, 1, 8) AS CheckDate,
                     SUBSTRING(s.audit_date, 9, 6) AS CheckTime,
                     s.serial AS item_key,
                     s.computer_guid, s.login_domain, s.lsid, s.nt_domain, s.mac,
	                 CASE WHEN ISNULL(o.org_key, '') = '' THEN 'UnAssigned' 
                          ELSE o.org_key END AS up_org_key,
                     CASE WHEN ISNULL(o.org_key, '') = '' THEN 'UnAssigned' 
                          ELSE (SELECT SUBSTRING(org_pathkey, 1, DATALENGTH(org_pathkey)) 
                                  FROM organization_group 
                                 WHERE org_key = o.org_key) END AS org_pathkey,
                     table1.serial AS policy_key, 
                     0 AS item_type,
                     s.computername AS item_name,
                     vud.disaplay_name AS custodian,
                     CASE WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '')  = '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '')  = '' 
                               THEN v.fullname
                          ELSE '' 
                          END AS custodian_org,
                     CASE WHEN ISNULL(table1.serial,'') = '' THEN N'{2}'
                          ELSE CASE WHEN table1.policy_name = '' THEN N'{1}'
                                    ELSE table1.policy_name END END AS policy_name,
                     (SELECT SUBSTRING(policy_apply_memo, 1, DATALENGTH(policy_apply_memo)) 
                        FROM policy_apply_history 
                       WHERE item_key = s.serial) AS policy_apply_memo,
                     table1.deny_external,
                     table1.limited_start_time,
                     table1.limited_end_time,
                     CASE WHEN ISNULL(table1.serial,'') = '' THEN N'{5}'
                     ELSE table1.usb_status END AS usb_status
, CASE WHEN ( SELECT COUNT(*)
  FROM policy_priority
  WHERE item_key=s.serial AND ISNULL(is_offline_policy,'N')='{0}') >0 THEN 'Y' ELSE 'N' 
  END AS priority_item
               FROM belbetra s {6}
    LEFT OUTER JOIN organization_group o on s.organization_key=o.org_key
    LEFT JOIN vusers_data vud ON s.userkey = vud.users_key
    LEFT OUTER JOIN vorg v on s.organization_key=v.org_key 
                              AND v.isdelete = '0'
    LEFT OUTER JOIN (SELECT p.serial, p.deny_external, SUBSTRING(p.policy_name, 1, DATALENGTH(p.policy_name)) AS policy_name, pa.item_key 
                        ,CASE WHEN ISNULL(p.deny_external_limited,'') = 'Y' THEN p.limited_start_time
                          ELSE N'' END AS limited_start_time
                        ,CASE WHEN ISNULL(p.deny_external_limited,'') = 'Y' THEN p.limited_end_time
                          ELSE N'' END AS limited_end_time
                        ,CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN 
                           CASE WHEN p.limited_start_time <='{4}' AND p.limited_end_time >='{4}' THEN N'N' ELSE 
                                CASE WHEN ISNULL(p.deny_external_attribute,'') = 'R' THEN N'R' ELSE N'Y' END
                           END
                          ELSE
                            N'N'
                          END
                         AS usb_status
                       FROM policy_apply pa 
                      INNER JOIN policy p ON pa.policy_key = p.serial
                      WHERE ISNULL(p.is_offline_policy, 'N') = '{0}' AND pa.deny_setting_type = 0 ) table1 ON s.serial = table1.item_key
              WHERE ISNULL(s.isdelete,0) = 0 
                    AND ISNULL(s.recorddisable, 'N') = 'N' 
                    AND (s.hosttype <> '9' OR s.hosttype IS NULL) 
                    {3}
           ORDER BY org_pathkey; ",
               EscapeSqlText(is_offline_policy),
               defaultPolicyName,
               default_policy_name == string.Empty ? string.Empty : default_policy_name.Replace("'", "''") + "*",
               authRight,
               searchTimeNow,
               default_usb_status,
               nolock);
            DbCommand cmd = conn.GetSqlStringCommond(sql);
            DataTable dt_result = conn.ExecuteDataTable(cmd);

            return dt_result.ToList<BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply>();
        }


        public int GetBelbeTraCount()
        {
            // Loads every live serial (isdelete 0 or null, recorddisable 'N' or null) and counts
            // the rows client-side. Unlike the policy list, it does not exclude hosttype '9'.
            return conn.GetDataTable(string.Format(@"select serial from belbetra where isnull(isdelete,0)=0 
and isnull(recorddisable,'N')='N'")).Rows.Count;
        }

        public int UpdateByDeleteUserKey(string[] userkeys, Trans mTrans)
        {
            int ret = 0;

            // Clears both organization_key and userkey, so the user's computers become unassigned
            // rather than staying in the user's organization.
            string sql = @"
UPDATE belbetra 
 SET 
 organization_key = '',
 userkey = '' 
 WHERE userkey = @userkeys";
            
            // Runs one command per key, all in mTrans, and sums the affected counts. An empty
            // array returns 0 without touching the database, and a repeated key adds 0 the second
            // time because its rows were already cleared.
            foreach (string u in userkeys)
            {
                var cmd =  conn.GetSqlStringCommond(sql);
                conn.AddInParameter(cmd,"@userkeys",DbType.String,u);
                ret += conn.ExecuteNonQuery(cmd, mTrans);
            }
            return ret;
        }

        //更新 未歸屬電腦 該userkey 屬於的 組織
        public Result UpdateBelbeTraOrgByUserKey(string org_key,string users_key)
        {
            // Moves every computer whose userkey is users_key to org_key. It goes through
            // DataAccessLayer rather than conn, with one parameter set in ParametersWithAll.
            DataAccessLayer DAL = SQL.getDAL();
            var sql = new List<DataAccessLayer.ParameterPrepareSql>();
            sql.Add(new DataAccessLayer.ParameterPrepareSql());
            sql[0].sql = "update belbetra set organization_key=@org_key where userkey=@users_key";
            var parameters = new List<DbParameter>();
            parameters.Add(DAL.CreateParameter("@org_key", 255, org_key));
            parameters.Add(DAL.CreateParameter("@users_key", 255, users_key));
            sql[0].ParametersWithAll = new List<List<DbParameter>> { parameters };
            return DAL.ExecuteNoneQuery(sql, false);
        }

        //更新 策略應用 開關
        public Result SavePolicyApplySwitch(List<string> serials,string Sswitch)
        {
            Result result = new Result();
            result.Error = false;
            DataAccessLayer DAL = SQL.getDAL();
            // The switch value and each serial go into quoted literals with quotes doubled. An
            // empty serials list yields in(''), which matches only records with an empty serial.
            // The Result returned is the one from DAL.
            var sql = string.Format("update belbetra set policy_apply_switch='{0}' where serial in('{1}');", EscapeSqlText(Sswitch),string.Join("','",serials.Select(s => EscapeSqlText(s))));
            result = DAL.ExecuteNoneQuery(sql);
            return result;
        }

        //取得主機
        public List<ComputerForPolicyPriority> GetComputerList()
        {
            DataAccessLayer DAL = SQL.getDAL();
            // Lists every non-deleted computer, disabled ones included. The LEFT JOINs keep
            // computers with no organization or user; those names come back null and are mapped to
            // empty strings below. Here custodian comes from users, not vusers_data.
            var sql = string.Format(@"select N'N' AS selected,st.serial, computername
, v.fullname as custodian_org, u.disaplay_name as custodian
from belbetra st 
LEFT JOIN vorg v ON st.organization_key=v.org_key 
LEFT JOIN users u on st.userkey=u.users_key
WHERE ISNULL(st.isdelete,0)=0");

            return DAL.getTable(sql).AsEnumerable().Select(i => new ComputerForPolicyPriority()
            {
                selected = i.Field<string>("selected"),
                serial = i.Field<string>("serial"),
                computername = i.Field<string>("computername"),
                custodian = i.IsNull("custodian") ? string.Empty : i.Field<string>("custodian"),
                custodian_org = i.IsNull("custodian_org") ? string.Empty : i.Field<string>("custodian_org"),
            }).ToList();
        }
    }
}
