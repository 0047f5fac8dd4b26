/*
 * Queries software-change statistics and software_change rows for a date range string, whose first
 * eight characters are the start and next eight the end. The detail query filters by change-type
 * codes and shows the two known codes as translated text taken from dicLng.
 */
using BelbeTra.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_SoftwareChangeServices : BaseService
    {
        public statics_SoftwareChangeServices()
        {
        }

        public DataTable getSoftwareChangeData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            // The add and remove counts are also returned under the change-type codes as column
            // names.
            string sql = string.Format(@"SELECT *, software_add AS SOFTWARE_CHANGE_TYPE_ADD,
software_remove AS SOFTWARE_CHANGE_TYPE_REMOVE, case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_software_change]
  where
(audit_date >= '{0}' and audit_date<='{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        /// <summary>
        /// Both dicLng lookups run while the arguments are built, so SOFTWARE_CHANGE_TYPE_ADD and
        /// SOFTWARE_CHANGE_TYPE_REMOVE must be keys, or KeyNotFoundException is thrown.
        /// </summary>
        public DataTable getSoftwareChangeDetailData(string dateRange,string[] serials, Dictionary<string, string> dicLng)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // The escaped codes are joined and the whole list is upper-cased, so
            // software_change_type_add matches SOFTWARE_CHANGE_TYPE_ADD. The two translations fill
            // {3} and {4}, and any other change_type keeps its stored text.
            string sql = string.Format(@"SELECT * ,case when len(change_date)=8 then
substring(change_date,1,4)+'/'+substring(change_date,5,2)
     +'/'+substring(change_date,7,2) else change_date end as fchange_date
,case when len(change_time)=6 then
substring(change_time,1,2)+':'+substring(change_time,3,2)
     +':'+substring(change_time,5,2) else change_time end as fchange_time
,case change_type when 'SOFTWARE_CHANGE_TYPE_ADD' then N'{3}' when 'SOFTWARE_CHANGE_TYPE_REMOVE'
then N'{4}' else change_type end as fchange_type
FROM [software_change] where
(change_date >= '{0}' and change_date<='{1}') 
and change_type in ('{2}') order by change_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo), string.Join("','", serials.Select(s => SqlLiteral.Escape(s))).ToUpper(), SqlLiteral.Escape(dicLng["SOFTWARE_CHANGE_TYPE_ADD"]), SqlLiteral.Escape(dicLng["SOFTWARE_CHANGE_TYPE_REMOVE"]));

            return this.conn.GetDataTable(sql);
        }
    }
}
