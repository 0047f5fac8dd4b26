/*
 * Maps rows of an "ip" table with three text columns (serial, computer_guid, ip_address) onto one
 * object whose fields serve both as values to write and as filters to match. Setters pass non-null
 * input through utt.ReplaceInputedString before storing it. Insert, Update, Delete, Search and
 * ResultCount build SQL text from whichever fields are non-null and run it through the DBAdapter.
 * Most of them call ClearFields afterwards, so the next operation starts with nothing set. Query
 * results go into the shared table sdt, and when exactly one row comes back BindRow copies its
 * values into the fields. The Get...SQL methods build the same statements without running them.
 */
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// Ip
    /// </summary>
    public class Ip : IData{
		
		/// <summary>
		/// Adapter passed to the constructor; every query in the class runs through it, and the
		/// DBAdapter property exposes it.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;  

		
		public int Count ;

		//[data table]
		private DataTable sdt;

		//[result]
		public Result _result;
		
		//[sql]
		public string sql = string.Empty;
		
		//[order by]
		public string OrderBy = string.Empty; //查询排序 

		//[condition]
		public string Condition = string.Empty; //查询条件

		/// <summary>
		/// Applied to every value given to a property setter or to setKey.
		/// </summary>
		Utility utt = new Utility();
		
		#region Constructs
		
		/// <summary>
        /// Recommended Constructor 
        /// </summary>
        public Ip(BelbeTraSystem.Data.DBAdapter db)
        {
    		Count = 3;
			DB = db;
			// Starting with the empty three-column schema lets recordCount return 0 and
			// BindRow(string, string) scan safely before any search has run.
			sdt = NewTable();
        }
        #endregion

		#region Object Properties

		private string _serial;
			
				/// <summary>
				/// serial
				/// </summary>
				public virtual string serial
				{
					get
					{
					    // Returns "" for an unset field, but the SQL builders test the backing
					    // field for null, so "" here does not mean the field will be written or
					    // filtered.
					    if (_serial != null)
					    {
					        return _serial;
					    }
					    return "";
					}
					set
					{
					    // A null assignment is ignored rather than clearing the field; only
					    // ClearFields, setKey(null) or an executed operation reset it to null.
					    if (value != null )
					    {
					        _serial = utt.ReplaceInputedString(value);
					    }
					}
				}
				
		private string _computer_guid;
			
				/// <summary>
				/// computer_guid
				/// </summary>
				public virtual string computer_guid
				{
					get
					{
					    if (_computer_guid != null)
					    {
					        return _computer_guid;
					    }
					    return "";
					}
					set
					{
					    if (value != null )
					    {
					        _computer_guid = utt.ReplaceInputedString(value);
					    }
					}
				}
				
		private string _ip_address;
			
				/// <summary>
				/// ip_address
				/// </summary>
				public virtual string ip_address
				{
					get
					{
					    if (_ip_address != null)
					    {
					        return _ip_address;
					    }
					    return "";
					}
					set
					{
					    if (value != null )
					    {
					        _ip_address = utt.ReplaceInputedString(value);
					    }
					}
				}
				
				
		/// <summary>
        /// Record Count.<br>
        /// 记录总数.
        /// </summary>
		public virtual int recordCount
        {
            get
            {
                // sdt is null only if a caller assigned null through the data setter.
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
        
    	/// <summary>
        /// Data Table.<br>
        /// 表.
        /// </summary>
        public virtual DataTable data
        {
            get
            {
                if (sdt != null)
                {
                    return sdt;
                }
                else
                {
                    // The fresh table is not stored, so rows added to it are lost.
                    return NewTable();
                }
            }
            set
            {
                // Whatever table is assigned becomes what BindRow and recordCount read; with null,
                // Search and ResultCount end in their catch blocks when they touch sdt.Rows.
                sdt = value;
            }
        }
		
		/// <summary>
        /// DBAdapter .<br>
        /// 数据库适配器.
        /// </summary>
        public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
        {
            get { return DB; }
        }
        
    	/// <summary>
        /// Return result state.<br>
        /// 返回结果.
        /// </summary>
        public virtual Result result
        {
            get { return _result; }
        }
    	
    	#endregion		

		#region Insert
		
		/// <summary>
		/// Insert Ip
		/// </summary>
		public virtual int Insert(){						
			// A missing key gets a new GUID string, copied into _result.Key so the caller can
			// still read it after the fields are cleared.
			if(_serial == null|| _serial == ""){
				_serial = System.Guid.NewGuid().ToString();
			}
			_result = new Result();
            _result.Key = _serial;
            
			// Unset fields concatenate as empty text, so the row gets N'' rather than NULL for
			// them.
			sql = "insert into ip (serial,computer_guid,ip_address) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _ip_address + "');";
			try
			{
                // The statement text already holds the values, so clearing here leaves the fields
                // empty whether the insert succeeds or throws.
                ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch (Exception ex)
			{
				// Outside debug mode, or when SmartProductDBType is 0, a failure shows only as the
				// -1 return.
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Insert Ip failed ").LogTextError(ex);
				}
				
				_result.Execute = -1;
				return _result.Execute;
			}
		}
		
		/// <summary>
		/// Get Ip Insert Sql String
		/// </summary>
		public virtual string GetInsertSQL(){						
			// Same statement as Insert, but the fields are not cleared and nothing runs against
			// the database.
			if(_serial == null|| _serial == ""){
				_serial = System.Guid.NewGuid().ToString();
			}
			_result = new Result();
            _result.Key = _serial;
            
			sql = "insert into ip (serial,computer_guid,ip_address) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _ip_address + "');";
			return sql;
		}
		
		#endregion
		
		#region Update
		
		/// <summary>
		/// Update Ip
		/// </summary>
		public virtual int Update(){	
			// iFlag counts how many fields were added to the set list; zero means there is nothing
			// to update.
			int iFlag = 0;
			
			sql="Update ip set ";

			if(_serial!=null){
				sql+="serial=";
				sql += "N'" + _serial + "',";
				iFlag ++ ;
			}				
			if(_computer_guid!=null){
				sql+="computer_guid=";
				sql += "N'" + _computer_guid + "',";
				iFlag ++ ;
			}				
			if(_ip_address!=null){
				sql+="ip_address=";
				sql += "N'" + _ip_address + "',";
				iFlag ++ ;
			}				
			
			if (iFlag >= 1)
			{
				// Drops the trailing comma, e.g. "Update ip set serial=N'a'," becomes "Update ip
				// set serial=N'a'".
				sql = sql.Substring(0, sql.Length - 1);
			}
			
			try{			
			    if(iFlag>=1){
				    // The row is matched on _serial itself, so serial is also written back as its
				    // own value; if _serial is null while other fields are set, the match is
				    // against an empty string.
				    sql=sql+"  where serial = '"+_serial+"' ;";
                    ClearFields();
				    return DB.ExecuteNonQuery(sql);
			    }else {
			    	// With no fields set, returns -1 without contacting the database and without
			    	// clearing the fields.
			    	if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
			    	{
			    		new BelbeTraSystem.ExecuteSQLCommandException(" Update Ip failed ").LogTextError();
			    	}
			    	
			    	return -1;
			    }
			}catch(Exception ex){
				
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Ip failed ").LogTextError(ex);
				}
				
				return -1;
			}
		}
		
		/// <summary>
		/// Get Ip Update Sql String
		/// </summary>
		public virtual string GetUpdateSQL(){	
			int iFlag = 0;
			
			// Unlike Update, when no field is set the text returned is just "Update ip set " with
			// no where clause.
			sql="Update ip set ";

			if(_serial!=null){
				sql+="serial=";
				sql += "N'" + _serial + "',";
				iFlag ++ ;
			}				
			if(_computer_guid!=null){
				sql+="computer_guid=";
				sql += "N'" + _computer_guid + "',";
				iFlag ++ ;
			}				
			if(_ip_address!=null){
				sql+="ip_address=";
				sql += "N'" + _ip_address + "',";
				iFlag ++ ;
			}				
			
			if (iFlag >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				sql = sql + "  where serial = '" + _serial + "'   ;";
			}
			
			return sql;
		}
		
		#endregion

		#region Delete
		
		/// <summary>
		/// Delete Ip
		/// </summary>
		public virtual int Delete(){		
			// Every non-null field becomes an ANDed equality, e.g. only ip_address "x" yields "
			// And  ip_address=N'x'", which getWhereString turns into "   ip_address=N'x'".
			int iFlag = 0;                
			string sqlWhere = string.Empty;
			sql="Delete From ip ";

			if(_serial!=null){
			  sqlWhere += " And  serial=";
				sqlWhere += "N'" + _serial + "'";
				iFlag ++ ;
			}	
			if(_computer_guid!=null){
			  sqlWhere += " And  computer_guid=";
				sqlWhere += "N'" + _computer_guid + "'";
				iFlag ++ ;
			}	
			if(_ip_address!=null){
			  sqlWhere += " And  ip_address=";
				sqlWhere += "N'" + _ip_address + "'";
				iFlag ++ ;
			}	
		
			try
			{
			    // With no fields set, nothing is deleted and -1 is returned instead of running a
			    // delete with no where clause.
			    if (iFlag >= 1)
			    {
                    sqlWhere = getWhereString(sqlWhere);
				    sql = sql+" where "+sqlWhere+";";
                    ClearFields();
				    return DB.ExecuteNonQuery(sql);
			    }
			    else
			    {
			    	if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
			    	{
			    		new BelbeTraSystem.ExecuteSQLCommandException(" Delete Ip failed ").LogTextError();
			    	}
			    	
			    	return -1;
			    }
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Delete Ip failed ").LogTextError(ex);
				}
				
				return -1;
			}
		}
		
		/// <summary>
		/// Get Ip Delete Sql String
		/// </summary>
		public virtual string GetDeleteSQL(){		
			// Returns an empty string, not a statement, when no field is set.
			int iFlag = 0;                
			string sqlWhere = string.Empty;
			sql="Delete From ip ";

			if(_serial!=null){
			  sqlWhere += " And  serial=";
				sqlWhere += "N'" + _serial + "'";
				iFlag ++ ;
			}	
			if(_computer_guid!=null){
			  sqlWhere += " And  computer_guid=";
				sqlWhere += "N'" + _computer_guid + "'";
				iFlag ++ ;
			}	
			if(_ip_address!=null){
			  sqlWhere += " And  ip_address=";
				sqlWhere += "N'" + _ip_address + "'";
				iFlag ++ ;
			}	
		
			if (iFlag >= 1)
			{
                sqlWhere = getWhereString(sqlWhere);
				sql = sql+" where "+sqlWhere+";";
			}
			else
				sql = string.Empty;
			
			return sql;
		}
		
		#endregion
		
		#region Search
		
		/// <summary>
		/// Search Ip, query by field.
		/// </summary>
		public virtual DataTable Search(){		
			int iFlag = 0;
			string sqlWhere = string.Empty;
			string sqlField = string.Empty;
			
			// Condition chooses the selected columns; the non-null fields below become the where
			// filters.
			if (Condition.Length > 0)
			{
				sqlField = "Select " + Condition + " From ip";
			}else{
				sqlField = "Select ip.*  From ip ";
			}
			if(_serial!=null){
			  sqlWhere += " And  serial=";
				sqlWhere += "N'" + _serial + "'";
				iFlag ++ ;
			}	
			if(_computer_guid!=null){
			  sqlWhere += " And  computer_guid=";
				sqlWhere += "N'" + _computer_guid + "'";
				iFlag ++ ;
			}	
			if(_ip_address!=null){
			  sqlWhere += " And  ip_address=";
				sqlWhere += "N'" + _ip_address + "'";
				iFlag ++ ;
			}	
			
			if (iFlag >= 1)
			{
                sqlWhere = getWhereString(sqlWhere);
				sqlField = sqlField + " where " + sqlWhere + " ";
			}
		
			if (OrderBy.Length > 0)
			{
				sqlField = sqlField + " order by " + OrderBy;
			}

			try
			{
                // Fields are reset before the query; afterwards they hold values only if exactly
                // one row matched.
                ClearFields();
				DB.GetDataTable("Ip", sqlField, sdt);
				
				// With zero or several rows the fields stay null; callers then pick a row with
				// BindRow or read data.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Ip failed ").LogTextError(ex);
				}
			}
			// Errors are swallowed, so the returned table may still hold rows from an earlier
			// query.
			return sdt;
		}
		
		/// <summary>
		/// Search data, bind property by index.
		/// </summary>
		public virtual void BindRow(int i)
		{
            // Copies row i into the fields; an index outside sdt.Rows throws from the row
            // collection.
            ClearFields();
		    
						// A database NULL arrives as DBNull, which is not null and whose ToString
						// gives "", so the field becomes "" and will act as a filter or value in
						// later statements.
						if (sdt.Rows[i]["serial"] != null)
            {
                // Single quotes are doubled so the value can go straight back into SQL literals,
                // e.g. O'Neil becomes O''Neil; the getters then return the doubled form.
                _serial = sdt.Rows[i]["serial"].ToString().Replace("'", "''");
            }
            
						if (sdt.Rows[i]["computer_guid"] != null)
            {
                _computer_guid = sdt.Rows[i]["computer_guid"].ToString().Replace("'", "''");
            }
            
						if (sdt.Rows[i]["ip_address"] != null)
            {
                _ip_address = sdt.Rows[i]["ip_address"].ToString().Replace("'", "''");
            }
                  
		}
		#endregion
		
		#region Insert/Update
		
		/// <summary>
		/// Insert/Update Ip
		/// </summary>
		public virtual int InsertUpdate(string serial){
			
			// An empty key goes straight to Insert, which generates a GUID; otherwise an existence
			// check chooses Insert or Update.
			int recordProperty = 0;
			
			if(serial == null || serial.Length == 0){
				return Insert();
            }

            string sqlCheck = string.Empty;
            // Oracle limits the count query with rownum, and other providers use TOP 1.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sqlCheck = " select COUNT(*) from ip where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sqlCheck = " select  TOP 1 COUNT(*) from ip where serial = '" + serial.Replace("'", "''") + "' ";
            }

            try 
            {
                // If the check throws, recordProperty stays 0 and the call falls through to
                // Insert.
                recordProperty = Convert.ToInt32(DB.ExecuteScalar(sqlCheck));
            } 
            catch (Exception) 
            {
            }
            // The given key replaces _serial with quotes doubled, bypassing ReplaceInputedString,
            // and is then used by Insert or as the Update match.
            _serial = serial.Replace("'", "''");
            if(recordProperty == 0){
                return Insert();
            }
            return Update();
        }
        
        /// <summary>
		/// Get Ip Insert/Update Sql String
		/// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {

            // Makes the same insert-or-update choice as InsertUpdate and still queries the
            // database for it, but returns the statement text instead of running it.
            int recordProperty = 0;

            if (serial == null || serial.Length == 0)
            {
                return GetInsertSQL();
            }
            
            string sqlCheck = string.Empty;
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sqlCheck = " select COUNT(*) from ip where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sqlCheck = " select  TOP 1 COUNT(*) from ip where serial = '" + serial.Replace("'", "''") + "' ";
            }

            try
            {
                recordProperty = Convert.ToInt32(DB.ExecuteScalar(sqlCheck));
            }
            catch (Exception)
            {
            }
            _serial = serial.Replace("'", "''");
            if (recordProperty == 0)
            {
                return GetInsertSQL();
            }
            return GetUpdateSQL();
        }
		
		
		#endregion

		#region  ClearFields
        
        /// <summary>
        /// ClearFields
        /// </summary>
        public virtual void ClearFields()
        {
              			
         	// Null marks a field as unset: it is left out of set lists, filters and the Update
         	// match.
         	_serial=null;
         			
         	_computer_guid=null;
         			
         	_ip_address=null;
         			
        }
		
        #endregion

        # region KeySet
		public virtual void setKey(string key){
			// Sets only the key field, leaving the other fields as they were.
			_serial=(key == null) ? null : utt.ReplaceInputedString(key);
		}
		#endregion
		

		# region BindRow Not Key
		/// <summary>
		/// Scans sdt from the first row and binds the first row whose column text equals value;
		/// returns 0 on a match and -1 when nothing matches or sdt is null, with the fields cleared
		/// either way.
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{        
		    ClearFields();            
			int iResult = -1;
			
		    if (sdt == null)	return iResult;
		
		    for(int i=0;i<sdt.Rows.Count;i++){
		    
		    	// An unknown column name throws from the DataRow indexer and is not caught here.
		    	if(sdt.Rows[i][columnName].ToString() == value){			
					BindRow(i);
					iResult = 0;
		    		break;
				}
		    }
		    return iResult;
		}
		# endregion

        # region Update
         
		/// <summary>
		/// Builds the same set list as Update() but matches rows with the caller's Where text when
		/// it is not null.
		/// </summary>
		public virtual int Update(string Where)
		{
			int iFlag = 0;
			
			sql="update ip set ";

			if(_serial!=null){
				sql+="serial=";
				sql += "N'" + _serial + "',";
				iFlag ++ ;
			}				
			if(_computer_guid!=null){
				sql+="computer_guid=";
				sql += "N'" + _computer_guid + "',";
				iFlag ++ ;
			}				
			if(_ip_address!=null){
				sql+="ip_address=";
				sql += "N'" + _ip_address + "',";
				iFlag ++ ;
			}				
			
			if (iFlag >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
			
			try
			{
				if (iFlag >= 1)
				{
				    if (Where != null)
                    {
                        // The caller's text is appended as-is, with no terminating semicolon
                        // added.
                        sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql = sql + "  where serial = '" + _serial + "' ;";
                    }
                    ClearFields();
					return DB.ExecuteNonQuery(sql);
				}else {
					
					if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Update Ip failed ").LogTextError();
					}
					
					return -1;
				}
			}
			catch (Exception ex)
			{
				
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Ip failed ").LogTextError(ex);
				}
				
				return -1;
			}
		}
		#endregion
        
		
		#region ResultCount

		/// <summary>
		/// Get key by record line index
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow)
		{

		  // Execute is 0 and Key null unless a row at index iRow exists.
		  _result = new Result();
		  _result.Key = null;
		  _result.Execute = 0;

			int iFlag = 0;
			string sqlWhere = string.Empty;
			string sqlField = string.Empty;
			
			// Unlike Search, the fields are not cleared before or after this query, so they stay
			// set as filters.
			sqlField = "select ip.*  from ip ";
			if(_serial!=null){
                sqlWhere += " And  serial=";
				sqlWhere += "N'" + _serial + "'";
				iFlag ++ ;
			}	
			if(_computer_guid!=null){
                sqlWhere += " And  computer_guid=";
				sqlWhere += "N'" + _computer_guid + "'";
				iFlag ++ ;
			}	
			if(_ip_address!=null){
                sqlWhere += " And  ip_address=";
				sqlWhere += "N'" + _ip_address + "'";
				iFlag ++ ;
			}	
			
			if (iFlag >= 1)
			{
                sqlWhere = getWhereString(sqlWhere);
				sqlField = sqlField + " where " + sqlWhere + " ";
			}			
			
			if (OrderBy.Length > 0)
			{
				sqlField = sqlField + " order by " + OrderBy;
			}

		  try{
		   DB.GetDataTable("ip",sqlField, sdt);
		   
		   // With 3 rows, iRow 2 passes (3 >= 3) and reads row 2, while iRow 3 fails (3 >= 4) and
		   // returns Execute 0; a negative iRow passes this test, then throws on the row lookup,
		   // leaving Execute set to the row count.
		   if(sdt.Rows.Count >= iRow+1){
			_result.Execute = sdt.Rows.Count;
			// A DBNull cell passes this test and yields an empty Key.
			if (sdt.Rows[iRow][columnName] != null)                                             
	   		{ 
	    		_result.Key = sdt.Rows[iRow][columnName].ToString();	        			
	   		}
			}
		  }catch(Exception ex){
		  	if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
		  	{
		  		new BelbeTraSystem.ExecuteSQLCommandException(" Count Ip failed ").LogTextError(ex);
		  	}
		  }
		  return _result;
		}
		#endregion
		
		#region Sum.
		/// <summary>
		/// Get sum of data
		/// </summary>
		public virtual int Sum(string columnName, string Where)
		{
			// Returns 0 for an empty column name, for a failed query, and for a sum over no rows,
			// since Convert.ToInt32 throws on the DBNull result and the exception is caught.
			int iResult = 0;
			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}
			// The column name and Where are inserted as given; a null Where leaves "where " with
			// nothing after it, which ends in the catch and returns 0.
			string sqlSum = " select sum(" + columnName + ") from ip where " + Where;
			
			try 
			{
			    // Convert.ToInt32 rounds fractional sums to the nearest integer, with halves going
			    // to the even value.
			    iResult = Convert.ToInt32(DB.ExecuteScalar(sqlSum));
			} 
			catch (Exception) 
			{
			}
			return iResult;
		}
		#endregion
		
		#region Count.
		/// <summary>
		/// Get count of data
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int iResult = 0;
			// An empty filter returns 0 instead of counting the whole table.
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}
			string sqlCount = " select count(*) from ip where " + Where;
			
			try 
			{
			    iResult = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			} 
			catch (Exception) 
			{
			}
			return iResult;
		}
		#endregion
		
		#region Update By Where Condition
		
		/// <summary>
		/// Update collection by where condition
		/// </summary>
		public virtual int Update(string Conditions, string Where)
		{
            // Uses the caller's set clause and filter as given and ignores the fields, but still
            // clears them before running.
            int e = 0;
			
			try
			{
				// An empty Conditions string returns -1; a null one passes this test and produces
				// "update ip set  where ...", which fails and returns -1.
				if (Conditions != "")
				{
					 sql="update ip set "+Conditions+" where "+ Where;
                     ClearFields();
					 e = DB.ExecuteNonQuery(sql);
				}
                else
                {
                    e = -1;
                }
			}
            catch(Exception ex)
            {   
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Ip failed ").LogTextError(ex);
				}
				e = -1;
            }
			return e;
		}
		
		#endregion
		
		#region Search By Where Condition
		/// <summary>
		/// Search collection by where condition, optional field.
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			// Builds into the shared sql field rather than a local, so sql afterwards holds this
			// query.
			if (Condition.Length > 0)
			{
				sql = "select " + Condition + " from ip";
			}
			else
			{
				sql = "select ip.*  from ip ";
			}
			// An empty Where selects every row; a null Where passes this test and yields " where
			// ", which fails and returns the previous table contents.
			if (Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
			if (OrderBy.Length > 0)
			{
				sql = sql + " order by " + OrderBy;
			}			

			try{
                ClearFields();
				DB.GetDataTable("ip", sql, sdt);
				
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}catch(Exception ex){
				if (DB.DebugMode && ((int)(DB.SmartProductDBType) != 0))
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Ip failed ").LogTextError(ex);
				}
			}
			return sdt;
		}
		#endregion

		#region NewTable
		
		/// <summary>
		/// Get new DataTable, is a replica of ip
		/// </summary>
		public virtual DataTable NewTable(){
			// Builds the three string columns, with the same names that BindRow reads from.
			DataTable dt = new DataTable();
						
			DataColumn serial = new DataColumn("serial");
			serial.DataType = typeof(System.String);
			dt.Columns.Add(serial);
						
			DataColumn computer_guid = new DataColumn("computer_guid");
			computer_guid.DataType = typeof(System.String);
			dt.Columns.Add(computer_guid);
						
			DataColumn ip_address = new DataColumn("ip_address");
			ip_address.DataType = typeof(System.String);
			dt.Columns.Add(ip_address);
						
			return dt;		
		}
		
		#endregion
        #region private method

        private string getWhereString(string Where)
        {
           System.Text.StringBuilder sb =  new System.Text.StringBuilder( Where);
           // Removes "And" only within the text before the first "=", so only the leading
           // connector goes, e.g. " And  serial=N'a' And  ip_address=N'b'" becomes "   serial=N'a'
           // And  ip_address=N'b'".
           return  sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
          
        }

        #endregion
	}
}
