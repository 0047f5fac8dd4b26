/*
 * Maintains the vpn table of adapter names and descriptions. A bulk import also prunes policy_vpn
 * rows that point at vpns which no longer exist. Most statements are built as SQL text: GUID
 * serials go through the data access layer's conversion helpers, and adapter and description
 * become Unicode literals after EscapeSql doubles their single quotes. Only the list Insert sends
 * its values as typed parameters. Each method gets its own DataAccessLayer and returns the Result
 * of the execution, or a default non-error Result when there is nothing to run.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    public class vpnService : BaseService
    {
        #region static

        public static vpnService create()
        {
            return new vpnService();
        }

        #endregion static

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, e.g. O'Neil
        /// becomes O''Neil. A null stays null, which string.Format renders as an empty literal N''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public List<vpn> GetAllList()
        {
            DataAccessLayer da = SQL.getDAL();
            List<vpn> lst = new List<vpn>();

            string serial = DataAccessLayer.GuidToStr(da.isMySQL, "serial", "serial");
            // desc is bracketed because it is an SQL keyword.
            string sql = string.Format(("select {0},adapter, [desc] from vpn"), serial);

            return da.getTable(sql).AsEnumerable().Select(i => new vpn()
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                adapter = i.IsNull("adapter") ? string.Empty : i.Field<string>("adapter"),
                desc = i.IsNull("desc") ? string.Empty : i.Field<string>("desc"),
            }).ToList();
        }

        /// <summary>
        /// Deletes the vpn rows whose serials are listed; an empty list returns a success Result
        /// without touching the database.
        /// </summary>
        public Result Delete(List<string> serial)
        {
            Result result = new Result() { Error = false, Value = string.Empty };

            if (serial.Count == 0)
            {
                return result;
            }

            DataAccessLayer da = SQL.getDAL();

            string ids = string.Empty;
            var lst = new List<string>();

            lst = serial.Select(i => DataAccessLayer.StrToGuid(da.isMySQL, i)).ToList();
            // A trailing null entry is added to the IN list, e.g. two serials give in (X,Y,null).
            // Under SQL comparison rules null matches no row, so only the listed serials are
            // deleted.
            lst.Add("null");

            string sql = string.Format(("delete from vpn where serial in ({0});"), string.Join(",", lst));
            return da.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Removes every vpn row, with no filter.
        /// </summary>
        public Result Delete()
        {
            Result result = new Result() { Error = false, Value = string.Empty };
            DataAccessLayer da = SQL.getDAL();

            string sql = string.Format(("delete from vpn;"));
            return da.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Inserts one vpn with its caller-supplied serial, quoted as a plain string literal, or
        /// wrapped in UUID_TO_BIN on MySQL.
        /// </summary>
        public Result Insert(vpn DB)
        {
            DataAccessLayer da = SQL.getDAL();
            Result result = new Result() { Error = false, Value = string.Empty };
            string serial = string.Format("'{0}'", EscapeSql(DB.serial));

            if (isMySQL)
            {
                serial = string.Format("UUID_TO_BIN('{0}')", EscapeSql(DB.serial));
            }

            string sql = string.Format(
@"insert into vpn(serial,adapter,[desc]) values({0},N'{1}',N'{2}');",
serial, EscapeSql(DB.adapter), EscapeSql(DB.desc));

            return da.ExecuteNoneQuery(sql);
        }
        /// <summary>
        /// Insert template shared by Import: {0} receives a ready-made serial expression, and {1}
        /// and {2} receive already-escaped adapter and description text.
        /// </summary>
        private const string inst_sql =
"insert into vpn(serial,adapter,[desc]) values({0},N'{1}',N'{2}');";

        /// <summary>
        /// Bulk insert that passes each vpn as one row of parameter values instead of building
        /// literals.
        /// </summary>
        public Result Insert(List<vpn> lst)
        {
            DataAccessLayer da = SQL.getDAL();
            Result result = new Result() { Error = false, Value = string.Empty };
            List<DataAccessLayer.ParameterPrepareSql> sqlParams = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql sqlParam = new DataAccessLayer.ParameterPrepareSql();
            List<List<object>> ParametersRows = new List<List<object>>();
            foreach (var obj in lst)
            {
                // The value order serial, adapter, desc must match the column order of the
                // template below.
                List<object> param = new List<object>()
                {
                    obj.serial, obj.adapter,obj.desc
                };
                ParametersRows.Add(param);
            }
            // The same template goes to getNewCMD for the command text and to
            // getParameterInfoFromSQLCmd for parameter types and sizes. The <name, type,>
            // placeholders carry both, so the two strings must stay identical.
            sqlParam.sql = da.getNewCMD(@"INSERT INTO vpn
           (serial
           ,adapter
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<adapter, nvarchar(255),>
           ,<desc, nvarchar(max),>)");
            sqlParam.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(@"INSERT INTO vpn
           (serial
           ,adapter
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<adapter, nvarchar(255),>
           ,<desc, nvarchar(max),>)");
            sqlParam.ParametersRows = ParametersRows;
            sqlParams.Add(sqlParam);

            // An empty list skips execution and returns the default success Result.
            if (ParametersRows.Count > 0)
            {
                result = da.ExecuteNoneQuery(sqlParams, true, true);
            }

            return result;
        }

        /// <summary>
        /// Rewrites adapter and desc for the row with the given serial; the serial itself is not
        /// changed.
        /// </summary>
        public Result Update(vpn DB)
        {
            DataAccessLayer da = SQL.getDAL();
            Result result = new Result() { Error = false, Value = string.Empty };
            string serial = DataAccessLayer.StrToGuid(da.isMySQL, DB.serial);
            string sql = string.Format(
@"update vpn set adapter=N'{1}',[desc]=N'{2}' where serial={0};",
serial, EscapeSql(DB.adapter), EscapeSql(DB.desc));
            return da.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Replaces the whole vpn table with lst in one batch. It deletes everything, inserts each
        /// item, then deletes policy_vpn rows whose vpn_key no longer has a vpn. An empty list runs
        /// nothing and keeps the existing rows.
        /// </summary>
        public Result Import(List<vpn> lst)
        {
            DataAccessLayer da = SQL.getDAL();
            Result result = new Result() { Error = false, Value = string.Empty };

            if (lst.Count > 0)
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("delete from vpn;");
                foreach (var obj in lst)
                {
                    var serial = DataAccessLayer.StrToGuid(isMySQL, obj.serial);
                    sql.AppendFormat(inst_sql, serial, EscapeSql(obj.adapter), EscapeSql(obj.desc));
                }
                // Runs after the inserts so it sees the new serials; policy links to vpns kept in
                // lst survive.
                sql.AppendFormat("delete from policy_vpn where vpn_key not in (select serial from vpn);");
                result = da.ExecuteNoneQuery(sql.ToString());
            }

            return result;
        }
    }
}
