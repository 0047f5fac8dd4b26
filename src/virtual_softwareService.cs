/*
 * Reads and writes virtual software groups (table virtual_software), the software names mapped to
 * each group (virtual_software_mapping), the licenses handed to computers
 * (virtual_software_license) and preassigned licenses (virtual_software_preassign). Two data paths
 * are used side by side: the inherited conn with SqlCommand parameters, and a DataAccessLayer from
 * BelbeTra.BLL.SQL.getDAL() that takes literal SQL text or templates with typed placeholders.
 * Groups are removed by setting isdelete=1, and most reads skip such rows with
 * isnull(isdelete,0)=0. Summary queries add up license, preassign and install counts per group,
 * filtered by an organization condition from SecurityBase. Any text built into SQL literals goes
 * through EscapeSql first, and instances come only from create().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data;
using System.Text;
using BelbeTra.DAL;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using BelbeTra.Entity;
using BelbeTra.BLL.DAO;
using BelbeTra.Common;
using BelbeTraLibrary;
using BelbeTraLibrary.Enums;
using Result = BelbeTraSystem.Struct.Result;
using DataSet1 = BelbeTra.BLL.DAO.DataSet1;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Holds no instance state of its own; every method builds its SQL and runs it at once, so
    /// calls can come in any order.
    /// </summary>
    public class virtual_softwareService : BaseService
    {
        /// <summary>
        /// Factory for the service; since the constructor is private, this is the only way to get
        /// an instance outside the class, and each call returns a fresh object.
        /// </summary>
        public static virtual_softwareService create()
        {
            // No caching: two calls give two separate instances that share nothing but what
            // BaseService provides.
            return new virtual_softwareService();
        }
        /// <summary>
        /// Private so that callers must go through create().
        /// </summary>
        private virtual_softwareService(){}

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, for example
        /// O'Neil becomes O''Neil; null stays null, which string.Format then writes as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Only quotes are touched; any other character reaches the SQL text as given.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Takes keys already joined with the separator "','" (as in "k1','k2"), splits on that
        /// separator, escapes each piece and joins them back, so the caller can wrap the result in
        /// ('...').
        /// </summary>
        private static string EscapeSqlList(string values)
        {
            // Example: "a','b'c" splits into "a" and "b'c", which become "a" and "b''c", giving
            // "a','b''c"; an empty string gives a single empty piece and returns "".
            return values == null ? null : string.Join("','", values.Split(new[] { "','" }, StringSplitOptions.None).Select(v => EscapeSql(v)).ToArray());
        }

        /// <summary>
        /// 查询虚拟软件
        /// </summary>
        public DataTable GetVirtualSoftware(string column, string keyWord, Language lng)
        {
            // Localized labels for the five authorization codes; note that FreeSoftware reads key
            // suffix 4 and OtherSoftware reads suffix 3, so the suffix does not follow the order
            // of the CASE below.
            string strCopyrightSoftware = lng.GetUserString("SOFTWAREMODIFY_EDSOFTWARETYPE0");
            string strShareSoftware = lng.GetUserString("SOFTWAREMODIFY_EDSOFTWARETYPE1");
            string strRDSoftware = lng.GetUserString("SOFTWAREMODIFY_EDSOFTWARETYPE2");
            string strFreeSoftware = lng.GetUserString("SOFTWAREMODIFY_EDSOFTWARETYPE4");
            string strOtherSoftware = lng.GetUserString("SOFTWAREMODIFY_EDSOFTWARETYPE3");

            // The column name goes into the text verbatim through {0}, so it must be a real column
            // of virtual_software, while the keyword and labels are bound as parameters. Codes
            // without a matching WHEN come back as stored, and softwareLicense_count becomes text:
            // -1 gives 'Unlimited', null gives '0', anything else its number, e.g. 25 gives '25'.
            string sql = string.Format(@"select virtual_software_key
                                        ,is_audit
                                        ,virtual_software_name
                                        ,case authorize_type  when 'CopyrightSoftware' then @CopyrightSoftware 
                                                              when 'ShareSoftware' then @ShareSoftware 
                                                              when 'RDSoftware' then @RDSoftware 
                                                              when 'FreeSoftware' then @FreeSoftware 
                                                              when 'OtherSoftware' then @OtherSoftware else authorize_type end as authorize_type
                                        ,version
                                        ,memo
                                        ,user_field1
                                        ,user_field2 
                                        ,user_field2
                                        ,user_field3
                                        ,user_field4
                                        ,user_field5
                                        ,user_field6
                                        ,user_field7
                                        ,user_field8
                                        ,user_field9
                                        ,user_field10
                                        ,isdelete
                                        ,case when isnull(softwareLicense_count,0)=-1 then 'Unlimited'
                                                         else  cast(isnull(softwareLicense_count,0) as varchar) end softwareLicense_count
                                        FROM virtual_software where isnull(isdelete,0)=0 and {0} like @keyWord ", column);

            // The keyword is wrapped as %keyword% so it matches anywhere in the column, e.g.
            // "office" matches "MS Office 2010"; a null or empty keyword gives "%%", which matches
            // every non-null value.
            SqlCommand cmd = new SqlCommand(sql);

            //将自定义的对象，添加到Command的参数集中
            cmd.AddParameter("@keyWord", string.Format("%{0}%", keyWord));
            // Each label parameter name must match one used in the CASE of the query; a missing
            // one would leave the query with an undeclared variable.
            cmd.AddParameter("@CopyrightSoftware", strCopyrightSoftware);
            cmd.AddParameter("@ShareSoftware", strShareSoftware);
            cmd.AddParameter("@RDSoftware", strRDSoftware);
            cmd.AddParameter("@FreeSoftware", strFreeSoftware);
            cmd.AddParameter("@OtherSoftware", strOtherSoftware);

            // Runs through the inherited connection with no transaction.
            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 查询虚拟软件分组
        /// </summary>
        public DataTable GetVirtualGroup()
        {
            // Key and name pairs of all groups not marked deleted, sorted by name, for lists of
            // choices.
            string sql = "select virtual_software_key,virtual_software_name from virtual_software where isnull(isdelete,0)=0 order by virtual_software_name";

            // Plain text query with no parameters, run on the inherited connection.
            return conn.GetDataTable(sql);
        }
        /// <summary>
        /// 删除虚拟软件分组
        /// </summary>
        public int Delete(string virtualSoftwareKeys, Trans transact)
        {
            // Only marks the groups as deleted; their license and mapping rows stay, unlike
            // DeleteVirtualSoftwareGroup, which removes them too.
            string strSql = "";

            // The keys must arrive pre-joined with "','", e.g. "g1','g2" gives in ('g1','g2'); a
            // single key needs no separator.
            strSql = string.Format(@"update virtual_software set isdelete=1 where virtual_software_key in ('{0}') ", EscapeSqlList(virtualSoftwareKeys));

            // Runs inside the caller's transaction, so nothing is kept unless that transaction is
            // committed by the caller.
            return conn.ExecuteNonQuery(strSql, transact);
        }
        /// <summary>
        /// 通过主键查询虚拟软件分组
        /// </summary>
        public DataTable GetVirtualSoftwareByKey(string virtualSoftwareKey)
        {
            // Fetches one group by key with every column, including groups already marked deleted,
            // since there is no isdelete filter.
            string strSql = "";

            strSql = @"select * from virtual_software where virtual_software_key=@virtualSoftwareKey";

            SqlCommand cmd = new SqlCommand(strSql);
            // A null key is bound as "", so only a row whose key is the empty string could match.
            cmd.AddParameter("@virtualSoftwareKey", virtualSoftwareKey ?? "");

            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 增加虚拟软件分组
        /// </summary>
        public int Insert(virtual_software virtualsoftware, Trans tran)
        {
            // Writes all eighteen columns, including isdelete and the license count, so the caller
            // must supply the key and every value; the statement runs in the caller's transaction.
            SqlCommand cmd = new SqlCommand(@"insert into virtual_software (virtual_software_key,is_audit
,virtual_software_name,authorize_type, version,memo,user_field1,user_field2
,user_field3,user_field4,user_field5, user_field6, user_field7, user_field8
, user_field9, user_field10, isdelete, softwareLicense_count) values 
(@virtual_software_key, @is_audit, @virtual_software_name, @authorize_type
, @version, @memo,@user_field1, @user_field2, @user_field3, @user_field4
, @user_field5, @user_field6, @user_field7, @user_field8, @user_field9
, @user_field10, @isdelete, @softwareLicense_count) ");

            // Each parameter name here must match its placeholder in the VALUES list; the order of
            // the AddParameter calls is free.
            cmd.AddParameter("@virtual_software_key", virtualsoftware.VirtualSoftwareKey);
            cmd.AddParameter("@is_audit", virtualsoftware.IsAudit);
            cmd.AddParameter("@virtual_software_name", virtualsoftware.VirtualSoftwareName);
            cmd.AddParameter("@authorize_type", virtualsoftware.AuthorizeType);
            cmd.AddParameter("@version", virtualsoftware.Version);
            cmd.AddParameter("@memo", virtualsoftware.Memo);
            cmd.AddParameter("@user_field1", virtualsoftware.UserField1);
            cmd.AddParameter("@user_field2", virtualsoftware.UserField2);
            cmd.AddParameter("@user_field3", virtualsoftware.UserField3);
            cmd.AddParameter("@user_field4", virtualsoftware.UserField4);
            cmd.AddParameter("@user_field5", virtualsoftware.UserField5);
            cmd.AddParameter("@user_field6", virtualsoftware.UserField6);
            cmd.AddParameter("@user_field7", virtualsoftware.UserField7);
            cmd.AddParameter("@user_field8", virtualsoftware.UserField8);
            cmd.AddParameter("@user_field9", virtualsoftware.UserField9);
            cmd.AddParameter("@user_field10", virtualsoftware.UserField10);
            cmd.AddParameter("@isdelete", virtualsoftware.IsDelete);
            // SoftwareLicenseCount is stored as given; elsewhere in this class -1 is shown as
            // 'Unlimited'.
            cmd.AddParameter("@softwareLicense_count", virtualsoftware.SoftwareLicenseCount);

            return conn.ExecuteNonQuery(cmd, tran);
        }
        /// <summary>
        /// 修改虚拟软件分组
        /// </summary>
        public int Update(virtual_software virtualsoftware, Trans tran)
        {
            // Overwrites every listed column of the row whose key matches, so fields left empty on
            // the entity clear the stored values; warranty, photo, category, is_custom and
            // is_automapping are not in this list and stay unchanged.
            SqlCommand cmd = new SqlCommand(@"update virtual_software set  is_audit=@is_audit, virtual_software_name=@virtual_software_name, authorize_type=@authorize_type, version=@version, memo=@memo, user_field1=@user_field1, user_field2=@user_field2, user_field3=@user_field3, user_field4=@user_field4, user_field5=@user_field5, user_field6=@user_field6, user_field7=@user_field7, user_field8=@user_field8, user_field9=@user_field9, user_field10=@user_field10, isdelete=@isdelete, softwareLicense_count=@softwareLicense_count where virtual_software_key=@virtual_software_key");

            cmd.AddParameter("@is_audit", virtualsoftware.IsAudit);
            cmd.AddParameter("@virtual_software_name", virtualsoftware.VirtualSoftwareName);
            cmd.AddParameter("@authorize_type", virtualsoftware.AuthorizeType);
            cmd.AddParameter("@version", virtualsoftware.Version);
            cmd.AddParameter("@memo", virtualsoftware.Memo);
            cmd.AddParameter("@user_field1", virtualsoftware.UserField1);
            cmd.AddParameter("@user_field2", virtualsoftware.UserField2);
            cmd.AddParameter("@user_field3", virtualsoftware.UserField3);
            cmd.AddParameter("@user_field4", virtualsoftware.UserField4);
            cmd.AddParameter("@user_field5", virtualsoftware.UserField5);
            cmd.AddParameter("@user_field6", virtualsoftware.UserField6);
            cmd.AddParameter("@user_field7", virtualsoftware.UserField7);
            cmd.AddParameter("@user_field8", virtualsoftware.UserField8);
            cmd.AddParameter("@user_field9", virtualsoftware.UserField9);
            cmd.AddParameter("@user_field10", virtualsoftware.UserField10);
            cmd.AddParameter("@isdelete", virtualsoftware.IsDelete);
            cmd.AddParameter("@softwareLicense_count", virtualsoftware.SoftwareLicenseCount);
            // The key is only used to find the row; it is never changed by this statement.
            cmd.AddParameter("@virtual_software_key", virtualsoftware.VirtualSoftwareKey);

            // Returns the count from ExecuteNonQuery, so 0 means no row had this key.
            return conn.ExecuteNonQuery(cmd, tran);
        }

        /// <summary>
        /// 通过名称查询虚拟软件分组
        /// </summary>
        public DataTable GetVirtualSoftwareByName(string virtualSoftwareName, string virtualSoftwareKey)
        {
            // Used to look for groups with the same name, excluding one key so a group being
            // edited does not find itself.
            string strSql = "";

            strSql += "SELECT *";
            strSql += " FROM virtual_software";
            // 1=1 lets each optional condition below be appended with AND whether or not earlier
            // ones were added.
            strSql += " WHERE 1=1";
            // Tests isdelete=0 directly, so rows whose isdelete is null are not returned here,
            // unlike the isnull form used by other reads.
            strSql += " AND isdelete=0";

            // If both arguments are empty, no condition is added and every row with isdelete=0 is
            // returned.
            if (!string.IsNullOrEmpty(virtualSoftwareName))
            {
                strSql += " AND virtual_software_name=@VirtualSoftWareName";
            }

            if (!string.IsNullOrEmpty(virtualSoftwareKey))
            {
                strSql += " AND virtual_software_key<>@virtualSoftwareKey";
            }

            // The checks that add parameters repeat the checks that added placeholders, so every
            // placeholder has a bound value and none is bound in vain.
            SqlCommand cmd = new SqlCommand(strSql);

            if (!string.IsNullOrEmpty(virtualSoftwareName))
            {
                cmd.AddParameter("@VirtualSoftWareName", virtualSoftwareName);
            }

            if (!string.IsNullOrEmpty(virtualSoftwareKey))
            {
                cmd.AddParameter("@virtualSoftwareKey", virtualSoftwareKey);
            }

            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// 查询授权方式
        /// </summary>
        public DataTable GetAuthorizeType()
        {
            string strSql = "";

            // Returns the distinct raw authorization codes in use, not localized labels, ignoring
            // deleted groups and empty or null codes.
            strSql = "select distinct authorize_type from virtual_software where isnull(isdelete,0)=0 and isnull(authorize_type,'') <> '' ";

            return conn.GetDataTable(strSql);
        }

        /// <summary>
        /// 查询虚拟软件表，用于表格导出服务
        /// </summary>
        public DataTable GetVirSoftwareForRptCID032()
        {
            // Groups that have at least one mapped software name; DISTINCT collapses the one row
            // per mapping that the inner join produces, and the columns are renamed Software_key
            // and software.
            SqlCommand cmd = new SqlCommand( @"	select * from (
    select distinct v.virtual_software_key Software_key,  v.virtual_software_name software  
	from virtual_software v  
	inner join virtual_software_mapping vsm  on vsm.virtual_software_key=v.virtual_software_key  
	where (v.isdelete <> 1 or v.isdelete is null)
    )temp  
	order by software asc 
"
);
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Audited groups (is_audit='Y') except the group with key 'Free_group_key', sorted by
        /// name; rows with a null isdelete fail the &lt;&gt;1 test and are left out.
        /// </summary>
        public DataTable GetVirtualGroupForRptIAD054()
        {
            SqlCommand cmd = new SqlCommand( @"select virtual_software_key,virtual_software_name
	from virtual_software
	where isdelete<>1
		and virtual_software_key<>'Free_group_key'and is_audit='Y'
	order by virtual_software_name"
);

            return conn.GetDataTable(cmd);
        }


        /// <summary>
        /// Same group list as the one above but without the audit filter, and here a null isdelete
        /// counts as not deleted.
        /// </summary>
        public DataTable GetVirtualGroupForRptIAD026()
        {
            SqlCommand cmd = new SqlCommand( @"select virtual_software_key,virtual_software_name  
           from virtual_software  
           where( isdelete=0 or isdelete is null)                      
        and virtual_software_key <> 'Free_group_key'             
        order by virtual_software_name asc"
);

            return conn.GetDataTable(cmd);
        }


        /// <summary>
        /// 使用虚拟软件分组器（ IAD_008 ）报表服务
        /// </summary>
        public DataTable GetVirtualGroupForRptIAD008()
        {
            // Returns all columns of the groups that are audited and not marked deleted, in no set
            // order.
            SqlCommand cmd = new SqlCommand( @"select *
from virtual_software vs
where (vs.isdelete=0 or vs.isdelete is null)
and (vs.is_audit ='Y')"
);

            return conn.GetDataTable(cmd);
        }
        /// <summary>
        /// Inserts a group with only key, audit flag, name, delete flag and authorization code; the
        /// other columns take whatever the table gives them when omitted.
        /// </summary>
        public int InsertPart(virtual_software virtualsoftware, Trans tran)
        {
            SqlCommand cmd = new SqlCommand(@"insert into virtual_software (virtual_software_key,is_audit,virtual_software_name,isdelete
,authorize_type) values (@virtual_software_key, @is_audit, @virtual_software_name, @isdelete,@authorize_type) ");

            cmd.AddParameter("@virtual_software_key", virtualsoftware.VirtualSoftwareKey);
            cmd.AddParameter("@is_audit", virtualsoftware.IsAudit);
            cmd.AddParameter("@virtual_software_name", virtualsoftware.VirtualSoftwareName);
            cmd.AddParameter("@isdelete", virtualsoftware.IsDelete);
            cmd.AddParameter("@authorize_type", virtualsoftware.AuthorizeType);
            // Runs in the caller's transaction, as Insert does.
            return conn.ExecuteNonQuery(cmd, tran);
        }

        /// <summary>
        /// 使用虚拟软件分组器 (IAI_008、IAD_008) 报表服务，查询虚拟软件表
        /// </summary>
        public DataTable GetVirtualSoftwareGroupComboItem()
        {
            // Key and name pairs of audited, non-deleted groups sorted by name, for a combo box.
            string strSql = "";

            // string.Format has no arguments here, so the text passes through unchanged.
            strSql = string.Format(@"SELECT virtual_software_key,virtual_software_name FROM virtual_software
                            WHERE is_audit='Y' and ISNULL(isdelete,0) = 0 order by virtual_software_name ");

            return conn.GetDataTable(strSql);
        }

        /// <summary>
        /// Release软件授权
        /// </summary>
        public BelbeTraSystem.Struct.Result ReleaseLicense(string belbetra_serial, Trans mTrans)
        {
            // Starts as success with empty Value; iValue is set only when the statement runs.
            Result it = new Result();


            it.Error = false;
            it.Value = string.Empty;

            try
            {
                string updateTableName_update = string.Empty;

                string updateTableName_from = string.Empty;

                // Serials must come pre-joined with "','", as for Delete, and are escaped piece by
                // piece.
                string serials = EscapeSqlList(belbetra_serial);

                // The same derived table counts, per group, the license rows with
                // embedded_license='Y' for the listed serials. For the OleDB provider it is added
                // as an UPDATE ... SET ... FROM clause; for MySql it is joined right after the
                // table name, the multi-table UPDATE form. For any other provider both fragments
                // stay empty.
                if (DBProvider.OleDB.Equals(ConnectionManager.ProviderName))
                {
                    updateTableName_from = string.Format(@"
FROM (
	SELECT vs.virtual_software_key, COUNT(vs.virtual_software_key) AS mCount
	FROM virtual_software AS vs
	INNER JOIN virtual_software_license AS vsl ON vsl.virtual_software_key = vs.virtual_software_key
AND vsl.embedded_license = 'Y' AND vsl.belbetra_serial IN ('{0}')
	GROUP BY vs.virtual_software_key
) AS vs
", serials);
                }
                else if (DBProvider.MySql.Equals(ConnectionManager.ProviderName))
                {
                    updateTableName_update = string.Format(@"
, (
	SELECT vs.virtual_software_key, COUNT(vs.virtual_software_key) AS mCount
	FROM virtual_software AS vs
	INNER JOIN virtual_software_license AS vsl ON vsl.virtual_software_key = vs.virtual_software_key
AND vsl.embedded_license = 'Y' AND vsl.belbetra_serial IN ('{0}')
	GROUP BY vs.virtual_software_key
) AS vs
", serials);
                }

                // Only counts above 0 are lowered, so -1 (shown as 'Unlimited' elsewhere) and 0
                // are left alone. Example: a count of 10 with three embedded licenses among the
                // serials becomes 7. {0} receives the MySql fragment and {1} the OleDB one.
                string sql = string.Format(@"
UPDATE virtual_software{0}
 SET virtual_software.softwareLicense_count = virtual_software.softwareLicense_count - vs.mCount
 {1}
 WHERE virtual_software.virtual_software_key = vs.virtual_software_key AND virtual_software.softwareLicense_count > 0
", updateTableName_update, updateTableName_from, belbetra_serial);

                // The command comes from conn and runs in the caller's transaction; iValue holds
                // the number of group rows updated.
                DbCommand cmd = conn.GetSqlStringCommond(sql);

                it.iValue = conn.ExecuteNonQuery(cmd, mTrans);
            }
            catch (Exception ex)
            {
                it.Error = true;
                it.Value = ex.Message;
            }

            return it;
        }

        /// <summary>
        /// Same list as GetVirtualGroup, but read through the DataAccessLayer rather than the
        /// inherited connection.
        /// </summary>
        public DataTable get_virtual_software()
        {
            return BelbeTra.BLL.SQL.getDAL().getTable(@"select virtual_software_key,virtual_software_name from virtual_software where isnull(isdelete,0)=0  order by virtual_software_name");
        }
        /// <summary>
        /// 软件分组分配
        /// </summary>
        /// <param name="al"></param>
        /// <param name="virtual_software_key"></param>
        /// <returns></returns>
        public Result Assign_virtual_software(ArrayList al, string virtual_software_key)
        {
            StringBuilder sb = new StringBuilder();
            string ItemStr = ArrayListToSqlItem(al);
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // Loads the existing mapping rows for all names at once; the IN list comes from
            // ArrayListToSqlItem.
            string sql = string.Format(@"select virtual_software_mapping.* from virtual_software_mapping where software_name in ({0});", ItemStr);

            // Set on this DataAccessLayer before it reads the mapping rows.
            dal.ProcessBrackets = false;

            DataTable dt = dal.getTable(sql);

            // dt is not refreshed inside the loop, so a name listed twice that has no mapping yet
            // yields two insert statements.
            foreach (string sName in al)
            {
                // The lookup compares against getDBString(sName), the same form written into the
                // statements, so the match and the stored value agree.
                if (dt.AsEnumerable().Where(dr => dr.Field<string>("software_name") == BelbeTraSystem.System.Validate.getDBString(sName)).ToList().Count == 0)
                {
                    sb.AppendFormat(@"insert into virtual_software_mapping(virtual_software_key,software_name) values(N'{0}',N'{1}');", virtual_software_key, BelbeTraSystem.System.Validate.getDBString(sName));
                }
                else
                {
                    sb.AppendFormat(@"update virtual_software_mapping set virtual_software_key=N'{0}' where software_name=N'{1}';", virtual_software_key, BelbeTraSystem.System.Validate.getDBString(sName));
                }
            }
            // All inserts and updates are joined into one script and sent in one call; its Result
            // is returned as is.
            return dal.ExecuteNoneQuery(sb.ToString(), true, true);
        }

        /// <summary>
        /// True when any group row has this exact name, including groups marked deleted, since the
        /// query has no isdelete filter.
        /// </summary>
        public bool isvirtual_softwareNameExist(string virtual_softwareName)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            bool result = false;

            // The name is escaped and written as an N'...' literal so non-ASCII names compare
            // correctly.
            string sql = string.Format(@"select virtual_software.* from virtual_software where (virtual_software_name=N'{0}'); ", EscapeSql(virtual_softwareName));

            DataTable dt = dal.getTable(sql);

            if (dt.Rows.Count > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// 插入虚拟软件组信息
        /// </summary>
        /// <param name="vsoft"></param>
        /// <param name="vmap"></param>
        /// <returns></returns>
        public Result insertVirtualSoftAndMappings(BelbeTra.BLL.DAO.DataSet1.virtual_softwareDataTable vsoft, BelbeTra.BLL.DAO.DataSet1.virtual_software_mappingDataTable vmap)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            List<DataAccessLayer.ParameterPrepareSql> sqlList = new List<DataAccessLayer.ParameterPrepareSql>();

            List<List<object>> ParametersRows;

            //insertVirtualSoftWareGroup
            ParametersRows = new List<List<object>>();
            // Each parameter row lists values in the same order as the placeholders of the
            // template below, since values are matched by position.
            foreach (DataSet1.virtual_softwareRow r in vsoft)
            {
                List<object> ParametersRow = new List<object> {r.virtual_software_key, r.is_audit,
                                                                        r.virtual_software_name,r.isdelete,
                                                                        r.authorize_type};
                ParametersRows.Add(ParametersRow);
            }
            if (ParametersRows.Count > 0)
            {
                // The <name, type,> placeholders are given to getNewCMD and
                // getParameterInfoFromSQLCmd; softwareLicense_count is fixed at '0' for every new
                // group.
                string sql = @"INSERT INTO virtual_software
           (virtual_software_key
           ,is_audit
           ,virtual_software_name
           ,isdelete
           ,authorize_type
           ,softwareLicense_count)
     VALUES
           (<virtual_software_key, nvarchar(50),>
           ,<is_audit, nvarchar(1),>
           ,<virtual_software_name, nvarchar(255),>
           ,<isdelete, int,>
           ,<authorize_type, nvarchar(255),>
           ,'0')";

                // One ParameterPrepareSql carries the template once plus every row of values, so n
                // groups give one entry with n rows.
                DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sql);
                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sql);
                pps.ParametersRows = ParametersRows;

                sqlList.Add(pps);
            }

            //insertVirtualSoftWareMappingGroup
            ParametersRows = new List<List<object>>();
            foreach (DataSet1.virtual_software_mappingRow r in vmap)
            {
                List<object> ParametersRow = new List<object> {r.virtual_software_key, r.software_name};
                ParametersRows.Add(ParametersRow);
            }
            // Skipped when vmap is empty, so no insert runs without values.
            if (ParametersRows.Count > 0)
            {
                string sql = @"INSERT INTO virtual_software_mapping
           (virtual_software_key
           ,software_name)
     VALUES
           (<virtual_software_key, nvarchar(50),>
           ,<software_name, nvarchar(255),>)";

                DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sql);
                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sql);
                pps.ParametersRows = ParametersRows;

                sqlList.Add(pps);
            }

            // If both tables are empty, nothing is sent and a success Result with Error false is
            // returned.
            Result r_virtual_software_group = new Result();
            r_virtual_software_group.Error = false;
            if (sqlList.Count > 0)
            {
                r_virtual_software_group = dal.ExecuteNoneQuery(sqlList, true, true);
            }

            return r_virtual_software_group;
        }

        /// <summary>
        /// 按组ID主键批量删除软件组
        /// </summary>
        /// <param name="virtualSoftwareKeys">组ID</param>
        /// <returns></returns>
        public Result DeleteVirtualSoftwareGroup(List<string> virtualSoftwareKeys)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            // Each key is escaped and joined with "','"; an empty list gives in (''), which
            // matches only a row with an empty key.
            sb.AppendFormat(@"update virtual_software set isdelete=1 where virtual_software_key in ('{0}');", string.Join("','", virtualSoftwareKeys.Select(k => EscapeSql(k)).ToArray()));
            sb.AppendFormat(@"delete from virtual_software_license where virtual_software_key in ('{0}');", string.Join("','", virtualSoftwareKeys.Select(k => EscapeSql(k)).ToArray()));
            sb.AppendFormat(@"delete from virtual_software_mapping where virtual_software_key in ('{0}');", string.Join("','", virtualSoftwareKeys.Select(k => EscapeSql(k)).ToArray()));

            // The three statements share one Result, so a failure cannot be traced to one of them
            // from here.
            return dal.ExecuteNoneQuery(sb.ToString());
        }


        /// <summary>
        /// 检查软件数量是否正确,会以已经指派的软件数量为参考依据 -1=sql错误，-2 = lowl
        /// </summary>
        /// <param name="virtualSoftwareKey">主键</param>
        /// <param name="LicenseCount">参考依据</param>
        /// <param name="cnt">数据库中有多少存在这样的数据</param>
        /// <returns></returns>
        public int IsLicenseCountCorrect(string virtualSoftwareKey, int LicenseCount, out int cnt)
        {
            BelbeTraSystem.Data.DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // Counts license rows of the group whose computer still exists and is not marked
            // deleted.
            string sql = string.Format(@"select count(*) from virtual_software_license a inner join belbetra b
on a.belbetra_serial=b.serial and isnull(b.isdelete,0)=0
where virtual_software_key='{0}';", EscapeSql(virtualSoftwareKey));

            // Rewrites the T-SQL form (isnull and the like) for MySql when that provider is in
            // use.
            sql = dal.ConverToMySQL(sql, true);

            cnt = dal.ExecuteScalar_Int(sql);

            // The method treats -1 from ExecuteScalar_Int as a failed query, and cnt still carries
            // that -1 out to the caller.
            if (cnt == -1)
            {
                return -1;
            }
            else
            {
                // Equal counts pass: 5 assigned with LicenseCount 5 gives 0, with LicenseCount 3
                // gives -2. A LicenseCount of -1 makes any count of 0 or more give -2, so callers
                // must handle unlimited groups themselves.
                if (cnt > LicenseCount)
                {
                    return -2;
                }
                else
                {
                    return 0;
                }
            }
        }



        /// <summary>
        /// 保存单个软件分组
        /// </summary>
        /// <param name="vsoft1"></param>
        /// <param name="vmap"></param>
        /// <returns></returns>
        public Result SaveVirtualSoftwareGroup(BelbeTra.BLL.DAO.DataSet1.virtual_softwareDataTable vsoft1, BelbeTra.BLL.DAO.DataSet1.virtual_software_mappingDataTable vmap)
        {
            BelbeTraSystem.Data.DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            // Only the first row is used; an empty vsoft1 would throw here before any SQL runs.
            DataSet1.virtual_softwareRow vsoft = vsoft1.Rows[0] as DataSet1.virtual_softwareRow;
            // The key is set to its own value, and the WHERE uses @virtual_software_key, the same
            // parameter as the first placeholder. Unlike Update, this also writes warranty, photo,
            // category, is_custom and is_automapping.
            string sql = @"
UPDATE virtual_software
   SET virtual_software_key = <virtual_software_key, nvarchar(50),>
       , is_audit = <is_audit, nvarchar(1),>
       , virtual_software_name = <virtual_software_name, nvarchar(255),>
       , authorize_type = <authorize_type, nvarchar(255),>
       , version = <version, nvarchar(255),>
       , memo = <memo, ntext,>
       , user_field1 = <user_field1, nvarchar(255),>
       , user_field2 = <user_field2, nvarchar(255),>
       , user_field3 = <user_field3, nvarchar(255),>
       , user_field4 = <user_field4, nvarchar(255),>
       , user_field5 = <user_field5, nvarchar(255),>
       , user_field6 = <user_field6, nvarchar(255),>
       , user_field7 = <user_field7, nvarchar(255),>
       , user_field8 = <user_field8, nvarchar(255),>
       , user_field9 = <user_field9, nvarchar(255),>
       , user_field10 = <user_field10, nvarchar(255),>
       , isdelete = <isdelete, int,>
       , softwareLicense_count = <softwareLicense_count, int,>
       , warranty = <warranty, varchar(8),>
       , photo = <photo, ntext,>
       , virtual_software_category = <virtual_software_category, nvarchar(255),>
       , is_custom = <is_custom, nvarchar(1),>
       , is_automapping = <is_automapping, nvarchar(1),>
 WHERE virtual_software_key = @virtual_software_key;";

            List<List<object>> ParametersRows = new List<List<object>>();
            // The 23 values are listed in the same order as the placeholders above; moving one
            // shifts every column after it.
            List<object> ParametersRow = new List<object> { vsoft.virtual_software_key, vsoft.is_audit,
    vsoft.virtual_software_name,vsoft.authorize_type,vsoft.version,vsoft.memo,vsoft.user_field1,
    vsoft.user_field2,vsoft.user_field3,vsoft.user_field4,vsoft.user_field5,vsoft.user_field6,
    vsoft.user_field7,vsoft.user_field8,vsoft.user_field9,vsoft.user_field10,vsoft.isdelete,
    vsoft.softwareLicense_count,vsoft.warranty,vsoft.photo,vsoft.virtual_software_category,
    vsoft.is_custom,vsoft.is_automapping};
            ParametersRows.Add(ParametersRow);

            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = dal.getNewCMD(sql);
            pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sql);
            pps.ParametersRows = ParametersRows;

            List<DataAccessLayer.ParameterPrepareSql> sqlList = new List<DataAccessLayer.ParameterPrepareSql>();
            sqlList.Add(pps);


            //2.delete mapping
            //2.插入新mapping
            ParametersRows = new List<List<object>>();
            foreach (DataSet1.virtual_software_mappingRow r in vmap)
            {
                ParametersRow = new List<object> {r.virtual_software_key, r.software_name};
                ParametersRows.Add(ParametersRow);
            }

            // The delete must be queued before the insert, or the new mappings would be removed
            // right after being written; it carries literal SQL and no parameter rows.
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format(@"delete from virtual_software_mapping where virtual_software_key=N'{0}';", EscapeSql(vsoft.virtual_software_key));
            sqlList.Add(pps);

            // With no new mappings, the group ends up with no mapping rows at all.
            if (ParametersRows.Count > 0)
            {
                sql = @"INSERT INTO virtual_software_mapping
           (virtual_software_key
           ,software_name)
     VALUES
           (<virtual_software_key, nvarchar(50),>
           ,<software_name, nvarchar(255),>)";

                pps = new DataAccessLayer.ParameterPrepareSql();
                pps.sql = dal.getNewCMD(sql);
                pps.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(sql);
                pps.ParametersRows = ParametersRows;

                sqlList.Add(pps);
            }

            return dal.ExecuteNoneQuery(sqlList, true, true);
        }



        /// <summary>
        /// 保存多个个软件分组
        /// </summary>
        /// <param name="cols"></param>
        /// <param name="lstKey"></param>
        /// <returns></returns>
        public Result SaveMultiVirtualSoftwareGroup(string cols, List<string> lstKey)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            // cols is placed verbatim as the SET clause, e.g. "is_audit='Y', version='2'", so the
            // caller must supply finished SQL; keys are escaped, and ["a","b"] gives IN ('a','b').
            string sql = string.Format(@"
UPDATE virtual_software
   SET {0}
 WHERE virtual_software_key IN ('{1}'); ", cols, string.Join("','", lstKey.Select(k => EscapeSql(k))));
            // Returns the DataAccessLayer Result; an empty key list gives IN ('').
            return dal.ExecuteNoneQuery(sql, true, true);
        }

        /// <summary>
        /// 通过列，的值，查询虚拟软件
        /// </summary>
        public DataSet1.virtual_softwareDataTable GetVirtualSoftware(string col, string val)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // For MySql the query first goes through ConverToMySQL; both branches fill the typed
            // virtual_softwareDataTable.
            if (dal.ProviderName == "MySql.Data.MySqlClient")
            {
                // Here a null license count becomes 0, a number, rather than the 'Unlimited' text
                // used by the other listing queries.
                return dal.getTable<DataSet1.virtual_softwareDataTable>(dal.ConverToMySQL(string.Format(@"SELECT virtual_software_key
      ,is_audit
      ,virtual_software_name
      ,authorize_type
      ,version
      ,memo
      ,user_field1
      ,user_field2
      ,user_field3
      ,user_field4
      ,user_field5
      ,user_field6
      ,user_field7
      ,user_field8
      ,user_field9
      ,user_field10
      ,isdelete
      , ISNULL(softwareLicense_count,0) as softwareLicense_count
  FROM virtual_software where isnull(isdelete,0)=0 and {0} like '%{1}%'; ", col, EscapeSql(val)),true));
            }
            else
            {
                return dal.getTable<DataSet1.virtual_softwareDataTable>(string.Format(@"SELECT virtual_software_key
      ,is_audit
      ,virtual_software_name
      ,authorize_type
      ,version
      ,memo
      ,user_field1
      ,user_field2
      ,user_field3
      ,user_field4
      ,user_field5
      ,user_field6
      ,user_field7
      ,user_field8
      ,user_field9
      ,user_field10
      ,isdelete
      , ISNULL(softwareLicense_count,0) as softwareLicense_count
  FROM virtual_software where isnull(isdelete,0)=0 and {0} like '%{1}%'; ", col, EscapeSql(val)));
            }

        }

        /// <summary>
        /// Lists all non-deleted groups with localized audit and authorization labels, sorted by
        /// name, as a typed table.
        /// </summary>
        public DataSet1.virtual_softwareDataTable GetVirtualSoftware(BelbeTraLibrary.Languages mLng)
        {
            string str0 = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_CopyrightSoftware");
            string str1 = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_ShareSoftware");
            string str2 = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_RDSoftware");
            string str3 = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_FreeSoftware");
            string str4 = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_OtherSoftware");

            // A null is_audit is treated as 'Y' in the query, so such groups show the audited
            // label.
            string str5 = mLng.getString("SOFTWAREMODIFY_GCISAUDIT_ISAUDIT_Y");
            string str6 = mLng.getString("SOFTWAREMODIFY_GCISAUDIT_ISAUDIT_N");
            BelbeTraSystem.Data.DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // Labels are written into the text as escaped N'...' literals rather than parameters.
            // The raw count is returned as text in softwareLicense_count1: -1 gives 'Unlimited',
            // null gives '0'.
            string sql = $@"
  SELECT virtual_software_key, virtual_software_name, is_audit,
         CASE WHEN isnull(is_audit, 'Y') = 'Y' THEN N'{EscapeSql(str5)}'
              ELSE N'{EscapeSql(str6)}' END AS is_auditing,
         CASE authorize_type WHEN 'CopyrightSoftware' THEN N'{EscapeSql(str0)}' 
                             WHEN 'ShareSoftware' THEN N'{EscapeSql(str1)}' 
                             WHEN 'RDSoftware' THEN N'{EscapeSql(str2)}' 
                             WHEN 'FreeSoftware' THEN N'{EscapeSql(str3)}' 
                             WHEN 'OtherSoftware' THEN N'{EscapeSql(str4)}' 
              ELSE authorize_type END AS authorize_type,
         version, warranty, memo, isdelete, virtual_software_category,
         user_field1, user_field2, user_field3, user_field4, user_field5,
         user_field6, user_field7, user_field8, user_field9, user_field10,      
         CASE WHEN softwareLicense_count = -1 THEN 'Unlimited' 
              ELSE CAST( isnull(softwareLicense_count, 0) AS varchar) END AS softwareLicense_count1
    FROM virtual_software 
   WHERE isnull(isdelete, 0) = 0 
ORDER BY virtual_software_name; ";
            // TransSQL adapts the statement for the active provider.
            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
            if (BelbeTra.DAL.ConnectionManager.ProviderNameString == "MySql.Data.MySqlClient")
            {
                // MySQL's CAST accepts CHAR but not VARCHAR; the Replace touches every occurrence
                // of "varchar" in the text, labels included.
                sql = sql.Replace("varchar", "char");
            }
            return dal.getTable<DataSet1.virtual_softwareDataTable>(sql);
        }

        /// <summary>
        /// 软件分发授权
        /// </summary>
        /// <param name="virtualSoftwareKey"></param>
        /// <param name="computer_guid"></param>
        /// <param name="belbetra_serial"></param>
        /// <param name="virtualSoftwareKeyAssign"></param>
        /// <param name="embedded"></param>
        /// <returns></returns>
        public Result AuthorizedDistribution(string virtualSoftwareKey, string computer_guid, string belbetra_serial, string virtualSoftwareKeyAssign, string embedded)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            // The delete matches on the assigning key and the computer serial, so at most one
            // license per computer and assigning group remains after the insert.
            string deleteSql = string.Format(@"
DELETE
  FROM virtual_software_license
 WHERE virtual_software_key_assign = '{0}' and belbetra_serial ='{1}'
", EscapeSql(virtualSoftwareKeyAssign), EscapeSql(belbetra_serial));
            // The delete's Result is not checked; the insert below runs whatever it reports.
            dal.ExecuteNoneQuery(deleteSql);
            // Guid.NewGuid() gives the license row its own serial, which
            // CancellationOfauthorization later uses to find it.
            string sql = $@"insert into virtual_software_license(computer_guid,virtual_software_key,virtual_software_key_assign,embedded_license,serial,belbetra_serial)
values('{EscapeSql(computer_guid)}',N'{EscapeSql(virtualSoftwareKey)}',N'{EscapeSql(virtualSoftwareKeyAssign)}','{EscapeSql(embedded)}','{Guid.NewGuid()}','{EscapeSql(belbetra_serial)}')";
            return dal.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// 设置分发授权信息
        /// </summary>
        /// <param name="virtualSoftwareKey"></param>
        /// <param name="belbetra_serial"></param>
        /// <param name="virtualSoftwareKeyAssign"></param>
        /// <param name="embedded"></param>
        /// <returns></returns>
        public Result SetEmbedded(string virtualSoftwareKey, string belbetra_serial, string virtualSoftwareKeyAssign, string embedded)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            // Placeholders run in the order {3} flag, {0} serial, {1} key, {2} assigning key,
            // matching the order of the arguments passed to Format.
            string sql = string.Format(@"update virtual_software_license set embedded_license='{3}' where belbetra_serial='{0}' and virtual_software_key=N'{1}' 
and virtual_software_key_assign =N'{2}';", EscapeSql(belbetra_serial), EscapeSql(virtualSoftwareKey), EscapeSql(virtualSoftwareKeyAssign), EscapeSql(embedded));
            return dal.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// One license to revoke: serial is the row's own serial, and preassign tells which table
        /// it lives in.
        /// </summary>
        public class RevokeItem
        {
            public string serial;
            public string preassign;
        }

        /// <summary>
        /// 撤销授权
        /// </summary>
        /// <param name="RItems"></param>
        /// <returns></returns>
        public Result CancellationOfauthorization(List<RevokeItem> RItems)
        {
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            StringBuilder notPreassigns = new StringBuilder();
            StringBuilder preassigns = new StringBuilder();

            StringBuilder finalSql = new StringBuilder();

            foreach (RevokeItem RItem in RItems)
            {
                // Only "N", "No" and "否" mean a real license row; any other value, null included,
                // sends the serial to the preassign table.
                if (RItem.preassign == "N" || RItem.preassign == "No" || RItem.preassign == "否")
                {
                    //delete from virtual_software_license where serial in ('','')
                    notPreassigns.AppendFormat("N'{0}',", EscapeSql(RItem.serial));
                }
                else
                {
                    //delete from virtual_software_preassign where serial in ('','')
                    preassigns.AppendFormat("N'{0}',", EscapeSql(RItem.serial));
                }
            }

            // Each DELETE is added only when its list has entries; with no items at all the SQL
            // text is empty.
            if (notPreassigns.Length > 0)
            {
                finalSql.AppendFormat("DELETE FROM virtual_software_license WHERE serial IN ({0});", notPreassigns.ToString().TrimEnd(','));
            }

            if (preassigns.Length > 0)
            {
                finalSql.AppendFormat("DELETE FROM virtual_software_preassign WHERE serial IN ({0});", preassigns.ToString().TrimEnd(','));
            }

            return dal.ExecuteNoneQuery(finalSql.ToString());
        }


        /// <summary>
        /// Builds the per-group summary: licenses used, license count, install count, licenses
        /// assigned from other groups, preassigns, the missing count and a Light flag, with the
        /// organization filter for the user.
        /// </summary>
        public DataTable GetVirtualGroupSummary(string userKey, Languages mLng)
        {
            string str_CopyrightSoftware = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_CopyrightSoftware");
            string str_ShareSoftware = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_ShareSoftware");
            string str_RDSoftware = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_RDSoftware");
            string str_FreeSoftware = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_FreeSoftware");
            string str_OtherSoftware = mLng.getString("SOFTWAREMODIFY_EDSOFTWARETYPE_OtherSoftware");
            string strIsAudit_Y = mLng.getString("SOFTWAREMODIFY_GCISAUDIT_ISAUDIT_Y");
            string strIsAudit_N = mLng.getString("SOFTWAREMODIFY_GCISAUDIT_ISAUDIT_N");

            // A null user key is replaced by "" before it reaches the organization filter and the
            // parameter.
            userKey = userKey == null ? "" : userKey;
            DataTable dt_org_list = new DataTable();
            // The returned condition is pasted as {0} after the other conditions in each subquery
            // that joins belbetra.
            string strOragnizationWhere = SecurityBase.getBindOrganizationSQLCondition1(userKey, false, "belbetra", "organization_key", (security_group_organizationService)null);


            string strSql = string.Empty;

            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            List<DataAccessLayer.ParameterPrepareSql> sqlList = new List<DataAccessLayer.ParameterPrepareSql>();
            // A single empty entry is created now and filled with SQL and parameters after the
            // switch.
            sqlList.Add(new DataAccessLayer.ParameterPrepareSql());

            List<DbParameter> dbParameterList = new List<DbParameter>();


            // Only the MySql and SqlClient providers get a query; any other provider leaves strSql
            // empty.
            switch (ConnectionManager.ProviderNameString)
            {
                case "MySql.Data.MySqlClient":
                    // LicenseUsed counts licenses on live computers plus preassigns.
                    // numberOfMissing is install_count minus the license count minus
                    // assign_by_othervs plus numberOfPreassign when installs exceed licenses, else
                    // 0. Example: 12 installs, 10 licenses, 1 from another group, 2 preassigns
                    // give 3, so Light is '1'; with 8 installs it is 0 and Light '0'. A count of
                    // -1 always gives 0 and '0'.
                    strSql = string.Format(@"
  SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN '0' 
                 ELSE CASE WHEN Table2.numberOfMissing > 0 THEN '1' 
                           ELSE '0' END END AS Light 
    FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
                          ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign
                                    ELSE 0 END END AS numberOfMissing,
                     CASE WHEN ifnull(Table1.is_audit, 'Y') = 'Y' THEN @IsAudit_Y
                          ELSE @IsAudit_N END AS is_auditing
             FROM ( SELECT a.*, (     SELECT COUNT(*) 
                                        FROM virtual_software_license b 
                                  INNER JOIN belbetra on b.belbetra_serial = belbetra.serial AND IFNULL(belbetra.isdelete, 0) = 0 
                                       WHERE b.virtual_software_key = a.virtual_software_key {0} )
                                + ( SELECT COUNT(*) 
                                      FROM virtual_software_preassign 
                                     WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed
                              , IFNULL( a.softwareLicense_count, 0) AS softwareLicense_count1
                              , install_count(a.virtual_software_key,@userKey) AS install_count
                              , CASE authorize_type WHEN 'CopyrightSoftware' THEN @CopyrightSoftware 
                                                    WHEN 'ShareSoftware' THEN @ShareSoftware 
                                                    WHEN 'RDSoftware' THEN @RDSoftware 
                                                    WHEN 'FreeSoftware' THEN @FreeSoftware 
                                                    WHEN 'OtherSoftware' THEN @OtherSoftware 
                                                    ELSE authorize_type END AS authorize_type1
                              , (     SELECT COUNT(*) 
                                        FROM virtual_software_license vsl 
                                  INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                       WHERE vsl.virtual_software_key_assign = a.virtual_software_key 
                                             AND vsl.virtual_software_key_assign <> vsl.virtual_software_key {0}) AS assign_by_othervs
                              , ( SELECT COUNT(*) 
                                    FROM virtual_software_preassign vsp
                                   WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                      FROM virtual_software a 
                     WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2 
ORDER BY virtual_software_name; ", strOragnizationWhere);
                    break;
                case "System.Data.SqlClient":
                    // Same shape as the MySql query, with ISNULL in place of IFNULL; the install
                    // count is an inline subquery counting distinct computers, one per GROUP BY
                    // row, that have any software mapped to the group.
                    strSql = string.Format(@"
  SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN '0' 
                 ELSE CASE WHEN Table2.numberOfMissing > 0 THEN '1' 
                           ELSE '0' END END AS Light 
    FROM ( SELECT *, CASE WHEN softwareLicense_count1 = -1 THEN 0 
                          ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign
                                    ELSE 0 END END AS numberOfMissing,
                     CASE WHEN isnull(Table1.is_audit, 'Y') = 'Y' THEN @IsAudit_Y
                          ELSE @IsAudit_N END AS is_auditing
             FROM ( SELECT a.*, (    SELECT COUNT(*) 
                                       FROM virtual_software_license b 
                                 INNER JOIN belbetra on b.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                      WHERE b.virtual_software_key = a.virtual_software_key {0} )
                                + ( SELECT COUNT(*) 
                                      FROM virtual_software_preassign 
                                     WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed
                              , ISNULL( a.softwareLicense_count, 0) AS softwareLicense_count1
                              , ( SELECT COUNT(cnt) AS install_count 
                                    FROM (         SELECT belbetra.computer_guid, virtual_software_mapping.virtual_software_key AS cnt 
                                                     FROM software WITH (NOLOCK) 
                                          LEFT OUTER JOIN belbetra WITH (NOLOCK) ON software.belbetra_serial = belbetra.serial 
                                          LEFT OUTER JOIN virtual_software_mapping WITH (NOLOCK) ON virtual_software_mapping.virtual_software_key = a.virtual_software_key 
                                                    WHERE software.software = virtual_software_mapping.software_name AND (belbetra.isdelete = 0) {0}
                                                 GROUP BY belbetra.computer_guid, virtual_software_mapping.virtual_software_key) AS table1) AS install_count
                              , CASE authorize_type WHEN 'CopyrightSoftware' THEN @CopyrightSoftware 
                                                    WHEN 'ShareSoftware' THEN @ShareSoftware 
                                                    WHEN 'RDSoftware' THEN @RDSoftware 
                                                    WHEN 'FreeSoftware' THEN @FreeSoftware
                                                    WHEN 'OtherSoftware' THEN @OtherSoftware 
                                                    ELSE authorize_type END AS authorize_type1
                              , (     SELECT COUNT(*) 
                                        FROM virtual_software_license vsl 
                                  INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                                       WHERE vsl.virtual_software_key_assign = a.virtual_software_key 
                                             AND vsl.virtual_software_key_assign <> vsl.virtual_software_key {0}) AS assign_by_othervs
                              , ( SELECT COUNT(*) 
                                    FROM virtual_software_preassign vsp
                                   WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
                      FROM virtual_software a 
                     WHERE a.virtual_software_key <> 'Free_group_key' AND (a.isdelete = 0)) AS Table1) AS Table2 
ORDER BY virtual_software_name; ", strOragnizationWhere);
                    break;
            }

            // All eight parameters are added for both providers, although @userKey is used only by
            // the MySql function call.
            dbParameterList.Add(dal.CreateParameter("@CopyrightSoftware", 255, str_CopyrightSoftware));
            dbParameterList.Add(dal.CreateParameter("@ShareSoftware", 255, str_ShareSoftware));
            dbParameterList.Add(dal.CreateParameter("@RDSoftware", 255, str_RDSoftware));
            dbParameterList.Add(dal.CreateParameter("@FreeSoftware", 255, str_FreeSoftware));
            dbParameterList.Add(dal.CreateParameter("@OtherSoftware", 255, str_OtherSoftware));
            dbParameterList.Add(dal.CreateParameter("@userKey", 255, userKey));
            dbParameterList.Add(dal.CreateParameter("@IsAudit_Y", 50, strIsAudit_Y));
            dbParameterList.Add(dal.CreateParameter("@IsAudit_N", 50, strIsAudit_N));


            sqlList[0].sql = strSql;
            // ParametersWithAll holds one list per execution; here there is one list for the
            // single query.
            sqlList[0].ParametersWithAll = new List<List<DbParameter>>() { dbParameterList };

            // The SQL and its parameters are handed to softwareLicenseService to be run.
            DataTable dt = softwareLicenseService.create().getDataTable(strSql, sqlList);

            return dt;
        }

        /// <summary>
        /// One row with the group name and its LicenseUsed count, counted the same way as in
        /// GetVirtualGroupSummary and with the same organization filter.
        /// </summary>
        public DataTable GetLicenseUsedValue(string virtual_software_key, string user_key)
        {
            user_key = user_key == null ? "" : user_key;
            DataTable dt_org_list = new DataTable();
            string strOragnizationWhere = SecurityBase.getBindOrganizationSQLCondition1(user_key, false, "belbetra", "organization_key", (security_group_organizationService)null);

            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // {0} is the escaped key and {1} the organization condition, which applies to the
            // license count but not to the preassign count.
            return dal.getTable(string.Format(@"
SELECT a.virtual_software_name,
       (     SELECT COUNT(*) 
               FROM virtual_software_license b 
         INNER JOIN belbetra on b.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
              WHERE b.virtual_software_key = a.virtual_software_key {1})
       + ( SELECT COUNT(*) 
             FROM virtual_software_preassign 
            WHERE virtual_software_preassign.virtual_software_key = a.virtual_software_key) AS LicenseUsed
  FROM virtual_software a
 WHERE virtual_software_key = '{0}' "
, EscapeSql(virtual_software_key), strOragnizationWhere));
        }

        /// <summary>
        /// Computes numberOfMissing for one group with the same formula as the SqlClient summary,
        /// for refreshing one row.
        /// </summary>
        public DataTable GetNumberOfMissingValue(string virtual_software_key, string user_key)
        {
            user_key = user_key == null ? "" : user_key;
            DataTable dt_org_list = new DataTable();
            string strOragnizationWhere = SecurityBase.getBindOrganizationSQLCondition1(user_key, false, "belbetra", "organization_key", (security_group_organizationService)null);
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();

            // The WITH (NOLOCK) hints are SQL Server syntax and the text is not passed through
            // TransSQL. The result has one row when the key exists and none otherwise.
            return dal.getTable(string.Format(@"
SELECT Table1.virtual_software_key, Table1.virtual_software_name
       , CASE WHEN softwareLicense_count1 = -1 THEN 0 
              ELSE CASE WHEN Table1.install_count > Table1.softwareLicense_count1 
			            THEN Table1.install_count - Table1.softwareLicense_count1 - Table1.assign_by_othervs + numberOfPreassign
                   ELSE 0 END END AS numberOfMissing
  FROM ( SELECT a.*
                , ( SELECT COUNT(cnt) AS install_count 
                      FROM (         SELECT belbetra.computer_guid, virtual_software_mapping.virtual_software_key AS cnt 
                                       FROM software WITH (NOLOCK) 
                            LEFT OUTER JOIN belbetra WITH (NOLOCK) ON software.belbetra_serial = belbetra.serial 
                            LEFT OUTER JOIN virtual_software_mapping WITH (NOLOCK) ON virtual_software_mapping.virtual_software_key = a.virtual_software_key 
                                      WHERE software.software = virtual_software_mapping.software_name AND (belbetra.isdelete = 0) {1}
                                   GROUP BY belbetra.computer_guid, virtual_software_mapping.virtual_software_key) AS tb) AS install_count
                , ISNULL( a.softwareLicense_count, 0) AS softwareLicense_count1
                , (    SELECT COUNT(*) 
                         FROM virtual_software_license vsl 
                   INNER JOIN belbetra on vsl.belbetra_serial = belbetra.serial AND ISNULL(belbetra.isdelete, 0) = 0 
                        WHERE vsl.virtual_software_key_assign = a.virtual_software_key AND virtual_software_key_assign <> virtual_software_key {1}) AS assign_by_othervs
                , ( SELECT COUNT(*) 
                      FROM virtual_software_preassign vsp
                     WHERE vsp.virtual_software_key = a.virtual_software_key) AS numberOfPreassign
           FROM virtual_software a 
          WHERE a.virtual_software_key = '{0}') AS Table1 "
, EscapeSql(virtual_software_key), strOragnizationWhere));
        }

        /// <summary>
        /// Lists live computers that have any software mapped to the group, with their license
        /// state for that group, for a grid where licenses are ticked.
        /// </summary>
        public DataTable GetInstalledComputers(string virtualSoftwareKey, string viruralSoftwareName, string userKey, out string errMsg)
        {
            string strWhere = SecurityBase.getBindOrganizationSQLCondition1(userKey, false, "belbetra", "organization_key", (security_group_organizationService)null);

            // License rows are joined only when assigned from this group; authorized and checked
            // are '1' when the license points at an existing group, and key and name fall back to
            // the requested ones. org_name is the user's full name when a user key is set, else
            // the organization's name, else ''.
            string sql = string.Format(@"
         SELECT DISTINCT 
                belbetra.serial AS belbetra_serial, belbetra.computer_guid, belbetra.computername, 
                belbetra.user_field1, belbetra.user_field2, belbetra.user_field3, belbetra.user_field4, belbetra.user_field5, belbetra.user_field6,
                belbetra.user_field7, belbetra.user_field8, belbetra.user_field9, belbetra.user_field10, belbetra.user_field11, belbetra.user_field12,
                virtual_software_license.serial,
                CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                          THEN vorg.fullname
                     ELSE '' 
                     END AS org_name,
                vusers_data.disaplay_name,
                CASE WHEN ISNULL(virtual_software.virtual_software_key, N'') <> N'' 
                          THEN N'1' 
                     ELSE N'0' 
                     END AS authorized,
                CASE WHEN ISNULL(virtual_software_license.embedded_license, N'N')<> N'N' 
                          THEN N'1' 
                     ELSE N'0' 
                     END AS embedded,
                CASE WHEN ISNULL(virtual_software.virtual_software_key, N'') <> N'' 
                          THEN N'1' 
                     ELSE N'0' 
                     END AS checked,
                CASE WHEN ISNULL(virtual_software.virtual_software_key, N'') <> N'' 
                          THEN virtual_software.virtual_software_key 
                     ELSE N'{0}' 
                     END AS virtual_software_key,
                CASE WHEN ISNULL(virtual_software.virtual_software_name, N'') <> N'' 
                          THEN virtual_software.virtual_software_name 
                     ELSE N'{2}' 
                     END AS virtual_software_name
           FROM software 
     INNER JOIN belbetra ON software.belbetra_serial = belbetra.serial 
LEFT OUTER JOIN virtual_software_license ON belbetra.serial = virtual_software_license.belbetra_serial 
                                            AND virtual_software_license.virtual_software_key_assign = N'{0}' 
LEFT OUTER JOIN virtual_software ON virtual_software_license.virtual_software_key = virtual_software.virtual_software_key
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key 
                        AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
          WHERE ISNULL(belbetra.isdelete, 0) = 0 
                AND (software.software IN ( SELECT software_name 
                                            FROM virtual_software_mapping 
                                            WHERE virtual_software_key = N'{0}' 
                                            {1} ) ) ", EscapeSql(virtualSoftwareKey), strWhere, EscapeSql(viruralSoftwareName));

            DataTable dt = new DataTable();
            errMsg = string.Empty;

            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            // The query text is adapted for the active provider before it runs.
            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
            // errMsg is passed by ref so the DataAccessLayer can report a failure message back
            // through it.
            dt = dal.getTable(sql, ref errMsg);
            // Columns built from expressions can come back read-only; these three are opened so
            // the caller can change them in place in the returned table.
            if (dt.Columns.Contains("checked"))
            {
                dt.Columns["checked"].ReadOnly = false;
            }

            if (dt.Columns.Contains("embedded"))
            {
                dt.Columns["embedded"].ReadOnly = false;
            }

            if (dt.Columns.Contains("virtual_software_name"))
            {
                dt.Columns["virtual_software_name"].ReadOnly = false;
            }
            return dt;
        }


        /// <summary>
        /// One row per installed software entry mapped to the group, with computer, user or
        /// organization name, whether that computer holds a license for the group, and a Y/N flag
        /// from software_type.
        /// </summary>
        public DataTable GetInstallStatics(string virtualSoftwareKey, string userKey, out string errMsg)
        {
            // Unlike the other methods this passes true, and the returned text is placed where a
            // WHERE clause would go, since the query has no WHERE of its own.
            string strWhere = SecurityBase.getBindOrganizationSQLCondition1(userKey, true, "belbetra", "organization_key", (security_group_organizationService)null);

            // A computer counts as authorized only when it has a license row whose key and
            // assigning key both equal this group; rows are sorted by computer name, then
            // software.
            string sql = string.Format(@"
         SELECT software.software, software.productkey, belbetra.computername, belbetra.computer_guid,
                belbetra.user_field1, belbetra.user_field2, belbetra.user_field3, belbetra.user_field4, belbetra.user_field5, belbetra.user_field6,
                belbetra.user_field7, belbetra.user_field8, belbetra.user_field9, belbetra.user_field10, belbetra.user_field11, belbetra.user_field12,
                CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                          THEN vorg.fullname
                     ELSE '' 
                     END AS org_name, 
                vusers_data.disaplay_name,
                CASE WHEN virtual_software_license.computer_guid is null 
                          THEN '0'  
                     ELSE '1' 
                     END AS authorized,
                CASE WHEN software.software_type='4' 
                          THEN 'Y'  
                     ELSE 'N' 
                     END AS isgreensoftware
           FROM software 
     INNER JOIN virtual_software_mapping ON software.software = virtual_software_mapping.software_name
                                            AND virtual_software_key = '{0}' 
     INNER JOIN belbetra ON software.belbetra_serial = belbetra.serial 
                           AND (belbetra.isdelete = 0) 
      LEFT JOIN virtual_software_license ON belbetra.serial = virtual_software_license.belbetra_serial
                                            AND virtual_software_license.virtual_software_key = '{0}'
                                            AND virtual_software_license.virtual_software_key_assign = '{0}'
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
         {1} 
       ORDER BY computername, software ", EscapeSql(virtualSoftwareKey), strWhere);


            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);

            DataTable dt = new DataTable();
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            errMsg = string.Empty;

            return dal.getTable(sql, ref errMsg);
        }

        /// <summary>
        /// Lists licenses held for the group together with preassigned licenses, marking whether
        /// each computer actually has software from the group installed; yes and no values use the
        /// localized lend labels.
        /// </summary>
        public DataTable GetLicenseUsed(string virtualSoftwareKey, string userKey, Languages mLng, out string errMsg)
        {
            // These two labels stand in for every yes and no value in the result, including the
            // preassign and embedded columns.
            string strLendYes = mLng.getString("SYSTEM_BTNLEND_LEND_YES");
            string strLendNo = mLng.getString("SYSTEM_BTNLEND_LEND_NO");
            string strOragnizationWhere = SecurityBase.getBindOrganizationSQLCondition1(userKey, false, "belbetra", "organization_key", (security_group_organizationService)null);

            // Serials of live computers with any mapped software installed; the outer joins to the
            // license and group tables do not narrow this list.
            string freeSql = string.Format(@"
         SELECT DISTINCT belbetra.serial 
           FROM software
LEFT OUTER JOIN belbetra ON software.belbetra_serial = belbetra.serial 
LEFT OUTER JOIN virtual_software_license ON belbetra.serial = virtual_software_license.belbetra_serial 
                                            AND virtual_software_license.virtual_software_key_assign = N'{0}' 
LEFT OUTER JOIN virtual_software ON virtual_software_license.virtual_software_key = virtual_software.virtual_software_key
          WHERE belbetra.isdelete = 0 
                AND software.software IN ( SELECT software_name 
                                             FROM virtual_software_mapping 
                                            WHERE virtual_software_key = N'{0}' 
                                                  {1} ) ", EscapeSql(virtualSoftwareKey), strOragnizationWhere);

            // The first half gives one row per license of this group, with virtual_software_name
            // taken from the group in the assigning key. The second half adds preassign rows with
            // blank computer and organization fields and preassign set to the yes label. UNION
            // drops rows that are exact duplicates.
            string sql = string.Format(@"
         SELECT a.serial,a.virtual_software_key, a.computer_guid, a.virtual_software_key_assign, belbetra.computername, 
                CASE WHEN a.belbetra_serial IN ({1}) 
                          THEN N'{2}' 
                     ELSE N'{3}' 
                     END AS SoftwareInGroup,
                CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '')  = '' AND ISNULL(belbetra.userkey, '') <> '' 
                          THEN vusers_data.fullname
                     WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '')  = '' 
                          THEN vorg.fullname
                     ELSE '' 
                     END AS org_name, 
                vusers_data.disaplay_name, 
                virtual_software.virtual_software_name, N'{3}' AS preassign, N'' preassign_memo,
                CASE WHEN ISNULL( a.embedded_license, N'{3}')= N'Y' 
                          THEN N'{2}' 
                     ELSE N'{3}' 
                     END AS embedded_license,
                a.userfield1, a.userfield2, a.userfield3, a.userfield4, a.userfield5,
                a.userfield6, a.userfield7, a.userfield8, a.userfield9, a.userfield10
           FROM virtual_software_license a
     INNER JOIN belbetra ON a.belbetra_serial = belbetra.serial AND a.virtual_software_key = N'{0}' 
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key 
                        AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
LEFT OUTER JOIN virtual_software ON virtual_software.virtual_software_key = a.virtual_software_key_assign
          WHERE ISNULL(belbetra.isdelete, 0) = 0
          UNION
         SELECT serial, virtual_software_key, N'' AS computer_guid, N'' AS virtual_software_key_assign, computername, 
                N'{3}' AS SoftwareInGroup, N'' AS org_name, N'' AS disaplay_name, N'' AS virtual_software_name, 
                N'{2}' AS preassign, substring(memo,1, DATALENGTH(memo)) AS preassign_memo, N'{3}' AS embedded_license, 
                userfield1, userfield2, userfield3, userfield4, userfield5,  
                userfield6, userfield7, userfield8, userfield9, userfield10
           FROM virtual_software_preassign
          WHERE virtual_software_key = N'{0}' ", EscapeSql(virtualSoftwareKey), freeSql, EscapeSql(strLendYes), EscapeSql(strLendNo));

            // TransSQL adapts the combined query for the active provider before it runs.
            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
            DataTable dt = new DataTable();
            DataAccessLayer dal = BelbeTra.BLL.SQL.getDAL();
            errMsg = string.Empty;

            // On failure the message comes back through errMsg, which starts empty.
            return dal.getTable(sql, ref errMsg);
        }
    }
}
