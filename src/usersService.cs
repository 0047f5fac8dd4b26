/*
 * Reads and writes rows of the users table for login checks, user administration, policy
 * assignment screens and report subscription pickers, and inspects the Windows account the process
 * runs under. Queries are built as SQL text and run either through a data-access object from
 * SQL.getDAL() or through the inherited conn. Results come back as DataTable objects or are
 * projected into entity lists. Passwords passed in are hashed with a Cryptography.Hash call before
 * the login methods compare them and before InsertUser and UpdateUser write them. Deletion only
 * sets isdelete=1, and most readers drop such rows with ISNULL(isdelete,0)=0. The only instance
 * state is the language table given at construction, which getUsersListForPolicyApply reads.
 */
using log4net;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Net;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using BelbeTra.Entity.PolicyEntities.PolicyApply;


namespace BelbeTra.BLL
{
    /// <summary>
    /// Every instance method except getUsersListForPolicyApply behaves the same on any instance,
    /// because only that method reads lng; each call fetches its own data-access object or uses the
    /// inherited conn.
    /// </summary>
    public class usersService : BaseService
    {
        /// <summary>
        /// Language table for localized text. It stays null when the private parameterless
        /// constructor is used, and getUsersListForPolicyApply then uses a built-in label instead.
        /// </summary>
        private BelbeTraLibrary.Languages lng;
        #region create
        /// <summary>
        /// The new modifier hides an inherited static create, so usersService.create returns this
        /// type with the language table already set.
        /// </summary>
        public static new usersService create(BelbeTraLibrary.Languages lng)
        {
            return new usersService(lng);
        }
        /* constructor */
        private usersService()
        {
        }

