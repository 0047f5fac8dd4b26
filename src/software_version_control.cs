/*
 * Keeps the software_version_control table. Type '0' rows hold an operating system name in item
 * and its expected service pack in version, and type '1' rows hold antivirus software names.
 * ReloadOSFromBelbetra and ReloadAntivirusFromSoftware add rows for names not yet listed, with a
 * null version. ServicePackAutoSet then fills null OS versions from belbetra records, while Update
 * and SetServicePack set versions by serial. GetDiscAllSP and GetDiscAllAntivirus list the
 * distinct name and version pairs found in the source tables. Each database method obtains its
 * data access object from SQL.getDAL().
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Data.Common;
using BelbeTraLibrary.Commons;

namespace BelbeTra.BLL
{


	public class software_version_control :BaseService,Isoftware_version_control
    {
        /// <summary>
        /// Template for a single-row insert; status and from_belbetra are fixed at 1.
        /// </summary>
        private const string inst_sql = "insert into cpu_performance(serial,cpu_processor,weighted,status,from_belbetra) values({0},N'{1}',{2},1,1);";
        /// <summary>
        /// Returns a new instance on each call, typed as the interface.
        /// </summary>
        public static Isoftware_version_control create()
        {
            return new software_version_control();
        }

        /// <summary>
        /// Lists the rows of one type, '0' or '1' as the reload methods use them. The type text is
        /// escaped before it is spliced in, and the serial select expression comes from
        /// SerialByDBType.
        /// </summary>
        public List<BelbeTra.Entity.Isoftware_version_control> GetAllList(string type)
		{
			DataAccessLayer dal = SQL.getDAL();
			List<BelbeTra.Entity.Isoftware_version_control> lst = new List<BelbeTra.Entity.Isoftware_version_control>();

			string sql = string.Format(@"select {1} ,type,item,version from software_version_control where type='{0}'",
				EscapeSql(type)
				, SerialByDBType("serial")
				);

			// On MySQL the serial arrives as text and is parsed into a Guid. A null type reads as
			// '0' and a null item as an empty string.
			lst = dal.getTable(sql).AsEnumerable().Select(i => new BelbeTra.Entity.software_version_control()
			{
				serial = isMySQL ? new Guid(i.Field<string>("serial")) : i.Field<Guid>("serial"),
				type = i.IsNull("type") ? "0" : i.Field<string>("type"),
				item = (i.IsNull("item") ? string.Empty : i.Field<string>("item")),
				version = (i.Field<string>("version")),
			}).ToList<BelbeTra.Entity.Isoftware_version_control>();
			return lst;
		}
        private string GetReplace(string alias)
        {
            return $"REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(REPLACE({alias}.cpu_processor,' ','<>'),'><',''),'<>',' '),'(R)',''),'CPU ',''),'(TM)',''),' processor','')";
        }
        /// <summary>
        /// Doubles single quotes, and on MySQL backslashes too, for use inside a quoted literal;
        /// null stays null.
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
        /// Fills only OS rows whose version is still null with the highest service pack found on
        /// active records of that OS. The row limit is spelled TOP on SQL Server and LIMIT on MySQL, so one of
        /// the two markers is always empty.
        /// </summary>
        public Result ServicePackAutoSet() {
			DataAccessLayer dal = SQL.getDAL();
			string isSQLMarks = " top 1";
			string isMySQLMarks = " limit 1";
			// For each row, the subquery picks the greatest os_servicepack in text order among
			// active belbetra records whose os equals item, so SP3 beats SP2. If no record
			// matches, the subquery yields NULL and version stays null.
			string sql = $@"UPDATE software_version_control
SET version = (SELECT DISTINCT {(isMySQL? string.Empty : isSQLMarks )} os_servicepack FROM belbetra WHERE ISNULL(isdelete,0)=0 AND ISNULL(recorddisable,N'N')=N'N' AND os = software_version_control.item
ORDER BY os_servicepack desc {(isMySQL? isMySQLMarks: string.Empty) })
WHERE version IS NULL AND type='0'
";				
			return Result.ResultCopy(dal.ExecuteNoneQuery(sql));
		}
		/// <summary>
		/// Adds a type '0' row with a null version for each distinct os on active belbetra records
		/// that is not yet a type '0' item, so a second run adds nothing for names already present.
		/// The serial expression comes from SerialByDBType for the current database.
		/// </summary>
		public Result ReloadOSFromBelbetra() 
		{
			DataAccessLayer dal = SQL.getDAL();
			string sql = $@"INSERT INTO software_version_control(serial,type,item,version)
SELECT {DataAccessLayer.SerialByDBType(dal.isMySQL)},'0',os,null from
(SELECT DISTINCT os FROM belbetra
WHERE ISNULL(isdelete,0)=0 AND ISNULL(recorddisable,N'N')=N'N' AND os NOT IN (SELECT item FROM software_version_control WHERE type='0')
)t";
			return Result.ResultCopy(dal.ExecuteNoneQuery(sql));
		}
		/// <summary>
		/// Same pattern for antivirus: each distinct software name flagged is_antivirus 'Y' that is
		/// not yet a type '1' item gets a row with a null version.
		/// </summary>
		public Result ReloadAntivirusFromSoftware() 
		{
			DataAccessLayer dal = SQL.getDAL();
			string sql = $@"INSERT INTO software_version_control(serial,type,item,version)
SELECT {DataAccessLayer.SerialByDBType(dal.isMySQL)},'1',software,null from
(SELECT DISTINCT software FROM software
WHERE ISNULL(is_antivirus,N'N')=N'Y' AND software NOT IN (SELECT item FROM software_version_control WHERE type='1')
)t"
;
			return Result.ResultCopy(dal.ExecuteNoneQuery(sql));
		}
		public BelbeTraSystem.Struct.Result Delete(List<string> serial)
        {
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;

            // An empty list returns Error false and an empty Value without running any query.
            if (serial.Count == 0)
            {
                return result;
            }
            DataAccessLayer dal = SQL.getDAL();
            string inSerial = string.Empty;
            // Each serial is escaped and wrapped in quotes, then joined by commas into the IN
            // list.
            inSerial = $"'{String.Join("','", serial.Select(s => EscapeSql(s)))}'";
            string sql = $"delete from software_version_control where serial in ({inSerial});";
            return dal.ExecuteNoneQuery(sql);
        }
        public BelbeTraSystem.Struct.Result Delete()
        {
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            string sql = $"delete from cpu_performance;";
            return dal.ExecuteNoneQuery(sql);
        }
        public BelbeTraSystem.Struct.Result Insert(Icpu_performance o)
        {
            DataAccessLayer dal = SQL.getDAL();
            Result result;
            result.Error = false;
            result.Value = string.Empty;
            var serial = $"'{o.serial}'";
            string sql = string.Format(inst_sql, serial, EscapeSql(o.cpu_processor), o.weighted);
            return dal.ExecuteNoneQuery(sql);
        }
        public BelbeTraSystem.Struct.Result Insert(List<Icpu_performance> lst)
        {
            DataAccessLayer dal = SQL.getDAL();
            BelbeTraSystem.Struct.Result result;
            result.Error = false;
            result.Value = string.Empty;
            List<DataAccessLayer.ParameterPrepareSql> lstcmd = new List<DataAccessLayer.ParameterPrepareSql>();
            DataAccessLayer.ParameterPrepareSql cmd = new DataAccessLayer.ParameterPrepareSql();

            var rows = new List<List<object>>();
            foreach (var o in lst)
            {
                List<object> row = new List<object>();
                row.Add(o.serial);
                row.Add(o.cpu_processor);
                row.Add(o.weighted);
                rows.Add(row);
            }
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
            if (rows.Count > 0)
            {
                result = dal.ExecuteNoneQuery(lstcmd, true, true);
            }
            return result;
        }
		/// <summary>
		/// Sets only version: SQL null when o.version is null, otherwise the escaped text. The row
		/// is found by a serial literal from SerialValByDBType.
		/// </summary>
		public BelbeTraSystem.Struct.Result Update(BelbeTra.Entity.Isoftware_version_control o)
		{
			DataAccessLayer dal = SQL.getDAL();
			Result result;
			result.Error = false;
			result.Value = string.Empty;
			
			string sql = $"update software_version_control set version={(o.version == null? "null" : $"N'{EscapeSql(o.version)}'" )} where serial={SerialValByDBType(o.serial)};";
			return dal.ExecuteNoneQuery(sql);
		}
		/// <summary>
		/// Serializable pair of an os name and a service pack, one per distinct combination
		/// returned by GetDiscAllSP.
		/// </summary>
		[Serializable]
		public class osinfo
		{
			public string os { get; set; }
			public string os_servicepack { get; set; }

		}
		/// <summary>
		/// Lists each distinct os and service pack pair on belbetra records that are not deleted,
		/// ordered by os. The disabled-record filter is commented out in the SQL, so unlike
		/// ServicePackAutoSet this list also covers disabled records. Null values read as empty
		/// strings.
		/// </summary>
		public List<osinfo> GetDiscAllSP()
		{
			DataAccessLayer dal = SQL.getDAL();
			List<osinfo> lst = new List<osinfo>();

            string sql = $"select distinct os,os_servicepack\r\n  FROM belbetra\r\n  where os in\r\n  (\r\nSELECT distinct os\r\n  FROM belbetra\r\n  )\r\n   and ISNULL(isdelete,0)=0 \r\n-- and ISNULL(recorddisable,N'N')=N'N'\r\n  order by os;";

			lst = dal.getTable(sql).AsEnumerable().Select(i => new osinfo()
			{
				os_servicepack = i.IsNull("os_servicepack") ? string.Empty : i.Field<string>("os_servicepack"),
				os = i.IsNull("os") ? string.Empty : i.Field<string>("os"),
			}).ToList();

			return lst;
		}

		/// <summary>
		/// Serializable pair of an antivirus software name and a version, as returned by
		/// GetDiscAllAntivirus.
		/// </summary>
		[Serializable]
		public class Antivirusinfo
		{
			public string software { get; set; }
			public string version { get; set; }

		}
		/// <summary>
		/// Lists each distinct software and version pair on software rows flagged is_antivirus 'Y',
		/// ordered by name, with null values read as empty strings.
		/// </summary>
		public List<Antivirusinfo> GetDiscAllAntivirus()
		{
			DataAccessLayer dal = SQL.getDAL();
			List<Antivirusinfo> lst = new List<Antivirusinfo>();

			string sql = $"select distinct software,version \r\nfrom software \r\nwhere ISNULL(is_antivirus,N'N')=N'Y'\r\nand software\r\nin\r\n(\r\nselect distinct software \r\nfrom software \r\nwhere ISNULL(is_antivirus,N'N')=N'Y'\r\n)\r\n order by software;";

			lst = dal.getTable(sql).AsEnumerable().Select(i => new Antivirusinfo()
			{
				software = i.IsNull("software") ? string.Empty : i.Field<string>("software"),
				version = i.IsNull("version") ? string.Empty : i.Field<string>("version"),
			}).ToList();

			return lst;
		}

		/// <summary>
		/// Writes the same escaped version text sp onto every row whose serial is in lstSerial;
		/// SerialValByDBType builds the IN list.
		/// </summary>
		public BelbeTraSystem.Struct.Result SetServicePack(List<string> lstSerial, string sp)
		{
			DataAccessLayer dal = SQL.getDAL();
			Result result;
			result.Error = false;
			result.Value = string.Empty;

			string sql = $"update software_version_control set version=N'{EscapeSql(sp)}' where serial in ({SerialValByDBType(lstSerial)});";
			return dal.ExecuteNoneQuery(sql);
		}
	}
}
