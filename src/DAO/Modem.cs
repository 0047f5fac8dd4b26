/*
 * Maps rows of the modem table (serial, computer_guid, modem_name) onto one object, building SQL
 * text from its fields and running it through the DBAdapter passed to the constructor. The fields
 * serve as both values and filter: Update, Delete, Search and ResultCount add a SET or WHERE term
 * only for fields that are non-null, and the Get...SQL methods return the text without running it.
 * Most executing methods call ClearFields once the SQL is built, so callers must set fields again
 * before the next operation. Search and ResultCount load rows into the shared table sdt, and
 * BindRow copies a row of that table back into the fields.
 */
using System;
using System.Data; 
using System.Text;
using BelbeTraSystem.Data;
using System.Transactions;
using BelbeTraSystem.Enum;
namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Entity class for Data Access
	/// </summary>
	public class Modem : IData 
	{
		/// <summary>
		/// Every query goes through this adapter, and its DebugMode and SmartProductDBType decide
		/// whether a failure is logged.
		/// </summary>
		private  BelbeTraSystem.Data.DBAdapter DB;		
		private Utility utt = new Utility();
		/// <summary>
		/// Holds the statement built by most methods; Search() and ResultCount build theirs in a
		/// local and leave this unchanged.
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// When non-empty, appended as "order by" in both Search overloads and in ResultCount; both
		/// strings start empty and are read through .Length.
		/// </summary>
		public string OrderBy = string.Empty;
		/// <summary>
		/// When non-empty, replaces the "modem.*" column list in both Search overloads, but not in
		/// ResultCount.
		/// </summary>
		public string Condition = string.Empty;
		public int Count ;
		/// <summary>
		/// Result table, created by NewTable and filled by Search and ResultCount; both BindRow
		/// overloads read from it.
		/// </summary>
		private DataTable sdt;
		public Result _result ;
		/// <summary>
		/// A null backing field means "not set", so the SQL builders skip it, while the public
		/// getters report it as "".
		/// </summary>
		private  string _serial;
		private  string _computer_guid;
		private  string _modem_name;
 
		public Modem(DBAdapter db)
		{
			Count = 3;
			DB = db;
			sdt = this.NewTable();
		}
		public virtual string serial
		{
			get { return (_serial != null) ? _serial : "" ; }
			// Null is ignored, so a property cannot be cleared through its setter; ClearFields or
			// setKey(null) do that. Non-null values pass through utt.ReplaceInputedString before
			// they are stored.
			set 
			{ 
				if(value != null) _serial = utt.ReplaceInputedString(value); 
			}
		}
		public virtual string computer_guid
		{
			get { return (_computer_guid != null) ? _computer_guid : "" ; }
			set 
			{ 
				if(value != null) _computer_guid = utt.ReplaceInputedString(value); 
			}
		}
		public virtual string modem_name
		{
			get { return (_modem_name != null) ? _modem_name : "" ; }
			set 
			{ 
				if(value != null) _modem_name = utt.ReplaceInputedString(value); 
			}
		}
		public virtual int recordCount
		{
			get { return (sdt != null) ? sdt.Rows.Count : 0 ; }
		}
		public virtual DataTable data
		{
			// If sdt is null the getter returns a fresh empty table without storing it; the setter
			// lets a caller swap in any table, which BindRow then reads by column name.
			get { return (sdt != null) ? sdt : this.NewTable() ; }
			set { sdt = value; }
		}
		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
		{
			get { return DB; }
		}
 		
		public virtual Result result
		{
			get{ return _result;}
		}

		#region Insert Methods

		/// <summary>
		/// Returns the adapter's affected-row count, or -1 if an exception is thrown. Unset
		/// computer_guid or modem_name concatenate as empty text, so they are stored as N''.
		/// </summary>
		public virtual int Insert()
		{
			// A missing key becomes a new GUID, and it is copied into _result.Key so the caller
			// can read it through result after the fields are cleared.
			if(_serial == null || _serial == "")
				_serial = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _serial;
			sql = "insert into modem (serial,computer_guid,modem_name) "
				+ "values (N'"+_serial + "',N'"+_computer_guid + "',N'"+_modem_name+ "');";
			try
			{
				// Fields are cleared before execution, so they end up cleared even when the
				// statement fails.
				this.ClearFields();
				_result.Execute=DB.ExecuteNonQuery(sql);
				return _result.Execute;
				 				   				
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Insert Modem failed ").LogTextError(ex);
				}
				_result.Execute = -1;
				   return _result.Execute;
			}
		}
		/// <summary>
		/// Builds the same text as Insert without running it or clearing fields, but it still
		/// assigns a GUID to _serial and replaces _result.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if(_serial == null || _serial == "")
				_serial = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _serial;
			sql = "insert into modem (serial,computer_guid,modem_name) "
				+ "values (N'"+_serial + "',N'"+_computer_guid + "',N'"+_modem_name+ "');";
			return sql;
		}
        #endregion
		#region Update Methods

		/// <summary>
		/// The WHERE clause uses _serial, and serial also appears in SET. For example, serial "A"
		/// and modem_name "M" give "Update modem set serial=N'A',modem_name=N'M'  where serial =
		/// 'A' ;". With no field set, the method returns -1 and logs only in debug mode.
		/// </summary>
		public virtual int Update()
		{
			int iFlag = 0;
			sql = "Update modem set ";
			if(_serial!=null)
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				iFlag++;
			}
			if(_computer_guid!=null)
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag++;
			}
			if(_modem_name!=null)
			{
				sql += "modem_name=";
				sql = sql + "N'" + _modem_name + "',";
				iFlag++;
			}
			if(iFlag >=1)
				sql = sql.Substring(0 , sql.Length-1);
			try
			{
				if(iFlag >=1)
				{
					// If _serial is null while other fields are set, this concatenates to serial =
					// '', which matches only rows with an empty serial.
					sql = sql + "  where serial = '" + _serial + "' ;";
					this.ClearFields();
					return  DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Update Modem failed ").LogTextError();
					}
					return -1;
				}	
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Modem failed ").LogTextError(ex);
				}
				return -1;
			}
		}
		/// <summary>
		/// Same text as Update; when no field is set, the bare "Update modem set " is returned with
		/// no WHERE clause.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int iFlag = 0;
			sql = "Update modem set ";
			if(_serial!=null)
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				iFlag++;
			}
			if(_computer_guid!=null)
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag++;
			}
			if(_modem_name!=null)
			{
				sql += "modem_name=";
				sql = sql + "N'" + _modem_name + "',";
				iFlag++;
			}
			if(iFlag >=1)
			{
				sql = sql.Substring(0 , sql.Length-1);
				sql = sql + "  where serial = '" + _serial + "'   ;";
			}	
			return sql;
		}
		#endregion
		#region Delete Methods

		/// <summary>
		/// Deletes rows matching every non-null field joined by AND; with no field set, it returns
		/// -1 and deletes nothing.
		/// </summary>
		public virtual int Delete()
		{
 			int iFlag = 0;
			string strWhere = string.Empty;
			sql = "Delete From modem ";
			if(_serial!=null)
			{
				strWhere += " And  serial=" ;
				strWhere = strWhere +  "N'" + _serial + "'";
				iFlag ++;
			}
			if(_computer_guid!=null)
			{
				strWhere += " And  computer_guid=" ;
				strWhere = strWhere +  "N'" + _computer_guid + "'";
				iFlag ++;
			}
			if(_modem_name!=null)
			{
				strWhere += " And  modem_name=" ;
				strWhere = strWhere +  "N'" + _modem_name + "'";
				iFlag ++;
			}
 			try
			{
				if(iFlag >=1)
				{
					// getWhereString strips the "And" that leads the first term.
					strWhere = getWhereString(strWhere);
					sql = sql + " where " + strWhere + ";";
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Delete Modem failed ").LogTextError();
					}
					return -1;
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Delete Modem failed ").LogTextError(ex);
				}
				return -1;
			}
		}
		/// <summary>
		/// Returns an empty string when no field is set, instead of a DELETE without a filter.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int iFlag = 0;
			string strWhere = string.Empty;
			sql = "Delete From modem ";
			if(_serial!=null)
			{
				strWhere += " And  serial=" ;
				strWhere = strWhere +  "N'" + _serial + "'";
				iFlag ++;
			}
			if(_computer_guid!=null)
			{
				strWhere += " And  computer_guid=" ;
				strWhere = strWhere +  "N'" + _computer_guid + "'";
				iFlag ++;
			}
			if(_modem_name!=null)
			{
				strWhere += " And  modem_name=" ;
				strWhere = strWhere +  "N'" + _modem_name + "'";
				iFlag ++;
			}
 			if(iFlag >=1)
			{	
				strWhere = getWhereString(strWhere);
				sql = sql + " where " + strWhere + ";";
			}
			else
				sql = string.Empty;
			return sql;
		}
		#endregion
		#region Search Methods

		/// <summary>
		/// On an exception the failure is logged in debug mode and sdt is returned as it stands.
		/// </summary>
		public virtual DataTable Search()
		{
			int iFlag = 0;
			String strWhere=string.Empty;
			String sSQL=string.Empty;
 			if(Condition.Length>0)
			{
				sSQL="Select " + Condition+ " From modem";
			}
			else
			{
				sSQL="Select modem.*  From modem ";
			}
			if(_serial!=null)
			{
				strWhere += " And  serial=" ;
				strWhere = strWhere +  "N'" + _serial + "'";
				iFlag ++;
			}
			if(_computer_guid!=null)
			{
				strWhere += " And  computer_guid=" ;
				strWhere = strWhere +  "N'" + _computer_guid + "'";
				iFlag ++;
			}
			if(_modem_name!=null)
			{
				strWhere += " And  modem_name=" ;
				strWhere = strWhere +  "N'" + _modem_name + "'";
				iFlag ++;
			}
 			if(iFlag >=1)
			{	
				strWhere = getWhereString(strWhere);
				sSQL = sSQL + " where " + strWhere + " ";
			}
			if(OrderBy.Length>0)
			{
				sSQL = sSQL + " order by " + OrderBy;
			}
			try
			{
				this.ClearFields();
				DB.GetDataTable("Modem",sSQL,sdt);
				// A single matching row is bound straight back into the fields; with zero or
				// several rows, the fields stay cleared.
				if(sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Modem failed ").LogTextError(ex);
				}
			}
			return sdt;
		}

		/// <summary>
		/// A database null comes back as DBNull rather than null, so it passes these checks and
		/// DBNull's ToString gives "". An index outside the rows throws.
		/// </summary>
		public virtual void BindRow(int i)
		{
			this.ClearFields();
			if(sdt.Rows[i]["serial"] != null)
				_serial= utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			if(sdt.Rows[i]["computer_guid"] != null)
				_computer_guid= utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			if(sdt.Rows[i]["modem_name"] != null)
				_modem_name= utt.ReplaceInputedString(sdt.Rows[i]["modem_name"].ToString());
		}
		#endregion
		#region InsertUpdate Methods
		/// <summary>
		/// An empty serial goes straight to Insert with a generated key. Otherwise the existence
		/// check picks Insert or Update, which use whatever other fields the caller has set.
		/// </summary>
		public virtual int InsertUpdate(string serial)
		{
			int iFlag = 0;
			if(serial == null || serial.Length == 0)
			{
				return this.Insert();
			}
			string sqlCount ="";
			// Oracle has no TOP, so rownum limits the count query there.
			if(DB.ProviderName == "System.Data.OracleClient")
				sqlCount =" select COUNT(*) from modem where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
			else
				sqlCount =" select  TOP 1 COUNT(*) from modem where serial = '" + serial.Replace("'", "''") + "' ";
			try
			{
				// If the count query fails, iFlag stays 0 and the record is inserted.
				iFlag = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch(Exception ex)
			{
				
			}
 			// The key is stored with quotes doubled and without ReplaceInputedString, so "O'x"
 			// goes into the SQL literal as O''x.
 			_serial = serial.Replace("'", "''");
 			if(iFlag == 0)
			{
				return this.Insert();
			}
			else
			{
				return this.Update();
			}
		}
		/// <summary>
		/// Picks insert or update text in the same way as InsertUpdate, so it still runs the count
		/// query against the database.
		/// </summary>
		public virtual string GetInsertUpdateSql(string serial)
		{
			int iFlag = 0;
			if(serial == null || serial.Length == 0)
			{
				return this.GetInsertSQL();
			}
			string sqlCount ="";
			if(DB.ProviderName == "System.Data.OracleClient")
				sqlCount =" select COUNT(*) from modem where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
			else
				sqlCount =" select  TOP 1 COUNT(*) from modem where serial = '" + serial.Replace("'", "''") + "' ";
			try
			{
				iFlag = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch(Exception ex)
			{
				
			}
 			_serial = serial.Replace("'", "''");
 			if(iFlag == 0)
			{
				return this.GetInsertSQL();
			}
			else
			{
				return this.GetUpdateSQL();
			}
		}
		#endregion
 
		/// <summary>
		/// Resets every field to "not set", so later builders leave them out of SET and WHERE.
		/// </summary>
		public virtual void ClearFields()
		{
			_serial = null;
			_computer_guid = null;
			_modem_name = null;
		}
		/// <summary>
		/// Unlike the serial setter, this accepts null and clears the key.
		/// </summary>
		public virtual void setKey(string key)
		{
			 _serial = (key == null) ? null : utt.ReplaceInputedString(key);
		}
		/// <summary>
		/// Binds the first row of sdt whose column text equals value and returns 0; otherwise it
		/// returns -1 with fields cleared. A column name missing from sdt makes the row indexer
		/// throw.
		/// </summary>
		public virtual int BindRow(string columnName,string value)
		{
			this.ClearFields();
			int iRet = -1;
			int iLoop = 0;
 			if(sdt == null)
			{
				return iRet;
			}
			for(iLoop = 0 ; iLoop < sdt.Rows.Count;iLoop++)
			{
				if ( sdt.Rows[iLoop][columnName].ToString() == value)
				{
					BindRow(iLoop);
					iRet = 0;
					break;
				}
			}
			return iRet;
		}
		#region Update with Where
		/// <summary>
		/// A null Where falls back to matching on _serial; a non-null Where is appended verbatim
		/// with no semicolon.
		/// </summary>
		public virtual int Update(string Where)
		{
			int iFlag = 0;
			sql = "update modem set ";
			if(_serial!=null)
			{
				sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				iFlag ++;
			}
			if(_computer_guid!=null)
			{
				sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag ++;
			}
			if(_modem_name!=null)
			{
				sql += "modem_name=";
				sql = sql + "N'" + _modem_name + "',";
				iFlag ++;
			}
			if(iFlag >=1)
				sql = sql.Substring(0 , sql.Length-1);
			try
			{
				if(iFlag >=1)
				{
					if(Where != null)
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
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Update Modem failed ").LogTextError();
					}
					return -1;
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Modem failed ").LogTextError(ex);
				}
				return -1;
			}
		}
		#endregion
		#region ResultCount Methods

		/// <summary>
		/// Runs the same field filter as Search but always selects modem.* and does not clear
		/// fields. If the table has at least iRow+1 rows, Execute holds the row count and Key holds
		/// that row's column text; otherwise Execute is 0 and Key is null. For example, 3 rows with
		/// iRow 2 give Execute 3, and iRow 3 gives Execute 0.
		/// </summary>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			int iFlag = 0;
			String strWhere=string.Empty;
			String sSQL=string.Empty;
			sSQL="select modem.*  from modem ";
			if(_serial!=null)
			{
				strWhere += " And  serial=" ;
				strWhere = strWhere +  "N'" + _serial + "'";
				iFlag ++;
			}
			if(_computer_guid!=null)
			{
				strWhere += " And  computer_guid=" ;
				strWhere = strWhere +  "N'" + _computer_guid + "'";
				iFlag ++;
			}
			if(_modem_name!=null)
			{
				strWhere += " And  modem_name=" ;
				strWhere = strWhere +  "N'" + _modem_name + "'";
				iFlag ++;
			}
 			if(iFlag >=1)
			{	
				strWhere = getWhereString(strWhere);
				sSQL = sSQL + " where " + strWhere + " ";
			}
			if(OrderBy.Length>0)
			{
				sSQL = sSQL + " order by " + OrderBy;
			}
			try
			{
				DB.GetDataTable("modem",sSQL,sdt);
				if(sdt.Rows.Count >= iRow+1)
				{
					_result.Execute = sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName]!= null)
						_result.Key = sdt.Rows[iRow][columnName].ToString();
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Count Modem failed ").LogTextError(ex);
				}
			}
			return _result;
		}
		#endregion
		/// <summary>
		/// Returns 0 for an empty column name or any failure. A sum over no rows is DBNull, which
		/// Convert.ToInt32 rejects, so that also yields 0; a decimal sum is rounded to an int.
		/// </summary>
		public virtual int Sum(string columnName,string Where)
		{
			int iCount = 0;
			if(columnName == null || columnName.Length==0)
				return 0;
			string strSQL =" select sum("+columnName+") from modem where " + Where;
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(strSQL));
			}
			catch(Exception ex)
			{}
			return iCount;
		}
		public virtual int RecordCount(string Where)
		{
			int iCount = 0;
			// An empty Where returns 0 without querying, rather than counting every row.
			if(Where == null || Where.Length==0)
				return 0;
			string strSQL =" select count(*) from modem where " + Where;
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(strSQL));
			}
			catch(Exception ex)
			{}
			return iCount;
		}
		/// <summary>
		/// Runs raw SET and WHERE text and returns -1 when Conditions is empty. The object's fields
		/// are cleared even though they play no part in the statement.
		/// </summary>
		public virtual int Update(String Conditions,String Where)
		{
			int iRs =0;
			try
			{
				if(Conditions != "")
				{
					sql = "update modem set " + Conditions + " where " + Where;
					this.ClearFields();
					iRs = DB.ExecuteNonQuery(sql);
				}
				else
				{
					iRs = -1;
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Modem failed ").LogTextError(ex);
				}
				iRs = -1;
			}
			return iRs;
		}
		/// <summary>
		/// Like Search(), but takes raw WHERE text, where an empty string means no filter. The
		/// statement is stored in sql.
		/// </summary>
		public virtual DataTable Search(String Where)
		{
			if(Condition.Length>0)
			{
				sql="select " + Condition+ " from modem";
			}
			else
			{
				sql="select modem.*  from modem ";
			}
			if(Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
			{
				sql = sql + " order by " + OrderBy;
			}
			try
			{
				this.ClearFields();
				DB.GetDataTable("modem",sql,sdt);
				if(sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.File)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Modem failed ").LogTextError(ex);
				}
			}
			return sdt;
		}
		#region New Table
		/// <summary>
		/// Gives sdt the three string columns that BindRow reads by name.
		/// </summary>
		public virtual DataTable NewTable()
		{
			DataTable dt = new DataTable();	
			DataColumn dtc1 = new DataColumn("serial");
			dtc1.DataType = typeof(string);
			dt.Columns.Add(dtc1);
			DataColumn dtc2 = new DataColumn("computer_guid");
			dtc2.DataType = typeof(string);
			dt.Columns.Add(dtc2);
			DataColumn dtc3 = new DataColumn("modem_name");
			dtc3.DataType = typeof(string);
			dt.Columns.Add(dtc3);
			return dt;
		}
		#endregion
		/// <summary>
		/// StringBuilder.Replace only searches the span before the first "=", so only the leading
		/// connector is removed. For example, in " And  serial=N'A' And  modem_name=N'M'" the first
		/// "=" is at index 12, so the text becomes "   serial=N'A' And  modem_name=N'M'".
		/// </summary>
		private string getWhereString(String Where)
		{
			StringBuilder sb = new StringBuilder(Where);
			return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
	}
}
