/*
 * Queries file-audit statistics and the detail log for a date range string, whose first eight
 * characters are the start and next eight the end. Detail requests name actions by short codes,
 * which FieldMappingChangeType turns into the audit_action text stored in files_audit_log.
 */
using BelbeTra.Common;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_FileauditServices : BaseService
    {
        /// <summary>
        /// Keys are request codes and values are the stored audit_action text. It is filled in the
        /// constructor, and every code passed to getFileauditDetailData must be a key here.
        /// </summary>
        public Dictionary<string, string> FieldMappingChangeType = new Dictionary<string, string>();

        public statics_FileauditServices()
        {
            FieldMappingChangeType["auditadd"] = "Create";
            FieldMappingChangeType["auditdel"] = "Delete";
            FieldMappingChangeType["auditmodify"] = "Modify";
            FieldMappingChangeType["auditren"] = "Rename";
        }

        public DataTable getFileauditData(string dateRange)
        {
            DataTable dt = new DataTable();

            // For example, 1111222233334444 gives 11112222 and 33334444; shorter input leaves the
            // end, or both bounds, empty.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_fileaudit]
  where
(audit_date >= '{0}' and audit_date<='{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getFileauditDetailData(string dateRange,string[] serials)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // Overwrites the caller's array in place, so afterwards it holds the mapped values. An
            // unknown code throws KeyNotFoundException.
            for (int i = 0; i < serials.Length; i++)
            {
                serials[i] = FieldMappingChangeType[serials[i]];
            }

            // Values are joined with a comma and a space, so codes auditadd and auditdel give in
            // ('Create', 'Delete').
            string sql = string.Format(@"SELECT * ,case when len(affect_date)=8 then
substring(affect_date,1,4)+'/'+substring(affect_date,5,2)
     +'/'+substring(affect_date,7,2) else affect_date end as faffect_date
,case when len(affect_time)=6 then
substring(affect_time,1,2)+':'+substring(affect_time,3,2)
     +':'+substring(affect_time,5,2) else affect_time end as faffect_time
FROM [files_audit_log] where
(affect_date >= '{0}' and affect_date<='{1}') 
and audit_action in ('{2}') order by affect_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo), string.Join("', '", serials));

            return this.conn.GetDataTable(sql);
        }
    }
}
