/*
 * Reads imlog data in three ways: a daily statistics table by date range, the records text of a
 * single imlog row by serial, and imlog rows whose starttime falls in a date range with both
 * timestamps formatted.
 */
using BelbeTra.Common;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class statics_ImlogServices : BaseService
    {
        public statics_ImlogServices()
        {
        }

        /// <summary>
        /// Returns the records column of the first row whose serial matches, passed as a command
        /// parameter rather than written into the SQL text. No row, or a null table, gives an empty
        /// string.
        /// </summary>
        public string GetRecordsByItemKey(string serial)
        {
            string strRet = "";

            SqlCommand cm = new SqlCommand("select records from imlog where serial = @serial ");
            cm.AddParameter("@serial", serial);
            DataTable dtResult = this.conn.GetDataTable(cm);

            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                strRet = dtResult.Rows[0]["records"].ToString();
            }

            return strRet;
        }
        public DataTable getImlogData(string dateRange)
        {
            DataTable dt = new DataTable();

            // The first eight characters are the start bound and the next eight the end, so
            // 1111222233334444 gives 11112222 and 33334444.
            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;


            string sql = string.Format(@"SELECT *,case when len(audit_date)=8 then
substring(audit_date,5,2)
     +'/'+substring(audit_date,7,2) else audit_date end as faudit_date
FROM [statics_imlog]
  where
(audit_date between '{0}' and '{1}') order by audit_date", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }

        public DataTable getImlogDetailData(string dateRange)
        {
            DataTable dt = new DataTable();

            string dtFrom = dateRange.Length > 7 ? dateRange.Substring(0, 8) : string.Empty;
            string dtTo = dateRange.Length > 15 ? dateRange.Substring(8, 8) : string.Empty;

            // A 14-character starttime or endtime such as 11112233445566 becomes 1111/22/33
            // 44:55:66. The filter reads only the first eight characters of starttime, so endtime
            // does not limit the rows.
            string sql = string.Format(@"SELECT * ,case when len(starttime)=14 then
substring(starttime,1,4)+'/'+substring(starttime,5,2)
     +'/'+substring(starttime,7,2)+' '
+substring(starttime,9,2)+':'+substring(starttime,11,2)
     +':'+substring(starttime,13,2) else starttime end as fstarttime
,case when len(endtime)=14 then
substring(endtime,1,4)+'/'+substring(endtime,5,2)
     +'/'+substring(endtime,7,2)+' '
+substring(endtime,9,2)+':'+substring(endtime,11,2)
     +':'+substring(endtime,13,2) else endtime end as fendtime
FROM [imlog] where
(substring(starttime,1,8) >= '{0}' and substring(starttime,1,8)<='{1}') 
order by substring(starttime,1,8)", SqlLiteral.Escape(dtFrom), SqlLiteral.Escape(dtTo));

            return this.conn.GetDataTable(sql);
        }
    }
}
