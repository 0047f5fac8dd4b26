/*
 * Builds per-provider SQL for software installation statistics, runs it through the shared
 * DBAdapter and hands back a fresh DataTable. SoftWareInstallList gives one row per distinct
 * software name, with its install count, first mapped virtual software name and mapping count.
 * SoftWareComputerInstallList lists each computer that has one named software installed. Both
 * methods add the caller's organization data-permission condition to the WHERE clause and pick the
 * SQL text by DB.ProviderName. A failed query is logged and not rethrown, so the caller gets back
 * whatever the table holds.
 */
using System;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraLibrary;
using System.Data;
using BelbeTra.DAL;

namespace BelbeTra.BLL.DAO
{
    /// <summary> 
    /// SoftwareStatisticsView 代理方法
    /// </summary> 
    public class SoftwareStatisticsView
    {
        /// <summary>
        /// _db
        /// </summary>
        DBAdapter DB;
        /// <summary>
        /// _tableView
        /// </summary>
        DataTable _tableView;

        /// <summary>
        /// SoftwareStatisticsView Table 屬性
        /// </summary>
        public DataTable tableView
        {
            // The query methods below fill and return their own new tables, not this one.
            get { return this._tableView; }
        }
       
        /// <summary>
        /// SoftwareStatisticsView 建構式 
        /// </summary> 
        public SoftwareStatisticsView(DBAdapter db) 
        {
            // Every query reads DB.ProviderName to choose its SQL dialect, then runs through
            // DB.GetDataTable.
            this.DB = db;
            this._tableView = new DataTable();
        }
        
        //計算軟件安裝數
        public virtual DataTable SoftWareInstallList(string userKey, security_group_organizationService sgo)
        {
            //增加數據權限條件--區域條件
            string sOrgKey = BelbeTra.BLL.SecurityBase.getBindOrganizationSQLCondition1(userKey, false, "null", "organization_key", sgo);//檢查權限欄位是NULL時，需要取出數據
            //执行 SQL 語句取出數據
            DataTable QueryTable = new DataTable();
            // Stays empty if the provider matches none of the cases below, and the empty text is
            // still passed to GetDataTable.
            string SQLCommandString = "";

            // The provider name picks the dialect: TOP 1 for SQL Server, rownum<=1 for Oracle and
            // LIMIT 0,1 for MySQL each keep one virtual_software_name per row.
            switch (DB.ProviderName)
            {
                case "System.Data.SqlClient":
                    // The inner query groups by the raw c.software value but outputs it with CR
                    // removed and LF turned into a space. So "Foo\r\nBar" and "Foo\nBar" group
                    // separately, yet both come out as "Foo Bar". sOrgKey goes in as {0} after the
                    // other WHERE conditions, and its text must fit there.
                    SQLCommandString = string.Format(@"SELECT a.*, (SELECT top 1 e.virtual_software_name  
FROM virtual_software e RIGHT OUTER JOIN virtual_software_mapping b ON 
e.virtual_software_key = b.virtual_software_key 
WHERE b.software_name = a.software and (e.isdelete=0 or e.isdelete is null)) AS virtual_software_name, 
(SELECT COUNT(*) FROM virtual_software_mapping b WHERE b.software_name = a.software) AS mapping_count 
FROM (SELECT replace(replace(c.software, char(13), ''), char(10), ' ') AS software, COUNT(*) AS cnt 
FROM software c, belbetra d WHERE c.belbetra_serial = d.serial AND (isnull(d.isdelete,0)=0) 
AND d.computername not in (select computername from ignorelist) {0} GROUP BY c.software) a 
ORDER BY  software", sOrgKey);
                    break;
                case "System.Data.OracleClient":
                    // In this branch the outer value only has CR removed, so "Foo\r\nBar" comes
                    // out as "Foo\nBar". Rows whose isdelete is NULL also fall outside
                    // d.isdelete=0.
                    SQLCommandString = string.Format(@"SELECT a.*, (SELECT e.virtual_software_name 
FROM virtual_software e RIGHT OUTER JOIN virtual_software_mapping b ON 
e.virtual_software_key = b.virtual_software_key WHERE b.software_name = a.software 
and (e.isdelete=0 or e.isdelete is null) and rownum<=1) AS virtual_software_name, 
(SELECT COUNT(*) FROM virtual_software_mapping b WHERE b.software_name = a.software) AS mapping_count 
FROM (SELECT replace(c.software, char(13), '') AS software, COUNT(*) AS cnt FROM software c, belbetra d 
WHERE c.belbetra_serial = d.serial AND (d.isdelete=0) 
AND d.computername not in (select computername from ignorelist) {0} GROUP BY c.software) a 
ORDER BY  software", sOrgKey);
                    break;
                case "MySql.Data.MySqlClient":
                    // Same shape as the SQL Server query, with IFNULL for the deleted check.
                    // mapping_count counts every mapping row for the name, including ones whose
                    // virtual software is deleted.
                    SQLCommandString = string.Format(@"SELECT a.*, (SELECT e.virtual_software_name  
FROM virtual_software e RIGHT OUTER JOIN virtual_software_mapping b ON 
e.virtual_software_key = b.virtual_software_key 
WHERE b.software_name = a.software and (e.isdelete=0 or e.isdelete is null) limit 0,1) AS virtual_software_name, 
(SELECT COUNT(*) FROM virtual_software_mapping b WHERE b.software_name = a.software) AS mapping_count 
FROM (SELECT replace(replace(c.software, char(13), ''), char(10), ' ') AS software, COUNT(*) AS cnt 
FROM software c, belbetra d WHERE c.belbetra_serial = d.serial AND (ifnull(d.isdelete,0)=0) 
AND d.computername not in (select computername from ignorelist) {0} GROUP BY c.software) a 
ORDER BY  software", sOrgKey);
                    break;
                default:
                    break;
            }

            try
            {
                // Fills QueryTable in place under the name "SoftwareStatisticsView".
                this.DB.GetDataTable("SoftwareStatisticsView", SQLCommandString, QueryTable);
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown, so a failure and a search with no results
                // both return a table with no rows.
                BaseException eClient = new ExecuteSQLCommandException("Search SoftwareStatisticsView failed");
                eClient.LogTextError(ex);
            }

            return QueryTable;
        }

