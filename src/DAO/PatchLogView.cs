/*
 * Searches patch_log for rows whose chosen column contains a text fragment, limited to the
 * organizations bound to a given user key. Search builds the SQL text and fills one DataTable that
 * the instance creates once and reuses for every call. If the query fails, the error is logged and
 * the same table is still returned.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using log4net;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// 补丁部署日志的视图
    /// </summary>
    public class PatchLogView
    {
        private DBAdapter DB;
        /// <summary>
        /// The same instance is passed to GetDataTable on every Search and handed back by
        /// reference, so callers holding it see whatever later searches put into it.
        /// </summary>
        private DataTable _tableView;
        public DataTable tableView
        {
            get
            {
                return _tableView;
            }
        }
        public PatchLogView(DBAdapter db)
        {
            DB = db;
            _tableView = new DataTable();
        }

        public virtual DataTable Search(string ColumnName, string value, string userKey, bool unPatchOnly)
        {
            // Only letters, digits, underscore and dot survive, so "org_key; x" becomes "org_keyx"
            // and a null column name becomes empty.
            string safeColumn = Regex.Replace(ColumnName ?? "", @"[^A-Za-z0-9_\.]", "");
            // Single quotes are doubled for the quoted LIKE literal, so O'Neil becomes O''Neil.
            string safeValue = (value ?? "").Replace("'", "''");
            string sqlCmd = "SELECT patch_log.* FROM patch_log where "
               + safeColumn + " like '%" + safeValue + "%' "
               + SecurityBase.getBindOrganizationSQLCondition(userKey, false, "patch_log", "org_key", DB);

            if (unPatchOnly)
            {
                if (sqlCmd.IndexOf("where") != -1)
                    sqlCmd += " and unpatch_qty>0 ";
                else
                    sqlCmd += " where unpatch_qty>0";
            }

            try
            {
                DB.GetDataTable("PatchLogView", sqlCmd, this.tableView);
            }
            catch (Exception SQLexp)
            {
                // The exception is logged and not rethrown, so a failed query still returns
                // tableView with its earlier contents.
                BaseException excp = new ExecuteSQLCommandException("Search PatchLogView failed");
                excp.LogTextError(SQLexp);
            }
            return this.tableView;
        }
    }
}
