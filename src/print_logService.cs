/*
 * Queries and deletes print_log rows; each row records one print job, and print_time is read as a
 * yyyyMMddHHmmss string. Search builds a time-bounded query filtered by organization and copies
 * only the requested range of rows from a data reader into print_log objects. FilterData then
 * narrows such a list by keyword and can copy the result into a shared list under a lock.
 * GetPrintLogs and GetPrintLog serve keyword and key lookups, and
 * GetAllOrganizationGroupForRptIAD058 lists printers by organization for a report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BelbeTra;
using BelbeTra.DAL;
using BelbeTra.Common;
using BelbeTraLibrary;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTra.Entity;
using System.Collections.Concurrent;

namespace BelbeTra.BLL
{
    public class print_logService : BaseService
    {
        public print_logService()
        {

        }
        /// <summary>
        /// 取得所有ORG給報表工具使用
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllOrganizationGroupForRptIAD058()
        {
            // Returns each distinct printer and organization pair, with printer_name used as both
            // item key and name. A null or empty org_key becomes 'unassigned' with a fixed
            // unassigned-department label; any other org_key takes its fullname from vorg.
            var cmd = new SqlCommand(
                    @"select distinct itemName,itemKey,p.org_key,p.org_name
	from (select printer_name itemKey,printer_name itemName, 
			case when (org_key='' or org_key is null) then  (N'unassigned') else org_key end org_key
			,case when (org_key='' or org_key is null) then   N'未歸屬部門'  else (select fullname from vorg v where v.org_key=p1.org_key) end org_name 
	  from print_log p1)p	
");


            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Searches for keyWord anywhere in one column. orgAuth is appended as raw SQL right after
        /// the LIKE condition, so it must be text that continues the WHERE clause, or be empty.
        /// </summary>
        public DataTable GetPrintLogs(string column, string keyWord, string orgAuth)
        {
            string commandText = @"select print_log_key,computer_guid,printer_name,userid
,computer_name,owner,organization_name,org_key,doc_title,total_pages
,substring(print_time,1,8) as print_date
,substring(print_time,9,6) as print_time
                        from print_log ";

            // print_date and print_time are not stored columns, so they are matched against the
            // same substrings the SELECT returns.
            if (column == "print_date")
            {
                commandText = commandText + @" where substring(print_time,1,8) like @keyWord " + orgAuth + @" order by print_time desc";
            }
            else if (column == "print_time")
            {
                commandText = commandText + @" where substring(print_time,9,6) like @keyWord " + orgAuth + @" order by print_time desc";
            }
            else
            {
                // Any other column name is bracket-quoted by QuoteIdentifier, so it can only be
                // read as an identifier and not as SQL text.
                commandText += string.Format(@" where {0} like @keyWord " + orgAuth + @" order by print_time desc", new SqlCommandBuilder().QuoteIdentifier(column));
            }

            SqlCommand cmd = new SqlCommand(commandText);
            // Wrapping the keyword in % turns LIKE into a contains match; an empty keyWord matches
            // every non-null value.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));

            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Loads the print_log entities whose keys appear in changeKeys.
        /// </summary>
        public IList<print_log> GetPrintLog(string changeKeys, Trans tran)
        {
            IList<print_log> foundEntities = new List<print_log>();

            // Keys arrive joined by ',', so "k1','k2" gives two parameters, @key0 and @key1; null
            // or empty input gives one empty key.
            string[] keys = (changeKeys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            SqlCommand cmd = new SqlCommand();
            List<string> keyParams = new List<string>();
            for (int i = 0; i < keys.Length; i++)
            {
                string name = "@key" + i;
                keyParams.Add(name);
                cmd.Parameters.AddWithValue(name, keys[i]);
            }
            // ISNULL replaces missing values with '' or 0, so the ToString calls below never see
            // DBNull and Int32.Parse always gets a number.
            cmd.CommandText = string.Format(@"select print_log_key, ISNULL(computer_guid,'') computer_guid, ISNULL(printer_name,'') printer_name,
                        ISNULL(userid,'') userid, ISNULL(computer_name,'') computer_name, ISNULL(owner,'') owner,
                        ISNULL(organization_name,'') organization_name, ISNULL(org_key,'') org_key,
                        ISNULL(doc_title,'') doc_title, ISNULL(total_pages,0) total_pages, ISNULL(print_time,'') print_time
                        from print_log where print_log_key in ({0}) ",
                        string.Join(",", keyParams));
            foreach (DataRow dr in conn.GetDataTable(cmd).Rows)
            {
                print_log temp = new print_log();
                temp.print_log_key = dr["print_log_key"].ToString();
                temp.doc_title = dr["doc_title"].ToString();
                temp.owner = dr["owner"].ToString();
                temp.printer_name = dr["printer_name"].ToString();
                temp.computer_guid = dr["computer_guid"].ToString();
                temp.computer_name = dr["computer_name"].ToString();
                temp.printtime = dr["print_time"].ToString();
                temp.organization_name = dr["organization_name"].ToString();
                temp.org_key = dr["org_key"].ToString();
                temp.userid = dr["userid"].ToString();
                temp.total_pages = Int32.Parse(dr["total_pages"].ToString());
                foundEntities.Add(temp);
            }

            return foundEntities;
        }

        /// <summary>
        /// Builds one batch of DELETE statements, one per object, using ToString with quotes
        /// doubled, and runs the batch in a single call inside tran.
        /// </summary>
        public int Delete(IList<object> list, Trans tran)
        {
            string sqlCmd = "";
            foreach (object temp in list)
            {
                sqlCmd += string.Format("delete from print_log where print_log_key='{0}'; ", temp.ToString().Replace("'", "''"));
            }
            return conn.ExecuteNonQuery(sqlCmd, tran);
        }

        /// <summary>
        /// 以起始列數的方式為基礎來取得指定範圍的 SQL 指令並搜尋資料
        /// </summary>
        /// <param name="BDateTime">起始時間值</param>
        /// <param name="EDateTime">結束時間值</param>
        /// <param name="starRowNum">起始資料列數</param>
        /// <param name="endRowNum">結束資料列數</param>
        /// <param name="mUserKey">使用者代碼值</param>
        /// <param name="sgo">安全性群組組織資料服務</param>
        /// <returns></returns>
        public List<print_log> Search(
            DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            // These settings name the table, its time column and the extra columns selected, so
            // the SQL below is built from them.
            string mService = "print_log";
            string mDatetimeCol = "print_time";
            string[] mColumn = new string[] { "owner", "printer_name", "doc_title", "total_pages", "print_time" };


            // Builds the organization filter for the user on org_key; it is appended right after
            // the time condition, so it must continue the WHERE clause.
            string paramUserId = SecurityBase.getBindOrganizationSQLCondition1(
                mUserKey
                , false
                , mService
                , "org_key"
                , sgo
            );

            var todayDT = DateTime.Now;

            #region SQL

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mService);
            strSQL += " CASE";
            // Rows with an empty org_key show the localized unassigned label in place of
            // organization_name; custodian_org also covers NULL.
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            strSQL += string.Format(" {0}", string.Join(",", mColumn));
            strSQL += " FROM (";
            strSQL += " SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mService);
            strSQL += string.Format(" {0}", string.Join(",", mColumn));
            strSQL += string.Format(" FROM {0}", mService);
            // print_time is fixed-width yyyyMMddHHmmss text, so the string BETWEEN works as a time
            // range. The bounds use the invariant culture so the digits do not depend on the
            // current locale, and both ends are included.
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mDatetimeCol,
                BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)
            );
            strSQL += paramUserId;
            strSQL += ") AS mDT1";
            // Ordering by time and then by key gives a stable row order, which the row-number
            // window below depends on.
            strSQL += string.Format(" ORDER BY {0}, {1}_key", mDatetimeCol, mService);

            #endregion

            List<print_log> mRetList = new List<print_log>();

            using (var mDbComd = conn.GetSqlStringCommond(strSQL))
            {
                Dictionary<string, int> mDict; //欄位名稱與順序的字典
                var mDR = conn.ExecuteReader(mDbComd);

                int mRows = 1;

                try
                {
                    mDict = new Dictionary<string, int>();

                    // Reflection maps columns to print_log properties by name; each ordinal is
                    // looked up once before any row is read.
                    var mRetPropInfo = typeof(print_log).GetProperties();

                    //先取出欄位名稱值與順序值
                    Array.ForEach(mRetPropInfo, (p) =>
                    {
                        try
                        {
                            // When GetOrdinal throws for a property with no matching column, the
                            // catch leaves that property out of mDict, and it keeps its default
                            // value.
                            var mOrdianl = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, mOrdianl);
                        }
                        catch (Exception)
                        {
                        }
                    });

                    while (mDR.Read())
                    {
                        // mRows counts rows from 1 and is compared before it is incremented. With
                        // starRowNum 11 and endRowNum 20, rows 1 to 10 are skipped and rows 11 to
                        // 20 are added, ten rows in all. A starRowNum of 1 or less starts at the
                        // first row.
                        if (starRowNum <= mRows++)
                        {
                            var mData = new print_log();

                            Array.ForEach(mRetPropInfo, (p) =>
                            {
                                if (mDict.ContainsKey(p.Name))
                                {
                                    var mValue = mDR.GetValue(mDict[p.Name]);
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mValue);
                                }
                            });

                            mRetList.Add(mData);

                            // The end check runs only after a row is added, so at least one row is
                            // returned whenever row starRowNum exists, even when endRowNum is
                            // smaller.
                            if (mRows > endRowNum) break;
                        }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed, so stopping early with
                    // rows still pending does not wait for the rest; this runs on both normal exit
                    // and exception.
                    mDbComd.Cancel();
                    mDR.Close();
                }
            }

            return mRetList;
        }
        /// <summary>
        /// (已過時, 只能用 MSSQL) 以分頁的方式為基礎來取得指定範圍的 SQL 指令並搜尋資料
        /// </summary>
        /// <param name="BDateTime">起始時間值</param>
        /// <param name="EDateTime">結束時間值</param>
        /// <param name="starRowNum">起始資料列數</param>
        /// <param name="endRowNum">結束資料列數</param>
        /// <param name="mUserKey">使用者代碼值</param>
        /// <param name="sgo">安全性群組組織資料服務</param>
        [Obsolete("這支只能在 MSSQL 跑, 請使用 Search", true)]
        public List<print_log> SearchBySQLPageList(
            DateTime BDateTime
            , DateTime EDateTime
            , long starRowNum
            , long endRowNum
            , string mUserKey
            , security_group_organizationService sgo
            , Languages mLng
        )
        {
            // The Obsolete attribute has error set to true, so any call to this method fails to
            // compile. It built the same query but paged it with ROW_NUMBER in SQL.
            string mService = "print_log";
            string mDatetimeCol = "print_time";
            string[] mColumn = new string[] { "owner", "printer_name", "doc_title", "total_pages", "print_time" };


            string paramUserId = SecurityBase.getBindOrganizationSQLCondition1(
                mUserKey
                , false
                , mService
                , "org_key"
                , sgo
            );

            var todayDT = DateTime.Now;

            #region SQL

            string strSQL = string.Empty;
            strSQL += "SELECT";
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, custodian,", mService);
            strSQL += " CASE";
            strSQL += string.Format(" WHEN org_key = '' THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE organization_name";
            strSQL += " END AS organization_name,";
            strSQL += " CASE";
            strSQL += string.Format(" WHEN (custodian_org = '' OR custodian_org IS NULL) THEN N'{0}'", mLng.getUserString("PCLIST_DEPARTMENT", "未歸屬組織"));
            strSQL += " ELSE custodian_org";
            strSQL += " END AS custodian_org,";
            strSQL += string.Format(" {0}", string.Join(",", mColumn));
            strSQL += " FROM (";
            strSQL += " SELECT";
            // Rows are numbered by print_time alone, and the outer WHERE keeps RowNum from
            // starRowNum to endRowNum, both ends included.
            strSQL += string.Format(" ROW_NUMBER() OVER (ORDER BY {0}) AS RowNum,", mDatetimeCol);
            strSQL += string.Format(" {0}_key, computer_guid, computer_name, org_key, userid, organization_name, custodian, custodian_org,", mService);
            strSQL += string.Format(" {0}", string.Join(",", mColumn));
            strSQL += string.Format(" FROM {0}", mService);
            strSQL += string.Format(" WHERE ({0} <> '' AND {0} IS NOT NULL) AND {0} BETWEEN '{1}' AND '{2}'", mDatetimeCol,
                BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
                EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture)
            );
            strSQL += paramUserId;
            strSQL += ") AS mDT1";
            strSQL += string.Format(" WHERE mDT1.RowNum BETWEEN {0} AND {1}", starRowNum, endRowNum);

            #endregion

            return conn.GetDataReader<print_log>(strSQL);
        }
        /// <summary>
        /// 依關鍵字過濾資料
        /// </summary>
        /// <param name="mKeyWord">關鍵字</param>
        /// <param name="source">資料來源</param>
        /// <param name="destination">資料輸出區</param>
        /// <returns>輸出 LIST 資料型態</returns>
        public List<print_log> FilterData(
            string mKeyWord, List<print_log> source, List<print_log> destination
        )
        {
            // Keeps the print_log records where any of eight text fields contains mKeyWord,
            // ignoring case. An empty or null keyword returns source itself, not a copy.
            var todayDT = DateTime.Now;
            List<print_log> ret = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // The lock is taken on the source list, so other code that locks the same list
                // cannot change it while it is being filtered.
                lock (ret)
                {
                    ret = source.Where((pv) =>
                        pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.printer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.owner.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.doc_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                    ).ToList();
                }
            }

            // When destination is given, its contents are replaced by the result under a lock on
            // destination, so readers that lock it never see a half-filled list.
            if (destination != null)
            {
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(ret);
                }
            }

            return ret;
        }
    }
}
