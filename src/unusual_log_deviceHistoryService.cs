/*
 * Reads and deletes archived unusual-log records that pair a log row with device details. Search
 * joins the history log with its device history and a serial lookup, limits rows to a time window
 * and an organization filter, and pages the result while reading, copying each column onto the
 * entity property of the same name. FilterData narrows such a list by keyword and can copy the
 * result into a list the caller holds, under a lock. DeleteLog removes the same keys from both
 * history tables in one command and reports failure through an out message instead of throwing.
 */
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraSystem;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelbeTra.BLL
{
    public class unusual_log_devicehistoryService : BaseService
    {
        public unusual_log_devicehistoryService()
        {

        }
        /// <summary>
        /// Deletes the given keys from the history log and its device history. keys is inserted
        /// verbatim into both IN lists, so it has to pass IsKeyList. errMsg is empty on success and
        /// holds the exception message on failure.
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;
            // A key list that IsKeyList rejects returns with a fixed message before any SQL is
            // built or sent.
            if (!IsKeyList(keys)) { errMsg = "Invalid key list."; return; }
            // Both statements share placeholder {0}, so the parent rows and their device rows are
            // removed with one list in one round trip.
            string strSQL = string.Format(@"
DELETE FROM unusual_log_history 
      WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log_device_history
      WHERE unusual_log_key IN ({0}); ", keys);
            try
            {
                var oCmd = conn.GetSqlStringCommond(strSQL);
                // The reader is opened only to run the batch and is closed at once, since DELETE
                // returns no rows.
                conn.ExecuteReader(oCmd).Close();
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Returns rows starRowNum through endRowNum (counted from 1, both ends included) for
        /// timestamps between BDateTime and EDateTime, limited to the organizations org_auth allows
        /// for mUserKey. Exceptions from opening the reader or mapping rows reach the caller,
        /// unlike in DeleteLog.
        /// </summary>
        public List<unusual_log_device_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // The fragment is appended verbatim after the date conditions as {2} and is built for
            // the alias ulh, which the query must keep.
            string where = SecurityBase.org_auth(mUserKey, false, "ulh", "organization_key");
            string sqlSelect = string.Empty;
            // unusual_datetime is compared as text, so both bounds are formatted as 14-digit
            // yyyyMMddHHmmss strings in the invariant culture. The equal width keeps string order
            // the same as time order, and BETWEEN includes both ends.
            sqlSelect = string.Format(@"
    SELECT ulh.unusual_log_key, ulh.computer_guid, ulh.computer_name, ulh.loginid, ulh.ip, ulh.userid, ulh.organization_name, 
	       ulh.custodian, ulh.custodian_org, ulh.policy_name, ulh.unusual_datetime, ulh.unusual_type,
		   uldh.devicename, uldh.deviceid
      FROM unusual_log_history ulh
INNER JOIN unusual_log_device_history uldh ON ulh.unusual_log_key = uldh.unusual_log_key
INNER JOIN belbetra s ON s.serial = ulh.belbetra_serial
     WHERE (unusual_datetime <> '' AND unusual_datetime IS NOT NULL) 
	       AND unusual_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture), where);

            List<unusual_log_device_history> reList = new List<unusual_log_device_history>();
            using (var oCmd = conn.GetSqlStringCommond(sqlSelect))
            {
                Dictionary<string, int> mDict = null;
                DbDataReader mDR = conn.ExecuteReader(oCmd);
                int nRowNum = 1;
                try
                {
                    // Maps each entity property name to its column ordinal once per query, so rows
                    // need no name lookups.
                    mDict = new Dictionary<string, int>();
                    var props = typeof(unusual_log_device_history).GetProperties();
                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            // GetOrdinal throws for a property with no matching column. The empty
                            // catch skips that property, so it keeps its default value on every
                            // row.
                            int i = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, i);
                        }
                        catch (Exception)
                        {
                        }
                    });
                    while (mDR.Read())
                    {
                        // nRowNum is the 1-based number of the current row and advances even for
                        // skipped rows. With starRowNum 3 and endRowNum 4, rows 1 and 2 fail the
                        // test, row 3 is added (nRowNum becomes 4), and row 4 is added (nRowNum
                        // becomes 5), so the check below stops the loop.
                        if (starRowNum <= nRowNum++)
                        {
                            unusual_log_device_history mData = new unusual_log_device_history();
                            Array.ForEach(props, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    object value = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, value);
                                }
                            });
                            reList.Add(mData);
                            // Stops reading as soon as the page is full, leaving later rows
                            // unread.
                            if (nRowNum > endRowNum) { break; }
                        }
                    }
                }

                finally
                {
                    // This runs even when mapping throws, so the reader is closed in that case
                    // too. The command is cancelled first so that rows left after the page break
                    // are abandoned.
                    oCmd.Cancel();
                    mDR.Close();
                }
            }
            return reList;
        }

        /// <summary>
        /// Keeps only rows whose text fields contain mKeyWord, ignoring case under the invariant
        /// culture. A null or empty keyword keeps every row and returns the source list itself, not
        /// a copy. When destination is given, its contents are replaced by the result.
        /// </summary>
        public List<unusual_log_device_history> FilterData(string mKeyWord, List<unusual_log_device_history> source, List<unusual_log_device_history> destination)
        {
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The lock stops threads that lock the same list from changing it while Where and
                // ToList enumerate it. source is then reassigned to the new list, so the caller's
                // list is left untouched.
                lock (source)
                {
                    source = source.Where(pv =>
                    {
                        bool reNot = false;
                        // |= does not short-circuit, so every field is tested for each row even
                        // after a match. A row passes if any field contains the keyword.
                        reNot |= pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.unusual_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.unusual_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.policy_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.unusual_type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.devicename.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        reNot |= pv.deviceid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase);
                        return reNot;
                    }).ToList();
                }
            }
            if (destination != null)
            {
                lock (destination)
                {
                    // Clear and AddRange run under one lock, so code that also locks destination
                    // never sees it half refilled.
                    destination.Clear();
                    destination.AddRange(source);
                }
            }
            return source;
        }
    }
}
