/*
 * Builds SQL fragments that limit another query to the organizations a user reaches through
 * security groups whose isdelete is 0, and lists those organization keys. Each fragment builder
 * first looks up whether the user has any group-organization row, and returns a condition that
 * matches nothing when that lookup yields null. It then looks for a row with a null or empty
 * organization_key and, if found, widens the filter so rows whose org key is null, empty or
 * 'unassigned' also pass. useWhere picks " where" or " and" as the opening word, and the tested
 * column is organization_group.org_key unless a table or column name is given. The shorter
 * overloads forward with "" for the missing names.
 */
using System.Collections;
using System.Data;

using BelbeTraSystem.Data;

namespace BelbeTra.BLL.DAO 
{
    public static class SecurityBase
    {
        /// <summary>
        /// 根據table創建where條件
        /// 需要在查詢前加條件 WHERE ( ',' + security_organizations + ',' ) LIKE '%,' + org_key + ',%'
        /// </summary>
        /// <param name="strUsersKey"></param>
        /// <param name="useWhere"></param>
        /// <param name="dba"></param>
        /// <returns></returns>
        public static string getBindOrganizationSQLCondition(string strUsersKey, bool useWhere, DBAdapter dba)
        {
            // A null adapter gives "", i.e. no filter; otherwise the call forwards with table ""
            // (organization_group) and the default column.
            if (dba == null)
            {
                return "";
            }
            else
            {
                return getBindOrganizationSQLCondition(strUsersKey, useWhere, "", dba);
            }
        }

