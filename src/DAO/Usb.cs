using System;
using System.Data;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

using BelbeTra.BLL;

namespace BelbeTra.BLL.DAO 
{
	///<summary>
	///	sample: 
	///    Usb Obj = new Usb(DB);
	///    Obj.computer_guid = "...";
	///    Obj.usb_name = "...";
	///    Obj.Insert(); // Obj.Update() 
	///</summary>	
	public class Usb :  IData
	{

		#region  Private Attribute

		private BelbeTraSystem.Data.DBAdapter DB;
		public int Count = 3;
		private DataTable sdt;
		public Result _result;

		private string _serial;
		 	
		private string _computer_guid;
		 	
		private string _usb_name;
		 	
		private Utility utt = new Utility();
		
		#endregion

		#region  Public Attribute

		public string sql = string.Empty;

		public string OrderBy = string.Empty;

		public string Condition = string.Empty;
		#endregion Public Attribute

		#region  Class Construction

		///<summary>
		///Initializes a new object
		///</summary>
		///<param name="db">Database manager object</param>
		public Usb(BelbeTraSystem.Data.DBAdapter db)
		{
			DB = db;
			// The table is created up front so that recordCount, data and BindRow work before any
			// search.
			sdt = NewTable();
		}

		#endregion

		#region Public Properties

		public virtual string serial
		{
			set
			{
				// A null assignment is ignored and the previous value kept. Use ClearFields to
				// unset a field.
				if (value != null) 
				{
					_serial = utt.ReplaceInputedString(value);
				}   
			}
			get
			{
				// Reads return "" for an unset field, but the SQL builders test the backing field
				// for null, so unset and empty are treated differently.
				if (_serial != null) 
				{
					return _serial;
				}
				return "";
			}
		}

		public virtual string computer_guid
		{
			set
			{
				if (value != null) 
				{
					_computer_guid = utt.ReplaceInputedString(value);
				}   
			}
			get
			{
				if (_computer_guid != null) 
				{
					return _computer_guid;
				}
				return "";
			}
		}

