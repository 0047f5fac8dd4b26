/*
 * Serves the history copies of violation logs and their device rows. DeleteLog removes rows from
 * both history tables by key. One Search overload hands back an open reader over the joined rows
 * for a time range and organization scope; the other maps one page of those rows into
 * violation_log_device_history objects. FilterData narrows such a list by keyword and can copy the
 * result into a shared list. Both Search overloads run the same query and differ only in who
 * consumes the rows.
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
    /// Holds no fields of its own; each method builds its SQL text and runs it through the
    /// inherited base.conn.
    /// </summary>
    public class violation_log_devicehistoryService : BaseService
    {
        public violation_log_devicehistoryService()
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
            // Nothing runs unless IsKeyList accepts keys. The accepted string is placed unchanged
            // into both IN clauses.
            if (!IsKeyList(keys)) { errMsg = "Invalid key list."; return; }
            // Parent history rows are deleted before device history rows, in a single batch
            // without a transaction.
            var vSql = string.Format(@"
DELETE FROM violation_log_history 
      WHERE violation_log_key IN ({0}); 
DELETE FROM violation_log_device_history
      WHERE violation_log_key IN ({0}); ", keys);
            try
            {
                var cmd = base.conn.GetSqlStringCommond(vSql);
                // The batch yields no rows, so the reader is only a way to execute it and is
                // closed immediately.
                base.conn.ExecuteReader(cmd).Close();
            }
            catch (Exception ex)
            {
                // An empty errMsg means the batch ran. Any exception's message is returned here
                // instead of being thrown.
                errMsg = ex.Message;
            }
        }

        /// <summary>
        /// Returns the reader still open and positioned before the first row. The caller must read
        /// through it and close it.
        /// </summary>
        public DbDataReader Search(DateTime BDateTime, DateTime EDateTime, string mUserKey, Languages mLng)
        {
            DbDataReader vRet = default(DbDataReader);
            // The organization condition is spliced verbatim as {2} after the date test and uses
            // alias s of the belbetra join, so it must be empty or start with its own connective.
            String strWhere = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");

            var vSql = String.Empty;

            // Both bounds become fourteen-digit yyyyMMddHHmmss strings in the invariant culture.
            // This makes the text comparison on violation_datetime follow time order, with BETWEEN
            // including both ends.
            vSql = string.Format(@"
    SELECT vlh.violation_log_key, vlh.computer_guid, vlh.computer_name, vlh.loginid, vlh.ip, vlh.userid, vlh.organization_name, 
	       vlh.custodian, vlh.custodian_org, vlh.policy_name, vlh.violation_datetime, vlh.violation_type,
		   vldh.devicename, vldh.id, vldh.drive
      FROM violation_log_history vlh
INNER JOIN violation_log_device_history vldh ON vlh.violation_log_key = vldh.violation_log_key
INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                       EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                      strWhere);

            var cmd = base.conn.GetSqlStringCommond(vSql);
            vRet = base.conn.ExecuteReader(cmd);

            // The trace entry is labeled with the type's full name and method name,
            // BelbeTra.BLL.violation_log_devicehistoryService.Search. It is written once the
            // reader is open, before any row has been read.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole",
                  string.Format("{0}.{1}",
                  System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName,
                  System.Reflection.MethodBase.GetCurrentMethod().Name),
                  BDateTime, false);

            return vRet;
        }


        /// <summary>
        /// Runs the same query as the reader overload but consumes the rows here. Only the page
        /// from starRowNum to endRowNum, both inclusive and counted from 1, is returned as objects.
        /// </summary>
        public List<violation_log_device_history> Search(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            String strWhere = SecurityBase.org_auth(mUserKey, false, "s", "organization_key");

            var vSql = String.Empty;

            vSql = string.Format(@"
    SELECT vlh.violation_log_key, vlh.computer_guid, vlh.computer_name, vlh.loginid, vlh.ip, vlh.userid, vlh.organization_name, 
	       vlh.custodian, vlh.custodian_org, vlh.policy_name, vlh.violation_datetime, vlh.violation_type,
		   vldh.devicename, vldh.id, vldh.drive
      FROM violation_log_history vlh
INNER JOIN violation_log_device_history vldh ON vlh.violation_log_key = vldh.violation_log_key
INNER JOIN belbetra s ON s.serial = vlh.belbetra_serial
     WHERE (violation_datetime <> '' AND violation_datetime IS NOT NULL) 
	       AND violation_datetime BETWEEN '{0}' AND '{1}'
	       {2}; ", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                       EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                      strWhere);

            var vBegin = DateTime.Now;

            var vList = new List<violation_log_device_history>();

            using (var cmd = base.conn.GetSqlStringCommond(vSql))
            {
                Dictionary<String, int> dic;
                var mDR = base.conn.ExecuteReader(cmd);
                int intRowNum = 1;
                try
                {
                    // Property names are matched to result columns once. GetOrdinal throws for a
                    // column the query does not return, and the empty catch leaves that property
                    // unmapped, so it stays at its default on every object.
                    dic = new Dictionary<String, int>();
                    PropertyInfo[] vProps = typeof(violation_log_device_history).GetProperties();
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

                    // Rows before starRowNum are counted but not mapped. The loop breaks right
                    // after adding row endRowNum, so starRowNum 1 and endRowNum 50 yield at most
                    // the first fifty rows. A shorter result returns fewer, and an endRowNum below
                    // starRowNum returns just one row.
                    while (mDR.Read())
                    {
                        if (starRowNum <= intRowNum)
                        {
                            var mData = new violation_log_device_history();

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
                    // Cancel precedes Close so an early break does not force the reader to drain
                    // the remaining rows. The finally block runs on both success and failure.
                    cmd.Cancel();
                    mDR.Close();
                }
            }

            return vList;
        }

        public List<violation_log_device_history> FilterData(string mKeyWord, List<violation_log_device_history> source, List<violation_log_device_history> destination)
        {
            var vBegin = DateTime.Now;

            // A null or empty keyword returns the source list object itself, not a filtered copy.
            var filteredData = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (source)
                {
                    // A row is kept if the keyword appears, ignoring case, in any of these
                    // thirteen text fields. devicename is not among them, so device names alone
                    // never match.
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
                // Destination's contents are replaced under its own lock, which is separate from
                // the lock held on source during filtering.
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
