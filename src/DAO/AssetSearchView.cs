/*
 * Searches assets and, when exactly one row comes back, copies that row into the instance's string
 * fields. Callers set filter fields through the properties first. Each search turns every non-null
 * filter field into an equality condition, clears all fields, runs the query, and binds the row if
 * only one was returned. After a search, the fields therefore describe the result rather than the
 * filter. Two searches read the assets table by custodian, and one reads the asset, assign and
 * product tables. Errors are logged and tableView is returned anyway.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using BelbeTra.BLL;
using BelbeTra.DAL;
using BelbeTraSystem.Data;
using BelbeTraSystem;

namespace BelbeTra.BLL.DAO
{
	public class AssetSearchView
	{
        private DBAdapter DB = null;
        /// <summary>
        /// Exposed through tableView and refilled or replaced by each search.
        /// </summary>
        private DataTable _tableView;

        private String _asset_key;
        /// <summary>
        /// Like the other settable properties, the getter turns a null field into "" and the setter
        /// ignores null. A filter set once therefore stays until ClearFields or a search resets it,
        /// and setting "" still adds a condition that matches empty values.
        /// </summary>
        public String asset_key
        {
            get
            {

                if (_asset_key != null) return _asset_key;
                else return "";
            }
            set
            {
                if (value != null) _asset_key = (String)value;
            }
        }

        private String _assetnumber;
        public String assetnumber
        {
            get
            {

                if (_assetnumber != null) return _assetnumber;
                else return "";
            }
            set
            {
                if (value != null) _assetnumber = (String)value;
            }
        }

        private String _assign_key;
        /// <summary>
        /// Read-only, like organization_key, users_key and product_type_name, because these fields
        /// are filled only by BindRow.
        /// </summary>
        public String assign_key
        {
            get
            {

                if (_assign_key != null) return _assign_key;
                else return "";
            }
        }

        private String _organization_key;
        public String organization_key
        {
            get
            {

                if (_organization_key != null) return _organization_key;
                else return "";
            }
        }

        private String _org_name;
        public String org_name
        {
            get
            {

                if (_org_name != null) return _org_name;
                else return "";
            }
            set
            {
                if (value != null) _org_name = (String)value;
            }
        }

        private String _users_key;
        public String users_key
        {
            get
            {

                if (_users_key != null) return _users_key;
                else return "";
            }
        }

        private String _user_name;
        public String user_name
        {
            get
            {

                if (_user_name != null) return _user_name;
                else return "";
            }
            set
            {
                if (value != null) _user_name = (String)value;
            }
        }

        private String _product_name;
        public String product_name
        {
            get
            {

                if (_product_name != null) return _product_name;
                else return "";
            }
            set
            {
                if (value != null) _product_name = (String)value;
            }
        }

        private String _product_type_name;
        public String product_type_name
        {
            get
            {

                if (_product_type_name != null) return _product_type_name;
                else return "";
            }
        }

        /// <summary>
        /// SearchAssign replaces the underlying table with the one its query returns, while the
        /// other searches pass the current table to GetDataTable. A reference taken before
        /// SearchAssign can therefore differ from the one afterwards.
        /// </summary>
        public System.Data.DataTable tableView
        {
            get { return _tableView; }
        }

        public AssetSearchView(DBAdapter db)
        {
            DB = db;
            _tableView = new DataTable();
            
        }

        /// <summary>
        /// Limits assets to those whose asset_key appears in computer_relation for the given
        /// serial. organization_key is the custodian organization when it is non-empty, otherwise
        /// the custodian user's org_key, and org_name makes the same choice through vorg. For
        /// example, custodian_orgkey '' with custodian_userkey U1 yields U1's organization.
        /// </summary>
        public virtual System.Data.DataTable SearchAssign(string serial)
        {
            string Where = string.Empty;
            string sql = string.Format(@"select table1.* from (select asset_key,asset_id as assetnumber,'' as assign_key
,case when isnull(a.custodian_orgkey,'')='' then (select org_key from users where users_key=a.custodian_userkey)
 else a.custodian_orgkey end as organization_key
, custodian_userkey as users_key 
, equipment_name as product_name 
,(select product_type_name from product_type where product_type_key=a.equipment_type_key) as product_type_name 
,(SELECT disaplay_name FROM users WHERE users_key = a.custodian_userkey) AS disaplay_name
,case when isnull(a.custodian_orgkey,'')='' then 
(select fullname from vorg inner join users on vorg.org_key=users.org_key where users_key=a.custodian_userkey)
 else (select fullname from vorg where vorg.org_key=a.custodian_orgkey) end AS org_name 
from assets a where asset_key in (select asset_key from computer_relation
 where belbetra_serial ='{0}')) table1 ", EscapeSql(serial));
            // Each condition compares against a column of the derived table1, so user_name filters
            // on disaplay_name and org_name on the computed fullname.
            if (_product_name != null) Where += " And product_name ='" + EscapeSql(_product_name) + "' ";
            if (_user_name != null) Where += " And disaplay_name ='" + EscapeSql(_user_name) + "' ";
            if (_org_name != null) Where += " And org_name ='" + EscapeSql(_org_name) + "' ";
            if (_assetnumber != null) Where += " And assetnumber='" + EscapeSql(_assetnumber) + "' ";
            if (_asset_key != null) Where += " And asset_key='" + EscapeSql(_asset_key) + "' ";
            if (Where != "")
            {
                // For " And assetnumber='A1' " the leading And is removed, giving " where
                // assetnumber='A1' ", and any later conditions keep their And.
                Where = " where " + getWhereString(Where);
                sql += Where;
            }
            // Without an assetnumber filter, rows are ordered by length and then by value, so A2
            // comes before A10. Other providers get no ORDER BY.
            if (_assetnumber == null)
            {
                if (DB.ProviderName == "System.Data.SqlClient")
                    sql += " ORDER BY  LEN(assetnumber), assetnumber ";
                else if (DB.ProviderName == "System.Data.OracleClient")
                    sql += " ORDER BY  length(assetnumber), assetnumber ";
                // ConverToMySQL runs only in this branch, so a query filtered by assetnumber is
                // sent without that conversion.
                sql = SQL.getDAL().ConverToMySQL(sql, true);
            }

            try
            {
                // The filters are already built into sql at this point. The fields are cleared
                // before the query and stay cleared if it fails.
                ClearFields();
                // If the call throws, _tableView keeps its previous table.
                _tableView = DB.GetDataTable(sql);
                // Only a single match is bound into the fields, while zero or several rows leave
                // them null.
                if (tableView.Rows.Count == 1) BindRow(0);
            }
            catch (Exception e)
            {
                ExecuteSQLCommandException exc = new ExecuteSQLCommandException("Search AssetSearchView failed");
                exc.LogTextError(e);
            }
            finally
            {
            }
            return tableView;
        }

        public virtual System.Data.DataTable Search()
        {
            string Where = string.Empty;
            // Uses the asset, assign and product tables and keeps only assets with isscrap 'N' and
            // isdelete 0. The left join keeps unassigned assets, with null organization and user
            // columns. Unlike the other two searches, this query is not passed through
            // ConverToMySQL.
            string sql = "select table1.* from (SELECT         a.asset_key, a.assetnumber, a.assign_key, b.organization_key, b.users_key,  c.product_name, d.product_type_name,  (SELECT         e.disaplay_name  FROM              users e  WHERE      " +
"    e.users_key = b.users_key) AS disaplay_name,  (SELECT         f.fullname FROM              vorg f  WHERE          b.organization_key = f.org_key) AS org_name  FROM             asset a LEFT OUTER JOIN assign b ON a.assign" +
"_key = b.assign_key INNER JOIN  product c ON a.product_key = c.product_key INNER JOIN  product_type d ON c.product_type_key = d.product_type_key  WHERE         (a.isscrap" +
" = 'N') AND (a.isdelete = 0)) table1 ";
            if (_product_name != null) Where += " And product_name ='" + EscapeSql(_product_name) + "' ";
            if (_user_name != null) Where += " And disaplay_name ='" + EscapeSql(_user_name) + "' ";
            if (_org_name != null) Where += " And org_name ='" + EscapeSql(_org_name) + "' ";
            if (_assetnumber != null) Where += " And assetnumber='" + EscapeSql(_assetnumber) + "' ";
            if (_asset_key != null) Where += " And asset_key='" + EscapeSql(_asset_key) + "' ";
            if (Where != "")
            {
                Where = " where " + getWhereString(Where);
                sql += Where;
            }
            if (_assetnumber == null)
            {
                switch (DB.ProviderName)
                {
                    case "System.Data.SqlClient":
                        sql += " ORDER BY  LEN(assetnumber), assetnumber ";
                        break;
                    case "System.Data.OracleClient":
                        sql += " ORDER BY  LENGTH(assetnumber), assetnumber ";
                        break;
                }
            }
            try
            {
                ClearFields();
                DB.GetDataTable("AssetSearchView", sql, tableView);
                if (tableView.Rows.Count == 1) BindRow(0);
            }
            catch (Exception e)
            {
                ExecuteSQLCommandException exc = new ExecuteSQLCommandException("Search AssetSearchView failed");
                exc.LogTextError(e);
            }
            finally
            {
            }
            return tableView;
        }

        public virtual System.Data.DataTable SearchByLoginUser(String user_key)
        {
            string Where = string.Empty;
            string condition = "";
            // Uses the same custodian-based derived table as SearchAssign, but without the serial
            // restriction.
            string sql = @"select table1.* from (select asset_key,asset_id as assetnumber,'' as assign_key
,case when isnull(a.custodian_orgkey,'')='' then (select org_key from users where users_key=a.custodian_userkey)
 else a.custodian_orgkey end as organization_key
, custodian_userkey as users_key 
, equipment_name as product_name 
,(select product_type_name from product_type where product_type_key=a.equipment_type_key) as product_type_name 
,(SELECT disaplay_name FROM users WHERE users_key = a.custodian_userkey) AS disaplay_name
,case when isnull(a.custodian_orgkey,'')='' then 
(select fullname from vorg inner join users on vorg.org_key=users.org_key where users_key=a.custodian_userkey)
 else (select fullname from vorg where vorg.org_key=a.custodian_orgkey) end AS org_name 
from assets a ) table1 ";
            if (_product_name != null) Where += " And product_name ='" + EscapeSql(_product_name) + "' ";
            if (_user_name != null) Where += " And disaplay_name ='" + EscapeSql(_user_name) + "' ";
            if (_org_name != null) Where += " And org_name ='" + EscapeSql(_org_name) + "' ";
            if (_assetnumber != null) Where += " And assetnumber='" + EscapeSql(_assetnumber) + "' ";
            if (_asset_key != null) Where += " And asset_key='" + EscapeSql(_asset_key) + "' ";
            if (Where != "")
            {
                Where = " where " + getWhereString(Where);
                sql += Where;
                // The second argument is false when a WHERE clause has already been appended and
                // true when none was.
                condition = SecurityBase.getBindOrganizationSQLCondition(user_key, false, "table1", "organization_key", DB);
            }
            else
            {
                condition = SecurityBase.getBindOrganizationSQLCondition(user_key, true, "table1", "organization_key", DB);
            }
            // The organization condition goes after the filters and before any ORDER BY.
            sql += condition;
            if (_assetnumber == null)
            {
                switch (DB.ProviderName)
                {
                    case "System.Data.SqlClient":
                        sql += " ORDER BY  LEN(assetnumber), assetnumber ";
                        break;
                    case "System.Data.OracleClient":
                        sql += " ORDER BY  LENGTH(assetnumber), assetnumber ";
                        break;
                }
                sql = SQL.getDAL().ConverToMySQL(sql, true);
            }
            try
            {
                ClearFields();
                DB.GetDataTable("AssetSearchView", sql, tableView);
                if (tableView.Rows.Count == 1) BindRow(0);
            }
            catch (Exception e)
            {
                ExecuteSQLCommandException exc = new ExecuteSQLCommandException("Search AssetSearchView failed");
                exc.LogTextError(e);
            }
            finally
            {
            }
            return tableView;
        }

        /// <summary>
        /// Throws if row i does not exist or a listed column is missing from the result, which is
        /// why the searches call it only when exactly one row is present.
        /// </summary>
        public virtual void BindRow(int i)
        {
            ClearFields();
            // A database NULL is read as DBNull, whose ToString is "", so the field becomes ""
            // rather than null. A later search with unchanged fields then filters on = ''.
            if (tableView.Rows[i]["asset_key"] != null) _asset_key = (String)tableView.Rows[i]["asset_key"].ToString();
            if (tableView.Rows[i]["assetnumber"] != null) _assetnumber = (String)tableView.Rows[i]["assetnumber"].ToString();
            if (tableView.Rows[i]["assign_key"] != null) _assign_key = (String)tableView.Rows[i]["assign_key"].ToString();
            if (tableView.Rows[i]["org_name"] != null) _org_name = (String)tableView.Rows[i]["org_name"].ToString();
            if (tableView.Rows[i]["organization_key"] != null) _organization_key = (String)tableView.Rows[i]["organization_key"].ToString();
            if (tableView.Rows[i]["product_name"] != null) _product_name = (String)tableView.Rows[i]["product_name"].ToString();
            if (tableView.Rows[i]["product_type_name"] != null) _product_type_name = (String)tableView.Rows[i]["product_type_name"].ToString();
            // The disaplay_name column feeds user_name, matching the column its filter compares
            // against.
            if (tableView.Rows[i]["disaplay_name"] != null) _user_name = (String)tableView.Rows[i]["disaplay_name"].ToString();
            if (tableView.Rows[i]["users_key"] != null) _users_key = (String)tableView.Rows[i]["users_key"].ToString();
        }

        /// <summary>
        /// Resets every field to null, which both drops all search filters and clears the bound
        /// row.
        /// </summary>
        public virtual void ClearFields()
        {
            _asset_key = null;
            _assetnumber = null;
            _assign_key = null;
            _org_name = null;
            _organization_key = null;
            _product_name = null;
            _product_type_name = null;
            _user_name = null;
            _users_key = null;
        }

        /// <summary>
        /// Removes "And" only between position 0 and the first "=", so only the first condition's
        /// prefix is stripped. The conditions produced here always begin with And, so that is where
        /// it sits.
        /// </summary>
        private String getWhereString(String Where)
        {
            StringBuilder s = new StringBuilder(Where);
            return s.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }

        /// <summary>
        /// A null value gives "", and each single quote is doubled so the value stays inside its
        /// quoted literal.
        /// </summary>
        private static String EscapeSql(String value)
        {
            if (value == null) return "";
            return value.Replace("'", "''");
        }
	}
}
