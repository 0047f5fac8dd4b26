/*
 * Reads the reports table and turns each row into list or preview data for a report picker.
 * GetReportList derives a report id, an .frx file name and a preview image path from the stored
 * .fr3 file name in SQL and returns the raw DataTable. Search maps rows to reports objects
 * instead, and can narrow the list to subscriptable reports. The shorter Search overload calls the
 * full one with that filter turned off.
 */
using BelbeTra.Entity.ReportCenter;
using BelbeTraLibrary;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTra.BLL
{
    /// <summary>
    /// 報表:報表清單
    /// 報表預覽圖:建制規則=報表名稱＋ . png (以選擇n018.fr3為例, 對應報表名稱n018, 則圖片路徑會是~/Report/frx/ )
    /// 報表檔案:建制規則=報表名稱＋ . fr3
    /// </summary>
    public class ReportCenter : BaseService
    {
        public ReportCenter() : base() { }
        /// <summary>
        /// 取得報表清單
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetReportList()
        {
            //Report Key, 報表名稱, 報表預覽圖, 報表類別, 報表敘述

            string sql = string.Empty;


            // HERE SELECT frx instead of fr3
            sql += "SELECT";
            sql += " reports_key,";
            // REPLACE removes every '.fr3' in the name, not only the suffix; for n018.fr3 this
            // gives reports_id n018 and, on the lines below, reports_file_frx n018.frx and
            // reports_preview ~/Report/frx/n018.png.
            sql += " REPLACE(reports_file, '.fr3', '') AS reports_id,";
            sql += " reports_file AS reports_file_fr3,";
            sql += " REPLACE(reports_file, '.fr3', '.frx') AS reports_file_frx,";
            sql += " reports_category,";
            // The preview path is only built as text here; no check is made that the image file
            // exists.
            sql += " '~/Report/frx/' + REPLACE(reports_file, '.fr3', '') + '.png' AS reports_preview,";
            sql += " reports_description";
            sql += " FROM (";
            sql += " SELECT reports_key, reports_file, reports_category, reports_description";
            sql += " FROM reports";
            sql += " ) AS rpDT";


            DataTable dt = conn.GetDataTable(sql);
            return dt;
        }


        public List<reports> Search(string mUserKey,
            security_group_organizationService sgo,
            BelbeTraLibrary.Languages mLng,
            bool isReportSubscription)
        {
            string mAlias = "reports";
            SecurityBase.getBindOrganizationSQLCondition1(mUserKey, false, mAlias, "org_key", sgo);


            // mAlias serves as the table name, and the is_subscriptable='Y' filter is added only
            // when isReportSubscription is true; otherwise "where 1=1" keeps every row.
            string mSQLSource = string.Format(@"
SELECT
 reports_key, reports_file, reports_category, reports_description
 FROM {0}
where 1=1
{1}
", mAlias, isReportSubscription ? "AND is_subscriptable='Y'" : string.Empty);


            // 將 DataBase 欄位資料轉換成 List<T>
            List<reports> aList = (from i in SQL.getDAL().getTable(mSQLSource).AsEnumerable()
                                   select new reports
                                   {
                                       // Unlike the three fields below, the key has no DBNull
                                       // check, so a null key comes through as null rather than an
                                       // empty string.
                                       reports_key = i.Field<string>("reports_key"),
                                       reports_description = i.IsNull("reports_description") ? string.Empty : i.Field<string>("reports_description"),
                                       reports_file = i.IsNull("reports_file") ? string.Empty : i.Field<string>("reports_file"),
                                       reports_category = i.IsNull("reports_category") ? string.Empty : i.Field<string>("reports_category")
                                   }).ToList<reports>();


            return aList;
        }
        /// <summary>
        /// Same as the full Search with isReportSubscription false, so every report row is
        /// returned.
        /// </summary>
        public List<reports> Search(string mUserKey,
            security_group_organizationService sgo,
            BelbeTraLibrary.Languages mLng) => Search(mUserKey, sgo, mLng, false);
    }
}
