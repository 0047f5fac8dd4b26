/*
 * Reads, filters, archives and deletes software violation records, each made of a violation_log
 * row plus its violation_log_software rows sharing violation_log_key. DeleteLog and TransferLog
 * split a comma-separated key string with SplitKeys, write one numbered @key placeholder per key
 * with KeyPlaceholders, and bind the values with AddKeyParameters, so placeholder names and
 * parameter names must stay in step. Search runs a date-bounded, organization-restricted join and
 * maps a 1-based slice of its rows onto entity objects by property name. FilterData then narrows
 * such a list by keyword and can copy the result into a shared list.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;

namespace BelbeTra.BLL
{
    public class violation_log_softwareService: BaseService
    {
        public violation_log_softwareService()
        { }

        #region Delete
        /// <summary>
        /// Deletes the parent violation_log rows and their software detail rows for the given keys
        /// in one batch. Nothing is thrown; a failure's message is returned in errMsg, which stays
        /// empty on success.
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;

            List<string> keyValues = SplitKeys(keys);
            // One placeholder list fills both IN clauses, so each @key parameter is bound once and
            // used by both statements.
            string strSql = string.Format(@"
DELETE FROM violation_log 
      WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_software
      WHERE violation_log_key IN ({0}); ", KeyPlaceholders(keyValues));

            try
            {
                DbCommand dc = conn.GetSqlStringCommond(strSql);
                AddKeyParameters(dc, keyValues);
                using (DbDataReader dr = conn.ExecuteReader(dc))
                {
                    // Steps through each result set of the batch so that every DELETE statement is
                    // run before the reader is disposed.
                    while (dr.NextResult()) { }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Turns "'a1', 'b2',," into ["a1", "b2"]: each piece is trimmed of spaces, then of single
        /// quotes, and pieces left empty are dropped. A null input gives an empty list.
        /// </summary>
        private static List<string> SplitKeys(string keys)
        {
            return (keys ?? string.Empty).Split(',')
                .Select(k => k.Trim().Trim('\''))
                .Where(k => k.Length > 0)
                .ToList();
        }

        private static string KeyPlaceholders(List<string> keyValues)
        {
            if (keyValues.Count == 0)
                return "NULL";
            return string.Join(", ", keyValues.Select((k, i) => "@key" + i));
        }

        private static void AddKeyParameters(DbCommand dc, List<string> keyValues)
        {
            for (int i = 0; i < keyValues.Count; i++)
            {
                DbParameter p = dc.CreateParameter();
                p.ParameterName = "@key" + i;
                p.Value = keyValues[i];
                dc.Parameters.Add(p);
            }
        }
        #endregion
        #region Transfer
        /// <summary>
        /// Moves the given records into the history tables: each live table's rows are copied with
        /// INSERT ... SELECT * and then deleted. The unlisted INSERT columns rely on each history
        /// table having the same columns in the same order as its live table. Failures come back in
        /// errMsg.
        /// </summary>
        public void TransferLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;

            List<string> keyValues = SplitKeys(keys);
            string strSql = string.Format(@"
INSERT INTO violation_log_history 
            SELECT violation_log.* FROM violation_log WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log 
      WHERE violation_log_key IN ({0});

INSERT INTO violation_log_software_history 
            SELECT violation_log_software.* FROM violation_log_software WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_software 
      WHERE violation_log_key IN ({0}); ", KeyPlaceholders(keyValues));

            try
            {
                DbCommand dc = conn.GetSqlStringCommond(strSql);
                AddKeyParameters(dc, keyValues);
                // All four statements run as one command inside a transaction, so a failed insert
                // leaves the live rows in place.
                using (BelbeTra.DAL.Trans tran = new BelbeTra.DAL.Trans())
                {
                    conn.ExecuteNonQuery(dc, tran);
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }
        #endregion
        #region 繪製應用程式統計圖表 - 瀏覽政策被阻擋軟體 - 取出記錄(取出所有資料)
        /// <summary>
        /// 查詢政策記錄表
        /// </summary>
        /// <param name="BDateTime">起始時間</param>
        /// <param name="EDateTime">終止時間</param>
        /// <returns>清單委派</returns>
        public List<violation_log_software> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, Languages mLng)
        {
            // The SecurityBase.org_auth fragment for this user, built with alias s (the joined
            // belbetra table) and column organization_key, is appended as-is after the date
            // filter.
            string mStrAuth = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");
            string mStrSQL = string.Empty;
            // violation_datetime is compared as text, so both bounds use the invariant
            // fourteen-digit yyyyMMddHHmmss form, where text order matches time order; BETWEEN
            // includes both ends.
            mStrSQL = string.Format(@"
    SELECT vl.violation_log_key, vl.computer_guid, vl.computer_name, vl.loginid, vl.ip, vl.userid, vl.organization_name, 
	       vl.custodian, vl.custodian_org, vl.policy_name, vl.violation_datetime, vl.violation_type,
		   vls.software, vls.title, vls.description, vls.path
      FROM violation_log vl
INNER JOIN violation_log_software vls ON vl.violation_log_key = vls.violation_log_key
INNER JOIN belbetra s ON s.serial = vl.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), mStrAuth);

            List<violation_log_software> mList = new List<violation_log_software>();

            using (DbCommand dc = conn.GetSqlStringCommond(mStrSQL))
            {
                #region Read Data ...
                using (DbDataReader mDR = conn.ExecuteReader(dc))
                {
                    int mRow = 1;
                    try
                    {
                        // Maps each entity property to its column ordinal once, before any row is
                        // read. GetOrdinal throws for a property with no column of that name; the
                        // exception is swallowed, so that property stays out of the map and keeps
                        // its default value.
                        Dictionary<string, int> mDict = new Dictionary<string, int>();
                        var mPP = typeof(violation_log_software).GetProperties();
                        Array.ForEach(mPP, (PropertyInfo p) =>
                        {
                            try
                            {
                                int ordinal = mDR.GetOrdinal(p.Name);
                                mDict.Add(p.Name, ordinal);
                            }
                            catch (Exception ex)
                            {
                            }

                        });

                        while (mDR.Read())
                        {
                            // mRow is the 1-based number of the current row and is advanced after
                            // the comparison. Example: starRowNum 3 and endRowNum 5 skip rows 1
                            // and 2 and keep rows 3, 4 and 5; after row 5 mRow is 6, so the loop
                            // stops.
                            if (starRowNum <= mRow++)
                            {
                                violation_log_software mData = new violation_log_software();

                                Array.ForEach(mPP, (PropertyInfo p) =>
                                {
                                    if (mDict.ContainsKey(p.Name) == true)
                                    {
                                        var mValue = mDR.GetValue(mDict[p.Name]);
                                        Utility.SetPropertyInfoValue(p, mData, mValue);
                                    }
                                });

                                mList.Add(mData);

                                // Tested only after a row has been added, so if starRowNum exceeds
                                // endRowNum the single row at starRowNum is still returned.
                                if (mRow > endRowNum)
                                    break;
                            }
                        }

                    }
                    finally
                    {
                        // Cancelling the command before closing lets the reader close without
                        // reading through the rows left after an early break.
                        dc.Cancel();
                        mDR.Close();
                    }
                }
                #endregion
            }

            return mList;
        }
        /// <summary>
        /// 從source過濾資料並傳入destination
        /// </summary>
        /// <param name="mKeyWord">關鍵字</param>
        /// <param name="source">來源</param>
        /// <param name="destination">目的</param>
        public List<violation_log_software> FilterData(string mKeyWord, List<violation_log_software> source, List<violation_log_software> destination)
        {
            // With a null or empty keyword no filtering happens and source itself, not a copy, is
            // returned.
            var mSRC = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (mSRC)
                {
                    // A row is kept when any listed text field contains the keyword under
                    // invariant-culture, case-insensitive comparison. The lock on source holds off
                    // other code that locks the same list while it is enumerated.
                    mSRC = source.Where(pv => pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.violation_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.violation_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.policy_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.software.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.description.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.path.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)).ToList();
                }
            }

            // If a destination list is given, its contents are replaced with the result while it
            // is locked; the same result is returned either way.
            if (destination != null)
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mSRC);
                }

            return mSRC;
        }
        #endregion
    }
}