		public virtual string usb_name
		{
			set
			{
				if (value != null) 
				{
					_usb_name = utt.ReplaceInputedString(value);
				}   
			}
			get
			{
				if (_usb_name != null) 
				{
					return _usb_name;
				}
				return "";
			}
		}

			
		/// <summary>
		/// Get the number of records in datatable
		/// </summary>
		public virtual int recordCount 
		{
			get
			{
				if (sdt != null) 
				{
					return sdt.Rows.Count;				
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Get the collection of data
		/// </summary>
		public virtual DataTable data 
		{
			get
			{
				if (sdt != null) 
				{
					return sdt;				
				}
				// When sdt is null, a fresh empty table is returned each time and is not stored.
				return NewTable();
			}
			set
			{
				sdt = value;
			}
		}
		
		/// <summary>
		/// Get the Database connection object
		/// </summary>
		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter 
		{
			get
			{
				return DB;
			}
		}
			
		/// <summary>
		/// Get the result of operation
		/// </summary>
		public virtual Result result 
		{
			get
			{
				return _result;
			}
		}

		#endregion

		#region  Public Methods

		/// <summary>
		/// Insert record into table
		/// </summary>
		/// <returns>
		/// the result of the command execution
		/// -1:running fail
		/// </returns>
		public virtual int Insert() 
		{
			// A missing or empty serial gets a new GUID, and it is returned through result.Key.
			if (_serial == null || _serial == "")  
			{
				_serial = System.Guid.NewGuid().ToString();;
			}
			_result = new Result();
			_result.Key = _serial;
			

			sql = "insert into usb (serial,computer_guid,usb_name"  + ") values ("
				+ "N'" + _serial + "'" + ","
				+ "N'" + _computer_guid + "'" + ","
				+ "N'" + _usb_name + "'" + ""
				+ ");";

			try
			{
				// Fields are cleared after the SQL text is built, so they are reset even when
				// execution fails.
				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Insert Usb failed ").LogTextError(e);
				}
				// Both an exception and a failed insert report -1 through result.Execute. Errors
				// are logged only in debug mode and never for the Smart DB type.
				_result.Execute = -1;
				return _result.Execute;
			}
		}

		/// <summary>
		/// Get new record Sql command text
		/// </summary>
		/// <returns>
		/// Sql statement
		/// </returns>
		public virtual string GetInsertSQL() 
		{
			// Unlike Insert, this keeps the field values, so the caller can still run the
			// statement or reuse them.
			if (_serial == null || _serial == "")  
			{
				_serial = System.Guid.NewGuid().ToString();;
			}
			_result = new Result();
			_result.Key = _serial;
			

			sql = "insert into usb (serial,computer_guid,usb_name"  + ") values ("
				+ "N'" + _serial + "'" + ","
				+ "N'" + _computer_guid + "'" + ","
				+ "N'" + _usb_name + "'" + ""
				+ ");";
			return sql;
		}

		/// <summary>
		/// Update the record in table
		/// sample:
		/// 	Usb Obj = new Usb(DB);
		///     Obj.serial = "...";
		///     Obj.usb_name = "...";
		///     Obj.Update();
		/// </summary>
		/// <returns>
		/// the result of the command execution
		/// -1 : update fail
		/// </returns>
		public virtual int Update() 
		{
			int icount = 0; 

			// Only non-null fields are written. The setters ignore null, so the only way to leave
			// a column out is ClearFields.
			sql = "Update usb set ";
			if (_serial != null)  
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "'" + ",";
				icount++;
			}
			if (_computer_guid != null)  
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'" + ",";
				icount++;
			}
			if (_usb_name != null)  
			{
				sql += "usb_name=";
				sql = sql + "N'" + _usb_name + "'" + ",";
				icount++;
			}

			if (icount >= 1)
			{
				// Drops the trailing comma left by the last assignment.
				sql = sql.Substring(0, sql.Length - 1);
			}

			try
			{
				// With no fields set, nothing runs and -1 is returned.
				if (icount >= 1)
				{
					// The row is located by the current serial, so serial should be set before
					// calling this.
					sql = sql + "  where serial = '" + _serial + "' ;";
				    ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
					{
						new ExecuteSQLCommandException(" Update Usb failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Update Usb failed ").LogTextError(e);
				}
				return -1; //unknown error
			}
		}	

		/// <summary>
		/// Get a Sql command text of update
		/// sample:
		/// 	Usb Obj = new Usb(DB);
		///     Obj.serial = "...";
		///     Obj.usb_name = "...";
		///     Obj.GetUpdateSQL();
		/// </summary>
		/// <returns>
		/// Sql statement
		/// </returns>
		public virtual string GetUpdateSQL() 
		{
			int icount = 0; 

			sql = "Update usb set ";
			if (_serial != null)  
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "'" + ",";
				icount++;
			}
			if (_computer_guid != null)  
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'" + ",";
				icount++;
			}
			if (_usb_name != null)  
			{
				sql += "usb_name=";
				sql = sql + "N'" + _usb_name + "'" + ",";
				icount++;
			}

			if (icount >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				sql = sql + "  where serial = '" + _serial + "'   ;";
			} 
			return sql;	
		}
				
