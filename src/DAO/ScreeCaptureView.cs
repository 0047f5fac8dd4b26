/*
 * Loads audit rows from the belbetra table for a comma-separated list of computer names into the
 * single DataTable the object holds. Subqueries add organization full name and user display name,
 * and a user-based organization condition is appended.
 */
using System;
using System.Data;
using BelbeTraSystem;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL.DAO
{
    public class ScreeCaptureView
    {
        private DBAdapter DB;
        private DataTable _tableView;

        public ScreeCaptureView(DBAdapter db)
        {
            DB = db;
            _tableView = new DataTable();
        }
        public DataTable tableView
        {
            get
            {
                return _tableView;
            }
        }
        public DataTable getData(string Computers, string users_key)
        {
            // Quotes are doubled, then each comma becomes "','", so "PC1,PC2" yields 'PC1','PC2'
            // inside IN.
            Computers = Computers.Replace("'", "''");
            if (Computers.IndexOf(",") != -1)
            {
                Computers = Computers.Replace(",", "','");
            }
            string scoundition = SecurityBase.getBindOrganizationSQLCondition1(users_key, false, "a", "organization_key", DB);
            // audit_date is split by position into characters 1–8 and 9–16.
            string strSql = @"SELECT         (SELECT         b.fullname  FROM              vorg b  WHERE          b.org_key = a.organization_key) AS fullname,  (SELECT         c.disaplay_name FROM users c     WHERE          c.users_key = a.userkey) AS disaplay_name, computername, ip,audit_date,substring( audit_date,1,8) AS audit_date1, substring(audit_date,9,8) AS audit_time1  FROM             belbetra a WHERE (computername IN ('" + Computers + "') and isnull(a.isdelete,0)=0 and isnull(recorddisable,'N')='N') " + scoundition;
            try
            {
                strSql = SQL.getDAL().ConverToMySQL(strSql, true);
                DB.GetDataTable("ScreenCaptureView", strSql, tableView);
            }
            catch (Exception e)
            {
                // Unlike Reports, errors here are logged regardless of debug mode, and the table
                // is returned as filled so far.
                new ExecuteSQLCommandException("Search ScreenCaptureView failed").LogTextError(e);
            }

            return tableView;
        }
    }
}
