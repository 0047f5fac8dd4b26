/*
 * Deletes and pages through archived watermark violation records in unusual_log_history and
 * unusual_log_watermark_history, joined on unusual_log_key. DeleteLog builds its IN lists from a
 * comma-separated key string through SplitKeys, KeyPlaceholders and AddKeyParameters, which share
 * the @keyN naming. Search reads joined history rows for a date range under the user's
 * organization filter and fills entities by matching column names to property names. FilterData
 * narrows a list from Search by keyword and can mirror the result into a list the caller holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Collections.Concurrent;

using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;

using BelbeTra.Entity;


namespace BelbeTra.BLL
{
    /// <summary>
    /// 非法守護者违規日誌記錄
    /// </summary>
    public class unusual_log_watermarkhistoryService : BaseService
    {
        public unusual_log_watermarkhistoryService()
        {

        }

        /// <summary>
        /// 刪除
        /// </summary>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = string.Empty;
            string[] keyValues = SplitKeys(keys);
            // Both DELETE statements share the placeholders, so each key is removed from both
            // history tables.
            string sql = string.Format(@"
DELETE FROM unusual_log_history 
      WHERE unusual_log_key IN ({0}); 
DELETE FROM unusual_log_watermark_history
      WHERE unusual_log_key IN ({0}); ", KeyPlaceholders(keyValues));
            try
            {
                using (var cmd = conn.GetSqlStringCommond(sql))
                {
                    AddKeyParameters(cmd, keyValues);
                    // Closing the reader right away is enough because only the deletion matters;
                    // errors end up in errMsg instead of being thrown.
                    conn.ExecuteReader(cmd).Close();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
           
        }

        private static string[] SplitKeys(string keys)
        {
            // Empty entries are dropped and each key is trimmed of spaces, then of single quotes:
            // "'K1','K2'" gives ["K1", "K2"].
            return (keys ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => k.Trim().Trim('\''))
                .ToArray();
        }

        private static string KeyPlaceholders(string[] values)
        {
            // Two keys give "@key0, @key1", the same names AddKeyParameters binds.
            return string.Join(", ", values.Select((v, i) => "@key" + i));
        }

        private static void AddKeyParameters(IDbCommand cmd, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                IDbDataParameter p = cmd.CreateParameter();
                // Same name pattern as KeyPlaceholders; if the two differed, a placeholder in the
                // SQL would have no bound value.
                p.ParameterName = "@key" + i;
                p.Value = values[i];
                cmd.Parameters.Add(p);
            }
        }
        
        /// <summary>
        /// 搜尋
        /// </summary>
        public List<unusual_log_watermark_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey,security_group_organizationService sgo, Languages mLng)
        {
            // The filter fragment targets the "ulh" alias and is placed last in the WHERE clause.
            string org_auth = SecurityBase.org_auth(mUserKey, false, "ulh", "organization_key");

            string sql = string.Empty;

            // Bounds are formatted as fixed-width digit strings because unusual_datetime is
            // compared as text; the range is inclusive at both ends, and rows with an empty or
            // null datetime are excluded first.
            sql = string.Format(@"
    SELECT ulh.unusual_log_key, ulh.computer_guid, ulh.computer_name, ulh.loginid, ulh.ip, ulh.userid, ulh.organization_name, 
	       ulh.custodian, ulh.custodian_org, ulh.policy_name, ulh.unusual_datetime, ulh.unusual_type,
		   ulwh.filename
      FROM unusual_log_history ulh
INNER JOIN unusual_log_watermark_history ulwh ON ulh.unusual_log_key = ulwh.unusual_log_key
INNER JOIN belbetra s ON s.serial = ulh.belbetra_serial
     WHERE (unusual_datetime <> '' AND unusual_datetime IS NOT NULL) 
	       AND unusual_datetime BETWEEN '{0}' AND '{1}'
	       {2}; "
                                    , BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                    , EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                    , org_auth);


            List<unusual_log_watermark_history> mLogList = new List<unusual_log_watermark_history>();


            using (var cmd = conn.GetSqlStringCommond(sql))
            {

                var mDR = conn.ExecuteReader(cmd);
                // Rows are numbered from 1, and the counter advances for every row read, including
                // those before starRowNum.
                int mRowNum = 1;

                try
                {
                    //取得所有unusual_log_watermark欄位 (SQL語法裡有把和belbetra有關的欄位拿掉)
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mPropertyInfos = typeof(unusual_log_watermark_history).GetProperties();
                    Array.ForEach(mPropertyInfos, p =>
                    {
                        try
                        {
                            // A property without a same-named column makes GetOrdinal throw; it is
                            // left out of the map and keeps its default value.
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
                        // A row is kept once its number reaches starRowNum; with starRowNum 1 and
                        // endRowNum 5, rows 1 to 5 are kept and the loop breaks when mRowNum
                        // becomes 6.
                        if (starRowNum <= mRowNum++)
                        {

                            var mData =new unusual_log_watermark_history();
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
                    // Cancelling first lets an early break abandon unread rows; the reader is
                    // closed even if setting a property throws.
                    cmd.Cancel();
                    mDR.Close();
                }

            }

            return mLogList;
        }

        /// <summary>
        /// 關鍵字搜尋
        /// </summary>
        public List<unusual_log_watermark_history> FilterData(string mKeyWord, List<unusual_log_watermark_history> source, List<unusual_log_watermark_history> destination)
        {
            // A null or empty keyword returns the source list itself, unfiltered.
            List<unusual_log_watermark_history> target = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    // This is a case-insensitive substring match over the listed fields; one
                    // matching field keeps the entity.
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
                    // The destination is replaced wholesale while locked, so the caller's list
                    // ends up with the same entries as the returned result.
                    destination.Clear();
                    destination.AddRange(target);
                }
            }
            return target;
        }
    }
}
