/*
 * Queries app-usage statistics for a date range passed as one string, whose first eight characters
 * are the start and next eight the end, both compared as text. One method reads the daily summary
 * table; the other builds per-device, per-day rows from raw usage records.
 */
using BelbeTra.Common;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_AppusageServices : BaseService
    {
        public statics_AppusageServices()
        {
        }

        public DataTable getAppusageData(string dateRange)
        {
            DataTable dt = new DataTable();

            // A 16-character range such as 1111222233334444 gives 11112222 and 33334444. Eight to
            // 15 characters leave the end empty, and fewer characters leave both empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_appusage]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getAppusageDetailData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // Grouping on the first eight characters of uses_date and the device serial yields one
            // row per device per day. The inner join drops deleted devices, and users is
            // left-joined so unassigned devices remain.
            string sql = string.Format(@"select newid() as serial, s.computer_guid,table1.audit_date,s.computername
,u.disaplay_name,s.ip as ipaddr,case when len(table1.audit_date)=8
then substring(table1.audit_date,1,4)+'/'+substring(table1.audit_date,5,2)
+'/'+substring(table1.audit_date,7,2) else table1.audit_date end as faudit_date
,(SELECT fullname FROM vorg d WHERE d.org_key = s.organization_key 
AND isnull(s.isdelete ,0) = 0) AS org_name
 from
(
select a.belbetra_serial,substring(a.uses_date,1,8) as audit_date
from appusage a
where
(substring(a.uses_date,1,8) between '{0}' and '{1}') 
group by substring(a.uses_date,1,8),a.belbetra_serial 
) table1 inner join belbetra s on table1.belbetra_serial=s.serial
and isnull(s.isdelete,0)=0
left outer join users u on u.users_key= s.userkey
order by audit_date
", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }
    }
}
