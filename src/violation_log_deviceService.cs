/*
 * Maintains the live violation log tables and their device rows. DeleteLog removes log rows and
 * their device rows by key, and TransferLog copies both sets into history tables before removing
 * them. Search reads the joined rows for a time range and organization scope, one page at a time,
 * into violation_log_device objects. FilterData narrows such a list by keyword and can copy the
 * result into a shared list. Both write methods check the key list first and report failures
 * through errMsg instead of throwing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using BelbeTraLibrary.Commons;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System.Globalization;
using System.Data.Common;
using System.Reflection;
using System.Collections.Concurrent;
using BelbeTraLibrary;
using BelbeTraLibrary.ExtensionMethods;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Holds no fields of its own; every method builds its SQL and runs it through the inherited
    /// base.conn.
    /// </summary>
    public class violation_log_deviceService : BaseService
    {
        public violation_log_deviceService()
        {

        }

        /// <summary>
        /// 批量刪除稽核資訊
        /// </summary>
        /// <param name="keys">key的集合字串</param>
        /// <param name="errMsg">錯誤訊息</param>
        public void DeleteLog(string keys, out string errMsg)
        {
            errMsg = String.Empty;
            // A key list that IsKeyList rejects stops the method before any SQL runs. An accepted
            // string is spliced unchanged into both IN clauses.
            if (!IsKeyList(keys)) { errMsg = "Invalid key list."; return; }
            // Both deletes run in one batch: log rows first, then device rows with the same keys.
            // No transaction is opened here, unlike TransferLog.
            var vSql = string.Format(@"
DELETE FROM violation_log 
      WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_device
      WHERE violation_log_key IN ({0}); ", keys);
            try
            {
                using (var cmd = base.conn.GetSqlStringCommond(vSql))
                {
                    // The batch returns no rows; the reader only executes it and is closed at
                    // once.
                    base.conn.ExecuteReader(cmd).Close();
                }
            }
            catch (Exception ex)
            {
                // Failures surface only through errMsg. An empty string means both deletes ran, so
                // callers must test it for content.
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// 批量轉存稽核資訊
        /// </summary>
        /// <param name="keys">key的集合字串</param>
        /// <param name="errMsg">錯誤訊息</param>
        public void TransferLog(string keys, out string errMsg)
        {
            errMsg = String.Empty;
            if (!IsKeyList(keys)) { errMsg = "Invalid key list."; return; }
            // Each live table is copied into its history table before its rows are deleted. INSERT
            // ... SELECT * has no column list, so each history table must match its live table
            // column for column, in count and order.
            var vSql = string.Format(@"
INSERT INTO violation_log_history 
            SELECT violation_log.* FROM violation_log WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log 
      WHERE violation_log_key IN ({0});

INSERT INTO violation_log_device_history 
            SELECT violation_log_device.* FROM violation_log_device WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_device 
      WHERE violation_log_key IN ({0}); ", keys);
            try
            {
                using (var cmd = base.conn.GetSqlStringCommond(vSql))
                {
                    // All four statements run as one command under one transaction. Commit is
                    // reached only if ExecuteNonQuery returns without throwing; otherwise the
                    // exception message goes to errMsg and no commit is issued.
                    using (BelbeTra.DAL.Trans tran = new BelbeTra.DAL.Trans())
                    {
                        base.conn.ExecuteNonQuery(cmd, tran);
                        tran.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }
        }

        public List<violation_log_device> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, Languages mLng)
        {
            // The organization condition for this user is appended verbatim as {2} after the other
            // conditions and refers to alias s of the belbetra join. It must therefore be empty or
            // begin with its own connective.
            String strWhere = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");

            var vSql = String.Empty;

            // violation_datetime is compared as text. Both bounds are written as fourteen-digit
            // yyyyMMddHHmmss strings in the invariant culture, so text order matches time order,
            // and BETWEEN includes both bounds.
            vSql = string.Format(@"
    SELECT vl.violation_log_key, vl.computer_guid, vl.computer_name, vl.loginid, vl.ip, vl.userid, vl.organization_name, 
	       vl.custodian, vl.custodian_org, vl.policy_name, vl.violation_datetime, vl.violation_type,
		   vld.devicename, vld.id, vld.drive
      FROM violation_log vl
INNER JOIN violation_log_device vld ON vl.violation_log_key = vld.violation_log_key
INNER JOIN belbetra s ON s.serial = vl.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                       EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                      strWhere);

            var vBegin = DateTime.Now;

            var vList = new List<violation_log_device>();

            using (var cmd = base.conn.GetSqlStringCommond(vSql))
            {
                Dictionary<String, int> dic;
                var mDR = base.conn.ExecuteReader(cmd);
                int intRowNum = 1;
                try
                {
                    // Maps property names to column ordinals once per query. GetOrdinal throws for
                    // a column the result lacks, and the empty catch just leaves that property out
                    // of the map, so it keeps its default value on every row.
                    dic = new Dictionary<String, int>();
                    PropertyInfo[] vProps = typeof(violation_log_device).GetProperties();
                    Array.ForEach(vProps, p =>
                    {
                        try
                        {
                            int t = mDR.GetOrdinal(p.Name);
                            dic.Add(p.Name, t);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // Rows are counted from 1. Rows before starRowNum are skipped but still
                    // counted; from starRowNum on, each row is mapped and added. The loop stops
                    // after the row numbered endRowNum, so starRowNum 11 and endRowNum 20 return
                    // rows 11 to 20. If endRowNum is below starRowNum, only the row at starRowNum
                    // comes back.
                    while (mDR.Read())
                    {
                        if (starRowNum <= intRowNum)
                        {
                            var mData = new violation_log_device();

                            Array.ForEach(vProps, p =>
                            {
                                if (dic.ContainsKey(p.Name))
                                {
                                    object obj = mDR.GetValue(dic[p.Name]);
                                    Utility.SetPropertyInfoValue(p, mData, obj);
                                }
                            });

                            vList.Add(mData);
                            if (intRowNum >= endRowNum)
                                break;
                        }

                        intRowNum = intRowNum + 1;
                    }
                }
                finally
                {
                    // Cancel comes before Close so that, after an early break, closing the reader
                    // need not drain the unread rows. This runs whether mapping finished or threw.
                    cmd.Cancel();
                    mDR.Close();
                }
            }

            return vList;
        }

        public List<violation_log_device> FilterData(string mKeyWord, List<violation_log_device> source, List<violation_log_device> destination)
        {
            var vBegin = DateTime.Now;

            // With a null or empty keyword there is no filtering, and the very same source list
            // object is returned rather than a copy.
            var filteredData = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // Source is locked while it is enumerated, so code locking the same list cannot
                // change it mid-filter. A row is kept if any listed field contains the keyword,
                // ignoring case; the first matching field ends the check for that row.
                lock (source)
                {
                    filteredData = source.Where(pv => (
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.ip.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.violation_date.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.violation_time.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.policy_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.violation_type.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.id.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.drive.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    )).ToList();
                }
            }

            if (destination != null)
            {
                // Destination's contents are replaced, not appended to, under its own lock, so
                // code that locks it sees either the old set or the new one.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(filteredData);
                }
            }

            return filteredData;
        }
    }
}