        /// <summary>
        /// 要考慮到null
        /// </summary>
        /// <param name="strUsersKey"></param>
        /// <param name="useWhere"></param>
        /// <returns></returns>
        public static string getBindOrganizationSQLCondition(string strUsersKey, bool useWhere, string orgKeyTableName, string org_key_ColumnName, DBAdapter dba)
        {
            // Collects the fragment returned to the caller; "" means no restriction.
            string where = "";
            string org_key = "";
            string condition = "";

            // The literal key "administrator_user_key" is compared without case and gets "", so
            // that user's query is not restricted. This check runs before the adapter check.
            if (strUsersKey != null && strUsersKey.ToLower() == "administrator_user_key".ToLower())
            {
                return where;
            }

            if (dba == null)
            {
                return where;
            }

            // Single quotes are doubled; a null key joins the SQL below as empty text.
            string usersKeySql = strUsersKey == null ? null : strUsersKey.Replace("'", "''");

            string sql = string.Empty;

            // MySql.Data.MySqlClient takes the same text as System.Data.SqlClient; Oracle limits
            // the rows with ROWNUM.
            switch (dba.ProviderName)
            {
                case "MySql.Data.MySqlClient":
                case "System.Data.SqlClient": sql = "SELECT TOP 1 organization_key FROM security_group_organization WHERE " +
                                    "(security_group_key IN " +
                                    " (SELECT a.security_group_key " +
                                    "FROM security_group_member a INNER JOIN " +
                                    "security_groups b ON " +
                                    " a.security_group_key = b.security_group_key " +
                                    "WHERE (b.isdelete = 0) AND " +
                                    "(a.users_key = '" + usersKeySql + "')))"; break;
                case "System.Data.OracleClient": sql = "SELECT organization_key FROM security_group_organization WHERE " +
                                    "(security_group_key IN " +
                                    " (SELECT a.security_group_key " +
                                    "FROM security_group_member a INNER JOIN " +
                                    "security_groups b ON " +
                                    " a.security_group_key = b.security_group_key " +
                                    "WHERE (b.isdelete = 0) AND " +
                                    "(a.users_key = '" + usersKeySql + "'))) AND ROWNUM <= 1"; break;
            }

            // When the user has no group-organization row, a condition that is false for every row
            // is returned, e.g. " where 1<>1" with useWhere true.
            if (dba.ExecuteScalar(sql) == null)
            {
                //無組權限，建一個查不到記錄的條件
                if (useWhere)
                {
                    return " where 1<>1";
                }
                else
                {
                    return " and 1<>1";
                }
            }
            // The second lookup looks for a group of this user linked to a null or empty
            // organization_key.
            string sql1 = string.Empty;

            switch (dba.ProviderName)
            {
                case "MySql.Data.MySqlClient":
                case "System.Data.SqlClient": sql1 = "SELECT TOP 1 security_group_key, organization_key FROM " +
                                  "security_group_organization WHERE " +
                                  "(security_group_key IN " +
                                  " (SELECT a.security_group_key " +
                                  "FROM security_group_member a INNER JOIN " +
                                  "security_groups b ON " +
                                  " a.security_group_key = b.security_group_key " +
                                  "WHERE (b.isdelete = 0) AND " +
                                  " (a.users_key = '" + usersKeySql + "'))) AND (organization_key is null or organization_key ='')"; break;
                case "System.Data.OracleClient": sql1 = "SELECT security_group_key, organization_key FROM " +
                                  "security_group_organization WHERE " +
                                  "(security_group_key IN " +
                                  " (SELECT a.security_group_key " +
                                  "FROM security_group_member a INNER JOIN " +
                                  "security_groups b ON " +
                                  " a.security_group_key = b.security_group_key " +
                                  "WHERE (b.isdelete = 0) AND " +
                                  " (a.users_key = '" + usersKeySql + "'))) AND (organization_key is null or organization_key ='') AND ROWNUM <= 1"; break;
            }
            DataTable orgKeyTemp = new DataTable();
            bool isExistsBlank = false;
            try
            {
                // isExistsBlank becomes true only when the first row has a non-empty
                // security_group_key. With no row, Rows[0] throws and the catch leaves it false;
                // any other failure also leaves it false.
                dba.GetDataTable("security_group_temp", sql1, orgKeyTemp);
                if (orgKeyTemp.Rows[0][0].ToString() != "")
                {
                    isExistsBlank = true;
                }
            }
            catch (System.Exception)
            {
            }
            if (useWhere)
            {
                where += " where ( ";
            }
            else
            {
                where += " and ( ";
            }

            // Without a column name the filter tests org_key.
            if (string.IsNullOrEmpty(org_key_ColumnName))
            {
                org_key = "org_key";
            }
            else
            {
                org_key = org_key_ColumnName;
            }

            // "" selects organization_group.org_key; "null" after Trim gives the bare column; any
            // other name is used as the table, e.g. "c" with column "ok" gives " c.ok ". The same
            // text goes into both where and condition.
            if (string.IsNullOrEmpty(orgKeyTableName))
            {
                where += " organization_group." + org_key + " ";
                condition = " organization_group." + org_key + " ";
            }
            else if (orgKeyTableName.Trim() == "null")
            {
                where += org_key + " ";
                condition = " " + org_key;
            }
            else
            {
                where += " " + orgKeyTableName + "." + org_key + " ";
                condition = " " + orgKeyTableName + "." + org_key + " ";
            }

            // With a blank link, rows whose key is null, '' or 'unassigned' also pass, e.g. " or
            // organization_group.org_key  is null or ...".
            if (isExistsBlank)
            {
                condition = " or " + condition + " is null or " + condition + " ='' or " + condition + " ='unassigned'";
            }
            else
            {
                condition = "";
            }

            where += " in (SELECT DISTINCT organization_key " +
                  "FROM security_group_organization " +
                  "WHERE security_group_key IN " +
                                                      " (SELECT a.security_group_key " +
                                                 " FROM security_group_member a INNER JOIN " +
                                                     "security_groups b ON " +
                                                      "a.security_group_key = b.security_group_key " +
                                                      " WHERE b.isdelete = 0 and a.users_key='" + usersKeySql + "') ) " + condition +
                  " ) ";

            // The result reads " and ( organization_group.org_key in (the user's organization
            // keys) [blank terms] ) ". The outer parentheses keep the OR terms inside the caller's
            // AND.
            return where;
        }

