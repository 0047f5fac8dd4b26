/*
 * Loads rows from reports_subscription_report by serial, with the base64 payload columns, their
 * sha1 columns and the description from reports. On MySQL the binary serial is turned into text by
 * BIN_TO_UUID and parsed back with Guid.Parse. SQL Server yields a Guid directly.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace BelbeTra.BLL
{
    public class reports_subscription_reportService : BaseService
    {
        public static reports_subscription_reportService create()
        {
            return new reports_subscription_reportService();
        }

        private string SqlText(string value)
        {
            if (value == null) return null;
            string escaped = value.Replace("'", "''");
            return isMySQL ? escaped.Replace("\\", "\\\\") : escaped;
        }

        public List<reports_subscription_report> Load(string serial)
        {
            DataAccessLayer dal = GetDAL();
            
            string serial_map = isMySQL ? "BIN_TO_UUID(rsr.serial) as serial" : "rsr.serial";
            // The SELECT clause with the dialect-specific serial expression enters the query below
            // as placeholder {0}.
            string presql = string.Format("SELECT {0}",serial_map);
            // The LEFT JOIN keeps a report even when its reports_key has no reports row, and
            // reports_description is then null. WHERE 1=1 lets the serial filter be appended as an
            // AND clause.
            string sql = string.Format(@"{0},rsr.report_name,rsr.report_frx_base64,rsr.report_xml_base64,rsr.report_frx_sha1,rsr.report_xml_sha1 
,rsr.report_frxbase_base64,rsr.report_frxbase_sha1,r.reports_description
  FROM reports_subscription_report rsr
LEFT JOIN reports r
ON r.reports_key=rsr.reports_key
where 1=1 {1} ", presql, isMySQL ? string.Format("AND rsr.serial=UUID_TO_BIN('{0}')", SqlText(serial)) : string.Format("AND rsr.serial='{0}'", SqlText(serial)));

            return dal.getTable(sql).AsEnumerable().Select(i => new reports_subscription_report()
            {
                serial = isMySQL ? System.Guid.Parse(i.Field<string>("serial")) : i.Field<System.Guid>("serial"),
                report_name = i.Field<string>("report_name"),
                report_frx_base64 = i.Field<string>("report_frx_base64"),
                report_xml_base64 = i.Field<string>("report_xml_base64"),
                report_frx_sha1 = i.Field<string>("report_frx_sha1"),
                report_xml_sha1 = i.Field<string>("report_xml_sha1"),
                report_frxbase_base64 = i.Field<string>("report_frxbase_base64"),
                report_frxbase_sha1 = i.Field<string>("report_frxbase_sha1"),
                reports_description = i.Field<string>("reports_description"),
            }).ToList();


        }



    }
}
