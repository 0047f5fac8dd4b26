/*
 * Queries and deletes archived software violation records in violation_log_history and
 * violation_log_software_history, joined on violation_log_key. DeleteLog turns a comma-separated
 * key string into numbered @key parameters through SplitKeys, KeyPlaceholders and
 * AddKeyParameters, which must agree on naming and order. One Search overload returns an open
 * reader over the date- and organization-restricted join for the caller to consume; the other
 * reads a 1-based slice of a similar join into entity objects by matching property names to column
 * names. FilterData narrows such a list by keyword and can refresh a shared destination list.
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
    public class violation_log_softwarehistoryService: BaseService
    {
        public violation_log_softwarehistoryService()
        { }
        #region Delete
        /// <summary>
        /// Deletes the archived parent rows and their software detail rows for the given keys in
        /// one batch. Nothing is thrown; the exception message is returned in errMsg, which stays
        /// empty on success.
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;

            List<string> keyValues = SplitKeys(keys);
            // Both IN clauses share one placeholder list, so the same bound @key parameters serve
            // both DELETE statements.
            string strSql = string.Format(@"
DELETE FROM violation_log_history 
      WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_software_history
      WHERE violation_log_key IN ({0}); ", KeyPlaceholders(keyValues));

            try
            {
                using (DbCommand dc = conn.GetSqlStringCommond(strSql))
                {
                    AddKeyParameters(dc, keyValues);
                    // The DELETE batch runs through ExecuteReader, and the returned reader is
                    // closed right away without being read.
                    using (conn.ExecuteReader(dc))
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Turns "'k1', 'k2',," into ["k1", "k2"]: each piece is trimmed of spaces, then of single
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
        #region 瀏覽政策被阻擋軟體 - 還原政策記錄(取出所有資料)
        /// <summary>
        /// 查詢政策記錄表
        /// </summary>
        /// <returns>資料表委派</returns>
        public DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string mUserKey, Languages mLng)
        {
            // The SecurityBase.org_auth fragment for this user, built with alias s (the joined
            // belbetra table) and column organization_key, is appended as-is to the WHERE clause.
            string mStrAuth = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");
            string mStrSQL = string.Empty;

            // violation_datetime is compared as text, so both bounds use the invariant
            // fourteen-digit yyyyMMddHHmmss form, where text order matches time order; BETWEEN
            // keeps rows equal to either bound.
            mStrSQL = string.Format(@"
    SELECT vlh.violation_log_key, vlh.computer_guid, vlh.computer_name, vlh.loginid, vlh.ip, vlh.userid, vlh.organization_name, 
	       vlh.custodian, vlh.custodian_org, vlh.policy_name, vlh.violation_datetime, vlh.violation_type,
		   vlsh.software, vlsh.title, vlsh.description
      FROM violation_log_history vlh
INNER JOIN violation_log_software_history vlsh ON vlh.violation_log_key = vlsh.violation_log_key
INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), mStrAuth);


            // Neither the command nor the reader is disposed here: the open reader goes to the
            // caller, who must read and close it.
            DbCommand dc = conn.GetSqlStringCommond(mStrSQL);
            DbDataReader dr = conn.ExecuteReader(dc);
            // Writes a timing entry under ITConsole labelled with this type's full name and the
            // method name, passing BDateTime; it runs once the reader is open, before the caller
            // reads any row.
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), BDateTime, false);

            return dr;
        }
        /// <summary>
        /// 查詢政策記錄表
        /// </summary>
        /// <param name="BDateTime">起始時間</param>
        /// <param name="EDateTime">終止時間</param>
        /// <returns>清單委派</returns>
        public List<violation_log_software_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Unlike the reader overload, this query also selects vlsh.path, and the rows are
            // copied into a list, so the reader is closed before returning.
            string mStrAuth = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");

            string mStrSQL = string.Empty;
            mStrSQL = string.Format(@"
    SELECT vlh.violation_log_key, vlh.computer_guid, vlh.computer_name, vlh.loginid, vlh.ip, vlh.userid, vlh.organization_name, 
	       vlh.custodian, vlh.custodian_org, vlh.policy_name, vlh.violation_datetime, vlh.violation_type,
		   vlsh.software, vlsh.title, vlsh.description, vlsh.path
      FROM violation_log_history vlh
INNER JOIN violation_log_software_history vlsh ON vlh.violation_log_key = vlsh.violation_log_key
INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), mStrAuth);
            List<violation_log_software_history> mList = new List<violation_log_software_history>();

            using (DbCommand dc = conn.GetSqlStringCommond(mStrSQL))
            {
                #region Read Data ...
                using (DbDataReader mDR = conn.ExecuteReader(dc))
                {
                    int mRow = 1;
                    try
                    {
                        // Maps each property of the entity to its column ordinal once. GetOrdinal
                        // throws when no column has that name; the exception is swallowed, so that
                        // property is never set and keeps its default value.
                        Dictionary<string, int> mDict = new Dictionary<string, int>();
                        var mPP = typeof(violation_log_software_history).GetProperties();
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
                            // mRow holds the 1-based number of the current row and is incremented
                            // after the comparison. Example: starRowNum 2 and endRowNum 3 skip row
                            // 1, keep rows 2 and 3, and after row 3 mRow becomes 4, ending the
                            // loop.
                            if (starRowNum <= mRow++)
                            {
                                violation_log_software_history mData = new violation_log_software_history();

                                Array.ForEach(mPP, (PropertyInfo p) =>
                                {
                                    if (mDict.ContainsKey(p.Name) == true)
                                    {
                                        var mValue = mDR.GetValue(mDict[p.Name]);
                                        // The raw column value, DBNull for a SQL NULL, is handed
                                        // to Utility.SetPropertyInfoValue to store on the entity.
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
                        // The command is cancelled before the reader is closed, so an early break
                        // does not read through the rows that were left.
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
        public List<violation_log_software_history> FilterData(string mKeyWord, List<violation_log_software_history> source, List<violation_log_software_history> destination)
        {
            // With a null or empty keyword the source list itself, not a copy, is returned and
            // used to fill destination.
            var mSRC = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (mSRC)
                {
                    // Any of the listed text fields containing the keyword, ignoring case, keeps
                    // the row; a null field does not match.
                    mSRC = source.Where(pv => (pv.computer_name ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.loginid ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.ip ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.userid ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.organization_name ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.custodian ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.custodian_org ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.violation_date ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.violation_time ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.policy_name ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.software ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.title ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.description ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    || (pv.path ?? string.Empty).Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)).ToList();

                }
            }

            // When a destination is given, its contents are replaced with the result while it is
            // locked; the same result is also returned.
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