        /// <summary>
        /// 已BLL為與，統一的.
        /// </summary>
        /// <param name="strUsersKey"></param>
        /// <param name="useWhere"></param>
        /// <param name="orgKeyTableName"></param>
        /// <param name="org_key_ColumnName"></param>
        /// <param name="dba"></param>
        /// <returns></returns>
        [System.Obsolete("如果有使用 BLL, 可以使用 BelbeTra.BLL.SecurityBase.getBindOrganizationSQLCondition1, 這個是共用的, 改之前要檢查", false)]
        public static string getBindOrganizationSQLCondition1(string strUsersKey, bool useWhere, string orgKeyTableName, string org_key_ColumnName, DBAdapter dba)
        {
            // Same steps as getBindOrganizationSQLCondition, with three differences: a null or
            // empty user key without links gets "", blank links are detected through
            // ExecuteScalar_String, and with a blank link it also lets through keys missing from
            // organization_group.
            string where = "";
            string org_key = "";
            string condition = "";

            if (strUsersKey != null && strUsersKey.ToLower() == "administrator_user_key".ToLower())
            {
                return where;
            }

            if (dba == null)
            {
                return where;
            }

            string usersKeySql = strUsersKey == null ? null : strUsersKey.Replace("'", "''");

            string sql = string.Empty;

            switch (dba.ProviderName)
            {
                case "MySql.Data.MySqlClient":
                case "System.Data.SqlClient": sql = "SELECT TOP 1 organization_key FROM security_group_organization WHERE " +
                                    "(security_group_key IN " +
                                    " (SELECT a.security_group_key " +
                                    "FROM security_group_member a INNER JOIN " +
                                    "security_groups b ON " +
                                    " a.security_group_key = b.security_group_key " +
                                    "WHERE (b.isdelete = 0) AND " +
                                    "(a.users_key = '" + usersKeySql + "')))"; break;
                case "System.Data.OracleClient": sql = "SELECT organization_key FROM security_group_organization WHERE " +
                                    "(security_group_key IN " +
                                    " (SELECT a.security_group_key " +
                                    "FROM security_group_member a INNER JOIN " +
                                    "security_groups b ON " +
                                    " a.security_group_key = b.security_group_key " +
                                    "WHERE (b.isdelete = 0) AND " +
                                    "(a.users_key = '" + usersKeySql + "'))) AND ROWNUM <= 1"; break;
            }

            if (dba.ExecuteScalar(sql) == null)
            {
                // Only a non-empty user key gets the "1=0" match-nothing condition; a null or ""
                // key returns "", which leaves the query unrestricted.
                if (strUsersKey != null && strUsersKey != string.Empty)
                {
                    if (useWhere)
                    {
                        where += " WHERE (1=0) ";
                    }
                    else
                    {
                        where += " AND (1=0) ";
                    }
                }

                return where;
            }
            string sql1 = string.Empty;

            switch (dba.ProviderName)
            {
                case "MySql.Data.MySqlClient":
                case "System.Data.SqlClient": sql1 = "SELECT TOP 1 security_group_key, organization_key FROM " +
                                  "security_group_organization WHERE " +
                                  "(security_group_key IN " +
                                  " (SELECT a.security_group_key " +
                                  "FROM security_group_member a INNER JOIN " +
                                  "security_groups b ON " +
                                  " a.security_group_key = b.security_group_key " +
                                  "WHERE (b.isdelete = 0) AND " +
                                  " (a.users_key = '" + usersKeySql + "'))) AND (organization_key is null or organization_key ='')"; break;
                case "System.Data.OracleClient": sql1 = "SELECT security_group_key, organization_key FROM " +
                                  "security_group_organization WHERE " +
                                  "(security_group_key IN " +
                                  " (SELECT a.security_group_key " +
                                  "FROM security_group_member a INNER JOIN " +
                                  "security_groups b ON " +
                                  " a.security_group_key = b.security_group_key " +
                                  "WHERE (b.isdelete = 0) AND " +
                                  " (a.users_key = '" + usersKeySql + "'))) AND (organization_key is null or organization_key ='') AND ROWNUM <= 1"; break;
            }

            bool isExistsBlank = false;

            // Any result other than "" counts as a blank link.
            if (dba.ExecuteScalar_String(sql1) != "")
            {
                isExistsBlank = true;
            }

            if (useWhere)
            {
                where += " WHERE ( ";
            }
            else
            {
                where += " AND ( ";
            }

            if (string.IsNullOrEmpty(org_key_ColumnName))
            {
                org_key = "org_key";
            }
            else
            {
                org_key = org_key_ColumnName;
            }

            // Kept apart from where so that both blank-link clauses can reuse the column text.
            string condition_org_key = string.Empty;

            if (string.IsNullOrEmpty(orgKeyTableName))
            {
                where += " organization_group." + org_key + " ";
                condition_org_key = " organization_group." + org_key + " ";
            }
            else if (orgKeyTableName.Trim() == "null")
            {
                where += org_key + " ";
                condition_org_key = " " + org_key;
            }
            else
            {
                where += " " + orgKeyTableName + "." + org_key + " ";
                condition_org_key = " " + orgKeyTableName + "." + org_key + " ";
            }

            if (isExistsBlank)
            {
                condition = " OR " + condition_org_key + " IS NULL OR " + condition_org_key + " ='' OR " + condition_org_key + " ='unassigned'";
            }
            else
            {
                condition = "";
            }

            // With a blank link, rows whose org key is not the org_key of any organization_group
            // row with null or 0 isdelete also pass.
            string org_key_Not_In_OrganizationGroup_Condition = isExistsBlank ? " OR " + condition_org_key + " NOT IN (SELECT org_key FROM organization_group WHERE (isdelete IS NULL OR isdelete = 0))" : string.Empty;

            where += " IN (SELECT DISTINCT organization_key " +
                  "FROM security_group_organization " +
                  "WHERE security_group_key IN " +
                                                      " (SELECT a.security_group_key " +
                                                 " FROM security_group_member a INNER JOIN " +
                                                     "security_groups b ON " +
                                                      "a.security_group_key = b.security_group_key " +
                                                      " WHERE b.isdelete = 0 and a.users_key='" + usersKeySql + "') ) " + condition + " " + org_key_Not_In_OrganizationGroup_Condition+ 

                  " ) ";

            // The fragment opens with uppercase " WHERE ( " or " AND ( " and closes inside its own
            // parentheses.
            return where;
        }

