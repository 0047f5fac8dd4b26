/*
 * Reads and maintains the organization_group table, a tree of departments linked through
 * up_org_key, with two derived path columns: serial_name (names) and org_pathkey (keys). The
 * report methods return DataTables of department names for pick lists, and most add a fixed
 * 'unassigned' row. The policy methods build one flat PolicyApply list of computers or users, each
 * tagged with its department and applied policy, and add an 'UnAssigned' root node.
 * UpdateOrganizationTree blanks both path columns and then rewrites them top-down through the
 * recursive updatePath. The add, edit, delete and move methods catch exceptions and return them in
 * a Result object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using BelbeTra.DAL;
using System.Data.SqlClient;
using System.Data;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using Convert = BelbeTraLibrary.Commons.Convert;

using System.Transactions;

using BelbeTraSystem.System;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Struct;
using BelbeTra.Entity.PolicyEntities.PolicyApply;


namespace BelbeTra.BLL
{
    /// <summary>
    /// Service for organization_group that inherits the conn data-access member it uses from
    /// BaseService; some methods instead go through SQL.getDAL().
    /// </summary>
    public  class organization_groupService:BaseService
    {
        /// <summary>
        /// Factory method and the only way to get an instance, because the constructor is private.
        /// </summary>
        public static organization_groupService create()
        {
            organization_groupService model = new organization_groupService();
            return model;
        }
        private organization_groupService()
        {

        }

        /// <summary>
        /// Supplies localized text for GetTreeSQL and AddUnassignNode. It must be set before
        /// GetDefaultPolicyTreeWithItem is called, or the lng.getString calls fail on a null
        /// reference.
        /// </summary>
        public Languages lng { get; set; }

        /// <summary>
        /// 取得所有組織
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllOrganizationGroup()
        {
            // Returns up_org_key with each non-deleted department so the caller can build the
            // tree. A NULL isdelete counts as not deleted.
            SqlCommand mSQL = new SqlCommand("select org_key, org_name,up_org_key from organization_group where \r\n"
                                                + "isnull(isdelete,0) = 0 order by org_name ");

            return conn.GetDataTable(mSQL);

        }

        /// <summary>
        /// 取得組織
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllOrganizationGroupForRptIAD011()
        {

            // Roots (empty or NULL up_org_key) show their plain name; other departments show
            // serial_name + '\' + org_name. With B under A, B's serial_name is 'A', so B is shown
            // as 'A\B'. The appended unassigned row sorts with the rest, because ORDER BY applies
            // to the whole UNION.
            SqlCommand mSQL = new SqlCommand("SELECT org_key, \r\n"
                                       + "	CASE   \r\n"
                                       + "		WHEN ISNULL(up_org_key, '') = '' THEN org_name  \r\n"
                                       + "		ELSE CAST(serial_name AS NVARCHAR) + '\\' + org_name \r\n"
                                       + " 	END AS org_name\r\n"
                                       + "	FROM organization_group\r\n"
                                       + "	WHERE(isdelete <> 1 or isdelete is null) AND ISNULL(org_name,'')<>''   \r\n"
                                       + "	UNION\r\n"
                                       + "	select N'unassigned' as org_key ,N'未歸屬組織' as org_name\r\n"
                                       + "	order by org_name");
         
            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptIAD059()
        {
            // Same query as GetAllOrganizationGroupForRptIAD011, except the key is aliased
            // itemKey. A UNION takes its column names from its first SELECT, so the result columns
            // are itemKey and org_name.
            SqlCommand mSQL = new SqlCommand("SELECT org_key as itemKey, \r\n"
                                       + "	CASE   \r\n"
                                       + "		WHEN ISNULL(up_org_key, '') = '' THEN org_name  \r\n"
                                       + "		ELSE CAST(serial_name AS NVARCHAR) + '\\' + org_name \r\n"
                                       + " 	END AS org_name\r\n"
                                       + "	FROM organization_group\r\n"
                                       + "	WHERE(isdelete <> 1 or isdelete is null) AND ISNULL(org_name,'')<>''   \r\n"
                                       + "	UNION\r\n"
                                       + "	select N'unassigned' as org_key ,N'未歸屬組織' as org_name\r\n"
                                       + "	order by org_name");

            return conn.GetDataTable(mSQL);

        }

        /// <summary>
        /// 取得組織
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllOrganizationGroupForRptIAD003()
        {

            // Builds the list from assets rather than from organization_group. An asset's
            // department is its custodian user's org_key when custodian_userkey is set, and
            // custodian_orgkey otherwise. An asset with neither gets the unassigned label and key.
            // Names come from vorg.fullname, and DISTINCT collapses assets that share a
            // department.
            SqlCommand mSQL = new SqlCommand("select distinct\r\n"
                                                  + "	case when ISNULL(org_key,'')='' then N'未歸屬部門' \r\n"
                                                  + "		 else (select fullname from vorg v where v.org_key=temp.org_key) end the_name,	\r\n"
                                                  + "	case when ISNULL(org_key,'')='' then N'unassigned' \r\n"
                                                  + "		 else org_key end organization_key\r\n"
                                                  + "	from (\r\n"
                                                  + "	         select \r\n"
                                                  + "		(case when ISNULL(custodian_userkey,'')<>''\r\n"
                                                  + "		 then (select org_key from users u where u.users_key=a.custodian_userkey)\r\n"
                                                  + "		 else custodian_orgkey end) org_key\r\n"
                                                  + "	from assets a\r\n"
                                                  + "	)temp\r\n"
                                                  + "	order by the_name");
            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptCID003()
        {

            // The 'unassigned' row appears only if at least one active belbetra record has no
            // organization. Real departments appear only if an active record points at them. UNION
            // removes the duplicate 'unassigned' rows that the first SELECT returns once per such
            // record.
            SqlCommand mSQL = new SqlCommand("select the_name,organization_key \r\n"
                                                + "	FROM (  select N'未歸屬部門'  as the_name,  N'unassigned' as organization_key  \r\n"
                                                + "			from belbetra  \r\n"
                                                + "			where ( organization_key is null or organization_key=N'')  "
                                                + "and (recorddisable <> N'Y' or recorddisable is null)  "
                                                + "and( isdelete <> 1 or isdelete is null)   \r\n"
                                                + "\tunion  \r\n"
                                                + "\t(\tSELECT  the_name,organization_key \r\n"
                                                + "		FROM (\t\r\n"
                                                + "		  SELECT\r\n"
                                                + "			  case  WHEN (up_org_key  <> N''  ) \r\n"
                                                + "				THEN  substring(serial_name, 1, DATALENGTH(serial_name))+ '\\' + org_name " 
                                                + " ELSE org_name END as the_name ,\r\n"
                                                + "			  org_key as organization_key  \r\n"
                                                + "		  FROM organization_group \r\n"
                                                + "		  WHERE org_key in  (select distinct organization_key from belbetra  "
                                                + "where (recorddisable <> N'Y' or recorddisable is null) and( isdelete <> 1 or isdelete is null) ) "
                                                + " ) DERIVEDTBL  )\r\n"
                                                + "\t) Temp_Org  \r\n"
                                                + "	where (the_name is not null) and  (organization_key is not null)  \r\n"
                                                + "	ORDER BY  the_name \r\n");
            
            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptCID030()
        {

            // A department appears only while an active belbetra record points at it.
            // organization_group.isdelete is not checked, so a deleted department still appears
            // while such a record exists. A NULL up_org_key makes the CASE fall to ELSE, so the
            // plain org_name is used.
            SqlCommand mSQL = new SqlCommand("select the_name,organization_key \r\n"
                                                + "	FROM (\r\n"
                                                + "	    select N'未歸屬部門' the_name, N'unassigned' organization_key  \r\n"
                                                + "		from belbetra  \r\n"
                                                + "		where  (organization_key is null or organization_key=N'')  \r\n"
                                                + "		and (recorddisable <> N'Y' or recorddisable is null)  \r\n"
                                                + "		and( isdelete <> 1 or isdelete is null)   \r\n"
                                                + "\tunion  \r\n"
                                                + "\t( SELECT  the_name,organization_key \r\n"
                                                + "		FROM (  SELECT  case WHEN (up_org_key  <> N'' ) " 
                                                + "THEN substring(serial_name, 1, DATALENGTH(serial_name))+ '\\' + org_name  ELSE org_name END as the_name ,  org_key as organization_key  \r\n"
                                                + "			FROM organization_group  \r\n"
                                                + "			WHERE exists  (select distinct organization_key from belbetra s  where ( recorddisable <> N'Y' or recorddisable is null)  "
                                                + "and( isdelete <> 1 or isdelete is null) and org_key=s.organization_key )  \r\n"
                                                + "		) DERIVEDTBL  \r\n"
                                                + "	)) Temp_Org  \r\n"
                                                + "	where (the_name <> '' or the_name is not null)  \r\n"
                                                + "	ORDER BY  the_name\r\n");

            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptCID024()
        {

            // Unlike the belbetra-based lists, this returns every non-deleted department, with
            // columns key first and then name, plus one unassigned row that is always present.
            SqlCommand mSQL = new SqlCommand("select * \r\n"
                                                + "	from (  \r\n"
                                                + "	select org_key organization_key,  \r\n"
                                                + "	(case when up_org_key  <> N''  then  substring(serial_name,1, DATALENGTH(serial_name)) + '\\' + org_name  "
                                                + "else org_name end )as org_name  \r\n"
                                                + "	from organization_group  \r\n"
                                                + "	where (isdelete <> 1 or isdelete is null)  \r\n"
                                                + "	union  \r\n"
                                                + "	select N'unassigned' organization_key,  convert(nvarchar,N'未歸屬部門') org_name   )tempTable  \r\n"
                                                + "	order by org_name \r\n");

            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptCID028()
        {

            // Same rules as the CID030 list: only departments that an active belbetra record
            // points at, plus 'unassigned' when such a record has no organization.
            SqlCommand mSQL = new SqlCommand("select the_name,organization_key \r\n"
                                                + "	FROM (\r\n"
                                                + "    	select   N'未歸屬部門'   the_name, N'unassigned' organization_key  \r\n"
                                                + "		from belbetra  \r\n"
                                                + "		where  (organization_key is null or organization_key=N'')  \r\n"
                                                + "		and (recorddisable <> N'Y' or recorddisable is null)  \r\n"
                                                + "		and( isdelete <> 1 or isdelete is null)   \r\n"
                                                + "\tunion  \r\n"
                                                + "\t( SELECT  the_name,organization_key \r\n"
                                                + "	  FROM (  SELECT  case WHEN (up_org_key  <> N'' ) THEN substring(serial_name, 1, DATALENGTH(serial_name))+ '\\' + org_name  ELSE org_name END as the_name ,  org_key as organization_key  \r\n"
                                                + "			FROM organization_group  \r\n"
                                                + "			WHERE exists  (select distinct organization_key from belbetra s  where ( recorddisable <> N'Y' or recorddisable is null)  and( isdelete <> 1 or isdelete is null) and org_key=s.organization_key )  \r\n"
                                                + "		) DERIVEDTBL  \r\n"
                                                + "	 )) Temp_Org  \r\n"
                                                + "	 where (the_name <> '' or the_name is not null)  \r\n"
                                                + "	ORDER BY  the_name\r\n");

            return conn.GetDataTable(mSQL);

        }

        public DataTable GetAllOrganizationGroupForRptCID011()
        {

            // The filter here is isdelete = 1, so this list is built from deleted belbetra records
            // rather than active ones. Departments themselves are not filtered on isdelete.
            SqlCommand mSQL = new SqlCommand("select the_name,organization_key \r\n"
                                                + "    	 FROM (  \r\n"
                                                + "		select  N'未歸屬部門'  the_name, N'unassigned' organization_key  \r\n"
                                                + "		from belbetra  \r\n"
                                                + "		where  (organization_key is null or organization_key=N'')  and (recorddisable <> N'Y' or recorddisable is null)  \r\n"
                                                + "		and( isdelete = 1 )   \r\n"
                                                + "\tunion  \r\n"
                                                + "\t( SELECT  the_name,organization_key \r\n"
                                                + "	  FROM (  \r\n"
                                                + "		SELECT  \r\n"
                                                + "			case WHEN (up_org_key  <> N'' ) \r\n"
                                                + "				 THEN substring(serial_name, 1, DATALENGTH(serial_name))+ '\\' + org_name  \r\n"
                                                + "				 ELSE org_name END as the_name ,  org_key as organization_key  \r\n"
                                                + "		FROM organization_group  \r\n"
                                                + "		WHERE org_key in  (select distinct organization_key \r\n"
                                                + "			                  from belbetra  \r\n"
                                                + "			                  where ( recorddisable <> N'Y' or recorddisable is null)  "
                                                + "and( isdelete = 1 ) )  \r\n"
                                                + "				   ) DERIVEDTBL  \r\n"
                                                + "			)) Temp_Org  \r\n"
                                                + "	  where (the_name <> '' or the_name is not null)   \r\n"
                                                + "	  ORDER BY  the_name \r\n");

            return conn.GetDataTable(mSQL);

        }

        /// <summary>
        /// 取得上層組織
        /// </summary>
        /// <param name="unassigned"></param>
        /// <param name="groupkey"></param>
        /// <returns></returns>
        public DataTable GetOrgGroups(string unassigned, string groupkey)
        {

            // Marks each department 'Y' when the security group lists it in
            // security_group_organization. An empty organization_key there is mapped to
            // 'UnAssigned' so it matches the synthetic row, whose label is the caller's unassigned
            // text. Rows are ordered by pathkey. The synthetic row's pathkey is '', the value
            // UpdateOrganizationTree gives root departments, so it sorts among the roots.
            string sSql = string.Format("select case when org_key in (select case when organization_key =N'' \r\n"
                        + "                        then N'UnAssigned' else organization_key end as organization_key from security_group_organization \r\n"
                        + "                        where security_group_key=N'{0}' ) then 'Y' else 'N' end as selected,\r\n"
                        + "                        org_key, org_name,up_org_key from \r\n"
                        + "                        (select org_key, org_name, up_org_key,isdelete, \r\n"
                        + "                        substring(org_pathkey, 1, datalength(org_pathkey)) as pathkey\r\n"
                        + "                        from organization_group where ISNULL(isdelete,0) = 0 union select N'UnAssigned', N'{1}', N'',0, '') table1 \r\n"
                        + "                        order by pathkey", SqlEscape(groupkey), SqlEscape(unassigned));
            
            DataTable obj = conn.GetDataTable(sSql);

            return obj;

        }

        /// <summary>
        /// 取得所有部門
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrgKey()
        {
            string sSql = "";

            // Keys of all departments whose isdelete is 0 or NULL.
            sSql = "SELECT org_key FROM organization_group WHERE ISNULL(isdelete,0) = 0";

            return conn.GetDataTable(sSql);

        }

        /// <summary>
        /// 取得權限群組的組織
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrgData(string security_group_key)
        {           
            // Every row gets 'N' in selected. An empty or NULL organization_key comes back as
            // 'UnAssigned', matching the key GetOrgGroups uses for the synthetic row.
            string sSql = string.Format("select 'N' as selected, \r\n"
                                      + "                                            case when organization_key is null or organization_key =N'' then N'UnAssigned' else organization_key end as organization_key \r\n"
                                      + "                                            from security_group_organization where security_group_key=N'{0}'   ", SqlEscape(security_group_key));

            DataTable dtAllData = conn.GetDataTable(sSql);
            // Clears ReadOnly so callers can set selected on the returned rows. Assigning to a
            // read-only DataColumn throws.
            dtAllData.Columns["selected"].ReadOnly = false;

            return dtAllData;
        }
        /// <summary>
        /// Update Organization Path value
        /// Call updatePath() sub procedure
        /// </summary>
        public void UpdateOrganizationTree()
        {
            // Any exception in the rebuild is swallowed. If it stops part-way, some departments
            // can keep the blank paths from the first update.
            try
            {
                string sSql = string.Empty;
                DataTable dtLvl1OrgAll = new DataTable();

                // Blanks every row first, including deleted ones. Departments that the recursion
                // never reaches keep empty paths, for example one whose up_org_key chain never
                // reaches a root.
                sSql = "Update organization_group set serial_name=N'', org_pathkey=N'' ";
                conn.ExecuteNonQuery(sSql);

                sSql = string.Empty;
                // Roots are rows whose up_org_key is NULL or has zero length. A root's serial_name
                // is its own name and its org_pathkey is empty.
                sSql = "Select org_key,up_org_key,org_name From organization_group where (len(up_org_key)=0 or len(up_org_key) is null) ";

                dtLvl1OrgAll = conn.GetDataTable(sSql);

                foreach (DataRow drOrgLvl1 in dtLvl1OrgAll.Rows)
                {
                    sSql = string.Empty;
                    sSql = string.Format("Update organization_group set serial_name=N'{0}', org_pathkey=N'' where org_key='{1}' ", SqlEscape(drOrgLvl1["org_name"].ToString()), SqlEscape(drOrgLvl1["org_key"].ToString()));
                    conn.ExecuteNonQuery(sSql);

                    // Starts the recursion with the root's name as the name path and its key as
                    // the key path. Example: for root A with key k1, the call is updatePath(k1,
                    // 'A', 'k1').
                    updatePath(drOrgLvl1["org_key"].ToString(), drOrgLvl1["org_name"].ToString(), drOrgLvl1["org_key"].ToString());
                }
            }
            catch { }
        }

        /// <summary>
        /// Update path of organization
        /// </summary>
        /// <param name="upperOrgKey">Parent organization key</param>
        /// <param name="upperSerialname">Path String</param>
        /// <param name="upperOrgpathkey">Organization key String</param>
        private void updatePath(string upperOrgKey, string upperSerialname, string upperOrgpathkey)
        {
            string sSql = string.Empty;
            DataTable dtPathKey = new DataTable();
            // Loads the direct children of upperOrgKey. Deleted children are included, so they
            // also get paths.
            sSql = "Select org_key,up_org_key,org_name From organization_group where up_org_key='" + SqlEscape(upperOrgKey) + "' ";

            dtPathKey = conn.GetDataTable(sSql);

            // Turns the child keys into a quoted, comma-separated list for the IN clause below.
            string selected_Org = DataTableToSqlItem(dtPathKey, "org_key");

            if (selected_Org.Length > 0)
            {
                sSql = string.Empty;
                // Every child gets its parent's paths, which do not include the child itself. With
                // child B (k2) under A (k1), B gets serial_name 'A' and org_pathkey 'k1'. Report
                // queries then add org_name to get the full name.
                sSql = string.Format("Update organization_group set serial_name=N'{0}', org_pathkey=N'{1}' where org_key in ({2})", SqlEscape(upperSerialname), SqlEscape(upperOrgpathkey), selected_Org);
                conn.ExecuteNonQuery(sSql);
            }

            foreach (DataRow dr in dtPathKey.Rows)
            {
                // Recurses with the paths extended by this child. For grandchild C (k3) under B,
                // the call is updatePath(k2, 'A\B', 'k1\k2'), so C ends with serial_name 'A\B' and
                // org_pathkey 'k1\k2'.
                updatePath(dr["org_key"].ToString(), upperSerialname + @"\" + dr["org_name"].ToString(), upperOrgpathkey + @"\" + dr["org_key"].ToString());
            }
        }

        /// <summary>
        /// 取得DataTable的欄位並轉成SQL格式
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="field">欄位名稱</param>
        /// <returns>SQL格式</returns>
        private string DataTableToSqlItem(DataTable dt, string field)
        {
            // Thin wrapper that passes the table's row collection to DataRowsToSqlItem.
            return DataRowsToSqlItem(dt.Rows, field);
        }

        /// <summary>
        /// 取得DataRow的欄位並轉成SQL格式
        /// </summary>
        /// <param name="drc">DataRowCollection</param>
        /// <param name="field">欄位名稱</param>
        /// <returns>SQL格式</returns>
        public string DataRowsToSqlItem(DataRowCollection drc, string field)
        {
            // Produces a list such as N'k1',N'k2' with single quotes doubled inside each value.
            string strSQL = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder(5000);
                foreach (DataRow dr in drc)
                {
                    sb.Append("N'");
                    sb.Append(dr[field].ToString().Replace("'", "''"));
                    sb.Append("',");
                }

                // An empty row collection yields '' instead of an empty string, so an IN (...)
                // built from the result still has one item.
                if (sb.ToString().Length > 0)
                {
                    strSQL = sb.ToString().TrimEnd(',');
                }
                else
                {
                    strSQL = "''";
                }

            }
            catch (Exception)
            {
                strSQL = "''";
            }
            return strSQL;
        }

        /// <summary>
        /// 將字串中的單引號轉成SQL字串常值可用的格式
        /// </summary>
        /// <param name="value">字串</param>
        /// <returns>SQL字串常值內容</returns>
        private static string SqlEscape(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal such as
            // N'...'; null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }


        /// <summary>
        /// Builds the SELECT for the policy tree. Each row is one computer (item_type 0) or one
        /// user (item_type 1). Each row's up_org_key is its department key, or 'UnAssigned' when it
        /// has none. Policies are joined only where policy_apply.deny_setting_type equals the
        /// item_type and the policy's offline flag (NULL read as 'N') equals is_offline_policy.
        /// </summary>
        private string GetTreeSQL(string is_offline_policy, DenySettingType _deny_setting_type, bool includeOrg)
        {
            string strSQL = string.Empty;
            string strsqlOrgHierarchy = string.Empty;
            // Localized text that replaces an empty policy_name in both queries.
            string unAssignedGroupName = lng.getString("SECURITYPOLICYAPPLY_MSG_CUSTOMIZEPOLICY");

            // Any DenySettingType other than Computer or User leaves strSQL empty.
            switch (_deny_setting_type)
            { 
                case DenySettingType.Computer:

                    // audit_date is split by position: characters 1–8 go to CheckDate and
                    // characters 9–14 to CheckTime. GetDefaultPolicyTreeWithItem later reformats
                    // both. Only belbetra rows with isdelete 0 or NULL and recorddisable 'N' or
                    // NULL are included. Rows are ordered by their department's org_pathkey, so
                    // items from the same branch come out together.
                    strSQL = string.Format("\r\n\r\n"
                        + "select\r\n"
                        + "s.ip,\r\n"
                        + "s.user_field1,s.user_field2,s.user_field3,s.user_field4,s.user_field5,s.user_field6,\r\n"
                        + "s.user_field7,s.user_field8,s.user_field9,s.user_field10,s.user_field11,s.user_field12,\r\n"
                        + "s.etc,s.userid,substring(s.audit_date,1,8) as CheckDate,\r\n"
                        + "substring(s.audit_date,9,6) as CheckTime,\r\n"
                        + "s.serial as item_key\r\n"
                        + ",\r\n"
                        + "case\r\n"
                        + "when ISNULL( o.org_key,'')='' then 'UnAssigned'\r\n"
                        + "else o.org_key end\r\n"
                        + " as up_org_key\r\n"
                        + ",case\r\n"
                        + "when ISNULL( o.org_key,'')='' then 'UnAssigned'\r\n"
                        + "else \r\n"
                        + "   (select substring(org_pathkey,1, DATALENGTH(org_pathkey)) from organization_group where org_key= o.org_key)\r\n"
                        + "end as org_pathkey\r\n"
                        + ",table1.serial as policy_key,0 AS item_type\r\n"
                        + ",s.computername as item_name\r\n"
                        + ",u.disaplay_name as custodian\r\n"
                        + ",v.fullname as custodian_org\r\n"
                        + ",case when table1.policy_name=''" 
                        + " then N'{1}'\r\n"
                        + "else table1.policy_name end as policy_name\r\n"
                        + ",(select substring(policy_apply_memo,1, datalength(policy_apply_memo)) from policy_apply_history where item_key=s.serial) as policy_apply_memo\r\n"
                        + ",table1.deny_external\r\n"
                        + " from belbetra s\r\n"
                        + "  left outer join organization_group o on s.organization_key=o.org_key\r\n"
                        + "  left outer join users u on s.userkey=u.users_key\r\n"
                        + "  left outer join vorg v on s.organization_key=v.org_key\r\n"
                        + "  left outer join (\r\n"
                        + "  select p.serial,p.deny_external,substring(p.policy_name,1, DATALENGTH(p.policy_name)) AS policy_name,pa.item_key from policy_apply pa \r\n"
                        + "inner join policy p on pa.policy_key=p.serial\r\n"
                        + " where  isnull(p.is_offline_policy,'N')='{0}' and pa.deny_setting_type=0\r\n"
                        + ") table1 on s.serial=table1.item_key\r\n"
                        + "\r\n where isnull(s.isdelete,0)=0 and isnull(s.recorddisable,'N')='N'\r\n"
                        + "order by org_pathkey", SqlEscape(is_offline_policy), SqlEscape(unAssignedGroupName));

                    break;

                case DenySettingType.User:

                    // The user variant has no CheckDate or CheckTime columns. Its WHERE drops
                    // users whose department is deleted. A user with no department still passes,
                    // because the left join yields NULL and ISNULL turns it into 0.
                    strSQL = string.Format("\r\n\r\n"
                        + "select u.users_key as item_key\r\n"
                        + ",\r\n"
                        + "case\r\n"
                        + "when ISNULL( o.org_key,'') ='' then 'UnAssigned'\r\n"
                        + "else o.org_key end\r\n"
                        + " as up_org_key\r\n"
                        + ",case\r\n"
                        + "when ISNULL( o.org_key,'')='' then 'UnAssigned'\r\n"
                        + "else \r\n"
                        + "   (select substring(org_pathkey,1, DATALENGTH(org_pathkey)) from organization_group where org_key= o.org_key)\r\n"
                        + "end as org_pathkey\r\n"
                        + ",table1.serial as policy_key,1 AS item_type\r\n"
                        + ",u.disaplay_name as item_name\r\n"
                        + ",u.domain_login_id as domain_login_id\r\n"
                        + ",case when table1.policy_name=''"
                        + " then N'{1}'\r\n"
                        + "else table1.policy_name end as policy_name\r\n"
                        + ",(select substring(policy_apply_memo,1, datalength(policy_apply_memo)) from policy_apply_history where item_key=u.users_key) as policy_apply_memo\r\n"
                        + ",table1.deny_external\r\n"
                        + " from users u\r\n"
                        + "  left outer join organization_group o on u.org_key=o.org_key\r\n"
                        + "\r\n  left outer join (\r\n"
                        + "  select p.serial,p.deny_external,substring(p.policy_name,1, DATALENGTH(p.policy_name)) AS policy_name,pa.item_key from policy_apply pa \r\n"
                        + "inner join policy p on pa.policy_key=p.serial\r\n"
                        + " where  isnull(p.is_offline_policy,'N')='{0}' and pa.deny_setting_type=1\r\n"
                        + ") table1 on u.users_key=table1.item_key\r\n"
                        + "\r\n where isnull(o.isdelete,0)=0 and isnull(u.isdelete,0)=0\r\n"
                        + "order by org_pathkey", SqlEscape(is_offline_policy), SqlEscape(unAssignedGroupName));

                    break;

            }

            // strsqlOrgHierarchy is still the empty string assigned above, so strSQL comes back
            // unchanged whatever includeOrg is.
            if (includeOrg)
            {
                strSQL = strsqlOrgHierarchy + strSQL;
            }

            return strSQL;
        }

        /// <summary>
        /// 取得政策套用的樹狀清單
        /// </summary>
        /// <param name="is_offline_policy">是否為離線政策</param>
        /// <returns></returns>
        public List<PolicyApply> GetDefaultPolicyTreeWithItem(string is_offline_policy
                      , DenySettingType _deny_setting_type, bool bPriority, bool includeOrg)
        {
            string strSQL = string.Empty;

            // The order matters only for the unassigned node: the query rows come first, and
            // AddUnassignNode appends the node after them.
            strSQL = GetTreeSQL(is_offline_policy, _deny_setting_type, includeOrg);

            List<PolicyApply> LstOrg = conn.GetDataReader<PolicyApply>(strSQL);

            // Reformats the raw date and time digits in place through
            // BelbeTraSystem.System.DateTime.toDateTimeStringFromString, using the date form for
            // CheckDate and the time form for CheckTime.
            LstOrg.ForEach(pa => 
            {
                pa.CheckDate = BelbeTraSystem.System.DateTime.toDateTimeStringFromString(pa.CheckDate, dateTimeType.date);
                pa.CheckTime = BelbeTraSystem.System.DateTime.toDateTimeStringFromString(pa.CheckTime, dateTimeType.time);
            }
                );

            // Adds the 'UnAssigned' root node only when the caller asks for org nodes.
            if (includeOrg)
            {
                AddUnassignNode(LstOrg, is_offline_policy);
            }
            return LstOrg;
        }
       
        /// <summary>
        /// 新增未歸屬組織的根目錄
        /// </summary>
        /// <param name="LstOrg"></param>
        private void AddUnassignNode(List<PolicyApply> LstOrg, string is_offline_policy)
        {
            string node_name_unassigned = lng.getString("ALERT_SYSINFO_UNASSIGNED_ORG");
            string sSql = string.Empty;
            // Finds the policy applied to the unassigned group itself, which is stored as item_key
            // 'UnAssigned' with deny_setting_type 2. The offline flag is passed as a parameter,
            // with null sent as an empty string.
            sSql = "select policy_key,p.policy_name from policy_apply pa INNER JOIN policy p\r\n"
                  + "on pa.policy_key=p.serial\r\n"
                  + "where pa.item_key='UnAssigned' and pa.deny_setting_type=2 and isnull(p.is_offline_policy,'N')=@is_offline_policy";

            DbCommand mCMD = conn.GetSqlStringCommond(sSql);
            conn.AddInParameter(mCMD, "@is_offline_policy", DbType.String, is_offline_policy ?? string.Empty);
            DataTable dt = conn.ExecuteDataTable(mCMD);

            PolicyApply pa = new PolicyApply();

            // Uses the same key that GetTreeSQL gives items with no department as their
            // up_org_key, so those items attach under this node. Its up_org_key is empty, which
            // makes it a root.
            pa.item_key = "UnAssigned";
            pa.up_org_key = string.Empty;

            pa.item_type = 2;

            pa.item_name = node_name_unassigned;
            // Only the first matching policy is used. With no match, policy_key and policy_name
            // stay unset.
            if (dt.Rows.Count > 0) {
                pa.policy_key = dt.Rows[0]["policy_key"].ToString();
                pa.policy_name = dt.Rows[0]["policy_name"].ToString();
            }
            LstOrg.Add(pa);

        }

        /// <summary>
        /// 取得使用者可視組織的DataTable
        /// </summary>
        /// <param name="mUserKey">使用者key</param>
        /// <returns>DataTable</returns>
        private DataTable GetOrgDataReader(string mUserKey)
        {            
            // The fragment returned by SecurityBase.org_auth for this user and the og.org_key
            // column is pasted directly after the isdelete test, so it becomes part of the WHERE
            // clause.
            string sOrgWhere = SecurityBase.org_auth(mUserKey, false, "og", "org_key");

            string mSQL = string.Format(""
                + "\r\nSELECT og.org_key, og.up_org_key,og.serial_name, og.org_name, og.org_desc, og.company_address, og.company_tel, og.company_fax"
                + "\r\n FROM organization_group AS og"
                + "\r\n WHERE (og.isdelete IS NULL OR og.isdelete = '0')"
                + "\r\n {0}", sOrgWhere);

            // Goes through SQL.getDAL() rather than conn.
            return SQL.getDAL().getTable(mSQL);
        }

        /// <summary>
        /// 取得使用者可視組織的List
        /// </summary>
        /// <param name="mUserKey">使用者key</param>
        /// <returns>List</returns>
        public List<organization_group> GetOrgList(string mUserKey)
        {
            // Limits the rows to the user's visible, non-deleted departments, then maps and sorts
            // them in the overload below.
            DataTable dtOrg = GetOrgDataReader(mUserKey);
            return GetOrgList(dtOrg);
        }

        /// <summary>
        /// 取得所有組織(供AD匯出使用)
        /// </summary>
        /// <param name="IncludeDel">是否包含已刪除的組織</param>
        /// <returns>DataTable</returns>
        public DataTable GetOrgDataReaderUseByADExport(bool IncludeDel = true)
        {
            // The base query reads every department with its stored paths.
            string mSQL = string.Format(""
                + "\r\nSELECT og.org_key, og.up_org_key, og.serial_name, og.org_name, og.org_desc,og.org_pathkey"
                + "\r\n FROM organization_group AS og\r\n");

            if (!IncludeDel)
            {
                // When deleted departments are excluded, rows with NULL isdelete are left out too,
                // because a NULL compared with <> '1' is not true.
                mSQL += " WHERE og.isdelete <> '1'";
            }

            return SQL.getDAL().getTable(mSQL);
        }

        /// <summary>
        /// 將組織的DataTable轉成依全名排序的List
        /// </summary>
        /// <param name="mDR">組織DataTable</param>
        /// <returns>List</returns>
        public List<organization_group> GetOrgList(DataTable mDR)
        {
            List<organization_group> mList = new List<organization_group>();

            // Every column except org_key is optional: a missing column or a NULL value becomes an
            // empty string, or 0 for isdelete. org_key must be present, because Field<string>
            // throws on an unknown column. isdelete must be an int column when present, or
            // Field<int> throws.
            mList = mDR.AsEnumerable().Select(i => new organization_group
            {
                org_key = (i.Field<string>("org_key")),
                company_address = !mDR.Columns.Contains("company_address") || i.IsNull("company_address") ? string.Empty : (i.Field<string>("company_address")),
                company_fax = !mDR.Columns.Contains("company_fax") || i.IsNull("company_fax") ? string.Empty : (i.Field<string>("company_fax")),
                company_name = !mDR.Columns.Contains("company_name") || i.IsNull("company_name") ? string.Empty : (i.Field<string>("company_name")),
                company_tel = !mDR.Columns.Contains("company_tel") || i.IsNull("company_tel") ? string.Empty : (i.Field<string>("company_tel")),
                department_name = !mDR.Columns.Contains("department_name") || i.IsNull("department_name") ? string.Empty : (i.Field<string>("department_name")),
                isdelete = !mDR.Columns.Contains("isdelete") || i.IsNull("isdelete") ? 0 : (i.Field<int>("isdelete")),
                org_desc = !mDR.Columns.Contains("org_desc") || i.IsNull("org_desc") ? string.Empty : (i.Field<string>("org_desc")),
                org_name = !mDR.Columns.Contains("org_name") || i.IsNull("org_name") ? string.Empty : (i.Field<string>("org_name")),
                org_pathkey = !mDR.Columns.Contains("org_pathkey") || i.IsNull("org_pathkey") ? string.Empty : (i.Field<string>("org_pathkey")),
                org_serial = !mDR.Columns.Contains("org_serial") || i.IsNull("org_serial") ? string.Empty : (i.Field<string>("org_serial")),
                serial_name = !mDR.Columns.Contains("serial_name") || i.IsNull("serial_name") ? string.Empty : (i.Field<string>("serial_name")),
                up_org_key = !mDR.Columns.Contains("up_org_key") || i.IsNull("up_org_key") ? string.Empty : (i.Field<string>("up_org_key"))
            }).ToList();
            // Sorts by each item's fullname property with the default string comparer.
            mList.Sort((p1, p2) => Comparer<string>.Default.Compare(p1.fullname, p2.fullname));

            return mList;
        }

        /// <summary>
        /// 取得使用者可視組織的DataTable
        /// </summary>
        /// <param name="mUserKey">使用者key</param>
        /// <returns>DataTable</returns>
        public DataTable GetOrgDataTable(string mUserKey)
        {
            // Built from the list, so the rows are already sorted by fullname and NULLs are
            // already replaced.
            return GetOrgList(mUserKey).ConvertToDataTable();
        }

        /// <summary>
        /// 刪除組織
        /// </summary>
        /// <param name="org_key">需要刪除的Org Key</param>
        /// <returns>執行結果</returns>
        public BelbeTraLibrary.Commons.Result DelOrg(string org_key, Trans mTrans)
        {
            BelbeTraLibrary.Commons.Result mR = new BelbeTraLibrary.Commons.Result();
            mR.Error = false;
            mR.Value = string.Empty;

            try
            {
                // Soft delete: the row stays and only isdelete is set. Child departments are left
                // as they are.
                string mSQL = ""
                    + "\r\nUPDATE organization_group "
                    + "\r\n SET isdelete = 1 "
                    + "\r\n WHERE org_key = @org_key";

                DbCommand mCMD = conn.GetSqlStringCommond(mSQL);
                conn.AddInParameter(mCMD, "@org_key", DbType.String, org_key ?? string.Empty);
                // Runs inside the caller's transaction. iValue is the affected row count, so 0
                // means no row has that key.
                mR.iValue = conn.ExecuteNonQuery(mCMD, mTrans);
            }
            catch (Exception ex)
            {
                mR.Error = true;
                mR.Value = ex.Message;
            }

            return mR;
        }

        /// <summary>
        /// Reads the named property from the stored row (og) and from the new data (mData) through
        /// reflection. A missing property or a null value counts as an empty string.
        /// </summary>
        private void SetSb(StringBuilder sb,organization_group og, organization_group mData, string fieldName)
        {
            string oldValue = string.Empty;
            string newValue = string.Empty;
            System.Reflection.PropertyInfo pi = null;
            pi = (og.GetType()).GetProperty(fieldName);
            if (pi != null)
            {
                object val = pi.GetValue(og, null);
                if (val != null)
                {
                    oldValue = val.ToString();
                }
            }

            pi = (mData.GetType()).GetProperty(fieldName);
            if (pi != null)
            {
                object val = pi.GetValue(mData, null);
                if (val != null)
                {
                    newValue = val.ToString();
                }
            }

            // Appends ",field=N'value'" only when the text values differ. Example: stored org_desc
            // 'x' and new 'y' append ",org_desc=N'y'". A new null or empty value overwrites a
            // non-empty stored one with ''.
            if (oldValue.Equals(newValue) == false)
            {
                sb.AppendFormat(",{0}=N'{1}'", fieldName, SqlEscape(newValue));
            }
        }

        /// <summary>
        /// 新增組織(同上層組織下已有同名組織時則重新啟用該組織)
        /// </summary>
        /// <param name="mData">組織資料</param>
        /// <returns>執行結果</returns>
        public BelbeTraSystem.Struct.Result AddOrg(organization_group mData)
        {
            System.DateTime dtstart = System.DateTime.Now;

            BelbeTraSystem.Struct.Result mR = new BelbeTraSystem.Struct.Result();
            mR.Error = false;
            mR.Value = string.Empty;

            try
            {
                // Looks for a department with the same parent and name, deleted or not. If one
                // exists it is reused instead of inserting a second row.
                string mSQL = string.Format(""
              + "select * from organization_group "
              + "where up_org_key=N'{0}' "
              + "and org_name=N'{1}'", SqlEscape(mData.up_org_key), SqlEscape(mData.org_name));
                BelbeTraSystem.Data.DataAccessLayer mDal = SQL.getDAL();
                DataTable dtOrg = mDal.getTable(mSQL);
                // When several rows match, FirstOrDefault takes the first one.
                if (dtOrg.Rows.Count > 0)
                {
                    organization_group mOrg = (from DataRow i in dtOrg.AsEnumerable()
                                              select new organization_group
                                              {
                                                  org_key = Convert.FieldValueToString(i, "org_key", string.Empty),
                                                  up_org_key = Convert.FieldValueToString(i, "up_org_key", string.Empty),
                                                  org_name = Convert.FieldValueToString(i, "org_name", string.Empty),
                                                  org_desc = Convert.FieldValueToString(i, "org_desc", string.Empty),
                                                  org_serial = Convert.FieldValueToString(i, "org_serial", string.Empty),
                                                  company_name = Convert.FieldValueToString(i, "company_name", string.Empty),
                                                  department_name = Convert.FieldValueToString(i, "department_name", string.Empty),
                                                  company_address = Convert.FieldValueToString(i, "company_address", string.Empty),
                                                  company_tel = Convert.FieldValueToString(i, "company_tel", string.Empty),
                                                  company_fax = Convert.FieldValueToString(i, "company_fax", string.Empty),
                                                  serial_name = Convert.FieldValueToString(i, "serial_name", string.Empty),
                                                  org_pathkey = Convert.FieldValueToString(i, "org_pathkey", string.Empty),
                                                  isdelete = Convert.FieldValueToInt(i, "isdelete", 0),
                                              }).FirstOrDefault();                    
                    StringBuilder sb = new StringBuilder();
                    // Reactivates the row, and the SetSb calls add only the columns that changed.
                    // org_name and up_org_key are never changed here, since they were the lookup
                    // key.
                    sb.Append("UPDATE organization_group set isdelete=0 ");
                    SetSb(sb, mOrg, mData, "org_desc");
                    SetSb(sb, mOrg, mData, "org_serial");
                    SetSb(sb, mOrg, mData, "company_name");
                    SetSb(sb, mOrg, mData, "department_name");
                    SetSb(sb, mOrg, mData, "company_address");
                    SetSb(sb, mOrg, mData, "company_tel");
                    SetSb(sb, mOrg, mData, "company_fax");
                    SetSb(sb, mOrg, mData, "serial_name");
                    SetSb(sb, mOrg, mData, "org_pathkey");
                    // The row is matched by the key of the found row, not by mData.org_key.
                    sb.AppendFormat("WHERE org_key=N'{0}'; ", SqlEscape(mOrg.org_key));
                    mR = mDal.ExecuteNoneQuery(sb.ToString());
                }
                else
                {
                    string[] mFields = new string[] { 
                        "org_key"
                        ,"up_org_key"
                        ,"org_name"
                        ,"org_desc"
                        ,"org_serial"
                        ,"company_name"
                        ,"department_name"
                        ,"company_address"
                        ,"company_tel"
                        ,"company_fax"
                        ,"serial_name"           
                        ,"isdelete"           
                        ,"org_pathkey"    
                    };

                    List<System.Reflection.PropertyInfo> prlist = new List<System.Reflection.PropertyInfo>();

                    // Keeps only the organization_group properties named in mFields, in reflection
                    // order. Both the column list and the VALUES list are built from this same
                    // prlist, so each column and its parameter stay in the same position.
                    Array.ForEach(typeof(organization_group).GetProperties(), p =>
                    {
                        if (mFields.Contains(p.Name))
                        {
                            prlist.Add(p);
                        }
                    });

                    string tmpsql = string.Empty;
                    tmpsql += "INSERT INTO organization_group";
                    tmpsql += " (";
                    prlist.ForEach(p =>
                    {
                        tmpsql += string.Format("{0},", p.Name);
                    });
                    if (mFields.Length > 0)
                    {
                        tmpsql = tmpsql.TrimEnd(',');
                    }
                    tmpsql += ") VALUES (";
                    prlist.ForEach(p =>
                    {
                        tmpsql += string.Format("@{0},", p.Name);
                    });
                    if (mFields.Length > 0)
                    {
                        tmpsql = tmpsql.TrimEnd(',');
                    }
                    tmpsql += ")";

                    DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);

                    prlist.ForEach(p =>
                    {
                        // Every property, isdelete included, is bound as DbType.String with its
                        // value from mData. serial_name and org_pathkey are stored as the caller
                        // gives them and are not computed here.
                        conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.String, p.GetValue(mData, null));

                    });

                    // iValue is the number of inserted rows.
                    mR.iValue = conn.ExecuteNonQuery(mCMD);
                }
            }
            catch (Exception ex)
            {
                mR.Error = true;
                mR.Value = ex.Message;
            }
            // Logs elapsed time on both paths, because it runs after the try/catch.
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), dtstart, false);
            return mR;
        }

        public BelbeTraSystem.Struct.Result EditOrg(organization_group mData)
        {
            System.DateTime dtstart = System.DateTime.Now;
            BelbeTraSystem.Struct.Result mR = new BelbeTraSystem.Struct.Result();
            mR.Error = false;
            mR.Value = string.Empty;

            try
            {
                // org_serial, company_name and department_name are not listed, so EditOrg never
                // changes those columns.
                string[] mFields = new string[] { 
                    "org_key"
                    ,"up_org_key"
                    ,"org_name"
                    ,"org_desc"
                    ,"company_address"
                    ,"company_tel"
                    ,"company_fax"
                    ,"serial_name"           
                    ,"isdelete"           
                    ,"org_pathkey"    
                };

                List<System.Reflection.PropertyInfo> prlist = new List<System.Reflection.PropertyInfo>();

                Array.ForEach(typeof(organization_group).GetProperties(), p =>
                {
                    if (mFields.Contains(p.Name))
                    {
                        prlist.Add(p);
                    }
                });

                #region 組UPDATE SQL

                string tmpsql = string.Empty;
                tmpsql += "UPDATE organization_group";

                tmpsql += " SET";
                prlist.ForEach(p =>
                    {
                        // Produces " col=@col" for each listed property. org_key is among them, so
                        // it is set to its own value by the WHERE match.
                        tmpsql += string.Format(" {0}=@{0},", p.Name);
                    });
                if (mFields.Length > 0)
                {
                    tmpsql = tmpsql.TrimEnd(',');
                }

                tmpsql += " WHERE org_key = @org_key";

                #endregion

                DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);

                prlist.ForEach(p =>
                {
                    conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.String, p.GetValue(mData, null));
                });

                // iValue is the affected row count, so 0 means no row has that org_key.
                mR.iValue = conn.ExecuteNonQuery(mCMD);
            }
            catch (Exception ex)
            {
                mR.Error = true;
                mR.Value = ex.Message;
            }
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), dtstart, false);

            return mR;
        }

        /// <summary>
        /// 取得下層組織
        /// </summary>
        /// <param name="org_key">Organization Key</param>
        /// <returns></returns>
        public DataTable GetSubOrgList(string org_key)
        {
            // Direct children only. isdelete = 0 also leaves out rows whose isdelete is NULL.
            string mSQL = "select * from organization_group where up_org_key=@org_key and isdelete=0";
            DbCommand mCMD = conn.GetSqlStringCommond(mSQL);
            conn.AddInParameter(mCMD, "@org_key", DbType.String, org_key ?? string.Empty);
            return conn.ExecuteDataTable(mCMD);
        }

        /// <summary>
        /// 更新組織的serial_name與org_pathkey並讀取組織全名
        /// </summary>
        /// <param name="org_key"></param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result UpdSubOrgSerialName(string org_key, string serial_name, string org_pathkey)
        {
            BelbeTraLibrary.Commons.Result mR = new BelbeTraLibrary.Commons.Result();
            mR.Error = false;
            mR.Value = string.Empty;

            try
            {
                // Stores the paths the caller supplies. Descendants' paths are not updated here.
                string mSQL = ""
                    + "\r\nUPDATE organization_group "
                    + "\r\n SET serial_name = @serial_name, org_pathkey = @org_pathkey"
                    + "\r\n WHERE org_key = @org_key";

                DbCommand mCMD = conn.GetSqlStringCommond(mSQL);
                conn.AddInParameter(mCMD, "@serial_name", DbType.String, serial_name ?? string.Empty);
                conn.AddInParameter(mCMD, "@org_pathkey", DbType.String, org_pathkey ?? string.Empty);
                conn.AddInParameter(mCMD, "@org_key", DbType.String, org_key ?? string.Empty);
                mR.iValue = conn.ExecuteNonQuery(mCMD);

                // Reads the resulting full name back from vorg. If vorg has no row for the key,
                // Rows[0] throws and the catch reports the error, but the update has already run.
                mSQL = "SELECT fullname, org_pathkey FROM vorg WHERE org_key = @org_key";
                DbCommand mSelectCMD = conn.GetSqlStringCommond(mSQL);
                conn.AddInParameter(mSelectCMD, "@org_key", DbType.String, org_key ?? string.Empty);
                DataTable dt = conn.ExecuteDataTable(mSelectCMD);
                mR.Value=dt.Rows[0]["fullname"].ToString();
                // Value holds the full name, and obj holds the pair of full name and org_pathkey,
                // in that order.
                mR.obj = new string[] { dt.Rows[0]["fullname"].ToString(),dt.Rows[0]["org_pathkey"].ToString() };
                
            }
            catch (Exception ex)
            {
                mR.Error = true;
                mR.Value = ex.Message;
            }

            return mR;
        }

        /// <summary>
        /// 依照政策key取得適用組織的org_key
        /// </summary>
        /// <param name="policy_key">Policy key</param>
        /// <returns></returns>
        public DataTable GetOrgKeyWhichApplyPolicy(string policy_key)
        {
            // Type 2 is the same deny_setting_type AddUnassignNode reads for the unassigned node.
            string mSQL = "select item_key from policy_apply where policy_key=@policy_key and deny_setting_type=2";

            DbCommand mCMD = conn.GetSqlStringCommond(mSQL);
            conn.AddInParameter(mCMD, "@policy_key", DbType.String, policy_key ?? string.Empty);
            return conn.ExecuteDataTable(mCMD);
        }

        public BelbeTraSystem.Struct.Result getOrgName(string org_key)
        {
            BelbeTraSystem.Data.DataAccessLayer mDal = SQL.getDAL();

            // The key is embedded as a quoted literal after SqlEscape doubles its quotes.
            string mSql = string.Format(""
                + "select fullname as org_name from vorg where org_key=N'{0}' ", SqlEscape(org_key));
            return mDal.ExecuteResultScalar_String(mSql);
        }

        /// <summary>
        /// 變更組織的上層組織 - 拖拉後，組織的某些欄位要一至更新
        /// </summary>
        /// <param name="org_key">組織key</param>
        /// <param name="up_org_key">上層組織key</param>
        /// <param name="serial_name"> serial_name</param>
        /// <param name="org_pathkey"> org_pathkey</param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result UpdateOrgNodeDrag(string org_key,string up_org_key,string serial_name, string org_pathkey)
        {
            BelbeTraLibrary.Commons.Result mR = new BelbeTraLibrary.Commons.Result();
            mR.Error = false;
            mR.Value = string.Empty;

            try
            {
                // Moves one department under a new parent. The caller must send the moved node's
                // new serial_name and org_pathkey. Its descendants keep their old paths until
                // UpdSubOrgSerialName or UpdateOrganizationTree rewrites them.
                string mSQL = ""
                    + "\r\nUPDATE organization_group "
                    + "\r\n   SET up_org_key = @up_org_key, serial_name = @serial_name, org_pathkey = @org_pathkey"
                    + "\r\n WHERE org_key = @org_key";

                DbCommand mCMD = conn.GetSqlStringCommond(mSQL);
                // A parent key of "0" or null is stored as an empty string, which makes the
                // department a root.
                conn.AddInParameter(mCMD, "@up_org_key", DbType.String, (up_org_key != "0" ? up_org_key : string.Empty) ?? string.Empty);
                conn.AddInParameter(mCMD, "@serial_name", DbType.String, serial_name ?? string.Empty);
                conn.AddInParameter(mCMD, "@org_pathkey", DbType.String, org_pathkey ?? string.Empty);
                conn.AddInParameter(mCMD, "@org_key", DbType.String, org_key ?? string.Empty);
                mR.iValue = conn.ExecuteNonQuery(mCMD);
            }
            catch (Exception ex)
            {
                mR.Error = true;
                mR.Value = ex.Message;
            }

            return mR;
        }
    }
}