		/// <summary>
		/// Delete the matching rows in table
		/// sample:
		/// 	Usb Obj = new Usb(DB);
		///     Obj.serial = "...";
		///     Obj.Delete();
		/// </summary>
		/// <returns>
		/// the result of the command execution
		/// -1 : delete fail
		/// </returns>
		public virtual int Delete() 
		{
			int icount = 0; 
			string pWhere= string.Empty;
			sql = "Delete From usb ";
			if (_serial != null)  
			{
				pWhere += " And  serial=";
				pWhere = pWhere + "N'" + _serial + "'";
				icount++;
			}
			if (_computer_guid != null)  
			{
				pWhere += " And  computer_guid=";
				pWhere = pWhere + "N'" + _computer_guid + "'";
				icount++;
			}
			if (_usb_name != null)  
			{
				pWhere += " And  usb_name=";
				pWhere = pWhere + "N'" + _usb_name + "'";
				icount++;
			}

			try
			{
				// With no fields set, the delete never runs and -1 is returned, so a call with
				// nothing set cannot remove every row.
				if (icount >= 1)
				{
					pWhere = getWhereString(pWhere);
					sql = sql + " where " + pWhere+ ";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
					{
						new ExecuteSQLCommandException(" Delete Usb failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Delete Usb failed ").LogTextError(e);
				}
				return -1; //unknown error
			}
		}

		/// <summary>
		/// Get a Sql command text of delete
		///     Obj.serial = "...";
		///     Obj.GetDeleteSQL();
		/// </summary>
		/// <returns>
		/// Sql statement
		/// </returns>
		public virtual string GetDeleteSQL() 
		{
			int icount = 0; 
			string pWhere= string.Empty;
			sql = "Delete From usb ";

			if (_serial != null)  
			{
				pWhere += " And  serial=";
				pWhere = pWhere + "N'" + _serial + "'";
				icount++;
			}
			if (_computer_guid != null)  
			{
				pWhere += " And  computer_guid=";
				pWhere = pWhere + "N'" + _computer_guid + "'";
				icount++;
			}
			if (_usb_name != null)  
			{
				pWhere += " And  usb_name=";
				pWhere = pWhere + "N'" + _usb_name + "'";
				icount++;
			}

			// Returns an empty string when no field is set, never a delete with no where clause.
			if (icount >= 1)
			{
				pWhere = getWhereString(pWhere);
				sql = sql + " where " + pWhere + ";";
			}
			else
				sql = string.Empty;
			return sql;

		}

		/// <summary>
		/// Search data from table
		/// sample:
		/// 	Usb Obj = new Usb(DB);
		///     Obj.serial = "...";
		///     Obj.Search();
		/// </summary>
		/// <returns>
		/// DataTable
		/// </returns>
		public virtual DataTable Search()
		{
			int icount = 0;
			string pWhere = string.Empty;
			string pSqlCmd = string.Empty;
			// Condition, when non-empty, is used as the select column list in place of usb.*.
			if (Condition.Length > 0)
			{
				pSqlCmd = "Select " + Condition + " From usb";
			}
			else
			{
				pSqlCmd = "Select usb.*  From usb ";
			}
			if (_serial != null)  
			{
				pWhere += " And  serial=";
				pWhere = pWhere + "N'" + _serial + "'";
				icount++;
			}
			if (_computer_guid != null)  
			{
				pWhere += " And  computer_guid=";
				pWhere = pWhere + "N'" + _computer_guid + "'";
				icount++;
			}
			if (_usb_name != null)  
			{
				pWhere += " And  usb_name=";
				pWhere = pWhere + "N'" + _usb_name + "'";
				icount++;
			}

			if (icount >= 1) 
			{
				pWhere = getWhereString(pWhere);
				pSqlCmd = pSqlCmd + " where " + pWhere + " ";
			}		

			if (OrderBy.Length > 0)
			{
				pSqlCmd = pSqlCmd + " order by " + OrderBy;
			}

			try
			{
				// Clearing before the query lets fields be reloaded from the result. Afterwards
				// they hold a row only when exactly one row came back, and are left null
				// otherwise.
				ClearFields();
				DB.GetDataTable("Usb",pSqlCmd,sdt);
				//assign the first line data to private variables
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Search Usb failed ").LogTextError(e);
				}
			}
			// sdt is returned even after a failure, so an error cannot be told apart from an empty
			// result.
			return sdt;
		}