        /// <summary>
        /// 由使用者得到這個使用者的組織金鑰陣列。
        /// </summary>
        /// <param name="users_key"></param>
        /// <param name="dba"></param>
        /// <returns></returns>
        public static ArrayList getSecurityOrgKeys(string users_key, DBAdapter dba)
        {
            // Returns the user's organization keys as strings; a key of "" marks that a blank
            // group link exists.
            ArrayList orgKeys = new ArrayList();
            string sql = "";

            // A null adapter gives an empty list without a query.
            if (dba == null)
            {
                return orgKeys;
            }

            string usersKeySql = users_key == null ? null : users_key.Replace("'", "''");

            #region 檢查是否有無歸類的組別
            // Uses TOP 1 for every provider and matches only organization_key = '', not NULL.
            string sqlBlank = "SELECT TOP 1 security_group_key, organization_key FROM " +
                  "security_group_organization WHERE " +
                  "(security_group_key IN " +
                  " (SELECT a.security_group_key " +
                  "FROM security_group_member a INNER JOIN " +
                  "security_groups b ON " +
                  " a.security_group_key = b.security_group_key " +
                  "WHERE (b.isdelete = 0) AND " +
                  " (a.users_key = '" + usersKeySql + "'))) AND (organization_key = '')";

            DataTable orgKeyTemp = new DataTable();
            bool isExistsBlank = false;

            try
            {
                dba.GetDataTable("security_group_temp", sqlBlank, orgKeyTemp);
                // As in the fragment builder, no row makes Rows[0] throw, and the catch leaves
                // isExistsBlank false.
                if (orgKeyTemp.Rows[0][0].ToString() != "")
                {
                    isExistsBlank = true;
                }
            }
            catch (System.Exception)
            {
            }
            #endregion

            // users_key must not be null here, because ToLower on null throws and nothing catches
            // it. The comparison ignores case.
            if (users_key.ToLower() == "administrator_user_key")
            {//超级管理员拥有全部组织/技术人的权限,即使在组织中未加入他们
                // The administrator gets every org_key in organization_group with null or 0
                // isdelete, whatever its group links are.
                sql = "SELECT org_key FROM organization_group WHERE (isdelete IS NULL) OR (isdelete = 0)";
                DataTable dt = new DataTable();
                dba.GetDataTable("orgkeys", sql, dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    orgKeys.Add(dt.Rows[i]["org_key"].ToString());
                }
            }
            else
            {
                // Other users get the distinct organization keys of their groups whose isdelete is
                // 0.
                sql = "SELECT DISTINCT organization_key " +
                      "FROM security_group_organization " +
                      "WHERE (security_group_key in " +
                      "(SELECT a.security_group_key FROM security_group_member a INNER JOIN security_groups b " +
                      "ON a.security_group_key = b.security_group_key WHERE b.isdelete = 0 AND a.users_key = '" + usersKeySql + "'))";

                DataTable dt = new DataTable();
                dba.GetDataTable("orgkeys", sql, dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A DBNull organization_key is added as "".
                    orgKeys.Add(dt.Rows[i]["organization_key"].ToString());
                }
            }
            // "" is added as a separate entry when a blank link was found.
            if (isExistsBlank)
            {
                orgKeys.Add("");
            }

            return orgKeys;
        }

        /// <summary>
        /// A null adapter gives ""; otherwise the call forwards with "" as column name, so org_key
        /// is tested.
        /// </summary>
        public static string getBindOrganizationSQLCondition(string strUsersKey, bool useWhere, string orgKeyTableName, DBAdapter dba)
        {
            if (dba == null)
            {
                return "";
            }
            else
            {
                return getBindOrganizationSQLCondition(strUsersKey, useWhere, orgKeyTableName, "", dba);
            }
        }

        /// <summary>
        /// Forwards to the five-argument getBindOrganizationSQLCondition1, with the same
        /// null-adapter rule and default column.
        /// </summary>
        public static string getBindOrganizationSQLCondition1(string strUsersKey, bool useWhere, string orgKeyTableName, DBAdapter dba)
        {
            if (dba == null)
            {
                return "";
            }else
            {
                return getBindOrganizationSQLCondition1(strUsersKey, useWhere, orgKeyTableName, "", dba);
            }
        }
    }
}
