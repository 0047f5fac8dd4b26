/*
 * Reads asset check records from the asset_check_main table into one DataTable owned by the
 * instance. It can return all undeleted rows, or only those whose chosen column contains a given
 * text. Both searches reuse that table, log a database failure instead of throwing, and return the
 * table either way. Each row also carries asset_check_differential, which is the total quantity
 * minus the checked quantity.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using BelbeTraSystem.Data;
using BelbeTraSystem;

namespace BelbeTra.BLL.DAO
{
	public class AssetCheckListView
	{
        private DBAdapter DB = null;
        /// <summary>
        /// Created once in the constructor and passed to each GetDataTable call, so tableView
        /// returns this same object after every search.
        /// </summary>
        private DataTable _tableView;

        public System.Data.DataTable tableView
        {
            get { return _tableView; }
        }

        public AssetCheckListView(DBAdapter db)
		{
            DB = db;
		    _tableView = new DataTable();
		}

        public virtual System.Data.DataTable Search()
        {
            String strQuery = string.Empty;
            // A row counts as undeleted when isdelete is 0 or NULL, and only the first eight
            // characters of asset_check_date are returned.
            strQuery = "SELECT asset_check_main_key, asset_check_name, substring( asset_check_date,1,8) asset_check_date, asset_total_quantity, asset_check_quantity, asset_finish_date, asset_checked, isdelete, asset_total_quantity - asset_check_quantity AS asset_check_differential FROM  asset_check_main where (isdelete = 0) OR (isdelete IS NULL);";
            try
            {
                DB.GetDataTable("AssetCheckListView", strQuery, tableView);
            }
            catch (Exception e)
            {
                // The failure is only logged, and the caller still gets tableView back as it
                // stands.
                ExecuteSQLCommandException exc = new ExecuteSQLCommandException("Search AssetCheckListView failed");
                exc.LogTextError(e);
            }
            finally
            {
            }
            return tableView;
        }

        public virtual System.Data.DataTable Search(string ColumnName, string ColumnValue)
        {
            String strQuery = string.Empty;
            // The column name keeps only letters, digits, underscores and dots, so
            // "a.asset_check_name" passes unchanged while spaces and quotes are dropped. The value
            // has each single quote doubled, so O'Brien becomes O''Brien.
            string safeColumn = Regex.Replace(ColumnName ?? "", @"[^A-Za-z0-9_\.]", "");
            string safeValue = (ColumnValue ?? "").Replace("'", "''");
            strQuery = "SELECT asset_check_main_key, asset_check_name, substring( asset_check_date,1,8) asset_check_date, asset_total_quantity, asset_check_quantity, substring( asset_finish_date,1,8) asset_finish_date, asset_checked, isdelete, asset_total_quantity - asset_check_quantity AS asset_check_differential FROM  asset_check_main ";
            // The value is matched anywhere in the column, and a null or empty value gives '%%',
            // which matches every non-null value in that column.
            strQuery += " where " + safeColumn + " like '%" + safeValue + "%' and isnull(isdelete,0)=0";
            strQuery = BelbeTra.DAL.ConnectionManager.TransSQL(strQuery);
            try
            {
                DB.GetDataTable("AssetCheckListView", strQuery, tableView);
            }
            catch (Exception e)
            {
                ExecuteSQLCommandException exc = new ExecuteSQLCommandException("Search AssetCheckListView failed");
                exc.LogTextError(e);
            }
            finally
            {
            }
            return tableView;
        }
	}
}
