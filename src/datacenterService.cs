using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;
using BelbeTraSystem.Data;
using BelbeTraLibrary;
using BelbeTra.DAL;
using BelbeTra.Common;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Apart from the da field and the fixed exception list, the class keeps nothing between calls
    /// in its own fields: every public method rebuilds its SQL text, parameters and label strings
    /// from its arguments and returns a fresh DataTable or string. Instances come from create()
    /// because the constructor is private.
    /// </summary>
    public class datacenterService : BaseService
    {
        /// <summary>
        /// Returns a new instance on every call, so each caller gets its own da field built from
        /// the current ConnectionManager settings.
        /// </summary>
        public static datacenterService create()
        {
            return new datacenterService();
        }
        /// <summary>
        /// Built once per instance from ConnectionManager.ProviderNameString and ConnectionString.
        /// Its ProviderName picks between the SqlClient and MySqlClient SQL variants in several
        /// methods, and every DbParameter in this class is created through da.CreateParameter,
        /// including those for commands that are then run through conn.
        /// </summary>
        private BelbeTraSystem.Data.DataAccessLayer da = BelbeTraSystem.Data.DataAccessLayer.create(
                                                            BelbeTra.DAL.ConnectionManager.ProviderNameString,
                                                            BelbeTra.DAL.ConnectionManager.ConnectionString);

        #region 例外程控清單

        /// <summary>
        /// Inlined verbatim between the parentheses of "process NOT IN (...)" by both app-usage
        /// methods, so each entry must keep its own single quotes and be separated by a comma; a
        /// missing quote or comma makes both queries fail to parse.
        /// </summary>
        private string AppExceptList = @" 'AppM.ls', 'Procmang.exe', 'WebM.ls', 'WebMHK.ls', 'ImM.ls', 
                                       'ImMEx.ls', 'PrintJob.ls', 'PrintM.ls', 'AgtM.ls', 'EcyptM.ls', 
                                       'FileLog.ls', 'FileTrnsf.ls', 'InvInfo.ls', 'ITAgent.exe', 'ITAgentSvc.exe', 
                                       'ITCurUsr.exe', 'smss.exe', 'smss9x.exe', 'lsass.exe', 'ITRO.exe', 
                                       'NetM.ls', 'SavEngUI.exe', 'SwMsg.ls', 'InvDev.ls', 'InvNT.ls', 
                                       'ITFFLock.ls', 'ITWP.ls', 'ITLicense.exe', 'ITSC.exe' ";

        #endregion

        /// <summary>
        /// Private so that instances are obtained through create().
        /// </summary>
        private datacenterService()
        {
        }

        /// <summary>
        /// 產生 IN 子句的參數清單
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="values"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string BuildInParameters(string prefix, List<string> values, List<DbParameter> parameters)
        {
            // Returns the placeholder text for an IN (...) clause and appends one DbParameter per
            // value to the caller's list, which the caller must add to its command for the
            // placeholders to resolve. Example: prefix "hotfix" with values {"A", "B"} returns
            // "@hotfix0, @hotfix1" and adds two parameters holding "A" and "B".
            List<string> names = new List<string>();
            // A null list is handled like an empty one, falling through to the "''" result below.
            if (values != null)
            {
                for (int idx = 0; idx < values.Count; idx++)
                {
                    // Names are prefix plus index, so two calls that feed one command need
                    // different prefixes; GetData_OS relies on "os" giving @os0 to @os4, which
                    // stay distinct from its own @os parameter.
                    string name = "@" + prefix + idx;
                    names.Add(name);
                    // A null entry is sent as an empty string rather than DBNull, with the size
                    // 255 used for parameters throughout this class.
                    parameters.Add(da.CreateParameter(name, 255, values[idx] ?? string.Empty));
                }
            }

            // With no values the result is the literal '' so "IN ('')" or "NOT IN ('')" still
            // parses; IN then matches only rows whose column is the empty string, and NOT IN
            // excludes only those.
            return names.Count > 0 ? string.Join(", ", names) : "''";
        }

        /// <summary>
        /// 取得軟體列表
        /// </summary>
        /// <param name="virtualsoftwarekey"></param>
        /// <returns></returns>
        public DataTable GetSoftWare(string virtualsoftwarekey)
        {
            // Returns every mapping row for one virtual software key; the key travels as a
            // parameter, not as SQL text.
            string mSql = @"select * from virtual_software_mapping where virtual_software_key=@virtualsoftwarekey";
            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.Add(da.CreateParameter("@virtualsoftwarekey", 255, virtualsoftwarekey));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts active machines per localized host-type label; each label it returns is the text
        /// GetData_Hosttype later receives and maps back to a numeric code.
        /// </summary>
        public DataTable GetccHosttype(string userkey, Languages mLng)
        {
            // (+) 資料範圍
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            // The thirteen labels follow stored hosttype codes '0' to '12' in order and fill
            // placeholders {1} to {13} below, while sHostType_n fills {14}, the ELSE label for
            // NULL, empty or unlisted codes; reordering these variables or the Format arguments
            // shifts every label.
            string sHostType_0 = mLng.getString("PCLIST_RIIHOSTTYPE_0", "Server"); // 伺服器
            string sHostType_1 = mLng.getString("PCLIST_RIIHOSTTYPE_1", "PC"); // 個人電腦
            string sHostType_2 = mLng.getString("PCLIST_RIIHOSTTYPE_2", "Notebook"); // 筆記型電腦
            string sHostType_3 = mLng.getString("PCLIST_RIIHOSTTYPE_3", "Tablet"); // 平板電腦
            string sHostType_4 = mLng.getString("PCLIST_RIIHOSTTYPE_4", "Thin Client"); // 精簡用戶端
            string sHostType_5 = mLng.getString("PCLIST_RIIHOSTTYPE_5", "SmartPhone"); // 智慧型手機
            string sHostType_6 = mLng.getString("PCLIST_RIIHOSTTYPE_6", "Virtual Machine"); // 虛擬機器
            string sHostType_7 = mLng.getString("PCLIST_RIIHOSTTYPE_7", "Unknow"); // 未知類型
            string sHostType_8 = mLng.getString("PCLIST_RIIHOSTTYPE_8", "Other"); // 其它
            string sHostType_9 = mLng.getString("PCLIST_RIIHOSTTYPE_9", "Linux"); // Linux平台
            string sHostType_10 = mLng.getString("PCLIST_RIIHOSTTYPE_10", "Mac"); // Mac
            string sHostType_11 = mLng.getString("PCLIST_RIIHOSTTYPE_11", "MacBook");
            string sHostType_12 = mLng.getString("PCLIST_RIIHOSTTYPE_12", "Mac Server");
            // GetData_Hosttype turns only "空值或空白" and "Is Null Or Empty" into its empty-or-null
            // filter, so this label must resolve to one of those texts for a click on this group
            // to list its machines.
            string sHostType_n = mLng.getString("SYSTEMLOCALIZER_FILTERCLAUSEISNULLOREMPTY", "Null");

            // The inner query yields one row per machine with vdm = 1; the outer query sums vdm
            // per label, so two codes given the same label text would merge into one count. Kept
            // rows have isdelete '0' and a non-empty recorddisable; a NULL recorddisable also
            // fails the != test. fullname is the user's full name whenever userkey is set, the
            // organisation's full name when only organization_key is set, and '' otherwise. {0} is
            // the organisation fragment built for alias s.
            string mSql = string.Format(@"
  SELECT hosttype, sum(vdm) AS vdm
    FROM (    SELECT s.serial, s.computer_guid, s.computername, s.organization_key, s.userkey,
                     s.userid, s.os, s.user_field3, s.recorddisable, s.isdelete,
                     CASE WHEN s.hosttype = '0'  THEN N'{1}'
                          WHEN s.hosttype = '1'  THEN N'{2}'
                          WHEN s.hosttype = '2'  THEN N'{3}'
                          WHEN s.hosttype = '3'  THEN N'{4}'
                          WHEN s.hosttype = '4'  THEN N'{5}'
                          WHEN s.hosttype = '5'  THEN N'{6}'
                          WHEN s.hosttype = '6'  THEN N'{7}'
                          WHEN s.hosttype = '7'  THEN N'{8}'
                          WHEN s.hosttype = '8'  THEN N'{9}'
                          WHEN s.hosttype = '9'  THEN N'{10}'
                          WHEN s.hosttype = '10' THEN N'{11}'
                          WHEN s.hosttype = '11' THEN N'{12}'
                          WHEN s.hosttype = '12' THEN N'{13}'
                          ELSE N'{14}' END AS 'hosttype',
                     CASE WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '')  = '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '')  = '' 
                               THEN vorg.fullname
                          ELSE '' 
                          END AS fullname, 
                     vud.disaplay_name,
                     1 AS vdm
                FROM belbetra s
           LEFT JOIN vuserorg vuo ON s.userkey = vuo.users_key
           LEFT JOIN vorg ON s.organization_key = vorg.org_key 
                             AND vorg.isdelete = '0'
           LEFT JOIN vusers_data vud ON s.userkey = vud.users_key
               WHERE s.isdelete = '0' 
                     AND s.recorddisable != '' 
                     {0} ) AS tb1
GROUP BY hosttype; "
              , filterByOrganizationClause1
              , sHostType_0
              , sHostType_1
              , sHostType_2
              , sHostType_3
              , sHostType_4
              , sHostType_5
              , sHostType_6
              , sHostType_7
              , sHostType_8
              , sHostType_9
              , sHostType_10
              , sHostType_11
              , sHostType_12
              , sHostType_n);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 取得正常列數的清單
        /// </summary>
        /// <param name="hosttype"></param>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetData_Hosttype(string hosttype, string userkey, Languages mLng)
        {
            // The fragment is built for the table name belbetra because the query below refers to
            // the machine table by that name rather than by an alias.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            // Yes/no label text shown in the is_vpro column of each returned row.
            string sVpro_Y = mLng.getString("SYSTEM_BTNLEND_LEND_YES", "是");
            string sVpro_N = mLng.getString("SYSTEM_BTNLEND_LEND_NO", "否");

            // Starts at 0, the Server code, so a label that matches no case below lists Server
            // machines.
            int iHostType = 0;
            #region 產生hosttype數字代碼
            // Reverses the labels of GetccHosttype, accepting Traditional Chinese, Simplified
            // Chinese and English spellings for codes 0 to 8, "Linux平台" or "Linux" for 9, and
            // English only for the three Mac codes. Example: "Notebook" or "笔记本电脑" both give 2.
            switch (hosttype)
            {
                case "伺服器":
                case "服务器":
                case "Server":
                    iHostType = 0;
                    break;
                case "個人電腦":
                case "台式电脑":
                case "PC":
                    iHostType = 1;
                    break;
                case "筆記型電腦":
                case "笔记本电脑":
                case "Notebook":
                    iHostType = 2;
                    break;
                case "平板電腦":
                case "平板电脑":
                case "Tablet":
                    iHostType = 3;
                    break;
                case "精簡用戶端":
                case "精简客户端":
                case "Thin Client":
                    iHostType = 4;
                    break;
                case "智慧型手機":
                case "智能型手机":
                case "SmartPhone":
                    iHostType = 5;
                    break;
                case "虛擬機器":
                case "虚拟机":
                case "Virtual Machine":
                    iHostType = 6;
                    break;
                case "未知類型":
                case "未知类型":
                case "Unknow":
                    iHostType = 7;
                    break;
                case "其它":
                case "其他":
                case "Other":
                    iHostType = 8;
                    break;
                case "Linux平台":
                case "Linux":
                    iHostType = 9;
                    break;
                case "Mac":
                    iHostType = 10;
                    break;
                case "MacBook":
                    iHostType = 11;
                    break;
                case "Mac Server":
                    iHostType = 12;
                    break;
                // -1 matches no stored code and selects the empty-or-null clause built below.
                case "空值或空白":
                case "Is Null Or Empty":
                    iHostType = -1;
                    break;
            }
            #endregion

            DataTable mDT = new DataTable();

            // Example: "PC" gives "belbetra.hosttype = N'1'"; -1 gives the test for '' or NULL.
            // The integer is formatted into the text, so only digits reach this part of the SQL.
            string categoryClause = iHostType == -1 ? "(belbetra.hosttype = '' OR belbetra.hosttype IS NULL)" : string.Format("belbetra.hosttype = N'{0}'", iHostType);

            // Lists the machines of one host type with the same fullname rule as the count query;
            // the caller's label comes back through @hosttype as the hosttype column, location
            // NULL becomes '', and a machine with no intel_vpro_config row counts as not vPro. The
            // ISNULL defaults here keep machines whose isdelete is NULL and machines whose
            // recorddisable is NULL.
            string mSql = string.Format(@"
   SELECT belbetra.serial, computer_guid, @hosttype AS hosttype, computername, 
          CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                    THEN vorg.fullname
               ELSE '' 
               END AS fullname, 
          vud.disaplay_name, 
          userid AS belbetrauserid, ip, os, 
          CASE WHEN ISNULL(location, '') = '' 
                    THEN '' 
               ELSE location 
               END AS location,
          CASE WHEN ISNULL(ivc.is_vpro, 'N') = 'Y'
                    THEN N'{3}' 
               ELSE N'{4}' 
               END AS is_vpro
     FROM belbetra 
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key 
                  AND vorg.isdelete = '0'
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
LEFT JOIN intel_vpro_config ivc ON belbetra.serial = ivc.belbetra_serial
    WHERE ISNULL(belbetra.isdelete, 0) = 0 
          AND ISNULL(belbetra.recorddisable, 'N') != '' 
          AND {1} 
          {0} ", filterByOrganizationClause1, categoryClause, hosttype, sVpro_Y, sVpro_N);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null label is sent as an empty string so the @hosttype parameter always has a
            // value.
            dc.Parameters.Add(da.CreateParameter("@hosttype", 255, hosttype ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts machines per list category (PC list, awaiting confirmation, ignored) and adds one
        /// row counting the agent-uninstall list.
        /// </summary>
        public DataTable GetccPCList(string userkey, Languages mLng)
        {
            #region PrepareSql
            // lstPPS holds a single ParameterPrepareSql; its sql and ParametersWithAll are filled
            // below and read back at index 0 for the call to da.getTable.
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            lstPPS.Add(new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql());
            List<DbParameter> dbParameters = new List<DbParameter>();
            #endregion

            // These label texts go in as parameters and come back as the category values;
            // GetData_PCList switches on fixed spellings of the same categories, so the resource
            // text must be one of them.
            string _PCList = mLng.getString("FMMAIN_BTNASSETMGRMENU_BTNPCLISTMENU");
            string _WaitConfirm = mLng.getString("PCLIST_WAITCONFIRMCOMPUTER");
            string _IgnoreList = mLng.getString("FMMAIN_BTNASSETMGRMENU_BTNPCLISTMENU_BTNIGNORELIST");

            string _UnInstallList = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_UNINSTALLLISTCOMPUTER");


            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            // A machine whose computername is in ignorelist counts as ignored whatever its
            // recorddisable is; otherwise 'Y' means awaiting confirmation and any other non-empty
            // value means PC list. Deleted machines stay only when on the ignore list. A
            // computername listed twice in ignorelist joins twice and counts twice. The UNION row
            // counts uninstalllist entries with category N'電腦' and takes no organisation filter.
            string mSql = string.Format(@"
  select category, sum(vdm) as vdm
    from ( select s.serial, s.computername,
        		  CASE WHEN ISNULL(ig.computername, '') != '' THEN @IgnoreList ELSE CASE WHEN s.recorddisable = 'Y' THEN @WaitConfirm ELSE @PCList END END as 'category',
                  1 as vdm
             from belbetra s
        left join ignorelist ig on ig.computername = s.computername
            where ( ISNULL(s.isdelete, 0) = 0 OR ( ISNULL(s.isdelete, 0) = 1 AND ISNULL(ig.computername, '') != '')) AND ISNULL(s.recorddisable, 'N') != '' {0} ) as tb1
group by category
   UNION
  select @UnInstallList as category, (select count(*) from uninstalllist where category = N'電腦') as vdm", filterByOrganizationClause1);

            // Names must match the @PCList, @WaitConfirm, @IgnoreList and @UnInstallList
            // placeholders in the SQL text above.
            dbParameters.Add(da.CreateParameter("@PCList", 255, _PCList));
            dbParameters.Add(da.CreateParameter("@WaitConfirm", 255, _WaitConfirm));
            dbParameters.Add(da.CreateParameter("@IgnoreList", 255, _IgnoreList));
            dbParameters.Add(da.CreateParameter("@UnInstallList", 255, _UnInstallList));

            lstPPS[0].sql = mSql;
            lstPPS[0].ParametersWithAll = new List<List<DbParameter>>() { dbParameters };

            // The SQL text passes through da.ConverToMySQL with true before da.getTable runs it
            // with the single parameter list built above.
            return da.getTable(da.ConverToMySQL(lstPPS[0].sql, true), lstPPS[0].ParametersWithAll[0]);
        }

        /// <summary>
        /// 電腦清單的正常數目清單
        /// </summary>
        /// <param name="category"></param>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetData_PCList(string category, string userkey, Languages mLng)
        {
            string _PCList = mLng.getString("FMMAIN_BTNASSETMGRMENU_BTNPCLISTMENU");
            string _WaitConfirm = mLng.getString("PCLIST_WAITCONFIRMCOMPUTER");
            string _IgnoreList = mLng.getString("FMMAIN_BTNASSETMGRMENU_BTNPCLISTMENU_BTNIGNORELIST");

            // Built for the table name belbetra, which the first two list queries use without an
            // alias.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            DataTable mDT = new DataTable();

            string mSql = string.Empty;
            // Each category accepts Traditional Chinese, Simplified Chinese, English and Japanese
            // spellings, except the agent-uninstall list, which has no Japanese one. A category
            // matching no case leaves mSql as an empty string.
            switch (category)
            {
                case "電腦清單":
                case "计算机清单":
                case "Computer List":
                case "コンピュータリスト":
                    // PC list rows: not deleted and recorddisable 'N', with NULL treated as 'N';
                    // fullname and location follow the same rules as the host-type list.
                    mSql = string.Format(@"
   SELECT serial, computer_guid, computername, 
          CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                    THEN vorg.fullname
               ELSE '' 
               END AS fullname,
          vud.disaplay_name,
          userid AS belbetrauserid, ip, os, 
          CASE WHEN ISNULL(location, '') = '' 
                    THEN '' 
               ELSE location 
               END AS location
     FROM belbetra
LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key 
                  AND vorg.isdelete = '0'
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 
          AND ISNULL(belbetra.recorddisable, 'N') = 'N' 
          {0}", filterByOrganizationClause1);
                    break;
                case "待確認電腦清單":
                case "待确认计算机清单":
                case "Confirm List":
                case "確認待ちコンピュータリスト":
                    // Awaiting-confirmation rows: not deleted and recorddisable exactly 'Y'.
                    mSql = string.Format(@"
   SELECT serial, computer_guid, computername, 
          CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                    THEN vorg.fullname
               ELSE '' 
               END AS fullname,
          vud.disaplay_name, 
          userid AS belbetrauserid, ip, os, 
          CASE WHEN ISNULL(location, '') = '' 
                    THEN '' 
               ELSE location 
               END AS location
     FROM belbetra
LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key 
                  AND vorg.isdelete = '0'
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 
          AND ISNULL(belbetra.recorddisable, 'N') = 'Y' 
          {0}", filterByOrganizationClause1);
                    break;
                case "忽略電腦清單":
                case "忽略计算机清单":
                case "Ignore List":
                case "コンピュータリストの無視":
                    // The INNER JOIN keeps only machines whose computername appears in ignorelist,
                    // and the WHERE keeps both isdelete 0 or NULL and isdelete 1, so ignored
                    // machines are listed even after deletion, together with their ignore_memo.
                    mSql = string.Format(@"
           SELECT serial, belbetra.computer_guid, belbetra.computername, ig.ignore_memo
             FROM belbetra 
       INNER JOIN ignorelist ig ON belbetra.computername = ig.computername
            WHERE (ISNULL(belbetra.isdelete, 0) = 0 OR ( ISNULL(belbetra.isdelete, 0) = 1 AND ISNULL(ig.computername, '') != '')) 
                  {0}",
                        filterByOrganizationClause1, _PCList, _WaitConfirm, _IgnoreList);
                    break;
                case "Agent未安裝清單":
                case "Agent未安装清单":
                case "Agent UnInstall List":
                    // Fixed query over uninstalllist with the same category literal as the count
                    // row, so the list length matches that count; no organisation filter applies.
                    mSql = @"
SELECT computername, ip_address AS 'IP'
  FROM uninstalllist 
 WHERE category = N'電腦'; ";
                    break;
            }

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }
        /// <summary>
        /// 取得作業系統列表
        /// </summary>
        /// <param name="userkey"></param>
        /// <returns></returns>
        public DataTable GetccOS(string userkey)
        {
            // Counts machines per os for the chart and also feeds GetData_OS, which reads the
            // first five rows of this result.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            // Uses the same per-machine inner rows as the host-type count, but groups only by os.
            // ORDER BY vdm desc, os puts the most common systems first with the name as tie-break;
            // GetData_OS treats rows 0 to 4 as the top five, so this ordering must stay.
            string mSql = string.Format(@"
  SELECT os, sum(vdm) AS vdm
    FROM (    SELECT s.serial, s.computer_guid, s.computername, s.organization_key, s.userkey,
                     s.userid, s.os, s.user_field3, s.recorddisable, s.isdelete,
                     CASE WHEN s.hosttype = '0'  THEN 'Server'
                          WHEN s.hosttype = '1'  THEN 'PC'
                          WHEN s.hosttype = '2'  THEN 'Notebook'
                          WHEN s.hosttype = '3'  THEN 'Tablet'
                          WHEN s.hosttype = '4'  THEN 'Thin Client'
                          WHEN s.hosttype = '5'  THEN 'SmartPhone'
                          WHEN s.hosttype = '6'  THEN 'Virtual Machine'
                          WHEN s.hosttype = '7'  THEN 'Unknow'
                          WHEN s.hosttype = '8'  THEN 'Other'
                          WHEN s.hosttype = '9'  THEN 'Linux'
                          WHEN s.hosttype = '10' THEN 'Mac'
                          WHEN s.hosttype = '11' THEN 'MacBook'
                          WHEN s.hosttype = '12' THEN 'Mac Server'
                          ELSE 'Null' 
                          END AS 'hosttype',
                     CASE WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '') = '' AND ISNULL(s.userkey, '') <> '' 
                               THEN vud.fullname
                          WHEN ISNULL(s.organization_key, '') <> '' AND ISNULL(s.userkey, '') = '' 
                               THEN vorg.fullname
                          ELSE '' 
                          END AS fullname, 
                     vud.disaplay_name,
                     1 AS vdm
                from belbetra s
           LEFT JOIN vuserorg vuo ON s.userkey = vuo.users_key
           LEFT JOIN vorg ON s.organization_key = vorg.org_key 
                             AND vorg.isdelete = '0'
           LEFT JOIN vusers_data vud ON s.userkey = vud.users_key
               WHERE s.isdelete = '0' 
                     AND s.recorddisable != '' 
                     {0} ) AS tb1
GROUP BY os
ORDER BY vdm desc, os; ", filterByOrganizationClause1);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }
        /// <summary>
        /// 作業系統約略50種，前5種外的合併成『其他』。
        /// </summary>
        /// <param name="os"></param>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetData_OS(string os, string userkey, Languages mLng)
        {
            // Built for the table name belbetra used in the list query below.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            // Filled only on the "Others" path, where BuildInParameters adds @os0 to @os4.
            List<DbParameter> osParameters = new List<DbParameter>();
            // Default predicate: an exact match of the os column against the caller's text.
            string mWhere = "belbetra.os = @os";
            // "Others" is compared with C# == and is case-sensitive; "others" takes the
            // exact-match path.
            if (os == "Others")
            {
                // Runs GetccOS with the same userkey, so the five names excluded are ranked under
                // the same organisation filter that GetccOS applies.
                DataTable dtOSes = GetccOS(userkey);
                // With five or fewer operating systems there is no "Others" group, so mWhere keeps
                // "belbetra.os = @os". The literal "Others" is then compared as an OS name and
                // usually returns no rows.
                if (dtOSes.Rows.Count > 5) 
                {
                    List<string> ls = new List<string>();
                    // Takes exactly rows 0 to 4, the five largest groups in GetccOS's order.
                    for (int idx = 0; idx < 5; idx++)
                    {
                        ls.Add(dtOSes.Rows[idx]["os"].ToString());
                    }
                    // Example: if GetccOS returns Win10, Win11, Win7, Server2019 and Server2016
                    // first, this becomes "belbetra.os NOT IN (@os0, ..., @os4)". Every machine
                    // with any other OS is listed.
                    mWhere = string.Format("belbetra.os NOT IN ({0})", BuildInParameters("os", ls, osParameters));
                }
            }

            DataTable mDT = new DataTable();

            // Lists machines matching {1}, either the exact os match or the NOT IN list. Under NOT
            // IN, a row whose os is NULL drops out, since comparing NULL yields unknown; fullname
            // and location follow the same rules as the other machine lists.
            string mSql = string.Format(@"
   SELECT serial, computer_guid, os, os_iswow64, os_servicepack, computername, 
          CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                    THEN vud.fullname
               WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                    THEN vorg.fullname
               ELSE '' 
               END AS fullname, 
          vud.disaplay_name, 
          userid AS belbetrauserid, ip, 
          CASE WHEN ISNULL(location, '') = '' 
                    THEN '' 
               ELSE location 
               END AS location
     FROM belbetra 
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key 
                  AND vorg.isdelete = '0'
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 
          AND ISNULL(belbetra.recorddisable, 'N') != '' 
          AND {1} 
          {0} ", filterByOrganizationClause1, mWhere);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // @os is added on both paths; the NOT IN predicate refers only to @os0 to @os4, added
            // on the next line.
            dc.Parameters.Add(da.CreateParameter("@os", 255, os ?? string.Empty));
            dc.Parameters.AddRange(osParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 取得教訓：由於『臨時性『+效能考量，所以這裡使用『硬編碼』，乾脆一次都打上『國際化』參數，
        ///                                      省得之後得改來改去。
        /// Master Data Date Statistics
        /// </summary>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetccMDD(string userkey, Languages mLng)
        {
            #region PrepareSql
            // Same single-entry lstPPS arrangement as GetccPCList, read back at index 0 for
            // da.getTable.
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            lstPPS.Add(new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql());
            List<DbParameter> dbParameters = new List<DbParameter>();
            #endregion

            // The four status labels use the same keys as GetccWarranty and GetData_Warranty_MDD,
            // so a clicked label compares equal to the one the list query computes.
            string _Expired = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIRED");
            string _Normal = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NORMAL");
            string _None = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NONE");
            string _ExpiredWithin7Days = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIREDWITHIN7DAYS");

            // Built for alias tb1 and its org_key column: the custodian organisation when no
            // custodian user is set, otherwise that user's org_key. Here {0} follows "tb1" with no
            // WHERE in the text, whereas the detail query passes false and places its fragment
            // after an existing WHERE.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, true, "tb1", "org_key");


            // Buckets by DATEDIFF(DAY, GETDATE(), date): an empty date gives None, below 0
            // Expired, 0 to 7 ExpiredWithin7Days, above 7 Normal. Example: a due date three days
            // ahead gives 3, so within 7 days; yesterday gives -1, so Expired; today gives 0, so
            // within 7 days. Assets whose custodian user row is deleted drop out; assets with no
            // custodian user pass through ISNULL.
            string mSql = string.Format(@"
select c_maintenance_due_date, sum(vdm) as vdm 
  from ( select ast.asset_key, ast.equipment_name, ast.asset_id, 
                CASE WHEN ISNULL(ast.warranty, '') = '' THEN @None
      		       WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) < 0 THEN @Expired
				   WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) <= 7 THEN @ExpiredWithin7Days
      			   ELSE @Normal END as c_warranty, ast.warranty,
                CASE WHEN ISNULL(ast.maintenance_due_date, '') = '' THEN @None
      		       WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) < 0 THEN @Expired
      			   WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) <= 7 THEN @ExpiredWithin7Days
      			   ELSE @Normal END as c_maintenance_due_date, ast.maintenance_due_date,
                vorg.fullname, users.disaplay_name,
      		    CASE WHEN ISNULL(ast.custodian_userkey, '') = '' THEN ast.custodian_orgkey
      		         ELSE users.org_key END as org_key,
      		    1 as vdm
           from assets ast
      left join vorg on vorg.org_key = ast.custodian_orgkey
      left join users on users.users_key = ast.custodian_userkey 
          where ISNULL(users.isdelete,0)=0 ) tb1
 {0}
 group by c_maintenance_due_date; ", filterByOrganizationClause1);

            // Names match @Expired, @Normal, @None and @ExpiredWithin7Days in both CASE
            // expressions above.
            dbParameters.Add(da.CreateParameter("@Expired", 255, _Expired));
            dbParameters.Add(da.CreateParameter("@Normal", 255, _Normal));
            dbParameters.Add(da.CreateParameter("@None", 255, _None));
            dbParameters.Add(da.CreateParameter("@ExpiredWithin7Days", 255, _ExpiredWithin7Days));

            lstPPS[0].sql = mSql;
            lstPPS[0].ParametersWithAll = new List<List<DbParameter>>() { dbParameters };

            return da.getTable(da.ConverToMySQL(lstPPS[0].sql, true), lstPPS[0].ParametersWithAll[0]);
        }

        /// <summary>
        /// Same derived table and buckets as GetccMDD, grouped by the warranty bucket instead of
        /// the maintenance bucket.
        /// </summary>
        public DataTable GetccWarranty(string userkey, Languages mLng)
        {
            #region PrepareSql
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            lstPPS.Add(new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql());
            List<DbParameter> dbParameters = new List<DbParameter>();
            #endregion

            string _Expired = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIRED");
            string _Normal = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NORMAL");
            string _None = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NONE");
            string _ExpiredWithin7Days = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIREDWITHIN7DAYS");

            // Same tb1 and org_key filter as GetccMDD, with true and no WHERE in the text before
            // {0}.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, true, "tb1", "org_key");


            // Computes both buckets per asset, but the outer query groups only c_warranty.
            string mSql = string.Format(@"
select c_warranty, sum(vdm) as vdm 
  from ( select ast.asset_key, ast.equipment_name, ast.asset_id, 
                CASE WHEN ISNULL(ast.warranty, '') = '' THEN @None
      		       WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) < 0 THEN @Expired
				   WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) <= 7 THEN @ExpiredWithin7Days
      			   ELSE @Normal END as c_warranty, ast.warranty,
                CASE WHEN ISNULL(ast.maintenance_due_date, '') = '' THEN @None
      		       WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) < 0 THEN @Expired
      			   WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) <= 7 THEN @ExpiredWithin7Days
      			   ELSE @Normal END as c_maintenance_due_date, ast.maintenance_due_date,
                vorg.fullname, users.disaplay_name,
      		    CASE WHEN ISNULL(ast.custodian_userkey, '') = '' THEN ast.custodian_orgkey
      		         ELSE users.org_key END as org_key,
		  1 as vdm
     from assets ast
left join vorg on vorg.org_key = ast.custodian_orgkey
left join users on users.users_key = ast.custodian_userkey 
    WHERE ISNULL(users.isdelete,0)=0 ) tb1
 {0}
 group by c_warranty; ", filterByOrganizationClause1);

            dbParameters.Add(da.CreateParameter("@Expired", 255, _Expired));
            dbParameters.Add(da.CreateParameter("@Normal", 255, _Normal));
            dbParameters.Add(da.CreateParameter("@None", 255, _None));
            dbParameters.Add(da.CreateParameter("@ExpiredWithin7Days", 255, _ExpiredWithin7Days));

            lstPPS[0].sql = mSql;
            lstPPS[0].ParametersWithAll = new List<List<DbParameter>>() { dbParameters };

            return da.getTable(da.ConverToMySQL(lstPPS[0].sql, true), lstPPS[0].ParametersWithAll[0]);
        }

        /// <summary>
        /// 資產明細
        /// </summary>
        /// <param name="cc">ccMDD---Master Data Date</param>
        /// <param name="condition_date">傳入聯絡視窗日期欄位的值</param>
        /// <param name="userkey"></param>
        /// <returns></returns>
        public DataTable GetData_Warranty_MDD(string cc, string condition_date, string userkey, Languages mLng)
        {
            // The labels are inlined as N'...' literals here rather than sent as parameters, and
            // come from the same keys as the count queries, so the label clicked on the chart
            // equals the bucket text computed below.
            string _Expired = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIRED");
            string _Normal = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NORMAL");
            string _None = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_NONE");
            string _ExpiredWithin7Days = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCASSETSTATUS_EXPIREDWITHIN7DAYS");

            // Passes false here, unlike the count queries, because {0} below follows an existing
            // WHERE clause.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "tb1", "org_key");

            // Saves the caller's label before condition_date is overwritten with predicate text;
            // the @condition_date parameter reads condition_value, so reading condition_date there
            // would send SQL text as the value.
            string condition_value = condition_date;
            string sWarrantyMDD = string.Empty;
            string sOrderCol = string.Empty;//=columnName as status=ccMDD
            // "ccWarranty" filters on the warranty bucket and adds the warranty date; "ccMDD"
            // filters on the maintenance bucket and adds maintenance_number (NULL shown as '') and
            // maintenance_due_date. sOrderCol fills the status column with the bucket that was
            // filtered on.
            switch (cc)
            {
                case "ccWarranty":
                    condition_date = @"tb1.c_warranty = @condition_date";
                    sWarrantyMDD = @", warranty";
                    sOrderCol = "c_warranty";
                    break;
                case "ccMDD":
                    condition_date = @"tb1.c_maintenance_due_date = @condition_date";
                    sWarrantyMDD = @", CASE WHEN ISNULL(maintenance_number, '') = '' THEN '' ELSE maintenance_number END AS maintenance_number, maintenance_due_date";
                    sOrderCol = "c_maintenance_due_date";
                    break;
            }


            // The derived table computes both buckets; the outer query shows {7} as status,
            // appends the {6} columns and applies the {5} predicate and the organisation filter.
            // maintenance_companies comes from the provider name matching
            // maintenance_companies_key. The INNER JOIN to product_type drops assets whose
            // equipment_type_key has no matching product type, a join the count queries do not
            // have.
            string mSql = string.Format(@"
SELECT asset_key AS serial, {7} AS status, product_type_name, equipment_name, asset_id, purchase_order_no, 
       CASE WHEN ISNULL(model_type, '') = '' THEN '' ELSE model_type END AS model_type, 
       CASE WHEN ISNULL(serial_number, '') = '' THEN '' ELSE serial_number END AS serial_number, 
       maintenance_companies {6}
  FROM (    SELECT ast.asset_key, pt.product_type_name, ast.equipment_name, ast.asset_id, 
                   ast.purchase_order_no, ast.model_type, ast.serial_number,
                   ( SELECT h3pv_name FROM helpdesk_3rd_party_provider WHERE h3pv_key = ast.maintenance_companies_key) AS maintenance_companies,
                   -- warranty
                   CASE WHEN ISNULL(ast.warranty, '') = '' THEN N'{1}'
                        WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) < 0 THEN N'{2}'
                        WHEN DATEDIFF(DAY, GETDATE(), ast.warranty) <= 7 THEN N'{3}'
                        ELSE N'{4}' END as c_warranty, ast.warranty,
                   -- MDD
                   ast.maintenance_number,
                   CASE WHEN ISNULL(ast.maintenance_due_date, '') = '' THEN N'{1}'
                        WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) < 0 THEN N'{2}'
                        WHEN DATEDIFF(DAY, GETDATE(), ast.maintenance_due_date) <= 7 THEN N'{3}'
                        ELSE N'{4}' END as c_maintenance_due_date, ast.maintenance_due_date,
                   -- Auth
                   CASE WHEN ISNULL(ast.custodian_userkey, '') = '' THEN ast.custodian_orgkey
                        ELSE users.org_key END as org_key
              FROM assets ast
        INNER JOIN product_type pt on ast.equipment_type_key = pt.product_type_key
         LEFT JOIN users on users.users_key = ast.custodian_userkey 
             WHERE ISNULL(users.isdelete, 0) = 0 ) tb1
 WHERE {5} {0}; ",
 filterByOrganizationClause1, _None, _Expired, _ExpiredWithin7Days, _Normal, condition_date, sWarrantyMDD, sOrderCol);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null label is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@condition_date", 255, condition_value ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts assets per status label, using labels from AssetStatus where its items cover a
        /// status key and product_status.descript otherwise.
        /// </summary>
        public DataTable GetccAssetsStatus(string userkey, Languages mLng)
        {
            #region PrepareSql
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            lstPPS.Add(new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql());
            List<DbParameter> dbParameters = new List<DbParameter>();
            #endregion

            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, true, "tb1", "org_key");

            // Each AssetStatusItems entry is read as a pair: index 0 is compared with status_key
            // and index 1 is the label shown.
            BelbeTra.Common.AssetStatus oAssetStatus = new BelbeTra.Common.AssetStatus(mLng);

            // Example: items {"k1","Label1"} and {"k2","Label2"} produce " WHEN N'k1' THEN
            // N'Label1'  WHEN N'k2' THEN N'Label2' ", giving "CASE ast.status_key WHEN ... ELSE
            // product_status.descript END". A key matching neither an item nor a product_status
            // row yields a NULL label, grouped as one row.
            StringBuilder sbWhen = new StringBuilder();
            foreach (string[] arrLine in oAssetStatus.AssetStatusItems)
            {
                sbWhen.AppendFormat(@" WHEN N'{0}' THEN N'{1}' ", arrLine[0], arrLine[1]);
            }

            // org_key is the custodian organisation when no custodian user is set, otherwise
            // vorg.org_key; since vorg joins on custodian_orgkey with isdelete '0', an asset with
            // a user but no organisation, or a deleted organisation, gets NULL. {1} follows tb1
            // with no WHERE in the text.
            string mSql = string.Format(@"
  SELECT asset_status, sum(vdm) AS vdm 
    FROM ( SELECT ast.asset_key, ast.equipment_name, ast.asset_id, 
                  CASE ast.status_key {0} 
                       ELSE product_status.descript 
                       END AS asset_status,
                  CASE WHEN ISNULL(ast.custodian_orgkey, '') <> '' AND ISNULL(ast.custodian_userkey, '') <> '' 
                            THEN vud.fullname
                       WHEN ISNULL(ast.custodian_orgkey, '')  = '' AND ISNULL(ast.custodian_userkey, '') <> '' 
                            THEN vud.fullname
                       WHEN ISNULL(ast.custodian_orgkey, '') <> '' AND ISNULL(ast.custodian_userkey, '')  = '' 
                            THEN vorg.fullname
                       ELSE '' 
                       END AS fullname, 
                  vud.disaplay_name,
                  CASE WHEN ISNULL(ast.custodian_userkey, '') = '' 
                            THEN ast.custodian_orgkey
                       ELSE vorg.org_key 
                       END AS org_key,
                  1 AS vdm
             FROM assets ast
        LEFT JOIN vorg ON vorg.org_key = ast.custodian_orgkey 
                          AND vorg.isdelete = '0'
        LEFT JOIN vusers_data vud ON ast.custodian_userkey = vud.users_key
        LEFT JOIN product_status ON ast.status_key = product_status.status_key ) tb1
   {1}
GROUP BY asset_status; ", sbWhen.ToString(), filterByOrganizationClause1);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_AssetsStatus(string assetstatus, string userkey, Languages mLng)
        {
            // Passes false because {1} below follows the WHERE on asset_status.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "tb1", "org_key");

            // Builds the same CASE branches as the count query so the label passed back equals
            // tb1.asset_status here.
            BelbeTra.Common.AssetStatus oAssetStatus = new BelbeTra.Common.AssetStatus(mLng);

            StringBuilder sbWhen = new StringBuilder();
            foreach (string[] arrLine in oAssetStatus.AssetStatusItems)
            {
                sbWhen.AppendFormat(@" WHEN N'{0}' THEN N'{1}' ", arrLine[0], arrLine[1]);
            }

            // Lists assets whose computed label equals @assetstatus. Assets whose label is NULL
            // cannot be selected, because NULL = value is unknown, and the INNER JOIN to
            // product_type drops assets without a matching product type.
            string mSql = string.Format(@"
SELECT asset_key AS serial, asset_status, product_type_name, equipment_name, asset_id, purchase_order_no, fullname, disaplay_name
 FROM (     SELECT ast.asset_key, pt.product_type_name, ast.equipment_name, ast.asset_id, ast.purchase_order_no,
                   CASE ast.status_key {0} ELSE product_status.descript END AS asset_status,
                   CASE WHEN ISNULL(ast.custodian_orgkey, '') <> '' AND ISNULL(ast.custodian_userkey, '') <> '' 
                             THEN vud.fullname
                        WHEN ISNULL(ast.custodian_orgkey, '')  = '' AND ISNULL(ast.custodian_userkey, '') <> '' 
                             THEN vud.fullname
                        WHEN ISNULL(ast.custodian_orgkey, '') <> '' AND ISNULL(ast.custodian_userkey, '')  = '' 
                             THEN vorg.fullname
                        ELSE '' 
                        END AS fullname, 
                   vud.disaplay_name,
                   CASE WHEN ISNULL(ast.custodian_userkey, '') = '' 
                             THEN ast.custodian_orgkey
                        ELSE vorg.org_key 
                        END AS org_key
              FROM assets ast
        INNER JOIN product_type pt on ast.equipment_type_key = pt.product_type_key
         LEFT JOIN vorg ON vorg.org_key = ast.custodian_orgkey 
                           AND vorg.isdelete = '0'
         LEFT JOIN vusers_data vud ON ast.custodian_userkey = vud.users_key
         LEFT JOIN product_status ON ast.status_key = product_status.status_key ) tb1
 WHERE tb1.asset_status = @assetstatus 
       {1}",
 sbWhen.ToString(),
 filterByOrganizationClause1);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null label is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@assetstatus", 255, assetstatus ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 軟體授權
        /// </summary>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetccSoftware(string userkey, Languages mLng)
        {
            #region PrepareSql
            // Same single-entry lstPPS arrangement as the other parameterised count methods.
            List<BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql> lstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            lstPPS.Add(new BelbeTraSystem.Data.DataAccessLayer.ParameterPrepareSql());
            List<DbParameter> dbParameters = new List<DbParameter>();
            #endregion

            // Green and red label texts, sent as @Green and @Red and returned as the Light values.
            string _Green = mLng.getString("SOFTWARELICENSE_NAVLIGHT_LBGREENDESC");
            string _Red = mLng.getString("SOFTWARELICENSE_NAVLIGHT_LBREDDESC");

            // No alias is given; the fragment is repeated inside the subqueries below, each of
            // which names the machine table belbetra.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mSql = string.Empty;

            // The SQL text differs by provider; a provider matching neither case leaves mSql
            // empty, and the two label parameters are still added after the switch.
            switch (da.ProviderName)
            {
                #region SqlClient
                case "System.Data.SqlClient":
                    // Table1 has one row per non-deleted virtual_software other than
                    // 'Free_group_key', with: licences on active in-scope machines plus
                    // preassignments (LicenseUsed); the licence count, NULL as 0; licences whose
                    // virtual_software_key_assign is this key but whose own key differs
                    // (assign_by_othervs); preassignments; and install_count, the distinct
                    // computer_guid values whose software name matches one of this key's mapping
                    // names. Table2 adds numberOfMissing, Table3 the light, and the outer query
                    // counts titles per light.
                    mSql = string.Format(@"
  SELECT Light, SUM(vdm) AS vdm 
    FROM (  SELECT  CASE WHEN softwareLicense_count1 = -1 THEN @Green
                         ELSE CASE WHEN Table2.numberOfMissing > 0 THEN @Red
          			               ELSE @Green END END AS Light, 1 as vdm
              FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
                                    ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 
          					                  THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign 
          					             ELSE 0 END END AS numberOfMissing 
                       FROM ( SELECT a.*, (   SELECT COUNT(*) 
          			   		   			             FROM virtual_software_license b 
          			   		   			   	   INNER JOIN belbetra ON b.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                            WHERE b.virtual_software_key = a.virtual_software_key {0} )
                                          + ( SELECT COUNT(*) FROM virtual_software_preassign WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed     
                                        , ISNULL(a.softwareLicense_count, 0) AS softwareLicense_count1
                                        , (    SELECT COUNT(*) 
                                                 FROM virtual_software_license vsl 
                                           INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                                WHERE vsl.virtual_software_key_assign = a.virtual_software_key AND virtual_software_key_assign <> virtual_software_key {0}) AS assign_by_othervs
                                        , ( SELECT COUNT(*) 
                                              FROM virtual_software_preassign vsp
                                             WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                                        , ( SELECT COUNT(cnt) AS install_count 
          	                                FROM (    SELECT belbetra.computer_guid, virtual_software_mapping.virtual_software_key AS cnt 
          			                                    FROM software WITH (NOLOCK) 
          			                               LEFT JOIN belbetra WITH (NOLOCK) ON software.belbetra_serial = belbetra.serial 
          			                               LEFT JOIN virtual_software_mapping WITH (NOLOCK) ON virtual_software_mapping.virtual_software_key = a.virtual_software_key 
          			                                   WHERE software.software = virtual_software_mapping.software_name AND (belbetra.isdelete = 0) {0}
          			                                GROUP BY belbetra.computer_guid, virtual_software_mapping.virtual_software_key ) table1) AS install_count
                                FROM virtual_software a 
                               WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2) AS Table3
GROUP BY Light ", filterByOrganizationClause1);
                    break;
                #endregion
                #region MySql
                // Same shape with IFNULL, except that install_count comes from the database
                // function install_count(a.virtual_software_key, @userkey); @userkey is added to
                // the parameters only in this branch, the one whose text names it.
                case "MySql.Data.MySqlClient":
                    mSql = string.Format(@"
  SELECT Light, SUM(vdm) AS vdm 
    FROM ( SELECT CASE WHEN softwareLicense_count1 = -1 THEN @Green
			           ELSE CASE WHEN Table2.numberOfMissing > 0 THEN @Red
						         ELSE @Green END END AS Light, 1 AS vdm
             FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
	           					       ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 
	           					             THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign  
	           						    ELSE 0 END END AS numberOfMissing 
                      FROM ( SELECT a.*, (     SELECT COUNT(*) 
                                                 FROM virtual_software_license b 
			   			   						           INNER JOIN belbetra ON b.belbetra_serial=belbetra.serial AND IFNULL(belbetra.isdelete, 0) = 0 
			   										             WHERE b.virtual_software_key=a.virtual_software_key {0} )
			   			   						     + ( SELECT COUNT(*) 
                                               FROM virtual_software_preassign 
			   											                WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed
                                       , IFNULL( a.softwareLicense_count,0) AS softwareLicense_count1
                                       , (    SELECT COUNT(*) 
                                                FROM virtual_software_license vsl 
                                          INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND IFNULL(belbetra.isdelete, 0) = 0 
                                               WHERE vsl.virtual_software_key_assign = a.virtual_software_key AND virtual_software_key_assign <> virtual_software_key {0}) AS assign_by_othervs
                                       , ( SELECT COUNT(*) 
                                             FROM virtual_software_preassign vsp
                                            WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                                                              , install_count(a.virtual_software_key, @userkey) AS install_count
                               FROM virtual_software a 
                              WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2 ) AS Table3
GROUP BY Light ", filterByOrganizationClause1);
                    dbParameters.Add(da.CreateParameter("@userkey", 255, userkey ?? string.Empty));
                    break;
                    #endregion
            }
            // Added after the switch so both provider variants receive the label parameters.
            dbParameters.Add(da.CreateParameter("@Green", 255, _Green));
            dbParameters.Add(da.CreateParameter("@Red", 255, _Red));

            lstPPS[0].sql = mSql;
            lstPPS[0].ParametersWithAll = new List<List<DbParameter>>() { dbParameters };

            // Runs through da.ConverToMySQL and da.getTable, like the other parameterised count
            // methods.
            return da.getTable(da.ConverToMySQL(lstPPS[0].sql, true), lstPPS[0].ParametersWithAll[0]);
        }

        /// <summary>
        /// Lists the virtual software titles whose licence light equals the label clicked on the
        /// GetccSoftware chart.
        /// </summary>
        public DataTable GetData_Software(string software_status, string userkey, Languages mLng)
        {
            // Inlined as N'...' literals below rather than sent as parameters; they use the same
            // keys as GetccSoftware, so the clicked light text equals the Light computed here.
            string _Green = mLng.getString("SOFTWARELICENSE_NAVLIGHT_LBGREENDESC");
            string _Red = mLng.getString("SOFTWARELICENSE_NAVLIGHT_LBREDDESC");

            // Built with alias "belbetra", whereas GetccSoftware builds its fragment with no
            // alias; both are placed inside subqueries over the belbetra table.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            string mSql = string.Empty;

            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    // numberOfMissing is 0 for an unlimited licence (-1) or when installs do not
                    // exceed licences; otherwise it is install_count minus licences minus
                    // assign_by_othervs plus numberOfPreassign, and above 0 means Red. Example: 12
                    // installs, 10 licences, 1 assigned elsewhere, 0 preassigned give 1, so Red;
                    // with 2 assigned elsewhere the result is 0, so Green. A NULL licence count
                    // becomes 0. The licence column shows 'Unlimited' for -1, otherwise the count
                    // cast to text.
                    mSql = string.Format(@"
  SELECT virtual_software_key AS serial, Light AS Software_Status, virtual_software_name, CASE WHEN softwareLicense_count1 = -1 THEN 'Unlimited' ELSE CAST( softwareLicense_count1 AS CHAR) END AS softwareLicense_count1, install_count, numberOfMissing
    FROM (  SELECT  Table2.*,
                    CASE WHEN softwareLicense_count1 = -1 THEN N'{1}'
                         ELSE CASE WHEN Table2.numberOfMissing > 0 THEN N'{2}'
          			               ELSE N'{1}' END END AS Light
              FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
                                    ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 
          					                  THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign 
          					             ELSE 0 END END AS numberOfMissing 
                       FROM ( SELECT a.*, (   SELECT COUNT(*) 
          			   		   			             FROM virtual_software_license b 
          			   		   			   	   INNER JOIN belbetra ON b.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                            WHERE b.virtual_software_key = a.virtual_software_key {0} )
                                          + ( SELECT COUNT(*) FROM virtual_software_preassign WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed     
                                        , ISNULL(a.softwareLicense_count, 0) AS softwareLicense_count1
                                        , (    SELECT COUNT(*) 
                                                 FROM virtual_software_license vsl 
                                           INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                                WHERE vsl.virtual_software_key_assign = a.virtual_software_key AND virtual_software_key_assign <> virtual_software_key {0}) AS assign_by_othervs
                                        , ( SELECT COUNT(*) 
                                              FROM virtual_software_preassign vsp
                                             WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                                        , ( SELECT COUNT(cnt) AS install_count 
          	                                FROM (    SELECT belbetra.computer_guid, virtual_software_mapping.virtual_software_key AS cnt 
          			                                    FROM software WITH (NOLOCK) 
          			                               LEFT JOIN belbetra WITH (NOLOCK) ON software.belbetra_serial = belbetra.serial 
          			                               LEFT JOIN virtual_software_mapping WITH (NOLOCK) ON virtual_software_mapping.virtual_software_key = a.virtual_software_key 
          			                                   WHERE software.software = virtual_software_mapping.software_name AND (belbetra.isdelete = 0) {0}
          			                                GROUP BY belbetra.computer_guid, virtual_software_mapping.virtual_software_key ) table1) AS install_count
                                FROM virtual_software a 
                               WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2) AS Table3
   WHERE Table3.Light = @software_status", filterByOrganizationClause1, _Green, _Red);
                    break;
                case "MySql.Data.MySqlClient":
                    // MySQL variant of the same list, taking install_count from the install_count
                    // database function with @userkey.
                    mSql = string.Format(@"
  SELECT virtual_software_key AS serial, Light AS Software_Status, virtual_software_name, CASE WHEN softwareLicense_count1 = -1 THEN 'Unlimited' ELSE CAST( softwareLicense_count1 AS CHAR) END AS softwareLicense_count1, install_count, numberOfMissing
    FROM (  SELECT  Table2.*,
                    CASE WHEN softwareLicense_count1 = -1 THEN N'{1}'
			             ELSE CASE WHEN Table2.numberOfMissing > 0 THEN N'{2}'
						           ELSE N'{1}' END END AS Light
             FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
	           					       ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 
	           					             THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign  
	           						    ELSE 0 END END AS numberOfMissing 
                      FROM ( SELECT a.*, (     SELECT COUNT(*) 
                                                 FROM virtual_software_license b 
			   			   						           INNER JOIN belbetra ON b.belbetra_serial=belbetra.serial AND IFNULL(belbetra.isdelete, 0) = 0 
			   										             WHERE b.virtual_software_key=a.virtual_software_key {0} )
			   			   						     + ( SELECT COUNT(*) 
                                               FROM virtual_software_preassign 
			   											                WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed
                                       , IFNULL( a.softwareLicense_count,0) AS softwareLicense_count1
                                       , (    SELECT COUNT(*) 
                                                FROM virtual_software_license vsl 
                                          INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND IFNULL(belbetra.isdelete, 0) = 0 
                                               WHERE vsl.virtual_software_key_assign = a.virtual_software_key AND virtual_software_key_assign <> virtual_software_key {0}) AS assign_by_othervs
                                       , ( SELECT COUNT(*) 
                                             FROM virtual_software_preassign vsp
                                            WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                                                              , install_count(a.virtual_software_key, @userkey) AS install_count
                               FROM virtual_software a 
                              WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2 ) AS Table3
   WHERE Table3.Light = @software_status", filterByOrganizationClause1, _Green, _Red);
                    break;
            }

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // Added for both providers; only the MySQL text refers to @userkey.
            dc.Parameters.Add(da.CreateParameter("@userkey", 255, userkey ?? string.Empty));
            // A null status is sent as an empty string and then matches no Light value.
            dc.Parameters.Add(da.CreateParameter("@software_status", 255, software_status ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts, for each requested software name, the machines with it installed, those without,
        /// and the total.
        /// </summary>
        public DataTable GetccSoftwareStatistics(List<string> lstSoftware, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            List<DbParameter> inParameters = new List<DbParameter>();
            // For each name, install is the number of software rows on active in-scope machines,
            // total the number of active in-scope machines, and uninstall their difference.
            // Example: total 40 and 25 matching rows give 25, 15 and 40. A name with no rows
            // yields no output row; an empty or null list becomes IN (''), which matches only an
            // empty software name.
            string mSql = string.Format(@"
  SELECT Table1.software, SUM(cnt) AS install, total - SUM(cnt) AS uninstall, total
    FROM (
              SELECT belbetra.serial, software.software, 1 AS cnt, ( SELECT COUNT(*) FROM belbetra WHERE isdelete = '0' AND ISNULL(belbetra.recorddisable, 'N') != '' {0} ) AS total
                FROM software
          INNER JOIN belbetra ON belbetra.serial = software.belbetra_serial
               WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != ''
                     AND software.software IN ({1})
                     {0}
         ) AS Table1
GROUP BY software, total
ORDER BY software; ", filterByOrganizationClause1, BuildInParameters("software", lstSoftware, inParameters));

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // Adds the @software0, @software1 and further parameters created by BuildInParameters.
            dc.Parameters.AddRange(inParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 主機器列表
        /// </summary>
        /// <param name="software"></param>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetData_SoftwareStatistics(string software, string userkey, Languages mLng)
        {//[||]
            // software carries "name||status", for example "Foo||Installed", which splits into
            // {"Foo", "Installed"}. RemoveEmptyEntries drops empty pieces, a name that itself
            // contains "||" gives more than two parts, and a null argument throws on Split.
            string[] arrSoftware = software.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

            // Any split result other than two parts returns an empty DataTable with no columns.
            if (arrSoftware.Length != 2)
                return new DataTable();

            // The localized status is echoed back as the install_status column of every returned
            // row.
            string _Install = mLng.getString("INSTALLED");
            string _NotInstall = mLng.getString("NOTINSTALLED");

            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mWhere = string.Empty;
            string status = string.Empty;
            string mSql = string.Empty;
            // Status spellings are Traditional Chinese, English and Japanese. "Installed" keeps
            // machines joined to a software row with this name; "Not install" keeps machines whose
            // serial is absent from the in-scope machines that have it.
            switch (arrSoftware[1])
            {
                case "已安裝":
                case "Installed":
                case "インストールされた":
                    status = _Install;
                    mWhere = @"software.software = @software";
                    break;
                case "未安裝":
                case "Not install":
                case "インストールされていない":
                    status = _NotInstall;
                    // The organisation fragment is repeated inside the NOT IN subquery, where
                    // belbetra refers to the subquery's own join.
                    mWhere = string.Format(@"
belbetra.serial NOT IN (     SELECT belbetra.serial
                              FROM software
                        INNER JOIN belbetra ON belbetra.serial = software.belbetra_serial
                             WHERE software.software = @software {0})", filterByOrganizationClause1);
                    break;
            }

            // The LEFT JOIN to software repeats a machine once per software row; the GROUP BY over
            // the selected columns collapses these to one row per machine.
            mSql = string.Format(@"
    SELECT belbetra.serial, belbetra.computer_guid, N'{0}' AS install_status, belbetra.computername, vorg.fullname, vud.disaplay_name, belbetra.userid as belbetrauserid, belbetra.ip
      FROM belbetra
LEFT JOIN software ON belbetra.serial = software.belbetra_serial
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON vorg.org_key = belbetra.organization_key
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' AND 
          {1} 
          {2}
 GROUP BY belbetra.serial, belbetra.computer_guid, belbetra.computername, vorg.fullname, vud.disaplay_name, belbetra.userid, belbetra.ip
 ORDER BY install_status; ", status, mWhere, filterByOrganizationClause1);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // The name part after Split is never null, so it is sent as is.
            dc.Parameters.Add(da.CreateParameter("@software", 255, arrSoftware[0]));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts, for each requested hotfix, the machines with it, those without, and the total.
        /// </summary>
        public DataTable GetccHotfixStatistics(List<string> lstHotfix, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            List<DbParameter> inParameters = new List<DbParameter>();
            // DISTINCT on serial and hotfix makes a machine count once per hotfix even if it has
            // repeated hotfix rows. Example: total 40 and 30 distinct machines give install 30,
            // uninstall 10. An empty list becomes IN (''), as in the software statistics.
            string mSql = string.Format(@"
  SELECT Table1.hotfix, SUM(cnt) AS install, total - SUM(cnt) AS uninstall, total
    FROM (
              SELECT DISTINCT belbetra.serial, hotfix.hotfix, 1 AS cnt, ( SELECT COUNT(*) FROM belbetra WHERE isdelete = '0' AND ISNULL(belbetra.recorddisable, 'N') != '' {0} ) AS total
                FROM hotfix
          INNER JOIN belbetra ON belbetra.serial = hotfix.belbetra_serial
               WHERE ISNULL(belbetra.isdelete, 0) = 0
                     AND hotfix.hotfix IN ({1})
                     {0}
         ) AS Table1
GROUP BY hotfix, total
ORDER BY hotfix; ", filterByOrganizationClause1, BuildInParameters("hotfix", lstHotfix, inParameters));

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.AddRange(inParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_HotfixStatistics(string hotfix, string userkey, Languages mLng)
        {//[||]
            // hotfix carries "name||status"; the same split rules as GetData_SoftwareStatistics
            // apply, including the exception on null.
            string[] arrHotfix = hotfix.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);

            if (arrHotfix.Length != 2)
                return new DataTable();

            string _Updated = mLng.getString("UPDATED");
            string _NotUpdated = mLng.getString("NOTUPDATED");

            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mWhere = string.Empty;
            string updatestatus = string.Empty;
            string mSql = string.Empty;
            // "Updated" accepts Traditional Chinese, English and Japanese spellings; "Not Updated"
            // has Chinese and English only. The second case keeps machines absent from the
            // in-scope machines having the hotfix.
            switch (arrHotfix[1])
            {
                case "已更新":
                case "Updated":
                case "更新済み":
                    updatestatus = _Updated;
                    mWhere = @"hotfix.hotfix = @hotfix";
                    break;
                case "未更新":
                case "Not Updated":
                    updatestatus = _NotUpdated;
                    mWhere = string.Format(@"
belbetra.serial NOT IN (     SELECT belbetra.serial
                              FROM hotfix
                        INNER JOIN belbetra ON belbetra.serial = hotfix.belbetra_serial
                             WHERE hotfix.hotfix = @hotfix {0})", filterByOrganizationClause1);
                    break;
            }

            // As in the software list, the LEFT JOIN to hotfix repeats machines and the GROUP BY
            // collapses them to one row each.
            mSql = string.Format(@"
    SELECT belbetra.serial, belbetra.computer_guid, N'{0}' AS install_status, belbetra.computername, vorg.fullname, vud.disaplay_name, belbetra.userid as belbetrauserid, belbetra.ip
      FROM belbetra
LEFT JOIN hotfix ON belbetra.serial = hotfix.belbetra_serial
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON vorg.org_key = belbetra.organization_key
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') != '' AND 
          {1} 
          {2}
  GROUP BY belbetra.serial, belbetra.computer_guid, belbetra.computername, vorg.fullname, vud.disaplay_name, belbetra.userid, belbetra.ip
  ORDER BY install_status; ", updatestatus, mWhere, filterByOrganizationClause1);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // The name part after Split is never null, so it is sent as is.
            dc.Parameters.Add(da.CreateParameter("@hotfix", 255, arrHotfix[0]));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts today's appusage rows per requested process, leaving out the names in
        /// AppExceptList.
        /// </summary>
        public DataTable GetccAppUsageStatistics(List<string> lstAppUsage, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "appusage");

            List<DbParameter> inParameters = new List<DbParameter>();
            // uses_date LIKE 'D%' matches values starting with today's date D in yyyyMMdd form, so
            // only today's rows count. The count is of appusage rows, not of distinct machines,
            // and the organisation fragment targets the appusage table.
            string mSql = string.Format(@"
  SELECT Table1.process, SUM(cnt) AS cnt
    FROM (
           SELECT appusage.process, 1 AS cnt
             FROM appusage
            WHERE appusage.uses_date LIKE '{2}'
                  AND process IN ({1})
                  AND process NOT IN ({3})
                  {0}
         ) AS Table1
GROUP BY process
ORDER BY process; ", filterByOrganizationClause1, BuildInParameters("process", lstAppUsage, inParameters), DateTime.Today.ToString("yyyyMMdd") + "%", AppExceptList);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.AddRange(inParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_AppUsageStatistics(string APP, string userkey, Languages mLng)
        {
            // The yes/no labels fill the isgreensoftware column; the department label stands in
            // for missing organisation names below.
            string _GreenSoftware = mLng.getString("SYSTEM_BTNLEND_LEND_YES");//是
            string _NotGreenSoftware = mLng.getString("SYSTEM_BTNLEND_LEND_NO");//否
            string _Department = mLng.getString("PCLIST_DEPARTMENT");//部門:

            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "appusage");

            // organization_key equal to '' shows the department label, while a NULL
            // organization_key falls to ELSE and shows organization_name; custodian_org NULL or ''
            // shows the label. Rows are limited to today's date prefix and the one process,
            // exclude AppExceptList, and are sorted by computer name.
            string mSql = string.Format(@" 
  SELECT serial, process, computer_name AS computername, 
         userid, CASE WHEN organization_key = '' THEN N'{5}' ELSE organization_name END AS organization_name, 
         custodian AS disaplay_name, CASE WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{5}' ELSE custodian_org END AS fullname, 
         CASE WHEN isgreensoftware = N'Y' THEN N'{3}' ELSE N'{4}' END AS isgreensoftware, 
         loginid, process_path, windowcaption, description, CAST(alltime AS varchar) AS alltime, CAST(activetime AS varchar) AS activetime, uses_date 
    FROM ( SELECT serial, computer_guid, computer_name, organization_key, userid, organization_name, custodian, custodian_org, 
                  isgreensoftware, loginid, process, process_path, windowcaption, description, alltime, activetime, uses_date 
             FROM appusage 
            WHERE uses_date LIKE '{2}'
                  AND process = @APP
                  AND process NOT IN ({6})
                  {0}
         ) AS mDT1
ORDER BY computer_name; ", filterByOrganizationClause1, APP, DateTime.Today.ToString("yyyyMMdd") + "%", _GreenSoftware, _NotGreenSoftware, _Department, AppExceptList);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null process name is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@APP", 255, APP ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts software rows per name and version for the requested names.
        /// </summary>
        public DataTable GetccSoftwareVersionStatistics(List<string> lstSoftwareVersion, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            // 須搭配LDR的作法
            string mSubStr = da.ProviderName == "System.Data.SqlClient" 
                                    ? "Table1.software + '-' + Table1.version" 
                                    : "concat(Table1.software, '-', Table1.version)";

            List<DbParameter> inParameters = new List<DbParameter>();
            // The version column returns the joined key "software-version", for example "Foo" and
            // "2.0" give "Foo-2.0". GetData_SoftwareVersionStatistics compares the same joined
            // text, so this key is what gets passed back. An empty list gives IN ('').
            string mSql = string.Format(@"
  SELECT Table1.software, {2} AS version, SUM(cnt) AS cnt
    FROM (
               SELECT s.software, s.version, 1 AS cnt
                 FROM software s
           INNER JOIN belbetra ON belbetra.serial = s.belbetra_serial
                WHERE ISNULL(belbetra.isdelete, 0) = 0
                      AND s.software IN ({1})
                      {0}
         ) AS Table1
GROUP BY software, version
ORDER BY software; ", filterByOrganizationClause1, BuildInParameters("software", lstSoftwareVersion, inParameters), mSubStr);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.AddRange(inParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Lists the machines whose joined "software-version" text equals the key returned by
        /// GetccSoftwareVersionStatistics.
        /// </summary>
        public DataTable GetData_SoftwareVersionStatistics(string software_version, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            // 須搭配LDR的作法
            string mSubStr = da.ProviderName == "System.Data.SqlClient"
                                    ? "(s.software + '-' + s.version)"
                                    : "concat(s.software, '-', s.version)";

            // Compares the whole joined string to @software_version, so a name containing '-'
            // still matches as long as the caller sends the key unchanged. Rows are sorted by
            // organisation full name, then display name.
            string mSql = string.Format(@"
    SELECT s.software AS software_name, s.version AS software_version, belbetra.computername, vorg.fullname, vud.disaplay_name, belbetra.userid as belbetrauserid, belbetra.ip, belbetra.os, belbetra.location, belbetra.serial
      FROM software s
INNER JOIN belbetra ON belbetra.serial = s.belbetra_serial
 LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key
 LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
     WHERE ISNULL(belbetra.isdelete, 0) = 0
           AND {1} = @software_version
           {0}
 ORDER BY vorg.fullname, vud.disaplay_name; ", filterByOrganizationClause1, mSubStr);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null key is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@software_version", 255, software_version ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 取得禁用程序清單
        /// </summary>
        /// <returns></returns>
        public string getTaskListParameter()
        {
            // Returned unchanged when the parameters table has no row for the key.
            string value = string.Empty;

            // The key is a fixed literal, so formatting inserts no caller data into this query.
            string mSql = string.Format(@"
SELECT value
  FROM parameters 
 WHERE parameter = N'{0}'; ", "ITConsole_Dashboard_TaskList");

            DataTable dtValue = da.getTable(mSql);

            // Only the first matching row is read; its value is converted with ToString, so a
            // DBNull value becomes an empty string.
            if (dtValue.Rows.Count > 0)
                value = dtValue.Rows[0]["value"].ToString();

            return value;
        }

        public void updateParameterValue(string key, string value)
        {
            // Doubles single quotes so both texts fit inside N'...' literals, for example "it's"
            // becomes "it''s". string.Format writes a null argument as empty text, so a null value
            // stores N''. The statement only updates an existing row; with no row for the key
            // nothing is written.
            string mSql = string.Format(@"
UPDATE parameters
   SET value = N'{0}'
 WHERE parameter = N'{1}'; ", value == null ? null : value.Replace("'", "''"), key == null ? null : key.Replace("'", "''"));

            da.ExecuteNoneQuery(mSql);
        }

        #region -- Task List Statistics --

        /// <summary>
        /// Counts tasklist_log rows per requested process within the current hour.
        /// </summary>
        public DataTable GetccTaskListStatistics(List<string> lstProcess, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            List<DbParameter> inParameters = new List<DbParameter>();
            // With P as the current time in yyyyMMddHH form, the window is P0000 to P5959,
            // compared as text, which covers the minutes and seconds of this hour. Rows are log
            // entries, so a process seen several times on one machine counts several times.
            string mSql = string.Format(@"
  SELECT Table1.process, SUM(cnt) AS cnt
    FROM (
              SELECT process, 1 AS cnt
                FROM tasklist_log
          INNER JOIN belbetra ON belbetra.serial = tasklist_log.belbetra_serial
               WHERE (audit_datetime BETWEEN '{2}0000' AND '{2}5959')
                     AND process IN ({1})
                     {0}
         ) AS Table1
GROUP BY process
ORDER BY process; ", filterByOrganizationClause1, BuildInParameters("process", lstProcess, inParameters), DateTime.Now.ToString("yyyyMMddHH"));

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.AddRange(inParameters.ToArray());
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_TaskListStatistics(string process, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            // The INNER JOIN gives one row per matching log entry in the current hour, so a
            // machine can appear more than once. Only machines with recorddisable 'N', or NULL
            // treated as 'N', are listed.
            string mSql = string.Format(@"
    SELECT belbetra.serial, belbetra.computername, vorg.fullname, vud.disaplay_name, userid as belbetrauserid, ip, os, 
	       CASE WHEN ISNULL(location, '') = '' THEN '' ELSE location END AS location
      FROM belbetra
INNER JOIN tasklist_log ON belbetra.serial = tasklist_log.belbetra_serial
 LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key
 LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
     WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') = 'N'
	       AND tasklist_log.process = @process
           AND (tasklist_log.audit_datetime BETWEEN '{2}0000' AND '{2}5959')
           {1}", process, filterByOrganizationClause1, DateTime.Now.ToString("yyyyMMddHH"));

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null process name is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@process", 255, process ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }
        #endregion

        /// <summary>
        /// 本月違規次數統計
        /// </summary>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetccViolationTimesMonthlyStatistics(string userkey, Languages mLng)
        {
            // Labels for the three violation groups shown on the chart.
            string _vioLogURL = mLng.getString("VIOLOGURL");
            string _vioLogSoftware = mLng.getString("VIOLOGSOFTWARE");
            string _vioLogDevice = mLng.getString("VIOLOGDEVICE");

            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            // url maps to the URL label, software to the software label, and Portable or USB to
            // the device label; any other type gets a NULL label and forms its own group. Rows
            // from violation_log and violation_log_history are combined with UNION ALL, each with
            // the same month window and the organisation filter on alias s.
            string mSql = string.Format(@"
  SELECT violation_type_lng, SUM(cnt) AS cnt
    FROM (
           SELECT CASE WHEN Table1.violation_type = 'url' THEN N'{3}'
                       WHEN Table1.violation_type = 'software' THEN N'{4}'
                       WHEN Table1.violation_type = 'Portable' OR Table1.violation_type = 'USB' THEN N'{5}' 
                  END AS 'violation_type_lng', Table1.violation_type, cnt
             FROM (
                        SELECT vl.violation_type, 1 AS cnt
                          FROM violation_log vl
                    INNER JOIN belbetra s ON s.serial = vl.belbetra_serial
                         WHERE violation_datetime BETWEEN '{1}' AND '{2}'
                               {0}
                         UNION ALL
                        SELECT vlh.violation_type, 1 AS cnt
                          FROM violation_log_history vlh
                    INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
                         WHERE violation_datetime BETWEEN '{1}' AND '{2}'
                               {0}
                  ) AS Table1
         ) AS Table2
GROUP BY violation_type_lng
ORDER BY violation_type_lng ", filterByOrganizationClause1, DateTime.Now.AddDays(-DateTime.Now.Day + 1).ToString("yyyyMMdd") + "000000", DateTime.Now.AddMonths(1).AddDays(-DateTime.Now.AddMonths(1).Day).ToString("yyyyMMdd") + "235959", _vioLogURL, _vioLogSoftware, _vioLogDevice);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_ViolationTimesMonthlyStatistics(string violation_type, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            string mField1 = string.Empty;
            string mField2 = string.Empty;
            string mJoin = string.Empty;
            string mJoinH = string.Empty;
            // Picks extra columns and a detail join for the live half (vl) and the history half
            // (vlh); both halves must give the same number and order of columns for UNION ALL. The
            // device case reads its type from the log row, Portable or USB.
            switch (violation_type)
            {
                case "網址瀏覽違規":
                case "网址浏览违规":
                case "Website Browsing Violation":
                    mField1 = @"vlu.url_address AS urladdress, vlu.url_title AS urltitle, vlu.browser AS browser, vlu.browser_version AS browserversion";
                    mJoin = @"INNER JOIN violation_log_url vlu ON vlu.violation_log_key = vl.violation_log_key";

                    mField2 = @"vluh.url_address AS urladdress, vluh.url_title AS urltitle, vluh.browser AS browser, vluh.browser_version AS browserversion";
                    mJoinH = @"INNER JOIN violation_log_url_history vluh ON vluh.violation_log_key = vlh.violation_log_key";
                    break;
                case "軟體使用違規":
                case "软体使用违规":
                case "Software Usage Violation":
                    mField1 = @"vls.software AS softwarename, vls.title AS softwaretitle, vls.description AS softwaredescription, vls.path AS softwarepath";
                    mJoin = @"INNER JOIN violation_log_software vls ON vls.violation_log_key = vl.violation_log_key";

                    mField2 = @"vlsh.software AS softwarename, vlsh.title AS softwaretitle, vlsh.description AS softwaredescription, vlsh.path AS softwarepath";
                    mJoinH = @"INNER JOIN violation_log_software_history vlsh ON vlsh.violation_log_key = vlh.violation_log_key";
                    break;
                case "外接裝置違規":
                case "外接装置违规":
                case "Device Usage Violation":
                    mField1 = @"vl.violation_type AS devicetype, vld.devicename, vld.id AS deviceserial, vld.drive AS devicedrive";
                    mJoin = @"INNER JOIN violation_log_device vld ON vld.violation_log_key = vl.violation_log_key";

                    mField2 = @"vlh.violation_type AS devicetype, vldh.devicename, vldh.id AS deviceserial, vldh.drive AS devicedrive";
                    mJoinH = @"INNER JOIN violation_log_device_history vldh ON vldh.violation_log_key = vlh.violation_log_key";
                    break;
            }

            // The window runs from the first of the month: on day 15, AddDays(-14) lands on day 1,
            // followed by "000000". It ends on the month's last day: AddMonths(1) then subtracting
            // that date's day number, for instance from day 31 before a 30-day month AddMonths
            // clamps to day 30 and subtracting 30 returns day 31, followed by "235959". The
            // yyyyMMddHHmmss text is compared as strings; audit_date and audit_time are its first
            // 8 and next 6 characters.
            string mSql = string.Format(@"
    SELECT vl.computer_name AS computername, vl.loginid, vl.ip, vl.userid, vl.organization_name, 
           vl.custodian AS disaplay_name, vl.custodian_org AS fullname, 
           SUBSTRING(vl.violation_datetime, 1, 8) AS audit_date, SUBSTRING(vl.violation_datetime, 9, 6) AS audit_time, -- vl.violation_datetime, 
           vl.policy_name, 
           {1}
      FROM violation_log vl
INNER JOIN belbetra s ON s.serial = vl.belbetra_serial
{2}
     WHERE violation_datetime BETWEEN '{5}' AND '{6}'
           {0}
 UNION ALL
    SELECT vlh.computer_name AS computername, vlh.loginid, vlh.ip, vlh.userid, vlh.organization_name, 
           vlh.custodian AS disaplay_name, vlh.custodian_org AS fullname, 
           SUBSTRING(vlh.violation_datetime, 1, 8) AS audit_date, SUBSTRING(vlh.violation_datetime, 9, 6) AS audit_time, -- vlh.violation_datetime, 
           vlh.policy_name, 
           {3}
      FROM violation_log_history vlh
INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
{4}
     WHERE violation_datetime BETWEEN '{5}' AND '{6}'
           {0}
  ORDER BY computer_name; ", filterByOrganizationClause1, mField1, mJoin, mField2, mJoinH, DateTime.Now.AddDays(-DateTime.Now.Day + 1).ToString("yyyyMMdd") + "000000", DateTime.Now.AddMonths(1).AddDays(-DateTime.Now.AddMonths(1).Day).ToString("yyyyMMdd") + "235959");

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// Counts machines or users per USB status, depending on the mode stored in deny_setting.
        /// </summary>
        public DataTable GetccPolicyUSBMode(string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = string.Empty;
            string mSql = string.Empty;

            #region Prepare Data
            // Labels for the stored codes N, Y and R, in that order in the SQL below.
            string _Enable = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS0");
            string _Deny = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS1");
            string _ReadOnly = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS2");
            #endregion
            // Reads the first row of deny_setting; with no row, Rows[0] throws. A value other than
            // "0" or "1" leaves mSql empty.
            string valDenySettingType = conn.ExecuteDataTable(
                                            conn.GetSqlStringCommond(@"SELECT deny_setting_type FROM deny_setting")
                                        ).Rows[0]["deny_setting_type"].ToString();
            switch (valDenySettingType)
            {
                // Per-computer mode: the organisation filter uses the belbetra alias "s".
                case "0":
                    {
                        filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

                        // A policy with deny_external 'Y' gives 'N' (open) while now lies between
                        // limited_start_time and limited_end_time, else 'R' if
                        // deny_external_attribute is 'R', else 'Y'; no policy or no deny flag
                        // gives 'N'. Times compare as yyyyMMddHHmmss text, formatted with the
                        // invariant culture. Policies come through policy_apply rows with
                        // deny_setting_type '0' on the machine serial; rows with an offline policy
                        // are dropped, and machines need recorddisable exactly 'N'.
                        mSql = string.Format(@"
  SELECT CASE WHEN Table1.usb_status = 'N' THEN N'{1}'
              WHEN Table1.usb_status = 'Y' THEN N'{2}'
              WHEN Table1.usb_status = 'R' THEN N'{3}' 
         END AS 'usb_status_lng', Table1.usb_status, SUM(cnt) AS cnt
    FROM (
              SELECT CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN CASE WHEN p.limited_start_time <='{4}' 
                                                                               AND p.limited_end_time >='{4}' THEN N'N' 
                                                                          ELSE CASE WHEN ISNULL(p.deny_external_attribute,'') = 'R' THEN N'R' 
                                                                                    ELSE N'Y' 
                                                                                    END 
                                                                          END
                          ELSE N'N' END AS 'usb_status', 
                     1 AS cnt
                FROM belbetra s
           LEFT JOIN policy_apply pa ON pa.item_key = s.serial
           LEFT JOIN policy p ON p.serial = pa.policy_key AND pa.deny_setting_type = '0'
               WHERE ISNULL(p.is_offline_policy, 'N') = 'N'
                     AND ISNULL(s.isdelete, 0) = 0
                     AND s.recorddisable = 'N'
                     {0}
         ) AS Table1
GROUP BY usb_status
ORDER BY usb_status ", filterByOrganizationClause1, _Enable, _Deny, _ReadOnly, DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                    }
                    break;
                case "1":
                    {
                        // In per-user mode the fragment is built for alias u and its org_key
                        // column.
                        filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "u", "org_key");

                        // Same status rule applied to users through policy_apply rows with
                        // deny_setting_type '1' on users_key, excluding deleted users and the
                        // 'administrator_user_key' row; a user whose applied policy is offline is
                        // dropped rather than counted as open.
                        mSql = string.Format(@"
  SELECT CASE WHEN Table1.usb_status = 'N' THEN N'{1}'
              WHEN Table1.usb_status = 'Y' THEN N'{2}'
              WHEN Table1.usb_status = 'R' THEN N'{3}' 
         END AS 'usb_status_lng', Table1.usb_status, SUM(cnt) AS cnt
    FROM (
              SELECT CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN CASE WHEN p.limited_start_time <='{4}' 
                                                                               AND p.limited_end_time >='{4}' THEN N'N' 
                                                                          ELSE CASE WHEN ISNULL(p.deny_external_attribute,'') = 'R' THEN N'R' 
                                                                                    ELSE N'Y' 
                                                                                    END 
                                                                          END
                          ELSE N'N' END AS 'usb_status', 
                     1 AS cnt
                FROM users u
           LEFT JOIN policy_apply pa ON pa.item_key = u.users_key
           LEFT JOIN policy p ON p.serial = pa.policy_key AND pa.deny_setting_type = '1'
               WHERE ISNULL(p.is_offline_policy, 'N') = 'N'
                     AND ISNULL(u.isdelete, 0) = 0
                     AND users_key != 'administrator_user_key'
                     {0}
         ) AS Table1
GROUP BY usb_status
ORDER BY usb_status ", filterByOrganizationClause1, _Enable, _Deny, _ReadOnly, DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                    }
                    break;

            }

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_PolicyUSBMode(string usb_status_lng, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = string.Empty;
            string mSql = string.Empty;

            #region Prepare Data
            string _Enable = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS0");
            string _Deny = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS1");
            string _ReadOnly = mLng.getString("SECURITYPOLICYAPPLY_GCDENY_USBSTATUS2");
            string usb_status = string.Empty;
            // Maps the clicked label to the stored code in Traditional Chinese, Simplified Chinese
            // or English; "禁用" serves both Chinese forms. An unmatched label leaves usb_status
            // empty, and since the status is always N, Y or R, the list comes back empty.
            switch (usb_status_lng)
            {
                case "開放":
                case "开放":
                case "Enabled":
                    usb_status = "N";
                    break;
                case "禁用":
                case "Deny":
                    usb_status = "Y";
                    break;
                case "唯讀":
                case "只读":
                case "ReadOnly":
                    usb_status = "R";
                    break;
            }
            #endregion

            // Same mode lookup as GetccPolicyUSBMode, throwing when deny_setting has no row.
            string valDenySettingType = conn.ExecuteDataTable(
                                            conn.GetSqlStringCommond(@"SELECT deny_setting_type FROM deny_setting")
                                        ).Rows[0]["deny_setting_type"].ToString();

            switch (valDenySettingType)
            {
                case "0":
                    {
                        filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

                        // table1 applies the count query's status rule to each policy_apply row of
                        // mode 0, and machines without such a row default to 'N' through ISNULL.
                        // policy_name is '' with no policy and a fixed Chinese label when the
                        // policy name is empty; usbwhitelist is 'Y' when the policy has any
                        // policy_usb_devices rows.
                        mSql = string.Format(@"
         SELECT s.computername,
                s.userid,
                s.os,
                u.disaplay_name,
                v.fullname,
                s.ip,
                CASE WHEN ISNULL(table1.serial,'') = '' THEN N''
                     ELSE CASE WHEN table1.policy_name = '' THEN N'個人化設定'
                               ELSE table1.policy_name 
                               END 
                     END AS policy_name,
                ISNULL(table1.usbwhitelist,'N') AS usbwhitelist
           FROM belbetra s
LEFT OUTER JOIN users u on s.userkey=u.users_key
LEFT OUTER JOIN vorg v on s.organization_key=v.org_key
LEFT OUTER JOIN ( 
                        SELECT p.serial, pa.item_key, SUBSTRING(p.policy_name, 1, DATALENGTH(p.policy_name)) AS policy_name,
                               CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN CASE WHEN p.limited_start_time <='{1}' 
                                                                                         AND p.limited_end_time >='{1}' THEN N'N' 
                                                                                    ELSE CASE WHEN ISNULL(p.deny_external_attribute, '') = 'R' THEN N'R' 
                                                                                              ELSE N'Y' 
                                                                                              END 
                                                                                    END
                                    ELSE N'N' 
                                    END AS usb_status,
                               CASE WHEN ISNULL(table2.total, 0) > 0 THEN 'Y' ELSE 'N' END AS usbwhitelist
                          FROM policy_apply pa 
                    INNER JOIN policy p ON pa.policy_key = p.serial
                     LEFT JOIN ( SELECT policy_key, COUNT(*) AS total FROM policy_usb_devices GROUP BY policy_key ) table2 ON table2.policy_key = p.serial
                         WHERE ISNULL(p.is_offline_policy, 'N') = 'N' AND pa.deny_setting_type = 0 
                  ) table1 ON s.serial = table1.item_key
            WHERE ISNULL(s.isdelete,0) = 0 AND ISNULL(s.recorddisable, 'N') = 'N' 
                  AND ISNULL(table1.usb_status,'N') = N'{2}'
                  {0}; ", filterByOrganizationClause1, DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo), usb_status);
                    }
                    break;
                case "1":
                    {
                        // Per-user list with the fragment built for alias u and org_key, as in the
                        // count query.
                        filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "u", "org_key");

                        // Per-user list of mode 1 policies, with the same status, policy_name and
                        // usbwhitelist rules as the machine list, excluding deleted users and
                        // 'administrator_user_key'.
                        mSql = string.Format(@"       
         SELECT u.disaplay_name AS displayname,
                u.domain_login_id AS loginid,
                u.domain_name AS domainname,
                v.fullname AS organization_name,
                CASE WHEN ISNULL(table1.serial,'') = '' THEN N''
                     ELSE CASE WHEN table1.policy_name='' THEN N'個人化設定'
                               ELSE table1.policy_name
                               END
                     END AS policy_name,
                ISNULL(table1.usbwhitelist,'N') AS usbwhitelist
           FROM users u
LEFT OUTER JOIN organization_group o on u.org_key=o.org_key
LEFT OUTER JOIN vorg v on u.org_key= v.org_key
LEFT OUTER JOIN (
                        SELECT p.serial, pa.item_key, SUBSTRING(p.policy_name, 1, DATALENGTH(p.policy_name)) AS policy_name,
                               CASE WHEN ISNULL(p.deny_external,'') = 'Y' THEN CASE WHEN p.limited_start_time <='{1}' 
                                                                                         AND p.limited_end_time >='{1}' THEN N'N' 
                                                                                    ELSE CASE WHEN ISNULL(p.deny_external_attribute, '') = 'R' THEN N'R' 
                                                                                              ELSE N'Y' 
                                                                                              END 
                                                                                    END
                                    ELSE N'N' 
                                    END AS usb_status,
                               CASE WHEN ISNULL(table2.total, 0) > 0 THEN 'Y' ELSE 'N' END AS usbwhitelist
                          FROM policy_apply pa 
                    INNER JOIN policy p ON pa.policy_key = p.serial
                     LEFT JOIN ( SELECT policy_key, COUNT(*) AS total FROM policy_usb_devices GROUP BY policy_key ) table2 ON table2.policy_key = p.serial
                         WHERE ISNULL(p.is_offline_policy, 'N') = 'N' AND pa.deny_setting_type = 1
                ) table1 ON u.users_key=table1.item_key
 WHERE ISNULL(u.isdelete,0)=0
       AND u.users_key != 'administrator_user_key' 
       AND ISNULL(table1.usb_status,'N') = N'{2}'
       {0}; ", filterByOrganizationClause1, DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo), usb_status);
                    }
                    break;
            }

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetccAgentInstallDateStatistics(string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mSql = string.Empty;

            // Uses keys DAYDIFF0, 2, 3 and 4, skipping DAYDIFF1, the three-day label used only by
            // the shutdown counts.
            string _diff0 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF0", "今天");
            string _diff1 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF2", "一週內");
            string _diff2 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF3", "一個月內");
            string _diff3 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF4", "超過一個月");

            string sDateListen = string.Empty;
            // The template receives a column expression or a literal as {0}. On SQL Server the
            // STUFF calls run innermost first, inserting ':' at 13, ':' at 11 and ' ' at 9, so
            // yyyyMMddHHmmss becomes yyyyMMdd HH:mm:ss; working from the right keeps the earlier
            // positions valid. MySQL parses the same 14-character form with STR_TO_DATE. Any other
            // provider leaves the template empty.
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            // diff is the day count from first_write_date to today's midnight: 0 today, 1 to 7, 8
            // to 30, above 30. Example: an agent first written 10 days ago gives 10, the month
            // bucket. A future date gives a negative diff, which matches no WHEN and gets a NULL
            // label.
            mSql = string.Format(@"
  SELECT diff, SUM(cnt) AS cnt
    FROM (
           SELECT CASE WHEN diff = 0 THEN N'{3}'
                       WHEN diff >= 1 AND diff <= 7 THEN N'{4}'
                       WHEN diff >= 8 AND diff <= 30 THEN N'{5}'
                       WHEN diff > 30 THEN N'{6}' 
                       END AS diff,
                  cnt
             FROM (
                    SELECT first_write_date, DATEDIFF(Day, {0}, {1}) AS diff, 1 AS cnt
                      FROM belbetra
                     WHERE isdelete = '0' AND recorddisable = 'N'
                           AND ISNULL(first_write_date, '') != ''
                           {2}
                  ) AS Table1
         ) AS Table2
GROUP BY diff
ORDER BY diff; ", string.Format(sDateListen, @"first_write_date"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"), filterByOrganizationClause1, _diff0, _diff1, _diff2, _diff3);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_AgentInstallDateStatistics(string diff_type, string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mSql = string.Empty;

            string sDateListen = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            string diff_type_where = string.Empty;
            // Turns the clicked label into the matching DATEDIFF range, using the same buckets as
            // the count query, with Traditional Chinese, Simplified Chinese and English spellings.
            // An unmatched label leaves diff_type_where empty.
            switch (diff_type)
            {
                case "今天":
                case "Today":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) = 0 ", string.Format(sDateListen, "first_write_date"), string.Format(sDateListen, "'" + DateTime.Now.ToString("yyyyMMdd") + "000000'"));
                    break;
                case "一週內":
                case "一周内":
                case "Last 7 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 1 AND 7 ", string.Format(sDateListen, "first_write_date"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "一個月內":
                case "一个月内":
                case "Last 30 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 8 AND 30 ", string.Format(sDateListen, "first_write_date"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "超過一個月":
                case "超过一个月":
                case "More than 30 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) > 30 ", string.Format(sDateListen, "first_write_date"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
            }

            // Lists non-deleted machines with recorddisable 'N' or NULL and a non-empty
            // first_write_date inside the chosen range, showing that date as firstwritedate.
            mSql = string.Format(@"
   SELECT serial, computer_guid, computername, vorg.fullname, vud.disaplay_name, userid as belbetrauserid, ip, os, 
          CASE WHEN ISNULL(location, '') = '' THEN '' ELSE location END AS location, first_write_date AS firstwritedate
     FROM belbetra 
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON vorg.org_key = belbetra.organization_key
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') = 'N'
          AND ISNULL(belbetra.first_write_date, '') != ''
          AND {1}
          {0} ", filterByOrganizationClause1, diff_type_where);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        #region -- USB Usage Statistics --
        public DataTable GetccUSBUsageStatistics(string userkey, Languages mLng, string sUSBUsageOfDashboard)
        {
            // Built for system_change.org_key; the history half of the query below gets the same
            // fragment with its table prefix swapped by Replace.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "system_change", "org_key");

            // Defaults to the top 10 computers over the current month, from day 1 to the last day,
            // computed as in the violation queries but in yyyyMMdd form.
            string _TopItemCount = "10";
            string sDate_from = DateTime.Now.AddDays(-DateTime.Now.Day + 1).ToString("yyyyMMdd");
            string sDate_to = DateTime.Now.AddMonths(1).AddDays(-DateTime.Now.AddMonths(1).Day).ToString("yyyyMMdd");
            // The setting is "count||from,to", for example "5||A,B" with A and B as yyyyMMdd
            // strings. RemoveEmptyEntries means "5||" or "||A,B" give one part, so both defaults
            // stay; a null setting throws on Split.
            string[] arrSetting = sUSBUsageOfDashboard.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            if (arrSetting.Length == 2)
            {
                int iTopItemCount;
                // The count must parse as a positive integer in the invariant culture, otherwise
                // 10 stays; it is then re-formatted, so only digits reach TOP or LIMIT.
                _TopItemCount = !string.IsNullOrEmpty(arrSetting[0])
                                && int.TryParse(arrSetting[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out iTopItemCount)
                                && iTopItemCount > 0
                                    ? iTopItemCount.ToString(CultureInfo.InvariantCulture)
                                    : _TopItemCount;
                if (!string.IsNullOrEmpty(arrSetting[1]))
                {
                    // The date part must hold exactly one comma; an empty side keeps its default,
                    // so ",B" keeps the month start and uses B as the end.
                    string[] arrDate = arrSetting[1].Split(new char[] { ',' });
                    if (arrDate.Length == 2)
                    {
                        sDate_from = !string.IsNullOrEmpty(arrDate[0])
                                        ? arrDate[0]
                                        : sDate_from;
                        sDate_to = !string.IsNullOrEmpty(arrDate[1])
                                        ? arrDate[1]
                                        : sDate_to;
                    }
                }
            }

            string _SelectTopItemCount = string.Empty;
            string _LimitClause = string.Empty;
            // SQL Server takes TOP before the column list and MySQL takes LIMIT at the end; any
            // other provider gets neither and returns every computer.
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    _SelectTopItemCount = string.Format(@"TOP {0} ", _TopItemCount);
                    break;
                case "MySql.Data.MySqlClient":
                    _LimitClause = string.Format(@"LIMIT {0} ", _TopItemCount);
                    break;
                default:
                    break;
            }

            // Counts 'USB ADD' events per computer across system_change and system_change_history
            // within the date parameters, compared as text, then sorts by count descending before
            // TOP or LIMIT cut the list.
            string mSql = string.Format(@"
  SELECT {4}Table1.computername, SUM(cnt) AS cnt
    FROM (
              SELECT computer_name AS computername, 1 AS cnt
                FROM system_change 
               WHERE audit_date BETWEEN @date_from AND @date_to
                     AND change_type = 'USB ADD'
                     {0}
           UNION ALL
              SELECT computer_name AS computername, 1 AS cnt
                FROM system_change_history
               WHERE audit_date BETWEEN @date_from AND @date_to
                     AND change_type = 'USB ADD'
                     {1}
         ) AS Table1
GROUP BY computername 
ORDER BY cnt DESC 
{5}", filterByOrganizationClause1, filterByOrganizationClause1.Replace("system_change.", "system_change_history."), sDate_from, sDate_to, _SelectTopItemCount, _LimitClause);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            // A null date is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@date_from", 255, sDate_from ?? string.Empty));
            dc.Parameters.Add(da.CreateParameter("@date_to", 255, sDate_to ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_USBUsageStatistics(string computername, string userkey, Languages mLng)
        {
            // 使用月份統一方法
            string sDate_from = DateTime.Now.AddDays(-DateTime.Now.Day + 1).ToString("yyyyMMdd");
            string sDate_to = DateTime.Now.AddMonths(1).AddDays(-DateTime.Now.AddMonths(1).Day).ToString("yyyyMMdd");

            // 依條件判斷是否需使用系統參數預設值
            BelbeTraSystem.System.Config oConfig = new BelbeTraSystem.System.Config();
            // Reads the "count||from,to" setting from configuration itself and uses only its date
            // part; the count part plays no role in this list.
            string sParameter_Value = oConfig.getApplicationConfigSection("USBUsageOfDashboard");
            if (!string.IsNullOrEmpty(sParameter_Value) && sParameter_Value.Contains("||"))
            {
                string[] arrSetting = sParameter_Value.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                // The same RemoveEmptyEntries rule as GetccUSBUsageStatistics applies, so "5||"
                // keeps the default month.
                if (arrSetting.Length == 2 && !string.IsNullOrEmpty(arrSetting[1]))
                {
                    string[] arrDate = arrSetting[1].Split(new char[] { ',' });
                    if (arrDate.Length == 2)
                    {
                        sDate_from = !string.IsNullOrEmpty(arrDate[0])
                                        ? arrDate[0]
                                        : sDate_from;
                        sDate_to = !string.IsNullOrEmpty(arrDate[1])
                                        ? arrDate[1]
                                        : sDate_to;
                    }
                }
            }

            // 使用電腦清單的過濾功能
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "system_change", "org_key");


            // Label shown in place of the stored 'USB ADD' change type.
            string _USBADD = mLng.getString("SYSTEM_CHANGE_CHANGETYPE_USBADD");

            // Lists one computer's USB insertions from both tables within the dates, filtered by
            // @computername after the union and sorted newest first by audit_date, then
            // audit_time, both compared as text.
            string mSql = string.Format(@"
  SELECT * 
    FROM (
                  SELECT computer_name AS computername, loginid, custodian, custodian_org, 
                         CASE WHEN change_type = 'USB ADD' THEN N'{4}' END AS change_type, 
                         old_resource, new_resource, devicename, usbid AS DEVICESERIAL, audit_date, audit_time
                    FROM system_change
                   WHERE audit_date BETWEEN @date_from AND @date_to
                         AND change_type = 'USB ADD'
                         {0}
               UNION ALL
                  SELECT computer_name AS computername, loginid, custodian, custodian_org, 
                         CASE WHEN change_type = 'USB ADD' THEN N'{4}' END AS change_type, 
                         old_resource, new_resource, devicename, usbid AS DEVICESERIAL, audit_date, audit_time
                    FROM system_change_history
                   WHERE audit_date BETWEEN @date_from AND @date_to
                         AND change_type = 'USB ADD'
                         {1}
         ) Table1
   WHERE computername = @computername
ORDER BY audit_date DESC, audit_time DESC ", filterByOrganizationClause1, filterByOrganizationClause1.Replace("system_change.", "system_change_history."), sDate_from, sDate_to, _USBADD);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.Add(da.CreateParameter("@date_from", 255, sDate_from ?? string.Empty));
            dc.Parameters.Add(da.CreateParameter("@date_to", 255, sDate_to ?? string.Empty));
            // A null computer name is sent as an empty string.
            dc.Parameters.Add(da.CreateParameter("@computername", 255, computername ?? string.Empty));
            return conn.ExecuteDataTable(dc);
        }
        #endregion

        #region -- 電源管理 --
        #region -- 電腦關機 --
        public DataTable GetccPowerStatusShutdown(string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mSql = string.Empty;

            // Six labels from DAYDIFF0 to DAYDIFF5, the last one for machines with no usable
            // shutdown time.
            string _diff0 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF0", "今天");
            string _diff1 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF1", "三天內");
            string _diff2 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF2", "一週內");
            string _diff3 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF3", "一個月內");
            string _diff4 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF4", "超過一個月");
            string _diff5 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF5", "無資料");

            string sDateListen = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            // Takes the first 14 characters of shutdownorreboottime and counts days up to today's
            // midnight: 0 today, 1 to 3, 4 to 7, 8 to 30, above 30. Example: a shutdown two days
            // ago gives 2, the three-day bucket. A NULL diff, such as from a NULL
            // shutdownorreboottime, and a negative diff both fall to the ELSE no-data label.
            mSql = string.Format(@"
  SELECT diff, SUM(cnt) AS cnt
    FROM (
           SELECT CASE WHEN diff = 0 THEN N'{3}'
                       WHEN diff >= 1 AND diff <= 3 THEN N'{4}'
                       WHEN diff >= 4 AND diff <= 7 THEN N'{5}'
                       WHEN diff >= 8 AND diff <= 30 THEN N'{6}'
                       WHEN diff > 30 THEN N'{7}' 
                       ELSE N'{8}' END AS diff,
                  cnt
             FROM (
                    SELECT audit_date, DATEDIFF(Day, {0}, {1}) AS diff, 1 AS cnt
                      FROM belbetra
                     WHERE 1 = 1 
                           -- AND status IN ('1', '6', '7', '8')
                           AND ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') = 'N'
                           {2}
                  ) AS Table1
         ) AS Table2
GROUP BY diff
ORDER BY diff; ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"), filterByOrganizationClause1, _diff0, _diff1, _diff2, _diff3, _diff4, _diff5);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_PowerStatusShutdown(string diff_type, string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false);

            string mSql = string.Empty;

            string sDateListen = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            string diff_type_where = string.Empty;
            // Maps each label, including Japanese spellings, to the same day range as the count
            // query; the no-data label selects rows whose DATEDIFF is NULL.
            switch (diff_type)
            {
                case "今天":
                case "Today":
                case "今":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) = 0 ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "三天內":
                case "Last 3 days":
                case "三天間以内":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 1 AND 3 ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "一週內":
                case "一周内":
                case "Last 7 days":
                case "一週間以内":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 4 AND 7 ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "一個月內":
                case "一个月内":
                case "Last 30 days":
                case "一ヶ月以内":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 8 AND 30 ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "超過一個月":
                case "超过一个月":
                case "More than 30 days":
                case "一ヶ月以内オーバー":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) > 30 ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "無資料":
                case "无资料":
                case "Empty data":
                case "情報なし":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) IS NULL ", string.Format(sDateListen, "SUBSTRING(shutdownorreboottime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
            }


            // Lists non-deleted machines with recorddisable 'N' or NULL inside the chosen range,
            // splitting audit_date and shutdownorreboottime into their first 8 characters and next
            // 6.
            mSql = string.Format(@"
   SELECT serial, computername, userid as belbetrauserid, ip, os,
          vorg.fullname, vud.disaplay_name, location, 
          SUBSTRING(audit_date, 1, 8) AS audit_date, SUBSTRING(audit_date, 9, 6) AS audit_time,
          SUBSTRING(shutdownorreboottime, 1, 8) AS shutdown_date, SUBSTRING(shutdownorreboottime, 9, 6) AS shutdown_time
     FROM belbetra 
LEFT JOIN vorg ON belbetra.organization_key = vorg.org_key
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
    WHERE 1 = 1 
          -- AND status IN ('1', '6', '7', '8')
          AND ISNULL(belbetra.isdelete, 0) = 0 AND ISNULL(belbetra.recorddisable, 'N') = 'N'
          AND {1}
          {0} ", filterByOrganizationClause1, diff_type_where);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }
        #endregion

        #region -- 開機日期統計 --
        public DataTable GetccPowerStatusLogin(string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            // The organisation filter goes on the org_key kept in power_status_log itself, not on
            // belbetra.
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "power_status_log", "org_key");

            string mSql = string.Empty;

            // Same label keys as the agent install statistics, skipping the three-day DAYDIFF1.
            string _diff0 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF0", "今天");
            string _diff1 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF2", "一週內");
            string _diff2 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF3", "一個月內");
            string _diff3 = mLng.getString("FMMAIN_DASHBOARD_DASHBOARDCENTER_CCAGENTINSTALLDATESTATISTICS_DAYDIFF4", "超過一個月");

            string sDateListen = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            // Counts power_status_log entries with status '3' and a non-empty status_datetime,
            // bucketed by days before today as in the install statistics. Each log entry counts
            // once, so a machine with several such entries counts several times.
            mSql = string.Format(@"
  SELECT diff, SUM(cnt) AS cnt
    FROM (
           SELECT CASE WHEN diff = 0 THEN N'{3}'
                       WHEN diff >= 1 AND diff <= 7 THEN N'{4}'
                       WHEN diff >= 8 AND diff <= 30 THEN N'{5}'
                       WHEN diff > 30 THEN N'{6}' 
                       END AS diff,
                  cnt
             FROM (
                    SELECT status_datetime, DATEDIFF(Day, {0}, {1}) AS diff, 1 AS cnt
                      FROM power_status_log
                     WHERE status = '3'
                           AND ISNULL(status_datetime, '') != ''
                           {2}
                  ) AS Table1
         ) AS Table2
GROUP BY diff
ORDER BY diff; ", string.Format(sDateListen, "SUBSTRING(status_datetime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"), filterByOrganizationClause1, _diff0, _diff1, _diff2, _diff3);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        public DataTable GetData_PowerStatusLogin(string diff_type, string userkey, Languages mLng)
        {
            String filterByOrganizationClause1;
            filterByOrganizationClause1 = filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "power_status_log", "org_key");

            string mSql = string.Empty;

            string sDateListen = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sDateListen = @"CONVERT(datetime, STUFF(STUFF(STUFF({0}, 13, 0, ':'), 11, 0, ':'), 9, 0,' '))";
                    break;
                case "MySql.Data.MySqlClient":
                    sDateListen = @"STR_TO_DATE({0}, '%Y%m%d%H%i%s')";
                    break;
            }

            string diff_type_where = string.Empty;
            // Maps the clicked label to the same day range as the count query; an unmatched label
            // leaves diff_type_where empty.
            switch (diff_type)
            {
                case "今天":
                case "Today":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) = 0 ", string.Format(sDateListen, "SUBSTRING(status_datetime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "一週內":
                case "一周内":
                case "Last 7 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 1 AND 7 ", string.Format(sDateListen, "SUBSTRING(status_datetime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "一個月內":
                case "一个月内":
                case "Last 30 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) BETWEEN 8 AND 30 ", string.Format(sDateListen, "SUBSTRING(status_datetime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
                case "超過一個月":
                case "超过一个月":
                case "More than 30 days":
                    diff_type_where = string.Format(@"DATEDIFF(Day, {0}, {1}) > 30 ", string.Format(sDateListen, "SUBSTRING(status_datetime, 1, 14)"), string.Format(sDateListen, DateTime.Now.ToString("yyyyMMdd") + "000000"));
                    break;
            }


            // Lists the same log entries in the chosen range; os and location come from a LEFT
            // JOIN to belbetra on belbetra_serial, so an entry whose machine row is missing shows
            // NULL for both.
            mSql = string.Format(@"
   SELECT power_status_log.serial, computer_name as computername, loginid as belbetrauserid, ip, smit.os as os, 
          custodian_org, custodian, smit.location as location, SUBSTRING(status_datetime, 1, 14) as statusdatetime
     FROM power_status_log 
LEFT JOIN (select serial, os, location from belbetra) smit ON power_status_log.belbetra_serial = smit.serial
    WHERE status = '3'
          AND ISNULL(status_datetime, '') != ''
          AND {1}
          {0} ", filterByOrganizationClause1, diff_type_where);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }
        #endregion
        #endregion

        #region -- 電腦英特爾 vPro 技術 --
        public DataTable GetccIntelvProMachine(string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = string.Empty;
            string mSql = string.Empty;

            string _vPro = mLng.getString("DASHBOARDCENTER_DATATEMPLATE_ISVPRO", "vPro電腦");
            string _NonvPro = mLng.getString("DASHBOARDCENTER_DATATEMPLATE_NONVPRO", "非vPro電腦");

            // 使用電腦清單的過濾功能
            filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "s");

            // A machine with no intel_vpro_config row counts as 'N'. Only machines that are not
            // deleted and have recorddisable exactly 'N' are counted, grouped into the two labels.
            mSql = string.Format(@"
  SELECT CASE WHEN is_vpro = 'Y' THEN N'{1}' ELSE N'{2}' END AS is_vpro, SUM(cnt) AS cnt
    FROM (
             SELECT s.serial, s.computername, ISNULL(ivc.is_vpro, 'N') AS is_vpro, 1 AS cnt
               FROM belbetra s
          LEFT JOIN intel_vpro_config ivc ON s.serial = ivc.belbetra_serial    
              WHERE ISNULL(s.isdelete, 0) = 0 AND s.recorddisable = 'N'
              {0}
         ) AS Table1
GROUP BY is_vpro
ORDER BY is_vpro  ", filterByOrganizationClause1, _vPro, _NonvPro);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }

        /// <summary>
        /// 主機器列表
        /// </summary>
        /// <param name="is_vpro"></param>
        /// <param name="userkey"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public DataTable GetData_IntelvProMachine(string is_vpro, string userkey, Languages mLng)
        {
            // Built for the table name belbetra used in the list query.
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            string _Vpro_Y = mLng.getString("SYSTEM_BTNLEND_LEND_YES", "是");
            string _Vpro_N = mLng.getString("SYSTEM_BTNLEND_LEND_NO", "否");

            string _Y_N = string.Empty;
            // Maps the clicked label to Y or N in Traditional Chinese, Simplified Chinese or
            // English. An unmatched label leaves '', which lists only machines whose stored
            // is_vpro is the empty string.
            switch (is_vpro)
            {
                case "vPro電腦":
                case "vPro电脑":
                case "vPro":
                    _Y_N = "Y";
                    break;
                case "非vPro電腦":
                case "非vPro电脑":
                case "Non-vPro":
                    _Y_N = "N";
                    break;
            }

            // Lists machines whose is_vpro, NULL treated as 'N', equals the chosen code, and shows
            // it again as the yes/no label.
            string mSql = string.Format(@"
   SELECT CASE WHEN ISNULL(ivc.is_vpro, 'N') = 'Y' THEN N'{2}' ELSE N'{3}' END AS is_vpro, 
          belbetra.serial, computer_guid, computername, vorg.fullname, vud.disaplay_name, 
          userid as belbetrauserid, ip, os, CASE WHEN ISNULL(location, '') = '' THEN '' ELSE location END AS location
     FROM belbetra 
LEFT JOIN vuserorg vuo ON belbetra.userkey = vuo.users_key
LEFT JOIN vorg ON vorg.org_key = belbetra.organization_key
LEFT JOIN vusers_data vud ON belbetra.userkey = vud.users_key
LEFT JOIN intel_vpro_config ivc ON belbetra.serial = ivc.belbetra_serial
    WHERE ISNULL(belbetra.isdelete, 0) = 0 AND belbetra.recorddisable = 'N' AND 
          ISNULL(ivc.is_vpro, 'N') = '{1}' 
          {0} ", filterByOrganizationClause1, _Y_N, _Vpro_Y, _Vpro_N);

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            return conn.ExecuteDataTable(dc);
        }
        #endregion

        #region -- 系統告警 --

        public DataTable GetData_AlertList(string Key, string userkey, Languages mLng)
        {
            string filterByOrganizationClause1 = SecurityBase.getBindOrganizationSQLCondition1(userkey, false, "belbetra");

            // Reads every itmonitor_log row whose audit_type equals @Key, splitting audit_datetime
            // into its first 8 characters and next 6, sorted by hostname.
            string mSql = @"
  SELECT serial, hostname, -- audit_type,
         SUBSTRING(audit_datetime, 1, 8) AS audit_date, SUBSTRING(audit_datetime, 9, 6) AS audit_time, 
         audit_data
    FROM itmonitor_log
   WHERE audit_type = @Key
ORDER BY hostname; ";

            DbCommand dc = conn.GetSqlStringCommond(mSql);
            dc.Parameters.Add(da.CreateParameter("@Key", 255, Key ?? string.Empty));
            DataTable mDT = conn.ExecuteDataTable(dc);

            string value = string.Empty;
            // Post-processing by key: "0" and "1" split audit_data into three added text columns,
            // "2" renames audit_data, and any other key returns the rows as read.
            switch (Key)
            {
                case "0":
                    mDT.Columns.Add("audit_data_folderdesc");
                    mDT.Columns.Add("audit_data_queuecnt");
                    mDT.Columns.Add("audit_data_alertcnt");
                    foreach (DataRow row in mDT.Rows)
                    {
                        //文件目錄,待處理檔數,錯誤檔數
                        string[] arrLine = row["audit_data"].ToString().Split(new char[] { ',' }, StringSplitOptions.None);
                        if (arrLine.Length == 3)
                        {
                            // Each row's three added columns are written between BeginEdit and
                            // EndEdit as one edit.
                            row.BeginEdit();
                            row["audit_data_folderdesc"] = arrLine[0];
                            row["audit_data_queuecnt"] = arrLine[1];
                            row["audit_data_alertcnt"] = arrLine[2];
                            row.EndEdit();
                        }
                    }
                    break;
                case "1":
                    mDT.Columns.Add("audit_data_displayname");
                    mDT.Columns.Add("audit_data_servicename");
                    mDT.Columns.Add("audit_data_status");
                    foreach (DataRow row in mDT.Rows)
                    {
                        //服務,名稱,狀態
                        string[] arrLine = row["audit_data"].ToString().Split(new char[] { ',' }, StringSplitOptions.None);
                        if (arrLine.Length == 3)
                        {
                            row.BeginEdit();
                            row["audit_data_displayname"] = arrLine[0];
                            row["audit_data_servicename"] = arrLine[1];
                            row["audit_data_status"] = arrLine[2];
                            row.EndEdit();
                        }
                    }
                    break;
                case "2":
                    // Only the column name changes; the values stay as read.
                    mDT.Columns["audit_data"].ColumnName = "audit_data_port";
                    break;
            }

            return mDT;
        }

        #endregion
    }
}
