/*
 * Queries patch statistics, patch log rows and their detail items. The two date-range methods take
 * one string whose first eight characters are the inclusive start and next eight the inclusive
 * end. The two getPatchlogDetailItem overloads select patch_log_detail rows by one key or by
 * several patch_log_key values.
 */
using BelbeTra.Common;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_PatchlogServices : BaseService
    {
        public statics_PatchlogServices()
        {
        }

        public DataTable getPatchlogData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 gives 11112222 and 33334444; shorter input leaves the
            // end, or both bounds, empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_patchlog]
  where
(audit_date >= '{0}' and audit_date<='{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getPatchlogDetailData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // Date and time are formatted only at their expected lengths of 8 and 6, so 112233
            // becomes 11:22:33; other values pass through unchanged.
            string sql = string.Format(@"SELECT * ,case when len(audit_date)=8 then
substring(audit_date,1,4)+'/'+substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
,case when len(audit_time)=6 then
substring(audit_time,1,2)+':'+substring(audit_time,3,2)
     +':'+substring(audit_time,5,2) else audit_time end as faudit_time
FROM [patch_log] where
(audit_date >= '{0}' and audit_date<='{1}') 
order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        /// <summary>
        /// Escapes each key and joins them into one IN list, so keys a and b give in ('a','b'). The
        /// string overload below handles a single key with an equality test.
        /// </summary>
        public DataTable getPatchlogDetailItem(List<string> patchlog_key)
        {
            DataTable dt = new DataTable();
            string sql = string.Format(@"SELECT * 
FROM [patch_log_detail] where patch_log_key in ('{0}')",string.Join("','", patchlog_key.Select(s => SqlLiteral.Escape(s))));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getPatchlogDetailItem(string patchlog_key)
        {
            DataTable dt = new DataTable();
            string sql = string.Format(@"SELECT * 
FROM [patch_log_detail] where patch_log_key='{0}'", SqlLiteral.Escape(patchlog_key));

            return this.conn.GetDataTable(sql);
        }
    }
}