        public usersService(BelbeTraLibrary.Languages lng)
        {
            this.lng = lng;
        }
        //取得匯出user資料
        public DataTable GetUserDataReaderUseByADExport(bool IncludeDel = true)
        {
            DataTable mtable = new DataTable();

            DateTime dt = DateTime.Now;
            // The column list is fixed. When this table is passed to GetUserList, only these
            // fields are filled from it, and every other property takes its default, for example
            // status "Y" and vip_checked "N".
            string cmd = string.Format(@"
SELECT users_key, ldap, first_name, last_name, disaplay_name, title,domain_name, domain_login_id,isdelete, description, system_login_id, employee_id, manager, company_address, fax, email, telephone, mobile_phone, org_key
 FROM users AS us
");
            // ISNULL turns a NULL isdelete into 0, so rows that were never flagged stay in. Only
            // rows whose isdelete is exactly 1 are dropped; a value such as 2 would remain.
            if (!IncludeDel) cmd += " WHERE ISNULL(us.isdelete,0) <> 1";

            return SQL.getDAL().getTable(cmd);
        }

        //轉換System.Data.DataTable為 System.Collections.Generic.List<Entity.users>)
        public List<BelbeTra.Entity.users> GetUserList(DataTable mDR)
        {
            // Projects each DataRow to a users entity. Every property except users_key is read
            // only when its column exists and is not DBNull, so a table holding any subset of
            // columns can be passed. Missing values become empty strings, with these exceptions:
            // manager_checked, technician_checked, belbetra_technician_checked and vip_checked
            // become "N", status becomes "Y" and isdelete becomes "0". The users_key column must
            // be present. isdelete, when present, must be an Int32 column, or Field<Int32> throws.
            DateTime dt = DateTime.Now;

            List<BelbeTra.Entity.users> mUsers = new List<BelbeTra.Entity.users>();
            // Example: a row from the export query with isdelete NULL and no status, vip_checked
            // or company_name columns yields isdelete "0", status "Y", vip_checked "N" and
            // company_name "".
            mUsers = mDR.AsEnumerable().Select(i => new BelbeTra.Entity.users
            {

                users_key = i.Field<string>("users_key"),
                org_key = mDR.Columns.Contains("org_key") && !i.IsNull("org_key") ? i.Field<string>("org_key") : string.Empty,
                company_address = mDR.Columns.Contains("company_address") && !i.IsNull("company_address") ? i.Field<string>("company_address") : string.Empty,
                company_name = mDR.Columns.Contains("company_name") && !i.IsNull("company_name") ? i.Field<string>("company_name") : string.Empty,
                department_name = mDR.Columns.Contains("department_name") && !i.IsNull("department_name") ? i.Field<string>("department_name") : string.Empty,
                agent_org_key = mDR.Columns.Contains("agent_org_key") && !i.IsNull("agent_org_key") ? i.Field<string>("agent_org_key") : string.Empty,
                agent_user_key = mDR.Columns.Contains("agent_user_key") && !i.IsNull("agent_user_key") ? i.Field<string>("agent_user_key") : string.Empty,
                description = mDR.Columns.Contains("description") && !i.IsNull("description") ? i.Field<string>("description") : string.Empty,
                disaplay_name = mDR.Columns.Contains("disaplay_name") && !i.IsNull("disaplay_name") ? i.Field<string>("disaplay_name") : string.Empty,
                domain_login_id = mDR.Columns.Contains("domain_login_id") && !i.IsNull("domain_login_id") ? i.Field<string>("domain_login_id") : string.Empty,
                domain_name = mDR.Columns.Contains("domain_name") && !i.IsNull("domain_name") ? i.Field<string>("domain_name") : string.Empty,
                email = mDR.Columns.Contains("email") && !i.IsNull("email") ? i.Field<string>("email") : string.Empty,
                employee_id = mDR.Columns.Contains("employee_id") && !i.IsNull("employee_id") ? i.Field<string>("employee_id") : string.Empty,
                fax = mDR.Columns.Contains("fax") && !i.IsNull("fax") ? i.Field<string>("fax") : string.Empty,
                first_name = mDR.Columns.Contains("first_name") && !i.IsNull("first_name") ? i.Field<string>("first_name") : string.Empty,
                friday_end_time = mDR.Columns.Contains("friday_end_time") && !i.IsNull("friday_end_time") ? i.Field<string>("friday_end_time") : string.Empty,
                friday_start_time = mDR.Columns.Contains("friday_start_time") && !i.IsNull("friday_start_time") ? i.Field<string>("friday_start_time") : string.Empty,
                icq_account = mDR.Columns.Contains("icq_account") && !i.IsNull("icq_account") ? i.Field<string>("icq_account") : string.Empty,
                isdelete = mDR.Columns.Contains("isdelete") && !i.IsNull("isdelete") ? i.Field<Int32>("isdelete").ToString() : "0",
                last_name = mDR.Columns.Contains("last_name") && !i.IsNull("last_name") ? i.Field<string>("last_name") : string.Empty,
                ldap = mDR.Columns.Contains("ldap") && !i.IsNull("ldap") ? i.Field<string>("ldap") : string.Empty,
                login_password = mDR.Columns.Contains("login_password") && !i.IsNull("login_password") ? i.Field<string>("login_password") : string.Empty,
                manager = mDR.Columns.Contains("manager") && !i.IsNull("manager") ? i.Field<string>("manager") : string.Empty,
                manager_checked = mDR.Columns.Contains("manager_checked") && !i.IsNull("manager_checked") ? i.Field<string>("manager_checked") : "N",
                mobile_phone = mDR.Columns.Contains("mobile_phone") && !i.IsNull("mobile_phone") ? i.Field<string>("mobile_phone") : string.Empty,
                monday_end_time = mDR.Columns.Contains("monday_end_time") && !i.IsNull("monday_end_time") ? i.Field<string>("monday_end_time") : string.Empty,
                monday_start_time = mDR.Columns.Contains("monday_start_time") && !i.IsNull("monday_start_time") ? i.Field<string>("monday_start_time") : string.Empty,
                msn_account = mDR.Columns.Contains("msn_account") && !i.IsNull("msn_account") ? i.Field<string>("msn_account") : string.Empty,
                saturday_end_time = mDR.Columns.Contains("saturday_end_time") && !i.IsNull("saturday_end_time") ? i.Field<string>("saturday_end_time") : string.Empty,
                saturday_start_time = mDR.Columns.Contains("saturday_start_time") && !i.IsNull("saturday_start_time") ? i.Field<string>("saturday_start_time") : string.Empty,
                belbetra_technician_checked = mDR.Columns.Contains("belbetra_technician_checked") && !i.IsNull("belbetra_technician_checked") ? i.Field<string>("belbetra_technician_checked") : "N",
                status = mDR.Columns.Contains("status") && !i.IsNull("status") ? i.Field<string>("status") : "Y",
                sunday_end_time = mDR.Columns.Contains("sunday_end_time") && !i.IsNull("sunday_end_time") ? i.Field<string>("sunday_end_time") : string.Empty,
                sunday_start_time = mDR.Columns.Contains("sunday_start_time") && !i.IsNull("sunday_start_time") ? i.Field<string>("sunday_start_time") : string.Empty,
                system_login_id = mDR.Columns.Contains("system_login_id") && !i.IsNull("system_login_id") ? i.Field<string>("system_login_id") : string.Empty,
                technician_checked = mDR.Columns.Contains("technician_checked") && !i.IsNull("technician_checked") ? i.Field<string>("technician_checked") : "N",
                telephone = mDR.Columns.Contains("telephone") && !i.IsNull("telephone") ? i.Field<string>("telephone") : string.Empty,
                thursday_end_time = mDR.Columns.Contains("thursday_end_time") && !i.IsNull("thursday_end_time") ? i.Field<string>("thursday_end_time") : string.Empty,
                thursday_start_time = mDR.Columns.Contains("thursday_start_time") && !i.IsNull("thursday_start_time") ? i.Field<string>("thursday_start_time") : string.Empty,
                title = mDR.Columns.Contains("title") && !i.IsNull("title") ? i.Field<string>("title") : string.Empty,
                tuesday_end_time = mDR.Columns.Contains("tuesday_end_time") && !i.IsNull("tuesday_end_time") ? i.Field<string>("tuesday_end_time") : string.Empty,
                tuesday_start_time = mDR.Columns.Contains("tuesday_start_time") && !i.IsNull("tuesday_start_time") ? i.Field<string>("tuesday_start_time") : string.Empty,
                unsend_friday_checked = mDR.Columns.Contains("unsend_friday_checked") && !i.IsNull("unsend_friday_checked") ? i.Field<string>("unsend_friday_checked") : string.Empty,
                unsend_monday_checked = mDR.Columns.Contains("unsend_monday_checked") && !i.IsNull("unsend_monday_checked") ? i.Field<string>("unsend_monday_checked") : string.Empty,
                unsend_saturday_checked = mDR.Columns.Contains("unsend_saturday_checked") && !i.IsNull("unsend_saturday_checked") ? i.Field<string>("unsend_saturday_checked") : string.Empty,
                unsend_sunday_checked = mDR.Columns.Contains("unsend_sunday_checked") && !i.IsNull("unsend_sunday_checked") ? i.Field<string>("unsend_sunday_checked") : string.Empty,
                unsend_thursday_checked = mDR.Columns.Contains("unsend_thursday_checked") && !i.IsNull("unsend_thursday_checked") ? i.Field<string>("unsend_thursday_checked") : string.Empty,
                unsend_tuesday_checked = mDR.Columns.Contains("unsend_tuesday_checked") && !i.IsNull("unsend_tuesday_checked") ? i.Field<string>("unsend_tuesday_checked") : string.Empty,
                unsend_wednesday_checked = mDR.Columns.Contains("unsend_wednesday_checked") && !i.IsNull("unsend_wednesday_checked") ? i.Field<string>("unsend_wednesday_checked") : string.Empty,
                user_field1 = mDR.Columns.Contains("user_field1") && !i.IsNull("user_field1") ? i.Field<string>("user_field1") : string.Empty,
                user_field2 = mDR.Columns.Contains("user_field2") && !i.IsNull("user_field2") ? i.Field<string>("user_field2") : string.Empty,
                user_field3 = mDR.Columns.Contains("user_field3") && !i.IsNull("user_field3") ? i.Field<string>("user_field3") : string.Empty,
                user_field4 = mDR.Columns.Contains("user_field4") && !i.IsNull("user_field4") ? i.Field<string>("user_field4") : string.Empty,
                user_field5 = mDR.Columns.Contains("user_field5") && !i.IsNull("user_field5") ? i.Field<string>("user_field5") : string.Empty,
                vip_checked = mDR.Columns.Contains("vip_checked") && !i.IsNull("vip_checked") ? i.Field<string>("vip_checked") : "N",
                wednesday_end_time = mDR.Columns.Contains("wednesday_end_time") && !i.IsNull("wednesday_end_time") ? i.Field<string>("wednesday_end_time") : string.Empty,
                wednesday_start_time = mDR.Columns.Contains("wednesday_start_time") && !i.IsNull("wednesday_start_time") ? i.Field<string>("wednesday_start_time") : string.Empty,
            }).ToList();

            // The timing call receives the start time taken on entry and a label made of the
            // declaring type's full name and this method's name. It runs after ToList, so the
            // elapsed time includes the whole projection.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), dt, false);
            return mUsers;
        }






        /// <summary>
        /// Builds the policy-assignment list for every non-deleted user except the fixed
        /// administrator key. Each row carries the user's org, applied policy name and a computed
        /// usb_status, and the default policy fills in for users with no user-level policy.
        /// is_offline_policy is compared with ISNULL(is_offline_policy,'N'), so passing "N" also
        /// matches policies whose flag is NULL.
        /// </summary>
        public List<BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply> getUsersListForPolicyApply(string is_offline_policy)
        {
            // Label shown for an assigned policy whose name is empty.
            string mNone = this.lng == null ? "個人化原則" : this.lng.getString("SECURITYPOLICYAPPLY_MSG_CUSTOMIZEPOLICY");
            // The default policy for the same online or offline mode supplies the name and USB
            // status shown for users who have no policy of their own.
            DataTable tmpDt = policyService.create().GetDefaultPolicyKey_DataTable(is_offline_policy);
            string mDefaultPolicyName = string.Empty;
            string mDefaultVia = string.Empty;
            // The fixed-width yyyyMMddHHmmss format makes string order match time order. Both the
            // check below and the {3} comparisons in the SQL rely on this, and they assume
            // limited_start_time and limited_end_time are stored in the same format.
            string mCurrentTime = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);

            // Only the first default-policy row is read. With no row, mDefaultPolicyName and
            // mDefaultVia stay empty, so users without a policy get an empty policy_name and an
            // empty usb_status.
            if (tmpDt.Rows.Count > 0)
            {
                mDefaultPolicyName = tmpDt.Rows[0]["policy_name"].ToString();
                // Resolves the default policy's USB status. The result is "N" when deny_external
                // is "N" or when now lies within [limited_start_time, limited_end_time]. Otherwise
                // it is "R" when deny_external_attribute is "R", and "Y" for anything else. Any
                // deny_external value other than "N", including an empty one, counts as denying.
                // Example: deny_external "Y", a window that ended before now and attribute "R"
                // give "R".
                mDefaultVia = tmpDt.Rows[0]["deny_external"].ToString() == "N" ? "N" :
                                tmpDt.Rows[0]["limited_start_time"].ToString().CompareTo(mCurrentTime) <= 0 &&
                                tmpDt.Rows[0]["limited_end_time"].ToString().CompareTo(mCurrentTime) >= 0 ? "N" :
                                tmpDt.Rows[0]["deny_external_attribute"].ToString() == "R" ? "R" : "Y";//如果設備限制連線，則為允許或是唯讀
            }

            // Placeholders: {0} is the escaped offline flag, {1} the label for an empty policy
            // name, {2} the default policy name with "*" appended (empty when there is none), {3}
            // the current timestamp and {4} the default USB status. Users with no matching
            // policy_apply row of deny_setting_type 1 get {2} and {4}, so a default policy named P
            // shows as "P*". Users without an org get 'UnAssigned' as both up_org_key and
            // org_pathkey. Rows are ordered by org_pathkey.
            string mSQLCmd = string.Format(@"

SELECT u.users_key AS item_key
,
case
when ISNULL( o.org_key,'') ='' then 'UnAssigned'
else o.org_key end
 as up_org_key
,case
WHEN ISNULL( o.org_key,'')='' then 'UnAssigned'
ELSE 
   (select substring(org_pathkey,1, DATALENGTH(org_pathkey)) from organization_group where org_key= o.org_key)
END AS org_pathkey
,v.fullname AS custodian_org
,table1.serial AS policy_key,1 AS item_type
,u.disaplay_name AS item_name
,u.domain_login_id AS domain_login_id
,CASE WHEN ISNULL(table1.serial,'')='' THEN
    N'{2}'
ELSE 
    CASE WHEN table1.policy_name='' THEN
        N'{1}'
    ELSE 
        table1.policy_name
    END
END AS policy_name
,(select substring(policy_apply_memo,1, datalength(policy_apply_memo)) FROM policy_apply_history WHERE item_key=u.users_key) as policy_apply_memo
,table1.deny_external
,table1.limited_start_time
,table1.limited_end_time
,CASE WHEN ISNULL(table1.serial,'') = '' THEN N'{4}'
                     ELSE table1.usb_status END AS usb_status
, CASE WHEN ( SELECT COUNT(*)
  FROM policy_priority
  WHERE item_key=u.users_key AND ISNULL(is_offline_policy,'N')='{0}') >0 THEN 'Y' ELSE 'N' 
  END AS priority_item,u.domain_name
 FROM users u
  LEFT OUTER JOIN organization_group o on u.org_key=o.org_key
  LEFT OUTER JOIN vorg v on u.org_key= v.org_key
  LEFT OUTER JOIN (
  select p.serial,p.deny_external,substring(p.policy_name,1, DATALENGTH(p.policy_name)) AS policy_name,pa.item_key
        ,CASE WHEN ISNULL(p.deny_external_limited,'') = 'Y' THEN p.limited_start_time
                                  ELSE N'' END AS limited_start_time
        ,CASE WHEN ISNULL(p.deny_external_limited,'') = 'Y' THEN p.limited_end_time
                                  ELSE N'' END AS limited_end_time
        ,CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN 
                            CASE WHEN p.limited_start_time <='{3}' AND p.limited_end_time >='{3}' THEN N'N' ELSE 
                                CASE WHEN ISNULL(p.deny_external_attribute,'') = 'R' THEN N'R' ELSE N'Y' END
                           END
                          ELSE
                            N'N'
                          END AS usb_status
      FROM policy_apply pa 
      INNER JOIN policy p on pa.policy_key=p.serial
      WHERE ISNULL(p.is_offline_policy,'N')='{0}' AND pa.deny_setting_type=1
) table1 ON u.users_key=table1.item_key
 WHERE u.users_key<>'administrator_user_key' AND ISNULL(u.isdelete,0)=0
ORDER BY org_pathkey", (is_offline_policy ?? string.Empty).Replace("'", "''"), mNone, mDefaultPolicyName == string.Empty ? string.Empty : mDefaultPolicyName.Replace("'", "''") + "*", mCurrentTime,
    mDefaultVia);
            // priority_item is 'Y' when the user has at least one policy_priority row in the same
            // mode. limited_start_time and limited_end_time come back empty unless the policy's
            // deny_external_limited is 'Y'. A user with several type-1 policy_apply rows appears
            // once per row because of the LEFT JOIN. The ToList<PolicyApply> extension turns each
            // row into an entity, so renaming a column alias changes what that conversion
            // receives.
            return conn.ExecuteDataTable(conn.GetSqlStringCommond(mSQLCmd)).ToList<BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply>();

        }

