/*
 * Deletes, archives and pages through watermark violation records stored in unusual_log and
 * unusual_log_watermark, which share unusual_log_key. DeleteLog and TransferLog turn a
 * comma-separated key string into numbered SQL parameters through SplitKeys, KeyPlaceholders and
 * AddKeyParameters, and these three must agree on the @keyN names. Search reads the joined rows
 * for a date range under the user's organization filter and maps columns onto entity properties by
 * name. FilterData narrows a list loaded by Search by keyword and can copy the result into a list
 * the caller holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Collections.Concurrent;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary;

namespace BelbeTra.BLL
{
    /// <summary>
    /// 非法守護者违規日誌記錄
    /// </summary>
    public class unusual_log_watermarkService : BaseService
    {
        public unusual_log_watermarkService()
        {

        }

        /// <summary>
        /// 刪除
        /// </summary>
        public void DeleteLog(string keys,out string errMsg)
        {
            errMsg = string.Empty;
            string[] keyValues = SplitKeys(keys);
            // One placeholder list serves both statements, so a key is removed from whichever of
            // the two tables holds it.
            string sql = string.Format(@"
DELETE FROM unusual_log 
      WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log_watermark
      WHERE unusual_log_key IN ({0}); ", KeyPlaceholders(keyValues));
            try
            {
                using (var cmd = conn.GetSqlStringCommond(sql))
                {
                    AddKeyParameters(cmd, keyValues);
                    // The reader is closed at once because only the DELETE side effect matters;
                    // any exception is reported through errMsg rather than thrown.
                    conn.ExecuteReader(cmd).Close();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
           
        }
        /// <summary>
        /// 轉換資料
        /// </summary>
        public void TransferLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;
            string[] keyValues = SplitKeys(keys);
            // Each INSERT comes before its DELETE so rows reach the history table before they are
            // removed. The INSERT has no column list, so each history table needs the same columns
            // in the same order as its source table.
            String sql = string.Format(
@"
INSERT INTO unusual_log_history 
            SELECT unusual_log.* FROM unusual_log WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log 
      WHERE unusual_log_key IN ({0});

INSERT INTO unusual_log_watermark_history 
            SELECT unusual_log_watermark.* FROM unusual_log_watermark WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log_watermark 
      WHERE unusual_log_key IN ({0}); ", KeyPlaceholders(keyValues));
            try
            {
                using (var cmd = conn.GetSqlStringCommond(sql))
                {
                    AddKeyParameters(cmd, keyValues);
                    using (BelbeTra.DAL.Trans tran = new BelbeTra.DAL.Trans())
                    {
                        conn.ExecuteNonQuery(cmd, tran);
                        // Commit is reached only if ExecuteNonQuery returns normally; on failure
                        // the exception goes to errMsg and the transaction is not committed.
                        tran.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg =ex.Message;
            }
        }

        private static string[] SplitKeys(string keys)
        {
            // Whitespace is trimmed before single quotes, so " 'A1', B2,," yields ["A1", "B2"]; a
            // null string gives an empty array.
            return (keys ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => k.Trim().Trim('\''))
                .ToArray();
        }

        private static string KeyPlaceholders(string[] values)
        {
            // Names come from array positions, e.g. three keys give "@key0, @key1, @key2".
            return string.Join(", ", values.Select((v, i) => "@key" + i));
        }

        private static void AddKeyParameters(IDbCommand cmd, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                IDbDataParameter p = cmd.CreateParameter();
                p.ParameterName = "@key" + i;
                p.Value = values[i];
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// 搜尋
        /// </summary>
        public List<unusual_log_watermark> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, Languages mLng)
        {
            // The returned text fills {2} after the date conditions, so it must fit at the end of
            // the WHERE clause and use the "ul" alias.
            string org_auth = SecurityBase.org_auth(mUserKey, false, "ul", "organization_key");

            string sql = string.Empty;

            // unusual_datetime is compared as text, so both bounds use fixed-width yyyyMMddHHmmss
            // in the invariant culture, where string order matches time order; BETWEEN keeps both
            // bounds. The inner join drops logs that have no matching belbetra serial.
            sql = string.Format(@"
    SELECT ul.unusual_log_key, ul.computer_guid, ul.computer_name, ul.loginid, ul.ip, ul.userid, ul.organization_name, 
	       ul.custodian, ul.custodian_org, ul.policy_name, ul.unusual_datetime, ul.unusual_type,
		   ulw.filename
      FROM unusual_log ul
INNER JOIN unusual_log_watermark ulw ON ul.unusual_log_key = ulw.unusual_log_key
INNER JOIN belbetra s ON s.serial = ul.belbetra_serial
     WHERE (unusual_datetime <> '' AND unusual_datetime IS NOT NULL) 
	       AND unusual_datetime BETWEEN '{0}' AND '{1}'
	       {2}; "
                                    , BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                    , EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                    , org_auth);


            List<unusual_log_watermark> mLogList = new List<unusual_log_watermark>();


            using (var cmd = conn.GetSqlStringCommond(sql))
            {

                var mDR = conn.ExecuteReader(cmd);
                int mRowNum = 1;

                try
                {
                    //取得所有unusual_log_watermark欄位 (SQL語法裡有把和belbetra有關的欄位拿掉)
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    // The property-to-ordinal map is built once, so each row copies only
                    // properties that have a column of the same name.
                    PropertyInfo[] mPropertyInfos = typeof(unusual_log_watermark).GetProperties();
                    Array.ForEach(mPropertyInfos, p =>
                    {
                        try
                        {
                            // GetOrdinal throws for a missing column; the catch skips it, leaving
                            // that property at its default on every entity.
                            int ordinal = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, ordinal);
                        }
                        catch (Exception)
                        {
                            //欄位不一定都有存在
                        }
                    });
                    while (mDR.Read())
                    {
                        // mRowNum is the 1-based row number and grows for skipped rows too. For
                        // starRowNum 11 and endRowNum 20, rows 11 to 20 are kept; after row 20
                        // mRowNum is 21 and the check below ends the loop.
                        if (starRowNum <= mRowNum++)
                        {

                            var mData =new unusual_log_watermark();
                            Array.ForEach(mPropertyInfos, p =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var value = mDR.GetValue(mDict[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, value);
                                }
                            });

                            mLogList.Add(mData); 

                            if (endRowNum < mRowNum)
                                break;
                        }
                    } 

                }
                finally
                {
                    // Cancel before Close asks the command to stop if the loop broke with rows
                    // unread; the finally closes the reader even when mapping throws.
                    cmd.Cancel();
                    mDR.Close();
                }

            }

            return mLogList;
        }

        /// <summary>
        /// 關鍵字搜尋
        /// </summary>
        public List<unusual_log_watermark> FilterData(string mKeyWord, List<unusual_log_watermark> source, List<unusual_log_watermark> destination)
        {
            // With a null or empty keyword, target is the source list itself, not a copy.
            List<unusual_log_watermark> target = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    // An entity is kept when any listed field contains the keyword, ignoring case;
                    // the lock only coordinates with code that locks the same list.
                    target = source
                            .Where(pv =>
                            pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.unusual_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.unusual_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.policy_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase) ||
                            pv.filename.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase))
                            .ToList();
                }
            }
            if (destination != null)
            {
                lock (destination)
                {
                    // The list is cleared and refilled under its own lock, so readers that lock it
                    // never see it half filled.
                    destination.Clear();
                    destination.AddRange(target);
                }
            }
            return target;
        }
    }
}
