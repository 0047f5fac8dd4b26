/*
 * Reads, filters, archives and deletes blocked-URL violation records, each made of a violation_log
 * row plus its violation_log_url rows sharing violation_log_key. DeleteLog and TransferLog split a
 * comma-separated key string with SplitKeys and bind each key as a numbered @key parameter through
 * KeyPlaceholders and AddKeyParameters, which must agree on naming and order. Search runs a
 * date-bounded, organization-restricted join and maps a 1-based slice of its rows onto entity
 * objects by property name. FilterData narrows such a list by keyword, also matching URL address,
 * title and browser fields.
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
    public class violation_log_urlService: BaseService
    {
        public violation_log_urlService()
        { }

        #region Delete
        /// <summary>
        /// Deletes the parent violation_log rows and their URL detail rows for the given keys in
        /// one batch. Nothing is thrown; a failure's message comes back in errMsg, which stays
        /// empty on success.
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;

            List<string> keyValues = SplitKeys(keys);
            // The same placeholder list fills both IN clauses, so each bound @key parameter serves
            // both statements.
            string strSql = string.Format(@"
DELETE FROM violation_log 
      WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_url
      WHERE violation_log_key IN ({0}); ", KeyPlaceholders(keyValues));

            try
            {
                DbCommand dc = conn.GetSqlStringCommond(strSql);
                AddKeyParameters(dc, keyValues);
                conn.ExecuteReader(dc).Close();
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Turns "'u1', 'u2',," into ["u1", "u2"]: pieces are trimmed of spaces, then of single
        /// quotes, and empty pieces are dropped. A null input gives an empty list.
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
        /// table having the same columns, in the same order, as its live table. Errors come back in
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

INSERT INTO violation_log_url_history 
            SELECT violation_log_url.* FROM violation_log_url WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_url 
      WHERE violation_log_key IN ({0}); ", KeyPlaceholders(keyValues));

            try
            {
                DbCommand dc = conn.GetSqlStringCommond(strSql);
                AddKeyParameters(dc, keyValues);
                // The batch runs as one command inside a transaction, so a failed insert leaves
                // the live rows in place.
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

        #region 瀏覽政策被阻擋URL - 取出記錄(取出所有資料)
        /// <summary>
        /// 查詢政策記錄表
        /// </summary>
        /// <param name="BDateTime">起始時間</param>
        /// <param name="EDateTime">終止時間</param>
        /// <returns>清單委派</returns>
        public List<violation_log_url> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, Languages mLng)
        {
            // The SecurityBase.org_auth fragment for this user, built with alias s (the joined
            // belbetra table) and column organization_key, is appended unchanged after the date
            // filter.
            string mStrAuth = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");

            string mStrSQL = string.Empty;
            // violation_datetime is compared as text, so both bounds use the invariant
            // fourteen-digit yyyyMMddHHmmss form, where text order matches time order; BETWEEN
            // includes both ends.
            mStrSQL = string.Format(@"
    SELECT vl.violation_log_key, vl.computer_guid, vl.computer_name, vl.loginid, vl.ip, vl.userid, vl.organization_name, 
	       vl.custodian, vl.custodian_org, vl.policy_name, vl.violation_datetime, vl.violation_type,
		   vlu.url_address, vlu.url_title, vlu.browser, vlu.browser_version
      FROM violation_log vl
INNER JOIN violation_log_url vlu ON vl.violation_log_key = vlu.violation_log_key
INNER JOIN belbetra s ON s.serial = vl.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), mStrAuth);

            #region Read Data ...
            List<violation_log_url> mList = new List<violation_log_url>();

            using (DbCommand dc = conn.GetSqlStringCommond(mStrSQL))
            {
                using (DbDataReader mDR = conn.ExecuteReader(dc))
                {
                    int mRow = 1;
                    try
                    {
                        // Builds the property-to-ordinal map once per query. GetOrdinal throws for
                        // a property with no column of that name; the exception is swallowed, so
                        // that property stays unset.
                        Dictionary<string, int> mDict = new Dictionary<string, int>();
                        var mPP = typeof(violation_log_url).GetProperties();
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
                            // mRow is the 1-based row number, advanced after the comparison.
                            // Example: starRowNum 1 and endRowNum 2 keep rows 1 and 2; after row 2
                            // mRow is 3, which exceeds endRowNum and ends the loop.
                            if (starRowNum <= mRow++)
                            {
                                violation_log_url mData = new violation_log_url();

                                Array.ForEach(mPP, (PropertyInfo p) =>
                                {
                                    if (mDict.ContainsKey(p.Name) == true)
                                    {
                                        var mValue = mDR.GetValue(mDict[p.Name]);
                                        Utility.SetPropertyInfoValue(p, mData, mValue);
                                    }
                                });

                                mList.Add(mData);

                                // Tested only after a row has been added, so when starRowNum is
                                // greater than endRowNum the single row at starRowNum is still
                                // returned.
                                if (mRow > endRowNum)
                                    break;
                            }
                        }

                    }
                    finally
                    {
                        // The command is cancelled before the reader is closed, so an early break
                        // does not read through the rows that were left.
                        dc.Cancel();
                        mDR.Close();
                    }
                }
            }
            #endregion

            return mList;
        }
        /// <summary>
        /// 從source過濾資料並傳入destination
        /// </summary>
        /// <param name="mKeyWord">關鍵字</param>
        /// <param name="source">來源</param>
        /// <param name="destination">目的</param>
        public List<violation_log_url> FilterData(string mKeyWord, List<violation_log_url> source, List<violation_log_url> destination)
        {

            // With a null or empty keyword the source list itself, not a copy, is returned.
            var mSRC = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (mSRC)
                {
                    // A row is kept when any listed field, including URL address, URL title,
                    // browser and browser version, contains the keyword under invariant-culture,
                    // case-insensitive comparison. The lock on source holds off other code that
                    // locks the same list.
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
                                    || pv.url_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.url_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.browser.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || pv.browser_version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)).ToList();

                }
            }

            // A given destination has its contents replaced with the result under its own lock;
            // the same result is returned either way.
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
