/*
 * Reads system-change audit rows from SQL Server for a date range that the caller packs into one
 * string. The constructor fills a map from short change keys to the change_type labels stored in
 * the detail table. getSystemChangeData reads the summary table, and getSystemChangeDetailData
 * translates the caller's keys through that map before it filters the detail table. Both methods
 * return the query result through the base class connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class statics_SystemChangeServices: BaseService
    {
        /// <summary>
        /// Keys are the short names callers pass; values are the exact change_type strings matched
        /// in the system_change IN filter.
        /// </summary>
        private Dictionary<string, String> _FieldMappingChangeType = new Dictionary<string, string>();
        public Dictionary<string, String> FieldMappingChangeType
        {
            get { return _FieldMappingChangeType; }
            set { _FieldMappingChangeType = value; }
        }
        public statics_SystemChangeServices()
        {
            FieldMappingChangeType["computer_name"] = "Computer Name";
            FieldMappingChangeType["userid"] = "User ID";
            FieldMappingChangeType["cpu"] = "CPU";
            FieldMappingChangeType["memory"] = "Memory";
            FieldMappingChangeType["os"] = "OS";
            FieldMappingChangeType["ip"] = "IP";
            FieldMappingChangeType["cdrom"] = "CDROM";
            FieldMappingChangeType["video_adapter"] = "Video Adapter";
            FieldMappingChangeType["nic"] = "Network Interface Card";
            FieldMappingChangeType["hdd"] = "HDD";
            FieldMappingChangeType["usbadd"] = "USB ADD";
            FieldMappingChangeType["usbremove"] = "USB Remove";
            FieldMappingChangeType["deviceadd"] = "Device ADD";
            FieldMappingChangeType["deviceremove"] = "Device Remove";

        }
        /// <summary>
        /// dateRange holds two 8-character values back to back: characters 0–7 are the start and
        /// 8–15 are the end. A string shorter than 8 leaves both bounds empty, and one shorter than
        /// 16 leaves the end empty.
        /// </summary>
        public DataTable getSystemChangeData(string dateRange)
        {
            DataTable dt = new DataTable();
            string dateRangeStart = (dateRange.Length>7)?dateRange.Substring(0, 8):string.Empty;
            string dateRangeEnd = (dateRange.Length>15)?dateRange.Substring(8, 8):string.Empty;
            // For an 8-character yyyyMMdd audit_date, faudit_date keeps only month and day as
            // MM/DD. Any other length is passed through unchanged.
            string sql = @"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_system_change]
  where
(audit_date >= @dateRangeStart and audit_date<=@dateRangeEnd) order by audit_date";
            SqlCommand sqlcmd = new SqlCommand(sql);
            sqlcmd.Parameters.AddWithValue("@dateRangeStart", dateRangeStart);
            sqlcmd.Parameters.AddWithValue("@dateRangeEnd", dateRangeEnd);
            return conn.GetDataTable(sqlcmd);
        }
        /// <summary>
        /// serials is rewritten in place, so the caller's array holds display labels after the
        /// call. A key missing from FieldMappingChangeType throws KeyNotFoundException before any
        /// query runs.
        /// </summary>
        public DataTable getSystemChangeDetailData(string dateRange, string[] serials)
        {
            DataTable dt = new DataTable();
            string dateRangeStart = (dateRange.Length > 7) ? dateRange.Substring(0, 8) : string.Empty;
            string dateRangeEnd = (dateRange.Length > 15) ? dateRange.Substring(8, 8) : string.Empty;
            for (int i = 0; i < serials.Length; i++)
            {
                serials[i] = FieldMappingChangeType[serials[i]];
            }
            // Each label is quoted into the IN list. For example {"cpu","hdd"} becomes ('CPU',
            // 'HDD'). faudit_date is yyyy/MM/dd for 8-character dates and faudit_time is HH:mm:ss
            // for 6-character times; other lengths pass through unchanged.
            string sql = string.Format(@"SELECT * ,case when len(audit_date)=8 then
substring(audit_date,1,4)+'/'+substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
,case when len(audit_time)=6 then
substring(audit_time,1,2)+':'+substring(audit_time,3,2)
     +':'+substring(audit_time,5,2) else audit_time end as faudit_time
FROM [system_change] where
(audit_date >= @dateRangeStart and audit_date<=@dateRangeEnd) 
and change_type in ('{0}') order by audit_date", string.Join("', '", serials));
            SqlCommand sqlcmd = new SqlCommand(sql);
            sqlcmd.Parameters.AddWithValue("@dateRangeStart", dateRangeStart);
            sqlcmd.Parameters.AddWithValue("@dateRangeEnd", dateRangeEnd);
            return conn.GetDataTable(sqlcmd);
        }
    }
}
