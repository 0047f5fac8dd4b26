/*
 * Maps one row of the enviorment table (serial, computer_guid, enviorment_name, enviorment_value)
 * to four fields, builds SQL text from them by concatenation and runs it through the DBAdapter
 * given to the constructor. The fields double as row values and as filter flags: null means unset
 * and is left out of SET and WHERE lists, while any other value, even an empty string, is
 * included. Insert, Update, Delete and Search finish their SQL text before calling ClearFields, so
 * a call consumes the values set before it. Query results land in one DataTable reused across
 * calls, and a single-row result is copied back into the fields by BindRow.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using System.Data.Common;
using BelbeTraSystem.Utility;
namespace BelbeTra.BLL.DAO 
{
/// <summary>
/// Class Enviorment.
/// </summary>
public class Enviorment : IData 
{
	/// <summary>
	/// Every value stored through a property setter or loaded by BindRow(int) passes through this
	/// helper's ReplaceInputedString.
	/// </summary>
	Utility utt = new Utility();
/// <summary SourceType = "1">
/// SQLCommand for Enviorment.
/// </summary>
public string sql = String.Empty;

/// <summary SourceType = "1">
/// OrderBy for Enviorment.
/// </summary>
public string OrderBy = String.Empty;

/// <summary SourceType = "1">
/// Condition for Enviorment.
/// </summary>
public string Condition = String.Empty;

		
		private BelbeTraSystem.Data.DBAdapter DB;
		
		/// <summary>
		/// Matches the four columns NewTable creates.
		/// </summary>
		private const int COL_COUNT = 4;
		public int Count = COL_COUNT;
		/// <summary>
		/// Created once in the constructor and passed to DB.GetDataTable by every query, so Search,
		/// ResultCount, data and BindRow all work on this same instance.
		/// </summary>
		private System.Data.DataTable sdt;
		/// <summary>
		/// Replaced by Insert, GetInsertSQL and ResultCount; the Update and Delete methods leave it
		/// as it was.
		/// </summary>
		public Result _result;

		// declare variable
		private string _serial;
		private string _computer_guid;
		private string _enviorment_name;
		private string _enviorment_value;

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="db">db</param>
		/// <returns>void</returns>
       public Enviorment(BelbeTraSystem.Data.DBAdapter db)
       {
			Count = COL_COUNT;
			DB = db;
			// The table starts with the four string columns, so recordCount and data work before
			// any query has run.
			sdt = NewTable();
       }

		// serial attribute
		public virtual string serial
		{
			get
			{
				// Unset (null) reads back as an empty string, so callers cannot tell unset from
				// empty through the property.
				if (_serial != null) 
				{
					return _serial;
				}
				else
				{
					return "";
				}
			}
			set
			{
				// Null assignments are ignored, so only ClearFields, which the executing methods
				// call, returns the field to the unset state.
				if (value != null)
				{
					_serial =
						utt.ReplaceInputedString(value);
				}
			}
		}

		// computer_guid attribute
		public virtual string computer_guid
		{
			get
			{
				if (_computer_guid != null) 
				{
					return _computer_guid;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if (value != null)
				{
					_computer_guid =
						utt.ReplaceInputedString(value);
				}
			}
		}

		// enviorment_name attribute
		public virtual string enviorment_name
		{
			get
			{
				if (_enviorment_name != null) 
				{
					return _enviorment_name;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if (value != null)
				{
					_enviorment_name =
						utt.ReplaceInputedString(value);
				}
			}
		}

		// enviorment_value attribute
		public virtual string enviorment_value
		{
			get
			{
				if (_enviorment_value != null) 
				{
					return _enviorment_value;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if (value != null)
				{
					_enviorment_value =
						utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual int recordCount
		{
			get
			{
				// sdt is null only after the data setter was given null; zero is then reported.
				if (sdt != null)
				{
					return sdt.Rows.Count;
				}
				else
				{
					return 0;
				}
			}
		}
		public virtual System.Data.DataTable data
		{
			get
			{
				if (sdt != null)
				{
					return sdt;
				}
				else
				{
					// The fresh empty table is returned without being stored in sdt.
					return NewTable();
				}
			}
			set 
			{
				// The assigned table becomes the one queries fill and BindRow reads, so it needs
				// the four column names BindRow indexes.
				this.sdt = value;
			}
		}

		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
		{
			get
			{
				return DB;
			}
		}

		public virtual Result result
		{
			get
			{
				return _result;
			}
		}
	
	
		/// <summary>
		/// 插入
		/// </summary>
		/// <param >无</param>
		/// <returns>int32</returns>
		public virtual int Insert()
		{
			// A null or empty key is replaced by a new GUID string, also put in _result.Key so the
			// caller can read the generated serial through result after the fields are cleared.
			if ((_serial == null) || (_serial == ""))
			{
				_serial = Guid.NewGuid().ToString(); ;
			}
			_result = new Result();
			_result.Key = _serial;


		// Unset fields concatenate as empty strings, so every column gets a value; with only
		// serial set the other three become N''.
		sql = "insert into enviorment (serial,computer_guid,enviorment_name,enviorment_value)" +
			" values (" +
			"N'" + _serial + "'," +
			"N'" + _computer_guid + "'," +
			"N'" + _enviorment_name + "'," +
			"N'" + _enviorment_value + "');";


			try
			{
				// The statement is already built, so clearing here empties the fields whether
				// execution succeeds or throws.
				this.ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(Exception e)
			{
				// Failures are logged only in debug mode and not for an ACCESS database; in either
				// case -1 is returned.
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Insert Enviorment failed ").LogTextError(e);
				}
				_result.Execute = -1;
				return _result.Execute;
			}
		}
		/// <summary>
		/// Builds the same statement as Insert and may assign a GUID key, but leaves the fields set
		/// and executes nothing.
		/// </summary>
		public virtual string GetInsertSQL()
		{


			if (_serial == null || _serial == "")
			{
				_serial = Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _serial;


		sql = "insert into enviorment (serial,computer_guid,enviorment_name,enviorment_value)" +
			" values (" +
			"N'" + _serial + "'," +
			"N'" + _computer_guid + "'," +
			"N'" + _enviorment_name + "'," +
			"N'" + _enviorment_value + "');";


			return sql;
		}
	
		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>int32</returns>
		public virtual int Update()
		{
			// Counts the fields that are not null; only those enter the SET list, each followed by
			// a comma.
			int isUpdate = 0;


			sql = "Update enviorment set ";
			// serial goes into the SET list as well as the WHERE clause, so the matched row is
			// assigned the same key it was found by.
			if (_serial != null)
			{	
				sql = sql + "serial=";
				sql = sql +  "N'" + _serial + "',";
				isUpdate++;
			}
			if (_computer_guid != null)
			{	
				sql = sql + "computer_guid=";
				sql = sql +  "N'" + _computer_guid + "',";
				isUpdate++;
			}
			if (_enviorment_name != null)
			{	
				sql = sql + "enviorment_name=";
				sql = sql +  "N'" + _enviorment_name + "',";
				isUpdate++;
			}
			if (_enviorment_value != null)
			{	
				sql = sql + "enviorment_value=";
				sql = sql +  "N'" + _enviorment_value + "',";
				isUpdate++;
			}


			if (isUpdate >= 1)
			{
				// Drops the trailing comma left by the last SET item, e.g. "set serial=N'a',"
				// becomes "set serial=N'a'".
				sql = sql.Substring(0, sql.Length - 1);
			}
				

			try
			{
				if (isUpdate >= 1)
				{

					// The row is chosen by _serial; if serial was never set it concatenates as
					// empty, giving where serial = ''.
					sql = sql + "  where serial = '" + _serial + "' ;";
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
					
				}
				else
				{
					// With no field set nothing is sent to the database and -1 is returned.
					if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
					{
						new ExecuteSQLCommandException(" Update Enviorment failed ").LogTextError();
					}
					return -1;
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Update Enviorment failed ").LogTextError(e);
				}
				return -1;
			}
		}
		/// <summary>
		/// Same SET construction as Update without clearing or executing; when no field is set only
		/// the "Update enviorment set " prefix is returned.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int isUpdate = 0;


			sql = "Update enviorment set ";
			if (_serial != null)
			{	
				sql = sql + "serial=";
				sql = sql +  "N'" + _serial + "',";
				isUpdate++;
			}
			if (_computer_guid != null)
			{	
				sql = sql + "computer_guid=";
				sql = sql +  "N'" + _computer_guid + "',";
				isUpdate++;
			}
			if (_enviorment_name != null)
			{	
				sql = sql + "enviorment_name=";
				sql = sql +  "N'" + _enviorment_name + "',";
				isUpdate++;
			}
			if (_enviorment_value != null)
			{	
				sql = sql + "enviorment_value=";
				sql = sql +  "N'" + _enviorment_value + "',";
				isUpdate++;
			}


			if (isUpdate >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				sql = sql + "  where serial = '" + _serial + "'   ;";
			}
				

			return sql;
		}
	

		/// <summary>
		/// 删除
		/// </summary>
		/// <returns>int32</returns>
		public virtual int Delete()
		{
			// Each set field adds " And  column=N'value'", so several fields combine with AND;
			// getWhereString then strips the leading And.
			int hasCondition = 0;
			string Where = string.Empty;

			sql = "Delete From enviorment ";
			if (_serial != null)
			{	
				Where += " And  serial=";
				Where = Where +  "N'" + _serial + "'";
				hasCondition++;
			}
			if (_computer_guid != null)
			{	
				Where += " And  computer_guid=";
				Where = Where +  "N'" + _computer_guid + "'";
				hasCondition++;
			}
			if (_enviorment_name != null)
			{	
				Where += " And  enviorment_name=";
				Where = Where +  "N'" + _enviorment_name + "'";
				hasCondition++;
			}
			if (_enviorment_value != null)
			{	
				Where += " And  enviorment_value=";
				Where = Where +  "N'" + _enviorment_value + "'";
				hasCondition++;
			}


			try
			{
				// With no field set, -1 is returned and no DELETE is issued, so this method cannot
				// empty the whole table.
				if (hasCondition >= 1)
				{
					Where = this.getWhereString(Where);
					sql = sql + " where " + Where + ";";
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
					
				}
				else
				{
					if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
					{
						new ExecuteSQLCommandException(" Delete Enviorment failed ").LogTextError();
					}
					return -1;
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Delete Enviorment failed ").LogTextError(e);
				}
				return -1;
			}
		}
		/// <summary>
		/// Returns an empty string instead of a bare DELETE when no field is set, so callers can
		/// test for it before executing.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int hasCondition = 0;
			string Where = string.Empty;

			sql = "Delete From enviorment ";
			if (_serial != null)
			{	
				Where += " And  serial=";
				Where = Where +  "N'" + _serial + "'";
				hasCondition++;
			}
			if (_computer_guid != null)
			{	
				Where += " And  computer_guid=";
				Where = Where +  "N'" + _computer_guid + "'";
				hasCondition++;
			}
			if (_enviorment_name != null)
			{	
				Where += " And  enviorment_name=";
				Where = Where +  "N'" + _enviorment_name + "'";
				hasCondition++;
			}
			if (_enviorment_value != null)
			{	
				Where += " And  enviorment_value=";
				Where = Where +  "N'" + _enviorment_value + "'";
				hasCondition++;
			}


			if (hasCondition >= 1)
			{
				Where = this.getWhereString(Where);
				sql = sql + " where " + Where + ";";
			}
			else
				sql = string.Empty;
				

			return sql;
		}
	

		/// <summary>
		/// 查询
		/// </summary>
		/// <param >无</param>
		/// <returns>DataTable</returns>
		public virtual System.Data.DataTable Search()
		{
			// Filters are built as in Delete, and the SQL is complete before ClearFields empties
			// the fields.
			int hasCondition = 0;
			string Where = string.Empty;
			string SQL = string.Empty;


			if (Condition.Length > 0)
			{
                SQL = "Select " + Condition + " From enviorment";
			}
			else
			{
				SQL = "Select enviorment.*  From enviorment ";
			} 
		
			if (_serial != null)
			{	
				Where += " And  serial=";
				Where = Where +  "N'" + _serial + "'";
				hasCondition++;
			}
			if (_computer_guid != null)
			{	
				Where += " And  computer_guid=";
				Where = Where +  "N'" + _computer_guid + "'";
				hasCondition++;
			}
			if (_enviorment_name != null)
			{	
				Where += " And  enviorment_name=";
				Where = Where +  "N'" + _enviorment_name + "'";
				hasCondition++;
			}
			if (_enviorment_value != null)
			{	
				Where += " And  enviorment_value=";
				Where = Where +  "N'" + _enviorment_value + "'";
				hasCondition++;
			}


			if (hasCondition >= 1)
			{
				Where = this.getWhereString(Where);
				SQL = SQL + " where " + Where + " ";
			}


			if (OrderBy.Length > 0)
			{
				SQL = SQL + " order by " + OrderBy;
			}
			

			try
			{
				this.ClearFields();
				DB.GetDataTable("Enviorment", SQL, sdt);


				// Only a single-row result is copied into the fields; zero or several rows leave
				// them all null.
				if (sdt.Rows.Count == 1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					// The exception is logged at most and not rethrown; sdt is still returned.
					new ExecuteSQLCommandException(" Search Enviorment failed ").LogTextError(e);
				}
			}
			
			return sdt;
		}
	
		/// <summary>
		/// 更新实体属性值
		/// </summary>
		/// <param name="i">行号</param>
		/// <returns>void</returns>
		public virtual void BindRow(int i)
		{


			// Fields are cleared first, then each column of row i is stored through
			// ReplaceInputedString; i must be a valid row index or the Rows indexer throws.
			this.ClearFields();
			// The DataRow indexer yields DBNull.Value rather than null for a database null, so
			// this check passes and such a value is stored as DBNull's ToString, an empty string.
			if(sdt.Rows[i]["serial"]!= null)
			{
				_serial = utt.ReplaceInputedString((string)sdt.Rows[i]["serial"].ToString());
			}
			if(sdt.Rows[i]["computer_guid"]!= null)
			{
				_computer_guid = utt.ReplaceInputedString((string)sdt.Rows[i]["computer_guid"].ToString());
			}
			if(sdt.Rows[i]["enviorment_name"]!= null)
			{
				_enviorment_name = utt.ReplaceInputedString((string)sdt.Rows[i]["enviorment_name"].ToString());
			}
			if(sdt.Rows[i]["enviorment_value"]!= null)
			{
				_enviorment_value = utt.ReplaceInputedString((string)sdt.Rows[i]["enviorment_value"].ToString());
			}
		}
	
		/// <summary>
		/// 新增或者更新表数据
		/// </summary>
		/// <param name="serial">关键字</param>
		/// <returns>int32</returns>
		public virtual int InsertUpdate(string serial)
		{
			// A null or empty key goes straight to Insert, which generates a GUID; otherwise the
			// key's existence decides between Insert and Update, and the other fields must be set
			// before the call.
			int count = 0;


			if ((serial == null) || (serial.Length == 0))
			{
				return this.Insert();
			}


			string CountSQL = "";
            // Oracle caps rows with rownum, other providers with TOP 1; the key's single quotes
            // are doubled inside the literal.
            if (this.DB.ProviderName == "System.Data.OracleClient")
            {
                CountSQL = " select COUNT(*) from enviorment where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                CountSQL = " select  TOP 1 COUNT(*) from enviorment where serial = '" + serial.Replace("'", "''") + "' ";
            }
			try
			{
				// A failed count is swallowed and leaves count at 0, so the row is then inserted.
				count = Convert.ToInt32(DB.ExecuteScalar(CountSQL));
			}
			catch (Exception)
			{}


			if (count == 0)
			{
				// Assigning through the property runs the key through ReplaceInputedString before
				// Insert uses it.
				this.serial = serial;
				return this.Insert();
			}


			this.serial = serial;
			return this.Update();
		}
		/// <summary>
		/// Runs the same existence query against the database, but returns the chosen INSERT or
		/// UPDATE text instead of executing it.
		/// </summary>
		public virtual string GetInsertUpdateSql(string serial)
		{
			int count = 0;


			if ((serial == null) || (serial.Length == 0))
			{
				return this.GetInsertSQL();
			}


			string CountSQL = "";
            if (this.DB.ProviderName == "System.Data.OracleClient")
            {
                CountSQL = " select COUNT(*) from enviorment where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                CountSQL = " select  TOP 1 COUNT(*) from enviorment where serial = '" + serial.Replace("'", "''") + "' ";
            }
			try
			{
				count = Convert.ToInt32(DB.ExecuteScalar(CountSQL));
			}
			catch (Exception)
			{}


			if (count == 0)
			{
				this.serial = serial;
				return this.GetInsertSQL();
			}


			this.serial = serial;
			return this.GetUpdateSQL();
		}
		
		/// <summary>
		/// 清空属性
		/// </summary>
		/// <param >无</param>
		/// <returns>void</returns>
		public virtual void ClearFields()
		{
			// Null is the unset state, which removes every field from later SET and WHERE lists.
			_serial = null;
			_computer_guid = null;
			_enviorment_name = null;
			_enviorment_value = null;
		}


		//设置关键约束
		public virtual void setKey(string key)
        {
			// Goes through the serial setter, so a null key is ignored and the previous key stays.
			this.serial = key;
        }


		/// <summary>
		/// 根据列名绑定实体属性值
		/// </summary>
		/// <param name=columnName>列名</param>
		/// <param name=value>列值</param>
		/// <returns>int32</returns>
		public virtual int BindRow(string columnName, string value)
		{
			// Clears the fields first, so on no match they stay empty; returns 0 after binding the
			// first row whose column text equals value exactly, otherwise -1, and when rows exist
			// an unknown columnName makes the indexer throw.
			this.ClearFields();
			int retValue = -1;
			
			int i = 0;
			if (sdt== null)
			{
				return retValue;
			}
			for (i=0;i <sdt.Rows.Count;i++)
			{
				if (sdt.Rows[i][columnName].ToString()== value)
				{
					this.BindRow(i);
					retValue = 0;
					break;
				}
			}
			return retValue;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name=Where>指定字符串的处理</param>
		/// <returns>int32</returns>
		public virtual int Update(string Where)
		{
			// Same SET list as Update(); a non-null Where is appended verbatim after " where ",
			// while null falls back to matching _serial.
			int isUpdate = 0;


			sql = "update enviorment set ";
			if (_serial != null)
			{	
				sql = sql + "serial=";
				sql = sql +  "N'" + _serial + "',";
				isUpdate++;
			}
			if (_computer_guid != null)
			{	
				sql = sql + "computer_guid=";
				sql = sql +  "N'" + _computer_guid + "',";
				isUpdate++;
			}
			if (_enviorment_name != null)
			{	
				sql = sql + "enviorment_name=";
				sql = sql +  "N'" + _enviorment_name + "',";
				isUpdate++;
			}
			if (_enviorment_value != null)
			{	
				sql = sql + "enviorment_value=";
				sql = sql +  "N'" + _enviorment_value + "',";
				isUpdate++;
			}


			if (isUpdate >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
				

			try
			{
				if (isUpdate >= 1)
				{
					if (Where != null)
					{
						sql = sql + " where " + Where;
					}
					else
					{
						sql = sql + "  where serial = '" + _serial + "' ;";
					}
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
					
				}
				else
				{
					if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
					{
						new ExecuteSQLCommandException(" Update Enviorment failed ").LogTextError();
					}
					return -1;
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Update Enviorment failed ").LogTextError(e);
				}
				return -1;
			}
		}

		/// <summary>
		/// 统计记录数
		/// </summary>
		/// <param name=columnName>列名</param>
		/// <param name=iRow>记录数</param>
		/// <returns>Result</returns>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			// Key null and Execute 0 stay unchanged when the query fails or returns no more than
			// iRow rows.
			this._result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			int hasCondition = 0;
			string Where = string.Empty;
			string SQL = string.Empty;


			SQL = "select enviorment.*  from enviorment ";
			if (_serial != null)
			{	
				Where += " And  serial=";
				Where = Where +  "N'" + _serial + "'";
				hasCondition++;
			}
			if (_computer_guid != null)
			{	
				Where += " And  computer_guid=";
				Where = Where +  "N'" + _computer_guid + "'";
				hasCondition++;
			}
			if (_enviorment_name != null)
			{	
				Where += " And  enviorment_name=";
				Where = Where +  "N'" + _enviorment_name + "'";
				hasCondition++;
			}
			if (_enviorment_value != null)
			{	
				Where += " And  enviorment_value=";
				Where = Where +  "N'" + _enviorment_value + "'";
				hasCondition++;
			}


			if (hasCondition >= 1)
			{
				Where = this.getWhereString(Where);
				SQL = SQL + " where " + Where + " ";
			}


			if (OrderBy.Length > 0)
			{
				SQL = SQL + " order by " + OrderBy;
			}
			

			try
			{
				// Unlike Search, the fields are not cleared, so the filter values remain set after
				// the call.
				DB.GetDataTable("enviorment", SQL, sdt);
				// Row iRow must exist: with iRow 2 at least three rows are needed, and then
				// Execute gets the full row count and Key that row's columnName text.
				if (sdt.Rows.Count >= iRow+1)
				{
					_result.Execute = sdt.Rows.Count;
					if (sdt.Rows[iRow][columnName]!= null)
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}					
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Count Enviorment failed ").LogTextError(e);
				}
			}
			return _result;
		}

		/// <summary>
		/// 统计求和
		/// </summary>
		/// <param name=columnName>列名</param>
		/// <param name=Where>指定字符串的处理</param>
		/// <returns>int32</returns>
		public virtual int Sum(string columnName, string Where)
		{
			int iResult = 0;
			// An empty column name returns 0 without querying; Where must be filter text, since
			// the statement always contains " where ".
			if ((columnName == null) || (columnName.Length == 0))
			{
				return 0;
			}


		   string SQL = " select sum(" + columnName + ") from enviorment where " + Where;
		
			try
			{
				// Convert.ToInt32 rounds a fractional sum to the nearest integer; any failure is
				// swallowed and 0 returned.
				iResult = Convert.ToInt32(DB.ExecuteScalar(SQL));	
			}
			catch (Exception)
			{}
			return iResult;
		}
	
		/// <summary>
		/// 统计记录数
		/// </summary>
		/// <param name=Where>指定字符串的处理</param>
		/// <returns>int32</returns>
		public virtual int RecordCount(string Where)
		{
			int count = 0;
			// Null or empty Where returns 0 without querying, so this never counts the whole
			// table; query failures also give 0.
			if ((Where == null) || (Where.Length == 0))
			{
				return 0;
			}


		   string CountSQL = " select count(*) from enviorment where " + Where;
		
			try
			{
				count = Convert.ToInt32(DB.ExecuteScalar(CountSQL));	
			}
			catch (Exception)
			{}
			return count;
		}
	
		/// <summary>
		/// 更新
		/// </summary>
		/// <param name=Conditions>更新条件</param>
		/// <param name=Where>指定字符串的处理</param>
		/// <returns>int32</returns>
		public virtual int Update(string Conditions, string Where)
		{
			int isUpdate = 0;


			try
			{
				// Conditions is a ready SET fragment such as enviorment_value=N'x' and Where a
				// ready filter, both inserted verbatim; an empty Conditions returns -1 without
				// executing.
				if (Conditions != "")
				{
					sql = "update enviorment set "  + Conditions  + " where " + Where;
					this.ClearFields();
					isUpdate = DB.ExecuteNonQuery(sql);
				}
				else
				{
					isUpdate = -1;
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Update Enviorment failed ").LogTextError(e);
				}
				isUpdate = -1;
			}
			return isUpdate;
		}
	
		/// <summary>
		/// 查询
		/// </summary>
		/// <param name=Where>指定字符串的处理</param>
		/// <returns>DataTable</returns>
		public virtual System.Data.DataTable Search(string Where)
		{
			// Same as Search() except that the filter arrives ready-made and the fields take no
			// part in it; an empty Where selects every row.
			if (Condition.Length > 0)
			{
				sql = "select " + Condition +  " from enviorment";
			}
			else
			{
				sql = "select enviorment.*  from enviorment ";
			}
			if (Where != "")
			{
				sql = sql + " where " + Where + " ";
			}


			if (OrderBy.Length > 0)
			{
				sql = sql + " order by " + OrderBy;
			}


			try
			{
				this.ClearFields();
				DB.GetDataTable("enviorment", sql, sdt);


				if (sdt.Rows.Count == 1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception e)
			{
				if (this.DB.DebugMode && (this.DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.ACCESS))
				{
					new ExecuteSQLCommandException(" Search Enviorment failed ").LogTextError(e);
				}
			}
			
			return sdt;
		}
	
		/// <summary>
		/// 建立一个新的表
		/// </summary>
		/// <param >无</param>
		/// <returns>DataTable</returns>
		public virtual System.Data.DataTable NewTable()
		{
			// Builds an empty table with the four columns, all typed string, that BindRow reads by
			// name.
			System.Data.DataTable dt = new System.Data.DataTable();
			
            DataColumn serialCol = new DataColumn("serial");
			serialCol.DataType = typeof(string);
			dt.Columns.Add(serialCol);
			
            DataColumn computer_guidCol = new DataColumn("computer_guid");
			computer_guidCol.DataType = typeof(string);
			dt.Columns.Add(computer_guidCol);
			
            DataColumn enviorment_nameCol = new DataColumn("enviorment_name");
			enviorment_nameCol.DataType = typeof(string);
			dt.Columns.Add(enviorment_nameCol);
			
            DataColumn enviorment_valueCol = new DataColumn("enviorment_value");
			enviorment_valueCol.DataType = typeof(string);
			dt.Columns.Add(enviorment_valueCol);
			

			return dt;
		}
	
		/// <summary>
		/// 去除条件字符串中第一个的AND
		/// </summary>
		/// <param name=Where>条件字符串</param>
		/// <returns>string</returns>
		private string getWhereString(string Where)
		{
			// Removes every "And" before the first "=", which covers only the leading connector:
			// in " And  serial=N'x' And  computer_guid=N'y'" the first "=" is at index 12, so only
			// the first And goes, leaving "   serial=N'x' And  computer_guid=N'y'".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
			return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}
	}
}
