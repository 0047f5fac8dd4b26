/*
 * Builds SQL condition fragments that limit a query to the organizations a user's security groups
 * are linked to, or to the programs that may be shown, and uses the program fragment to list
 * program names. org_auth and the DBAdapter overload of getBindOrganizationSQLCondition1 each read
 * the user's group-to-organization links and return text the caller appends to its own query. The
 * other getBindOrganizationSQLCondition1 overload builds a DBAdapter from ConnectionManager
 * settings and delegates to the DBAdapter overload. getPrograms calls
 * getSrcurity_ProgramSQLCondition, which in turn appends getRemoveUnusedSecurityProgramSQL, so the
 * program filter is assembled in that order. Fragments start with " WHERE", " AND" or " And", or
 * are empty, and so must follow a FROM clause or an existing condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BelbeTra.BLL;
using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Config = BelbeTraSystem.System.Config;
using Convert = BelbeTraLibrary.Commons.Convert;

namespace BelbeTra.BLL
{
    /// <summary>
    /// 基礎業務邏輯，只能包進業務性功能，不得包入資料表維護相關功能
    /// </summary>
    public partial class SecurityBase : BaseService
    {
        /// <summary>
        /// 依目前登入使用者取得該使用者的機構鍵值資料集
        /// </summary>
        /// <param name="mUserKey">登入使用者的鍵值</param>
        /// <param name="mStartWithWhereAnd">語法前置字段是否為WHERE</param>
        /// <param name="mPrefixOrg">prefix_org</param>
        /// <param name="mOrgColumnName">org_column_name</param>
        /// <returns>string</returns>
        public static String org_auth(String mUserKey, Boolean mStartWithWhereAnd, String mPrefixOrg, String mOrgColumnName)
        {
            // The leading keyword lets the fragment either open a WHERE clause or extend one; the
            // method always returns "<keyword> (<condition>)".
            string whereStr = mStartWithWhereAnd ? " WHERE" : " AND";
            string authStr = String.Empty;
            // A null, empty or "null" prefix (any letter case) leaves the column unqualified;
            // otherwise a dot is added, so prefix "o" with column "org_key" gives "o.org_key".
            mPrefixOrg = (String.IsNullOrEmpty(mPrefixOrg) ||
                          "null".Equals(mPrefixOrg.ToLower())
                              ? String.Empty
                              : mPrefixOrg + ".");
            mOrgColumnName = (String.IsNullOrEmpty(mOrgColumnName) ? String.Empty : mOrgColumnName);

            // With no user key the condition is "1=0", so the caller's query returns no rows.
            if (string.IsNullOrEmpty(mUserKey))
            {
                authStr = "1=0";
            }
            else if ("administrator_user_key".Equals(mUserKey.ToLower()))
            {
                // The key "administrator_user_key", compared in lower case, gets "1=1", which
                // applies no organization filter.
                authStr = "1=1";
            }
            else
            {
                // Reads every organization key linked to any group the user is a member of.
                // string.Format gets no arguments, so the text is used as written.
                string sql = string.Format(@"
SELECT sgo.organization_key
FROM security_group_member AS sgm
INNER JOIN security_group_organization AS sgo ON sgo.security_group_key = sgm.security_group_key
WHERE users_key = @users_key
", new object[] { });

                // orgLst holds each distinct key once, in the order the rows are read.
                List<string> orgLst = new List<string>();
                ConnectionManager conn = new ConnectionManager();
                System.Data.Common.DbCommand dbCmd = conn.GetSqlStringCommond(sql);
                conn.AddInParameter(dbCmd, "@users_key", DbType.String, mUserKey);
                System.Data.Common.DbDataReader dbDataReader = null;
                // If reading fails part way, orgLst keeps the rows read so far, and an empty list
                // leads to the "1=0" branch below.
                try
                {
                    dbDataReader = conn.ExecuteReader(dbCmd);
                    while (dbDataReader.Read())
                    {
                        string tmpOrg = BelbeTraLibrary.Commons.Convert.ConvertObjToString(dbDataReader.GetValue(0));
                        // Duplicate keys from several groups are dropped here, so the IN list
                        // names each organization once.
                        if (!orgLst.Contains(tmpOrg))
                        {
                            orgLst.Add(tmpOrg);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The reader is closed if still open and then disposed, whether or not the
                    // loop above finished.
                    if (dbDataReader != null)
                    {
                        if (!dbDataReader.IsClosed)
                        {
                            dbDataReader.Close();
                        }
                        dbDataReader.Dispose();
                    }
                }

                if (orgLst.Count > 0)
                {
                    // Keys are quoted and joined, so keys A and B with "o." and "org_key" give
                    // "o.org_key IN ('A', 'B')".
                    authStr = string.Format("{0}{1} IN ('{2}')", mPrefixOrg, mOrgColumnName,
                                            String.Join("', '", orgLst));
                    // When one linked key reads as an empty string, rows whose column is null,
                    // empty or 'unassigned' are also allowed.
                    if (orgLst.Contains(String.Empty))
                    {
                        authStr += string.Format(" OR {0}{1} IS NULL OR {0}{1} = '' OR {0}{1} = 'unassigned'", mPrefixOrg,
                                                 mOrgColumnName);
                    }
                }
                else
                {
                    // No linked organizations gives a condition that matches nothing.
                    authStr = " 1=0";
                }

            }

            // Wraps the condition in parentheses, e.g. " WHERE (o.org_key IN ('A'))", so any OR
            // terms stay inside the caller's filter.
            whereStr = String.Format("{0} ({1})", whereStr, authStr);

            return whereStr;
        }

        /// <summary>
        /// 依目前登入使用者取得該使用者的機構鍵值資料集
        /// </summary>
        /// <param name="mUserKey">登入使用者的鍵值</param>
        /// <param name="mStartWithWhereAnd">語法前置字段是否為WHERE</param>
        /// <param name="mPrefixOrg">prefix_org</param>
        /// <param name="mOrgColumnName">org_column_name</param>
        /// <param name="sgo">security_group_organizationService</param>
        /// <returns>string</returns>
        public static String getBindOrganizationSQLCondition1(String mUserKey, Boolean mStartWithWhereAnd,
            String mPrefixOrg, String mOrgColumnName, security_group_organizationService sgo = null)
        {
            // The adapter is built from ConnectionManager's provider name and connection string.
            // This makes the provider-specific SQL in the other overload follow the configured
            // database. Passing a DBAdapter selects that overload.
            DBAdapter dba = new DBAdapter(ConnectionManager.ProviderNameString, ConnectionManager.ConnectionString);
            return getBindOrganizationSQLCondition1(mUserKey, mStartWithWhereAnd, mPrefixOrg, mOrgColumnName, dba);
        }

        /// <summary>
        /// 依目前登入使用者取得該使用者的機構鍵值資料集
        /// </summary>
        /// <param name="strUsersKey">登入使用者的鍵值</param>
        /// <param name="useWhere">語法前置字段是否為WHERE</param>
        /// <param name="orgKeyTableName">org_key表名稱</param>
        /// <param name="org_key_ColumnName">org_key欄位名稱</param>
        /// <param name="dba">BelbeTraSystem.Data.DBAdapter</param>
        /// <returns>string</returns>
        public static String getBindOrganizationSQLCondition1(String strUsersKey, Boolean useWhere, String orgKeyTableName, String org_key_ColumnName, DBAdapter dba)
        {
            // SQLCondition starts empty. The early returns hand back this empty string, which adds
            // no filter to the caller's query.
            String SQLCondition = "";
            String org_key_columnName = "";
            String oring_sql_1 = "";

            // This data access object is used only at the end, to pass the finished fragment
            // through ConverToMySQL.
            DataAccessLayer conn = SQL.getDAL();

            // Unlike org_auth, the administrator key gets an empty string here rather than a "1=1"
            // clause.
            if (strUsersKey != null && strUsersKey.ToLower() == "administrator_user_key")//Administrator沒有限制
            {
                return SQLCondition;
            }

            if (dba == null)
            {
                return SQLCondition;
            }

            // A null key becomes empty. Single quotes are doubled because the key is placed inside
            // quoted SQL literals below.
            strUsersKey = (strUsersKey ?? string.Empty).Replace("'", "''");

            string sql = string.Empty;
            // The provider name picks how one row is fetched: TOP 1, ROWNUM <= 1 or limit 1. Only
            // groups whose isdelete is 0 count. An unlisted provider leaves sql empty.
            switch (dba.ProviderName)
            {
                case "System.Data.SqlClient":
                    sql = "SELECT TOP 1 organization_key FROM security_group_organization WHERE (security_group_key IN  (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON  a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) AND (a.users_key = '" + strUsersKey + "')))";
                    break;
                case "System.Data.OracleClient":
                    sql = "SELECT organization_key FROM security_group_organization WHERE (security_group_key IN  (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON  a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) AND (a.users_key = '" + strUsersKey + "'))) AND ROWNUM <= 1";
                    break;
                case "MySql.Data.MySqlClient":
                    sql = string.Format(@"SELECT organization_key FROM security_group_organization
WHERE (security_group_key IN (SELECT a.security_group_key FROM security_group_member a INNER JOIN 
security_groups b ON a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) 
AND (a.users_key = '{0}'))) limit 1", strUsersKey);
                    break;
            }

            var objDBScalar = dba.ExecuteScalar(sql);
            // A null scalar is taken to mean the user's active groups have no organization links.
            if (objDBScalar == null)
            {
                // A non-empty key gets a block-all "(1=0)" clause. An empty or originally null key
                // returns "" here, which applies no filter.
                if (strUsersKey != null && strUsersKey != string.Empty)
                {
                    if (useWhere)
                    {
                        SQLCondition += " WHERE (1=0) ";
                    }
                    else
                    {
                        SQLCondition += " AND (1=0) ";
                    }
                }
                return SQLCondition;
            }

            // This second probe asks whether any of the user's active groups is linked with a null
            // or empty organization_key.
            string sql_null = string.Empty;
            switch (dba.ProviderName)
            {
                case "System.Data.SqlClient":
                    sql_null = "SELECT TOP 1 security_group_key, organization_key FROM security_group_organization WHERE (security_group_key IN  (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON  a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) AND  (a.users_key = '" + strUsersKey + "'))) AND (organization_key is null or organization_key ='')";
                    break;
                case "System.Data.OracleClient":
                    sql_null = "SELECT security_group_key, organization_key FROM security_group_organization WHERE (security_group_key IN  (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON  a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) AND  (a.users_key = '" + strUsersKey + "'))) AND (organization_key is null or organization_key ='') AND ROWNUM <= 1";
                    break;
                case "MySql.Data.MySqlClient":
                    sql_null = "SELECT security_group_key, organization_key FROM security_group_organization WHERE (security_group_key IN  (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON  a.security_group_key = b.security_group_key WHERE (b.isdelete = 0) AND  (a.users_key = '" + strUsersKey + "'))) AND (organization_key is null or organization_key ='') limit 1";
                    break;
            }

            Boolean isContainsNullOrg = false;
            // A non-empty string from the probe sets isContainsNullOrg, which widens the condition
            // below.
            if (dba.ExecuteScalar_String(sql_null) != "")
            {
                isContainsNullOrg = true;
            }

            if (useWhere)
            {
                SQLCondition += " WHERE ( ";
            }
            else
            {
                SQLCondition += " AND ( ";
            }

            // The column defaults to "org_key" when none is given.
            if (String.IsNullOrEmpty(org_key_ColumnName))
            {
                org_key_columnName = "org_key";
            }
            else
            {
                org_key_columnName = org_key_ColumnName;
            }

            String organization_key_Str = String.Empty;

            // An empty table name qualifies the column with "organization_group". A table name of
            // "null" (after trimming) leaves the column bare. Any other name is used as the
            // qualifier. organization_key_Str repeats the same expression for the OR terms.
            if (String.IsNullOrEmpty(orgKeyTableName))
            {
                SQLCondition = SQLCondition + " organization_group." + org_key_columnName + " ";
                organization_key_Str = " organization_group." + org_key_columnName + " ";
            }
            else if (orgKeyTableName.Trim() == "null")
            {
                SQLCondition = SQLCondition + org_key_columnName + " ";
                organization_key_Str = " " + org_key_columnName;
            }
            else
            {
                SQLCondition = SQLCondition + " " + orgKeyTableName + "." + org_key_columnName + " ";
                organization_key_Str = " " + orgKeyTableName + "." + org_key_columnName + " ";
            }

            if (isContainsNullOrg)
            {
                // Groups with an empty organization link also let rows whose column is null, empty
                // or 'unassigned' through.
                oring_sql_1 = " OR " + organization_key_Str + " IS NULL OR " +
                              organization_key_Str + " =''" +
                              " OR " + organization_key_Str + " ='unassigned'";
            }
            else
            {
                oring_sql_1 = "";
            }

            // In that same case, rows whose organization is not among the non-deleted
            // organization_group keys are included too.
            string sql_not_in_org = isContainsNullOrg ? string.Format(@" OR {0} NOT IN (SELECT org_key FROM organization_group WHERE (isdelete IS NULL OR isdelete = 0))", organization_key_Str) : string.Empty;
            // The main test is an IN subquery over the user's active groups rather than a fetched
            // list. For example, useWhere true, table "a" and no empty links give " WHERE (
            // a.org_key  IN (SELECT DISTINCT organization_key ...)   ) ".
            SQLCondition = SQLCondition + @" IN (SELECT DISTINCT organization_key FROM security_group_organization WHERE security_group_key IN " +
                           @" (SELECT a.security_group_key " +
                           @" FROM security_group_member a INNER JOIN security_groups b ON a.security_group_key = b.security_group_key " +
                           @" WHERE b.isdelete = 0 and a.users_key='" + strUsersKey + "') ) " + oring_sql_1 + " " + sql_not_in_org + " ) ";

            // The conversion runs on the whole fragment after every part is appended; text added
            // after this line would not pass through it.
            SQLCondition = conn.ConverToMySQL(SQLCondition, true);

            return SQLCondition;
        }

        /// <summary>
        /// 串接 SQL的 procedure_code 顯示控管的 SQL
        /// </summary>
        /// <param name="mStartWithWhereAnd">SQL前置字段為 WHERE</param>
        /// <param name="KeyTableName">前置表名</param>
        /// <param name="use_order_by_security_program_key">使用 security_program_key 排序</param>
        /// <returns>string</returns>
        public string getSrcurity_ProgramSQLCondition(bool mStartWithWhereAnd, string KeyTableName, bool use_order_by_security_program_key)
        {
            string SQLCondition = string.Empty;
            string tbl = "";
            string narcissism = "";
            string base_sql = "";

            var use_narc = false;
            // use_narc is true only when exactly one deny_setting row has deny_rule_type 1; zero
            // or two or more rows leave it false.
            DbCommand cmd = this.conn.GetSqlStringCommond(@"SELECT COUNT(*) AS cnt FROM deny_setting WHERE deny_rule_type = 1");
            if (Convert.ConvertObjTolong(this.conn.ExecuteScalar(cmd), 0) == 1)
            {
                use_narc = true;
            }

            // The flag picks which of two fixed key sets is added to the NOT IN list. The leading
            // comma lets the set follow '1990' directly.
            if (!use_narc)
            {
                narcissism = ",'912','913', '914', '915', '916', '917', '919' ";
            }
            else
            {
                narcissism = ",'900','901', '902', '903', '904', '905','906','907','908','909','911', '918', '920','921', '922', '923' ";
            }

            string iThinClient = string.Empty;
            // When btnThinClientVisibility is "N", '401' is also excluded. Its trailing comma is
            // there because it goes before '308' in the list.
            if (new Config().getApplicationConfigSection("btnThinClientVisibility") == "N")
            {
                iThinClient = "'401',";
            }

            if (!String.IsNullOrEmpty(KeyTableName))
            {
                tbl = KeyTableName + ".";
            }

            // security_program_key is cast to an integer per provider so the range tests compare
            // numbers, not text. An unlisted provider leaves base_sql empty.
            switch (ProviderType)
            {
                case DBProvider.MSSQL:
                    base_sql = string.Format(" CONVERT(int, {0}security_program_key) ", tbl);
                    break;
                case DBProvider.Oracle:
                    base_sql = string.Format(" to_number({0}security_program_key) ", tbl);
                    break;
                case DBProvider.MySql:
                    base_sql = string.Format(" CAST({0}security_program_key AS SIGNED) ", tbl);
                    break;
            }


            if (mStartWithWhereAnd)
            {
                SQLCondition += " WHERE ";
            }
            else
            {
                SQLCondition += " AND ";
            }

            // Keeps keys numerically below 1400 or at least 1800, outside the quoted list, and not
            // equal to 1200, 120, 119 or 1007. For example, '1500' fails the range test, while
            // '1850' passes unless it is listed.
            SQLCondition += string.Format(" ({0} < 1400 OR {0}>=1800)" +
                                          " AND {1}security_program_key NOT IN ( {2} '308','104','1007','1005','1990'{3})" +
                                          " AND ({0} <> 1200) AND ({0} <> 120) AND ({0} <> 119) AND ({0} <> 1007)",
                                          base_sql, tbl, iThinClient, narcissism);

            // The appended program_name test does not use the KeyTableName prefix.
            SQLCondition += getRemoveUnusedSecurityProgramSQL();

            // ORDER BY on "sequenc" goes last, so a fragment built with this flag cannot be
            // extended with further conditions.
            if (use_order_by_security_program_key)
            {
                SQLCondition += string.Format(" ORDER BY {0}sequenc", tbl);
            }

            return SQLCondition;
        }

        /// <summary>
        /// 依目前功能存取控管的權限取得可顯示前端的功能選項
        /// </summary>
        /// <param name="errMsg">錯誤訊息</param>
        /// <returns>功能名稱資料集</returns>
        public DataTable getPrograms(out string errMsg)
        {
            // This call sits outside the try, so an error while building the condition is thrown
            // to the caller rather than reported through errMsg.
            string SQLCondition = getSrcurity_ProgramSQLCondition(true, "", true);

            DataTable dt = new DataTable();
            try
            {
                string sql = string.Empty;
                errMsg = string.Empty;
                // All three providers use the same text. Any other provider leaves sql empty.
                switch (ProviderType)
                {
                    case DBProvider.MSSQL:
                        sql = "SELECT program_name FROM security_program " + SQLCondition;
                        break;
                    case DBProvider.Oracle:
                        sql = "SELECT program_name FROM security_program " + SQLCondition;
                        break;
                    case DBProvider.MySql:
                        sql = "SELECT program_name FROM security_program " + SQLCondition;
                        break;
                }

                DbCommand dbCmd = conn.GetSqlStringCommond(sql);
                dt = conn.ExecuteDataTable(dbCmd);
            }
            catch (Exception exp)
            {
                // On failure the caller gets the message and the empty DataTable created above; on
                // success errMsg is empty.
                errMsg = exp.Message;
            }
            return dt;
        }

        /// <summary>
        /// 取得要從功能集中移除的 SQL
        /// </summary>
        /// <returns>移除功能 SQL</returns>
        public string getRemoveUnusedSecurityProgramSQL()
        {
            // The core list is always removed. The lists below are added according to
            // configuration, and a name may appear twice, e.g. WEBLOGIGNORE, which leaves the NOT
            // IN result unchanged.
            string[] core_rm_programs = { "USERMAPPING", "USERFIELDIMPORT", "DBUPGRAD", "SNMPPRODUCTIMPORT", "PERIPHERALIMPORT", "ASSETIMPORT", "PRODUCTSETTING", "HARDWAREASSIGNSETTING", "SOFTWAREASSIGNSETTING", "ASSETDISTRIBUTIONSEARCH", "INVENTORYSTATUS", "INVENTORYLIST", "VIEWORDER", "UNITSTOCK", "ASSIGN", "LOAN", "LOANBACK", "BACKTOSTOCK", "BACKTOFACTORY", "SCRAP", "NOTUSESTOCK", "INSURE", "TRANSFER", "DEPRECIATION", "FIX", "PRODUCTDESC", "CUSTOMCATEGORY", "ASSIGNORG", "ASSIGNCOMPUTER", "ASSIGNUSER", "FIXRETURN", "SOFTWAREIGNORELIST", "ENTPOLICYAPEXLIST", "DEFAULT_POLICY_SETTING", "PERIPHERAL", "INFOCENTER", "WEBLOGIGNORE", "DASHBOARDSETTING", "DASHBOARDVIEW", "THINCLIENTSETTING" };
            string[] policy_rm_programs = { "DENYSETTING", "POLICYSETTINGLIST", "POLICYAPPLY", "ENTPOLICYAPLIST", "ENTPOLICYIEDENYLIST", "ENTPOLICYFILELOGEXCEPT", "ENTPOLICYUSBDEVICELIST", "INVENTORY_TYPESETTING", "STOCKS", "ASSETCHECKLIST", "FILELOG", "WEBLOG", "APPUSAGE", "PATCHLOG", "WEBLOGIGNORE", "PRINTLOG", "SCREENCAPTURELOG", "IMLOG", "FILEENCRYPTPWDLOG", "VENDORSETTING" };
            string[] pdp_rm_programs = { "INVENTORY_TYPESETTING", "STOCKS", "ASSETCHECKLIST", "PATCHLOG", "EVENTSETTING" };

            List<string> tmpRmPrograms = new List<string>(core_rm_programs);
            Config conf = new Config();
            // "BelbeTraLight" set to "Y" removes the policy programs, and "PersonalDataProtected"
            // set to "Y" removes the pdp programs. The two checks are independent.
            if (conf.getApplicationConfigSection("BelbeTraLight") == "Y")
            {
                tmpRmPrograms.AddRange(policy_rm_programs);
            }
            if (conf.getApplicationConfigSection("PersonalDataProtected") == "Y")
            {
                tmpRmPrograms.AddRange(pdp_rm_programs);
            }
            // The two web upload backup programs are removed unless EnableWebUploadBackup under
            // AppSettings is "Y" in any letter case.
            if (!"Y".Equals(Utility.ReadConfig("AppSettings", "EnableWebUploadBackup").ToUpper()))
            {
                tmpRmPrograms.Add("WEBUPLOADBACKUPWHITELIST");
                tmpRmPrograms.Add("WEBUPLOADBACKUPLOG");
            }

            string inSql = string.Join("','", tmpRmPrograms.ToArray());
            // For example, a list A, B gives " And (program_name not in ('A','B')) ". It starts
            // with And, so it must follow an existing condition.
            return string.Format(" And (program_name not in ('{0}')) ", inSql);
        }
    }
}