		/// <summary>
		/// Bind the data to the local object in appropriate row of datatable
		/// </summary>
		/// <param name="i">row offset</param> 
		public virtual void BindRow(int i)
		{
			// A database NULL arrives as DBNull, not null, and its ToString gives "", so such a
			// column binds as an empty string.
			ClearFields();
			
			if (sdt.Rows[i]["serial"] !=	null)
			{
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}
			if (sdt.Rows[i]["computer_guid"] !=	null)
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
			if (sdt.Rows[i]["usb_name"] !=	null)
			{
				_usb_name = utt.ReplaceInputedString(sdt.Rows[i]["usb_name"].ToString());
			}
		}

		/// <summary>
		/// Insert or update the record in table
		/// </summary>
		/// <returns>
		/// the result of the command execution
		/// -1 : runnning fail
		/// </returns>
		public virtual int InsertUpdate(string serial) 
		{
			int recordCount = 0;
			
			// An empty or null serial always inserts, and Insert then generates a GUID key.
			if (serial == null || serial.Length == 0)
			{
				return Insert();
			}
			string safeSerial = serial.Replace("'", "''");
			string sqlstr = "";
			// The provider name must match exactly. Oracle has no TOP, so rownum limits the rows
			// there instead.
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				sqlstr = " select COUNT(*) from usb where serial = '" + safeSerial + "' and rownum <= 1 ";
			}
			else
			{
				sqlstr =" select  TOP 1 COUNT(*) from usb where serial = '" + safeSerial + "' ";    	
			}
			try
			{
				// If the count query throws, recordCount stays 0 and the record is inserted rather
				// than updated.
				recordCount = System.Convert.ToInt32(DB.ExecuteScalar(sqlstr));
			}
			catch(Exception)
			{
			}

