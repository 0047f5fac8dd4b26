/*
 * Maintains the water_mark_exception table, whose rows carry an exception_type together with
 * either a printer name and model or a process name. It reads the table as a DataTable with a
 * per-row selection flag or as entity lists, finds other rows holding the same values as a given
 * one, and runs insert, update and batch delete directly. Every method gets its DataAccessLayer
 * from SQL.getDAL() and adjusts key handling for MySQL. Insert and update bind the field values as
 * parameters, while delete splices escaped serials into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BelbeTraLibrary;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTra.DAL;
using BelbeTra.BLL;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using BelbeTraSystem.Data;
using System.Data.Common;

namespace BelbeTra.BLL
{
    public class water_mark_exceptionService : BaseService
    {
        public const string WATER_MARK_EXCEPTION_REMOVE = "water_mark_exception_remove";

        public const string WATER_MARK_EXCEPTION_ADD = "water_mark_exception_add";
        public static water_mark_exceptionService create()
        {
            return new water_mark_exceptionService();
        }
        private water_mark_exceptionService() { }

        /// <summary>
        /// Doubles single quotes, and on MySQL doubles backslashes first so a backslash cannot
        /// escape the closing quote; null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value, bool isMySQL)
        {
            if (value == null)
            {
                return null;
            }
            if (isMySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }

        public DataTable GetWaterMarkException(string devices, string ExcludeDevices)
        {
            DataAccessLayer dal = SQL.getDAL();

            List<string> LstDevices = DataAccessLayer.StrToGuidList(dal.isMySQL, devices);

            List<string> LstExcludeDevciesList = DataAccessLayer.StrToGuidList(dal.isMySQL, ExcludeDevices);
            // An empty devices list becomes IN (null), which is never true, so every row gets N.
            // An empty exclude list adds no filter, and WHERE 1=1 lets the optional AND clause be
            // appended without further checks.
            string sDevices = LstDevices.Count == 0 ? "null" : string.Join(",", LstDevices);
            string sExcludeDevices = LstExcludeDevciesList.Count == 0 ? string.Empty : string.Format(" AND serial NOT IN ({0})", string.Join(",", LstExcludeDevciesList));

            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sql = string.Empty;
            // Example: with devices holding serial A and excludes holding B, every row except B is
            // returned, with A marked Y and the rest marked N.
            sql = string.Format(@"SELECT CASE WHEN serial IN ({0})
THEN N'Y' ELSE N'N' END AS selected,{2},exception_type, process_name, printer_name, printer_model
FROM water_mark_exception WHERE 1=1 {1}; ", sDevices, sExcludeDevices, sSerial);



            DataTable dt = dal.getTable(sql);
            // The selected column is made writable so that callers can assign the flag on rows of
            // the returned table.
            if (dt.Columns.Contains("selected"))
            {
                dt.Columns["selected"].ReadOnly = false;
            }
            return dt;
        }

        public List<water_mark_exception> GetAllList()
        {
            List<water_mark_exception> LstItem = new List<water_mark_exception>();
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Empty;
            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            sql = string.Format(@"SELECT {0},exception_type,process_name,printer_name,printer_model
        FROM water_mark_exception; ", sSerial);

            sql = ConnectionManager.TransSQL(sql);
            // Null columns become string.Empty in the resulting entities.
            return dal.getTable(sql).AsEnumerable().Select(i => new water_mark_exception
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                exception_type = i.IsNull("exception_type") ? string.Empty : i.Field<string>("exception_type"),
                process_name = i.IsNull("process_name") ? string.Empty : i.Field<string>("process_name"),
                printer_name = i.IsNull("printer_name") ? string.Empty : i.Field<string>("printer_name"),
                printer_model = i.IsNull("printer_model") ? string.Empty : i.Field<string>("printer_model")
            }).ToList();
        }

        public List<water_mark_exception> GetAllList_Exclude(water_mark_exception exclude)
        {
            List<water_mark_exception> LstItem = new List<water_mark_exception>();
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Empty;
            string sSerial = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            string sSerial2 = DataAccessLayer.StrToGuid(dal.isMySQL, exclude.serial);

            #region
            List<DbParameter> LstDbParameters = new List<DbParameter>();
            // Looks for rows other than exclude that carry the same values. Type 0 compares
            // printer name and model, and type 1 compares process name; the serial <> condition
            // keeps exclude itself out of the result. Any other exception_type leaves sql empty
            // and the parameter list empty.
            switch (exclude.exception_type)
            {
                case ("0"):
                    sql = string.Format(@"SELECT {0},exception_type,process_name,printer_name,printer_model
        FROM water_mark_exception
where serial <> {1} AND (printer_name=@printer_name AND printer_model=@printer_model)
; ", sSerial, sSerial2);
                    LstDbParameters.Add(dal.CreateParameter("printer_name", exclude.printer_name));
                    LstDbParameters.Add(dal.CreateParameter("printer_model", exclude.printer_model));
                    break;
                case ("1"):
                    sql = string.Format(@"SELECT {0},exception_type,process_name,printer_name,printer_model
        FROM water_mark_exception
where serial <> {1} AND process_name=@process_name
; ", sSerial, sSerial2);
                    LstDbParameters.Add(dal.CreateParameter("process_name", exclude.process_name));
                    break;
            }
            #endregion

            sql = ConnectionManager.TransSQL(sql);
            return dal.getTable(sql, LstDbParameters).AsEnumerable().Select(i => new water_mark_exception
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                exception_type = i.IsNull("exception_type") ? string.Empty : i.Field<string>("exception_type"),
                process_name = i.IsNull("process_name") ? string.Empty : i.Field<string>("process_name"),
                printer_name = i.IsNull("printer_name") ? string.Empty : i.Field<string>("printer_name"),
                printer_model = i.IsNull("printer_model") ? string.Empty : i.Field<string>("printer_model")
            }).ToList();
        }

        public Result Insert(water_mark_exception wme)
        {
            DataAccessLayer dal = SQL.getDAL();

            // The serial is written inline through StrToGuid, while the four descriptive fields go
            // in as parameters, so quotes in process or printer names need no escaping.
            string sSerial = DataAccessLayer.StrToGuid(dal.isMySQL, wme.serial);
            string sql = string.Format(@"INSERT INTO water_mark_exception(serial,exception_type,process_name,printer_name,printer_model) 
VALUES({0},@exception_type,@process_name,@printer_name,@printer_model);", sSerial);

            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sql;
            // A single parameter set for the single INSERT, with one value per named placeholder.
            pps.ParametersWithAll = new List<List<DbParameter>>
                {new List<DbParameter>
                    {dal.CreateParameter("exception_type",wme.exception_type)
                    ,dal.CreateParameter("process_name",wme.process_name)
                    ,dal.CreateParameter("printer_name",wme.printer_name)
                    ,dal.CreateParameter("printer_model",wme.printer_model)
                    }
                };
            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            LstPPS.Add(pps);
            return dal.ExecuteNoneQuery(LstPPS, false, false);
        }

        public Result Update(water_mark_exception wme)
        {
            DataAccessLayer dal = SQL.getDAL();
            string sSerial = DataAccessLayer.StrToGuid(dal.isMySQL, wme.serial);

            // Overwrites all four descriptive fields of the row with this serial, including those
            // that its exception_type does not use.
            string sql = string.Format(@"update water_mark_exception set exception_type=@exception_type,process_name=@process_name,printer_name=@printer_name
,printer_model=@printer_model
        where serial ={0};", sSerial);

            List<DataAccessLayer.ParameterPrepareSql> LstPPS = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sql;
            pps.ParametersWithAll = new List<List<DbParameter>>
                {new List<DbParameter>
                    {dal.CreateParameter("exception_type",wme.exception_type)
                    ,dal.CreateParameter("process_name",wme.process_name)
                    ,dal.CreateParameter("printer_name",wme.printer_name)
                    ,dal.CreateParameter("printer_model",wme.printer_model)
                    }
                };
            LstPPS.Add(pps);
            return dal.ExecuteNoneQuery(LstPPS, false, false);
        }

        #region
        public Result Delete(List<water_mark_exception> LstWme)
        {
            Result rResult = new Result();
            rResult.Error = false;
            rResult.Value = string.Empty;
            // An empty list returns a Result with Error false and an empty Value, without touching
            // the database.
            if (LstWme.Count == 0)
            {
                return rResult;
            }

            DataAccessLayer dal = SQL.getDAL();
            List<string> LstSerial = new List<string>();
            foreach (water_mark_exception wme in LstWme)
            {
                // On MySQL each serial is wrapped in UUID_TO_BIN, which converts UUID text to its
                // 16-byte binary form; elsewhere it is compared as a quoted string. For example,
                // serials a and b on a non-MySQL database give in ('a','b').
                if (dal.isMySQL)
                {
                    LstSerial.Add(string.Format("UUID_TO_BIN('{0}')", EscapeSqlLiteral(wme.serial, dal.isMySQL)));
                }
                else
                {
                    LstSerial.Add(string.Format("'{0}'", EscapeSqlLiteral(wme.serial, dal.isMySQL)));
                }
            }

            string sql = string.Empty;
            sql = string.Format(@"delete from water_mark_exception where serial in ({0});", string.Join(",", LstSerial));
            // All serials go into one statement, so a single call deletes the whole list.
            rResult = dal.ExecuteNoneQuery(sql, true, true);

            return rResult;
        }
        #endregion
    }
}
