/*
 * Reads and writes the links between security groups and organizations in
 * security_group_organization. The three read methods start from the non-deleted security groups
 * the user is a member of, found by joining security_group_member to security_groups. The writes
 * run inside a caller-supplied Trans. Delete_security_groups clears a group's rows and the
 * Insert_security_groups overloads add rows. The DataTable overload stores the "UnAssigned" org
 * key as an empty string, which is the value GetSecurityGroupOrganization then selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTra.DAL;
using System.Data.Common;

namespace BelbeTra.BLL
{
    #region 组织和安全组的关联
    public class security_group_organizationService:BaseService 
    {
        public security_group_organizationService()
        {

        }

        /// <summary>
        /// 取得用户的组织域
        /// </summary>
        /// <param name="usersKey"></param>
        /// <returns></returns>
        public DataTable GetOrganizationKey(string usersKey)
        {
            
            string sql = "";
            // The two ConnectionManager strings fill the slot right after SELECT and the slot
            // after the closing parenthesis. The user key is bound as @usersKey, and null is sent
            // as an empty string.
            sql = string.Format(@"
SELECT{0} organization_key 
FROM security_group_organization 
WHERE security_group_key IN (
    SELECT a.security_group_key 
    FROM security_group_member a 
    INNER JOIN security_groups b ON a.security_group_key = b.security_group_key 
    WHERE b.isdelete = 0 AND a.users_key = @usersKey
){1}
", DAL.ConnectionManager.MSSQLTOP1, DAL.ConnectionManager.MYSQLTOP1);
            DbCommand comand = conn.GetSqlStringCommond(sql);
            conn.AddInParameter(comand, "@usersKey", DbType.String, usersKey ?? string.Empty);

            return conn.ExecuteDataTable(comand);
        }

        /// <summary>
        /// 取得用户的组织域 (未指定)不需要加''
        /// </summary>
        /// <param name="usersKey"></param>
        /// <returns></returns>
        public DataTable GetDisOrganizationKey(string usersKey)
        {
         
            string sql = "";
            // Unlike GetOrganizationKey, this returns every distinct organization key and has no
            // ConnectionManager slots. It inlines the user key with its quotes doubled.
            sql = "SELECT DISTINCT organization_key FROM security_group_organization WHERE (security_group_key in (SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b ON a.security_group_key = b.security_group_key WHERE b.isdelete = 0 AND a.users_key = '" + (usersKey ?? "").Replace("'", "''") + "'))";
            return conn.GetDataTable(sql);
        }


        #region 指定安全组的组织
        /// <summary>
        /// 取得用户的组织域
        /// </summary>
        /// <param name="usersKey"></param>
        /// <returns></returns>
        public DataTable GetSecurityGroupOrganization(string usersKey)
        {
            string sql = "";
            // Uses the same membership filter as GetOrganizationKey, but keeps only rows whose
            // organization_key is null or empty, which is how Insert_security_groups stores the
            // "UnAssigned" choice.
            sql = string.Format(@"
SELECT{0} security_group_key, organization_key 
FROM security_group_organization 
WHERE security_group_key IN (
    SELECT a.security_group_key 
    FROM security_group_member a 
    INNER JOIN security_groups b ON a.security_group_key = b.security_group_key 
    WHERE b.isdelete = 0 AND a.users_key = @usersKey
) AND (organization_key is null or organization_key ='')
{1}
", DAL.ConnectionManager.MSSQLTOP1, DAL.ConnectionManager.MYSQLTOP1);
            DbCommand comand = conn.GetSqlStringCommond(sql);
            conn.AddInParameter(comand, "@usersKey", DbType.String, usersKey ?? string.Empty);

            return conn.ExecuteDataTable(comand);
        }
        #endregion

        public int Insert_security_groups(string security_group_key, System.Data.DataTable dtOrg, Trans transact)
        {
            string sql = "";
            int cnt = 0;
            // Only rows whose selected column is 'Y' are inserted, in org_key order. dtOrg must
            // have both selected and org_key columns, or the filter and sort fail.
            DataView dv = new DataView(dtOrg, "selected='Y'", "org_key", DataViewRowState.CurrentRows);
            foreach (DataRowView  dr in dv)
            {
                sql = "";
                // "UnAssigned" becomes an empty organization_key. Escaping leaves that word
                // unchanged, so the comparison on the escaped text still matches it.
                sql += string.Format("insert into security_group_organization(security_group_key,organization_key) values(N'{0}',N'{1}') ", (security_group_key ?? "").Replace("'", "''"), dr["org_key"].ToString().Replace("'", "''") == "UnAssigned" ? "" : dr["org_key"].ToString().Replace("'", "''"));
                // cnt sums the affected rows over all inserts, so it is 0 when no row is selected.
                cnt += conn.ExecuteNonQuery(sql, transact);
            }
            return cnt;
        }

       /// <summary>
       /// 插入组织域
       /// </summary>
       /// <param name="security_group_key"></param>
       /// <param name="dtOrg"></param>
       /// <param name="mTrans"></param>
       /// <returns></returns>
        public Int32 Insert_security_groups(string security_group_key, List<security_group_organization> dtOrg, Trans mTrans)
        {
            // Stays -1 for an empty list. Otherwise each pass overwrites it, so the method returns
            // the count from the last insert only.
            Int32 result = -1;
            string sqlstr = @"insert into security_group_organization(security_group_key,organization_key) values(@security_group_key,@organization_key) ";
            foreach (security_group_organization item in dtOrg)
            {
                DbCommand command = conn.GetSqlStringCommond(sqlstr);
                conn.AddInParameter(command, "@security_group_key", DbType.Object, item.security_group_key);
                conn.AddInParameter(command, "@organization_key", DbType.Object, item.organization_key);
                result = conn.ExecuteNonQuery(command,mTrans);
            }
            return result;
        }

         /// <summary>
        /// 删除组织域
        /// </summary>
        /// <param name="security_group_key"></param>
        /// <param name="transact"></param>
        /// <returns></returns>
        public Int32 Delete_security_groups(string security_group_key, Trans transact)
        {
            string sql = "";
            // Removes every organization row of the group and returns the number deleted, which is
            // 0 if the group had none.
            sql += string.Format("delete from security_group_organization where security_group_key=N'{0}' ", (security_group_key ?? "").Replace("'", "''"));
           
            return conn.ExecuteNonQuery(sql, transact);
        }
        
    }
    #endregion
}