        //單個“軟件安裝明細”中算軟件安裝數以取數
        public virtual DataTable SoftWareComputerInstallList(string softWareName, string userKey, security_group_organizationService sgo,BelbeTraLibrary.Languages mLng)
        {
            // The cleaned name is placed inside the N'...' literal below, so any change here
            // changes the exact text it must match.
            softWareName = BelbeTraSystem.Utility.Functions.ReplaceInputedString(softWareName);
            DataTable QueryTable = new DataTable();
            string SQLCommandString = "";
            // Same permission condition as the list query, inserted as {2} in each branch.
            string sOrgKey = BelbeTra.BLL.SecurityBase.getBindOrganizationSQLCondition1(userKey, false, "null", "organization_key", sgo);//檢查權限欄位是NULL時，需要取出數據
            // Localized text shown in the memo column, only for rows whose memo is 'MSSQLSERVER,N'
            // or 'MSSQLSERVER, N'.
            string str_lg = mLng.getString(@"SOFTWARESTATISTICS__LBSOFTWAREINSTALLDETAIL_GRIDCONTROL1_GCMEMO_MESSAGE1");
            switch (DB.ProviderName)
            {
                case "System.Data.SqlClient":
                    // The name is compared after the same CR/LF cleanup used by
                    // SoftWareInstallList, so a name taken from that list matches here. For
                    // org_name, a set userkey gives the user's fullname whatever the organization
                    // key. An organization key with no userkey gives vorg.fullname, and neither
                    // gives ''. isgreensoftware is 'Y' only when software_type is '4'.
                    SQLCommandString = string.Format(@"
    SELECT belbetra.userid, belbetra.userkey, 
           vusers_data.disaplay_name AS user_name,
           belbetra.organization_key, belbetra.ip, belbetra.computer_description, 
           CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                     THEN vusers_data.fullname
                WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                     THEN vusers_data.fullname
                WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                     THEN vorg.fullname
                ELSE '' 
                END AS org_name, 
           REPLACE(REPLACE(software.software, CHAR(13), ''), CHAR(10), ' ') AS software, 
           software.version, software.publisher, {1}, software.productid, software.productkey, software.helplink, software.regcompany,
           CASE WHEN software.software_type = '4' 
                     THEN 'Y' 
                ELSE 'N' 
                END AS isgreensoftware,
           belbetra.computername AS computer_name,
           CASE WHEN software.memo IN ('MSSQLSERVER,N', 'MSSQLSERVER, N') 
                     THEN '{3}' 
                ELSE '' 
                END AS memo
      FROM software 
INNER JOIN belbetra ON software.belbetra_serial = belbetra.serial 
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key 
                        AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
     WHERE (REPLACE(REPLACE(software.software, CHAR(13), ''), CHAR(10), ' ') = N'{0}') 
           AND ISNULL(belbetra.isdelete,0)=0 
           AND belbetra.computername NOT IN (SELECT computername FROM ignorelist) 
           {2} ;"
, softWareName, Utility.getSQL_DB_DateTime("software.installdate", "installdate", DB.ProviderName), sOrgKey, str_lg);
                    break;
                case "MySql.Data.MySqlClient":
                    // Same columns and rules as the SQL Server query, with IFNULL in place of
                    // ISNULL. {1} is the install-date expression from Utility.getSQL_DB_DateTime,
                    // built for the current provider.
                    SQLCommandString = string.Format(@"
    SELECT belbetra.userid, belbetra.userkey, 
           vusers_data.disaplay_name AS user_name,
           belbetra.organization_key, belbetra.ip, belbetra.computer_description, 
           CASE WHEN IFNULL(belbetra.organization_key, '') <> '' AND IFNULL(belbetra.userkey, '') <> '' 
                     THEN vusers_data.fullname
                WHEN IFNULL(belbetra.organization_key, '')  = '' AND IFNULL(belbetra.userkey, '') <> '' 
                     THEN vusers_data.fullname
                WHEN IFNULL(belbetra.organization_key, '') <> '' AND IFNULL(belbetra.userkey, '')  = '' 
                     THEN vorg.fullname
                ELSE '' 
                END AS org_name,
           REPLACE(REPLACE(software.software, CHAR(13), ''), CHAR(10), ' ') AS software, 
           software.version, software.publisher, {1}, software.productid, software.productkey, software.helplink, software.regcompany,
           CASE WHEN software.software_type = '4' 
                     THEN 'Y' 
                ELSE 'N' 
                END AS isgreensoftware,
           belbetra.computername AS computer_name,
           CASE WHEN software.memo IN ('MSSQLSERVER,N', 'MSSQLSERVER, N') 
                     THEN '{3}' 
                ELSE '' 
                END AS memo
      FROM software 
INNER JOIN belbetra ON software.belbetra_serial = belbetra.serial 
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key 
                        AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
     WHERE (REPLACE(REPLACE(software.software, CHAR(13), ''), CHAR(10), ' ') = N'{0}') 
            AND IFNULL(belbetra.isdelete,0) = 0
            AND belbetra.computername NOT IN (SELECT computername FROM ignorelist) 
           {2} ;"
, softWareName, Utility.getSQL_DB_DateTime("software.installdate", "installdate", DB.ProviderName), sOrgKey, str_lg);
                    break;
                case "System.Data.OracleClient":
                    // The Oracle query has fewer columns, with no productkey, regcompany or memo,
                    // so only three format arguments are passed. The user name comes from a
                    // subquery on users that skips deleted users, and org_name comes straight from
                    // vorg whether or not a userkey is set.
                    SQLCommandString = string.Format(@"SELECT belbetra.userid, belbetra.userkey, 
(SELECT c.disaplay_name FROM users c WHERE c.users_key = belbetra.userkey AND (c.isdelete = 0 OR c.isdelete IS NULL))
AS user_name, belbetra.organization_key, belbetra.ip, belbetra.computer_description, 
(select fullname from vorg where vorg.org_key=belbetra.organization_key) AS org_name, 
replace(replace(software.software, char(13), ''), char(10), ' ') as software, software.version
, software.publisher, {1}, software.productid, software.helplink,
case when software.software_type='4' then 'Y' else 'N' end as isgreensoftware,
belbetra.computername as computer_name 
FROM software  JOIN belbetra ON software.belbetra_serial = belbetra.serial 
WHERE ( REPLACE(REPLACE(software.software, CHAR(13), ''), CHAR(10), ' ')  = N'{0}') AND (belbetra.isdelete=0) {2};"
                        , softWareName, Utility.getSQL_DB_DateTime("software.installdate", "installdate", DB.ProviderName), sOrgKey);
                    break;
                default:
                    break;
            }


            try
            {
                // Only this method passes its SQL through ConnectionManager.TransSQL before it
                // runs.
                SQLCommandString = ConnectionManager.TransSQL(SQLCommandString);

                this.DB.GetDataTable("SoftwareStatisticsView", SQLCommandString, QueryTable);
            }
            catch (Exception ex)
            {
                // As in SoftWareInstallList, the error is logged and the table is still returned.
                BaseException eClient = new ExecuteSQLCommandException("Search SoftwareStatisticsView failed");
                eClient.LogTextError(ex);
            }

            return QueryTable;
        }
        
    }
     
}//end BLL
