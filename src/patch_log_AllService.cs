/*
 * Reads patch audit rows joined with their per-patch detail rows for a date-time window and the
 * caller's bound organizations, pages them, and filters them by keyword. Search builds a two-level
 * SELECT, compares a text key made from audit_date and audit_time against the bounds, and maps
 * each reader row onto patch_log_All by property name, keeping only the requested row range.
 * FilterData then narrows such a list in memory and can copy the result into a list shared with
 * other code.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;

#endregion

namespace BelbeTra.BLL
{
    /// <summary>
    ///     修補程式
    /// </summary>
    public class patch_log_AllService : BaseService
    {
        /// <summary>
        ///     依照 日期區間 with 日期+時間 回傳清單 (相同時段 by computername)
        /// </summary>
        public List<patch_log_All> Search(
            DateTime BDateTime
            , DateTime EDateTime
            , Int64 starRowNum
            , Int64 endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            #region SQL

            // TableName builds patch_log_key, the patch_log_detail table name and the aliases used
            // below.
            var TableName = "patch_log";

            var mLoggerTable = new[]
            {
                "os_type",
                "unpatch_qty",
                "audit_date",
                "audit_time"
            };

            // patch_log_detail_key is also the last sort key. Each detail row is one output row
            // and one step in the paging count.
            var mLoggerDetailTable = new[]
            {
                "patch_log_detail_key",
                "patch_name",
                "patch_title",
                "patch_information",
                "patch_download_address"
            };

            // mKey joins audit_date and audit_time into a single text value: SQL Server
            // concatenates strings with +, while MySQL needs CONCAT. Only these two providers set
            // it.
            var mKey = string.Empty;

            if (DBProvider.MSSQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mKey = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            else if (DBProvider.MySQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mKey = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");
            }


            #region 組織 設定

            // The security layer supplies a condition on pl.org_key that limits rows to the
            // organizations bound to mUserKey through sgo.
            string mConditionBindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "pl", "org_key", sgo);

            #endregion

            #region 組sql

            var CurrestDate = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += "SELECT";
            mSQL += string.Format(" {0}_key, computer_guid, computername, org_key, user_name, custodian,", TableName);
            mSQL += " CASE";
            // Only an empty org_key, not NULL, shows the localized unassigned label instead of
            // organization.
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE organization";
            mSQL += " END AS organization,";
            mSQL += " CASE";
            // custodian_org gets the same label when it is empty or NULL.
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += " FROM (";
            mSQL += " SELECT";
            // patch_log_key is qualified with pl because both joined tables have that column.
            // Unqualified names must occur in only one of the two tables.
            mSQL += string.Format(" pl.{0}_key, computer_guid, computername, org_key, organization, user_name, custodian, custodian_org,", TableName);
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += string.Format(" FROM {0} AS pl", TableName);
            mSQL += string.Format(" INNER JOIN {0}_detail AS pld ON pld.patch_log_key = pl.patch_log_key", TableName);
            // The combined key is compared as text against the 14-digit yyyyMMddHHmmss bounds,
            // inclusive on both ends, after rows with an empty or NULL combined key are excluded.
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mKey, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            mSQL += mConditionBindOrg;
            mSQL += ") AS mDT1";
            // Sorting by date, time, parent key and detail key fixes the row order that the skip
            // counting relies on across calls.
            mSQL += string.Format(" ORDER BY audit_date, audit_time, {0}_key, patch_log_detail_key", TableName);

            #endregion 組 sql

            var mList = new List<patch_log_All>();
            #region 讀取資料

            using (var command = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(command);
                //20150224, 盡可能讓 mssql select 只抓需要的 selectrow
                var Count = 1; //---計數

                try
                {
                    // Property name to column ordinal map, built once per query. A property with
                    // no matching column makes GetOrdinal throw, the empty catch skips it, and it
                    // keeps its default value.
                    var mDict = new Dictionary<string, int>();
                    var props = typeof(patch_log_All).GetProperties();

                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            var index = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, index);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    // Rows are kept from starRowNum through endRowNum inclusive, counting from 1;
                    // with 1 and 50, the first 50 joined rows are returned and reading stops after
                    // the 50th.
                    while (mDR.Read())
                    {
                        //---20150224, 盡可能讓 mssql select 只抓需要的 selectrow
                        if (starRowNum > Count++)
                            continue;

                        var mData = new patch_log_All();
                        Array.ForEach(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                var value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        mList.Add(mData);

                        //---讀取直到結束行
                        if (Count > endRowNum)
                            break;
                    }
                }
                finally
                {
                    // Cancelling the command before closing keeps the reader from consuming the
                    // rows left unread after an early break.
                    command.Cancel();
                    mDR.Close(); //-------------資料集關閉
                }
            }

            #endregion

            #endregion

            // The list is empty when no row falls in the window or when starRowNum is past the
            // last joined row.
            return mList;
        }

        /// <summary>
        ///     20150224, updated, netflow_log_All.cs, All Pages very slowly
        ///     這支只能在 MSSQL 跑, 請使用 Search
        /// </summary>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<patch_log_All> SearchBySQLPageList(
            DateTime BDateTime
            , DateTime EDateTime
            , Int64 starRowNum
            , Int64 endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            #region SQL

            // Obsolete with error set to true makes every call a compile error; Search is the
            // usable path.
            var TableName = "patch_log";

            var mLoggerTable = new[]
            {
                "os_type",
                "unpatch_qty",
                "audit_date",
                "audit_time"
            };

            var mLoggerDetailTable = new[]
            {
                "patch_log_detail_key",
                "patch_name",
                "patch_title",
                "patch_information",
                "patch_download_address"
            };

            var mKey = string.Empty;

            if (DBProvider.MSSQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mKey = string.Format("({0} + {1})", "audit_date", "audit_time");
            }
            else if (DBProvider.MySQL.Equals(BelbeTra.DAL.ConnectionManager.ProviderName))
            {
                mKey = string.Format("(CONCAT({0}, {1}))", "audit_date", "audit_time");
            }


            #region 組織 設定

            string mConditionBindOrg = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, "pl", "org_key", sgo);

            #endregion

            #region 組sql

            var CurrestDate = DateTime.Now;

            string mSQL = string.Empty;
            mSQL += "SELECT";
            mSQL += string.Format(" {0}_key, computer_guid, computername, org_key, user_name, custodian,", TableName);
            mSQL += " CASE";
            mSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE organization";
            mSQL += " END AS organization_name,";
            mSQL += " CASE";
            mSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織")); //---org_key為空代表尚未歸屬組織
            mSQL += " ELSE custodian_org";
            mSQL += " END AS custodian_org,";
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += " FROM (";
            mSQL += " SELECT";
            // The server numbers joined rows by the combined audit key, and the outer WHERE keeps
            // RowNum starRowNum through endRowNum inclusive.
            mSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", mKey);
            mSQL += string.Format(" pl.{0}_key, computer_guid, computername, org_key, organization, user_name, custodian, custodian_org,", TableName);
            mSQL += string.Format(" {0},", string.Join(",", mLoggerTable));
            mSQL += string.Format(" {0}", string.Join(",", mLoggerDetailTable));
            mSQL += string.Format(" FROM {0} AS pl", TableName);
            mSQL += string.Format(" INNER JOIN {0}_detail AS pld ON pld.patch_log_key = pl.patch_log_key", TableName);
            mSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mKey, BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture), EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            mSQL += mConditionBindOrg;
            mSQL += ") AS mDT1";
            mSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            #endregion 組 sql

            #region 讀取資料

            return conn.GetDataReader<patch_log_All>(mSQL);

            #endregion

            #endregion
        }

        /// <summary>
        ///     透過 keyword, 來進行 filter list
        /// </summary>
        public List<patch_log_All> FilterData(string mKeyWord, List<patch_log_All> source, List<patch_log_All> destination)
        {
            var CurrestDate = DateTime.Now;

            // With a null or empty keyword, the source list itself is used and returned unchanged.
            var accessDataList = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The lock is on the source list during the scan, so other code locking that list
                // waits until the filtered copy exists.
                lock (accessDataList)
                {
                    // A row passes when any of nine text fields contains the keyword, ignoring
                    // case; for example, "kb" matches a patch_name of "KB100".
                    accessDataList = source.Where(pv =>
                        pv.computername.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.user_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.organization.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.patch_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.patch_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.patch_information.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.patch_download_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }
            // destination is cleared and refilled under its own lock, so code that locks it never
            // sees a partly filled list.
            if (destination != null) //---if目標不是null, 就透過 AddRange 加入
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(accessDataList);
                }
            }

            // The result is the filtered copy, or the source list itself when no keyword was
            // given.
            return accessDataList;
        }
    }
}