        public class UserInfo
        {
            public string system_login_id { get; set; }
            public string users_key { get; set; }
            public string org_key { get; set; }
        }

        /// <summary>
        /// Row shape for the policy-priority picker filled by GetUserList(); selected starts as "N"
        /// from the query.
        /// </summary>
        public class UserForPolicyPriority
        {
            //處理User Policy每U欄位
            public string selected { get; set; }
            public string users_key { get; set; }
            public string disaplay_name { get; set; }
            public string domain_login_id { get; set; }
            public string org_name { get; set; }
        }

        /// <summary>
        /// Describes the Windows account the process runs as: the name prefix, the login ID, the
        /// machine's DNS domain and an FQDN derived from them. GetCurrentUserInfo fills it.
        /// </summary>
        public class LoginAccount
        {
            /// <summary>
            /// Every field starts as an empty string. GetCurrentUserInfo relies on this to spot a
            /// missing prefix with Equals(string.Empty), and IsLocalLogin can call ToLower on
            /// NetBIOS without a null check.
            /// </summary>
            public LoginAccount()
            {
                this.NetBIOS = string.Empty;
                this.LoginID = string.Empty;
                this.DomainName = string.Empty;
                this.FQDN = string.Empty;
            }

            //Net Bios Name(包含未進入domain內的windows pc name)
            public string NetBIOS { get; set; }

