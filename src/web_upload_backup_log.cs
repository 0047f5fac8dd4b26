/*
 * Provides search, keyword filtering, deletion and transfer for web upload backup log records. One
 * service covers the live table web_upload_backup_log and the other its archive
 * web_upload_backup_log_history. Transfer copies chosen live rows into the archive and removes
 * them from the live table in one transaction. Both services take keys as a comma-separated string
 * of quoted values, which BindKeys turns into numbered parameters. Search reads rows in a date
 * range, adds an organization condition, maps columns to entity properties by name and keeps a
 * row-number window. FilterData then narrows that list in memory by keyword and can copy the
 * result into a shared list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data.SqlTypes;
using BelbeTraLibrary;
using BelbeTra.Entity;
using BelbeTra.DAL;
using System.Globalization;
using System.Data.Common;
using System.Reflection;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;

namespace BelbeTra.BLL
{
    //web使用紀錄 歷史記錄備份service
    public class web_upload_backup_log_historyService : BaseService
    {
        private static string BindKeys(DbCommand cmd, string keys)
        {
            List<string> names = new List<string>();
            foreach (string item in (keys ?? string.Empty).Split(','))
            {
                string value = item.Trim();
                if (value.Length == 0)
                    continue;
                if (value.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
                    value = value.Substring(1);
                if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                DbParameter p = cmd.CreateParameter();
                // Numbering by names.Count keeps names unique and gap-free even when blank items
                // were skipped.
                p.ParameterName = "@key" + names.Count;
                p.Value = value;
                cmd.Parameters.Add(p);
                names.Add(p.ParameterName);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int Delete(string keys, out string errMsg)
        {
            // Returns the affected-row count from ExecuteNonQuery, or -1 with the exception
            // message in errMsg when anything in the try block throws.
            int org = -1;
            errMsg = string.Empty;

            try
            {
                // The command is created with empty text so BindKeys can attach parameters before
                // the text that names them is set.
                DbCommand cmd = this.conn.GetSqlStringCommond(string.Empty);
                string sql = string.Format(@"
DELETE FROM web_upload_backup_log_history 
      WHERE serial IN ({0}); ", BindKeys(cmd, keys));
                cmd.CommandText = sql;

                org = this.conn.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return org;
        }

        /// <summary>
        /// 查詢
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="starRowNum"></param>
        /// <param name="endRowNum"></param>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public List<web_upload_backup_log_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // SecurityBase.org_auth supplies a condition on the organization_key column, which is
            // spliced into the inner WHERE clause as {3}.
            string security_org = SecurityBase.org_auth(mUserKey, false, "web_upload_backup_log_history", "organization_key");
            DateTime now = DateTime.Now;
            // A blank organization_key, or a blank or null custodian_org, is shown as the
            // localized PCLIST_DEPARTMENT text. The date bounds are each day in yyyyMMdd followed
            // by 000000000 or 235959999. This gives 17-digit strings, so BETWEEN spans from the
            // first value of the start day to the last value of the end day.
            string users_sql = string.Format(@"
SELECT serial, computer_guid, belbetra_serial, computer_name, organization_key, userid, custodian, 
       CASE WHEN organization_key = '' THEN N'{0}' ELSE organization_name END AS organization_name, 
       CASE WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}' ELSE custodian_org END AS custodian_org, 
       loginid, audit_date, modify_date, 
       browser, url_address, url_title, filepath, filebakpath, filesize
FROM ( 
       SELECT serial, computer_guid, belbetra_serial, computer_name, loginid, userid, organization_name, organization_key, custodian, custodian_org, audit_date, modify_date, browser, url_address, url_title, filepath, filebakpath, filesize
       FROM web_upload_backup_log_history 
       WHERE (audit_date <> '' AND audit_date IS NOT NULL) 
             AND audit_date BETWEEN '{1}' AND '{2}' 
             {3}
     ) AS mDT1; "
, mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"), BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "000000000", EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "235959999", security_org);

            List<web_upload_backup_log_history> org = new List<web_upload_backup_log_history>();
            using (DbCommand mAdapter = this.conn.GetSqlStringCommond(users_sql))
            {
                DbDataReader mDR = this.conn.ExecuteReader(mAdapter);
                int rowno = 1;
                try
                {
                    // Maps each entity property name to its column ordinal once, before rows are
                    // read. GetOrdinal throws for a property with no column of that name, and the
                    // empty catch skips it, so such properties are never set by this search.
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mProps = typeof(web_upload_backup_log_history).GetProperties();
                    //先把屬性存入Dictionary
                    Array.ForEach(mProps, p =>
                    {
                        try
                        {
                            int index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception ex)
                        {
                            ;
                        }
                    });

                    while (mDR.Read())
                    {
                        // rowno numbers rows from 1, and the window is inclusive. With starRowNum
                        // 3 and endRowNum 4, rows 1 and 2 are skipped. Row 3 is added and rowno
                        // becomes 4; row 4 is added, rowno becomes 5, which exceeds 4, and the
                        // loop breaks.
                        if (starRowNum <= rowno++)
                        {
                            var mData = new web_upload_backup_log_history();
                            Array.ForEach(mProps, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    object v = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, v);
                                }
                            });
                            org.Add(mData);
                            if (rowno > endRowNum)
                                break;
                        }
                    }
                }
                finally
                {
                    // Reached after a full read, an early break at endRowNum or an exception; the
                    // command is cancelled before the reader is closed.
                    mAdapter.Cancel();
                    mDR.Close();
                }

            }

            return org;
        }

        /// <summary>
        /// 過濾關鍵字，並拷貝到另外一個集合
        /// </summary>
        /// <param name="mKeyWord">關鍵字</param>
        /// <param name="source">處理來源</param>
        /// <param name="destination">過濾結果存放集合</param>
        /// <returns></returns>
        public List<web_upload_backup_log_history> FilterData(string mKeyWord, List<web_upload_backup_log_history> source, List<web_upload_backup_log_history> destination)
        {
            DateTime now = DateTime.Now;

            // With a null or empty keyword the source list itself is returned, not a copy, so
            // later changes to the result also change source.
            List<web_upload_backup_log_history> results = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // Locking on source keeps other code that locks the same list from changing it
                // during the scan. A row matches when any of the twelve text fields contains the
                // keyword, ignoring case.
                lock (source)
                {
                    results = source.Where(pv =>
                                 pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.browser.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.url_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.url_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.filepath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.fileextension.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.filebakpath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                              ).ToList();
                }
            }

            // When destination is given, it is cleared and refilled under its own lock, so a
            // shared list ends up holding just this result.
            if (destination != null)
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(results);
                }
            return results;
        }

    }//end of class

    /// <summary>
    /// web使用紀錄logService
    /// </summary>
    public class web_upload_backup_logService : BaseService
    {
        private static string BindKeys(DbCommand cmd, string keys)
        {
            List<string> names = new List<string>();
            foreach (string item in (keys ?? string.Empty).Split(','))
            {
                string value = item.Trim();
                if (value.Length == 0)
                    continue;
                if (value.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
                    value = value.Substring(1);
                if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@key" + names.Count;
                p.Value = value;
                cmd.Parameters.Add(p);
                names.Add(p.ParameterName);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// web使用紀錄搬遷功能
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int Transfer(string keys, out string errMsg)
        {
            // Moves the listed rows from web_upload_backup_log into the history table and returns
            // ExecuteNonQuery's count, or -1 with errMsg set on an exception.
            int org = -1;
            errMsg = string.Empty;

            try
            {
                DbCommand cmd = this.conn.GetSqlStringCommond(string.Empty);
                // Both statements use the same parameter names, so the delete removes exactly the
                // serials the insert copied. The insert has no column list, so the SELECT order
                // must match the history table's column order.
                string sql = string.Format(@"
INSERT INTO web_upload_backup_log_history 
SELECT serial, computer_guid, belbetra_serial, computer_name, loginid, userid, organization_name, organization_key, 
       custodian, custodian_org, audit_date, modify_date, browser, url_address, url_title, filepath, filebakpath, filesize
  FROM web_upload_backup_log
 WHERE serial IN ({0});
DELETE FROM web_upload_backup_log WHERE serial IN ({0}); ", BindKeys(cmd, keys));
                cmd.CommandText = sql;

                // The command runs inside a Trans, and Commit is reached only after it succeeds;
                // an exception skips Commit and goes to the catch.
                using (Trans tran = new Trans())
                {
                    org = this.conn.ExecuteNonQuery(cmd, tran);
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return org;
        }

        /// <summary>
        /// web使用紀錄刪除指定資料
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public int Delete(string keys, out string errMsg)
        {
            // Deletes the listed live rows without archiving them; returns the affected count, or
            // -1 with errMsg set.
            int org = -1;
            errMsg = string.Empty;

            try
            {
                DbCommand cmd = this.conn.GetSqlStringCommond(string.Empty);
                string sql = string.Format(@"
DELETE FROM web_upload_backup_log 
      WHERE serial IN ({0}); ", BindKeys(cmd, keys));
                cmd.CommandText = sql;

                org = this.conn.ExecuteNonQuery(cmd);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            return org;
        }

        /// <summary>
        /// web使用紀錄查詢
        /// </summary>
        /// <param name="BDateTime"></param>
        /// <param name="EDateTime"></param>
        /// <param name="starRowNum"></param>
        /// <param name="endRowNum"></param>
        /// <param name="mUserKey"></param>
        /// <param name="sgo"></param>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public List<web_upload_backup_log> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Same query as the history search but against the live table, with the same
            // organization condition, localized placeholders and 17-digit date bounds.
            string security_org = SecurityBase.org_auth(mUserKey, false, "web_upload_backup_log", "organization_key");
            DateTime now = DateTime.Now;
            string users_sql = string.Format(@"
SELECT serial, computer_guid, belbetra_serial, computer_name, organization_key, userid, custodian, 
       CASE WHEN organization_key = '' THEN N'{0}' ELSE organization_name END AS organization_name, 
       CASE WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}' ELSE custodian_org END AS custodian_org, 
       loginid, audit_date, modify_date, 
       browser, url_address, url_title, filepath, filebakpath, filesize
FROM ( 
       SELECT serial, computer_guid, belbetra_serial, computer_name, loginid, userid, organization_name, organization_key, custodian, custodian_org, audit_date, modify_date, browser, url_address, url_title, filepath, filebakpath, filesize
       FROM web_upload_backup_log 
       WHERE (audit_date <> '' AND audit_date IS NOT NULL) 
             AND audit_date BETWEEN '{1}' AND '{2}' 
             {3}
     ) AS mDT1; "
, mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"), BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "000000000", EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "235959999", security_org);

            List<web_upload_backup_log> org = new List<web_upload_backup_log>();
            using (DbCommand mAdapter = this.conn.GetSqlStringCommond(users_sql))
            {
                DbDataReader mDR = this.conn.ExecuteReader(mAdapter);
                int rowno = 1;
                try
                {
                    // Builds the property-to-ordinal map once; properties with no matching column,
                    // such as ones the query does not select, are left out by the empty catch.
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mProps = typeof(web_upload_backup_log).GetProperties();
                    //先把屬性存入Dictionary
                    Array.ForEach(mProps, p =>
                    {
                        try
                        {
                            int index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception ex)
                        {
                            ;
                        }
                    });

                    while (mDR.Read())
                    {
                        // Keeps rows numbered starRowNum through endRowNum inclusive, counting
                        // from 1; a starRowNum of 0 or 1 starts at the first row.
                        if (starRowNum <= rowno++)
                        {
                            var mData = new web_upload_backup_log();
                            Array.ForEach(mProps, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    object v = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, v);
                                }
                            });
                            org.Add(mData);
                            if (rowno > endRowNum)
                                break;
                        }
                    }
                }
                finally
                {
                    // Also reached on the early break and on an exception.
                    mAdapter.Cancel();
                    mDR.Close();
                }

            }

            return org;
        }

        /// <summary>
        /// 過濾關鍵字，並拷貝到另外一個集合
        /// </summary>
        /// <param name="mKeyWord">關鍵字</param>
        /// <param name="source">處理來源</param>
        /// <param name="destination">過濾結果存放集合</param>
        /// <returns></returns>
        public List<web_upload_backup_log> FilterData(string mKeyWord, List<web_upload_backup_log> source, List<web_upload_backup_log> destination)
        {
            DateTime now = DateTime.Now;

            // An empty keyword returns source itself; otherwise a new filtered list is built while
            // source is locked.
            List<web_upload_backup_log> results = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    // Matching is a case-insensitive substring search over twelve text fields of
                    // each entry.
                    results = source.Where(pv =>
                                 pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.browser.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.url_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.url_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.filepath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.fileextension.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                 || pv.filebakpath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                              ).ToList();
                }
            }

            // When destination is passed, its contents are replaced with the result under its own
            // lock.
            if (destination != null)
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(results);
                }
            return results;
        }

    }//end of class
}
