/*
 * Loads event_audit_criteria rows into DataTables named after the table: either an empty table
 * that carries only its columns, or the rows of one event setting ordered by type.
 */
using System;
using System.Data;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class event_audit_criteriaService: BaseService
    {
        /// <summary>
        /// Each read of this property builds a new instance; nothing is cached.
        /// </summary>
        public static  event_audit_criteriaService instance
        {
            get { return new  event_audit_criteriaService(); }
        }

        public DataTable GetEventAuditCriteriaStructure()
        {
            // where 1=0 returns no rows, so the result carries only the column layout and can
            // serve as an empty template to fill.
            DbCommand dbCommand = conn.GetSqlStringCommond("select * from event_audit_criteria where 1=0");
            DataTable dt = conn.ExecuteDataTable(dbCommand);
            dt.TableName = "event_audit_criteria";

            return dt;
        }

        public  DataTable GetEventAuditCriteriaStructure(string event_setting_key)
        {
            DbCommand dbCommand = conn.GetSqlStringCommond("select * from event_audit_criteria where event_setting_key=@event_setting_key order by type");
            // A null key is bound as an empty string.
            conn.AddInParameter(dbCommand, "@event_setting_key", DbType.String, event_setting_key ?? string.Empty);
            DataTable dt = conn.ExecuteDataTable(dbCommand);
            dt.TableName = "event_audit_criteria";

            return dt;
        }
    }
}