            //使用win 登入的 Login ID
            public string LoginID { get; set; }

            //Domain Name
            public string DomainName { get; set; }

            //FQDN，無Domain時為NetBIOS
            public string FQDN { get; set; }
        }

        #endregion

        #region getUsersData
        /// <summary>
        /// Looks up a user that is active (status 'Y'), not deleted and whose system_login_id and
        /// stored password both match, and optionally also requires domain_name. Both values are
        /// trimmed before binding. The password arrives already hashed from getUsersData, so the
        /// trim applies to the hash text. Returns system_login_id, users_key and disaplay_name, or
        /// an empty table when nothing matches.
        /// </summary>
        private DataTable getUserCmd(string LoginUserID, string password, string domain_name)
        {
            DataAccessLayer dal = SQL.getDAL();
            StringBuilder cmd = new StringBuilder();
            cmd.Append("select users.system_login_id, users.users_key, users.disaplay_name from users\r\n" +
                "where ISNULL(isdelete,0)=0 and status=N'Y' and system_login_id=@system_login_id\r\n" +
                "and login_password=@login_password ");

            // The SQL clause here and the @domain_name parameter below are added under the same
            // test. They must stay in step, or the command would name a parameter that is never
            // bound.
            if (!string.IsNullOrEmpty(domain_name))
            {
                cmd.Append("and domain_name=@domain_name");
            }

            List<DbParameter> mParameters = new List<DbParameter>();
            mParameters.Add(dal.CreateParameter("@system_login_id", LoginUserID.Trim()));
            mParameters.Add(dal.CreateParameter("@login_password", password.Trim()));
            if (!string.IsNullOrEmpty(domain_name))
            {
                mParameters.Add(dal.CreateParameter("@domain_name", domain_name.Trim()));
            }

            return dal.getTable(dal.ConverToMySQL(cmd.ToString(), true), mParameters);
        }

