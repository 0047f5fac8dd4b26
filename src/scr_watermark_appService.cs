/*
 * Stores, lists and edits rows of the scr_watermark_app table, each keyed by a serial and holding
 * a category, a process and a memo. Every database method gets its data access object from
 * SQL.getDAL() on each call, so the service keeps no connection state of its own. String serials
 * are turned into key text by DataAccessLayer.StrToGuid before they go into a statement. Reads
 * return a DataTable or a list of scr_watermark_app entities, and writes return the Result of
 * ExecuteNoneQuery. IsProcessExist can check for a duplicate process before an insert, or before
 * an update when the row's own serial is excluded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using BelbeTra.Common;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using BelbeTra.Entity;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Instances come only from create, because the constructor is private.
    /// </summary>
    public class scr_watermark_appService : BaseService
    {
        public static scr_watermark_appService create()
        {
            return new scr_watermark_appService();
        }

        private scr_watermark_appService()
        {
        }

        /// <summary>
        /// Returns true when at least one row holds the trimmed process. Any exception is caught
        /// and yields false; a null process, for example, throws on Trim inside the try and so
        /// comes back as false.
        /// </summary>
        public bool IsProcessExist(string process, string ExcludeSerial = "")
        {
            bool exist = false;
            try
            {
                string Filter = string.Empty;
                // With ExcludeSerial set, the row with that serial is left out of the check, so a
                // row being updated does not count as a duplicate of itself.
                if (!string.IsNullOrEmpty(ExcludeSerial))
                {
                    // The converted key is written into the SQL text, not bound as a parameter
                    // like process.
                    Filter = string.Format(" AND serial<>{0}",
                        DataAccessLayer.StrToGuid(isMySQL, ExcludeSerial));
                }
                string sql = string.Format("select serial from scr_watermark_app where process=@process {0}", Filter);
                DataAccessLayer DAL = SQL.getDAL();
                DataTable dt = DAL.getTable(sql, new List<DbParameter>
                    {
                        DAL.CreateParameter("@process", process.Trim())
                    });
                if (dt.Rows.Count > 0)
                {
                    exist = true;
                }
            }
            catch (Exception)
            { }
            return exist;
        }

        /// <summary>
        /// Converts every key and removes all matching rows in one statement; keys k1 and k2 become
        /// "serial in (K1,K2)" with each K the StrToGuid text.
        /// </summary>
        public Result DeleteApplication(List<string> lstAppKeys)
        {
            DataAccessLayer DAL = SQL.getDAL();
            List<string> gupAppKeys = new List<string>();
            foreach (string AppKey in lstAppKeys)
            {
                gupAppKeys.Add(DataAccessLayer.StrToGuid(isMySQL, AppKey));
            }
            string sql = string.Format("delete from scr_watermark_app where serial in ({0}) "
                , string.Join(",", gupAppKeys));
            return DAL.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Returns a single column with one row per distinct category value in the table.
        /// </summary>
        public DataTable getApp()
        {
            DataAccessLayer DAL = SQL.getDAL();
            return DAL.getTable("Select DISTINCT category From scr_watermark_app");
        }

        public List<scr_watermark_app> GetAllList()
        {
            DataAccessLayer DAL = SQL.getDAL();
            List<scr_watermark_app> lstDeviceView = new List<scr_watermark_app>();
            // The serial column is read through the expression GuidToStr builds, and the mapping
            // below reads it back as a string field named serial.
            string strserial = DataAccessLayer.GuidToStr(DAL.isMySQL, "serial", "serial");
           
            #region Sql
            string sql = string.Format(
            @"SELECT 'N' AS selected, {0},category,process,memo
FROM scr_watermark_app ",
strserial);

            #endregion

               // Null columns become empty strings. Selected falls back to "N", although the query
               // already supplies the literal 'N' for every row.
               return DataTableExtensions.AsEnumerable(DAL.getTable(sql))
                    .Select(row =>
                    {
                        return new scr_watermark_app
                        {
                            selected = row.IsNull("selected") ? "N" : row.Field<string>("selected"),
                            serial = row.IsNull("serial") ? string.Empty : row.Field<string>("serial"),
                            category = row.IsNull("category") ? string.Empty : row.Field<string>("category"),
                            process = row.IsNull("process") ? string.Empty : row.Field<string>("process"),
                            memo = row.IsNull("memo") ? string.Empty : row.Field<string>("memo")
                        };
                    }).ToList();
        }

        /// <summary>
        /// Maps indexes 1 to 6 to two-character operators; index 3 gives "&gt; ", and any other
        /// index gives an empty string.
        /// </summary>
        public static string SelectIndexToVersionOperation(int index)
        {
            string result = string.Empty;
            switch (index)
            {
                case 1:
                    result = "==";
                    break;
                case 2:
                    result = "!=";
                    break;
                case 3:
                    // The trailing space keeps every code two characters long, and
                    // VersionOperationToSelectIndex matches this exact text.
                    result = "> ";
                    break;
                case 4:
                    result = ">=";
                    break;
                case 5:
                    result = "< ";
                    break;
                case 6:
                    result = "<=";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Inverse of SelectIndexToVersionOperation, so index 3 gives "&gt; " and "&gt; " gives 3
        /// again. Text that does not match exactly, such as "&gt;" without the space, gives 0.
        /// </summary>
        public static int VersionOperationToSelectIndex(string vo)
        {
            int result = 0;

            switch (vo)
            {
                case "==":
                    result = 1;
                    break;
                case "!=":
                    result = 2;
                    break;
                case "> ":
                    result = 3;
                    break;
                case ">=":
                    result = 4;
                    break;
                case "< ":
                    result = 5;
                    break;
                case "<=":
                    result = 6;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The serial comes from the entity and is not generated here. Null category, process or
        /// memo values are sent as DBNull.
        /// </summary>
        public Result InsertApplication(scr_watermark_app afe)
        {
            DataAccessLayer DAL = SQL.getDAL();
            StringBuilder sqlBuilder = new StringBuilder();
            string applicationKey = DataAccessLayer.StrToGuid(DAL.isMySQL, afe.serial);
            sqlBuilder.AppendFormat(
@"insert into scr_watermark_app(serial,category,process,memo) 
values({0},@category,@process,@memo);"
            , applicationKey);

            // One prepared statement with a single parameter set is passed to ExecuteNoneQuery.
            List<DataAccessLayer.ParameterPrepareSql> lstPrepareSql = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql prepareSql = new DataAccessLayer.ParameterPrepareSql();
            prepareSql.sql = sqlBuilder.ToString();
            prepareSql.ParametersWithAll = new List<List<DbParameter>>()
            {
                new List<DbParameter>()
                {
                        afe.category == null ?DAL.CreateParameter("@category", DBNull.Value) : DAL.CreateParameter("@category",afe.category  ),
                    afe.process == null ?  DAL.CreateParameter("@process", DBNull.Value) : DAL.CreateParameter("@process", afe.process),
                    afe.memo==null   ? DAL.CreateParameter("@memo", DBNull.Value) :   DAL.CreateParameter("@memo",  afe.memo)
                }
            };
            lstPrepareSql.Add(prepareSql);
            return DAL.ExecuteNoneQuery(lstPrepareSql, false, false);
        }

        /// <summary>
        /// Rewrites category, process and memo on the row whose serial matches. Unlike
        /// InsertApplication, the values are passed to CreateParameter unchanged, with no null to
        /// DBNull step.
        /// </summary>
        public Result UpdateApplication(scr_watermark_app afe)
        {
            DataAccessLayer DAL = SQL.getDAL();
            StringBuilder sqlBuilder = new StringBuilder();
            string applicationKey = DataAccessLayer.StrToGuid(DAL.isMySQL, afe.serial);
            sqlBuilder.AppendFormat(
@"update scr_watermark_app set category=@category, process=@process,memo=@memo
where serial={0};"
, applicationKey);
            List<DataAccessLayer.ParameterPrepareSql> lstPrepareSql = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql prepareSql = new DataAccessLayer.ParameterPrepareSql();
            prepareSql.sql = sqlBuilder.ToString();
            prepareSql.ParametersWithAll = new List<List<DbParameter>>()
            {
                new List<DbParameter>()
                {
                    DAL.CreateParameter("@category", afe.category),
                    DAL.CreateParameter("@process", afe.process),
                    DAL.CreateParameter("@memo",  afe.memo)
                }
            };
            lstPrepareSql.Add(prepareSql);
            return DAL.ExecuteNoneQuery(lstPrepareSql, false, false);
        }
    }
}
