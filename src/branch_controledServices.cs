/*
 * Maintains the branch_controled table, where each row holds a branch ID under a serial. The
 * service lists rows, looks one up by serial, checks for duplicate branch IDs, inserts, updates
 * and deletes. Methods that take values bind them as NVarChar(255) parameters, except Delete,
 * which escapes each piece of a quoted serial list and builds an IN clause. The second
 * BranchIDExist overload excludes the row with the given serial, so a row being edited does not
 * match itself.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using BelbeTra.Entity;
using BelbeTra.DAL;

using BelbeTraLibrary.Commons;


namespace BelbeTra.BLL
{
    /// <summary>
    /// 一条记录代表某个分支机构已经完成校验
    /// </summary>
    public class branch_controledServices : BaseService
    {
        public branch_controledServices()
        { 
        }
        /// <summary>
        /// 检索校验记录表
        /// </summary>
        /// <returns></returns>
        public DataTable getBranchControled()
        {
            string strsql = "select * from branch_controled;";
            return conn.GetDataTable(strsql);
        }

        /// <summary>
        /// 检索校验记录表
        /// </summary>
        /// <returns></returns>
        public DataTable getBranchControled(string key)
        {
            SqlCommand cmd = new SqlCommand("select * from branch_controled where serial=@serial ;");
            cmd.Parameters.Add("@serial", SqlDbType.NVarChar, 255, "serial");
            // A null key is sent as DBNull.Value; under standard NULL comparison serial = NULL
            // matches nothing, so an empty table comes back.
            cmd.Parameters["@serial"].Value = (object)key ?? DBNull.Value;
            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 检查分支机构编号是否已经存储,以防止添加重复记录
        /// </summary>
        /// <param name="BranchID">分支机构编号</param>
        /// <returns>是否存在 TRUE:存在  FALSE:不存在</returns>
        public bool BranchIDExist(string BranchID)
        {
            bool res = false;
            SqlCommand cmd = new SqlCommand("select * from branch_controled where branchid=@branchid");
            cmd.Parameters.Add("@branchid", SqlDbType.NVarChar, 255, "branchid");
            cmd.Parameters["@branchid"].Value = BranchID;
            // Any fetched row means the branch ID exists, so one or more rows gives true.
            if (conn.GetDataTable(cmd).Rows.Count > 0)
            {
                res = true; ;
            }
            else
            {
                res = false;
            }
            return res;
        }

        public bool BranchIDExist(string BranchID,string key)
        {
            bool res = false;
            // Rows whose serial equals key are excluded, so saving a row with its own current
            // branch ID is not reported as a duplicate.
            SqlCommand cmd = new SqlCommand("select * from branch_controled where branchid=@branchid and serial<>@serial");
            cmd.Parameters.Add("@branchid", SqlDbType.NVarChar, 255, "branchid");
            cmd.Parameters["@branchid"].Value = BranchID;
            cmd.Parameters.Add("@serial", SqlDbType.NVarChar, 255, "serial");
            cmd.Parameters["@serial"].Value = key;
            if (conn.GetDataTable(cmd).Rows.Count > 0)
            {
                res = true; ;
            }
            else
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// 插入分支机构编号
        /// </summary>
        /// <param name="BranchID">分支机构编号</param>
        /// <returns>操作结果</returns>
        public Result InsertBranchID(string BranchID)
        {
            // Only branchid is inserted; this statement does not set serial.
            SqlCommand cmd = new SqlCommand("insert into branch_controled(branchid) values(@branchid)");
            cmd.Parameters.Add("@branchid", SqlDbType.NVarChar, 255, "branchid");
            cmd.Parameters["@branchid"].Value = BranchID;
            return conn.ExcuteSQLWithResult(cmd);
        }

        public Result UpdateBranchID(string BranchID, string key)
        {
            // Matches the row by serial. A serial that matches no row changes nothing, and the
            // outcome is reported through the Result from ExcuteSQLWithResult.
            SqlCommand cmd = new SqlCommand("update branch_controled set branchid=@branchid where serial=@serial");
            cmd.Parameters.Add("@branchid", SqlDbType.NVarChar, 255, "branchid");
            cmd.Parameters["@branchid"].Value = BranchID;
            cmd.Parameters.Add("@serial", SqlDbType.NVarChar, 255, "serial");
            cmd.Parameters["@serial"].Value = key;
            return conn.ExcuteSQLWithResult(cmd);
        }

        /// <summary>
        /// 删除分支机构编号
        /// </summary>
        /// <param name="BranchIDs">记录serial集合 serial1','serial2','serialn</param>
        /// <param name="mTRANS">事务操作</param>
        /// <returns>操作结果</returns>
        public Result Delete(string BranchIDs,Trans mTRANS)
        {
            // The input is the inner part of a quoted list such as serial1','serial2. It is split
            // on ',', each piece is escaped, and the pieces are rejoined, so "a','b'c" becomes in
            // ('a','b''c'). Null or empty input gives in ('').
            string serials = string.Join("','", (BranchIDs ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None).Select(EscapeSqlValue));
            System.Data.Common.DbCommand cmd = conn.GetSqlStringCommond(string.Format("delete from branch_controled where serial in ('{0}')",serials));
            // The delete runs with the caller's Trans object, together with the caller's other
            // commands on it.
            return conn.ExcuteSQLWithResult(cmd, mTRANS);
        }
    }
}
