/*
 * Maps one row of the services table (serial, computer_guid, services_type) to three nullable
 * string fields and turns them into SQL text that is run through a DBAdapter. Setters, BindRow and
 * InsertUpdate fill the fields. Insert, Update, Delete and Search build SQL from whichever fields
 * are non-null, run it, and then reset the fields with ClearFields. The Get…SQL methods build the
 * same text without running it. The DataTable sdt keeps the last result set, and when a search
 * returns exactly one row, that row is copied back into the fields. The public sql, Condition and
 * OrderBy strings are shared by all calls, and ClearFields does not reset them.
 */
using System;
using BelbeTraSystem.Data;
using System.Data;
using System.Text;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Summary description for services.
	/// </summary>
	public class Services : IData
	{
		#region private action form database	
		
		//Database adapter			
		private DBAdapter DB;
		//Count of properties			
		public int Count;
		//CustomDataSet			
		private DataTable sdt = null;
        /// <summary>
        /// Every value that enters a field, from a setter, setKey, InsertUpdate or a loaded row,
        /// goes through utt.ReplaceInputedString.
        /// </summary>
        Utility utt = new Utility();
		//Properties			
		string _serial;
		/// <summary>
		/// A null backing field means "not set", which is different from an empty string: Update,
		/// Delete and Search include a column only when its field is non-null.
		/// </summary>
		string _computer_guid;
		string _services_type;

		//SQl Stament
		public string sql = string.Empty;
		/// <summary>
		/// OrderBy is added as an ORDER BY clause, and Condition replaces the select list in both
		/// Search overloads. Both keep their value across calls until the caller changes them.
		/// </summary>
		public string OrderBy = string.Empty;
		public string Condition = string.Empty;


		/// <summary>
		/// Count is fixed at 3 to match the three mapped columns. sdt starts as an empty table with
		/// those columns, so recordCount and the BindRow overloads have a table to read before any
		/// search.
		/// </summary>
		public Services(DBAdapter db)
		{			
			Count = 3;			
			DB = db;
			sdt = NewTable();				
		}		
		/// <summary>		
		///	key
		/// </summary>				
		public virtual string serial 
		{
			// The getter hides the difference between null and empty by returning "", so a caller
			// cannot tell from the property whether the field will be used in a filter.
			get	{   			
				if( _serial != null )									
					return _serial;										
				return ""; 
			}
			// Assigning null is ignored, so the only way to unset a field is ClearFields.
			set	{								
				if (value != null)
					_serial = utt.ReplaceInputedString(value);
			}
		}		
		/// <summary>		
		///		
		/// </summary>				
		public virtual string computer_guid 
		{
			get	{   			
				if( _computer_guid != null )									
					return _computer_guid;										
				return ""; 
			}
			set	{								
				if (value != null)
					_computer_guid = utt.ReplaceInputedString(value);
			}
		}		
        /// <summary>		
        ///		
        /// </summary>				
        public virtual string services_type
        {
            get
            {
                if (_services_type != null)
                    return _services_type;
                return "";
            }
            set
            {
                if (value != null)
                    _services_type = utt.ReplaceInputedString(value);
            }
        }			
		
			

		/// <summary>		
		///	RecordCount in DataTable
		/// </summary>				
		public virtual int recordCount
		{
			// Reports the rows held in sdt from the last search or assignment. It does not query
			// the database.
			get	{   			
				if (sdt != null)
					return sdt.Rows.Count;
				else
					return 0;
			}
		}
		/// <summary>		
		///	set Whole DataTable
		/// </summary>				
		public virtual DataTable data
		{
			// When sdt is null, the getter returns a new empty table from NewTable but does not
			// store it.
			get	{   			
				if (sdt != null)
					return sdt;
				else
					return NewTable();
			}
			// A table set here replaces sdt, and later BindRow calls read their column values by
			// name from it.
			set	{								
				sdt = value;
			}
		}
		/// <summary>		
		///	DBAdapter
		/// </summary>				
		public virtual DBAdapter DBAdapter
		{
			get	{   			
				return DB;
			}			
		}

		/// <summary>
		/// Insert and ResultCount replace this object, and GetInsertSQL and GetInsertUpdateSql also
		/// overwrite it. Update and Delete leave it as it was.
		/// </summary>
		public Result _result;
		/// <summary>		
		///	Result
		/// </summary>				
		public virtual Result result
		{
			get	{   			
				return _result;
			}			
		}
		
		/// <summary>
		/// Insert new record to database
		/// </summary>
		/// <returns></returns>
		public virtual int Insert()
		{
			// An insert always needs a key: a missing or empty serial gets a new GUID string,
			// which is also stored in _result.Key so the caller can read the generated key.
			if( _serial == null || _serial == "" )
			{
				_serial = Guid.NewGuid().ToString();
			}		
			_result = new Result();
			_result.Key = _serial;
		
			// All three values are written as N'…' literals. A field still null at this point is
			// concatenated as an empty string, giving N''.
			sql = "insert into services (serial,computer_guid,services_type) values (" + "N'" + _serial + "'" + "," + "N'" + _computer_guid + "'" + "," + "N'" + _services_type + "'" + ");";
			try
			{
				// The fields are cleared after the SQL text is built and before it runs, so they
				// are empty afterwards whether the execution succeeds or fails.
				ClearFields();										
				_result.Execute = DB.ExecuteNonQuery(sql);										
				return _result.Execute;
			}
			catch( Exception Ex )
			{
				// Failures are written to the text log only when the adapter is in debug mode and
				// its database type is known. In every other case the error is only shown by the
				// -1 return.
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Insert Services failed ");								
					e.LogTextError(Ex);
				}
				_result.Execute = -1;
				return _result.Execute;
			}					
		}				
		/// <summary>
		/// Get Insert sql
		/// </summary>
		/// <returns></returns>
		public virtual string GetInsertSQL()
		{
			// Generates a GUID key and resets _result in the same way as Insert, but does not
			// execute the SQL or clear the fields, so the fields can still be used after the text
			// is returned.
			if( _serial == null || _serial == "" )
			{
				_serial = Guid.NewGuid().ToString();
			}		
			_result = new Result();
			_result.Key = _serial;
			
			sql = "insert into services (serial,computer_guid,services_type) values (" + "N'" + _serial + "'" + "," + "N'" + _computer_guid + "'" + "," + "N'" + _services_type + "'" + ");";
			return sql;
		}
		
		
		/// <summary>
		/// Update record base on serial
		/// </summary>
		/// <returns></returns>
		public virtual int Update()
		{			
			// i counts how many columns were added to the SET list. Zero means there is nothing to
			// update.
			int i=0;            			
			sql = "Update services set ";
			
			
			// A non-null serial is also written into the SET list, so the row's key is set to its
			// current value.
			if( _serial != null )
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				i++;
			}
			if( _computer_guid != null )
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				i++;
			}
			if( _services_type != null )
			{
				sql += "services_type=";
				sql += "N'" + _services_type + "',";
				i++;
			}
			// Removes the comma that follows the last SET item, for example
			// "serial=N'a',services_type=N'b'," becomes "serial=N'a',services_type=N'b'".
			if( i >= 1 ) sql = sql.Substring(0,sql.Length-1);
			
			try
			{
				if( i >= 1 )
				{
					// The row is matched on the current _serial, written here without the N
					// prefix. The fields are cleared only on this path, and on the no-columns path
					// they keep their values.
					sql = sql + "  where serial = '" + _serial + "' ;";					
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// With no non-null field, nothing is executed, the fields are left as they
					// were and the method returns -1.
					if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
					{
						BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Update Services failed ");								
						e.LogTextError();
					}
					return -1;
				}
			}
			catch( Exception Ex )
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Update Services failed ");								
					e.LogTextError(Ex);
				}
				return -1;
			}					
								
		}
		/// <summary>
		/// Get Update sql
		/// </summary>
		/// <returns></returns>
		public virtual string GetUpdateSQL()
		{
			// Builds the same statement as Update without running it or clearing the fields. If no
			// field is set, the returned text is only "Update services set ".
			int i=0;            			
			sql = "Update services set ";
			
			
			if( _serial != null )
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				i++;
			}
			if( _computer_guid != null )
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				i++;
			}
			if( _services_type != null )
			{
				sql += "services_type=";
				sql += "N'" + _services_type + "',";
				i++;
			}
			if( i >= 1 ) 
            {
                sql = sql.Substring(0,sql.Length-1);
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }
						
			return sql;
			
		}
		
		/// <summary>
		/// Delete Recore base on field 1
		/// </summary>
		/// <returns></returns>
		public virtual int Delete()
		{
			// Every non-null field becomes an equality condition combined with AND. For example,
			// serial "a" and services_type "t" give "serial=N'a' And services_type=N't'".
			int i=0;
			string sWHERE = string.Empty;			
			sql = "Delete From services ";
			
			if( _serial != null )
			{
				sWHERE += " And  serial";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _serial + "'" + "";
				i++;
			}
			if( _computer_guid != null )
			{
				sWHERE += " And  computer_guid";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _computer_guid + "'" + "";
				i++;
			}
			if( _services_type != null )
			{
				sWHERE += " And  services_type";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _services_type + "'" + "";
				i++;
			}
			

			try
			{
				if( i>= 1) 
				{
					// getWhereString removes the leading " And" that the first condition added.
					sWHERE = getWhereString(sWHERE);					
					sql = sql + " where " + sWHERE + ";";															
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
					{
						BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Services failed ");								
						e.LogTextError();
					}
					return -1;
				}
			}
			catch(  Exception Ex )
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Services failed ");								
					e.LogTextError(Ex);
				}
				return -1;
			}					
		}
		/// <summary>
		/// Get Delete Sql
		/// </summary>
		/// <returns></returns>
		public virtual string GetDeleteSQL()
		{
			int i=0;
			string sWHERE = string.Empty;			
			sql = "Delete From services ";
			
			if( _serial != null )
			{
				sWHERE += " And  serial";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _serial + "'" + "";
				i++;
			}
			if( _computer_guid != null )
			{
				sWHERE += " And  computer_guid";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _computer_guid + "'" + "";
				i++;
			}
			if( _services_type != null )
			{
				sWHERE += " And  services_type";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _services_type + "'" + "";
				i++;
			}
			

			// When no field is set, an empty string is returned instead of a statement.
			if( i>= 1) 
			{
				sWHERE = getWhereString(sWHERE);					
				sql = sql + " where " + sWHERE + ";";														
			}
			else
				sql = string.Empty;
			
			return sql;
		}
		
		
		/// <summary>
		/// Select Record
		/// </summary>
		/// <returns></returns>
		public virtual DataTable Search()
		{
			// Uses the same AND filter as Delete, built from the non-null fields. With no field
			// set, it selects the whole table.
			int iWhere=0;			
			string sWHERE = string.Empty;			
			string strToken = string.Empty;
			
			// A non-empty Condition is used as the select list, for example "serial,
			// services_type".
			if( Condition.Length > 0 ) 
				strToken = "Select "+Condition+" From services";
			else
				strToken = "Select services.*  From services ";
			
			

			if( _serial != null )
			{
				sWHERE += " And  serial";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _serial + "'" + "";
				iWhere++;
			}
			if( _computer_guid != null )
			{
				sWHERE += " And  computer_guid";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _computer_guid + "'" + "";
				iWhere++;
			}
			if( _services_type != null )
			{
				sWHERE += " And  services_type";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _services_type + "'" + "";
				iWhere++;
			}
			

			if( iWhere>= 1) 
			{
				sWHERE = getWhereString(sWHERE);					
				strToken = strToken + " where " + sWHERE + " ";
			}
			if( OrderBy.Length > 0 ) strToken = strToken + " order by " + OrderBy;			
			try
			{
				// Clearing the fields before loading lets a one-row result leave exactly that
				// row's values in the fields, while zero or several rows leave them empty.
				ClearFields();
				// sdt is handed to the adapter to be filled, and the same table object is returned
				// to the caller. An error is only logged, so the caller still receives sdt.
				DB.GetDataTable("Services",strToken,sdt);				
				if( sdt.Rows.Count == 1)
					BindRow(0);				
			}
			catch(  Exception Ex )
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Search Services failed ");								
					e.LogTextError(Ex);
				}
			}			
			return sdt;			
							
		}

				
		
		/// <summary>
		/// Bind Row of custom dataset
		/// </summary>
		/// <param name="i"></param>
		public virtual void BindRow(int i)
		{		
			// Clears the fields, then copies the three columns of row i into them through
			// ReplaceInputedString. An index outside the table throws out of this method.
			ClearFields();										
			// DataRow cells hold DBNull.Value rather than null, so a NULL column passes this check
			// and becomes "" through ToString.
			if( sdt.Rows[i]["serial"] != null )
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			if( sdt.Rows[i]["computer_guid"] != null )
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			if( sdt.Rows[i]["services_type"] != null )
				_services_type = utt.ReplaceInputedString(sdt.Rows[i]["services_type"].ToString());
		}
		
		
		/// <summary>
		/// Insert new or update existing record depend on field serial
		/// </summary>
		/// <param name="serial"></param>
		/// <returns></returns>
		public virtual int InsertUpdate(string serial)
		{
			int flag = 0;						
			// An empty or null serial cannot be looked up, so the record is always inserted with a
			// generated key.
			if(serial==null || serial.Length==0) return Insert();
			serial = utt.ReplaceInputedString(serial);
			string sql="";
			// Checks whether the key exists. ROWNUM limits the row for the Oracle provider, and
			// TOP 1 is used for every other provider.
			if (DB.ProviderName == "System.Data.OracleClient")
				sql = " select COUNT(*) from services where serial = '" + serial + "' and rownum <= 1 ";
			else
				sql = " select  TOP 1 COUNT(*) from services where serial = '" + serial + "' ";
			// If the existence query throws, flag stays 0 and the method goes on to insert.
			try
			{
				flag = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch(Exception)
			{				
			}
			// The key is put into _serial before the call so that Insert keeps it and does not
			// generate a GUID, and so that Update uses it in its WHERE clause.
			_serial = serial;
			if(flag==0) return Insert();			
			return Update();
		}
		
		/// <summary>
		/// Get Insert or update sql
		/// </summary>
		/// <param name="serial"></param>
		/// <returns></returns>
		public virtual string GetInsertUpdateSql(string serial)
		{
			// Runs the same existence query as InsertUpdate, but returns GetInsertSQL or
			// GetUpdateSQL text instead of executing it. It still needs a working DB connection
			// for the check.
			int flag = 0;						
			if(serial==null || serial.Length==0) return GetInsertSQL();
			serial = utt.ReplaceInputedString(serial);
			string sql="";
			if (DB.ProviderName == "System.Data.OracleClient")
				sql = " select COUNT(*) from services where serial = '" + serial + "' and rownum <= 1 ";
			else
				sql = " select  TOP 1 COUNT(*) from services where serial = '" + serial + "' ";
			try
			{
				flag = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch(Exception)
			{				
			}
			_serial = serial;						
			if(flag==0) return GetInsertSQL();			
			return GetUpdateSQL();
		}


		
		/// <summary>
		/// Clear value of field
		/// </summary>
		public virtual void ClearFields()
		{
			// Resets all three fields to null, their "not set" state. sql, Condition, OrderBy, sdt
			// and _result are left unchanged.
			_serial = null;
			_computer_guid = null;
			_services_type = null;
		}
		
		/// <summary>
		/// Set key for class while it do not have a right key
		/// </summary>
		/// <param name="key"></param>
		public virtual void setKey(string key)
		{	
			// Sets only the key field. A null key unsets it.
			_serial = key == null ? null : utt.ReplaceInputedString(key);
			return;
		}
				
		/// <summary>
		/// Bind row into data table base on field Column Name
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public virtual int BindRow(string columnName,string value)
		{					
			// Looks through sdt for the first row whose columnName text equals value and binds it.
			// It returns 0 when a row matches and -1 when no row matches or sdt is null, and the
			// fields are cleared in every case.
			ClearFields();							
			int flag = -1;
			int i = 0;			
			if (sdt ==null) return flag;			
			for(i=0;i<sdt.Rows.Count;i++)
			{
				// A columnName that is not in the table makes the DataTable indexer throw.
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					flag = 0;
					break;
				}
			}
			return flag;
		}
				
		/// <summary>
		/// Update a record into database base on bind data with Where Condition
		/// </summary>
		/// <returns></returns>
		public virtual int Update(string Where)
		{
            // Builds the same SET list as Update(). A caller-supplied Where replaces the WHERE
            // clause that matches on serial.
            int i=0;            			
			sql = "update services set ";
						
			
			if( _serial != null )
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				i++;
			}
			if( _computer_guid != null )
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				i++;
			}
			if( _services_type != null )
			{
				sql += "services_type=";
				sql += "N'" + _services_type + "',";
				i++;
			}
			if( i >= 1 ) sql = sql.Substring(0,sql.Length-1);
			
			try
			{
				if( i >= 1 )
				{
					// Where is added after " where " exactly as given, and only null makes the
					// method fall back to matching on _serial.
					if(Where != null)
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
					if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
					{
						BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Update Services failed ");								
						e.LogTextError();
					}
					return -1;
				}
			}
			catch( Exception Ex )
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Update Services failed ");								
					e.LogTextError(Ex);
				}
				return -1;
			}									
		}				
		
		/// <summary>
		/// Runs the field-based search into sdt and reads one cell. For example, with 3 rows and
		/// iRow 2, Execute is 3 and Key is the third row's columnName value. With iRow 3, Execute
		/// stays 0 and Key stays null.
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow)
		{	
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			

			int iWhere=0;			
			string sWHERE = string.Empty;			
			string strToken = string.Empty;
			
			// Unlike Search, this query ignores Condition and does not clear the fields, so the
			// same filter can be reused for later calls.
			strToken = "select services.*  from services ";			

			if( _serial != null )
			{
				sWHERE += " And  serial";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _serial + "'" + "";
				iWhere++;
			}
			if( _computer_guid != null )
			{
				sWHERE += " And  computer_guid";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _computer_guid + "'" + "";
				iWhere++;
			}
			if( _services_type != null )
			{
				sWHERE += " And  services_type";
				sWHERE += "=";
				sWHERE = sWHERE + "N'" + _services_type + "'" + "";
				iWhere++;
			}
			

			if( iWhere>= 1) 
			{
				sWHERE = getWhereString(sWHERE);					
				strToken = strToken + " where " + sWHERE + " ";
			}
			if( OrderBy.Length > 0 ) strToken = strToken + " order by " + OrderBy;			
			try
			{				
				DB.GetDataTable("services",strToken,sdt);				
				if( sdt.Rows.Count >= iRow+1 )
				{
					_result.Execute = sdt.Rows.Count;
					if( sdt.Rows[iRow][columnName] != null )
						_result.Key = sdt.Rows[iRow][columnName].ToString();
				}					

			}
			catch(  Exception Ex )
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Count Services failed ");								
					e.LogTextError(Ex);
				}
			}	
					
			return _result;
		}
		
		/// <summary>
		/// Sum(field_name) of all records as a() where ;
		/// </summary>
		/// <param name="columnName"></param>
		/// <param name="Where"></param>
		/// <returns></returns>
		public virtual int Sum(string columnName, string Where)
		{
			// Returns 0 when columnName is empty and also on any failure. A SUM over no rows
			// returns DBNull, which Convert.ToInt32 cannot convert, so that case also ends up as
			// 0.
			int flag = 0;
			if (columnName == null || columnName.Length == 0) return 0;
			
			string Command = " select sum(" + columnName + ") from services where " +  Where;
			try
			{				
				// Convert.ToInt32 rounds a fractional sum to the nearest integer instead of
				// truncating it.
				flag = Convert.ToInt32(DB.ExecuteScalar(Command));				
			}
			catch(Exception)
			{				
			}
			return flag;
		}
		
		/// <summary>
		/// Count(*) of all record as () where ;
		/// </summary>
		/// <param name="Where"></param>
		/// <returns></returns>
		public virtual int RecordCount(string Where)
		{
			int flag = 0;
			// An empty filter returns 0 without running a query, so counting the whole table needs
			// a condition that is always true.
			if (Where == null || Where.Length == 0) return 0;
			
			string Command = " select count(*) from services where " +  Where;
			try
			{
				flag = Convert.ToInt32(DB.ExecuteScalar(Command));				
			}
			catch(Exception)
			{
				
			}
			return flag;
		}
						
		/// <summary>
		/// Update multi data in table(s)
		/// </summary>
		/// <param name="Where"></param>
		/// <param name="Conditions"></param>
		/// <returns></returns>
		public virtual int Update(string Conditions, string Where)
		{			
			int i = 0;
			try
			{
				// Conditions is the SET text exactly as given, for example "services_type=N'x'".
				// An empty string returns -1 without running anything.
				if( Conditions != "")
				{
					sql = "update services set " + Conditions + " where " + Where;					
					ClearFields();					
					i = DB.ExecuteNonQuery(sql);
				}
				else
				{
					i = -1;
				} 
			}
			catch 
			(
				Exception Ex
			)
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Update Services failed ");								
					e.LogTextError(Ex);
				}
				i = -1;
			}
			return i;
		}
		
		/// <summary>
		/// Search into Database with sql wheres
		/// </summary>
		/// <param name="Where"></param>
		/// <returns></returns>
		public virtual DataTable Search(string Where)
		{			
			// Builds the same select list as the other Search overload, but the WHERE text comes
			// from the caller and the fields are ignored. An empty Where loads the whole table.
			if (Condition.Length > 0) 
				sql = "select " + Condition + " from services";
			else
				sql = "select services.*  from services ";
			if (Where != "") sql = sql + " where " + Where + " ";
			if(OrderBy.Length>0) sql = sql + " order by " + OrderBy;
			
			try
			{
				ClearFields();						
				DB.GetDataTable("services",sql,sdt);				
				// As with the other Search overload, a single-row result is copied into the
				// fields.
				if( sdt.Rows.Count == 1)
					BindRow(0);
			}
			catch (Exception Ex)
			{
				if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.NotKnown )
				{
					BelbeTraSystem.ExecuteSQLCommandException e = new BelbeTraSystem.ExecuteSQLCommandException(" Search Services failed ");								
					e.LogTextError(Ex);
				}
			}			
			return sdt;				
		}



        /// <summary>
        /// Create new custom dataset
        /// </summary>
        /// <returns></returns>
        public virtual DataTable NewTable()
        {
            // Creates a table with the three mapped columns as strings, in the same order as the
            // fields, so BindRow can read them by name.
            DataTable dt = new DataTable();

            DataColumn DC1 = new DataColumn("serial");
            DC1.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(DC1);

            DataColumn DC2 = new DataColumn("computer_guid");
            DC2.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(DC2);

            DataColumn DC3 = new DataColumn("services_type");
            DC3.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(DC3);

            return dt;
        }

        /// <summary>
        /// Removes each "And" before the first "=". For example, " And  serial=N'a' And
        /// computer_guid=N'b'" becomes "   serial=N'a' And  computer_guid=N'b'", and later ANDs are
        /// kept.
        /// </summary>
        private string getWhereString(string Where)
		{
			StringBuilder sb = new StringBuilder(Where);
			return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
		#endregion
	}
}
