/*
 * Builds asset report queries over current status rows (assign_status) or status history rows
 * (assign_status_history_detail), joined to stock, asset, assign and organization views, and fills
 * one DataTable held by the object. Each query filters by a date range, an optional keyword
 * matched against organization, product type, product name and asset number, status codes picked
 * from an enum or a comma list, and an organization fragment that SecurityBase builds for the
 * user. User text is quote-escaped and status lists are reduced to integers before concatenation.
 */
using BelbeTraSystem.Data;
using BelbeTraSystem.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using BelbeTraSystem.Enum;
using BelbeTraSystem;

namespace BelbeTra.BLL.DAO.Report
{
    public class Sylalix_Temple_ReportView
    {
        private DBAdapter DB;
        /// <summary>
        /// Filled and returned by both query methods, so callers of one report object share a
        /// single table instance.
        /// </summary>
        private DataTable _tableView;
        
        /// <summary>
        /// 返回DataTable
        /// </summary>
        public DataTable tableView
        {
            get { return this._tableView; }
        }


        public Sylalix_Temple_ReportView(DBAdapter db)
        {
            DB = db;
        
            this._tableView = new DataTable();
        }

        /// <summary>
        /// 取出設備DataTable
        /// </summary>
        public DataTable getAssetData(string users_key, string startDate, string endDate, string org_name, AssignStatusType status_type, string assign_status_str)
        {
            // When non-empty, this fragment is appended right after the keyword condition, so it
            // is expected to begin with its own " and"; the last branch below trims that prefix.
            string BindOrganizationSQL = SecurityBase.getBindOrganizationSQLCondition(users_key, false, "null", "organization_key", DB);

            string orgNameCondition = "";
            // One keyword is searched as a substring in four columns at once, so a single text box
            // can match any of them.
            if (org_name != "")
            {
                string safeOrgName = EscapeQuote(org_name);
                orgNameCondition = orgNameCondition +
                    " (org_name LIKE '%" + safeOrgName + "%' or product_type_name like '%" + safeOrgName + "%' or product_name like '%" + safeOrgName + "%' or assetnumber like '%" + safeOrgName + "%') ";
            }

            string statusCondition = "";
            // Each enum case maps to a fixed set of assign_status_type codes; any other value adds
            // no status filter.
            switch (status_type)
            {
                case AssignStatusType.借用:
                    statusCondition = " and (a.assign_status_type = 3  or a.assign_status_type = 13  or a.assign_status_type = 6) ";
                    break;
                case AssignStatusType.報廢:
                    statusCondition = " and (a.assign_status_type = 21 or a.assign_status_type = 22) ";
                    break;
                case AssignStatusType.遺失:
                    statusCondition = " and (a.assign_status_type = 23) ";
                    break;
                case AssignStatusType.庫存:
                    statusCondition = " and (a.assign_status_type = 0 or a.assign_status_type = -1) ";
                    break;
            }
            // A non-empty comma list replaces the enum filter entirely, e.g. "3, x, 6" becomes in
            // (3, 6) after ToIntegerList.
            if (assign_status_str != "")
            {
                statusCondition = " and (a.assign_status_type in (" + ToIntegerList(assign_status_str) + ")) ";
            }

            // Dates and status are applied in the inner query; keyword and organization filters
            // are applied to the derived table1 so they can refer to the computed org_name column.
            string strSQL =
                "SELECT table1.* FROM (SELECT  a.item_key, a.product_key, a.assetnumber, a.assign_key, a.owner_org_key, b.product_type_name, b.product_type_key, " +
                " a.product_name, a.write_date_time, a.is_software AS purchase_type, " +
                "(SELECT fullname FROM vorg WHERE vorg.org_key = d .organization_key) AS org_name, " +
                " a.assign_status_type, d .organization_key FROM assign_status a INNER JOIN vstocks b ON a.product_key = b.product_key LEFT OUTER JOIN " +
                " asset c ON a.item_key = c.asset_key LEFT OUTER JOIN assign d ON c.assign_key = d .assign_key " +
                " where a.write_date_time >= '" + EscapeQuote(startDate) + "' AND a.write_date_time <= '" + EscapeQuote(endDate) + "' " + statusCondition + ") table1 ";

            //  判斷各個條件未被使用的情況並執行對應的SQL語句  
            if (orgNameCondition != "" && BindOrganizationSQL == "")
            {
                strSQL += " where " + orgNameCondition;
            }
            else if (orgNameCondition == "" && BindOrganizationSQL == "")
            {
                strSQL += "";
            }
            else if (orgNameCondition != "" && BindOrganizationSQL != "")
            {

                strSQL += " where " + orgNameCondition + " " + BindOrganizationSQL;
            }
            else if (orgNameCondition == "" && BindOrganizationSQL != "")
            {
                string And = " and";
                // TrimStart removes any leading run of the characters space, a, n and d, not the
                // word itself; a fragment such as " and organization_key in (...)" becomes
                // "organization_key in (...)".
                strSQL += " where " + BindOrganizationSQL.TrimStart(And.ToCharArray());
            }


            // org_name is the computed column from the inner query, which is why sorting is done
            // on table1.
            strSQL += " order by org_name,  assetnumber";

            try
            {
                this.DB.GetDataTable(("AssetDataView"), strSQL, this.tableView);
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown; the table is still returned.
                new BelbeTraSystem.ExecuteSQLCommandException("Search AssetDataView failed").LogTextError(e);
            }
            return this.tableView;

        }

