/*
 * Queries URL statistics and url_audit rows for an inclusive date range passed as one string,
 * whose first eight characters are the start and next eight the end. The detail query also formats
 * the stored date and time.
 */
using BelbeTra.Common;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_UrlServices : BaseService
    {
        public statics_UrlServices()
        {
        }

        public DataTable getUrlData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 gives 11112222 and 33334444; shorter input leaves the
            // end, or both bounds, empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_url]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getUrlDetailData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // An 8-character date such as 11112233 becomes 1111/22/33 and a 6-character time such
            // as 112233 becomes 11:22:33; other lengths pass through unchanged.
            string sql = string.Format(@"SELECT * ,case when len(audit_date)=8 then
substring(audit_date,1,4)+'/'+substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
,case when len(audit_time)=6 then
substring(audit_time,1,2)+':'+substring(audit_time,3,2)
     +':'+substring(audit_time,5,2) else audit_time end as faudit_time
FROM [url_audit] where
(audit_date between '{0}' and '{1}') 
order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }
    }
}
