/*
 * Manages the gateway table: it lists, inserts, updates and deletes rows keyed by a serial that
 * the entity holds as a string. Most methods splice Escape-processed values into SQL text,
 * wrapping the serial in UUID_TO_BIN on MySQL and in plain quotes elsewhere. The list Insert
 * instead passes values as parameter rows to the data layer. Import is the replace-all path: it
 * deletes every gateway, inserts the new list and removes policy_gateway rows that point at
 * serials no longer present, all in one batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using BelbeTra.DAL;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using BelbeTraLibrary.Commons;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    public class gatewayService:BaseService,IgatewayService
    {
        
        /// <summary>
        /// Both the single Insert and Import use this template. The serial slot is unquoted so
        /// callers can insert the provider-specific literal, while mac and desc become N'...'
        /// Unicode literals.
        /// </summary>
        const string inst_sql = @"insert into gateway(serial,mac,[desc]) values({0},N'{1}',N'{2}');";
     
        public static IgatewayService create()
        {
            return new gatewayService();
        }

        /// <summary>
        /// 转义SQL字串值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string Escape(string value)
        {
            if (value == null) return null;
            // Single quotes are doubled for every provider, and backslashes are also doubled on
            // MySQL, e.g. a\b becomes a\\b there.
            string escaped = value.Replace("'", "''");
            return isMySQL ? escaped.Replace("\\", "\\\\") : escaped;
        }

        public List<Entity.gateway> GetAllList()
        {
            DataAccessLayer dal = SQL.getDAL();
            List<Entity.gateway> lstItem = new List<Entity.gateway>();
            string sql = "select serial,mac,[desc] from gateway";
            // On MySQL the binary serial must be turned back into UUID text, and the desc
            // identifier is quoted with backticks instead of square brackets.
            if (isMySQL)
            {
                sql = "select BIN_TO_UUID(serial) as serial,mac,`desc` from gateway";
            }
            // ToString on a DBNull cell yields an empty string, so a null mac or desc comes back
            // as empty text rather than null.
            return dal.getTable(sql).AsEnumerable().Select(i => new Entity.gateway { serial = i["serial"].ToString(), mac = i["mac"].ToString(), desc = i["desc"].ToString() }).ToList(); ;

        }
        /// <summary>
        /// 刪除gateway资料
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public Result Delete( List<string> serial)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            // When no serials are given, success is returned without touching the database.
            if (serial.Count == 0) return result;
            DataAccessLayer dal = SQL.getDAL();
            string key = string.Empty;
            // The provider is chosen here from ConnectionManager.ProviderNameString rather than
            // isMySQL; for any provider name other than these two, key stays empty.
            switch (ConnectionManager.ProviderNameString)
            {
                case "System.Data.SqlClient":
                    key = string.Format("'{0}'",string.Join("','",serial.Select(s => Escape(s))));
                    break;
                case "MySql.Data.MySqlClient":
                    // For example, [a, b] becomes UUID_TO_BIN('a'),UUID_TO_BIN('b'), and the outer
                    // format supplies the first opening and the last closing parts.
                    key = string.Format("UUID_TO_BIN('{0}')", string.Join("'),UUID_TO_BIN('", serial.Select(s => Escape(s))));
                    break;
                default:
                    break;
            }
            string sql = string.Format("delete from gateway where serial in ({0});",key);

            result = dal.ExecuteNoneQuery(sql);
            return result;

        }
        /// <summary>
        /// Every gateway row is removed unconditionally, while policy_gateway rows are left as they
        /// are.
        /// </summary>
        public Result Delete()
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            string sql = string.Format("delete from gateway;");
            result = dal.ExecuteNoneQuery( sql);
            return result;

        }

        public Result Insert(Entity.Igateway ent)
        {
            DataAccessLayer dal = SQL.getDAL();
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result();
            result.Error = false;
            result.Value = string.Empty;
            // The serial arrives as a string, so it is escaped like the other values before being
            // quoted.
            string serial = string.Format ("'{0}'",Escape(ent.serial));
            if (isMySQL)
            {
               serial = string.Format("UUID_TO_BIN('{0}')", Escape(ent.serial));
            }
            string sql = string.Format(inst_sql, serial, Escape(ent.mac),Escape(ent.desc));
            return dal.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// 新增gateway资料        
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public Result Insert(List<Entity.Igateway> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            List<DataAccessLayer.ParameterPrepareSql> exesqlLst = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql sqlitem = new DataAccessLayer.ParameterPrepareSql();
            List<List<object>> parms = new List<List<object>>();
            // Each item becomes one parameter row in the order serial, mac, desc, which must match
            // the placeholder order in the template below.
            foreach (var item in lst)
            {
                List<object> parm = new List<object>() {  item.serial, item.mac,item.desc};
                parms.Add(parm);
            }
            // The same template text, with its <name, type,> placeholders, is given to getNewCMD
            // and to getParameterInfoFromSQLCmd, so an edit to one copy needs the same edit in the
            // other.
            sqlitem.sql = dal.getNewCMD(@"INSERT INTO gateway
           (serial
           ,mac
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<mac, nvarchar(255),>
           ,<desc, ntext,>)");
            sqlitem.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(@"INSERT INTO gateway
           (serial
           ,mac
           ,[desc])
     VALUES
           (<serial, uniqueidentifier,>
           ,<mac, nvarchar(255),>
           ,<desc, ntext,>)");
            sqlitem.ParametersRows = parms;
            exesqlLst.Add(sqlitem);
            // With an empty list no call is made, and the preset non-error Result is returned.
            if (parms.Count > 0)
            {
                result = dal.ExecuteNoneQuery(exesqlLst,true,true);
            }

            return result;
        }

        public Result Update(Entity.Igateway ent)
        {
            DataAccessLayer dal = SQL.getDAL();
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result();
            result.Error = false;
            result.Value = string.Empty;
            string serial = string.Format ("'{0}'", Escape(ent.serial));
            if (isMySQL)
            {
                serial = string.Format("UUID_TO_BIN('{0}')", Escape(ent.serial));
            }
            // Only mac and desc change; the serial in the WHERE clause follows the same literal
            // rule as Insert.
            string sql = string.Format("update gateway set mac=N'{1}',[desc]=N'{2}' where serial={0};",serial,Escape(ent.mac),Escape(ent.desc));
            return dal.ExecuteNoneQuery(sql);
        }

        /// <summary>
        ///  汇入新物件清单
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public Result Import(List<Entity.Igateway> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;
            // An empty list skips the whole batch, so importing nothing leaves the existing
            // gateway rows in place instead of clearing them.
            if (lst.Count > 0)
            {
                StringBuilder sbSql=new StringBuilder();
                string insline = isMySQL ? "UUID_TO_BIN('{0}')" : "'{0}'";
                // The delete-all comes first so the inserts that follow rebuild the table from the
                // list alone, e.g. importing [g1, g2] over existing [g1, g3] leaves exactly g1 and
                // g2.
                sbSql.Append(@"delete from gateway;");
                foreach (var item in lst)
                {
                    sbSql.AppendFormat(inst_sql, string.Format(insline, Escape(item.serial)),
                        Escape(item.mac), Escape(item.desc));
                }
                // This runs after the inserts so it sees the new serials, and on MySQL it compares
                // gateway_key against the UUID text of serial. In the example above, any
                // policy_gateway row that pointed at g3 is removed.
                sbSql.AppendFormat(@"delete from policy_gateway where gateway_key not in (select {0} from gateway);", isMySQL?"BIN_TO_UUID(serial)":"serial");
                // The delete, the inserts and the cleanup go to the database as one SQL string in
                // a single ExecuteNoneQuery call.
                result = dal.ExecuteNoneQuery(sbSql.ToString());
            }
            return result;
        }
    }
}