        /// <summary>
        /// 取出歷史設備的DataTable
        /// </summary>
        public DataTable getAssetHistoryData(string users_key, string startDate, string endDate, string org_name, AssignStatusType status_type, string assign_status_str)
        {
            // Same structure as getAssetData, but over history rows keyed by assign_status_no,
            // with the organization name aliased org1 and an optional org2 column.
            string BindOrganizationSQL = SecurityBase.getBindOrganizationSQLCondition(users_key, false, "null", "organization_key", DB);

            string orgNameCondition = "";
            if (org_name != "")
            {
                string safeOrgName = EscapeQuote(org_name);
                orgNameCondition = orgNameCondition +
                    " (org1 LIKE '%" + safeOrgName + "%' or product_type_name like '%" + safeOrgName + "%' or product_name like '%" + safeOrgName + "%' or assetnumber like '%" + safeOrgName + "%') ";
            }

            string statusCondition = "";
            string org2Select = "";
            switch (status_type)
            {
                case AssignStatusType.借用:
                    statusCondition = " and (a.assign_status_no = 3  or a.assign_status_no = 13  or a.assign_status_no = 6) ";
                    break;
                case AssignStatusType.報廢:
                    statusCondition = " and (a.assign_status_no = 21 or a.assign_status_no = 22) ";
                    break;
                case AssignStatusType.遺失:
                    statusCondition = " and (a.assign_status_no = 23) ";
                    break;
                case AssignStatusType.庫存:
                    statusCondition = " and (a.assign_status_no = 0 or a.assign_status_no = -1) ";
                    break;
            }

            if (assign_status_str != "")
            {
                // A value containing "|" carries a status list and a scrap_reason: salorg[0] feeds
                // the IN list and salorg[1] the equality, both through ToIntegerList; no org2
                // column is added on this path.
                if (assign_status_str.IndexOf('|') != -1)
                {
                    // 借用的為1，5，11，15，其他的為0，所以要做精確的匹配查詢，否則4.0中的故障、回收等等都會被算到行政中
                    ArrayList salorg = Functions.Split("|", assign_status_str);
                    statusCondition = " and (a.assign_status_no in (" + ToIntegerList(Convert.ToString(salorg[0])) + ") and a.scrap_reason =" + ToIntegerList(Convert.ToString(salorg[1])) + ") ";
                }
                else
                {
                    // The org2 source is chosen by exact string match, so spacing matters:
                    // "1,5,11,15" without spaces falls through to an empty org2.
                    if (assign_status_str == "1, 5, 11, 15")
                        org2Select = ", loan_user_org_name AS org2";
                    else if (assign_status_str == "17, 18" || assign_status_str == "19" || assign_status_str == "23") 
                        org2Select = ", assign_to_org_name as org2";
                    else 
                        org2Select = ", '' as org2";

                    statusCondition = " and (a.assign_status_no in (" + ToIntegerList(assign_status_str) + ")) ";
                }
            }

            // org2Select is spliced into the select list right after organization_key, so it must
            // begin with a comma or be empty.
            string strSQL =
                "SELECT table1.* FROM (SELECT  a.item_key, a.product_key, a.assetnumber, a.assign_key, b.product_type_name, b.product_type_key, " +
                " a.product_name, a.write_date_time, a.is_software AS purchase_type, " +
                "(SELECT fullname FROM vorg WHERE vorg.org_key = d .organization_key) AS org1, " +
                " a.assign_status_no, d .organization_key " + org2Select +
                " FROM assign_status_history_detail a INNER JOIN vstocks b ON a.product_key = b.product_key LEFT OUTER JOIN " +
                " asset c ON a.item_key = c.asset_key LEFT OUTER JOIN assign d ON c.assign_key = d .assign_key " +
                " where a.write_date_time >= '" + EscapeQuote(startDate) + "' AND a.write_date_time <= '" + EscapeQuote(endDate) + "' " + statusCondition + ") table1 ";

            //  判斷各個條件未被使用的情況並執行對應的SQL語句  
            if (orgNameCondition != "" && BindOrganizationSQL == "")
            {
                strSQL += " where " + orgNameCondition;
            }
            else if (orgNameCondition == "" && BindOrganizationSQL == "")
            {
                strSQL += "";
            }
            else if (orgNameCondition != "" && BindOrganizationSQL != "")
            {

                strSQL += " where " + orgNameCondition + " " + BindOrganizationSQL;
            }
            else if (orgNameCondition == "" && BindOrganizationSQL != "")
            {
                string And = " and";
                strSQL += " where " + BindOrganizationSQL.TrimStart(And.ToCharArray());
            }


            strSQL += " order by org1,  assetnumber";

            try
            {
                this.DB.GetDataTable(("AssetDataView"), strSQL, this.tableView);
            }
            catch (Exception e)
            {
                new BelbeTraSystem.ExecuteSQLCommandException("Search AssetDataView failed").LogTextError(e);
            }
            return this.tableView;
        }

        /// <summary>
        /// 跳脫SQL字串中的單引號
        /// </summary>
        private static string EscapeQuote(string value)
        {
            // Doubles each single quote so the value stays inside its literal, e.g. a'b becomes
            // a''b; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 將逗號分隔的狀態值轉為整數清單
        /// </summary>
        private static string ToIntegerList(string value)
        {
            // Keeps only comma-separated parts that parse as integers, rewritten in invariant
            // culture and joined by ", "; "1, 5, x, 11" gives "1, 5, 11", and null or empty input
            // gives an empty string.
            List<string> items = new List<string>();
            foreach (string part in (value ?? "").Split(','))
            {
                int number;
                if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    items.Add(number.ToString(CultureInfo.InvariantCulture));
                }
            }
            return string.Join(", ", items);
        }

    }
}
