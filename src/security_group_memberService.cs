/*
 * Reads and changes security_group_member rows, which link users to security groups, and reads the
 * add, edit, delete, view and execute flags a user holds through those groups. Each method builds
 * a SqlCommand, binds values with AddParameter and runs it on the inherited conn.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Common;

using BelbeTra.DAL;
using BelbeTra.Entity;

namespace BelbeTra.BLL
{
    public class security_group_memberService : BaseService
    {
        public security_group_memberService()
        {
           
        }

        /// <summary>
        /// 取得 Security_Group_Member
        /// </summary>
        public DataTable GetSecurity_Group_Member()
        {
            string sql = "";
            sql = "SELECT security_group_key, users_key FROM security_group_member ";
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// 使用者加入群組
        /// </summary>
        public int Insert(security_group_member member)
        {
            SqlCommand mLoginCommand = new SqlCommand("insert into security_group_member (security_group_key, users_key) values (@security_group_key, @users_key) ");
            mLoginCommand.AddParameter("@security_group_key", member.Security_Group_Key);
            mLoginCommand.AddParameter("@users_key", member.Users_Key);
            return conn.ExcuteSQL(mLoginCommand);
        }

        /// <summary>
        /// 刪除某個群組中的所有使用者
        /// </summary>
        public int Delete(string security_group_key)
        {
          
            // Removes every member of one group, leaving the group and its security_controls rows
            // in place.
            SqlCommand mLoginCommand = new SqlCommand("delete security_group_member where security_group_key = @security_group_key ");
            mLoginCommand.AddParameter("@security_group_key", security_group_key);

            return conn.ExcuteSQL(mLoginCommand);
        }

        public int DeleteByUserKey(string userKey)
        {
            // Removes the user from every group at once.
            SqlCommand mLoginCommand = new SqlCommand("delete security_group_member where users_key = @userKey ");
            mLoginCommand.AddParameter("@userKey", userKey);

            return conn.ExcuteSQL(mLoginCommand);
        }

        public DataTable GetRights(string userKey, string securityProgramBase)
        {
            // Returns one row per program control per group, so a user in two groups that both
            // control a program gets two rows for it. Groups with isdelete NULL are excluded too,
            // since NULL <> 1 is not true. securityProgramBase is appended after the WHERE, so it
            // must continue that clause or add an ORDER BY.
            SqlCommand mLoginCommand = new SqlCommand("SELECT c.program_name, b.security_add, b.security_edit, b.security_del, b.security_view, b.security_execute FROM security_group_member a INNER JOIN security_controls b ON a.security_group_key = b.security_group_key INNER JOIN security_program c ON b.security_program_key = c.security_program_key AND b.security_program_key = c.security_program_key INNER JOIN security_groups d ON a.security_group_key = d.security_group_key WHERE (a.users_key = @userKey) AND (d.isdelete <> 1) " + securityProgramBase);
            mLoginCommand.AddParameter("@userKey", userKey);

            return conn.GetDataTable(mLoginCommand);
        }

        public DataTable GetRight(string userKey, string programName)
        {
            // Same join, restricted to one program name. Rows from different groups still arrive
            // separately, ordered by program key.
            SqlCommand mLoginCommand = new SqlCommand("SELECT c.program_name, b.security_add, b.security_edit, b.security_del, b.security_view, b.security_execute FROM security_group_member a INNER JOIN security_controls b ON a.security_group_key = b.security_group_key INNER JOIN security_program c ON b.security_program_key = c.security_program_key AND b.security_program_key = c.security_program_key INNER JOIN security_groups d ON a.security_group_key = d.security_group_key WHERE (a.users_key = @userKey) AND (d.isdelete <> 1) AND (c.program_name = @programName) ORDER BY  b.security_program_key ");
            mLoginCommand.AddParameter("@userKey", userKey);
            mLoginCommand.AddParameter("@programName", programName);

            return conn.GetDataTable(mLoginCommand);
        }





    }

}
