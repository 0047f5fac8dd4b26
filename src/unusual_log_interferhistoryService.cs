/*
 * Deletes and searches rows of unusual_log_history joined to unusual_log_interfer_history on
 * unusual_log_key. DeleteLog first passes the keys through QuoteLogKeys, which keeps only GUIDs
 * and quotes each one, then removes them from both tables in one batch. Search joins the two
 * tables, applies a date range and the organization condition, and maps a 1-based window of rows
 * onto unusual_log_interfer_history objects. FilterData narrows such a list by keyword and can
 * copy the result into a shared list.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary.Commons;
using static BelbeTraLibrary.Diagnostics;
using BelbeTraLibrary.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Trans = BelbeTra.DAL.Trans;

namespace BelbeTra.BLL
{
    public class unusual_log_interferhistoryService : BaseService
    {
        #region 宣告
        #endregion

        //建構子
        public unusual_log_interferhistoryService()
        {

        }

        #region 刪除Interfer和History的LOG
        /// <summary>
        /// Any exception is caught and its message returned in errMsg, so an empty errMsg is the
        /// only sign of success. When no key survives QuoteLogKeys, the IN lists are empty and the
        /// database rejects the statement; that message comes back the same way.
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;

            // On MySQL the second table's key is compared through BIN_TO_UUID, which turns the
            // stored value into UUID text to match the quoted keys. Other providers compare the
            // column directly.
            string command = string.Format(@"
DELETE FROM unusual_log_history 
      WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log_interfer_history
      WHERE {1} IN ({0}); ", QuoteLogKeys(keys),
                  GetDAL().isMySQL ? "BIN_TO_UUID(unusual_log_key)" : "unusual_log_key");

            try
            {
                using (var sqlCommand = conn.GetSqlStringCommond(command))
                {
                    // Both DELETE statements travel in one command run through ExecuteReader, and
                    // the returned reader is closed at once.
                    conn.ExecuteReader(sqlCommand).Close();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Trims spaces and single quotes from each comma-separated part and keeps only the parts
        /// Guid.TryParse accepts. Each kept part is wrapped in its own quotes, and the parts are
        /// joined with commas. Example: "k1, 'k2', bad", with k1 and k2 valid, gives 'k1','k2'.
        /// Null or empty input, or input with no valid GUID, gives an empty string.
        /// </summary>
        private static string QuoteLogKeys(string keys)
        {
            if (string.IsNullOrEmpty(keys)) return string.Empty;
            var valid = keys.Split(',')
                            .Select(k => k.Trim().Trim('\'').Trim())
                            .Where(k => { Guid g; return Guid.TryParse(k, out g); })
                            .Select(k => "'" + k + "'");
            return string.Join(",", valid);
        }
        #endregion


        #region Function Detail:搜尋(異常記錄認定歷程)
        /// <summary>
        /// Function Detail:搜尋(異常記錄認定歷程)
        /// </summary>
        /// <param name="BDateTime">開始計算日期時間</param>
        /// <param name="EDateTime">結束計算日期時間</param>
        /// <param name="starRowNum">起始筆數</param>
        /// <param name="endRowNum">結束筆數</param>
        /// <param name="mUserKey">該使用者</param>
        /// <param name="sgo">該使用者所屬組織</param>
        /// <param name="mLng">語系</param>
        /// <returns></returns>
        public List<unusual_log_interfer_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum
                                                        , string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // The organization condition targets alias ulh and its organization_key column, and it
            // is spliced into the WHERE clause at {2}.
            var orgAuth = SecurityBase.org_auth(mUserKey, false, "ulh", "organization_key");

            var mSQL = string.Empty;
            // On MySQL, ulih.unusual_log_key is passed through BIN_TO_UUID before it is compared
            // with ulh.unusual_log_key. The inner join with belbetra keeps only history rows whose
            // belbetra_serial matches a serial in belbetra. The time bounds are yyyyMMddHHmmss
            // strings, so they include the exact second of BDateTime and EDateTime.
            mSQL = string.Format(@"
    SELECT ulh.unusual_log_key, ulh.computer_guid, ulh.computer_name, ulh.loginid, ulh.ip, ulh.userid, ulh.organization_name, 
	       ulh.custodian, ulh.custodian_org, ulh.policy_name, ulh.unusual_datetime, ulh.unusual_type,
		   ulih.regpath, ulih.regname, ulih.regdata, ulih.filememo, ulih.levels
      FROM unusual_log_history ulh
INNER JOIN unusual_log_interfer_history ulih ON ulh.unusual_log_key = {3}
INNER JOIN belbetra s ON s.serial = ulh.belbetra_serial
     WHERE (unusual_datetime <> '' AND unusual_datetime IS NOT NULL) 
	       AND unusual_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                  EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), orgAuth,
                  GetDAL().isMySQL ? "BIN_TO_UUID(ulih.unusual_log_key)" : "ulih.unusual_log_key");
            
            var startTime = DateTime.Now;

            var mResult = new List<unusual_log_interfer_history>();
            using (var sqlCmd = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(sqlCmd);
                int i = 1;                
                // Cancelling the command before closing the reader lets the close skip rows left
                // unread after an early break; this also runs when mapping throws.
                try
                {
                    var mDict = new Dictionary<string, int>();
                    var properties = typeof(unusual_log_interfer_history).GetProperties();
                    // A property with no result column of the same name makes GetOrdinal throw.
                    // The empty catch leaves that property unmapped, so it keeps its default.
                    Array.ForEach(properties, p =>
                    {
                        try
                        {
                            int index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception)
                        {
                        }
                    });
                    while (mDR.Read())
                    {
                        // Rows are counted from 1 and rows before starRowNum are skipped. The loop
                        // stops once the row numbered endRowNum has been added, so starRowNum 1
                        // and endRowNum 50 return at most 50 objects.
                        if (starRowNum <= i++)
                        {
                            unusual_log_interfer_history mData = new unusual_log_interfer_history();
                            Array.ForEach(properties, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var value = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, value);
                                }
                            });
                            mResult.Add(mData);
                            if (i > endRowNum) break;
                        }
                    }
                }
                finally { sqlCmd.Cancel(); mDR.Close(); }
            }            
            return mResult;

        }
        #endregion

        #region 記憶體內搜尋與過濾
        /// <summary>
        /// 記憶體內搜尋與過濾
        /// </summary>
        /// <param name="mKeyWord"></param>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <returns></returns>
        public List<unusual_log_interfer_history> FilterData(string mKeyWord, List<unusual_log_interfer_history> source, List<unusual_log_interfer_history> destination)
        {
            var startTime = DateTime.Now;
            var mResult = source;
            // With a null or empty keyword the source list itself is returned, not a copy.
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // A record is kept when any of its sixteen listed fields contains the keyword,
                // compared case-insensitively under the invariant culture. source is locked
                // meanwhile, which guards it only against code that locks the same list.
                lock (source)
                {
                    mResult = source
                            .Where(pv => pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.unusual_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.unusual_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.policy_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.unusual_type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.regpath.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.regname.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.regdata.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.filememo.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                      || pv.levels.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                    )
                            .ToList();
                }
            }
            // When destination is given, it is cleared and refilled under its own lock, so readers
            // that also lock it never see a half-filled list.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(mResult);
                }
            }
            return mResult;
        }
        #endregion
    }
}