        public DataTable getUsersData(string LoginUserID, string password)
        {
            password = BelbeTraLibrary.Security.Cryptography.Hash(password);
            DataTable mDR = new DataTable();
            if (LoginUserID.IndexOf('\\') != -1)
            {
                ArrayList mArrayLoginID = BelbeTraSystem.Utility.Functions.Split(@"\", LoginUserID);
                // When the first element is empty, the lookup runs without a domain filter, the
                // same as for an ID without a backslash.
                if (string.IsNullOrEmpty(mArrayLoginID[0].ToString()))
                {
                    mDR = getUserCmd(LoginUserID, password, string.Empty);
                }
                else
                {
                    mDR = getUserCmd(LoginUserID, password, mArrayLoginID[0].ToString());
                }
            }
            else
            {
                mDR = getUserCmd(LoginUserID, password, string.Empty);
            }
            return mDR;
        }

        /// <summary>
        /// 使用系統登入功能時，取得登入帳號的驗證狀態
        /// </summary>
        /// <param name="LoginUserID">系統登入者帳號</param>
        /// <param name="password">登入密碼</param>
        /// <returns>驗證狀態內容 0: 成功,1: 密碼錯誤,2: 無此帳號</returns>
        public int GetUserAccountStatus(string LoginUserID, string password)
        {
            // Looks the user up by login ID only and compares the password hash in code. This lets
            // a wrong password (1) be told apart from an unknown, deleted or inactive account (2);
            // 0 means both match.
            DataAccessLayer dal = SQL.getDAL();
            int AccountStatus = 0;
            password = BelbeTraLibrary.Security.Cryptography.Hash(password);
            string cmd = @"SELECT system_login_id, login_password FROM users WHERE ISNULL(isdelete,0)=0 AND status=N'Y' AND system_login_id = @system_login_id";
            cmd = dal.ConverToMySQL(cmd, true);
            List<DbParameter> mParameters = new List<DbParameter>();
            mParameters.Add(dal.CreateParameter("@system_login_id", LoginUserID ?? string.Empty));
            System.Data.DataTable dt = dal.getTable(cmd, mParameters);
            // Only the first returned row is checked. The ID comparison upper-cases both sides, so
            // "Admin" and "ADMIN" count as the same account here whatever the database collation
            // does.
            if (dt.Rows.Count > 0 && dt.Rows[0]["system_login_id"].ToString().ToUpper() == LoginUserID.ToUpper())
            {
                // The stored value must equal the hash string exactly; the entered password was
                // hashed above, before this comparison.
                if (dt.Rows[0]["login_password"].ToString() == password)
                {
                    AccountStatus = 0;
                }
                else if (dt.Rows[0]["login_password"].ToString() != password)
                {
                    AccountStatus = 1;
                }
            }
            else
            {
                AccountStatus = 2;
            }
            return AccountStatus;
        }

        #endregion

        #region delete user

        //刪除 user
        public List<string> isUserBindAssetExceptScrap(string[] user_keys, string[] disaplay_names)
        {
            // Runs one query per key against assets.custodian_userkey. For each key that has an
            // asset, it collects the display name at the same index. Null keys are skipped, and
            // disaplay_names must be at least as long as user_keys. ExecuteScalar returns the
            // first column of the first row, so a non-null result means at least one asset row
            // with a non-null asset_key exists.
            List<string> mTest = new List<string>();
            string mSQLCmd = @"
SELECT asset_key
 FROM assets
 WHERE custodian_userkey = '{0}'
";
            for (int i = 0; i < user_keys.Length; i++)
            {
                if (user_keys[i] != null)
                {
                    // Single quotes in the key are doubled before it is placed inside the '{0}'
                    // literal.
                    DbCommand cmd = conn.GetSqlStringCommond(string.Format(mSQLCmd, user_keys[i].Replace("'", "''")));
                    if (conn.ExecuteScalar(cmd) != null)
                    {
                        mTest.Add(disaplay_names[i]);
                    }
                }
            }
            return mTest;
        }

        /// <summary>
        /// 檢查是否有資產綁定使用者，有資產綁定就不允許刪除
        /// </summary>
        /// <param name="user_keys">傳入使用者key 陣列</param>
        /// <param name="disaplay_names">傳入使用者名稱 陣列</param>
        /// <returns>回傳有綁定資產的使用者清單 => 使用者key ＋ 顯示名稱，如有使用者無綁定資產則不回傳任何項目</returns>
        public List<string> isUserBindAssetExceptScrap_Return_KeyAndName(string[] user_keys, string[] disaplay_names)
        {
            // Same per-key asset check as isUserBindAssetExceptScrap, but each hit is reported as
            // key and name joined by "||". For example, key K1 with name N1 gives "K1||N1", which
            // callers can split back into both parts.
            List<string> mTest = new List<string>();
            string mSQLCmd = @"
SELECT asset_key
 FROM assets
 WHERE custodian_userkey = '{0}'
";
            for (int i = 0; i < user_keys.Length; i++)
            {
                if (user_keys[i] != null)
                {
                    DbCommand cmd = conn.GetSqlStringCommond(string.Format(mSQLCmd, user_keys[i].Replace("'", "''")));
                    if (conn.ExecuteScalar(cmd) != null)
                    {
                        mTest.Add(string.Format("{0}||{1}",user_keys[i], disaplay_names[i]));
                    }
                }
            }
            return mTest;
        }


        /// <summary>
        /// 刪除使用者
        /// </summary>
        /// <param name="users_keys">傳入使用者key 的字串</param>
        /// <returns>刪除使用者個數</returns>
        public int Delete_Users(string users_keys, BelbeTra.DAL.Trans mTrans)
        {
            // Soft-deletes by setting isdelete=1 for every key in a comma-separated list, inside
            // the caller's transaction, and returns the affected row count. Each key loses
            // surrounding spaces and single quotes, so "'k1', 'k2'" becomes k1 and k2, bound as IN
            // (@users_key0,@users_key1). A null or empty list yields one empty key, which matches
            // only users whose key is the empty string.
            string[] mKeys = (users_keys ?? string.Empty).Split(',').Select(k => k.Trim().Trim('\'')).ToArray();
            List<string> mNames = new List<string>();
            for (int i = 0; i < mKeys.Length; i++)
            {
                mNames.Add("@users_key" + i);
            }
            string cmd = String.Format(@"UPDATE users SET isdelete=1 WHERE users_key IN ({0})  ", string.Join(",", mNames));
            DbCommand objCommand = conn.GetSqlStringCommond(cmd);
            // Parameters are created on the command itself and named index by index to match the
            // placeholders in mNames.
            for (int i = 0; i < mKeys.Length; i++)
            {
                DbParameter mParameter = objCommand.CreateParameter();
                mParameter.ParameterName = mNames[i];
                mParameter.Value = mKeys[i];
                objCommand.Parameters.Add(mParameter);
            }
            return conn.ExecuteNonQuery(objCommand, mTrans);
        }
        #endregion

        #region 取得技術人員使用者清單
        public System.Data.DataTable getTechUsersData(string users_key)
        {
            // users_key is only passed to org_auth; the query itself does not filter on it. The
            // fragment org_auth returns is appended verbatim after the WHERE conditions, so it has
            // to be SQL that continues them.
            string auth = SecurityBase.org_auth(users_key, false, "users", "org_key");

            // Returns key and display name for non-deleted users whose belbetra_technician_checked
            // is 'Y'; a NULL flag does not match.
            string cmd = string.Format(@"
SELECT users_key, disaplay_name 
 FROM users 
 WHERE (isdelete IS NULL OR isdelete=0) AND (belbetra_technician_checked=N'Y')
 {0}", auth);
            DbCommand objCommand = conn.GetSqlStringCommond(cmd);
            return conn.ExecuteDataTable(objCommand);
        }
        #endregion

        #region getUserData
        /// <summary>
        /// 取得使用者資料
        /// </summary>
        /// <param name="users_key">使用者編號</param>
        /// <returns></returns>
        public DataTable getUsersData(string users_key)
        {
            // Returns every column of the user with this key, deleted users included; the
            // parameter is sized 255.
            DataAccessLayer dal = SQL.getDAL();
            string cmd = String.Format(@"select users.* from users where users_key=@users_key ");
            List<DbParameter> mParameters = new List<DbParameter>();
            mParameters.Add(dal.CreateParameter("@users_key", 255, users_key));
            return dal.getTable(cmd, mParameters);
        }

        /// <summary>
        /// 取得使用者資料表結構
        /// </summary>
        /// <returns></returns>
        public DataTable getUserTableSchema()
        {
            // The always-false condition 0=1 returns no rows but the full column set. This gives
            // an empty table shaped like users, with every column that InsertUser and UpdateUser
            // read from each row.
            DataAccessLayer dal = SQL.getDAL();
            string cmd = "select users.* from users where (0=1) ";
            return dal.getTable(cmd);
        }

        /// <summary>
        /// 檢查用戶是否有登入帳號並取得筆數
        /// </summary>
        /// <param name="system_login_id">用戶帳號</param>
        /// <returns>筆數(0為沒有重複,1表示已有該帳號存在) </returns>
        public int getUsersDataByConsoleLoginID(string system_login_id, string ed_Domain)
        {
            // Counts non-deleted users with the same system_login_id in the same domain, ignoring
            // rows whose system_login_id is empty; 0 means the ID is free. Because = never matches
            // NULL, an empty domain matches only rows whose domain_name is the empty string.
            DataAccessLayer dal = SQL.getDAL();
            string cmd = @"select count(*) from users where system_login_id=@system_login_id 
and domain_name=@domain_name and system_login_id <>'' and (isdelete is null or isdelete = 0)";
            List<DbParameter> mParameters = new List<DbParameter>();
            mParameters.Add(dal.CreateParameter("@system_login_id", 255, BelbeTraSystem.System.Validate.getString(system_login_id)));
            mParameters.Add(dal.CreateParameter("@domain_name", 255, BelbeTraSystem.System.Validate.getString(ed_Domain)));
            return dal.ExecuteScalar_Int(cmd, mParameters);
        }

        public List<BelbeTra.Entity.users> getUsersDataByDomainLoginID(string domain_login_id, string ed_Domain)
        {
            List<BelbeTra.Entity.users> mUsers = new List<BelbeTra.Entity.users>();
            DataAccessLayer dal = SQL.getDAL();
            // Returns active (status 'Y'), non-deleted users by domain login ID, with single
            // quotes doubled before formatting. The domain test accepts an exact domain_name or
            // any name containing the given text followed by a dot. For "CORP", both "CORP" and
            // "CORP.LOCAL" match, and so does "SUB.CORP.LOCAL".
            string cmd = string.Format(@"select users_key,domain_login_id,belbetra_technician_checked,system_login_id from users where 
ISNULL(isdelete,0)=0  AND ISNULL(status,N'N')=N'Y' and domain_login_id='{0}' 
and (domain_name='{1}' or domain_name like '%{1}.%');", (domain_login_id ?? string.Empty).Replace("'", "''"), (ed_Domain ?? string.Empty).Replace("'", "''"));

            cmd = dal.ConverToMySQL(cmd, true);

            // getItems returns the rows as users entities, so only the four selected columns can
            // be filled in them.
            return dal.getItems<BelbeTra.Entity.users>(cmd);
        }

        /// <summary>
        /// 依使用者編號取得使用者帳號資料
        /// </summary>
        /// <param name="users_key">使用者編號</param>
        /// <returns></returns>
        public DataTable getUsersDataByUserKey(string users_key)
        {
            // Returns the domain name and both login IDs for one key, deleted users included.
            DataAccessLayer dal = SQL.getDAL();
            string cmd = "select domain_name, domain_login_id, system_login_id from users where users_key = @users_key";
            List<DbParameter> mParameters = new List<DbParameter>();
            mParameters.Add(dal.CreateParameter("@users_key", 255, BelbeTraSystem.System.Validate.getString(users_key)));
            return dal.getTable(cmd, mParameters);
        }
        #endregion

        #region InsertUser
        //新增使用者
        public Result InsertUser(DataTable dtUsers)
        {
            // Inserts every row of dtUsers with one prepared INSERT and a parameter list per row,
            // passing all lists to ExecuteNoneQuery in a single call. Each row must have every
            // column read below, or the DataRow indexer throws. Whatever the row holds,
            // login_password is hashed, isdelete is forced to 0 and modify_date is set to now.
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;

            DataAccessLayer dal = SQL.getDAL();
            List<DataAccessLayer.ParameterPrepareSql> PSqls = new List<DataAccessLayer.ParameterPrepareSql>();
            PSqls.Add(new DataAccessLayer.ParameterPrepareSql());

            PSqls[0].sql = @"insert into users(users_key, first_name, last_name,disaplay_name,
                        employee_id,title,domain_login_id,system_login_id,status,vip_checked,manager_checked,
                        description,org_key,company_address,fax,email,telephone,mobile_phone,msn_account,line_token,
                        ldap,manager,technician_checked, login_password, domain_name
, belbetra_technician_checked, isdelete,
manager_key,modify_date) values(@users_key,@first_name,@last_name,@disaplay_name,@employee_id,@title,@domain_login_id
,@system_login_id,@status,@vip_checked,@manager_checked,@description,@org_key,@company_address
,@fax,@email,@telephone,@mobile_phone,@msn_account,@line_token,@ldap,@manager,@technician_checked, @login_password
, @domain_name ,@belbetra_technician_checked, @isdelete, @manager_key,@modify_date); ";
            List<List<DbParameter>> pList = new List<List<DbParameter>>();
            foreach (DataRow Row in dtUsers.Rows)
            {
                List<DbParameter> mParameters = new List<DbParameter>();
                mParameters.Add(dal.CreateParameter("@users_key", 255, Row["users_key"].ToString()));
                mParameters.Add(dal.CreateParameter("@first_name", 255, Row["first_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@last_name", 255, Row["last_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@disaplay_name", 255, Row["disaplay_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@employee_id", 255, Row["employee_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@title", 255, Row["title"].ToString()));
                mParameters.Add(dal.CreateParameter("@domain_login_id", 255, Row["domain_login_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@system_login_id", 255, Row["system_login_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@status", 255, Row["status"].ToString()));
                mParameters.Add(dal.CreateParameter("@vip_checked", 255, Row["vip_checked"].ToString()));
                mParameters.Add(dal.CreateParameter("@manager_checked", 255, Row["manager_checked"].ToString()));
                mParameters.Add(dal.CreateParameter("@description", 255, Row["description"].ToString()));
                mParameters.Add(dal.CreateParameter("@org_key", 255, Row["org_key"].ToString()));
                mParameters.Add(dal.CreateParameter("@company_address", 255, Row["company_address"].ToString()));
                mParameters.Add(dal.CreateParameter("@fax", 255, Row["fax"].ToString()));
                mParameters.Add(dal.CreateParameter("@email", 255, Row["email"].ToString()));
                mParameters.Add(dal.CreateParameter("@telephone", 255, Row["telephone"].ToString()));
                mParameters.Add(dal.CreateParameter("@mobile_phone", 255, Row["mobile_phone"].ToString()));
                mParameters.Add(dal.CreateParameter("@msn_account", 255, Row["msn_account"].ToString()));
                mParameters.Add(dal.CreateParameter("@line_token", 255, Row["line_token"].ToString()));
                mParameters.Add(dal.CreateParameter("@ldap", 255, Row["ldap"].ToString()));
                mParameters.Add(dal.CreateParameter("@manager", 255, Row["manager"].ToString()));
                mParameters.Add(dal.CreateParameter("@technician_checked", 255, Row["technician_checked"].ToString()));
                mParameters.Add(dal.CreateParameter("@login_password", 255, BelbeTraSystem.Security.Cryptography.Hash(Row["login_password"].ToString()))); //@login_password
                mParameters.Add(dal.CreateParameter("@domain_name", 255, Row["domain_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@isdelete", DbType.Int32, 4, 0));
                mParameters.Add(dal.CreateParameter("@belbetra_technician_checked", 255, Row["belbetra_technician_checked"].ToString()));
                // The provider name decides how manager_key is bound: as a Guid for SQL Server, or
                // as a string of up to 50 characters for MySQL. The row value is passed as it
                // stands in both cases.
                switch (dal.ProviderName)
                {
                    case "System.Data.SqlClient":
                        mParameters.Add(dal.CreateParameter("@manager_key", DbType.Guid, 16, Row["manager_key"]));
                        break;
                    case "MySql.Data.MySqlClient":
                        mParameters.Add(dal.CreateParameter("@manager_key", DbType.String, 50, Row["manager_key"]));
                        break;

                    default:
                        break;
                }

                mParameters.Add(dal.CreateParameter("@modify_date", DbType.DateTime, 8, DateTime.Now));
                pList.Add(mParameters);
            }
            // With no rows nothing runs, and the preset Result (Error false, empty Value) is
            // returned.
            if (pList.Count > 0)
            {
                PSqls[0].ParametersWithAll = pList;
                result = dal.ExecuteNoneQuery(PSqls, true, false);
            }
            return result;
        }
        #endregion

        #region UpdateUser
        //修改使用者更新資料
        public Result UpdateUser(DataTable dtUsers, bool ignorePassword)
        {
            // Updates each row of dtUsers by users_key with one prepared UPDATE and a parameter
            // list per row, all run in a single ExecuteNoneQuery call. users_key itself is never
            // changed, and modify_date is set to now.
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;

            DataAccessLayer dal = SQL.getDAL();
            List<DataAccessLayer.ParameterPrepareSql> PSqls = new List<DataAccessLayer.ParameterPrepareSql>();
            PSqls.Add(new DataAccessLayer.ParameterPrepareSql());
            StringBuilder updateSQL = new StringBuilder();
            // ignorePassword controls both this SQL fragment and whether @login_password is added
            // below. When true, the stored hash is left untouched. When false, the row's
            // login_password is hashed and written.
            updateSQL.AppendFormat(@"update users set first_name=@first_name, last_name=@last_name,
disaplay_name=@disaplay_name,employee_id=@employee_id,title=@title,domain_login_id=@domain_login_id,
system_login_id=@system_login_id,status=@status,vip_checked=@vip_checked,manager_checked=@manager_checked,
description=@description,org_key=@org_key,company_address=@company_address,fax=@fax,email=@email,
telephone=@telephone,mobile_phone=@mobile_phone,msn_account=@msn_account,line_token=@line_token,ldap=@ldap,manager=@manager,
domain_name=@domain_name, belbetra_technician_checked=@belbetra_technician_checked, manager_key=@manager_key,modify_date=@modify_date
{0} 
where users_key=@users_key;  ", ignorePassword ? string.Empty : ",login_password=@login_password");
            PSqls[0].sql = updateSQL.ToString();
            List<List<DbParameter>> pList = new List<List<DbParameter>>();
            StringBuilder resultStr = new StringBuilder();
            foreach (DataRow Row in dtUsers.Rows)
            {
                List<DbParameter> mParameters = new List<DbParameter>();
                mParameters.Add(dal.CreateParameter("@first_name", 255, Row["first_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@last_name", 255, Row["last_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@disaplay_name", 255, Row["disaplay_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@employee_id", 255, Row["employee_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@title", 255, Row["title"].ToString()));
                mParameters.Add(dal.CreateParameter("@domain_login_id", 255, Row["domain_login_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@system_login_id", 255, Row["system_login_id"].ToString()));
                mParameters.Add(dal.CreateParameter("@status", 255, Row["status"].ToString()));
                mParameters.Add(dal.CreateParameter("@vip_checked", 255, Row["vip_checked"].ToString()));
                mParameters.Add(dal.CreateParameter("@manager_checked", 255, Row["manager_checked"].ToString()));
                mParameters.Add(dal.CreateParameter("@description", 255, Row["description"].ToString()));
                mParameters.Add(dal.CreateParameter("@org_key", 255, Row["org_key"].ToString()));
                mParameters.Add(dal.CreateParameter("@company_address", 255, Row["company_address"].ToString()));
                mParameters.Add(dal.CreateParameter("@fax", 255, Row["fax"].ToString()));
                mParameters.Add(dal.CreateParameter("@email", 255, Row["email"].ToString()));
                mParameters.Add(dal.CreateParameter("@telephone", 255, Row["telephone"].ToString()));
                mParameters.Add(dal.CreateParameter("@mobile_phone", 255, Row["mobile_phone"].ToString()));
                mParameters.Add(dal.CreateParameter("@msn_account", 255, Row["msn_account"].ToString()));
                mParameters.Add(dal.CreateParameter("@line_token", 255, Row["line_token"].ToString()));
                mParameters.Add(dal.CreateParameter("@ldap", 255, Row["ldap"].ToString()));
                mParameters.Add(dal.CreateParameter("@manager", 255, Row["manager"].ToString()));
                mParameters.Add(dal.CreateParameter("@domain_name", 255, Row["domain_name"].ToString()));
                mParameters.Add(dal.CreateParameter("@belbetra_technician_checked", 255, Row["belbetra_technician_checked"].ToString()));
                // For SQL Server, manager_key text must parse as a Guid; anything else, including
                // an empty string, is written as NULL. MySQL receives the text unchanged, so a
                // DBNull or empty value is stored as an empty string rather than NULL.
                switch (dal.ProviderName)
                {
                    case "System.Data.SqlClient":
                        Guid mManagerKey = Guid.Empty;
                        if (Guid.TryParse(Row["manager_key"].ToString(), out mManagerKey))
                            mParameters.Add(dal.CreateParameter("@manager_key", DbType.Guid, 255, mManagerKey));
                        else
                            mParameters.Add(dal.CreateParameter("@manager_key", DbType.Guid, 255, DBNull.Value));
                        break;
                    case "MySql.Data.MySqlClient":
                        mParameters.Add(dal.CreateParameter("@manager_key", 50, Row["manager_key"].ToString()));
                        break;

                    default:
                        break;
                }

                mParameters.Add(dal.CreateParameter("@users_key", 255, Row["users_key"].ToString()));
                mParameters.Add(dal.CreateParameter("@modify_date", DbType.DateTime, 8, DateTime.Now));

                // This test must mirror the {0} fragment above, because the parameter may exist
                // only when the SET clause names it.
                if (!ignorePassword)
                {
                    mParameters.Add(dal.CreateParameter("@login_password", 255, BelbeTraSystem.Security.Cryptography.Hash(Row["login_password"].ToString())));
                }
                pList.Add(mParameters);
            }
            // Same empty-table behaviour as InsertUser: with no rows, the preset Result is
            // returned without touching the database.
            if (pList.Count > 0)
            {
                PSqls[0].ParametersWithAll = pList;
                result = dal.ExecuteNoneQuery(PSqls, true, false);
            }
            return result;
        }
        #endregion

        #region Policy Priority
        /// <summary>
        /// Lists all non-deleted users for the policy-priority picker, with selected preset to "N".
        /// org_name becomes an empty string when the user's org has no vorg row, while other NULL
        /// columns stay null through Field&lt;string&gt;.
        /// </summary>
        public List<UserForPolicyPriority> GetUserList()
        {
            DataAccessLayer dal = SQL.getDAL();

            List<UserForPolicyPriority> mUsers = new List<UserForPolicyPriority>();
            string cmd = string.Format(@"select N'N' AS selected,u.users_key, u.domain_login_id
, u.disaplay_name, v.fullname as org_name
from users u 
LEFT JOIN vorg v ON u.org_key=v.org_key 
WHERE ISNULL(u.isdelete,0)=0");
            return dal.getTable(cmd).AsEnumerable().Select(i => new UserForPolicyPriority()
            {
                selected = i.Field<string>("selected"),
                users_key = i.Field<string>("users_key"),
                disaplay_name = i.Field<string>("disaplay_name"),
                domain_login_id = i.Field<string>("domain_login_id"),
                org_name = i.IsNull("org_name") ? string.Empty : i.Field<string>("org_name")
            }).ToList();

        }

        #endregion

        #region report
        /// <summary>
        /// 報表訂閱
        /// </summary>
        /// <param name="auth">權限</param>
        /// <param name="subscription_key">已訂閱的報表</param>
        /// <returns></returns>
        public List<BelbeTra.Entity.users1> getUsers(string auth, string subscription_key)
        {
            // Lists technicians (belbetra_technician_checked 'Y'), leaving out deleted users and
            // the fixed administrator key. selected is 'Y' for users who are already recipients of
            // the given subscription, 'N' otherwise. auth is appended verbatim after the WHERE
            // conditions, and rows are ordered by domain login ID and then key.
            DataAccessLayer dal = SQL.getDAL();

            List<BelbeTra.Entity.users1> mUsers = new List<BelbeTra.Entity.users1>();

            //subscription_key="" 時，導致使用MS SQL語法時報錯，這裡給值Guid.Empty
            if (string.IsNullOrEmpty(subscription_key))
            {
                Guid mEmptyGuid = Guid.Empty;
                subscription_key = mEmptyGuid.ToString();
            }
            // Quotes are doubled because the key is placed inside a SQL literal. On MySQL the
            // literal is wrapped in UUID_TO_BIN, which converts the text to binary form before the
            // comparison.
            subscription_key = subscription_key.Replace("'", "''");

            string mGUIDWhere = string.Format("'{0}'", subscription_key);
            if (isMySQL)
                mGUIDWhere = string.Format("UUID_TO_BIN('{0}')", subscription_key);

            string cmd = string.Format(@"select case when u.users_key in (select users_key from reports_subscription_recipient 
where subscription_key={1}) then 'Y' else 'N' end as selected,u.users_key
,u.disaplay_name,u.domain_login_id,email,vorg.fullname from users u
left join vorg on u.org_key= vorg.org_key
where ISNULL(belbetra_technician_checked,'N')='Y' AND ISNULL(u.isdelete,0)=0 AND u.users_key<>'administrator_user_key'
{0} 
order by u.domain_login_id, u.users_key", auth, mGUIDWhere);
            // Each row becomes a users1 entity; email and fullname are null when the column is
            // NULL or the org has no vorg row.
            return dal.getTable(cmd).AsEnumerable().Select(i => new BelbeTra.Entity.users1()
            {
                selected = i.Field<string>("selected"),
                users_key = i.Field<string>("users_key"),
                disaplay_name = i.Field<string>("disaplay_name"),
                domain_login_id = i.Field<string>("domain_login_id"),
                email = i.Field<string>("email"),
                fullname = i.Field<string>("fullname")
            }).ToList();

        }

        /// <summary>
        /// 回傳某筆報表訂閱的收件人
        /// </summary>
        /// <param name="auth">權限</param>
        /// <param name="subscription_key">已訂閱的報表</param>
        /// <returns></returns>
        public List<BelbeTra.Entity.users1> getUsers1(string auth, string subscription_key)
        {
            // Returns only the current recipients of one subscription. The inner join drops every
            // other user, so selected is always 'Y'. Unlike getUsers, it does not require the
            // technician flag. The subscription key is prepared the same way as in getUsers.
            DataAccessLayer dal = SQL.getDAL();

            List<BelbeTra.Entity.users1> mUsers = new List<BelbeTra.Entity.users1>();

            //subscription_key="" 時，導致使用MS SQL語法時報錯，這裡給值Guid.Empty
            if (string.IsNullOrEmpty(subscription_key))
            {
                Guid mEmptyGuid = Guid.Empty;
                subscription_key = mEmptyGuid.ToString();
            }
            subscription_key = subscription_key.Replace("'", "''");

            string mGUIDWhere = string.Format("'{0}'", subscription_key);
            if (isMySQL)
                mGUIDWhere = string.Format("UUID_TO_BIN('{0}')", subscription_key);

            // auth is inserted as {0} after the recipient and deletion conditions, and the key
            // expression as {1}.
            string cmd = string.Format(@"SELECT 'Y' AS selected,u.users_key
,u.disaplay_name,u.domain_login_id,email,vorg.fullname from users u
INNER JOIN reports_subscription_recipient rsr ON u.users_key=rsr.users_key
left join vorg on u.org_key= vorg.org_key
WHERE rsr.subscription_key={1}
AND ISNULL(u.isdelete,0)=0 AND u.users_key<>'administrator_user_key'
{0} 
ORDER BY u.domain_login_id, u.users_key", auth, mGUIDWhere);
            return dal.getTable(cmd).AsEnumerable().Select(i => new BelbeTra.Entity.users1()
            {
                selected = i.Field<string>("selected"),
                users_key = i.Field<string>("users_key"),
                disaplay_name = i.Field<string>("disaplay_name"),
                domain_login_id = i.Field<string>("domain_login_id"),
                email = i.Field<string>("email"),
                fullname = i.Field<string>("fullname")
            }).ToList();

        }

        #endregion
        public static bool IsLocalLogin()
        {
            LoginAccount mLoginAccounn = GetCurrentUserInfo();
            return Environment.MachineName.ToLower().Equals(mLoginAccounn.NetBIOS.ToLower()) ;
        }
        /// <summary>
        /// Builds a LoginAccount from the process's Windows identity and the machine's network
        /// settings, falling back to the host name and to a domain-less FQDN when parts are
        /// missing.
        /// </summary>
        public static LoginAccount GetCurrentUserInfo()
        {

            WindowsIdentity mLoginIdentity = WindowsIdentity.GetCurrent();
            LoginAccount result = new LoginAccount();
            // Only an exact two-part split fills NetBIOS and LoginID. A name with no backslash, or
            // with more than one, leaves both empty.
            string[] argNameArr = mLoginIdentity.Name.Split(new string[] { @"\" }, StringSplitOptions.None);

            //某些DOMAIN USER會抓不到NetBIOS名稱，但有名稱後綴
            if (argNameArr.Length == 2)
            {
                result.NetBIOS = argNameArr[0];
                result.LoginID = argNameArr[1];
            }

            // DomainName comes from IPGlobalProperties, the DNS domain the computer is registered
            // in; it is empty when the computer has none.
            result.DomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            // When the account name gave no prefix, the local host name is used as NetBIOS, so
            // NetBIOS is never left empty past this point.
            if (result.NetBIOS.Equals(string.Empty))
            {
                result.NetBIOS = Dns.GetHostName();
            }

            // FQDN joins NetBIOS and the DNS domain, so PC01 with corp.local gives
            // PC01.corp.local. Without a domain, FQDN is just NetBIOS. When NetBIOS came from a
            // domain account prefix, that prefix is what gets joined: CORP with corp.local gives
            // CORP.corp.local.
            if (!result.DomainName.Equals(string.Empty))
            {
                result.FQDN = string.Format("{0}.{1}", result.NetBIOS, result.DomainName);
            }
            else
            {
                result.FQDN = result.NetBIOS;
            }
            return result;
        }
    }
}
