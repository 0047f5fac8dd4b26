/*
 * Reads and writes the cpu_performance table, which keeps a weight per CPU name; rows imported
 * from belbetra carry from_belbetra 1, the others 0 or null. ReloadCpuFromBelbetra adds an
 * imported row with a null weight and status 0 for each new CPU name found on active belbetra
 * records. CpuAutoScore then gives such rows the weight of a non-imported row whose name equals
 * the imported name after GetReplace cleans it. Statements are built as SQL text, with EscapeSql
 * applied to the text values spliced in; only the list Insert passes its rows as parameters. Each
 * database method gets its own data access object from GetDAL.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using BelbeTraLibrary.Commons;

namespace BelbeTra.BLL
{


	public class cpu_performanceService :BaseService,Icpu_performanceService
    {
        /// <summary>
        /// Template for one row: {0} takes the serial already wrapped in quotes, {1} the escaped
        /// name inside N'...', and {2} a number or the word NULL. status and from_belbetra are
        /// always written as 1, which marks the row as imported.
        /// </summary>
        private const string inst_sql = "insert into cpu_performance(serial,cpu_processor,weighted,status,from_belbetra) values({0},N'{1}',{2},1,1);";
        /// <summary>
        /// Returns a fresh instance on every call, typed as the interface.
        /// </summary>
        public static Icpu_performanceService create()
        {
            return new cpu_performanceService();
        }

        /// <summary>
        /// Loads every row with no filter. On MySQL the serial column is read through its text form
        /// and parsed into a Guid; on other databases it is read as a Guid directly.
        /// </summary>
        public List<Icpu_performance> GetAllList()
		{
			DataAccessLayer dal = GetDAL();
			List<Icpu_performance> lst = new List<Icpu_performance>();

			string sql = string.Format(@"select serial,cpu_processor,weighted,status,from_belbetra from cpu_performance");

			// A null weighted becomes -1, and a null status becomes 0. A from_belbetra that is
			// true maps to "s"; false or null maps to "t".
			lst = dal.getTable(sql).AsEnumerable().Select(i => new cpu_performance()
			{
				serial = isMySQL ? new Guid(i["serial"].ToString()) : i.Field<Guid>("serial"),
				cpu_processor = i.Field<string>("cpu_processor"),
				weighted = i.IsNull("weighted") ? new Nullable<Decimal>((Decimal)(-1)) : i.Field<Nullable<Decimal>>("weighted"),
				status = i.IsNull("status") ? (int)0 : i.Field<int>("status"),
				from_belbetra = i.IsNull("from_belbetra") ? "t" : i.Field<bool>("from_belbetra") ? "s" : "t",
			}).ToList<Icpu_performance>();
			return lst;
		}
        /// <summary>
        /// Builds an SQL expression that cleans alias.cpu_processor for matching. The first three
        /// replaces collapse runs of spaces: each space becomes &lt;&gt;, every &gt;&lt; between
        /// neighbours is dropped, and each remaining &lt;&gt; turns back into one space. Then (R),
        /// 'CPU ', (TM) and ' processor' are removed. Example: 'X(R) CPU   Y(TM) processor' first
        /// becomes 'X(R) CPU Y(TM) processor' and then 'X Y'.
        /// </summary>
        private string GetReplace(string alias)
        {
            return $"REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE({alias}.cpu_processor,' ','<>'),'><',''),'<>',' '),'(R)',''),'CPU ',''),'(TM)',''),' processor','')";
        }
        /// <summary>
        /// Prepares text for a quoted SQL literal by doubling single quotes, so it's becomes it''s;
        /// on MySQL backslashes are doubled first as well. Null comes back as null.
        /// </summary>
        private string EscapeSql(string value)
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
        /// <summary>
        /// Copies weights from manually entered rows (from_belbetra 0 or null) onto imported rows
        /// whose cleaned-up name matches, but only those with status 0 or null. MySQL needs the
        /// JOIN placed before SET, so it gets its own statement.
        /// </summary>
        public Result CpuAutoScore() {
			DataAccessLayer dal = GetDAL();
			// SQL Server form: UPDATE ... FROM joins each imported row st to any non-imported row
			// u whose stored name equals the cleaned name of st. The non-imported name is compared
			// as stored, so it must already be in cleaned form to match.
			string sql = "UPDATE st\r\nSET st.weighted = u.weighted\r\nFROM cpu_performance st\r\n    INNER JOIN (\r\n\tselect * from cpu_performance where ISNULL(from_belbetra,0)=0\r\n\t) u\r\n ON u.cpu_processor = " + GetReplace("st") + "\r\nWHERE st.from_belbetra=1 and ISNULL(st.status,0)=0;\r\n";
				// MySQL is recognised by its provider name string; every other provider keeps the
				// SQL Server statement.
				if(dal.ProviderName == "MySql.Data.MySqlClient")
			{
				sql = $@"UPDATE cpu_performance st
INNER JOIN (
	select * from cpu_performance where ISNULL(from_belbetra,0)=0
	) u
ON u.cpu_processor = {GetReplace("st")}
SET st.weighted = u.weighted
WHERE st.from_belbetra=1 and ISNULL(st.status,0)=0;
";
			}		
				
			// The data layer's result is passed through Result.ResultCopy before it is returned.
			return Result.ResultCopy(dal.ExecuteNoneQuery(sql));
		}
		/// <summary>
		/// Adds one imported row per distinct CPU name found on belbetra records that are neither
		/// deleted nor disabled and not yet present among imported rows, so running it again adds
		/// nothing for names already loaded. New rows get a newid() serial, a null weight, status 0
		/// and from_belbetra 1, which is the state CpuAutoScore looks for.
		/// </summary>
		public Result ReloadCpuFromBelbetra() 
		{
			DataAccessLayer dal = GetDAL();
			string sql = $@"INSERT INTO cpu_performance(serial,cpu_processor,weighted,status,from_belbetra)
SELECT newid(),cpu_processor,null,0,1 from
(SELECT DISTINCT cpu_processor FROM belbetra
WHERE ISNULL(isdelete,0)=0 AND ISNULL(recorddisable,N'N')=N'N' AND cpu_processor NOT IN (SELECT cpu_processor FROM cpu_performance WHERE from_belbetra=1)
)t";
			return Result.ResultCopy(dal.ExecuteNoneQuery(sql));
		}
		public BelbeTraSystem.Struct.Result Delete(List<string> serial)
        {
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;

            // An empty list returns a result with Error false and an empty Value without touching
            // the database.
            if (serial.Count == 0)
            {
                return result;
            }
            DataAccessLayer dal = GetDAL();
            string inSerial = string.Empty;
            // Each serial is escaped and quoted, then joined with commas: a and b give 'a','b' for
            // the IN list.
            inSerial = $"'{String.Join("','", serial.Select(s => EscapeSql(s)))}'";
            string sql = $"delete from cpu_performance where serial in ({inSerial});";
            return dal.ExecuteNoneQuery(sql);
        }
        /// <summary>
        /// Removes every row of cpu_performance, imported and non-imported alike.
        /// </summary>
        public BelbeTraSystem.Struct.Result Delete()
        {
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = GetDAL();
            string sql = $"delete from cpu_performance;";
            return dal.ExecuteNoneQuery(sql);
        }
        public BelbeTraSystem.Struct.Result Insert(Icpu_performance o)
        {
            DataAccessLayer dal = GetDAL();
            Result result;
            result.Error = false;
            result.Value = string.Empty;
            var serial = $"'{o.serial}'";
            // A null weight is written as NULL; otherwise the invariant culture keeps a dot as the
            // decimal separator, so 1.5 stays 1.5 whatever the current culture.
            string sql = string.Format(inst_sql, serial, EscapeSql(o.cpu_processor), o.weighted.HasValue ? o.weighted.Value.ToString(CultureInfo.InvariantCulture) : "NULL");
            return dal.ExecuteNoneQuery(sql);
        }
        public BelbeTraSystem.Struct.Result Insert(List<Icpu_performance> lst)
        {
            DataAccessLayer dal = GetDAL();
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;
            List<DataAccessLayer.ParameterPrepareSql> lstcmd = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql cmd = new DataAccessLayer.ParameterPrepareSql();

            var rows = new List<List<object>>();
            // Each row holds its values in the order of the template's placeholders: serial,
            // cpu_processor, weighted.
            foreach (var o in lst)
            {
                List<object> row = new List<object>();
                row.Add(o.serial);
                row.Add(o.cpu_processor);
                row.Add(o.weighted);
                rows.Add(row);
            }
            // The same template text goes to getNewCMD and to getParameterInfoFromSQLCmd, so the
            // command and its parameter list stay in step; each <name, type,> marker names a
            // column and its SQL type.
            cmd.sql = dal.getNewCMD(@"INSERT INTO cpu_performance
           (serial
           ,cpu_processor
           ,weighted
           ,status
           ,from_belbetra)
     VALUES
           (<serial, uniqueidentifier,>
           ,<cpu_processor, nvarchar(255),>
           ,<weighted, decimal(5,3),>
           ,1
           ,1)");
            cmd.ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(@"INSERT INTO cpu_performance
           (serial
           ,cpu_processor
           ,weighted
           ,status
           ,from_belbetra)
     VALUES
           (<serial, uniqueidentifier,>
           ,<cpu_processor, nvarchar(255),>
           ,<weighted, decimal(5,3),>
           ,1
           ,1)");
            cmd.ParametersRows = rows;
            lstcmd.Add(cmd);
            // With an empty list nothing is executed, and the result keeps Error false with an
            // empty Value.
            if (rows.Count > 0)
            {
                result = dal.ExecuteNoneQuery(lstcmd, true, true);
            }
            return result;
        }
		/// <summary>
		/// Overwrites the name, weight and status of the row with the given serial; from_belbetra
		/// is left unchanged. The weight follows the same NULL and invariant-culture rule as the
		/// single-row Insert.
		/// </summary>
		public BelbeTraSystem.Struct.Result Update(Icpu_performance o)
		{
			DataAccessLayer dal = GetDAL();
			Result result;
			result.Error = false;
			result.Value = string.Empty;
			
			string serial = $"'{o.serial.ToString()}'" ;
			string sql = $"update cpu_performance set cpu_processor=N'{EscapeSql(o.cpu_processor)}',weighted={(o.weighted.HasValue?o.weighted.Value.ToString(CultureInfo.InvariantCulture):"NULL")},status={o.status} where serial={serial};";
			return dal.ExecuteNoneQuery(sql);
		}
	}
}
