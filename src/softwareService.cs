/*
 * Supplies distinct software names for report drop-downs and software inventory screens, reading
 * the software table joined to belbetra records by belbetra_serial. Each report method applies its
 * own test for which computer records count, so NULL deleted or disabled flags are treated
 * differently from method to method. GetSoftWareCount and GetSoftWareDeail strip carriage returns
 * and turn line feeds into spaces before comparing names. Both take an organization condition from
 * the caller and append it to their WHERE clause.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.DAL;
namespace BelbeTra.BLL
{
    public class softwareService : BaseService
    {

        public softwareService()
        {

        }


        /// <summary>
        /// 取得software
        /// </summary>
        public DataTable GetSoftwareForRptCID007()
        {
          
            // recorddisable <> N'Y' and isdelete <> 1 are not true for NULL, so records with
            // either column NULL are left out here.
            SqlCommand mLoginCommand = new SqlCommand(
                @"select distinct software 
	from software
	where belbetra_serial in (select serial from belbetra where recorddisable <> N'Y' and( isdelete <> 1) )
	order by software asc
");

            return conn.GetDataTable(mLoginCommand);
        }
        /// <summary>
        /// 取得IAS-004的下拉式選單所需Software
        /// </summary>
        public DataTable GetSoftwareForRptCIS005()
        {
            // Counts records whose recorddisable is NULL as active, and does not filter deleted
            // records.
            SqlCommand mLoginCommand = new SqlCommand(
                @"select distinct software 
	from software  
	where belbetra_serial in  (
		select serial 
		from belbetra  
		where (recorddisable <> N'Y' or recorddisable is null)
		)  
	order by software asc 
");

            return conn.GetDataTable(mLoginCommand);
        }
        /// <summary>
        /// 取得IAS-004的下拉式選單所需軟體名稱-->虛擬軟體名稱
        /// </summary>
        public DataTable GetSoftwareForRptIAS004()
        {
            // Returns virtual software names, aliased software_name; a NULL isdelete counts as not
            // deleted.
            SqlCommand mLoginCommand = new SqlCommand(
            @"select virtual_software_key ,virtual_software_name  software_name                          
	from virtual_software v
	where (v.isdelete <> 1 or v.isdelete is null)
	order by v.virtual_software_name
");
            return conn.GetDataTable(mLoginCommand);

        }
        /// <summary>
        /// 取得CID-030的下拉式選單所需Software
        /// </summary>
        public DataTable GetSoftwareForRptCID030()
        {
            // Same filters as GetSoftwareForRptCID007: a NULL recorddisable or isdelete excludes
            // the record.
            SqlCommand mLoginCommand = new SqlCommand(
                @"select distinct software 
	                    from software
                        where belbetra_serial in  (
		                        select serial 
		                        from belbetra  
		                        where (recorddisable <> N'Y' )and isdelete<>1
                         )
	                    order by software asc");
            return conn.GetDataTable(mLoginCommand);
        }


        /// <summary>
        /// 取得CID-006 软件分佈統計表需要輸入的勾選軟體
        /// </summary>
        public DataTable GetSoftwareForRptCID006()
        {
            // Software counts only when its computer's organization resolves. An assigned key must
            // match a non-deleted organization_group row with a non-empty name, and an empty key
            // maps to the unassigned row from the UNION. The organization name built here is not
            // returned. software <> ' ' also drops empty names, since SQL Server ignores trailing
            // spaces when comparing.
            SqlCommand mLoginCommand = new SqlCommand(
                @"	select distinct software
	from (select computer_guid,software,belbetra_serial from software) sof  
		inner join (select computer_guid,serial,
					CASE WHEN ISNULL(organization_key,'')='' THEN (N'unassigned') ELSE organization_key END organization_key
			from belbetra 
			where (recorddisable <> N'Y' or recorddisable is null)  
				and (isdelete <> 1 or isdelete is null)
			)s on s.serial=sof.belbetra_serial
		inner join (SELECT org_key, 
					CASE   
						WHEN ISNULL(up_org_key, '') = '' THEN org_name  
						ELSE CAST(serial_name AS NVARCHAR) + '\' + org_name 
 					END AS org_name
			FROM organization_group
			WHERE(isdelete <> 1 or isdelete is null) AND ISNULL(org_name,'')<>''   
			UNION
			select N'unassigned' as org_key ,N'未歸屬組織' as org_name)o on o.org_key=s.organization_key	  
	where  sof.software<>' ' 
	order by sof.software 
");
            return conn.GetDataTable(mLoginCommand);
        }

        /// <summary>
        /// 取得CID-032 软件版本 需要輸入的勾選軟體
        /// </summary>
        public DataTable GetSoftwareForRptCID032()
        {
            // Returns each name twice, the second as Software_key. A NULL recorddisable excludes
            // the record here while a NULL isdelete does not, and empty names are skipped.
            SqlCommand mLoginCommand = new SqlCommand(
                @"	select distinct software,software Software_key 
from software sof
  inner join (
	select * 
	from belbetra 
	where recorddisable <>N'Y' and(isdelete<>1 or isdelete is null)
 )s   on s.serial=sof.belbetra_serial  
where software  <> N''  
order by software asc 
");
            return conn.GetDataTable(mLoginCommand);
        }

        /// <summary>
        /// 加载软件名称
        /// </summary>
        public DataTable GetSoftWares(string swkey, string notinswkey)
        {
            string sql = string.Empty;
            sql += "SELECT DISTINCT software";
            sql += " FROM software";
            // Any name listed in virtual_software_mapping is excluded, whether or not its virtual
            // software is deleted.
            sql += " WHERE software NOT IN (SELECT software_name FROM virtual_software_mapping)";
            if (!string.IsNullOrEmpty(swkey))
            {
                sql += " AND software LIKE @swkey";
            }
            if (!string.IsNullOrEmpty(notinswkey))
            {
                // notinswkey is bound as one value, so NOT IN compares against that whole string;
                // e.g. "A,B" excludes only a name equal to "A,B".
                sql += " AND software NOT IN (@notinswkey)";
            }
            sql += " ORDER BY software";
            SqlCommand mLoginCommand = new SqlCommand(sql);
            if (!string.IsNullOrEmpty(swkey))
            {
                // Wrapped for a substring match; any % or _ typed in swkey still acts as a
                // wildcard.
                mLoginCommand.AddParameter("@swkey", string.Format("%{0}%", swkey));
            }
            if (!string.IsNullOrEmpty(notinswkey))
            {
                mLoginCommand.AddParameter("@notinswkey", notinswkey);
            }

            return conn.GetDataTable(mLoginCommand);
        }

        public DataTable GetSoftWareCount(string orgAuth)
        {
            string sqlStr = "";

            // The inner query cleans each name (CR removed, LF turned into a space) and counts its
            // rows on live, non-ignored computers. recorddisable must be exactly 'N', so NULL is
            // excluded. orgAuth sits before GROUP BY, so it must extend the WHERE.
            // virtual_software_name is one mapped non-deleted name, and mapping_count is the
            // number of mappings.
            sqlStr = "select a.*, " +
             "(select top 1 e.virtual_software_name " + 
                    "from virtual_software e right outer join virtual_software_mapping b " +
                    "on  e.virtual_software_key = b.virtual_software_key " +
                    "where b.software_name = a.software " + 
                     "and isnull(e.isdelete,0)=0) as virtual_software_name, " + 
             "(select COUNT(*) from virtual_software_mapping b " + 
                    "where b.software_name = a.software) as mapping_count " + 
              "from (select replace(replace(c.software, char(13), ''), char(10), ' ') as software, COUNT(*) as cnt " +
                    "from software c, belbetra d " +
                    "where c.belbetra_serial = d.serial " +
                    "and (isnull(d.isdelete,0)=0) and (d.recorddisable='N') "+ 
                    "and d.computername not in (select computername from ignorelist) " +
                    orgAuth +
                    " group by c.software) a " +
             " order by software ";

            return conn.GetDataTable(sqlStr);

        }
 
        public DataTable GetSoftWareDeail(string orgAuth, string softWareName)
        {
            string sqlStr = "";
            // The name is quote-doubled and trimmed, then matched against the cleaned name, so
            // callers pass it as GetSoftWareCount returns it. isdelete = 0 excludes NULL here, and
            // user_name is null for a deleted or missing user.
            softWareName = ReplaceInputedString(softWareName);

            sqlStr = string.Format("select belbetra.userid, belbetra.userkey," +
                      "(select c.disaplay_name from users c where c.users_key = belbetra.userkey and " +
                      "isnull(c.isdelete,0)=0) as user_name," +
                      "belbetra.organization_key,belbetra.ip, belbetra.computer_description," +
                      "(select fullname from vorg where vorg.org_key=belbetra.organization_key) as org_name," +
                      "replace(replace(software.software, char(13), ''), char(10), ' ') as software," +
                      "software.version, software.publisher, software.installdate, software.productid" +
                      ", software.helplink,belbetra.computername as computer_name from software join " +
                      "belbetra on software.belbetra_serial=belbetra.serial " +
                      "where (replace(replace(software.software, char(13), ''), char(10), ' ') = N'{0}') " +
                      "and (belbetra.isdelete=0) and (belbetra.recorddisable='N') and belbetra.computername not in " +
                      "(select computername from ignorelist) " + orgAuth, softWareName);


            return conn.GetDataTable(sqlStr);

        }
        /// <summary>
        /// 軟體清單查詢的軟體-
        /// 查詢所有未被虛擬軟體註冊過的可以被註冊的軟體
        /// </summary>
        /// <param name="ListSoftwareOfUndeleteComputerOnly">标识只读取未删除电脑的软体（Y:是        Other:否）</param>
        public DataTable GetVirtualAllowSelectSoftware(string ListSoftwareOfUndeleteComputerOnly)
        {
            string tmpSql = string.Empty;

            // Only "Y" restricts the list to software on non-deleted computers; any other value,
            // null included, lists all software. Both forms hide names mapped to a non-deleted
            // virtual software, so deleting a virtual software makes its names selectable again.
            if (ListSoftwareOfUndeleteComputerOnly == "Y")
            {
                tmpSql = @"Select distinct 'N' as selected, software From software sw
inner join belbetra s
on sw.belbetra_serial=s.serial
 where isnull(s.isdelete,0)=0
  and software NOT IN
(SELECT a.software_name AS software FROM virtual_software_mapping a inner join virtual_software b
on a.virtual_software_key=b.virtual_software_key where isnull(b.isdelete,0)=0)  order by software";
            }
            else
            {
                tmpSql = @"Select distinct 'N' as selected, software From software where software NOT IN
(SELECT a.software_name AS software FROM virtual_software_mapping a inner join virtual_software b
on a.virtual_software_key=b.virtual_software_key where isnull(b.isdelete,0)=0)  order by software";
            }

            DbCommand cmd =  conn.GetSqlStringCommond(tmpSql);
            return conn.ExecuteDataTable(cmd);

        }


        public static string ReplaceInputedString(string InputedString)
        {
            string tmpStr = "";

            // Throws NullReferenceException on null input. Quotes are doubled before trimming,
            // e.g. " O'Neil " becomes "O''Neil".
            tmpStr = InputedString.Replace("'", "''");

            if (tmpStr.Length > 0)
            {
                tmpStr = tmpStr.Trim();
            }

            return tmpStr;
        }
    }
}
