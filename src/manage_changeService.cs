/*
 * Writes, reads and deletes console audit entries stored in the manage_change table. New entries
 * carry a key, a login, a yyyyMMdd date, an HHmmss time, host details and the machine's addresses.
 * Entries are read back by key, by keyword, by login or by date range, and can be deleted or
 * copied into manage_change_log_history. The private constructor checks once whether the table has
 * org_key and user_desc columns, and both logging overloads build their INSERT from those two
 * flags. Text spliced into SQL first goes through SqlEscape or SqlEscapeList. The static strings
 * at the end are the change_type and operate codes stored with entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTra.Common;
using BelbeTraLibrary.ExtensionMethods;
using System.Data.SqlClient;
using System.Net;
using System.Reflection;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Instances come only from create. Each instance keeps its own column flags, so an instance
    /// made before a schema change keeps the answer it read when it was built.
    /// </summary>
    public class manage_changeService : BaseService
    {
        /// <summary>
        /// Set once in the constructor. When true, each logging call looks up the caller's org_key
        /// in users by system_login_id, and the INSERT includes an org_key column.
        /// </summary>
        private bool haveOrgKeyInManageChange { get; set; }
        /// <summary>
        /// Set once in the constructor. When true, the INSERT includes a user_desc column holding
        /// host name, user name and assembly version text.
        /// </summary>
        private bool have_user_desc_column { get; set; }

        /// <summary>
        /// Maps bracketed placeholder tokens to their bare keys. The constructor adds 20 pairs, and
        /// each key is its value wrapped in "[$" and "]".
        /// </summary>
        private Dictionary<string, string> _mLngDict = new Dictionary<string, string>();
        /// <summary>
        /// Assigning replaces the whole dictionary, so the 20 pairs added by the constructor are
        /// gone unless the new dictionary holds them too.
        /// </summary>
        public Dictionary<string, string> mLngDict
        {
            get { return _mLngDict; }
            set { _mLngDict = value; }
        }

        /// <summary>
        /// Private, so callers go through create. Dictionary.Add throws on a duplicate key, so the
        /// 20 tokens below must stay distinct, or construction fails.
        /// </summary>
        private manage_changeService()
        {
            // Both checks hit the database on every construction, because create never reuses an
            // instance.
            haveOrgKeyInManageChange = haveColumnInTable("manage_change", "org_key");
            have_user_desc_column = haveColumnInTable("manage_change", "user_desc");

            // Each token maps to the same text without the "[$" prefix and "]" suffix, e.g.
            // "[$ANTITHEFT_ON]" maps to "ANTITHEFT_ON".
            mLngDict.Add("[$ANTITHEFT_COMPUTERNAME]", "ANTITHEFT_COMPUTERNAME");
            mLngDict.Add("[$ANTITHEFT_TELEPHONE]", "ANTITHEFT_TELEPHONE");
            mLngDict.Add("[$ANTITHEFT_LOST_DATETIME]", "ANTITHEFT_LOST_DATETIME");
            mLngDict.Add("[$ANTITHEFT_LOST_REASON]", "ANTITHEFT_LOST_REASON");
            mLngDict.Add("[$ANTITHEFT_LOST_MEMO]", "ANTITHEFT_LOST_MEMO");
            mLngDict.Add("[$ANTITHEFT_TRACE_FREQ]", "ANTITHEFT_TRACE_FREQ");
            mLngDict.Add("[$ANTITHEFT_ENABLE_GEOLOCATION]", "ANTITHEFT_ENABLE_GEOLOCATION");
            mLngDict.Add("[$ANTITHEFT_ENABLE_WEBCAM]", "ANTITHEFT_ENABLE_WEBCAM");
            mLngDict.Add("[$ANTITHEFT_ENABLE_LOCK]", "ANTITHEFT_ENABLE_LOCK");
            mLngDict.Add("[$ANTITHEFT_ENABLE_SHUTDOWN]", "ANTITHEFT_ENABLE_SHUTDOWN");
            mLngDict.Add("[$ANTITHEFT_ENABLE_NICINFO]", "ANTITHEFT_ENABLE_NICINFO");
            mLngDict.Add("[$ANTITHEFT_ENABLE_CMD]", "ANTITHEFT_ENABLE_CMD");
            mLngDict.Add("[$ANTITHEFT_CMD]", "ANTITHEFT_CMD");
            mLngDict.Add("[$ANTITHEFT_ENABLE_MESSAGE]", "ANTITHEFT_ENABLE_MESSAGE");
            mLngDict.Add("[$ANTITHEFT_MESSAGE_TEXT]", "ANTITHEFT_MESSAGE_TEXT");
            mLngDict.Add("[$ANTITHEFT_ENABLE_ALARM]", "ANTITHEFT_ENABLE_ALARM");
            mLngDict.Add("[$ANTITHEFT_ENABLE_ALERTEMAIL]", "ANTITHEFT_ENABLE_ALERTEMAIL");
            mLngDict.Add("[$ANTITHEFT_EMAIL]", "ANTITHEFT_EMAIL");
            mLngDict.Add("[$ANTITHEFT_ON]", "ANTITHEFT_ON");
            mLngDict.Add("[$ANTITHEFT_OFF]", "ANTITHEFT_OFF");

        }

        /// <summary>
        /// Returns a fresh instance each time, so each call repeats the two column checks.
        /// </summary>
        public static manage_changeService create()
        {
            return new manage_changeService();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal: O'Neil
        /// becomes O''Neil. Null passes through as null, and string.Format then renders it as empty
        /// text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Takes several keys already joined by "','" and escapes each piece on its own. Example:
        /// a','b'c splits into a and b'c, which become a','b''c, so the caller's surrounding quotes
        /// yield IN ('a','b''c'). Splitting first keeps the separator quotes from being doubled.
        /// </summary>
        private static string SqlEscapeList(string value)
        {
            return value == null ? null : string.Join("','", value.Split(new[] { "','" }, StringSplitOptions.None).Select(SqlEscape));
        }

        /// <summary>
        /// Returns every entry whose given column contains keyWord, newest first, with localized
        /// names for change_type and operate. column and orgAuth are pasted into the SQL text as
        /// they are, so column must be a real column name and orgAuth must be empty or a fragment
        /// that starts with a connector such as AND.
        /// </summary>
        public DataTable GetManageChanges(string column, string keyWord, string orgAuth, Language lng)
        {
            // Builds the body of a CASE expression. Each known change_type key becomes WHEN 'key'
            // THEN N'localized name'; unknown codes fall through to ELSE and show the raw code.
            var changeTypeListName = new ConsoleOperateType();
            StringBuilder sbchangeTypeListName = new StringBuilder();
            foreach (var item in changeTypeListName.ConsoleOperateTypeItems)
            {
                // The N prefix keeps the localized text as Unicode. Only the translated name is
                // escaped, while the item key is inserted as it stands.
                sbchangeTypeListName.AppendFormat(" WHEN '{0}' THEN N'{1}' ", item.ItemKey, SqlEscape(lng.GetUserString(item.ItemKey)));
            }

            // Builds the same kind of CASE body for the operate column from the ConsoleOperate
            // items.
            var operateListName = new ConsoleOperate();
            var sboperateListName = new StringBuilder();
            foreach (var item in operateListName.ConsoleOperateItems)
            {
                sboperateListName.AppendFormat(" WHEN '{0}' THEN N'{1}' ", item.ItemKey, SqlEscape(lng.GetUserString(item.ItemKey)));
            }

            // Placeholder {0} is the searched column, and {1} and {2} are the two CASE bodies. Raw
            // change_type and operate are also returned as *_data columns, and computer_name comes
            // back as an empty placeholder column. The ORDER BY concatenates the 8-digit date with
            // the 6-digit time, which gives a 14-digit string that sorts chronologically as text.
            SqlCommand _mCMD = new SqlCommand(string.Format(@"select manage_change_key,computer_guid,login_id,change_type
, CASE change_type {1} ELSE change_type END as fchange_type
, CASE operate {2} ELSE operate END as foperate
                            ,inventory_change_date,manage_change_time,operate,org_key,user_desc,
                            change_type as change_type_data,operate as operate_data,'' as computer_name  
                            from manage_change where {0} like @keyWord " + orgAuth + @" order by (inventory_change_date+manage_change_time)
                            desc", column, sbchangeTypeListName.ToString(), sboperateListName.ToString()));
           
            // The keyword is bound as a parameter and wrapped for a substring match: abc becomes
            // %abc%. An empty keyword gives %%, which matches every non-null value.
            _mCMD.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(_mCMD);
        }

        /// <summary>
        /// changeKey may be one key or several joined by "','". ISNULL turns every null column into
        /// '' so each property gets text rather than DBNull. Keys with no match simply add nothing,
        /// and an empty list comes back when none match.
        /// </summary>
        public IList<manage_change> GetManageChange(string changeKey, Trans tran)
        {
            IList<manage_change> li = new List<manage_change>();
            string mSQL = string.Format(@"select manage_change_key, ISNULL(computer_guid,'') computer_guid, ISNULL(login_id,'') login_id,
                        ISNULL(change_type,'') change_type, ISNULL(inventory_change_date,'') inventory_change_date,
                        ISNULL(manage_change_time,'') manage_change_time, ISNULL(operate,'') operate,
                        ISNULL(org_key,'') org_key, ISNULL(user_desc,'') user_desc  
                        from manage_change where manage_change_key in('{0}')", SqlEscapeList(changeKey));
            // Runs through conn without the transaction argument.
            var dt = conn.GetDataTable(mSQL);
            // Every column is copied with ToString, so the entity holds the stored strings
            // unchanged.
            foreach (DataRow iRow1 in dt.Rows)
            {
                manage_change li_manageChange = new manage_change();
                li_manageChange.inventory_change_date = iRow1["inventory_change_date"].ToString();
                li_manageChange.manage_change_time = iRow1["manage_change_time"].ToString();
                li_manageChange.change_type = iRow1["change_type"].ToString();
                li_manageChange.computer_guid = iRow1["computer_guid"].ToString();
                li_manageChange.login_id = iRow1["login_id"].ToString();
                li_manageChange.org_key = iRow1["org_key"].ToString();
                li_manageChange.operate = iRow1["operate"].ToString();
                li_manageChange.manage_change_key = iRow1["manage_change_key"].ToString();
                li_manageChange.user_desc = iRow1["user_desc"].ToString();

                li.Add(li_manageChange);
            }
            return li;
        }

        /// <summary>
        /// Builds one batch with a separate DELETE per item, keyed by each item's ToString text.
        /// The result is whatever ExecuteNonQuery reports for the whole batch under the given
        /// transaction. A duplicate key gives a second DELETE that matches nothing, and an empty
        /// list sends an empty command text.
        /// </summary>
        public int Delete(IList<object> list, Trans tran)
        {
            string manage_change_keys = "";
            foreach (object t in list)
                manage_change_keys += string.Format("delete from manage_change where manage_change_key='{0}'; ", SqlEscape(t.ToString()));
            return conn.ExecuteNonQuery(manage_change_keys, tran);
        }

        /// <summary>
        /// Lists each login that has at least one entry, once, in ascending order.
        /// </summary>
        public DataTable GetManage_ChangeCID042()
        {
            // Takes no parameters, so the SQL text is fixed.
            SqlCommand _mCMD = new SqlCommand(@"select distinct login_id
                from manage_change
                order by login_id
                ");

            return conn.GetDataTable(_mCMD);
        }

        /// <summary>
        /// Lists distinct (login_id, change_type, label) rows, where the label is a fixed Chinese
        /// name for known change_type codes and a fallback label for any other code. The where 1=1
        /// lets the optional login filter be appended with a plain and.
        /// </summary>
        public DataTable GetManage_ChangeTypeCID042(string mParams1)
        {
            string strwhere = "";
            strwhere = @"
                select distinct login_id,change_type,c_type
from (
select
	login_id 
	,change_type
	,case when change_type='CONSOLE_LOG_CHANGE_TYPE_IGNORE_LIST' then  '忽略電腦清單'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_INVENTORY_TYPE_SETTING' then  '資產類別設定'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_EXCEPTION' 	then  '例外設定'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_USER_MGR' 	then	 '[使用者管理]類別'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER' 	then	'報表中心'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY72' then '資訊安全原則(派送)'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY' then '資訊安全原則'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_LOGIN'	then '登入帳號'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_AUTH_MGR' 	then '[權限管理]類別'
  		when change_type='CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_LIST' 	then '禁用網址清單'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING' 	then '資訊安全原則設定'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_PCLIST' 	then '電腦清單'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_AP_LIST' 	then '應用程式清單'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_LIST' then '待確認清單'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_DENY_SETTING' 	then '禁用設定'
 		when change_type='CONSOLE_LOG_CHANGE_TYPE_MAINFRM' then 'BelbeTra Console主畫面'
  		when change_type='CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING' then '生命週期管理'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LIST' then '稽核軟體清單'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_VENDOR_MGR' then '廠商管理'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST' then '資訊盤點作業'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE' then '軟體授權分派'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_EVENT_SETTING' then '(事件設定)類別'
		when change_type='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION' then '軟體安裝統計' 
		when change_type='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_VIRTUAL_GROUP' then '軟體虛擬群組'
  		when change_type='CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING' then '報表設定'
            else '其他' end c_type 
from manage_change
)temp   
where 1=1 
                ";

            // A null or empty mParams1 leaves the query unfiltered, so all logins come back.
            if (!string.IsNullOrEmpty(mParams1))
            {
                // No space is needed before and, because the literal ends with a newline and
                // indentation.
                strwhere = strwhere + "and login_id=@login_id";
            }
            // The parameter is added under the same test that appended @login_id, so the text and
            // the parameter list always agree.
            SqlCommand _mCMD = new SqlCommand(strwhere);
            if (!string.IsNullOrEmpty(mParams1))
            {
                _mCMD.Parameters.AddWithValue("@login_id", mParams1);
            }

            return conn.GetDataTable(_mCMD);
        }

        /// <summary>
        /// Lists distinct (operate, label) pairs, with fixed Chinese labels for known operate codes
        /// and a fallback label for any other code. mParams1 filters by login. mParams2 is a
        /// "','"-joined list of change_type codes, and it applies only when mParams1 is also given.
        /// </summary>
        public DataTable GetManage_ChangeActionCID042(string mParams1,string mParams2)
        {
            string strwhere = "";
            strwhere = @"
                select distinct operate,active
    from (
        select   
 	case when operate='CONSOLE_LOG_CHANGE_TYPE_ITCONSOLE_CHANGE' then 'ITConsole伺服器設定'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_ABOUT_ITCONSOLE' then '關於ITConsole'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_LICENSE_SERVER_CHANGE' then '授權伺服器設定'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_EXPORT_EXCEL' then '匯出成EXCEL類別'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_PREVIEW' then '[報表中心]類別預覽'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_AUTH_MGR' then '權限管理類別'
  		 when operate='PCLIST_NAVPCLIST_BTNOWNERSETTING' then '目前使用者資料'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER' then '報表中心'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING' then '報表設定'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_MAINFRM_DBSETTING' then '資料庫變更'
  		 when operate='CANCELASSIGNOWNER' then '取消指派保管人'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_MOVE_TO_IGNORLIST' then '移至忽略電腦清單'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_SETTING' then '移至電腦清單'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_REFRESH' then '更新電腦清單'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_MANUAL_INVENTORY_CAPTURE' then '手動擷取資產'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_SETTING' then '移至待確認清單'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_COMMON_ADDNEW' then '新增'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_COMMON_DELETE' then '刪除'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_MAINFRM_LOGOUT' then '登出'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_MAINFRM_EXIT' then '關閉'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_LOGIN_SUCCESS' then '成功'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_LOGIN_FAIL' then '失敗'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDSINGLE' then '新增單筆'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_REFRESH' then '重新整理'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_COMMON_EDIT' then '編輯'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_EDIT' then '編輯'
         when operate='CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_EDIT' then '編輯'
 		 when operate='CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_SAVE' then  '資訊安全原則派送(資訊安全原則)'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_CREATE' then '資訊盤點資料建立'
  		 when operate='CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_CLEAR_POLICY72' then '清除原則(資訊安全原則)'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_COMMON_REFRESH ' then '重新整理'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELDISTRIBUTE' then '取消分派'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_EMBBED' then '設定隨機版'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_DISTRIBUTE72' then '分派'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_REVOKE' then '取消授權'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELEMBBED' then '取消隨機版'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_ADD' then '加入軟體虛擬群組'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_SCREEN_CAPTURE' then '擷取使用者目前畫面'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_REMOTE_DOS' then '遠端Dos命令'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_INVENTORY' then '列印資產'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_WOL' then '網路喚醒'
		 when operate='CONSOLE_LOG_CHANGE_TYPE_PCLIST_AGENT_STATUS_CHECK' then 'Agent狀態檢測'
         when operate='CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_EXCEPTION' then '例外設定'
   		 else '其他' end active,
convert(datetime,inventory_change_date)as format_date 
,*
from manage_change
)temp   
where 1=1 
                ";

            // When mParams1 is empty, mParams2 is ignored entirely and every row is returned.
            if (!string.IsNullOrEmpty(mParams1))
            {
                strwhere = strwhere + "and login_id=@login_id";
                if (!string.IsNullOrEmpty(mParams2))
                {
                    // Example: mParams2 = A','B yields change_type IN ('A','B'), with each piece's
                    // own quotes doubled by SqlEscapeList.
                    strwhere = strwhere + " and change_type IN ('" + SqlEscapeList(mParams2) + "')";
                }
            }
            // The login goes in as a parameter and the change_type list as escaped literal text,
            // so only @login_id needs binding.
            SqlCommand _mCMD = new SqlCommand(strwhere);
            if (!string.IsNullOrEmpty(mParams1))
            {
                _mCMD.Parameters.AddWithValue("@login_id", mParams1);
            }

            return conn.GetDataTable(_mCMD);
        }

        /// <summary>
        /// Picks ONText when ONValue equals mValue, otherwise OFFText. With a null ONValue the
        /// result is empty text whatever mValue is.
        /// </summary>
        public string TransOnOff(object mValue, object ONValue, string ONText, string OFFText)
        {
            string res = string.Empty;
            if (ONValue != null)
            {
                // Equals runs on ONValue's own type, so a boxed int 1 compared with a boxed long 1
                // is not equal and yields OFFText.
                res = (ONValue.Equals(mValue) ? ONText : OFFText);
            }
            return res;
        }

        /// <summary>
        /// Produces one formatted change line, or empty text when nothing changed. logformat takes
        /// {0} for the old text and {1} for the new text. Example: old 5, new 7 and "Port: {0}
        /// -&gt; {1}" give "Port: 5 -&gt; 7" plus a newline.
        /// </summary>
        public string AppendLog(object oldvalue, object newvalue, string logformat)
        {
            string res = string.Empty;
            string tmpOld = BelbeTraLibrary.Commons.Convert.ConvertObjToString(oldvalue),
                    tmpNew = BelbeTraLibrary.Commons.Convert.ConvertObjToString(newvalue);
            // The newline is added before formatting so each non-empty result ends in a line break
            // and callers can concatenate results into a multi-line log.
            logformat += Environment.NewLine;
            // A non-null old value that differs from the new one is always logged, even when the
            // new value is null.
            if (oldvalue != null && !oldvalue.Equals(newvalue))
            {
                res = string.Format(logformat, tmpOld, tmpNew);
            }
            else if (newvalue != null && !newvalue.Equals(oldvalue) && !string.IsNullOrEmpty(tmpNew))
            {
                res = string.Format(logformat, tmpOld, tmpNew);
            }

            return res;
        }

        /// <summary>
        /// Builds a manage_change entity and inserts it through a parameterized INSERT. The module
        /// becomes change_type and the action becomes operate, each as CONSOLELOG_ plus the enum
        /// member name. mLog goes into computer_guid. Columns are picked by reflection, so each
        /// property in the fixed list or allowed by a flag is written, and a property without a
        /// database column would make the INSERT fail.
        /// </summary>
        public void LogConsoleAction(string mLoginID, BelbeTra.Entity.Utility.ConsoleLog_Module mModule, DBAction mACtion, string mLog)
        {
            BelbeTra.Entity.manage_change mData = new manage_change();
            // A new GUID per call gives each entry a unique key.
            mData.manage_change_key = Guid.NewGuid().ToString();
            mData.login_id = mLoginID;
            // When the table has org_key, the login's organization is read from users. If there is
            // no such user, org_key stays unset on the entity and goes to the parameter helper as
            // it is.
            if (haveOrgKeyInManageChange)
            {
                // LoginID => 組織歸屬
                var tmpOrg = conn.GetScalar(ConnectionManager.TransSQL(string.Format("SELECT org_key FROM users WHERE system_login_id='{0}'", SqlEscape(mLoginID))));
                if (tmpOrg != null)
                {
                    mData.org_key = tmpOrg.ToString();
                }
            }

            // Now is read once so the date and time parts come from the same instant; two reads
            // could straddle midnight and pair one day's date with the next day's time.
            var now = DateTime.Now;
            // Invariant culture keeps the Gregorian calendar and ASCII digits, so the stored
            // 8-digit date and 6-digit time sort and compare as text.
            mData.inventory_change_date = now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            mData.manage_change_time = now.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture);
            // user_desc becomes machine name, DNS host name, user name and calling assembly
            // version, joined by commas, e.g. MACHINE,HOST,USER,VERSION. The host name is left out
            // when the DNS call throws.
            if (have_user_desc_column)
            {
                List<string> tmpLIst = new List<string>(); ;
                tmpLIst.Add(Environment.MachineName);
                try
                {
                    tmpLIst.Add(System.Net.Dns.GetHostName());
                }
                catch (Exception) { }
                tmpLIst.Add(Environment.UserName);
                // GetCallingAssembly returns the assembly whose method called LogConsoleAction, so
                // the version is that caller's, not this library's.
                tmpLIst.Add(System.Reflection.Assembly.GetCallingAssembly().GetName().Version.ToString());

                mData.user_desc = string.Join(",", tmpLIst);
            }
            // Collects every IPv4 unicast address on every interface, with no filter on interface
            // status, so loopback and inactive adapters are included. IPv6 addresses are skipped.
            var tmpList = new List<string>();
            foreach (System.Net.NetworkInformation.NetworkInterface item in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (System.Net.NetworkInformation.UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        tmpList.Add(ip.Address.ToString());
                    }
                }
            }
            // Comma-joined IPv4 strings, or empty text when the machine has none.
            mData.source_ip = string.Join(",", tmpList);
            // Enum formatting gives the member name, so a module member X is stored as
            // CONSOLELOG_X.
            mData.change_type = string.Format("CONSOLELOG_{0}", mModule);
            mData.operate = string.Format("CONSOLELOG_{0}", mACtion);
            mData.computer_guid = mLog;

            // Always written: the key, computer_guid, login, change_type, date, time, operate and
            // source_ip. org_key and user_desc are added below only when their flags are set, so
            // the INSERT never names a missing column.
            string[] mFields = { "manage_change_key", "computer_guid", "login_id", "change_type", "inventory_change_date", "manage_change_time", "operate", "source_ip" };
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            // Properties are kept in reflection order. The same prlist drives the column list, the
            // value placeholders and the parameters, so the three stay aligned.
            Array.ForEach(typeof(manage_change).GetProperties(), p =>
            {
                // && binds tighter than ||, so this reads: listed in mFields, or (org_key flag and
                // org_key), or (user_desc flag and user_desc).
                if (mFields.Contains(p.Name) || (haveOrgKeyInManageChange && "org_key".Equals(p.Name) || have_user_desc_column && "user_desc".Equals(p.Name)))
                {
                    prlist.Add(p);
                }
            });

            string tmpsql = string.Empty;
            tmpsql += "INSERT INTO manage_change";
            tmpsql += " (";
            prlist.ForEach(p =>
            {
                tmpsql += string.Format("{0},", p.Name);
            });
            // mFields always has 8 entries, so this trim always runs and strips the trailing comma
            // left by the loop.
            if (mFields.Length > 0)
            {
                tmpsql = tmpsql.TrimEnd(',');
            }
            // Each column name is matched by a placeholder of the same name with an @ prefix, e.g.
            // login_id pairs with @login_id.
            tmpsql += ") VALUES (";
            prlist.ForEach(p =>
            {
                tmpsql += string.Format("@{0},", p.Name);
            });
            if (mFields.Length > 0)
            {
                tmpsql = tmpsql.TrimEnd(',');
            }
            tmpsql += ")";

            // The command text is complete here and only values remain to bind, so no logged text
            // enters the SQL itself.
            SqlCommand mCMD = new SqlCommand(tmpsql);
            prlist.ForEach(p =>
            {
                // Binds each chosen property's current value under @ plus its name, which matches
                // the placeholder built above.
                mCMD.Parameters.AddWithNotNullValue(
                    string.Format("@{0}", p.Name),
                    p.GetValue(mData, null)
                );
            });
            // Runs the single INSERT through conn.
            conn.ExcuteSQLWithResult(mCMD);
        }

        /// <summary>
        /// 寫入操作日誌記錄
        /// </summary>
        /// <param name="login_id">登入者</param>
        /// <param name="computer_guid">日誌描述</param>
        /// <param name="change_type">異動類型的元素key</param>
        /// <param name="operation">操作</param>
        public void LogConsoleAction(string login_id, string computer_guid, string change_type, string operation)
        {
            // This overload stores its arguments as given rather than prefixing CONSOLELOG_. One
            // of four INSERT texts is chosen from the two column flags. Every value except
            // computer_guid is spliced in as an N'...' literal, while computer_guid is bound as
            // @computer_guid. It executes through the DAL's batch runner instead of conn.
            string sqlStr = string.Empty;
           
            //inventory_change_date
            DateTime _currentDateTime = DateTime.Now;
            // Both formats come from one DateTime read, so date and time describe the same
            // instant.
            string date = _currentDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            //manage_change_time
            string time = _currentDateTime.ToString("HHmmss", System.Globalization.CultureInfo.InvariantCulture);
            //manage_change_key
            string manage_change_key = System.Guid.NewGuid().ToString();

            //組user_desc
            //1.取得 ServerName;
            string strComputerName = Environment.MachineName;
            // The DNS host name replaces the machine name when the call succeeds; on an exception
            // the machine name stays.
            try
            {
                strComputerName = Dns.GetHostName();
            }
            catch (Exception) { }
            // Starts as HOST,USER, with a trailing comma ready for the address entries.
            string user_desc = strComputerName + "," + Environment.UserName + ",";

            if (!string.IsNullOrEmpty(strComputerName))
            {
                // Resolves the host to all its addresses, IPv6 included, and appends each with a
                // comma. This lookup is outside any try, so an exception from it ends the call
                // before anything is written.
                IPHostEntry hostInfo = System.Net.Dns.GetHostEntry(strComputerName);
                var mIpList = hostInfo.AddressList;
                for (int i = 0; i < mIpList.Length; i++)
                {
                    user_desc += mIpList[i].ToString() + ",";
                }
            }

            // TrimEnd removes every trailing comma, so the text ends with the last address, or
            // with the user name when there were none.
            if (user_desc.EndsWith(","))
            {
                user_desc = user_desc.TrimEnd(',');
            }
            string AppVersion = "";
            // A non-empty version is appended last, e.g. HOST,USER,ADDR1,ADDR2,VERSION. A failure
            // while reading it is swallowed and the text stays without a version.
            try
            {
                AppVersion = System.Reflection.Assembly.GetCallingAssembly().GetName().Version.ToString();
                if (!string.IsNullOrEmpty(AppVersion))
                    user_desc = user_desc + "," + AppVersion;
            }
            catch (Exception)
            {
            }

            //ip
            string localIp = string.Join(",", BelbeTraSystem.Net.Utility.GetLocalIP());

            // Same org lookup as the other overload. When the login has no users row, org_key is
            // stored as an empty string.
            if (haveOrgKeyInManageChange)
            {

                object objOrg_ID = conn.GetScalar(string.Format("select org_key from users where system_login_id='{0}'", SqlEscape(login_id)));
                string org_key = string.Empty;
                if (objOrg_ID != null)
                {
                    org_key = objOrg_ID.ToString();
                }

                if (have_user_desc_column)
                {
                    // Columns and values line up position by position. Placeholder {1} is absent
                    // from the text because computer_guid is bound as @computer_guid, so its
                    // escaped copy in the argument list is never used.
                    sqlStr = string.Format("insert into manage_change(manage_change_key,computer_guid,login_id, change_type,inventory_change_date,manage_change_time,operate, org_key, user_desc,source_ip) values(N'{0}',@computer_guid,N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}', N'{8}', N'{9}'); ", manage_change_key, computer_guid.Replace("'", "''"), SqlEscape(login_id), SqlEscape(change_type), date, time, SqlEscape(operation), org_key, SqlEscape(user_desc), localIp);
                }
                else
                {
                    // Same as above without user_desc: nine columns with {8} holding the address
                    // list.
                    sqlStr = string.Format("insert into manage_change(manage_change_key,computer_guid,login_id, change_type,inventory_change_date,manage_change_time,operate, org_key,source_ip) values(N'{0}',@computer_guid,N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}',N'{8}'); ", manage_change_key, computer_guid.Replace("'", "''"), SqlEscape(login_id), SqlEscape(change_type), date, time, SqlEscape(operation), org_key, localIp);
                }
            }
            else
            {
                if (have_user_desc_column)
                {
                    // No org_key column: user_desc moves to {7} and the address list to {8}.
                    sqlStr = string.Format("insert into manage_change(manage_change_key,computer_guid,login_id, change_type,inventory_change_date,manage_change_time,operate, user_desc,source_ip) values(N'{0}',@computer_guid,N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}',N'{8}'); ", manage_change_key, computer_guid.Replace("'", "''"), SqlEscape(login_id), SqlEscape(change_type), date, time, SqlEscape(operation), SqlEscape(user_desc), localIp);
                }
                else
                {
                    // Neither optional column: eight columns, with the address list as {7}.
                    sqlStr = string.Format("insert into manage_change(manage_change_key,computer_guid,login_id, change_type,inventory_change_date,manage_change_time,operate,source_ip) values(N'{0}',@computer_guid,N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}'); ", manage_change_key, computer_guid.Replace("'", "''"), SqlEscape(login_id), SqlEscape(change_type), date, time, SqlEscape(operation), localIp);
                }
            }

            // Execution goes through this DAL object, not the conn used by the other methods.
            var dal = BaseService.SQL.getDAL();

            // 收集要執行的Sql成DataAccessLayer.ParameterPrepareSql以方便批次跑
            var item = new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql();
            item.sql = sqlStr;
            item.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>();
            // One parameter set means the statement runs once, with computer_guid as its only
            // bound value.
            item.ParametersWithAll.Add(new List<System.Data.Common.DbParameter>() { dal.CreateParameter("computer_guid", computer_guid) });

            var itemList = new List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql>();
            itemList.Add(item);

            dal.ExecuteNoneQuery(itemList, true, false);
        }

        /// <summary>
        /// Returns entries dated from BDateTime to EDateTime, restricted by the user's organization
        /// binding and ordered by date, time and key. Only whole days count, because both bounds
        /// are cut to yyyyMMdd and compared as text with BETWEEN, so both end days are included.
        /// Paging happens on the client by reading rows in order and keeping positions starRowNum
        /// through endRowNum, counted from 1.
        /// </summary>
        public List<manage_change> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {
            // 取得符合權限可搜尋器物
            string itemTableName = "manage_change";
            string[] dataFields = { "login_id", "change_type", "inventory_change_date", "manage_change_time", "operate", "user_desc", "source_ip" };
            string findTimeFieldName = "inventory_change_date";
            // The returned condition is appended right after the BETWEEN clause, so it must be
            // empty or begin with a connector such as AND.
            string bindWhere = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, itemTableName, "org_key", sgo);

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, org_key,", itemTableName);
            strSQL += string.Format(" {0}", string.Join(",", dataFields));
            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, org_key,", itemTableName);
            strSQL += string.Format(" {0}", string.Join(",", dataFields));
            strSQL += string.Format(" FROM {0}", itemTableName);
            // Rows with an empty or null date are excluded. yyyyMMdd strings sort the same way as
            // the dates they encode, so the text BETWEEN acts as a date range.
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", findTimeFieldName, BDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            strSQL += bindWhere;
            strSQL += ") AS mDT1";
            // The key is the last sort column, which gives a fixed row order; without it, rows
            // with the same date and time could change positions between page requests.
            strSQL += string.Format(" ORDER BY {0}, manage_change_time, {1}_key", findTimeFieldName, itemTableName);

            var mPage = new List<manage_change>();

            using (var cmd = conn.GetSqlStringCommond(strSQL))
            {
                var mDR = conn.ExecuteReader(cmd);
                // Row counter starting at 1, matching the 1-based starRowNum and endRowNum.
                var i = 1;
                try
                {
                    // Prepare map
                    var mDict = new Dictionary<string, int>();
                    // Maps each property name to its column ordinal once, before reading rows.
                    // GetOrdinal throws for a name with no column, so such properties are left out
                    // of the map and never set.
                    var pInfo = typeof(manage_change).GetProperties();
                    Array.ForEach(pInfo, p =>
                    {
                        try
                        {
                            var tmpIndex = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, tmpIndex);
                        }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        // The post-increment compares before counting up. Example with start 11
                        // and end 20: rows 1–10 are skipped; after row 20, i is 21, which passes
                        // endRowNum, so the loop stops with 10 entities. When starRowNum is above
                        // endRowNum, the first kept row already ends the loop, so one row comes
                        // back. A start of 0 or less starts at row 1.
                        if (starRowNum <= i++)
                        {
                            var mData = new manage_change();
                            Array.ForEach(pInfo, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    // Only mapped properties are set; SetPropertyInfoValue
                                    // receives the raw reader value, DBNull included.
                                    object orgValue = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, orgValue);
                                }
                            });
                            mPage.Add(mData);

                            // Breaking here stops reading once the page is full instead of walking
                            // the rest of the result.
                            if (i > endRowNum)
                            {
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // Cancelling before Close lets the reader close without consuming the rows not
                    // yet read, which matters when the loop broke early.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            return mPage;
        }

        /// <summary>
        /// 只有MSSQL可用
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<manage_change> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, BelbeTraLibrary.Languages mLng)
        {

            // 取得符合權限可搜尋器物
            string itemTableName = "manage_change";
            // The Obsolete attribute with error set to true makes any call to this method a
            // compile error; the body uses server-side ROW_NUMBER paging.
            string[] dataFields = { "login_id", "change_type", "inventory_change_date", "manage_change_time", "operate", "user_desc", "source_ip" };

            // The expression joins the 8-digit date and the 6-digit time into one 14-digit string.
            // Providers other than the two tested leave it empty.
            string time = string.Empty;
            if (ConnectionManager.ProviderName.Equals(BelbeTraLibrary.Enums.DBProvider.SQLServer))
            {
                // In SQL Server, + on strings concatenates. Oracle needs CONCAT for the same
                // result.
                time = string.Format("({0} + {1})", "inventory_change_date", "manage_change_time");
            }
            else if (ConnectionManager.ProviderName.Equals(BelbeTraLibrary.Enums.DBProvider.OracleClient))
            {
                time = string.Format("(CONCAT({0}, {1}))", "inventory_change_date", "manage_change_time");
            }

            string findTimeFieldName = time;
            string bindWhere = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, itemTableName, "org_key", sgo);

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, org_key,", itemTableName);
            strSQL += string.Format(" {0}", string.Join(",", dataFields));
            strSQL += " FROM (";
            strSQL += " SELECT";
            // Numbers rows by the joined date-time, so RowNum positions follow chronological
            // order.
            strSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", findTimeFieldName);
            strSQL += string.Format(" {0}_key, computer_guid, org_key,", itemTableName);
            strSQL += string.Format(" {0}", string.Join(",", dataFields));
            strSQL += string.Format(" FROM {0}", itemTableName);
            // Unlike Search, the bounds include time of day as yyyyMMddHHmmss, matching the
            // 14-digit expression.
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", findTimeFieldName, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            strSQL += bindWhere;
            strSQL += ") AS mDT1";
            // Both RowNum bounds are inclusive, e.g. 11 and 20 give 10 rows.
            strSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            var mPage = conn.GetDataReader<manage_change>(strSQL);
            return mPage;
        }

        /// <summary>
        /// 依客戶端輸入內容作過濾
        /// </summary>
        /// <param name="mKeyWord">客戶端輸入內容</param>
        /// <param name="source">要過濾的List</param>
        /// <param name="destination">要將過濾後結果並存的原來List, 若不用則傳null</param>
        /// <returns>過濾後List</returns>
        public List<manage_change> FilterData(string mKeyWord, List<manage_change> source, List<manage_change> destination)
        {
            // A null or empty keyword returns the very same source list object, not a copy.
            // Otherwise it returns a new list of entries where any of six text fields contains the
            // keyword, ignoring case.
            List<manage_change> ret = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // ret still points at source here, so the lock is held on the source list while it
                // is enumerated, blocking other code that locks the same list.
                lock (ret)
                {
                    ret = source.Where(pv =>
                        pv.login_id.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.change_typeValue.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.operateValue.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.inventory_change_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.manage_change_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.computer_guid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }
            if (destination != null)
            {
                // destination is emptied and refilled under its own lock, so afterwards it holds
                // exactly the returned entries.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(ret);
                }
            }
            return ret;
        }

        /// <summary>
        /// 刪除manage_chage
        /// </summary>
        /// <param name="manage_change_keys">manage_change_key</param>
        /// <param name="errMsg">錯誤訊息</param>
        /// <returns>影響數量</returns>
        public int Deletemanage_change(string manage_change_keys, out string errMsg)
        {
            // manage_change_keys is one key or several joined by "','". res.Value carries the
            // error text and res.iValue the count reported for the statement.
            string sqlDelStr = string.Format("delete from manage_change where manage_change_key in ('{0}'); ", SqlEscapeList(manage_change_keys));
            BelbeTraLibrary.Commons.Result res = conn.ExcuteSQLWithResult(sqlDelStr);
            errMsg = res.Value;
            return res.iValue;
        }

        /// <summary>
        /// 把record 放進 manage_change_log_history
        /// </summary>
        /// <param name="manage_change_key">manage_change_key</param>
        /// <param name="errMsg">錯誤訊息</param>
        /// <returns>影響數量</returns>
        public int Transfor_manage_change(string manage_change_key, out string errMsg)
        {
            // Copies the matching rows into the history table and then deletes them, in one
            // command text using the same escaped key list for both statements. The select uses
            // manage_change.* with no column list, so the history table must have the same columns
            // in the same order.
            string sqlDelStr = string.Format(@"insert into manage_change_log_history 
             select manage_change.* from manage_change where manage_change_key in ('{0}'); 
             delete from manage_change where manage_change_key in ('{0}'); ", SqlEscapeList(manage_change_key));
            BelbeTraLibrary.Commons.Result res = conn.ExcuteSQLWithResult(sqlDelStr);
            errMsg = res.Value;
            return res.iValue;
        }

        #region Console Log

        /// <summary>
        /// Expression-bodied static properties that each return a fixed code, stored in change_type
        /// or operate. Most values equal the property name, but some differ, so code and queries
        /// must use the value. Changing a value stops it from matching rows already stored and the
        /// fixed CASE labels in the CID042 queries.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_ABOUT_ITCONSOLE => "CONSOLE_LOG_CHANGE_TYPE_ABOUT_ITCONSOLE";
        public static string CONSOLE_LOG_CHANGE_TYPE_CLOSE_ALL => "CONSOLE_LOG_CHANGE_TYPE_CLOSE_ALL"; //[取消禁止自動關閉程式]
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_ENABLE => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_ENABLE";

        public static string CONSOLE_LOG_CHANGE_TYPE_ITCONSOLE_CHANGE => "CONSOLE_LOG_CHANGE_TYPE_ITCONSOLE_CHANGE";
        public static string CONSOLE_LOG_CHANGE_TYPE_LICENSE_SERVER_CHANGE => "CONSOLE_LOG_CHANGE_TYPE_LICENSE_SERVER_CHANGE";

        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING";
        /// <summary>
        /// The stored value is OFFLINEPOLICYSETTING, without the CONSOLE_LOG_CHANGE_TYPE_ prefix.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_OFFLINEPOLICYSETTING => "OFFLINEPOLICYSETTING";
        /// <summary>
        /// The stored value has one underscore (SYSTEM_REFRESH), while the add, edit and delete
        /// values beside it use SYSTEM__ with two; matching needs the exact text.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING_REFRESH => "SYSTEM_REFRESH";  //重新整理
        /// <summary>
        /// This one is an instance property, so it is read through a manage_changeService instance
        /// rather than the type.
        /// </summary>
        public string CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING_ADD => "SYSTEM__ADD"; //新增
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING_EDIT => "SYSTEM__UPDATE"; //編輯
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_SETTING_DELETE => "SYSTEM__DELETE"; //刪除
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_APPLY_POLICY => "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_APPLY_POLICY";
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_CLEAR_POLICY => "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_CLEAR_POLICY";

        /// <summary>
        /// The 72-suffixed codes are the ones the CID042 CASE expressions label for policy apply
        /// and clear.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY72 => "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY72";
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_APPLY_POLICY72 => "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_APPLY_POLICY72";
        public static string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_CLEAR_POLICY72 => "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_CLEAR_POLICY72";

        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_OFFLINE_CUSTOMIZE_POLICY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_OFFLINE_CUSTOMIZE_POLICY_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_APPDENY => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_APPDENY";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_DEVICEDENY => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_DEVICEDENY";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_ENERGYSAVING => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_ENERGYSAVING";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_FILEAUDIT => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_FILEAUDIT";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_MONITORCONTROL => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_MONITORCONTROL";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_FILEENCRYPT => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_FILEENCRYPT";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_GATEWAY => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_GATEWAY";
        /// <summary>
        /// These four values carry no CONSOLE_LOG prefix; each value equals its property name.
        /// </summary>
        public static string GATEWAYLISTWITHSSID_XTRATABPAGE1 => "GATEWAYLISTWITHSSID_XTRATABPAGE1";
        public static string FIREWALL_RULES => "FIREWALL_RULES";
        public static string WEBUPLOADWHITELIST => "WEBUPLOADWHITELIST";
        public static string GATEWAYLISTWITHSSID_XTRATABPAGE2 => "GATEWAYLISTWITHSSID_XTRATABPAGE2";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_SCREENCAPTURE => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_SCREENCAPTURE";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_URLDENY => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_URLDENY";

        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_WATERPRINT => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_CUSTOMIZE_POLICY_SETTING_WATERPRINT"; //浮水印
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_POLICY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_POLICY_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_BLOCK_OFFLINE_POLICY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_BLOCK_OFFLINE_POLICY_SETTING"; //離線原則設定
        /// <summary>
        /// Both organization-release values start with ORGRELEASED_ rather than the property's
        /// prefix.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_USERSRELEASED => "ORGRELEASED_USERSRELEASED"; //解除組織綁定-人員
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSETSRELEASED => "ORGRELEASED_ASSETSRELEASED"; //解除組織綁定-資產
        public static string CONSOLE_LOG_CHANGE_TYPE_SQL_SETTING => "CONSOLE_LOG_CHANGE_TYPE_SQL_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_PASS_CHANGE => "CONSOLE_LOG_CHANGE_TYPE_PASS_CHANGE";
        public static string CONSOLE_LOG_CHANGE_TYPE_CUSTOMIZE_LANGUAGE => "CONSOLE_LOG_CHANGE_TYPE_CUSTOMIZE_LANGUAGE";
        /// <summary>
        /// These two values match operate codes labeled in GetManage_ChangeActionCID042.
        /// </summary>
        public static string CONSOLE_LOG_CANCELASSIGNOWNER => "CANCELASSIGNOWNER"; //取消指派保管人
        public static string CONSOLE_LOG_OWNERSETTING => "PCLIST_NAVPCLIST_BTNOWNERSETTING"; //目前使用者資料
        public static string CONSOLE_LOG_CHANGE_TYPE_VENDOR_MGR => "CONSOLE_LOG_CHANGE_TYPE_VENDOR_MGR"; //廠商分類
        public static string CONSOLE_LOG_CHANGE_TYPE_AUTH_MGR => "CONSOLE_LOG_CHANGE_TYPE_AUTH_MGR"; //權限分類
        public static string CONSOLE_LOG_CHANGE_TYPE_USER_MGR => "CONSOLE_LOG_CHANGE_TYPE_USER_MGR"; //使用者分類
        public static string CONSOLE_LOG_CHANGE_TYPE_ORG_MGR => "CONSOLE_LOG_CHANGE_TYPE_ORG_MGR"; //組織分類
        public static string CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_ADD_ORG => "CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_ADD_ORG"; //新增組織
        public static string CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_ADD_SUBORG => "CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_ADD_SUBORG"; //新增子組織
        public static string CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_EDIT_ORG => "CONSOLE_LOG_CHANGE_TYPE_ORG_MGR_EDIT_ORG"; //編輯組織

        public static string CONSOLE_LOG_CHANGE_TYPE_EXPORT_TEXT => "CONSOLE_LOG_CHANGE_TYPE_EXPORT_TEXT"; //匯出成文字檔類別
        public static string CONSOLE_LOG_CHANGE_TYPE_EXPORT_HTML => "CONSOLE_LOG_CHANGE_TYPE_EXPORT_HTML"; //匯出成HTML類別
        public static string CONSOLE_LOG_CHANGE_TYPE_EXPORT_EXCEL => "CONSOLE_LOG_CHANGE_TYPE_EXPORT_EXCEL"; //匯出成EXCEL類別
        public static string CONSOLE_LOG_CHANGE_TYPE_CUSTOMIZE_COLUMN => "CONSOLE_LOG_CHANGE_TYPE_CUSTOMIZE_COLUMN";
        public static string CONSOLE_LOG_CHANGE_TYPE_GRID_GROUP_BY => "CONSOLE_LOG_CHANGE_TYPE_GRID_GROUP_BY";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING => "CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING_LIVE_UPDATE => "CONSOLE_LOG_CHANGE_TYPE_REPORT_SETTING_LIVE_UPDATE";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER => "CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_PREVIEW => "CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_PREVIEW";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_PRINT => "CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_PRINT";
        public static string CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_CREATE => "CONSOLE_LOG_CHANGE_TYPE_REPORT_CENTER_CREATE";

        /// <summary>
        /// Codes for the log and history viewers; each value equals its name.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_CONSOLE_LOG => "CONSOLE_LOG_CHANGE_TYPE_CONSOLE_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_CONSOLE_LOGHISTORY => "CONSOLE_LOG_CHANGE_TYPE_CONSOLE_LOGHISTORY";
        public static string CONSOLE_LOG_CHANGE_TYPE_SMS_LOG => "CONSOLE_LOG_CHANGE_TYPE_SMS_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_HISTORY_AUDIT_LOG => "CONSOLE_LOG_CHANGE_TYPE_ASSET_HISTORY_AUDIT_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_AUDIT_LOG => "CONSOLE_LOG_CHANGE_TYPE_ASSET_AUDIT_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_SCRAP_LOG => "CONSOLE_LOG_CHANGE_TYPE_ASSET_SCRAP_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_APPUSAGE => "CONSOLE_LOG_CHANGE_TYPE_APPUSAGE";
        public static string CONSOLE_LOG_CHANGE_TYPE_WEB_LOG_MGR => "CONSOLE_LOG_CHANGE_TYPE_WEB_LOG_MGR";
        public static string CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_MGR => "CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_MGR";
        public static string CONSOLE_LOG_CHANGE_TYPE_PATCH_LOG => "CONSOLE_LOG_CHANGE_TYPE_PATCH_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_CHANGE_LOG => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_CHANGE_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_SYSTEM_CHANGE_LOG => "CONSOLE_LOG_CHANGE_TYPE_SYSTEM_CHANGE_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_WEB_LOG_EXCEPTION => "CONSOLE_LOG_CHANGE_TYPE_WEB_LOG_EXCEPTION";
        public static string CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_EXCEPTION => "CONSOLE_LOG_CHANGE_TYPE_FILE_LOG_EXCEPTION";
        public static string CONSOLE_LOG_CHANGE_TYPE_FILE_LOG => "CONSOLE_LOG_CHANGE_TYPE_FILE_LOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_SCREEN_CAPTURE_SETTING => "CONSOLE_LOG_CHANGE_TYPE_SCREEN_CAPTURE_SETTING"; //螢幕擷取設定
        public static string CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_LIST => "CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_LIST"; //網址清單設定
        public static string CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_ADR => "CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_ADR"; //IE禁用指定網站位址
        public static string CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_PC => "CONSOLE_LOG_CHANGE_TYPE_IE_DENYBY_PC"; //IE禁用指定電腦
        public static string CONSOLE_LOG_CHANGE_TYPE_AP_EX_LIST => "CONSOLE_LOG_CHANGE_TYPE_AP_EX_LIST"; //禁用例外清單
        /// <summary>
        /// The value is DEVICELISTSETTING without the prefix; the two watermark codes below also
        /// store their bare names.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_DEVICELISTSETTING => "DEVICELISTSETTING";
        public static string POLICYSETTING_SCRWATERMARK => "POLICYSETTING_SCRWATERMARK";
        public static string POLICYSETTING_SCRWATERMARK_APPLIST => "POLICYSETTING_SCRWATERMARK_APPLIST";

        public static string CONSOLE_LOG_CHANGE_TYPE_AP_DENYBY_SOFTWARE => "CONSOLE_LOG_CHANGE_TYPE_AP_DENYBY_SOFTWARE"; //應用程式禁用設定-指定軟體
        public static string CONSOLE_LOG_CHANGE_TYPE_AP_DENYBY_PC => "CONSOLE_LOG_CHANGE_TYPE_AP_DENYBY_PC"; //應用程式禁用設定-指定電腦
        public static string CONSOLE_LOG_CHANGE_TYPE_DEVICE_LOCKBY_DEVICE => "CONSOLE_LOG_CHANGE_TYPE_DEVICE_LOCKBY_DEVICE";
        public static string CONSOLE_LOG_CHANGE_TYPE_ENERGY_SAVING_SETTING => "CONSOLE_LOG_CHANGE_TYPE_ENERGY_SAVING_SETTING"; //節電設定
        public static string CONSOLE_LOG_CHANGE_TYPE_DEVICE_LOCKBY_PC => "CONSOLE_LOG_CHANGE_TYPE_DEVICE_LOCKBY_PC";
        public static string CONSOLE_LOG_AUDIT_SETTING_BY_LOGINID => "CONSOLE_LOG_AUDIT_SETTING_BY_LOGINID"; //依登入帳號設定
        public static string CONSOLE_LOG_AUDIT_SETTING_BY_PC => "CONSOLE_LOG_AUDIT_SETTING_BY_PC"; //依電腦設定


        public static string CONSOLE_LOG_CHANGE_TYPE_DENY_SETTING => "CONSOLE_LOG_CHANGE_TYPE_DENY_SETTING"; //禁用設定
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT"; //Intel AMT管理
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_ADD => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_ADD"; //Intel AMT管理
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_EDIT => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_EDIT"; //Intel AMT管理
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_MANUAL_INVENTORY_CAPTURE => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_MANUAL_INVENTORY_CAPTURE";//"手動擷取資產清單"           
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_REMOTE_MANAGEMENT => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_REMOTE_MANAGEMENT";//"遠端管理"
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_CIRCUIT_BREAKER => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_CIRCUIT_BREAKER";//"斷電管理"
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_POWER_MANAGEMENT => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_POWER_MANAGEMENT";//"電源管理"
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_SEARCH_CLIENT => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_SEARCH_CLIENT";//"搜尋裝置"
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_DELETE => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_DELETE"; //"刪除裝置"
        public static string CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_REFRESH => "CONSOLE_LOG_CHANGE_TYPE_INTEL_AMT_REFRESH";//"重新整理裝置"
        public static string CONSOLE_LOG_CHANGE_TYPE_ALERT_SETTING => "CONSOLE_LOG_CHANGE_TYPE_ALERT_SETTING"; //警示設定
        public static string CONSOLE_LOG_CHANGE_TYPE_PERIPHERAL_LIST => "CONSOLE_LOG_CHANGE_TYPE_PERIPHERAL_LIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFT_FREE_LIST => "CONSOLE_LOG_CHANGE_TYPE_SOFT_FREE_LIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFT_FREE_LIST_LIVE_UPDATE => "CONSOLE_LOG_CHANGE_TYPE_SOFT_FREE_LIST_LIVE_UPDATE";
        public static string CONSOLE_LOG_CHANGE_TYPE_IGNORE_SOFTWARE => "CONSOLE_LOG_CHANGE_TYPE_IGNORE_SOFTWARE"; //忽略軟體清單
        public static string CONSOLE_LOG_CHANGE_TYPE_IGNORE_SOFTWARE_TRANSFER => "CONSOLE_LOG_CHANGE_TYPE_IGNORE_SOFTWARE_TRANSFER";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LIST => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LIST_TRANSFER => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LIST_TRANSFER";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_ADD => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_ADD";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_ASSIGN => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_ASSIGN";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_AUTO_IMPORT => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_INSTALLATION_AUTO_IMPORT";
        /// <summary>
        /// Matches the first change_type code labeled in GetManage_ChangeTypeCID042.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_IGNORE_LIST => "CONSOLE_LOG_CHANGE_TYPE_IGNORE_LIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST => "CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST"; //資訊盤點作業
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_CREATE => "CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_CREATE"; //資訊盤點資料建立
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_VIEW_HISTORY => "CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_VIEW_HISTORY"; //檢視歷史清單
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_REPORT => "CONSOLE_LOG_CHANGE_TYPE_ASSET_CHECK_LIST_REPORT"; //差異統計報表
        /// <summary>
        /// The property name spells RETRUEN while the stored value spells RETURN; records and
        /// comparisons use the value.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETRUEN_FIX => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_FIX";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_RETURN => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_RETURN";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETRUEN_FIX_EDIT => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_FIX_EDIT";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_RETURN_EDIT => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_FIX_RETURN_RETURN_EDIT";

        //資產借用與歸還
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_RETURN => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_RETURN";
        /// <summary>
        /// Values for the asset borrow and return actions; each equals its name.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_TO_STOCK => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_TO_STOCK";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_BACK_TO_FACTORY => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_BACK_TO_FACTORY";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_LOAN => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN_LOAN";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_BORROW_RETURN";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE_SEARCH => "CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE_SEARCH"; //資產分派查詢  
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_REVOKE => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_REVOKE"; //軟體授權分派管理-撤銷授權
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELEMBBED => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELEMBBED"; //軟體授權分派管理-取消隨機版(分派後)      
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_EMBBED => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_EMBBED"; //軟體授權分派管理-取消隨機版(分派時)    
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELDISTRIBUTE => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_CANCELDISTRIBUTE"; //軟體授權分派管理-取消分派          
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_DISTRIBUTE72 => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_DISTRIBUTE72";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_DISTRIBUTE => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE_DISTRIBUTE";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_LICENSE_DISTRIBUTE";

        /// <summary>
        /// The value is mixed case, unlike the upper-case codes around it.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_STOCKS_DETAIL_ASSETDETAIL => "Stocks_Detail_AssetDetail";
        public static string CONSOLE_LOG_CHANGE_TYPE_PRINTLOG => "PRINTLOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_IMLOG => "IMLOG";
        public static string CONSOLE_LOG_CHANGE_TYPE_USERSETTING_CLEARASSIGNORG => "CONSOLE_LOG_CHANGE_TYPE_USERSETTING_CLEARASSIGNORG";
        public static string CONSOLE_LOG_CHANGE_TYPE_USERSETTING_ASSIGNORG => "CONSOLE_LOG_CHANGE_TYPE_USERSETTING_ASSIGNORG";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE_DISTRIBUTE => "CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE_DISTRIBUTE";
        public static string CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE => "CONSOLE_LOG_CHANGE_TYPE_ASSET_DISTRIBUTE";

        public static string CONSOLE_LOG_CHANGE_TYPE_AP_LIST => "CONSOLE_LOG_CHANGE_TYPE_AP_LIST";
        /// <summary>
        /// App store codes store their bare names without any prefix.
        /// </summary>
        public static string APPSTORELISTONSHELF => "APPSTORELISTONSHELF"; //應用程式商店待審核區塊
        public static string POLICYSETTING_XTDENYAPP_1 => "POLICYSETTING_XTDENYAPP_1"; //應用程式禁用清單選單2
        public static string APPSTOREGROUP => "APPSTOREGROUP"; //應用程式商店群組
        public static string APPSTORELIST => "APPSTORELIST"; //應用程式商店清單
        public static string APPSTORE_MODIFY_PERMISSION => "APPSTORE_MODIFY_PERMISSION"; //應用程式商店應用程式商店設定
        public static string APPSTORE_MODIFY_SOFTWARE_CATEGORY => "APPSTORE_MODIFY_SOFTWARE_CATEGORY"; //修改應用類別
        public static string APPSTOREREFRESHFILEINFO => "APPSTOREREFRESHFILEINFO"; //update版本資訊

        /// <summary>
        /// The stored value is a longer menu-path key, not the property name.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_IEDENYMENU_BTNAPEXLIST => "FMMAIN_BTNSECURITYMENU_BTNIEDENYMENU_BTNAPEXLIST"; //禁用例外清單
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_EDIT => "CONSOLE_LOG_CHANGE_TYPE_COMMON_EDIT";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_ADDNEW => "CONSOLE_LOG_CHANGE_TYPE_COMMON_ADDNEW";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_DELETE => "CONSOLE_LOG_CHANGE_TYPE_COMMON_DELETE";
        /// <summary>
        /// The action query's CASE compares against this text with a trailing space; SQL Server's =
        /// ignores trailing spaces, so the stored value still gets its label.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_REFRESH => "CONSOLE_LOG_CHANGE_TYPE_COMMON_REFRESH";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_SEARCH => "CONSOLE_LOG_CHANGE_TYPE_COMMON_SEARCH";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_COPY => "CONSOLE_LOG_CHANGE_TYPE_COMMON_COPY";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_VIEW => "CONSOLE_LOG_CHANGE_TYPE_COMMON_VIEW";
        public static string CONSOLE_LOG_CHANGE_TYPE_COMMON_TRANSFER => "CONSOLE_LOG_CHANGE_TYPE_COMMON_TRANSFER";

        //需求單
        public static string CONSOLE_LOG_CHANGE_TYPE_STOCK_SCRAP => "CONSOLE_LOG_CHANGE_TYPE_STOCK_SCRAP";
        /// <summary>
        /// Stock and requisition codes; each value equals its name.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_STOCK_PURCHASE_ORDER_VIEW => "CONSOLE_LOG_CHANGE_TYPE_STOCK_PURCHASE_ORDER_VIEW";
        public static string CONSOLE_LOG_CHANGE_TYPE_STOCK => "CONSOLE_LOG_CHANGE_TYPE_STOCK";
        public static string CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_VIRTUAL_GROUP => "CONSOLE_LOG_CHANGE_TYPE_SOFTWARE_VIRTUAL_GROUP";
        /// <summary>
        /// The stored value is a menu-path key, not the property name.
        /// </summary>
        public static string CONSOLE_LOG_DASHBOARDCENTER => "FMMAIN_BTNDASHBOARD_BTNDASHBOARDCENTER";
        public static string CONSOLE_LOG_CHANGE_TYPE_INVENTORY_TYPE_SETTING => "CONSOLE_LOG_CHANGE_TYPE_INVENTORY_TYPE_SETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_MAINFRM_DBSETTING => "CONSOLE_LOG_CHANGE_TYPE_MAINFRM_DBSETTING";
        public static string CONSOLE_LOG_CHANGE_TYPE_MAINFRM_PASSWORD_CHANGE => "CONSOLE_LOG_CHANGE_TYPE_MAINFRM_PASSWORD_CHANGE"; //密碼變更
        public static string CONSOLE_LOG_CHANGE_TYPE_MAINFRM_EXIT => "CONSOLE_LOG_CHANGE_TYPE_MAINFRM_EXIT"; //關閉
        public static string CONSOLE_LOG_CHANGE_TYPE_MAINFRM_LOGOUT => "CONSOLE_LOG_CHANGE_TYPE_MAINFRM_LOGOUT"; //登出
        public static string CONSOLE_LOG_CHANGE_TYPE_MAINFRM => "CONSOLE_LOG_CHANGE_TYPE_MAINFRM";
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_CLEANATTACH => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_CLEANATTACH"; //軟體關聯解除
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDRELATE => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDRELATE"; //關聯所選軟體
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_UNASSIGN => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_UNASSIGN"; //取消指派保管人
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ASSIGN => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ASSIGN"; //指派保管人
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_DELETE => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_DELETE"; //刪除
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDMULTI => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDMULTI"; //新增多筆
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_EDIT => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_EDIT"; //編輯
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDSINGLE => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_ADDSINGLE"; //新增單筆
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_REFRESH => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING_REFRESH"; //重新整理
        public static string CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING => "CONSOLE_LOG_CHANGE_TYPE_PRODUCT_SETTING";
        /// <summary>
        /// These values start with PCUNINSTALLLIST_ and name the button, not the property.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_PCUNINSTALLLIST_BTNCATEGORY => "PCUNINSTALLLIST_BTNCATEGORY"; //移至C類
        public static string CONSOLE_LOG_CHANGE_TYPE_PCUNINSTALLLIST_ADDAGENTSCANIGNOREIP => "PCUNINSTALLLIST_BTNADDAGENTSCANIGNOREIP"; //加入Agent掃描忽略IP
        public static string CONSOLE_LOG_CHANGE_TYPE_PCUNINSTALLLIST_INSTALL => "PCUNINSTALLLIST_BTNINSTALL"; //安裝Agent
        public static string CONSOLE_LOG_PCUNINSTALLLIST => "PCUNINSTALLLIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_REFRESH => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_REFRESH"; //重新整理
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_LIST => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_LIST";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_SETTING => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_SETTING"; //移至電腦清單
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_AGENT_STATUS_CHECK => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_AGENT_STATUS_CHECK"; //Agent狀態檢測
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_MOVE_TO_IGNORLIST => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_MOVE_TO_IGNORLIST"; //移至忽略電腦清單
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_SETTING => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_WAITCONFIRM_SETTING"; //移至待確認清單
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_DELETE => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_DELETE"; //刪除
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_EXPORTCOMPUTERDATA => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_EXPORTCOMPUTERDATA";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_USERFIELDS => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_USERFIELDS"; //自訂欄位1~3
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_AGENTSETTING => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_AGENTSETTING";
        /// <summary>
        /// The value PCLIST_NAVPCLIST_BTNSHUTDOWN differs from the property name.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_SHUTDOWN => "PCLIST_NAVPCLIST_BTNSHUTDOWN"; //遠端關機
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_REBOOT => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_REBOOT"; //重新啟動
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_LOGOUT => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_PCLIST_LOGOUT"; //登出使電腦
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_WOL => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_WOL"; //網路喚醒
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_FILE_TRANSFER => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_FILE_TRANSFER"; //檔案傳輸
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_ASSIGNED_INVENTORY_CAPTURE => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_ASSIGNED_INVENTORY_CAPTURE"; //指定擷取資產
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_MANUAL_DISPATCH_POLICY => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_MANUAL_DISPATCH_POLICY"; //手動派送原則
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_MANUAL_INVENTORY_CAPTURE => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_MANUAL_INVENTORY_CAPTURE";//手動擷取資產
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_MESSAGE_BROCAST => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_MESSAGE_BROCAST"; //訊息廣播
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_SCREEN_CAPTURE => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_SCREEN_CAPTURE"; //擷取使用者目前畫面
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_RUN_COMMANDS => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_RUN_COMMANDS"; //執行指令       
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_REMOTE_CONTROL => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_REMOTE_CONTROL";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_REMOTE_DOS => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_REMOTE_DOS";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_NETFLOW => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_NETFLOW"; //網路警示
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_INVENTORY => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_INVENTORY";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_DETAIL => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_DETAIL";
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_EDIT => "CONSOLE_LOG_CHANGE_TYPE_PCLIST_PRINT_EDIT"; //編輯
        public static string CONSOLE_LOG_CHANGE_TYPE_PCLIST => "CONSOLE_LOG_CHANGE_TYPE_PCLIST";
        /// <summary>
        /// Labeled in the action query as the login failure outcome, paired with LOGIN_SUCCESS
        /// below.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_LOGIN_FAIL => "CONSOLE_LOG_CHANGE_TYPE_LOGIN_FAIL"; //失敗
        public static string CONSOLE_LOG_CHANGE_TYPE_LOGIN => "CONSOLE_LOG_CHANGE_TYPE_LOGIN";
        public static string CONSOLE_LOG_CHANGE_TYPE_LOGIN_SUCCESS => "CONSOLE_LOG_CHANGE_TYPE_LOGIN_SUCCESS"; //成功
        public static string CONSOLE_LOG_CHANGE_TYPE_EVENT_SETTING => "CONSOLE_LOG_CHANGE_TYPE_EVENT_SETTING"; //事件設定
        /// <summary>
        /// The stored value is APLISTSETTING_NAVAPDENY, without the CONSOLE_LOG_CHANGE_TYPE_
        /// prefix.
        /// </summary>
        public static string CONSOLE_LOG_CHANGE_TYPE_APLISTSETTING_NAVAPDENY => "APLISTSETTING_NAVAPDENY"; //應用程式禁用清單選單1
        #endregion
    }
}
