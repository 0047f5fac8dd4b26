namespace BelbeTra.BLL
{
    using BelbeTra.Common;
    using BelbeTra.DAL;
    using BelbeTra.Entity;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    public class ignorelistService : BaseService
    {
        public ignorelistService()
        {
        }
        /// <summary>
        /// 取得IgnoreList内的資訊
        /// </summary>
        /// <returns></returns>
        public DataTable GetIgnoreList()
        {
            string mSql = @"SELECT computername, ignore_memo FROM ignorelist
WHERE computername<>'' OR computername IS NOT NULL ";

            return conn.GetDataTable(mSql);
        }

        /// <summary>
        /// 取得特定 Computer Name IgnoreList內的資訊
        /// </summary>
        /// <returns></returns>
        public DataTable GetIgnoreListByComputerName(string computername)
        {
            SqlCommand mCmd = new SqlCommand(
                "select computername, ignore_memo from ignorelist where computername=@computername");

            mCmd.AddParameter("@computername", computername);

            return conn.GetDataTable(mCmd);
        }

        /// <summary>
        /// 根據ignore key更新IgnoreList
        /// </summary>
        /// <param name="ignorelist">需更新的IgnoreList資料</param>
        /// <param name="tran">交易指標</param>
        /// <returns></returns>
        public int Update(ignorelist ignorelist, Trans tran)
        {
            SqlCommand mCmd = new SqlCommand(
                "update ignorelist set computername=@computername, ignore_memo=@ignore_memo where computername=@computername ");

            mCmd.AddParameter("@computername", ignorelist.ComputerName);
            mCmd.AddParameter("@ignore_memo", ignorelist.IgnoreMemo);

            return conn.ExecuteNonQuery(mCmd, tran);
        }
        /// <summary>
        /// 單筆新增IgnoreList
        /// </summary>
        /// <param name="ignorelist">IgnoreList實體資料</param>
        /// <param name="tran">交易指標</param>
        /// <returns></returns>
        public int Insert(ignorelist ignorelist, Trans tran)
        {
            SqlCommand mCmd = new SqlCommand(
                "insert into ignorelist (computername, ignore_memo) values (@computername, @ignore_memo) ");

            mCmd.AddParameter("@computername", ignorelist.ComputerName);
            mCmd.AddParameter("@ignore_memo", ignorelist.IgnoreMemo);

            return conn.ExecuteNonQuery(mCmd, tran);
        }

        /// <summary>
        /// 多筆新增IgnoreList
        /// </summary>
        /// <param name="list">IgnoreList實體資料</param>
        /// <param name="tran">交易指標</param>
        /// <returns></returns>
        public int InsertIngorelist(IList<ignorelist> list, Trans tran)
        {
            // Stops at the first name that already exists and returns 0. Rows inserted before that
            // point stay in tran unless the caller rolls back.
            int mResult = 0;

            foreach (var item in list)
            {
                if (GetIgnoreListByComputerName(item.ComputerName).Rows.Count > 0)
                {
                    mResult = 0;
                    break;
                }

                mResult += Insert(item, tran);
            }
            return mResult;
        }

        public int InsertIngorelistComputer(IList<ignorelist> list, Trans tran)
        {
            int mResult = 0;

            // The existing names are read once, before the loop. Two items with the same name in
            // the list are therefore both inserted.
            DataTable mDataTable = GetIgnoreList();

            foreach (var item in list)
            {               
                // Doubling single quotes keeps a name containing an apostrophe valid inside the
                // DataTable.Select filter.
                if (mDataTable.Select(string.Format("computername='{0}'", item.ComputerName.Replace("'", "''"))).Count().Equals(0))
                {
                    mResult += Insert(item, tran);
                }
            }

            return mResult;
        }

        /// <summary>
        /// list and ignore are parallel. ignore must have at least list.Count entries, and entry i
        /// is paired with name i.
        /// </summary>
        public int Delete(List<string> list, List<string> ignore, Trans tran)
        {
            int mResult = 0;
            int nResult = 0;

            string mSql =
              "delete from ignorelist where computername=@computername and ignore_memo=@ignore";

            SqlCommand mCmd = null;

            for (int i = 0; i < list.Count; i++)
            {
                using (mCmd = new SqlCommand(mSql))
                {
                    mCmd.AddParameter("@computername", list[i]);
                    mCmd.AddParameter("@ignore", ignore[i]);

                    mResult = conn.ExecuteNonQuery(mCmd, tran);
                    nResult += mResult;
                }
            }
            return nResult;
        }

        /// <summary>
        /// Only the first element of each array is used, as the computer name. Every memo for that
        /// name is deleted.
        /// </summary>
        public int Delete(List<string[]> list, Trans tran)
        {
            int mResult = 0;
            int nResult = 0;

            string mSql =
              "delete from ignorelist where computername=@computername";

            SqlCommand mCmd = null;

            for (int i = 0; i < list.Count; i++)
            {
                using (mCmd = new SqlCommand(mSql))
                {
                    mCmd.AddParameter("@computername", list[i][0]);

                    mResult = conn.ExecuteNonQuery(mCmd, tran);
                    nResult += mResult;
                }
            }
            return nResult;
        }

        /// <summary>
        /// A row is removed only when both the name and the memo match.
        /// </summary>
        public int Delete(string computerName, string ignore, Trans tran)
        {            
            SqlCommand mCmd = new SqlCommand(
                "delete from ignorelist where computername = @computername and ignore_memo = @ignore");

            mCmd.AddParameter("@computername", computerName);
            mCmd.AddParameter("@ignore", ignore);

            return conn.ExecuteNonQuery(mCmd, tran);
        }

    }
}
