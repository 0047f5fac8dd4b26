/*
 * Queries print statistics and print_log rows for a date range passed as one string, whose first
 * eight characters are the start and next eight the end. The detail query splits each print
 * timestamp into a date column and a time column.
 */
using BelbeTra.Common;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_PrintlogServices : BaseService
    {
        public statics_PrintlogServices()
        {
        }

        public DataTable getPrintlogData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 gives 11112222 and 33334444; shorter input leaves the
            // end, or both bounds, empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_printlog]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getPrintlogDetailData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // A 14-character print_time feeds both columns, so 11112233445566 gives faudit_date
            // 1111/22/33 and faudit_time 44:55:66. Any other length copies the raw value into
            // both.
            string sql = string.Format(@"SELECT * ,case when len(print_time)=14 then
substring(print_time,1,4)+'/'+substring(print_time,5,2)
     +'/'+substring(print_time,7,2) else print_time end as faudit_date
,case when len(print_time)=14 then
substring(print_time,9,2)+':'+substring(print_time,11,2)
     +':'+substring(print_time,13,2) else print_time end as faudit_time
FROM [print_log] where
(substring(print_time,1,8) >= '{0}' and substring(print_time,1,8)<='{1}') 
order by substring(print_time,1,8)", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }
    }
}