			// The quote-doubled serial is stored and then used as is by Insert or Update.
			_serial = safeSerial;
			if (recordCount == 0)
			{
				return Insert();
			}
			else
			{
				return Update();
			}
		}

		/// <summary>
		/// Insert or update the record in table
		/// </summary>
		/// <returns>
		/// Sql statement
		/// </returns>
		public virtual string GetInsertUpdateSql(string serial) 
		{
			int recordCount = 0;
			
			if (serial == null || serial.Length == 0)
			{
				return GetInsertSQL();
			}
			string safeSerial = serial.Replace("'", "''");
			string sqlstr = "";
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				sqlstr = " select COUNT(*) from usb where serial = '" + safeSerial + "' and rownum <= 1 ";
			}
			else
			{
				sqlstr =" select  TOP 1 COUNT(*) from usb where serial = '" + safeSerial + "' ";    	
			}
			try
			{
				recordCount = System.Convert.ToInt32(DB.ExecuteScalar(sqlstr));
			}
			catch(Exception)
			{
			}

			_serial = safeSerial;
			if (recordCount == 0)
			{
				return GetInsertSQL();
			}
			else
			{
				return GetUpdateSQL();
			}
		}

		/// <summary>
		/// Clear all object values for this class
		/// </summary>
		public virtual void ClearFields()
		{
			_serial = null;
			_computer_guid = null;
			_usb_name = null;
		}

		/// <summary>
		/// Pass a primary key into this class object
		/// </summary>
		public virtual void setKey(string key) 
		{
			_serial = (key == null) ? null : key.Replace("'", "''");
		}

		/// <summary>
		/// Bind the datatable to the object in appropriate row cell 
		/// </summary>
		/// <param name="columnName">The column name</param>
		/// <param name="value">value for searching</param>
		/// <returns>
		/// 0 : running success
		/// -1 : fail
		/// </returns>
		public virtual int BindRow(string columnName, string value)
		{
			// Fields are cleared even when no row matches. Only the first matching row is bound,
			// by exact text of the cell.
			ClearFields();
			int ipos = -1;
			int i=0;

			if (sdt == null)
				return ipos;

			for (i=0;i<sdt.Rows.Count;i++)
			{
				// An unknown column name makes the DataRow indexer throw.
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					ipos = 0;
					break;
				}
			}
			return ipos;
		}

		/// <summary>
		/// Update the all fields by using functions call
		/// </summary>
		/// <param name="Where">The cross table expression,for sample:
		///    'serial in ('a','b') and usb_name = 'disk''
		/// </param>
		/// <returns>
		/// the result of the command execution
		/// -1 : update fail
		/// </returns>
		public virtual int Update(string Where)
		{
			int icount = 0;

			sql = "update usb set ";
			if (_serial != null)  
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "'" + ",";
				icount++;
			}
			if (_computer_guid != null)  
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'" + ",";
				icount++;
			}
			if (_usb_name != null)  
			{
				sql += "usb_name=";
				sql = sql + "N'" + _usb_name + "'" + ",";
				icount++;
			}
			if (icount >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
			try
			{
				if (icount >= 1)
				{
					// A null Where falls back to matching the current serial. Otherwise the
					// caller's expression is used verbatim.
					if (Where != null)
					{
						sql = sql + " where " + Where;
					}
					else
					{
						sql = sql + "  where serial = '" + _serial + "' ;";
					}
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
					{
						new ExecuteSQLCommandException(" Update Usb failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Update Usb failed ").LogTextError(e);
				}
				return -1;
			}
		}

		/// <summary>
		/// Perform the select action by specific column and row for count the value in table
		/// sample:
		///     Usb Obj = new Usb(DB);
		///     Obj.computer_guid = "...";
		///     Result res = Obj.ResultCount("serial", 0);
		/// </summary>
		/// <param name="columnName">Column for counting</param>
		/// <param name="iRow">First row</param>
		/// <returns>
		/// Result object
		/// </returns>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			// Execute stays 0 and Key stays null unless row iRow exists. Example: 3 rows and iRow
			// 2 give Execute 3 and the key from row 2, while iRow 3 gives Execute 0.
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;

			int icount = 0;
			string pWhere= string.Empty;
			string pSqlCmd= string.Empty;
			
			// Unlike Search, the filter fields are not cleared here, so they remain set for later
			// calls.
			pSqlCmd = "select usb.*  from usb ";
			if (_serial != null)  
			{
				pWhere += " And  serial=";
				pWhere = pWhere + "N'" + _serial + "'";
				icount++;
			}
			if (_computer_guid != null)  
			{
				pWhere += " And  computer_guid=";
				pWhere = pWhere + "N'" + _computer_guid + "'";
				icount++;
			}
			if (_usb_name != null)  
			{
				pWhere += " And  usb_name=";
				pWhere = pWhere + "N'" + _usb_name + "'";
				icount++;
			}

			if (icount >= 1) 
			{
				pWhere = getWhereString(pWhere);
				pSqlCmd = pSqlCmd + " where " + pWhere + " ";
			}		

			if (OrderBy.Length > 0)
			{
				pSqlCmd = pSqlCmd + " order by " + OrderBy;
			}

			try
			{
				DB.GetDataTable("usb",pSqlCmd,sdt);

				//if there are records then return the record count
				if (sdt.Rows.Count >= iRow+1)
				{
					_result.Execute = sdt.Rows.Count;
					if (sdt.Rows[iRow][columnName] != null)
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Count Usb failed ").LogTextError(e);
				}
			}
			
			//Return the result
			return _result;
		}

		/// <summary>
		/// Summary the data from table by where expression
		/// </summary>
		/// <param name="columnName">Column name for summing</param>
		/// <param name="Where">The cross table expression,for sample:
		///    'serial in ('a','b') and usb_name = 'disk''
		///</param>
		/// <returns>
		/// The sum of result
		/// </returns>
		public virtual int Sum(string columnName, string Where)
		{
			int iSum = 0;
			// An empty column name returns 0 without querying.
			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}

            string _sql = " select sum(" + columnName + ") from usb where " + Where;

			try
			{
				// Any failure, including a non-numeric or DBNull result, leaves the sum at 0.
				iSum = System.Convert.ToInt32(DB.ExecuteScalar(_sql));
			}
			catch(Exception)
			{
			}
			return iSum;
		}
		
		/// <summary>
		/// Count the data from table by where expression
		/// </summary>
		/// <param name="Where">The cross table expression,for sample:
		///    'serial in ('a','b') and usb_name = 'disk''
		///</param>
		/// <returns>
		/// The total of result
		/// </returns>
		public virtual int RecordCount(string Where)
		{
			int recordCount = 0;
			// An empty expression returns 0 rather than counting every row.
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}

			string sqlstr = " select count(*) from usb where " + Where;

			try
			{
				// A failed query also reports 0 rows.
				recordCount = System.Convert.ToInt32(DB.ExecuteScalar(sqlstr));
			}
			catch(Exception)
			{
			}
			return recordCount;
		}


		/// <summary>
		/// Update the table by expression clause
		/// </summary>
		/// <param name="Conditions">the column to update,for sample:
		///    'usb_name = 'disk',computer_guid = '...''
		///</param>
		/// <param name="Where">The cross table expression,for sample:
		///    'serial in ('a','b') and usb_name = 'disk''
		///</param>
		/// <returns>
		/// the result of the command execution
		/// -1 : update fail
		/// </returns>
		public virtual int Update(string Conditions, string Where)
		{
			int iRet = 0;
			try
			{
				// An empty Conditions returns -1 without executing. Both strings are inserted into
				// the statement verbatim.
				if (Conditions != "")
				{
					sql = "update usb set " + Conditions + " where " + Where;
					ClearFields();
					iRet = DB.ExecuteNonQuery(sql);
				}
				else
				{
					iRet = -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Update Usb failed ").LogTextError(e);
				}
				iRet = -1;
			}
			return iRet;
		}

		/// <summary>
		/// Perform searching by where clause and  fill the result to datatable
		/// sample:
		///     Usb Obj = new Usb(DB);
		///     Obj.Search("usb_name = 'disk'");
		///     for (int i = 0; i &lt; Obj.recordCount; i++)
		///     {
		///        ......
		///     }
		/// </summary>
		/// <param name="Where">The cross table expression,for sample:
		///    'serial in ('a','b') and usb_name = 'disk''
		/// </param>
		/// <returns>
		/// DataTable
		/// </returns>
		public virtual DataTable Search(string Where)
		{
			if (Condition.Length > 0)
			{
				sql = "select " + Condition + " from usb";
			}
			else
			{
				sql = "select usb.*  from usb ";
			}

			// An empty Where selects every row.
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
				ClearFields();
				DB.GetDataTable("usb",sql,sdt);
				//assign the first line data to private variables
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Smart)
				{
					new ExecuteSQLCommandException(" Search Usb failed ").LogTextError(e);
				}
			}

			return sdt;
		}

		/// <summary>
		/// Initializes a new Datatable with column schema
		/// </summary>
		public virtual DataTable NewTable()
        {
			// Column names and types mirror the usb table, so the object has a matching schema
			// before any search fills it.
			DataTable newDataTable = new DataTable();
            DataColumn newcol = new DataColumn("serial");
            newcol.DataType = typeof(string);
            newDataTable.Columns.Add(newcol);

            newcol = new DataColumn("computer_guid");
            newcol.DataType = typeof(string);
            newDataTable.Columns.Add(newcol);

            newcol = new DataColumn("usb_name");
            newcol.DataType = typeof(string);
            newDataTable.Columns.Add(newcol);

			return newDataTable;
		}
		#endregion

		#region Private Function

		/// <summary>
		/// Strips the word "And" only in the span before the first "=", which removes the leading "
		/// And " joiner but keeps the later ones. Example: " And  serial=N'a' And  usb_name=N'b'"
		/// becomes "   serial=N'a' And  usb_name=N'b'". Callers pass at least one "col=" term, so
		/// IndexOf never returns -1 here.
		/// </summary>
		private  string getWhereString(string Where) 
		{
			StringBuilder sb = new StringBuilder(Where);
			// The match is case-sensitive and limited to the prefix, so "And" inside later values
			// or column names is left alone.
			sb = sb.Replace("And", "", 0, Where.IndexOf("="));
			return sb.ToString();
		}
		#endregion

	}
}
