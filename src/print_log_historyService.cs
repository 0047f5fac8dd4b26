/*
 * Reads, filters and deletes rows of the print_log_history table, where print_time is held as a
 * yyyyMMddHHmmss string. GetPrintLogHistorys runs a LIKE search on one chosen column, and Delete
 * removes a set of keys in one batched command. Search returns the rows in a print_time window
 * allowed by the caller's organization condition, maps columns to entity properties by reflection
 * and keeps only one 1-based page of rows while reading. FilterData narrows an already loaded list
 * by keyword in memory and can copy the result into a second list. SearchBySQLPageList is marked
 * obsolete as an error, so any call to it fails to compile.
 */
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace BelbeTra.BLL
{

    /// <summary>
    /// 這是用來移行在 printer_rw_log 退出來紀錄的歷史表格
    /// </summary>
    public class print_log_historyService : BaseService
    {
        public print_log_historyService() : base() { }


        /// <summary>
        /// 依關鍵字到 print_log_history 找所有的資料
        /// </summary>
        /// <param name="column"></param>
        /// <param name="keyWord"></param>
        /// <param name="orgAuth"></param>
        /// <returns></returns>
        public DataTable GetPrintLogHistorys(string column, string keyWord, string orgAuth)
        {
            // The empty print_date column is only a placeholder in the result; callers fill or
            // ignore it.
            string sql = @"select print_log_history_key,computer_guid,printer_name,userid,computer_name,
                        owner,organization_name,org_key,doc_title,total_pages,print_time,'' as print_date
                        from print_log_history ";

            // With print_time laid out as yyyyMMddHHmmss, characters 1–8 are the date part and
            // characters 9–14 the time part, so "print_date" and "print_time" search those slices
            // instead of a real column.
            if (column == "print_date")
            {
                sql += " where substring(print_time,1,8) like @keyWord " + orgAuth + " order by print_time desc";
            }
            else if (column == "print_time")
            {
                sql += " where substring(print_time,9,6) like @keyWord " + orgAuth + " order by print_time desc";
            }
            else
            {
                // Any other column name is wrapped in brackets with "]" doubled, so it is read as
                // one identifier; orgAuth is appended as given and must start with its own
                // connective such as " and".
                sql += string.Format(" where [{0}] like @keyWord " + orgAuth + " order by print_time desc", (column ?? string.Empty).Replace("]", "]]"));
            }

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql);
            // The keyword is wrapped in % for a contains match; % or _ typed in the keyword still
            // act as LIKE wildcards.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));
            DataTable dt = conn.GetDataTable(cmd);
            return dt;
        }


        /// <summary>
        /// 根據需要刪除的歷史紀錄行
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Delete(IList<object> list)
        {
            int intResult;
            string sql = "";
            List<string> keys = new List<string>();
            foreach (object obj in list)
            {
                // Each key gets its own statement and its own parameter name, @key0, @key1 and so
                // on, numbered by keys.Count before the key is added so names and list positions
                // line up.
                sql += string.Format(@"delete from print_log_history where print_log_history_key=@key{0}; ", keys.Count);
                // Keys are stored as ToString() text, whatever the type of the objects passed in.
                keys.Add(obj.ToString());
            }

            using (System.Data.Common.DbCommand cmd = conn.GetSqlStringCommond(sql))
            {
                for (int i = 0; i < keys.Count; i++)
                {
                    System.Data.Common.DbParameter param = cmd.CreateParameter();
                    param.ParameterName = "@key" + i;
                    param.Value = keys[i];
                    cmd.Parameters.Add(param);
                }
                // All deletes go to the database as one command, so a single round trip handles
                // the whole list.
                intResult = conn.ExecuteNonQuery(cmd);
            }
            return intResult;
        }



        /// <summary>
        /// 依查詢日期搜尋 print_log_history
        /// </summary>
        public List<BelbeTra.Entity.print_log_history> Search(
                        DateTime BDateTime, DateTime EDateTime,
                        long starRowNum, long endRowNum,
                        string mUserKey,
                        security_group_organizationService sgo,
                        BelbeTraLibrary.Languages mLng)
        {
            List<BelbeTra.Entity.print_log_history> mPRWLList = new List<BelbeTra.Entity.print_log_history>();

            string mAlias = "print_log_history";
            string[] mFields = new string[] { "owner", "printer_name", "doc_title", "total_pages", "print_time" };

            string PrintTimeKey = "print_time";
            // mSC is an organization filter string that is appended inside the inner WHERE below,
            // so it must begin with its own AND.
            string mSC = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mAlias, "org_key", sgo);

            // 依 1. 電腦與人員所屬部門樹狀結構, 使用者權限 2. 查詢日期條件 查出要列印的列表
            string mSQLSource = string.Empty;
            mSQLSource += "SELECT";
            mSQLSource += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mAlias);
            mSQLSource += " CASE";
            // Rows with an empty org_key get a localized "unassigned" label in place of the stored
            // organization name; custodian_org does the same below and also covers NULL.
            mSQLSource += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQLSource += " ELSE organization_name";
            mSQLSource += " END AS organization_name,";
            mSQLSource += " CASE";
            mSQLSource += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQLSource += " ELSE custodian_org";
            mSQLSource += " END AS custodian_org,";
            mSQLSource += string.Format(" {0}", string.Join(",", mFields));
            mSQLSource += " FROM (";
            mSQLSource += " SELECT";
            mSQLSource += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mAlias);
            mSQLSource += string.Format(" {0}", string.Join(",", mFields));
            mSQLSource += string.Format(" FROM {0}", mAlias);
            // String BETWEEN works as a time range because both bounds use the same fixed-width
            // digit format as print_time, and both ends are inclusive.
            mSQLSource += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", PrintTimeKey,
                                        BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                                        EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            mSQLSource += mSC;
            mSQLSource += ") AS mDT1";
            mSQLSource += string.Format(" ORDER BY {0}, {1}_key", PrintTimeKey, mAlias);

            // 呼叫 DbDataReader and Reflection lib 轉換 data to object table
            string mSQL = string.Empty;
            mSQL = mSQLSource;

            using (System.Data.Common.DbCommand mCmd = conn.GetSqlStringCommond(mSQL))
            {
                var mDR = conn.ExecuteReader(mCmd);

                // nRowNum is the 1-based number of the row being read; starRowNum and endRowNum
                // are inclusive bounds on that number.
                int nRowNum = 1;
                try
                {

                    // 建立欄位名稱與 ordinal 的對應索引
                    var mDict = new Dictionary<string, int>();
                    PropertyInfo[] mPIA = typeof(BelbeTra.Entity.print_log_history).GetProperties();
                    Array.ForEach(mPIA, p =>
                    {
                        try
                        {
                            // GetOrdinal throws when the reader has no such column; the catch
                            // drops that property, so it keeps its default value on every row.
                            int ordinal = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, ordinal);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    while (mDR.Read())
                    {
                        // The post-increment moves nRowNum to the next row even when this one is
                        // skipped. With starRowNum 11 and endRowNum 20, rows 1–10 are read and
                        // skipped, and rows 11–20 are added.
                        if (starRowNum > nRowNum++) continue;

                        BelbeTra.Entity.print_log_history mStatData = new BelbeTra.Entity.print_log_history();
                        Array.ForEach(mPIA, p =>
                        {
                            // 僅搜尋存在字典中的欄位名稱
                            if (mDict.ContainsKey(p.Name))
                            {
                                Object mVal = mDR.GetValue(mDict[p.Name]);
                                // Only properties with a matching column are set, using the
                                // ordinals cached once before the loop instead of a lookup per
                                // row.
                                BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mStatData, mVal);
                            }

                        });
                        mPRWLList.Add(mStatData);                               // 加入清單
                        // The query is ordered by print_time and then by key, so the rows that
                        // fall in a given page stay the same from call to call.
                        if (nRowNum > endRowNum) break;
                    }

                }
                finally
                {
                    // Cancelling before Close lets the reader close after an early break without
                    // first reading through the rows still left on the server.
                    mCmd.Cancel();
                    mDR.Close();
                }

            }
            return mPRWLList;
        }




        // 這支只能在 MSSQL 跑, 2020-08-21 [Update] MSSQL SQL Paging version
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<BelbeTra.Entity.print_log_history> SearchBySQLPageList(
                        DateTime BDateTime, DateTime EDateTime,
                        long starRowNum, long endRowNum,
                        string mUserKey,
                        security_group_organizationService sgo,
                        BelbeTraLibrary.Languages mLng)
        {
            string mAlias = "print_log_history";
            string[] mFields = new string[] { "owner", "printer_name", "doc_title", "total_pages", "print_time" };

            string PrintTimeKey = "print_time";
            string mSC = SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mAlias, "org_key", sgo);

            // 依 1. 電腦與人員所屬部門樹狀結構, 使用者權限 2. 查詢日期條件 查出要列印的列表
            string mSQLSource = string.Empty;
            mSQLSource += "SELECT";
            mSQLSource += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mAlias);
            mSQLSource += " CASE";
            mSQLSource += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQLSource += " ELSE organization_name";
            mSQLSource += " END AS organization_name,";
            mSQLSource += " CASE";
            mSQLSource += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            mSQLSource += " ELSE custodian_org";
            mSQLSource += " END AS custodian_org,";
            mSQLSource += string.Format(" {0}", string.Join(",", mFields));
            mSQLSource += " FROM (";
            mSQLSource += " SELECT";

            // 這裡將 PrintTimeKey 內容排序後指定行號 [RowNum] 
            mSQLSource += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", PrintTimeKey);

            mSQLSource += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mAlias);
            mSQLSource += string.Format(" {0}", string.Join(",", mFields));
            mSQLSource += string.Format(" FROM {0}", mAlias);
            mSQLSource += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", PrintTimeKey,
                                        BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                                        EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            mSQLSource += mSC;
            mSQLSource += ") AS mDT1";

            //2020-08-21 這將要列印的內容依照 starRowNum and endRowNum 取出, 這相似 MYSQL 的 LIMIT N,M -> 取出第 N 到第 M 行的紀錄指令
            mSQLSource += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            return conn.GetDataReader<BelbeTra.Entity.print_log_history>(mSQLSource);
        }




        /// <summary>
        /// 依關鍵字過濾 source, 並將過濾結果更新到 destination, 最後傳回過濾結果.
        /// </summary>
        /// <param name="mKeyWord">  過濾關鍵字     </param>
        /// <param name="source">    原始資料        </param>
        /// <param name="destination">過濾後結果</param>
        /// <returns> 過濾結果                       </returns>
        public List<BelbeTra.Entity.print_log_history> FilterData(string mKeyWord, List<BelbeTra.Entity.print_log_history> source, List<BelbeTra.Entity.print_log_history> destination)
        {
            // 搜尋條件使用 StringComparison.InvariantCultureIgnoreCase 不分大小寫
            var FC = System.StringComparison.InvariantCultureIgnoreCase;
            // When the keyword is null or empty, no filtering happens and the same source list
            // object is returned.
            List<BelbeTra.Entity.print_log_history> filteredList = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // A record is kept when any one of the eight text fields contains the keyword,
                // ignoring case; keyword "lab" matches printer_name "Lab-Printer". The lock is
                // taken on the source list while the query runs.
                lock (filteredList) filteredList = source.Where(pv => pv.computer_name.Contains(mKeyWord, FC)
                                   || pv.printer_name.Contains(mKeyWord, FC)
                                   || pv.owner.Contains(mKeyWord, FC)
                                   || pv.doc_title.Contains(mKeyWord, FC)
                                   || pv.userid.Contains(mKeyWord, FC)
                                   || pv.organization_name.Contains(mKeyWord, FC)
                                   || pv.custodian.Contains(mKeyWord, FC)
                                   || pv.custodian_org.Contains(mKeyWord, FC)
                                   ).ToList();



            }

            if (destination != null)
            {
                // The destination list is replaced in full under its own lock, so anyone holding
                // it sees the filtered rows in place of the old ones.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(filteredList);
                }
            }

            return filteredList;
        }
    }
}
