/*
 * Reads and copies asset-assignment data through the injected DBAdapter by building SQL text by
 * hand, with single quotes in key values doubled by EscapeSqlValue. Several methods choose between
 * SQL Server and MySQL query text by comparing DB.ProviderName, and leave the SQL empty when
 * neither provider matches. Most lookups run through getSingleRowValue, which turns the first
 * result row into an ArrayList of strings that callers read by column position, so each SELECT
 * column order must match the indexes used after it. The Copy helpers build INSERT ... SELECT
 * statements that write history rows. Failures are mostly caught here and surface as default
 * objects, empty tables or -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Struct;
using BelbeTraSystem.Utility;

namespace BelbeTra.BLL.DAO
{
    public class Base
    {
        /// <summary>
        /// Adapter supplied by the constructor; every query in the class runs through it, and its
        /// ProviderName selects the SQL dialect.
        /// </summary>
        private DBAdapter DB;
        /// <summary>
        /// Created empty in the constructor and handed out through the read-only tableView
        /// property.
        /// </summary>
        private DataTable _tableView;
        public DataTable tableView
        {
            get
            {
                return this._tableView;
            }
        }       

        public Base(DBAdapter db)
        {
            this.DB = db;
            this._tableView = new DataTable();
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: it's
            // becomes it''s. A null value stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 把一个标记放到assign_status_history里，记录分配资产状态变化的过程
        /// </summary>
        /// <param name="where"> "@where" 语法</param>
        /// <param name="assetKey">资产Key</param>
        /// <param name="assign_status_key">分配资产状态表Key</param>
        /// <param name="_type">更新类型</param>
        /// <returns>影响行数</returns>
        public int CopyAssignStatusHistory(string where, string assetKey, string assign_status_key, AssignStatusType _type)
        {
            // The ManagerAttribute on the enum member supplies iValue, which is written as the
            // third, unaliased column of the history row.
            ManagerAttribute att = BelbeTraSystem.Enum.EnumDescription.GetAttribute<ManagerAttribute>(_type);
            DateTime dt_now = System.DateTime.Now;

            // First query: finds the assign row linked to the given status key, with its asset and
            // the product name taken from stocks, so these values can be stamped onto the history
            // row as literals.
            String strSQL = "SELECT b.assign_key, a.asset_key, b.organization_key, b.users_key, b.computer_guid, (SELECT product_name FROM stocks c WHERE c.product_key = a.product_key) AS product_name " +
                " FROM asset a INNER JOIN assign b ON a.assign_key = b.assign_key WHERE (b.assign_status_key = '" + EscapeSqlValue(assign_status_key) + "')";
            DataTable tempDt = new DataTable();
            DB.GetDataTable("assign_status_history_data", strSQL, tempDt);
            string assign_key = "";
            string asset_key = "";
            string organization_key = "";
            string users_key = "";
            string computer_guid = "";
            string product_name = "";
            // When no assign row matches, the six values stay empty strings and the history row is
            // still inserted with empty literals.
            if (tempDt.Rows.Count > 0)
            {
                assign_key = tempDt.Rows[0]["assign_key"].ToString();
                asset_key = tempDt.Rows[0]["asset_key"].ToString();
                organization_key = tempDt.Rows[0]["organization_key"].ToString();
                users_key = tempDt.Rows[0]["users_key"].ToString();
                computer_guid = tempDt.Rows[0]["computer_guid"].ToString();
                product_name = tempDt.Rows[0]["product_name"].ToString();
            }

            // The history key is a fresh GUID, and the update stamp is split into an eight-digit
            // yyyyMMdd date and a six-digit HHmmss time taken from the local clock once per call.
            strSQL = "SELECT        '" + Guid.NewGuid().ToString() + "' as assign_status_history_key, assign_status_key, " + att.iValue.ToString() + ","
                + " loan_organization, loan_user, loan_phone, loan_date, loan_back_perhaps, "
                + " loan_back_date, loan_memo, return_date, return_rec_writer_key, fix_date, "
                + " fix_ok_date, fix_sender_key, fix_factory_key, fix_contact_user, "
                + " fix_contact_phone, creator, update_by, '" + dt_now.ToString("yyyyMMdd") + "' as last_update_date, "
                + " '" + dt_now.ToString("HHmmss") + "' as last_update_time, "
                + " '" + EscapeSqlValue(assign_key) + "' as assign_key, "
                + " '" + EscapeSqlValue(asset_key) + "' as asset_key, "
                + " '" + EscapeSqlValue(product_name) + "' as product_name, "
                + " '" + EscapeSqlValue(organization_key) + "' as org_key, "
                + " '" + EscapeSqlValue(users_key) + "' as users_key, "
                + " '" + EscapeSqlValue(computer_guid) + "' as computer_guid "
                + "  FROM             assign_status";
            // The caller's where text is appended without the keyword and unescaped; an empty
            // string copies every assign_status row.
            if (where != "")
            {
                strSQL = strSQL + " where " + where;
            }
            // Copy turns this into INSERT INTO assign_status_history SELECT ..., so the number and
            // order of the selected columns must match the history table's columns.
            return this.Copy(strSQL, "assign_status_history");

        }

        /// <summary>
        /// Copies the selected assign rows into assign_history under a new GUID key and the current
        /// date and time, and returns Copy's result: rows inserted, or -1 on failure.
        /// </summary>
        public int CopyAssignToHistory(string where)
        {
            DateTime dt_now = System.DateTime.Now;
            // assign_status_key is carried over under the alias assign_status_history_key, and the
            // date and time use the same yyyyMMdd and HHmmss formats as CopyAssignStatusHistory.
            String strSQL = "SELECT     '" + Guid.NewGuid().ToString() + "' AS assign_history_key, assign_key, asset_key, purchase_orders_key, " + 
                " assign_type, organization_key, users_key, owner_key, computer_guid,  " +
                " assign_status_key AS assign_status_history_key, creator_key, creation_date, " 
                + " '" + dt_now.ToString("yyyyMMdd") + "' as last_update, "
                + " '" + dt_now.ToString("HHmmss") + "' as last_update_time"
                + " FROM             assign";
            // As in CopyAssignStatusHistory, where is raw SQL without the keyword, and an empty
            // string copies the whole assign table.
            if (where != "")
            {
                strSQL = strSQL + " where " + where;
            }
            return this.Copy(strSQL, "assign_history");
        }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="fromSelect">要拷贝的资料，from以后的语法，如果字段顺序和数目不一样，请使用别名方式查询字段名称</param>
        /// <returns>影响数据条数</returns>
        public int Copy(string fromSelect, string toSelect)
        {
            int retVal;
            // fromSelect must be a complete SELECT whose columns line up by position with the
            // target table, because no column list is given after the table name.
            string strSQL = "INSERT INTO " + toSelect + " " + fromSelect;
            try
            {
                retVal = DB.ExecuteNonQuery(strSQL);
            }
            catch (System.Exception e)
            {
                // Any exception from the adapter becomes -1, so callers tell failure apart from
                // zero copied rows only by this negative value.
                retVal = -1;
            }
            return retVal;
        }


        /// <summary>
        /// 分配单条产品，资产或采购单获取相关信息
        /// </summary>
        /// <param name="itemValue">Value</param>
        /// <param name="type">type： search method type</param>
        /// <returns>Product Struct</returns>
        public Product getProduct(String itemValue, BelbeTraSystem.Enum.searchType type)
        {
            // Fields that are not filled below keep whatever values a new Product has.
            Product product = new Product();
            String strSQL = String.Empty;
            ArrayList ar = new System.Collections.ArrayList();

            strSQL = "SELECT         a.asset_key, a.product_key, b.product_name, b.product_type_key, " +
            "        b.product_type_name, c.assign_status_key, d.assign_status_type,  " +
            "        a.assetnumber, a.assign_key, a.isscrap, a.is_back_to_factory  " +
" FROM             asset a LEFT OUTER JOIN         " +
            "        vstocks b ON a.product_key = b.product_key LEFT OUTER JOIN         " +
            "        assign c ON a.assign_key = c.assign_key LEFT OUTER JOIN         " +
            "        assign_status d ON c.assign_status_key = d.assign_status_key  WHERE         " +
            "        (a.isdelete = 0) AND ";

            // AssetNumber matches on assetnumber and AssetKey on asset_key; in both cases deleted
            // assets (isdelete other than 0) are left out by the WHERE prefix.
            if (type == searchType.AssetNumber)
            {
                strSQL += " (a.assetnumber = '" + EscapeSqlValue(itemValue) + "') ";
            }
            else if (type == searchType.AssetKey)
            {
                strSQL += " (a.asset_key = '" + EscapeSqlValue(itemValue) + "') ";
            }
            // The positions in the list follow the SELECT order: 0 asset_key, 1 product_key, 2
            // product_name, and so on up to 10 is_back_to_factory.
            ar = getSingleRowValue(strSQL);
            if (ar.Count > 0)
            {
                // If an index is out of range, the exception stops the assignments at that point
                // and the fields already set are kept.
                try
                {
                    product.itemKey = ar[0].ToString();
                    product.productKey = ar[1].ToString();
                    product.productName = ar[2].ToString();
                    product.productTypeKey = ar[3].ToString();
                    product.productTypeName = ar[4].ToString();
                    product.assignStatusKey = ar[5].ToString();
                    // The assign_status_type text is turned into the enum by
                    // Functions.ConvertToAssignStatusType.
                    product.assignStatus_Type = Functions.ConvertToAssignStatusType(ar[6].ToString());
                    product.assetNumber = ar[7].ToString();
                    product.assignKey = ar[8].ToString();
                    product.is_scrap = ar[9].ToString();
                    product.is_back_to_factory = ar[10].ToString();
                }
                catch (Exception e)
                {

                }
            }
            return product;
        }

        /// <summary>
        /// 分配单条产品，资产或采购单获取相关信息
        /// </summary>
        /// <param name="itemKey">物件的Key，当需要获取资产标签（purchaseType=0），库存（purchaseType=1）</param>
        /// <param name="purchase_type">0 asset, 1 purchase_orders</param>
        /// <param name="softwareString">软件产品类型的显示名称</param>
        /// <returns></returns>
        public Product getProduct(String purchase_type, String itemKey, String softwareString)
        {
            // Every field is preset so that a missing row or an unknown purchase_type still yields
            // a Product with empty strings, "N" flags and purchase_Type -1.
            Product product = new Product();
            String strSQL = String.Empty;
            ArrayList ar = new System.Collections.ArrayList();
            product.assetNumber = "";
            product.assignKey = "";
            product.assignStatus_Type = (AssignStatusType)0;
            product.assignStatusKey = "";
            product.check_date = "";
            product.in_stock_date = "";
            product.itemKey = "";
            product.location = "";
            product.org_full_name = "";
            product.org_key = "";
            product.org_name = "";
            product.owner_key = "";
            product.owner_name = "";
            product.productKey = "";
            product.productName = "";
            product.productTypeKey = "";
            product.productTypeName = "";
            product.purchase_orders_key = "";
            product.purchase_Type = (purchaseType)(-1);
            product.warranty = "";
            product.is_scrap = "N";
            product.is_back_to_factory = "N";

            // "0" reads an asset joined to its stock view, assignment and any assign_status row on
            // item_key; "1" reads a purchase order. Any other value leaves strSQL empty, so no
            // query runs.
            if (purchase_type == "0")
            {
                product.purchase_Type = purchaseType.asset;
                strSQL = "SELECT         a.asset_key, a.product_key, b.product_name, b.product_type_key," +
                    "       b.product_type_name, d.assign_status_key, " +
                    "       d.assign_status_type, a.assetnumber, c.assign_key, a.purchase_orders_key, a.isscrap, a.is_back_to_factory " +
                      " FROM             asset a INNER JOIN       vstocks b ON a.product_key = b.product_key left outer JOIN       assign c ON a.assign_key = c.assign_key left outer JOIN       assign_status d ON a.asset_key = d.item_key " +
                      " WHERE         a.asset_key = '" + EscapeSqlValue(itemKey) + "' ";
            }
            else if (purchase_type == "1")
            {
                product.purchase_Type = purchaseType.purchase_orders;
                // The two dialects differ only in the assign_key placeholder, '' for SQL Server
                // and null for MySQL. Both turn into an empty string after ToString, so purchase
                // orders skip the assign lookup below.
                if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
                {
                    strSQL = "SELECT         a.purchase_orders_key, b.product_key, b.product_name, b.product_type_key,  " +
                "   'software_name' as product_type_name, c.assign_status_key,  " +
                "    c.assign_status_type, a.software_assetnumber as assetnumber, '' as assign_key, a.purchase_orders_key, a.software_isscrap, a.is_back_to_factory  " +
                " FROM             purchase_orders a INNER JOIN     vstocks b ON a.product_key = b.product_key left outer JOIN     assign_status c ON     a.purchase_orders_key = c.item_key " +
                " WHERE         a.purchase_orders_key = '" + EscapeSqlValue(itemKey) + "' ";

                }
                else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
                {
                    strSQL = "SELECT         a.purchase_orders_key, b.product_key, b.product_name, b.product_type_key,  " +
                "   'software_name' as product_type_name, c.assign_status_key,  " +
                "    c.assign_status_type, a.software_assetnumber as assetnumber, null as assign_key, a.purchase_orders_key, a.software_isscrap, a.is_back_to_factory  " +
                " FROM             purchase_orders a INNER JOIN     vstocks b ON a.product_key = b.product_key left outer JOIN     assign_status c ON     a.purchase_orders_key = c.item_key " +
                " WHERE         a.purchase_orders_key = '" + EscapeSqlValue(itemKey) + "' ";
                }
            }

            ar = new ArrayList();
            // Skips the database when no provider or type matched, so ar stays empty and the
            // preset defaults are returned.
            if (!BelbeTraSystem.System.Validate.isNullOrEmpty(strSQL))
            {
              ar  = getSingleRowValue(strSQL);
            }
            if (ar.Count > 0)
            {
                try
                {
                    // Indexes follow the SELECT order of whichever query ran; both queries return
                    // twelve columns in matching roles.
                    product.itemKey = ar[0].ToString();
                    product.productKey = ar[1].ToString();
                    product.productName = ar[2].ToString();
                    product.productTypeKey = ar[3].ToString();
                    product.productTypeName = ar[4].ToString();
                    // The purchase-order query selects the literal 'software_name' as its type
                    // name, and here it is replaced with the caller's display string.
                    if (product.productTypeName == "software_name")
                    {
                        product.productTypeName = softwareString;
                    }
                    product.assignStatusKey = ar[5].ToString();
                    product.assignStatus_Type = Functions.ConvertToAssignStatusType(ar[6].ToString());
                    product.assetNumber = ar[7].ToString();
                    product.assignKey = ar[8].ToString();
                    product.purchase_orders_key = ar[9].ToString();
                    product.is_scrap = ar[10].ToString();
                    product.is_back_to_factory = ar[11].ToString();
                }
                catch (Exception e)
                {

                }
                // With an assign row, the organisation and person come from the assign table;
                // otherwise, when only a status row exists, they come from that status's
                // assign_to_org_key and assign_to_user_key.
                if (product.assignKey != "")
                {
                    strSQL = "SELECT organization_key, users_key, owner_key, computer_guid FROM assign WHERE (assign_key = '" + EscapeSqlValue(product.assignKey) + "')";
                    ar  = getSingleRowValue(strSQL);
                    product.org_key = ar[0].ToString();
                    product.owner_key = ar[1].ToString();


                    // The organisation and user names are filled by two more queries through
                    // getOrganization and getUserOrg.
                    Organization org = this.getOrganization(product.org_key);
                    product.org_full_name = org.organizationFullName;
                    product.org_name = org.organizationName;

                    product.owner_name = getUserOrg(product.owner_key).userName;
                }
                else if (product.assignStatusKey != "")
                {
                    strSQL = "SELECT assign_to_org_key, assign_to_user_key FROM assign_status WHERE (assign_status_key = '" + EscapeSqlValue(product.assignStatusKey) + "')";
                    ar  = getSingleRowValue(strSQL);
                    // Requires exactly the two selected columns; if the status row is missing,
                    // org_key and owner_key stay empty and the follow-up lookups return default
                    // objects.
                    if (ar.Count == 2)
                    {
                        product.org_key = ar[0].ToString();
                        product.owner_key = ar[1].ToString();
                    }
                    Organization org = this.getOrganization(product.org_key);
                    product.org_full_name = org.organizationFullName;
                    product.org_name = org.organizationName;

                    product.owner_name = getUserOrg(product.owner_key).userName;
                }
            }
            return product;
        }

        public DataTable getDataTable(string sql)
        {
            // Returns this table even after a failure, which is logged through
            // ExecuteSQLCommandException, so callers get an empty table rather than an exception.
            DataTable data = new DataTable();
            try
            {
                DB.GetDataTable("Table", sql, data);
            }
            catch(Exception e)
            {
                BaseException ex = new ExecuteSQLCommandException("get DataTable failed");
                ex.LogTextError(e);
            }
            return data;

        }

        /// <summary>
        /// 获取组织信息
        /// </summary>
        public Organization getOrganization(string org_key)
        {
            // Without a matching row or provider, the default Organization is returned.
            Organization org = new Organization();
            String strSQL = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {
                // The full name is serial_name, a backslash and org_name; SUBSTRING from 1 for
                // DATALENGTH characters yields serial_name whole. The MySQL branch builds the same
                // text with CONCAT.
                strSQL = "SELECT         org_key, org_name, SUBSTRING(serial_name,  " +
            "   1, DATALENGTH(serial_name))  " +
            "   + '\\' + org_name  " +
            " FROM         organization_group  where org_key = '" + EscapeSqlValue(org_key) + "' ";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                strSQL = "SELECT         org_key, org_name, CONCAT(CONCAT(substr(organization_group.serial_name, 1, length(organization_group.serial_name)), '\\'), organization_group.org_name)" +
                       " FROM organization_group  where org_key = '" + EscapeSqlValue(org_key) + "' ";
            }
            ArrayList ar  = getSingleRowValue(strSQL);
            if (ar.Count > 0)
            {
                try
                {
                    // Column 2 is the unaliased computed full path, read by position.
                    org.organizaionKey = ar[0].ToString();
                    org.organizationName = ar[1].ToString();
                    org.organizationFullName = ar[2].ToString();
                }
                catch (Exception e)
                {

                }
            }
            return org;
        }

        /// <summary>
        /// 获取用户资料
        /// </summary>
        public User getUserOrg(string user_key)
        {
            User user = new User();
            String strSQL = "";
            // Matches the raw provider name strings, unlike the enum-description comparisons
            // elsewhere; for any other provider strSQL stays empty and getSingleRowValue returns
            // an empty list, so a default User comes back.
            switch (DB.ProviderName)
            {
                case "System.Data.SqlClient":
                    // The path prefix is added only when up_org_key is non-empty; a top-level
                    // organisation's full name is just its org_name. The left join keeps users
                    // without an organisation, with empty organisation fields.
                    strSQL = string.Format(@"SELECT b.org_key, CASE WHEN b.up_org_key <> '' THEN SUBSTRING(b.serial_name
, 1, DATALENGTH(b.serial_name)) + '\\' + b.org_name ELSE b.org_name END AS org_full_name, a.users_key
, a.disaplay_name, b.org_name, a.employee_id, a.telephone, a.email , a.mobile_phone FROM 
users a left outer JOIN  organization_group b ON a.org_key = b.org_key WHERE
(a.users_key = '{0}')", EscapeSqlValue(user_key));
                    break;
                case "MySql.Data.MySqlClient":
                    strSQL = string.Format(@"SELECT b.org_key, CASE WHEN b.up_org_key <> '' THEN SUBSTRING(b.serial_name
, 1, LENGTH(b.serial_name))+ '\\' + b.org_name ELSE b.org_name END AS org_full_name, a.users_key
, a.disaplay_name, b.org_name, a.employee_id, a.telephone, a.email , a.mobile_phone FROM 
users a left outer JOIN  organization_group b ON a.org_key = b.org_key WHERE
(a.users_key = '{0}')", EscapeSqlValue(user_key));
                    break;
            }
            ArrayList ar  = getSingleRowValue(strSQL);
            if (ar.Count > 0)
            {
                try
                {
                    // Nine columns map by position: organisation key, full name, user key, display
                    // name, organisation name, employee id, telephone, email and mobile phone.
                    user.organizaionKey = ar[0].ToString();
                    user.organizationFullName = ar[1].ToString();
                    user.userKey = ar[2].ToString();
                    user.userName = ar[3].ToString();
                    user.organizationName = ar[4].ToString();
                    user.employee_id = ar[5].ToString();
                    user.telephone = ar[6].ToString();
                    user.email = ar[7].ToString();
                    user.mobile_phone = ar[8].ToString();
                }
                catch (Exception e)
                {

                }
            }

            return user;
        }

        /// <summary>
        /// 获取单行数据到ArrayList中
        /// Note:此方法不关闭数据库连接
        /// </summary>
        public ArrayList getSingleRowValue(string sql)
        {
            // Stays empty when sql is empty, when the query returns no rows or when it fails, so
            // callers check Count before indexing.
            ArrayList ar = new ArrayList();
            if (sql != "")
            {
                try
                {
                    DataTable dt = new DataTable();
                    DB.GetDataTable("Table1", sql, dt);
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is read, and each column becomes one string entry in
                        // column order. Database nulls are DBNull values, whose ToString gives an
                        // empty string.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (dt.Rows[0][i] == null)
                            {
                                ar.Add("");
                            }
                            else
                            {
                                ar.Add(dt.Rows[0][i].ToString());
                            }

                        }
                    }
                }
                catch (Exception er)
                {
                    // The failure is logged and the empty list returned, so callers go on with
                    // default values.
                    BaseException e = new ExecuteSQLCommandException("Search Base failed");
                    e.LogTextError(er);
                }
            }
            return ar;
        }

        /// <summary>
        /// 判断是否有符合条件的数据
        /// </summary>
        public bool haveData(string sql)
        {
            // Returns true only when the first column of the first row is a non-empty string; no
            // rows, a NULL value or a failed query give false. A count query returning 0 still
            // gives true, because "0" is non-empty.
            bool retVal = false;
            DataTable dt = new DataTable();
            try
            {
                DB.GetDataTable("haveData", sql, dt);
            }
            catch (Exception e)
            {
                BaseException ex = new ExecuteSQLCommandException(" HaveData failed");
                ex.LogTextError(e);
            }
            // Reached even after a failed query, because dt was created before the try and simply
            // has no rows.
            if (dt.Rows.Count > 0)
            {
                try
                {
                    if (dt.Rows[0][0].ToString() != "")
                    {
                        retVal = true;
                    }
                }
                catch (Exception e)
                {
                    BaseException ex = new ExecuteSQLCommandException(" HaveData failed");
                    ex.LogTextError(e);
                }
            }
            return retVal;
        }

        /// <summary>
        /// 将存储日期字段变成显示格式的字段
        /// </summary>
        public string getSQLDateString(string fieldName)
        {
            // Builds a SQL expression, not a value: an eight-character stored date is split at
            // characters 1, 5 and 7 into yyyy/MM/dd, and an empty field yields ''. With an unknown
            // provider the result is an empty string.
            string retVal = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {
                // fieldName is inserted as raw SQL, so it must be a column name or expression that
                // is valid in the calling query.
                retVal = " case when " + fieldName + "<>'' then substring(" + fieldName + ", 1, 4) +'/'+ substring(" + fieldName + ", 5, 2) +'/'+ substring(" + fieldName + ", 7, 2) else '' end ";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                retVal = " case when " + fieldName + "<>'' then substr(" + fieldName + ", 1, 4) +'/'+ substr(" + fieldName + ", 5, 2) +'/'+ substr(" + fieldName + ", 7, 2) else '' end ";
            }
            return retVal;
        }

        /// <summary>
        /// 将存储字段拼接成为时间格式的
        /// </summary>
        public string getSQLTimeString(string fieldName)
        {
            // Builds a SQL expression for a six-character stored time, splitting at characters 1,
            // 3 and 5; '093015' becomes '09:30:15', and an empty field yields ''.
            string retVal = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {
                retVal = " case when " + fieldName + " <> '' then substring(" + fieldName + ",1, 2) + ':' + substring(" + fieldName + ", 3, 2) + ':' + substring(" + fieldName + ", 5, 2) else '' end ";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                retVal = " case when " + fieldName + " <> '' then substr(" + fieldName + ",1, 2) + ':' + substr(" + fieldName + ", 3, 2) + ':' + substr(" + fieldName + ", 5, 2) else '' end ";
            }
            return retVal;
        }

        /// <summary>
        /// 获取组织的全路径名
        /// </summary>
        public string getOrganizationFullName(string org_key)
        {
            // Returns a single scalar: org_name alone for a root organisation, otherwise
            // serial_name, a backslash and org_name.
            string retVal = "";
            String strSQL = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {
                // SQL Server treats a row as root when up_org_key is ''; the MySQL branch treats
                // it as root when up_org_key is null.
                strSQL =
            "SELECT CASE WHEN up_org_key <> '' THEN SUBSTRING(serial_name, 1, DATALENGTH(serial_name)) + '\\' + org_name" +
            " ELSE org_name END AS org_full_name FROM organization_group WHERE (org_key = '" + EscapeSqlValue(org_key) + "')";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                strSQL = "SELECT CASE WHEN up_org_key is not null THEN CONCAT(CONCAT(substr(organization_group.serial_name, 1, length(organization_group.serial_name)), '\\'), organization_group.org_name) " +
                        " ELSE org_name END AS org_full_name FROM organization_group WHERE (org_key = '" + EscapeSqlValue(org_key) +"')";
            }
            try
            {
                // If the call throws or its result cannot be converted to a string, the exception
                // is caught and the empty string is returned.
                retVal = DB.ExecuteScalar(strSQL).ToString();
            }
            catch (Exception e)
            {

            }


            return retVal;

        }

        /// <summary>
        /// 获取组织资料表
        /// </summary>
        public DataTable getOrganiztionsData()
        {
            // The columns are declared before filling, so a caller still gets the expected schema
            // when the query fails or no provider matches.
            DataTable dt = new DataTable();
            dt.Columns.Add("org_key");
            dt.Columns.Add("up_org_key");
            dt.Columns.Add("org_name");
            dt.Columns.Add("isdelete", typeof(int));
            dt.Columns.Add("fullname");
            string sql = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {

                // Only rows not marked deleted are kept, and they are sorted by the length of
                // org_pathkey, shorter paths first.
                sql = "SELECT  org_key, up_org_key, org_name, isdelete, " +
             "CASE WHEN up_org_key = '' THEN  org_name " +
             "  ELSE substring(serial_name, 1, datalength(serial_name)) + '\\' + substring(org_name, 1, datalength(org_name)) " +
             "  END AS fullname FROM organization_group WHERE (isdelete IS NULL OR isdelete = 0)" +
             " ORDER BY  DATALENGTH(org_pathkey)";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                sql = "SELECT  org_key, up_org_key, org_name, isdelete, " +
                "CASE WHEN up_org_key is null THEN  org_name " +
                 "  ELSE CONCAT(CONCAT(substr(organization_group.serial_name, 1, length(organization_group.serial_name)), '\\'), organization_group.org_name) " +
                 "  END AS fullname FROM organization_group WHERE (isdelete IS NULL OR isdelete = 0)" +
                 " ORDER BY length(org_pathkey)";
            }
            try
            {
                DB.GetDataTable("organizations", sql, dt);
            }
            catch (Exception e)
            {

            }

            return dt;
        }

        public DataTable getOrganiztionsDataByUser(string user_key)
        {
            // Gets an extra SQL condition on alias a and column org_key for this user from
            // SecurityBase; it is appended after the isdelete filter, so it has to fit there in
            // the WHERE clause.
            String strSql_r = SecurityBase.getBindOrganizationSQLCondition(user_key, false, "a", "org_key", DB);
            DataTable dt = new DataTable();
            dt.Columns.Add("org_key");
            dt.Columns.Add("up_org_key");
            dt.Columns.Add("org_name");
            dt.Columns.Add("isdelete", typeof(int));
            dt.Columns.Add("fullname");
            string sql = "";
            if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.SQLServer))
            {

                // The full name comes from the vorg view for each row, and product_count from the
                // vorg_product_count view through a left join, so organisations without products
                // are kept.
                sql = "SELECT  a.org_key, a.up_org_key, a.org_name, a.isdelete, (SELECT fullname FROM vorg WHERE vorg.org_key = a.org_key) AS fullname, b.product_count FROM organization_group a " +
                       " LEFT OUTER JOIN vorg_product_count b ON a.org_key = b.org_key " +
             " WHERE (a.isdelete IS NULL OR a.isdelete = 0) " + strSql_r + " ORDER BY  DATALENGTH(org_pathkey)";
            }
            else if (DB.ProviderName == EnumDescription.GetEnumDescription(DataBaseProviderType.MySql))
            {
                sql = "SELECT  a.org_key, a.up_org_key, a.org_name, a.isdelete, (SELECT fullname FROM vorg WHERE vorg.org_key = a.org_key) AS fullname, b.product_count FROM organization_group a " +
                       " LEFT OUTER JOIN vorg_product_count b ON a.org_key = b.org_key " +
                 " WHERE (a.isdelete IS NULL OR a.isdelete = 0) " + strSql_r + " ORDER BY  length(org_pathkey)";
            }
            try
            {
                DB.GetDataTable("organizations", sql, dt);
            }
            catch (Exception e)
            {

            }

            return dt;
        }

        public List<ArrayList> readData(string sql)
        {
            // Each row becomes one ArrayList of the raw field values in column order, not
            // converted to strings, so database nulls stay as DBNull.
            List<ArrayList> ls = new List<ArrayList>(0);
            DbDataReader dr  = DB.ExecuteReader(sql);
            
            // A null reader from the adapter gives an empty list.
            if (dr != null)
            {
                try
                {
                    while (dr.Read())
                    {
                        ArrayList ar = new ArrayList();
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            ar.Add(dr[i]);
                        }
                        ls.Add(ar);
                    }
                }
                catch (Exception e)
                {

                }
                finally {
                    // The reader is always closed in this branch, including when reading fails
                    // part way; rows read before the failure stay in the list.
                    if(dr != null)
                    {
                        dr.Close();
                    }
                }
            }
            
            return ls;
        }

        public string getUserFullName(string users_key)
        {
            // Returns the user's disaplay_name, or an empty string if the lookup throws or its
            // result cannot be converted.
            string retVal = "";
            String strSQL = "";
            strSQL = "select disaplay_name from users where users_key='" + EscapeSqlValue(users_key) + "'";
            try
            {
                retVal = DB.ExecuteScalar(strSQL).ToString();
            }
            catch (Exception e)
            {

            }


            return retVal;

        }

        /// <summary>
        /// 获取使用者资料
        /// </summary>
        public DataTable getUsersData()
        {
            // The declared columns give callers a fixed schema even when the fill fails.
            DataTable dt = new DataTable();
            dt.Columns.Add("users_key");
            dt.Columns.Add("disaplay_name");
            dt.Columns.Add("employee_id");
            dt.Columns.Add("org_key");
            dt.Columns.Add("org_full_name");
            // Leaves out deleted users and the row keyed 'administrator_user_key'; the
            // organisation full name comes from the vorg view.
            string sql = "select users_key, disaplay_name, employee_id, org_key,(SELECT fullname  FROM vorg b WHERE b.org_key = a.org_key) AS org_full_name  from users a where (isdelete is null or isdelete=0) and users_key<>'administrator_user_key'";
            try
            {
                DB.GetDataTable("users", sql, dt);
            }
            catch (Exception e)
            {

            }

            return dt;
        }

        public DataTable getAllUsersBindOrgRightData(string users_key)
        {
             // Same query as getUsersData, narrowed by the organisation condition that
             // SecurityBase builds for the given user on alias a's org_key.
             string whereCondition = SecurityBase.getBindOrganizationSQLCondition(users_key, false, "a", "org_key", this.DB);
            DataTable dt = new DataTable();
            dt.Columns.Add("users_key");
            dt.Columns.Add("disaplay_name");
            dt.Columns.Add("employee_id");
            dt.Columns.Add("org_key");
            dt.Columns.Add("org_full_name");
            string sql = "select users_key, disaplay_name, employee_id, org_key,(SELECT fullname  FROM vorg b WHERE b.org_key = a.org_key) AS org_full_name  from users a where (isdelete is null or isdelete=0) and users_key<>'administrator_user_key' " + whereCondition;
            try
            {
                DB.GetDataTable("users", sql, dt);
            }
            catch (Exception e)
            {

            }

            return dt;
        }
    }

}
