/*
 * Reads and writes rows of the ssid table, each holding a GUID serial and three text columns.
 * Insert and Update send a placeholder template plus one value row per record through
 * DataAccessLayer. Delete and Import instead build literal SQL text, doubling quotes with
 * SqlLiteral.Escape. Every method gets its own DataAccessLayer from SQL.getDAL. The list-taking
 * methods return a Result with Error false and an empty Value, without touching the database, when
 * the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System.Linq.Expressions;
using BelbeTraLibrary.Commons;
using log4net;
using System.ComponentModel.Design;
using BelbeTra.Common;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    public class ssidService : BaseService, IssidService
    {
        /// <summary>
        /// Row template used by Import, with placeholders for serial, ssid, mac and desc and the
        /// last three as N-prefixed Unicode literals. It adds only the surrounding quotes, so
        /// callers escape the text values first.
        /// </summary>
        public const string inst_sql = "insert into ssid(serial,ssid,mac,[desc]) values('{0}',N'{1}',N'{2}',N'{3}');";
        /// <summary>
        /// Factory that returns a new instance typed as the service interface.
        /// </summary>
        public static IssidService create()
        {
            return new ssidService();
        }


        /// <summary>
        /// Loads every ssid row without a filter. The serial column must parse as a GUID or
        /// Guid.Parse throws FormatException, and a null text column becomes an empty string
        /// through DBNull.ToString.
        /// </summary>
        public List<ssid> GetAllList()
        {
            DataAccessLayer dal = SQL.getDAL();
            var lst = new List<ssid>();
            string sql = "select serial,ssid,mac,[desc] from ssid";
            var dt = dal.getTable(sql);
            return dt.AsEnumerable().Select(i =>
           new ssid
           {
               Serial = Guid.Parse(i["serial"].ToString()), 
               SSID = i["ssid"].ToString(),
               MAC = i["mac"].ToString(),
               desc = i["desc"].ToString()
           }
           ).ToList();
        }
        /// <summary>
        /// Copies the four fields into a new ssid and passes a one-element list to the list
        /// overload, so a single insert takes the same parameterized path and returns that call's
        /// Result.
        /// </summary>
        public Result Insert(Issid md)
        {
            DataAccessLayer dal = SQL.getDAL();
            BelbeTraLibrary.Commons.Result ret = new BelbeTraLibrary.Commons.Result();
            ret.Error = false;
            ret.Value = string.Empty;
            
            List<Issid> lstModel = new List<Issid>();
            lstModel.Add(new ssid
            {
                Serial = md.Serial,
                SSID = md.SSID,
                MAC = md.MAC,
                desc = md.desc
            });

            return Insert(lstModel);
        }

        public Result Insert(List<Issid> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result rst = new Result();
            rst.Error = false;
            rst.Value = string.Empty;

            List<DataAccessLayer.ParameterPrepareSql> lstParameterPrepareSql = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql insertSql = new DataAccessLayer.ParameterPrepareSql();
            // One inner list per record, with values ordered serial, ssid, mac, desc to match the
            // placeholder order in the template.
            List<List<object>> l = new List<List<object>>();

            foreach (Issid md in lst)
            {
                List<object> l1 = new List<object> { md.Serial,md.SSID,md.MAC,md.desc};
                l.Add(l1);
            }
            // This call and the next receive identical template text, so a change to the column
            // list or types has to be made in both.
            insertSql.sql = dal.getNewCMD(@"INSERT INTO ssid
           (serial
           ,ssid
           ,mac
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<ssid, nvarchar(255),>
           ,<mac, nvarchar(255),>
           ,<desc, nvarchar(255),>)");
            insertSql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(@"INSERT INTO ssid
           (serial
           ,ssid
           ,mac
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<ssid, nvarchar(255),>
           ,<mac, nvarchar(255),>
           ,<desc, nvarchar(255),>)");
            insertSql.ParametersRows = l;

            lstParameterPrepareSql.Add(insertSql);

            // An empty input list skips the database call and returns the default Result with
            // Error false.
            if (l.Count > 0)
            {
                rst = dal.ExecuteNoneQuery(lstParameterPrepareSql, true, true);
            }
            return rst;
        }

        /// <summary>
        /// Updates ssid, mac and desc of the row keyed by md.Serial, through the same parameterized
        /// path as Insert.
        /// </summary>
        public Result Update(Issid md)
        {

            DataAccessLayer dal = SQL.getDAL();
            Result ret = new Result();
            ret.Error = false;
            ret.Value = string.Empty;
           
            List<DataAccessLayer.ParameterPrepareSql> lstParameterPrepareSql = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql updateSql = new DataAccessLayer.ParameterPrepareSql();
            List<List<object>> l = new List<List<object>>();

            // The SET columns come first and serial last, matching the placeholder order in the
            // template; reordering either side assigns values to the wrong columns.
            List<object> l1 = new List<object> { md.SSID, md.MAC, md.desc, md.Serial };
            l.Add(l1);
            updateSql.sql = dal.getNewCMD(@"UPDATE ssid
   SET ssid = <ssid, nvarchar(255),>
      ,mac = <mac, nvarchar(255),>
      ,[desc] = <desc, nvarchar(255),>
 WHERE serial=<serial, uniqueidentifier,>");
            updateSql.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(@"UPDATE ssid
   SET ssid = <ssid, nvarchar(255),>
      ,mac = <mac, nvarchar(255),>
      ,[desc] = <desc, nvarchar(255),>
 WHERE serial=<serial, uniqueidentifier,>");
            updateSql.ParametersRows = l;

            lstParameterPrepareSql.Add(updateSql);

            if (l.Count > 0)
            {
                ret = dal.ExecuteNoneQuery(lstParameterPrepareSql, true, true);
            }
            
            return ret;
        }

        /// <summary>
        /// Deletes every row whose serial is in the list. An empty list returns success before any
        /// data-access layer is created, and a null list throws at serial.Count.
        /// </summary>
        public Result Delete(List<string> serial)
        {
            Result rst = new Result();
            rst.Error = false;
            rst.Value = string.Empty;

            if (serial.Count == 0)
            { 
                return rst; 
            }

            DataAccessLayer dal = SQL.getDAL();
            // Each key is escaped and the keys are joined inside one quoted IN list, so keys a and
            // b give in ('a','b').
            string sql = string.Format(@"delete from ssid where serial in ('{0}');", string.Join("','", serial.Select(s => SqlLiteral.Escape(s))));
            return dal.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Replaces the whole table with lst in one batch sent by a single call: delete every ssid
        /// row, insert each model, then drop policy_ssid rows whose ssid_key no longer matches a
        /// serial.
        /// </summary>
        public Result Import(List<Issid> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result rst = new Result();
            rst.Error = false;
            rst.Value = string.Empty;
            // An empty list leaves both tables untouched and returns success, so Import never
            // clears the table on its own.
            if (lst.Count > 0)
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("delete from ssid;");
                foreach (Issid md in lst)
                {
                    sbSql.AppendFormat(inst_sql, md.Serial.ToString(), SqlLiteral.Escape(md.SSID), SqlLiteral.Escape(md.MAC), SqlLiteral.Escape(md.desc));
                }
                // Runs after the inserts so that policy links to serials present in the new list
                // survive; placed before them, it would remove every link.
                sbSql.Append(@"delete from policy_ssid where ssid_key not in (select serial from ssid);");
                rst = dal.ExecuteNoneQuery(sbSql.ToString());
            }
            return rst;
        }
    }
}
