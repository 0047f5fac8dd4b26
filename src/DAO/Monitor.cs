/*
 * Maps rows of a "monitor" table with three string columns (serial, computer_guid, monitor_name)
 * to an object and builds insert, update, delete, search, count and sum SQL by string
 * concatenation, running it through the adapter held in DB. The three private fields are both the
 * values to write and the filters: a null field is left out of SET lists and WHERE clauses. Most
 * executing methods call ClearFields before running, so callers must set the properties again
 * before the next call. Query results land in the shared table sdt, and a search returning exactly
 * one row is copied back into the fields by BindRow. Failures return -1 or the table as it stands,
 * and are logged only when DB.DebugMode is on and the database type is not the demo edition.
 */
using System;
using System.Data;
using Microsoft.Win32;
using System.Text;
using Newtonsoft.Json;

using System.Transactions;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTra.BLL.DAO;

namespace BelbeTra.BLL.DAO
{
	public class Monitor : IData
	{
		/// <summary>
		/// Adapter that runs every query; supplied by the constructor and exposed read-only through
		/// the DBAdapter property.
		/// </summary>
		private DBAdapter DB;
		/// <summary>
		/// Helper whose ReplaceInputedString is applied to every value stored through the setters,
		/// setKey, InsertUpdate and BindRow.
		/// </summary>
		private Utility utt = new Utility();
		public int Count;
		
		//Fields
		public string sql=String.Empty;
		/// <summary>
		/// Shared result table for Search, ResultCount and both BindRow overloads; GetDataTable
		/// fills this same instance rather than a new one.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Key carries the serial used by Insert or the value looked up by ResultCount; Execute
		/// carries rows affected or a row count.
		/// </summary>
		public Result _result;
		/// <summary>
		/// Appended verbatim after "order by" in Search and ResultCount when non-empty.
		/// </summary>
		public string OrderBy=String.Empty;
		/// <summary>
		/// When non-empty, replaces the select list in both Search overloads, e.g. "serial,
		/// monitor_name".
		/// </summary>
		public string Condition=String.Empty;
		private string _serial;
		private string _computer_guid;
		private string _monitor_name;

		//Constructors
		public Monitor(DBAdapter db)
		{
			Count =3;
			DB=db;
			// Building the table here gives Search and recordCount the three columns before any
			// query has run.
			sdt=this.NewTable();
		}

		//Properties
		public virtual string serial
		{
			// An unset field reads as "" here, but the SQL builders test the field itself for
			// null, so it is still left out of the statement.
			get { return ( _serial != null )? _serial:""; }
			// Null is ignored, so a field only returns to null through ClearFields or
			// setKey(null).
			set { if (value != null ) _serial = utt.ReplaceInputedString(value); }
		}		
		public virtual string computer_guid
		{
			get { return ( _computer_guid != null )? _computer_guid:""; }
			set { if (value != null ) _computer_guid = utt.ReplaceInputedString(value); }
		}		
		public virtual string monitor_name
		{
			get { return ( _monitor_name != null )? _monitor_name:""; }
			set { if (value != null ) _monitor_name = utt.ReplaceInputedString(value); }
		}		
		public virtual int recordCount
		{
			get{	return (sdt!=null)?sdt.Rows.Count:0;}
		}
		public virtual DataTable data
		{
			// A new empty table is returned when sdt is null, but it is not stored back.
			get{	return (sdt!=null)?sdt:this.NewTable();}
			set{	sdt=value;}
		}
		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
		{
			get{	return DB;}
		}
		public virtual Result result
		{
			get{	return _result;}
		}

		public virtual int Insert()
		{
			// A blank serial gets a new GUID, and _result.Key hands that generated key back to the
			// caller.
			if (_serial ==null || _serial =="" ) _serial = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _serial;

			sql="insert into monitor (serial,computer_guid,monitor_name) values (N'"+_serial+"',N'"+_computer_guid+"',N'"+_monitor_name+"');";
			try
			{		
				// Runs after the statement text is built, so the values are already in sql, but
				// the fields are empty afterwards even if execution fails.
				ClearFields();
				_result.Execute=DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
new BelbeTraSystem.ExecuteSQLCommandException(" Insert Monitor failed ").LogTextError(ex);
				}
				_result.Execute=-1;
				return _result.Execute;
			}						
		}

