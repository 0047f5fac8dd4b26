/*
 * Reads, filters, archives and deletes file audit records kept in a live table and a history
 * table, one service class per table, both using the connection supplied by BaseService. Each
 * Search overload builds SQL that limits rows to a yyyyMMdd range of affect_date, adds an
 * organization restriction from SecurityBase.org_auth, and then adds the caller's raw condition.
 * One overload returns the open reader; the other copies one window of rows into entity objects by
 * matching column names to property names. FilterData then narrows such a list in memory by
 * keyword. Transfor_file_change moves live rows into history by copying them before deleting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using BelbeTra.Entity;
using BelbeTra.DAL;

using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary.Enums;


namespace BelbeTra.BLL
{
    /// <summary>
    /// files_audit_logService 母層
    /// 
    /// Table: files_audit_log
    ///
    /// Fields:
    /// 
    ///	files_audit_log_key
    ///	computer_guid
    ///	computer_name
    ///	org_key
    ///	custodian
    ///	custodian_org
    ///	userid
    ///	ip
    ///	loginid
    ///	organization_name
    ///	rule_name
    ///	audit_type
    ///	audit_action
    ///	audit_mode
    ///	audit_value
    ///	affect_file
    ///	affect_date
    ///	affect_time
    ///	affect_filepath
    ///	affect_filesize
    ///	affect_filetype
    ///	affectuser
    ///	process
    ///	extstorname
    ///	extstorusbid
    ///	uncpath
    ///	drivetype
    ///	belbetra_serial
    ///	affect_file_unicode
    ///	affect_filepath_unicode
    /// </summary>
    public class files_audit_logService : BaseService
    {

        #region 建構子
        public files_audit_logService() {}
        #endregion
        #region files_audit_log相關
        /// <summary>
        /// Returns live audit rows as a DataTable, newest first; only keyWord is bound as a
        /// parameter, while column and orgAuth become part of the SQL text.
        /// </summary>
        public DataTable GetFilesAuditLogs(string column, string keyWord, string orgAuth)
        {
            // orgAuth is appended right after the LIKE test, so it must be empty or start with a
            // connector such as AND; the ORDER BY joins affect_date and affect_time into one
            // string, so the descending sort is by that text.
            SqlCommand cmd = new SqlCommand(string.Format(
                        @"select files_audit_log_key,computer_guid,ip,userid,computer_name,
                        loginid,organization_name,org_key,rule_name,audit_type,audit_action,audit_mode,
                        audit_value,affect_file,affect_date,affect_time,affect_filepath,affectuser 
                        from files_audit_log where {0} like @keyWord " + orgAuth + @" order by 
                        (affect_date+affect_time) desc", column));

            // Wrapping the keyword in % makes LIKE match it anywhere in the column, so "abc"
            // matches "xabcx"; an empty keyword becomes "%%" and matches every non-null value.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Loads the live rows whose keys appear in changeKeys and maps 18 of their columns onto
        /// new files_audit_log objects, in the order the DataTable holds them.
        /// </summary>
        public IList<files_audit_log> GetFilesAuditLog(string changeKeys, Trans tran)
        {
            IList<files_audit_log> list = new List<files_audit_log>();
            // changeKeys goes inside one pair of quotes in the IN list, so several keys must
            // arrive already joined as a','b to give IN ('a','b'); ISNULL turns each null column
            // into an empty string before the ToString calls below.
            string strsql = string.Format(@"select files_audit_log_key, ISNULL(computer_guid,'') computer_guid, ISNULL(ip,'') ip,
                        ISNULL(userid,'') userid, ISNULL(computer_name,'') computer_name, ISNULL(loginid,'') loginid,
                        ISNULL(organization_name,'') organization_name, ISNULL(org_key,'') org_key,
                        ISNULL(rule_name,'') rule_name, ISNULL(audit_type,'') audit_type, ISNULL(audit_action,'') audit_action,
                        ISNULL(audit_mode,'') audit_mode, ISNULL(audit_value,'') audit_value, ISNULL(affect_file,'') affect_file,
                        ISNULL(affect_date,'') affect_date, ISNULL(affect_time,'') affect_time,
                        ISNULL(affect_filepath,'') affect_filepath, ISNULL(affectuser,'') affectuser 
                        from files_audit_log where files_audit_log_key in ('{0}') ", changeKeys);
            // The query runs on the service connection through the SQL-text overload of
            // GetDataTable.
            DataTable dt = conn.GetDataTable(strsql);
            foreach (DataRow dr in dt.Rows)
            {
                files_audit_log fal = new files_audit_log();
                fal.files_audit_log_key = dr["files_audit_log_key"].ToString();
                fal.affect_date = dr["affect_date"].ToString();
                fal.affect_time = dr["affect_time"].ToString();
                fal.affect_file = dr["affect_file"].ToString();
                fal.computer_guid = dr["computer_guid"].ToString();
                fal.computer_name = dr["computer_name"].ToString();
                fal.loginid = dr["loginid"].ToString();
                fal.organization_name = dr["organization_name"].ToString();
                fal.org_key = dr["org_key"].ToString();
                fal.userid = dr["userid"].ToString();
                fal.affect_filepath = dr["affect_filepath"].ToString();
                fal.affectuser = dr["affectuser"].ToString();
                fal.audit_action = dr["audit_action"].ToString();
                fal.audit_mode = dr["audit_mode"].ToString();
                fal.audit_type = dr["audit_type"].ToString(); 
                fal.audit_value = dr["audit_value"].ToString();
                fal.ip = dr["ip"].ToString();
                fal.rule_name = dr["rule_name"].ToString();
                list.Add(fal);
            }
            return list;
        }

        /// <summary>
        /// 根據PK刪除日檔移至歷史檔
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Delete(IList<object> list, Trans tran)
        {
            // One DELETE statement per key is joined into a single batch, so every key is sent in
            // one ExecuteNonQuery call inside the caller's transaction.
            string strSQL = "";
            foreach (object o in list)
            {
                // Each key is turned into text with ToString, and single quotes are doubled so a
                // key such as o'b stays inside its SQL string literal.
                strSQL += string.Format("delete from files_audit_log where files_audit_log_key='{0}'; ", o.ToString().Replace("'", "''"));
            }

            // The return value is whatever ExecuteNonQuery reports for the whole batch, not a
            // per-key count.
            return conn.ExecuteNonQuery(strSQL, tran);
        }

        /// <summary>
        /// Returns an open reader over live rows in the date range; the caller must read and close
        /// it, because nothing here disposes the command or the reader.
        /// </summary>
        public System.Data.Common.DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string mUserKey, string SearchCondition)
        {
            string strSql = string.Empty;
            string mTableName = "files_audit_log";

            // The organization restriction for mUserKey is built against the org_key column of
            // this table and is inserted as a raw SQL fragment.
            string mOrgWhere = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");

            var startTime = DateTime.Now;
            // Dates are formatted as yyyyMMdd with the invariant culture and compared as strings
            // with BETWEEN, which includes both ends and ignores the time of day, so the whole end
            // day is included. Rows whose affect_file is "." or ".." once spaces are removed are
            // skipped. Both {2} and {3} must be empty or start with a connector such as AND.
            strSql = string.Format(@"SELECT files_audit_log_key, loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, 
         affectuser, extstorname, extstorusbid, affect_date, affect_time, process, computer_guid, computer_name, org_key, userid, 
         organization_name, custodian, custodian_org, affect_filesize
    FROM files_audit_log
   WHERE affect_date <> '' 
         AND affect_date IS NOT NULL 
         AND affect_date BETWEEN '{0}' AND '{1}'
         AND REPLACE(affect_file, ' ', '') NOT IN ('.', '..')
         {2}
         {3}; "
            , BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , mOrgWhere
            , SearchCondition);

            // The finished SQL is passed through ConnectionManager.TransSQL before a command is
            // built from it.
            strSql = BelbeTra.DAL.ConnectionManager.TransSQL(strSql);

            DbCommand cmd = conn.GetSqlStringCommond(strSql);

            DbDataReader dr = conn.ExecuteReader(cmd); 

            // The logged time runs from startTime to the moment the reader opens, so it does not
            // include the time the caller spends reading rows.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name), startTime, false); 
            return dr;
        }

        /// <summary>
        /// Returns the rows numbered starRowNum to endRowNum, counting from 1, of the same query as
        /// the reader overload, with mLng set on every object. Unlike that overload, this one does
        /// not pass its SQL through TransSQL and does not log a time.
        /// </summary>
        public List<files_audit_log> Search(DateTime BDateTime, DateTime EDateTime, Int64 starRowNum, Int64 endRowNum, string mUserKey, string SearchCondition, Languages mLng)
        {
            #region 1.宣告必要變數
            string strSql = string.Empty;
            string mTableName = "files_audit_log";

            string mOrgWhere = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");


            #endregion

            var startTime = DateTime.Now;
            // The query has no ORDER BY, so which rows fall inside the page window depends on the
            // order in which the database returns them.
            strSql = string.Format(@"SELECT files_audit_log_key, loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, 
         affectuser, extstorname, extstorusbid, affect_date, affect_time, process, computer_guid, computer_name, org_key, userid, 
         organization_name, custodian, custodian_org, affect_filesize
    FROM files_audit_log
   WHERE affect_date <> '' 
         AND affect_date IS NOT NULL 
         AND affect_date BETWEEN '{0}' AND '{1}'
         AND REPLACE(affect_file, ' ', '') NOT IN ('.', '..')
         {2}
         {3}; "
            , BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , mOrgWhere
            , SearchCondition);

            List<files_audit_log> mListData = new List<files_audit_log>();
            using (DbCommand cmd = conn.GetSqlStringCommond(strSql))
            {
                DbDataReader mDR = conn.ExecuteReader(cmd);

                // i is the 1-based number of the row about to be read; the post-increment below
                // moves it to the next row's number.
                Int32 i = 1;
                try
                {
                    var mDict = new Dictionary<string, Int32>();
                    // Both the property array and the name-to-ordinal map are built once, before
                    // any row is read, and reused for every row.
                    var mProperties = typeof(files_audit_log).GetProperties();
                    
                    Array.ForEach(mProperties, p =>
                    {
                        // GetOrdinal throws for a property that has no matching column, and the
                        // empty catch skips it, so only properties named like a selected column
                        // are ever set.
                        try { Int32 mIndex = mDR.GetOrdinal(p.Name); mDict.Add(p.Name, mIndex); }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        files_audit_log mData;
                        // With starRowNum 11, rows 1 to 10 are read and skipped; row 11 is the
                        // first one mapped. A starRowNum of 1 or less skips no rows.
                        if (starRowNum > i++) { continue; }
                        
                            // mLng is set before any column value is copied into the new object.
                            mData = new files_audit_log(); mData.mLng = mLng;

                        Array.ForEach(mProperties, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                Object oValue = mDR.GetValue(mDict[p.Name]);
                                // Utility.SetPropertyInfoValue writes the raw column value, which
                                // may be DBNull, into the matching property.
                                Utility.SetPropertyInfoValue(p, mData, oValue);
                            }
                        });

                        mListData.Add(mData);

                        // i has already moved past the row just added, so with endRowNum 20 the
                        // loop stops right after row 20, giving 10 rows for the window 11 to 20.
                        // If endRowNum is below starRowNum, the first row kept still ends the
                        // loop, so exactly one row comes back.
                        if (i > endRowNum) { break; }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed, so the rows left
                    // unread after the page ends are not all fetched when the reader closes.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            return mListData;
        }

        /// <summary>
        /// Moves the live rows named by the key list into files_audit_log_history, keeping each
        /// original key as the history key, and removes them from the live table.
        /// </summary>
        public int Transfor_file_change(string files_audit_log_key, out string errMsg)
        {
            // The same key text fills both IN lists, so the batch deletes exactly the set it
            // copied, and it uses the same a','b joining as GetFilesAuditLog. The INSERT comes
            // first, so rows are copied to history before they are deleted; putting the DELETE
            // first would leave nothing to copy.
            var strsql = string.Format(@"
INSERT INTO files_audit_log_history
		(	files_audit_log_history_key, computer_guid,userid,computer_name,ip,loginid,organization_name,org_key,rule_name,audit_type,
			audit_action,audit_mode,audit_value,affect_file,affect_date,affect_time,affect_filepath,affectuser,process,
			extstorname,extstorusbid,custodian,custodian_org,uncpath,drivetype,belbetra_serial,
            affect_file_unicode, affect_filepath_unicode, affect_filesize) 
SELECT files_audit_log.files_audit_log_key,files_audit_log.computer_guid,files_audit_log.userid,
			files_audit_log.computer_name,files_audit_log.ip,files_audit_log.loginid,files_audit_log.organization_name,files_audit_log.org_key,
			files_audit_log.rule_name,files_audit_log.audit_type,files_audit_log.audit_action,files_audit_log.audit_mode,
			files_audit_log.audit_value,files_audit_log.affect_file,files_audit_log.affect_date,files_audit_log.affect_time,
			files_audit_log.affect_filepath,files_audit_log.affectuser,files_audit_log.process,files_audit_log.extstorname,files_audit_log.extstorusbid,files_audit_log.custodian,files_audit_log.custodian_org,
			files_audit_log.uncpath,files_audit_log.drivetype,files_audit_log.belbetra_serial,
            affect_file_unicode, affect_filepath_unicode, affect_filesize 
FROM files_audit_log 
WHERE files_audit_log_key IN ('{0}'); 
DELETE FROM files_audit_log WHERE files_audit_log_key IN ('{0}');	
                ", files_audit_log_key);
            // ExcuteSQLWithResult runs the whole batch; its Result supplies the error text
            // returned through errMsg and the integer returned by the method.
            Result result =  conn.ExcuteSQLWithResult(strsql);
            errMsg = result.Value;
            return result.iValue;
        }

        /// <summary>
        /// Deletes live rows by key with no copy to history; the key list uses the same a','b
        /// format as Transfor_file_change.
        /// </summary>
        public int Deletefiles_audit_log(string files_audit_log_key, out string errMsg)
        {
            var strsql = string.Format(@"delete from files_audit_log where files_audit_log_key in ('{0}'); ", files_audit_log_key);
            Result result = conn.ExcuteSQLWithResult(strsql);
            errMsg = result.Value;
            return result.iValue;
        }

        /// <summary>
        /// Narrows source to the records where the keyword appears in any of the listed text
        /// fields, ignoring case; if destination is given, it is refilled with the result.
        /// </summary>
        public System.Collections.Generic.List<files_audit_log> FilterData(String mKeyWord, System.Collections.Generic.List<files_audit_log> source, System.Collections.Generic.List<files_audit_log> destination)
        {
            var startTime = DateTime.Now;

            // When mKeyWord is null or empty, no filtering happens, and the method returns the
            // same source list object, not a copy.
            System.Collections.Generic.List<files_audit_log> mlstTemp = source;
            if (!String.IsNullOrEmpty(mKeyWord))
            {
                // The source list is locked while it is scanned, so other code that locks the same
                // list cannot change it in the meantime.
                lock (source)
                {
                    // The match uses audit_type_lng and audit_action_lng rather than the raw
                    // audit_type and audit_action columns. affect_filesize is compared through its
                    // text form, so the keyword "102" matches a size of 1024.
                    mlstTemp = source.Where(pv =>
                    pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.audit_type_lng.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.audit_action_lng.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filepath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filetype.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_file.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.process.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.extstorname.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.extstorusbid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filesize.ToString().Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }

            if (destination != null)
            {
                lock (destination)
                {
                    // destination is emptied and refilled under its own lock, so a reader who
                    // locks it sees either the old contents or the new ones.
                    destination.Clear();
                    destination.AddRange(mlstTemp);
                }                
            }

            // The caller gets the filtered list, or source itself when no keyword was given.
            return mlstTemp;
        }
        #endregion
    }

    /// <summary>
    /// files_audit_log_historyService 母層
    /// 
    /// Table: files_audit_log_history
    ///
    /// Fields:
    /// 
    ///	files_audit_log_history_key
    ///	computer_guid
    ///	computer_name
    ///	org_key
    ///	custodian
    ///	custodian_org
    ///	userid
    ///	ip
    ///	loginid
    ///	organization_name
    ///	rule_name
    ///	audit_type
    ///	audit_action
    ///	audit_mode
    ///	audit_value
    ///	affect_file
    ///	affect_date
    ///	affect_time
    ///	affect_filepath
    ///	affect_filesize
    ///	affect_filetype
    ///	affectuser
    ///	process
    ///	extstorname
    ///	extstorusbid
    ///	uncpath
    ///	drivetype
    ///	belbetra_serial
    /// </summary>
    public class files_audit_log_historyService : BaseService
    { 
        #region 建構子
        /// <summary>
        /// Holds no state of its own; every method uses the connection inherited from BaseService.
        /// </summary>
        public files_audit_log_historyService() {}
        #endregion
        #region files_audit_log_history相關
        /// <summary>
        /// 根據PK刪除歸檔
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Delete(IList<object> list)
        {
            // As in the live-table Delete, one DELETE per key goes into a single batch with quotes
            // doubled, but it runs with no transaction argument.
            string strSQL = "";
            foreach (object o in list)
            {
                strSQL += string.Format("delete from files_audit_log_history where files_audit_log_history_key='{0}'; ", o.ToString().Replace("'", "''"));
            }

            return conn.ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// Same reader query as the live-table overload, but over files_audit_log_history, whose
        /// key column is files_audit_log_history_key; the caller still owns and must close the
        /// returned reader.
        /// </summary>
        public System.Data.Common.DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string mUserKey, string SearchCondition)
        {
            string strSql = string.Empty;
            string mTableName = "files_audit_log_history";

            string mOrgWhere = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");

            var startTime = DateTime.Now;
            strSql = string.Format(@"
  SELECT files_audit_log_history_key, loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, 
         affectuser, extstorname, extstorusbid, affect_date, affect_time, process, computer_guid, computer_name, org_key, userid, 
         organization_name, custodian, custodian_org, affect_filesize
    FROM files_audit_log_history 
   WHERE affect_date <> '' 
         AND affect_date IS NOT NULL 
         AND affect_date BETWEEN '{0}' AND '{1}'
         AND REPLACE(affect_file, ' ', '') NOT IN ('.', '..')
         {2}
         {3}; "
            , BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , mOrgWhere
            , SearchCondition);

            // As in the live-table reader overload, the SQL goes through TransSQL before
            // execution.
            strSql = BelbeTra.DAL.ConnectionManager.TransSQL(strSql);

            DbCommand cmd = conn.GetSqlStringCommond(strSql);

            DbDataReader dr = conn.ExecuteReader(cmd); 

            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodInfo.GetCurrentMethod().Name), startTime, false); 
            return dr;
        }

        /// <summary>
        /// Pages history rows exactly as the live-table paged Search does, with the same 1-based
        /// inclusive window starRowNum to endRowNum and the same column-to-property mapping.
        /// </summary>
        public List<files_audit_log_history> Search(DateTime BDateTime, DateTime EDateTime, Int64 starRowNum, Int64 endRowNum, string mUserKey, string SearchCondition, Languages mLng)
        {
            #region 1.宣告必要變數
            string strSql = string.Empty;
            string mTableName = "files_audit_log_history";

            string mOrgWhere = SecurityBase.org_auth(mUserKey, false, mTableName, "org_key");


            #endregion

            var startTime = DateTime.Now;
            strSql = string.Format(@"
  SELECT files_audit_log_history_key, loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, 
         affectuser, extstorname, extstorusbid, affect_date, affect_time, process, computer_guid, computer_name, org_key, userid, 
         organization_name, custodian, custodian_org, affect_filesize
    FROM files_audit_log_history 
   WHERE affect_date <> '' 
         AND affect_date IS NOT NULL 
         AND affect_date BETWEEN '{0}' AND '{1}'
         AND REPLACE(affect_file, ' ', '') NOT IN ('.', '..')
         {2}
         {3}; "
            , BDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , EDateTime.ToString("yyyyMMdd", CultureInfo.InvariantCulture)
            , mOrgWhere
            , SearchCondition);

            List<files_audit_log_history> mListData = new List<files_audit_log_history>();
            using (DbCommand cmd = conn.GetSqlStringCommond(strSql))
            {
                DbDataReader mDR = conn.ExecuteReader(cmd);

                // Here too i counts rows from 1 and is moved forward on every read, including rows
                // that are skipped.
                Int32 i = 1;
                try
                {
                    var mDict = new Dictionary<string, Int32>();
                    var mProperties = typeof(files_audit_log_history).GetProperties();
                    
                    Array.ForEach(mProperties, p =>
                    {
                        try { Int32 mIndex = mDR.GetOrdinal(p.Name); mDict.Add(p.Name, mIndex); }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        files_audit_log_history mData;
                        // Rows numbered below starRowNum are read and thrown away, so a late page
                        // still reads every row before it.
                        if (starRowNum > i++) { continue; }
                        
                            mData = new files_audit_log_history(); mData.mLng = mLng;

                        Array.ForEach(mProperties, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                Object oValue = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, oValue);
                            }
                        });

                        mListData.Add(mData);

                        // The loop stops once the row numbered endRowNum has been added.
                        if (i > endRowNum) { break; }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed, to stop the transfer
                    // of the rows left unread.
                    cmd.Cancel();
                    mDR.Close();
                }
            }
            return mListData;
        }

        #region

        /// <summary>
        /// The Obsolete attribute with error set to true makes any call to this method a compile
        /// error; it pages on the server with ROW_NUMBER instead of skipping rows on the client.
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<files_audit_log_history> SearchBySQLPageList(DateTime BDateTime, DateTime EDateTime, Int64 starRowNum, Int64 endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            #region 1.宣告必要變數
            string mTableName = "files_audit_log_history";

            // These 14 columns are selected unchanged in both the inner and the outer query, after
            // the key and organization columns.
            string[] SCol = {
                                "loginid"
                                , "ip"
                                , "rule_name"
                                , "audit_type"
                                , "audit_action"
                                , "audit_mode"
                                , "audit_value"
                                , "affect_file"
                                , "affect_filepath"
                                , "affectuser"
                                , "extstorname"
                                , "extstorusbid"
                                , "affect_date"
                                , "affect_time"
                            };


            string mAffect_date_time = string.Empty;
            // The date-time expression joins affect_date and affect_time with + on SQL Server and
            // with CONCAT on MySQL; for any other provider it stays an empty string.
            if (DBProvider.SQLServer.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mAffect_date_time = string.Format("({0} + {1})", "affect_date", "affect_time");
            }
            else if (DBProvider.MYSQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mAffect_date_time = string.Format("(CONCAT({0}, {1}))", "affect_date", "affect_time");
            }

            

            // The organization condition here comes from getBindOrganizationSQLCondition1 with the
            // sgo service, not from org_auth, and it is appended directly after the date test.
            string mWhere = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mTableName, "org_key", sgo);
            
            #endregion

            DateTime startTime = DateTime.Now;

            string strSql = string.Empty;
            #region SQL

            strSql += "SELECT";
            strSql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mTableName);
            strSql += " CASE";
            // Rows with an empty org_key get a localized label from getUserString, with a built-in
            // default, in place of organization_name.
            strSql += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSql += " ELSE organization_name";
            strSql += " END AS organization_name,";
            strSql += " CASE";
            // custodian_org gets the same label when it is empty or null, while organization_name
            // gets it only when org_key is an empty string.
            strSql += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSql += " ELSE custodian_org";
            strSql += " END AS custodian_org,";
            strSql += string.Format(" {0}", string.Join(",", SCol)); //loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, affectuser, extstorname, extstorusbid, affect_date, affect_time
            strSql += " FROM (";
            strSql += " SELECT";
            // ROW_NUMBER counts rows in ascending date-time order, so RowNum 1 is the oldest
            // matching record.
            strSql += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", mAffect_date_time); 
            strSql += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mTableName); 
            strSql += string.Format(" {0}", string.Join(",", SCol)); //loginid, ip, rule_name, audit_type, audit_action, audit_mode, audit_value, affect_file, affect_filepath, affectuser, extstorname, extstorusbid, affect_date, affect_time
            strSql += string.Format(" FROM {0}", mTableName); 
            // Here the bounds are formatted as yyyyMMddHHmmss and compared with the joined date
            // and time, so, unlike Search, the time of day of both bounds takes effect.
            strSql += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mAffect_date_time, BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            strSql += mWhere;
            strSql += ") AS mDT1";
            // BETWEEN includes both ends, so starRowNum 11 and endRowNum 20 return 10 rows.
            strSql += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);
            #endregion

            // GetDataReader<T> turns the result into a list of files_audit_log_history objects.
            return conn.GetDataReader<files_audit_log_history>(strSql);
        }
        #endregion

        /// <summary>
        /// Same keyword filter as the live-table FilterData, over history records, with the same
        /// locking and the same return of source when no keyword is given.
        /// </summary>
        public System.Collections.Generic.List<files_audit_log_history> FilterData(String mKeyWord, System.Collections.Generic.List<files_audit_log_history> source, System.Collections.Generic.List<files_audit_log_history> destination)
        {
            var startTime = DateTime.Now;

            // mlstTemp starts as source itself, so the returned list is that same object unless a
            // keyword replaces it with a new list.
            System.Collections.Generic.List<files_audit_log_history> mlstTemp = source;
            if (!String.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    mlstTemp = source.Where(pv =>
                    pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.audit_type_lng.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.audit_action_lng.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filepath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filetype.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_file.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.process.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.extstorname.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.extstorusbid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.affect_filesize.ToString().Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }

            // As in the live-table version, destination is cleared and refilled under its own lock
            // only when it is not null.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mlstTemp);
                }
            }

            return mlstTemp;
        }

        /// <summary>
        /// Deletes history rows by key and reports the outcome through errMsg and the returned
        /// integer.
        /// </summary>
        public int Deletefiles_audit_log_history(string files_audit_log_history_key, out string errMsg)
        {
            // The key list fills a single quoted IN entry, so several keys must arrive joined as
            // a','b.
            var strsql = string.Format(@"delete from files_audit_log_history where files_audit_log_history_key in ('{0}'); ", files_audit_log_history_key);
            Result result = conn.ExcuteSQLWithResult(strsql);
            errMsg = result.Value;
            return result.iValue;
        }
        #endregion
    }    
}