		/// <summary>
		/// Builds the same text as Insert without executing or clearing fields; it still generates
		/// and keeps a GUID serial when none is set.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if (_serial ==null || _serial =="" ) _serial = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _serial;
			sql="insert into monitor (serial,computer_guid,monitor_name) values (N'"+_serial+"',N'"+_computer_guid+"',N'"+_monitor_name+"');";
			return sql;
		}

		/// <summary>
		/// Each non-null field adds "col=N'value'," and i counts them; e.g. only monitor_name "X"
		/// gives "Update monitor set monitor_name=N'X'" before the WHERE on serial is added.
		/// </summary>
		public virtual int Update()
		{
			int i=0;
			sql="Update monitor set ";					
			if(_serial!=null) 
			{	sql+="serial=";
			sql+="N'"+_serial+"'"+",";
			i++;
			}
			
			if(_computer_guid!=null) 
			{	sql+="computer_guid=";
			sql+="N'"+_computer_guid+"'"+",";
			i++;
			}
			
			if(_monitor_name!=null) 
			{	sql+="monitor_name=";
			sql+="N'"+_monitor_name+"'"+",";
			i++;
			}
			
			// Drops the trailing comma left by the last SET item.
			if(i>=1)sql=sql.Substring(0,sql.Length-1);
			
			try
			{
				// With no field set nothing is run and -1 is returned, logged in debug mode.
				if (i>=1)
				{		
					sql+="  where serial = '"+_serial+"' ;";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
					{
		new BelbeTraSystem.ExecuteSQLCommandException(" Update Monitor failed ").LogTextError();
					}
					return -1;
				}	
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Update Monitor failed ").LogTextError(ex);
				}				
				return -1;
			}
		}

		/// <summary>
		/// Same text as Update without executing; with no field set it returns "Update monitor set
		/// " and no WHERE.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int i=0;
			sql="Update monitor set ";					
			if(_serial!=null) 
			{	sql+="serial=";
			sql+="N'"+_serial+"'"+",";
			i++;
			}
			
			if(_computer_guid!=null) 
			{	sql+="computer_guid=";
			sql+="N'"+_computer_guid+"'"+",";
			i++;
			}
			
			if(_monitor_name!=null) 
			{	sql+="monitor_name=";
			sql+="N'"+_monitor_name+"'"+",";
			i++;
			}
			
			if(i>=1)sql=sql.Substring(0,sql.Length-1);
			
			if (i>=1)
			{		
				sql+="  where serial = '"+_serial+"'   ;";
			}
			return sql;
		}
		
		/// <summary>
		/// Each non-null field adds " And  col=N'value'", and getWhereString removes the leading
		/// And; serial "A" and name "B" yield " where    serial=N'A' And  monitor_name=N'B';".
		/// </summary>
		public virtual int Delete()
		{
			int i=0;
			string w_cmd=String.Empty;
			sql="Delete From monitor ";
			if(_serial!=null) 
			{	w_cmd+=" And  serial=";
			w_cmd+="N'"+_serial+"'";
			i++;
			}
			if(_computer_guid!=null) 
			{	w_cmd+=" And  computer_guid=";
			w_cmd+="N'"+_computer_guid+"'";
			i++;
			}
			if(_monitor_name!=null) 
			{	w_cmd+=" And  monitor_name=";
			w_cmd+="N'"+_monitor_name+"'";
			i++;
			}
			try
			{
				// An object with no field set deletes nothing and returns -1, so no unfiltered
				// delete is issued.
				if (i>=1)
				{		
					w_cmd=getWhereString(w_cmd);		
					sql+=" where "+w_cmd+";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
					{
		new BelbeTraSystem.ExecuteSQLCommandException(" Delete Monitor failed ").LogTextError();
					}
									
					return -1;
				}	
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Delete Monitor failed ").LogTextError(ex);
				}
			
				return -1;
			}
		}
		
		/// <summary>
		/// Returns an empty string instead of -1 when no filter field is set.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int i=0;
			string w_cmd=String.Empty;
			sql="Delete From monitor ";
			if(_serial!=null) 
			{	w_cmd+=" And  serial=";
			w_cmd+="N'"+_serial+"'";
			i++;
			}
			if(_computer_guid!=null) 
			{	w_cmd+=" And  computer_guid=";
			w_cmd+="N'"+_computer_guid+"'";
			i++;
			}
			if(_monitor_name!=null) 
			{	w_cmd+=" And  monitor_name=";
			w_cmd+="N'"+_monitor_name+"'";
			i++;
			}
			if (i>=1)
			{		
				w_cmd=getWhereString(w_cmd);				
				sql+=" where "+w_cmd+";";
			}
			else
				sql = string.Empty;
			return sql;
		}	
	
		/// <summary>
		/// ANDs together every non-null field as an equality filter, then appends OrderBy; with no
		/// field set all rows are selected.
		/// </summary>
		public virtual DataTable Search()
		{
			int n=0;
			string w_cmd=String.Empty;
			string s_cmd=String.Empty;
			if (Condition.Length>0)
			{
				s_cmd = "Select "+ Condition +" From monitor";	
			}
			else
			{
				s_cmd = "Select monitor.*  From monitor ";	
			}
			if(_serial!=null)
			{
				w_cmd+=" And  serial=";
				w_cmd+="N'"+_serial+"'";
				n++;
			}
			if(_computer_guid!=null)
			{
				w_cmd+=" And  computer_guid=";
				w_cmd+="N'"+_computer_guid+"'";
				n++;
			}
			if(_monitor_name!=null)
			{
				w_cmd+=" And  monitor_name=";
				w_cmd+="N'"+_monitor_name+"'";
				n++;
			}
			if (n>=1)
			{	
				w_cmd = getWhereString(w_cmd);
				s_cmd+=" where "+w_cmd+" ";
			}
			if (OrderBy.Length>0)
			{
				s_cmd = s_cmd + " order by "+ OrderBy;
			}
			try
			{
				// The filter is already in s_cmd, so clearing here loses nothing; the fields stay
				// empty unless exactly one row comes back.
				ClearFields();
				DB.GetDataTable("Monitor",s_cmd,sdt);
				if (sdt.Rows.Count==1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Search Monitor failed ").LogTextError(ex);
				}
			}
			// On an exception the table is returned in whatever state the failed call left it.
			return sdt;
		}

		/// <summary>
		/// Row i must exist or Rows[i] throws; a database NULL arrives as DBNull.Value, passes the
		/// null test and becomes an empty string.
		/// </summary>
		public virtual void BindRow(int i)
		{
			this.ClearFields();
			if(sdt.Rows[i]["serial"] !=null) 
			{
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}
			if(sdt.Rows[i]["computer_guid"] !=null) 
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
			if(sdt.Rows[i]["monitor_name"] !=null) 
			{
				_monitor_name = utt.ReplaceInputedString(sdt.Rows[i]["monitor_name"].ToString());
			}
		}

		/// <summary>
		/// A blank serial goes straight to Insert with a new GUID; otherwise a count query on
		/// serial chooses Insert (0) or Update (any match), keeping the other fields as currently
		/// set.
		/// </summary>
		public virtual int InsertUpdate(string serial)
		{
			int rowsAffected=0;
			if (serial == null || serial.Length == 0)
			{
				return Insert();
			}
			serial = utt.ReplaceInputedString(serial);
			string sSQL = "";
			// Oracle has no TOP, so rownum limits the row there.
			if (DB.ProviderName=="System.Data.OracleClient"){
			sSQL = " select COUNT(*) from monitor where serial = '" + serial + "' and rownum <= 1 ";
			}else{
			sSQL = " select  TOP 1 COUNT(*) from monitor where serial = '" + serial + "' ";
			}
			try{
			// An exception leaves rowsAffected at 0, which sends the call to Insert.
			rowsAffected = Convert.ToInt32(DB.ExecuteScalar(sSQL));
			}catch(Exception){}
			if(rowsAffected==0)
			{
				_serial=serial;
				return Insert();
			}
			_serial=serial;
			return Update();
		}

		/// <summary>
		/// Returns the statement text instead of running it, but still queries the database to
		/// choose between insert and update.
		/// </summary>
		public virtual string GetInsertUpdateSql(string serial)
		{
			int rowsAffected=0;
			if (serial == null || serial.Length == 0)
			{
				return GetInsertSQL();
			}
			serial = utt.ReplaceInputedString(serial);
			string sSQL = "";
			if (DB.ProviderName=="System.Data.OracleClient"){
			sSQL = " select COUNT(*) from monitor where serial = '" + serial + "' and rownum <= 1 ";
			}else{
			sSQL = " select  TOP 1 COUNT(*) from monitor where serial = '" + serial + "' ";
			}
			try{
			rowsAffected = Convert.ToInt32(DB.ExecuteScalar(sSQL));
			}catch(Exception){}
			if(rowsAffected==0)
			{
				_serial=serial;
				return GetInsertSQL();
			}
			_serial=serial;
			return GetUpdateSQL();
		}

		public virtual void ClearFields()
		{
			_serial=null;_computer_guid=null;_monitor_name=null;
		}

		/// <summary>
		/// Sets only serial, leaving the other two fields as they are.
		/// </summary>
		public virtual void setKey(string key)
		{
			_serial = (key == null) ? null : utt.ReplaceInputedString(key);
		}

	    /// <summary>
	    /// Linear scan of sdt comparing each row's text in columnName to value; binds the first
	    /// match and returns 0, otherwise returns -1 with the fields cleared.
	    /// </summary>
	    public virtual int BindRow(string columnName,string value)
		{
			this.ClearFields();
			int RowsAffected = -1;
			int i=0;
			if (sdt == null) return RowsAffected;
			for(i=0;i<sdt.Rows.Count;i++)
			{
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					this.BindRow(i);
					RowsAffected=0;
					break;
				}
			}
			return RowsAffected;
		}

		/// <summary>
		/// Like Update, but a non-null Where is appended verbatim without a terminating semicolon;
		/// null falls back to matching on serial.
		/// </summary>
		public virtual int Update(string Where)
		{
			int i=0;
			sql="update monitor set ";					
			if(_serial!=null) 
			{	sql+="serial=";
			sql+="N'"+_serial+"'"+",";
			i++;
			}
			
			if(_computer_guid!=null) 
			{	sql+="computer_guid=";
			sql+="N'"+_computer_guid+"'"+",";
			i++;
			}
			
			if(_monitor_name!=null) 
			{	sql+="monitor_name=";
			sql+="N'"+_monitor_name+"'"+",";
			i++;
			}
			
			if(i>=1)sql=sql.Substring(0,sql.Length-1);
			
			try
			{
				if (i>=1)
				{		
					if(Where != null)
					{
						sql+=" where "+Where;
					}
					else
					{
						sql+="  where serial = '"+_serial+"' ;";
					}
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
					{
		new BelbeTraSystem.ExecuteSQLCommandException(" Update Monitor failed ").LogTextError();
					}
					return -1;
				}	
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Update Monitor failed ").LogTextError(ex);
				}
				return -1;
			}
		}

		/// <summary>
		/// Uses the same filter as Search but does not clear fields; with 3 rows and iRow 2,
		/// Execute is 3 and Key is row 2's value, while iRow 3 leaves Execute 0 and Key null.
		/// </summary>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			_result = new Result();
			_result.Key=null;
			_result.Execute=0;
			int n=0;
			string w_cmd=String.Empty;
			string s_cmd=String.Empty;
			s_cmd = "select monitor.*  from monitor ";
			if(_serial!=null)
			{
				w_cmd+=" And  serial=";
				w_cmd+="N'"+_serial+"'";
				n++;
			}
			if(_computer_guid!=null)
			{
				w_cmd+=" And  computer_guid=";
				w_cmd+="N'"+_computer_guid+"'";
				n++;
			}
			if(_monitor_name!=null)
			{
				w_cmd+=" And  monitor_name=";
				w_cmd+="N'"+_monitor_name+"'";
				n++;
			}
			if (n>=1)
			{	
				w_cmd = getWhereString(w_cmd);
				s_cmd+=" where "+w_cmd+" ";
			}
			if (OrderBy.Length>0)
			{
				s_cmd = s_cmd + " order by "+ OrderBy;
			}
			try
			{
				DB.GetDataTable("monitor",s_cmd,sdt);				
				if (sdt.Rows.Count>=(iRow + 1))
				{
					_result.Execute=sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName] != null)
					{
						_result.Key =sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Count Monitor failed ").LogTextError(ex);
				}
			}
			return _result;
		}

		/// <summary>
		/// Where is appended verbatim; an empty columnName returns 0 unqueried, and a query error
		/// or a NULL sum also ends as 0 because the exception is swallowed.
		/// </summary>
		public virtual int Sum(string columnName,string Where)
		{
			int RowsAffected=0;
			if (columnName == null || columnName.Length == 0) return 0;
			string sSQL = " select sum("+columnName+") from monitor where "+Where;
			try{
			RowsAffected = Convert.ToInt32(DB.ExecuteScalar(sSQL));
			}catch(Exception){}
			return RowsAffected;
		}

		/// <summary>
		/// An empty Where returns 0 without querying, so this cannot count the whole table.
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int RowsAffected=0;
			if (Where == null || Where.Length == 0) return 0;
			string sSQL = " select count(*) from monitor where "+Where;
			try{
			RowsAffected = Convert.ToInt32(DB.ExecuteScalar(sSQL));
			}catch(Exception){}
			return RowsAffected;
		}

		/// <summary>
		/// Both SET and WHERE text come from the caller unchanged; an empty Conditions returns -1
		/// without running anything.
		/// </summary>
		public virtual int Update(string Conditions,string Where)
		{
			int RowsAffected=0;
			
			try
			{
				if (Conditions != "" )
				{	
					sql="update monitor set " + Conditions + " where "+ Where;
					ClearFields();
					RowsAffected = DB.ExecuteNonQuery(sql);
				}
				else
				{
					RowsAffected = -1;
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Update Monitor failed ").LogTextError(ex);
				}
				RowsAffected =-1;
			}
			return RowsAffected;
		}

		/// <summary>
		/// An empty Where selects all rows; this overload writes the statement into the public sql
		/// field, unlike Search().
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			if (Condition.Length>0)
			{
				sql = "select "+Condition+" from monitor";	
			}
			else
			{
				sql = "select monitor.*  from monitor ";	
			}
			if(Where != "" )
			{
				sql+=" where "+Where+" ";
			}
			if (OrderBy.Length>0)
			{
				sql = sql + " order by "+ OrderBy;
			}
			try
			{
				ClearFields();
				
				DB.GetDataTable("monitor",sql,sdt);
				if (sdt.Rows.Count==1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception ex)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.DemoEdition)
				{
		new BelbeTraSystem.ExecuteSQLCommandException(" Search Monitor failed ").LogTextError(ex);
				}
			}
			return sdt;
		}

		/// <summary>
		/// Column names here must match those read by BindRow and filtered by the SQL builders.
		/// </summary>
		public virtual DataTable NewTable()
		{
			DataTable pTable = new DataTable();
			DataColumn pColumn;
			
			pColumn = new DataColumn("serial");
			pColumn.DataType = typeof(System.String);
			pTable.Columns.Add(pColumn);
			
			pColumn = new DataColumn("computer_guid");
			pColumn.DataType = typeof(System.String);
			pTable.Columns.Add(pColumn);
			
			pColumn = new DataColumn("monitor_name");
			pColumn.DataType = typeof(System.String);
			pTable.Columns.Add(pColumn);
			
			return pTable;
		}

		private string getWhereString(string Where)
		{
			System.Text.StringBuilder strWhere = new System.Text.StringBuilder(Where);
			// Removes "And" only in the span before the first "=", so just the leading connector
			// goes and later ones remain.
			return strWhere.Replace("And","",0,Where.IndexOf("=")).ToString();	
		}
	}
}
