/*
 * Maps rows of the printer table onto five string fields, and builds and runs SQL through the
 * DBAdapter by joining those field values into statement text. Each field doubles as value and
 * filter: a non-null field becomes a SET item or an AND condition, and a null field is left out.
 * The shared table sdt holds the last query result, which recordCount, data, both BindRow
 * overloads and ResultCount read. Most executing methods call ClearFields before running, so
 * afterwards the fields are null unless a search found exactly one row and BindRow refilled them.
 * Failures come back as -1, 0 or an unchanged table, and are logged only when DB.DebugMode is on
 * and the database type is not Empty.
 */
using System;
using System.Text;
using System.Data;

using BelbeTraSystem.Data;
using BelbeTraSystem;
namespace BelbeTra.BLL.DAO
{	
	public class Printer: IData
	{

			/// <summary>
			/// Adapter that runs every statement; it comes from the constructor and is exposed
			/// through the DBAdapter property.
			/// </summary>
			private DBAdapter DB;

			public int Count;			
			/// <summary>
			/// Result table built by NewTable in the constructor, filled by GetDataTable in both
			/// Search overloads and ResultCount, and replaced by the data setter.
			/// </summary>
			private DataTable sdt;
			private Utility utt = new Utility();
			/// <summary>
			/// Set by Insert, GetInsertSQL and ResultCount; Key holds the record's serial, or a
			/// column value in ResultCount.
			/// </summary>
			public Result _result;
			/// <summary>
			/// Last statement built by the insert, update, delete and Search(string) methods;
			/// InsertUpdate and GetInsertUpdateSql declare a local of the same name that hides it.
			/// </summary>
			public string sql= string.Empty;			
			/// <summary>
			/// Appended verbatim after "order by" by both Search overloads and ResultCount when
			/// non-empty.
			/// </summary>
			public string OrderBy = string.Empty;
			/// <summary>
			/// When non-empty, replaces the column list in both Search overloads: "serial,
			/// printer_name" gives "Select serial, printer_name From printer".
			/// </summary>
			public string Condition = string.Empty;

			#region 属性模块	
			
			/// <summary>
			/// A null backing field means "not set" and is skipped by the update, delete and search
			/// builders; an empty string still counts as set and yields serial=N''.
			/// </summary>
			private string _serial;
			private string _computer_guid;
			private string _printer_name;
			private string _printer_port;
			private string _default_printer;
			#endregion	
			
			#region "构造模块" 
 			public Printer(DBAdapter db)
 			{			
                Count = 5;
                DB = db;
                sdt = NewTable();
 			}
			#endregion 
						
			#region 属性调用部分
			//[serial]
			public virtual string serial{
				// Null reads back as "", so the property cannot tell an unset field from an empty
				// one; the SQL builders read the backing fields to keep that difference.
				get{
					if(  _serial == null ){
						return "";
					}else return _serial; 
				}
				// Null is ignored, so assigning null never unsets a field; only ClearFields or
				// setKey(null) do that.
				set{
                    if (value != null)
                    {
                        _serial = utt.ReplaceInputedString(value);
                    }
				}
			}

			//[computer_guid]
			public virtual string computer_guid{
				get{
					if(  _computer_guid == null ){
						return "";
					}else return _computer_guid; 
				}
				set{
                    if (value != null)
                    {
                        _computer_guid = utt.ReplaceInputedString(value);
                    }
				}
			}

			//[printer_name]
			public virtual string printer_name{
				get{
					if(  _printer_name == null ){
						return "";
					}else return _printer_name; 
				}
				set{
                    if (value != null)
                    {
                        _printer_name = utt.ReplaceInputedString(value);
                    }
				}
			}

			//[printer_port]
			public virtual string printer_port{
				get{
					if(  _printer_port == null ){
						return "";
					}else return _printer_port; 
				}
				set{
                    if (value != null)
                    {
                        _printer_port = utt.ReplaceInputedString(value);
                    }
				}
			}

			//[default_printer]
			public virtual string default_printer{
				get{
					if(  _default_printer == null ){
						return "";
					}else return _default_printer; 
				}
				set{
                    if (value != null)
                    {
                        _default_printer = utt.ReplaceInputedString(value);
                    }
				}
			}

            /// <summary>
            /// Row count of the last loaded table, or 0 when sdt has been set to null.
            /// </summary>
            public virtual int recordCount
            {
                get
                {
                    if (sdt != null){
                        return sdt.Rows.Count;
                    }else
                        return 0;
                }
            }

            public virtual DataTable data
            {
                get
                {
                    // When sdt is null, a new empty table is returned without being stored, so
                    // each read yields a fresh object.
                    if (sdt != null)
                    {
                        return sdt;
                    }else
                        return NewTable();
                }
                set
                {
                    // Null is accepted; BindRow(string, string) then returns -1 at once.
                    sdt = value;
                }
            }

            public virtual DBAdapter DBAdapter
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

            #endregion
			
			//插入记录
			public virtual int Insert()
			{
				
				// A missing serial gets a new GUID string, and _result.Key records it so the
				// caller can read the generated key.
				if( _serial == null || _serial == ""){
						   _serial =System.Guid.NewGuid().ToString();
				}
				_result = new Result();
				_result.Key = _serial;
				// Null fields join as empty text, so they are stored as N'' rather than NULL.
				sql = "insert into printer (serial,computer_guid,printer_name,printer_port,default_printer) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _printer_name + "',N'" + _printer_port + "',N'" + _default_printer + "');" ;
				try{
					
					// Fields are cleared before execution, so they are empty afterwards even if
					// the statement fails.
					ClearFields();
					// Execute holds ExecuteNonQuery's return; the catch sets it to -1.
					_result.Execute = DB.ExecuteNonQuery(sql);
					return _result.Execute;
				}catch( Exception ex ){
				   if( DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty )
				        {
				            new ExecuteSQLCommandException(" Insert Printer failed ").LogTextError(ex);
				        }
				   _result.Execute = -1;
				   return _result.Execute;
				}
			}
			
			//获取添加记录的SQL语句
			public virtual string GetInsertSQL()
			{
					   // Builds the same statement as Insert but neither runs it nor clears
					   // fields, so a generated GUID stays in _serial and a second call reuses it.
					   if(  _serial == null || _serial == ""){
						   _serial =System.Guid.NewGuid().ToString();
					   }
					   _result = new Result();
					   _result.Key = _serial;
					   sql = "insert into printer (serial,computer_guid,printer_name,printer_port,default_printer) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _printer_name + "',N'" + _printer_port + "',N'" + _default_printer + "');" ;
					   return sql;
			}
			
			//更新记录
			public virtual int Update(){
				   // iF counts the set fields; a count of zero means there is nothing to update.
				   int iF=0;
				   sql = "Update printer set ";
				   if( _serial != null ){
					   sql += "serial=" ;
					   sql += "N'"+_serial + "',";
					   iF ++;
				   }
				   if( _computer_guid != null ){
					   sql += "computer_guid=" ;
					   sql += "N'"+_computer_guid + "',";
					   iF ++;
				   }
				   if( _printer_name != null ){
					   sql += "printer_name=" ;
					   sql += "N'"+_printer_name + "',";
					   iF ++;
				   }
				   if( _printer_port != null ){
					   sql += "printer_port=" ;
					   sql += "N'"+_printer_port + "',";
					   iF ++;
				   }
				   if( _default_printer != null ){
					   sql += "default_printer=" ;
					   sql += "N'"+_default_printer + "',";
					   iF ++;
				   }
				   if(iF >= 1){
					  // Drops the trailing comma: with only printer_name "P1" set, this yields
					  // "Update printer set printer_name=N'P1'".
					  sql = sql.Substring(0,sql.Length - 1);
				   }
				   try{
				       if( iF >= 1 ){
				           // The row is matched on _serial; if _serial is null the clause reads
				           // serial = ''. When serial is set it also appears in the SET list,
				           // assigning the key to itself.
				           sql +=   "  where serial = '" + _serial + "' ;" ;
				           ClearFields();
                           int fd = DB.ExecuteNonQuery(sql);
                           return fd;
				       }else{
				           // With no fields set, no statement runs and -1 is returned.
				           if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				           {
				               new ExecuteSQLCommandException(" Update Printer failed ").LogTextError();
				           }
				           return -1;
				       }
				   }catch( Exception ex ){
				       if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				       {
				           new ExecuteSQLCommandException(" Update Printer failed ").LogTextError(ex);
				       }
				       return -1;
				   }
				
			}
			
			//获取修改记录的SQL语句
			public virtual string GetUpdateSQL(){
				       // Same text as Update, but without running it or clearing fields; with no
				       // field set it returns the bare "Update printer set " with no WHERE clause.
				       int iF=0;
					   sql = "Update printer set ";
					   if( _serial != null ){
						   sql += "serial=" ;
						   sql += "N'"+_serial + "',";
						   iF ++;
					   }
					   if( _computer_guid != null ){
						   sql += "computer_guid=" ;
						   sql += "N'"+_computer_guid + "',";
						   iF ++;
					   }
					   if( _printer_name != null ){
						   sql += "printer_name=" ;
						   sql += "N'"+_printer_name + "',";
						   iF ++;
					   }
					   if( _printer_port != null ){
						   sql += "printer_port=" ;
						   sql += "N'"+_printer_port + "',";
						   iF ++;
					   }
					   if( _default_printer != null ){
						   sql += "default_printer=" ;
						   sql += "N'"+_default_printer + "',";
						   iF ++;
					   }
					   if(iF >= 1){
						  sql = sql.Substring(0,sql.Length - 1);
				          sql +=   "  where serial = '" + _serial + "'   ;" ;
					   }
					   return sql;
			}
			
			//根据属性条件删除记录
			public virtual int Delete(){
				// Every non-null field becomes an AND condition; with none set nothing is deleted
				// and -1 is returned, so this method never issues an unfiltered delete.
				int iF=0;
				string strWhere=string.Empty;
				sql = "Delete From printer ";
				if(_serial != null){
						strWhere += " And  serial=";
						strWhere += "N'"+_serial +"'"; 
						iF ++;
				}
				if(_computer_guid != null){
						strWhere += " And  computer_guid=";
						strWhere += "N'"+_computer_guid +"'"; 
						iF ++;
				}
				if(_printer_name != null){
						strWhere += " And  printer_name=";
						strWhere += "N'"+_printer_name +"'"; 
						iF ++;
				}
				if(_printer_port != null){
						strWhere += " And  printer_port=";
						strWhere += "N'"+_printer_port +"'"; 
						iF ++;
				}
				if(_default_printer != null){
						strWhere += " And  default_printer=";
						strWhere += "N'"+_default_printer +"'"; 
						iF ++;
				}
				try{
				    if( iF >= 1 ){
				       // Removes the leading "And" so the clause starts with the first condition.
				       strWhere = getWhereString(strWhere);
				       sql = sql + " where " + strWhere + ";";
				       ClearFields();
				       return DB.ExecuteNonQuery(sql);
				    }else{
				        if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				        {
				            new ExecuteSQLCommandException(" Delete Printer failed ").LogTextError();
				        }
				       return -1;
				    }
				}catch( Exception ex ){
				    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				    {
				        new ExecuteSQLCommandException(" Delete Printer failed ").LogTextError(ex);
				    }
				    return -1;
				}
				
			}
			
			//获取删除记录的SQL语句
			public virtual string GetDeleteSQL()
			{
				// Returns an empty string when no field is set, and leaves the fields untouched.
				int iF=0;
				string strWhere=string.Empty;
				sql = "Delete From printer ";
				if(_serial != null){
						strWhere += " And  serial=";
						strWhere += "N'"+_serial +"'"; 
						iF ++;
				}
				if(_computer_guid != null){
						strWhere += " And  computer_guid=";
						strWhere += "N'"+_computer_guid +"'"; 
						iF ++;
				}
				if(_printer_name != null){
						strWhere += " And  printer_name=";
						strWhere += "N'"+_printer_name +"'"; 
						iF ++;
				}
				if(_printer_port != null){
						strWhere += " And  printer_port=";
						strWhere += "N'"+_printer_port +"'"; 
						iF ++;
				}
				if(_default_printer != null){
						strWhere += " And  default_printer=";
						strWhere += "N'"+_default_printer +"'"; 
						iF ++;
				}
				if(iF >= 1){
				   strWhere = getWhereString(strWhere);
				   sql = sql + " where " + strWhere + ";";
				}
				else
				   sql = string.Empty;
				return sql;
			}
			
			//根据属性条件查询记录，结果集是一个DataTable
			public virtual DataTable Search()
			{
				int iF=0;
				string strWhere=string.Empty;
                string qrySelect = string.Empty;
				if (Condition.Length > 0)
                {
                    qrySelect = "Select " + Condition + " From printer";
                }
                else
                {
                    qrySelect = "Select printer.*  From printer ";
                }
				if(_serial != null){
						strWhere += " And  serial=";
						strWhere += "N'"+_serial +"'"; 
						iF ++;
				}
				if(_computer_guid != null){
						strWhere += " And  computer_guid=";
						strWhere += "N'"+_computer_guid +"'"; 
						iF ++;
				}
				if(_printer_name != null){
						strWhere += " And  printer_name=";
						strWhere += "N'"+_printer_name +"'"; 
						iF ++;
				}
				if(_printer_port != null){
						strWhere += " And  printer_port=";
						strWhere += "N'"+_printer_port +"'"; 
						iF ++;
				}
				if(_default_printer != null){
						strWhere += " And  default_printer=";
						strWhere += "N'"+_default_printer +"'"; 
						iF ++;
				}
				// With no field set there is no WHERE clause and every row is selected.
				if(iF >= 1){
				    strWhere = getWhereString(strWhere);
				    qrySelect = qrySelect +  " where " + strWhere + " ";
				}
                if (OrderBy.Length > 0)
                {
                    qrySelect = qrySelect + " order by " + OrderBy;
                }
				try{
				   // Clearing first means that afterwards the fields are null or hold the single
				   // matched row.
				   ClearFields();
				   DB.GetDataTable("Printer", qrySelect, sdt);
				   // Only an exactly-one-row result is bound; zero or several rows leave every
				   // field null.
				   if(sdt.Rows.Count == 1){
					   BindRow(0);
				   }
				}catch( Exception ex ){
				    // Exceptions are logged at most and swallowed; sdt is returned as it stands.
				    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				    {
				        new ExecuteSQLCommandException(" Search Printer failed ").LogTextError(ex);
				    }
				}
				return sdt;
			}
		
	
			
			//根据DataTable的行索引向属性赋值
			public virtual void BindRow(int i)
			{
	
                // Clears, then copies each column of row i. The index must be within sdt.Rows or
                // the indexer throws. A DBNull cell is not null and its ToString is "", so such a
                // column yields an empty field rather than a null one.
                ClearFields();
				
				if (sdt.Rows[i]["serial"] != null ){
					_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
				}

				if (sdt.Rows[i]["computer_guid"] != null ){
					_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
				}

				if (sdt.Rows[i]["printer_name"] != null ){
					_printer_name = utt.ReplaceInputedString(sdt.Rows[i]["printer_name"].ToString());
				}

				if (sdt.Rows[i]["printer_port"] != null ){
					_printer_port = utt.ReplaceInputedString(sdt.Rows[i]["printer_port"].ToString());
				}

				if (sdt.Rows[i]["default_printer"] != null ){
					_default_printer = utt.ReplaceInputedString(sdt.Rows[i]["default_printer"].ToString());
				}

				
			}
		
			//根据记录是否存在而插入或更新
			public virtual int InsertUpdate(string serial)
			{
				// An empty or null serial skips the lookup and inserts under a new GUID.
				int count=0;
				if(  serial == null || serial.Length == 0 ){
 					return Insert();
				}	
				string sql = "";
				// The provider name selects Oracle's rownum limit or the TOP 1 form; either way
				// COUNT(*) returns one row, 0 when the serial is absent.
				if (DB.ProviderName == "System.Data.OracleClient")
				{
				    sql = " select COUNT(*) from printer where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
				}else  sql = " select  TOP 1 COUNT(*) from printer where serial = '" + serial.Replace("'", "''") + "' " ;		
				try{
				
					 // If the lookup throws, count stays 0 and the record is inserted.
					 count = Convert.ToInt32(DB.ExecuteScalar(sql));
					
				}catch( Exception ex ){
				
				}
				
				// Stores the key with single quotes doubled; other fields set earlier still feed
				// the Insert or Update that follows.
				_serial = serial.Replace("'", "''");
				if( count ==  0){
					return Insert();
				}
				return Update();
			}
			
			//获取修改或自动生成记录的SQL语句，如果记录存在，则仅更新修改值否则添加一个GUID为键的可用值
			public virtual string GetInsertUpdateSql(string serial){
				// Same lookup and branch as InsertUpdate, but returns the insert or update text
				// instead of running it; these builders leave the fields set.
				int count = 0;
				if(  serial == null || serial.Length == 0 ){
 					return GetInsertSQL();
				}	
				string sql = "";
				if (DB.ProviderName == "System.Data.OracleClient")
				{
				    sql = " select COUNT(*) from printer where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
				}
				else sql = " select  TOP 1 COUNT(*) from printer where serial = '" + serial.Replace("'", "''") + "' " ;		
				try{
				
					 count = Convert.ToInt32(DB.ExecuteScalar(sql));
					
				}catch( Exception ex ){
				
				}	
				_serial = serial.Replace("'", "''");
				if( count ==  0){
					return  GetInsertSQL();
				}
				return GetUpdateSQL();		
			}

			//清空属性模块
			public virtual void ClearFields()
			{
				// Sets every field to null, which the builders read as "not set".
				_serial = null;
				_computer_guid = null;
				_printer_name = null;
				_printer_port = null;
				_default_printer = null;	
			}
			
			public virtual void setKey(string key)
			{
				// Sets only the key, with single quotes doubled, so a following Update, Delete or
				// Search filters on serial alone if the other fields are null.
				_serial = (key == null) ? null : key.Replace("'", "''");
			}
			
			public virtual int BindRow(string columnName, string value)
			{
                // Fields are cleared even when no row matches.
                ClearFields();
				int iF=-1;
				int i=0;
				if(sdt == null){
					return iF;
				}
				// Binds the first row whose column text equals value and returns 0, or -1 if none
				// matches. A column name missing from sdt makes the row indexer throw.
				for( i=0;i<sdt.Rows.Count;i++ ){
					if( sdt.Rows[i][columnName].ToString() == value ){
						BindRow(i);
						iF = 0;
						break;
					}
				}
				return iF;
			}
			#region extension
			/// <summary>
			/// Like Update(), but a non-null Where is appended verbatim in place of the serial
			/// match; a null Where falls back to serial.
			/// </summary>
			public virtual int Update(string Where)
			{
			   int iF=0;
			   sql = "update printer set ";
			   if( _serial != null ){
				   sql += "serial=" ;
				   sql += "N'"+_serial + "',";
				   iF ++;
			   }
			   if( _computer_guid != null ){
				   sql += "computer_guid=" ;
				   sql += "N'"+_computer_guid + "',";
				   iF ++;
			   }
			   if( _printer_name != null ){
				   sql += "printer_name=" ;
				   sql += "N'"+_printer_name + "',";
				   iF ++;
			   }
			   if( _printer_port != null ){
				   sql += "printer_port=" ;
				   sql += "N'"+_printer_port + "',";
				   iF ++;
			   }
			   if( _default_printer != null ){
				   sql += "default_printer=" ;
				   sql += "N'"+_default_printer + "',";
				   iF ++;
			   }
			   if(iF >= 1){
				  sql = sql.Substring(0,sql.Length - 1);
			   }
			   try{
			   if( iF >= 1 ){
			     if( Where != null ){
			        sql = sql + " where " + Where ;
			    }else{
			       sql = sql +   "  where serial = '" + _serial + "' ;" ;
			      }
                   ClearFields();
                   return DB.ExecuteNonQuery(sql);
                   
			   }else{
			        if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
			        {
			            new ExecuteSQLCommandException(" Update Printer failed ").LogTextError();
			        }
			      return -1;
			   }
			  }catch( Exception ex ){
			        if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
			        {
			            new ExecuteSQLCommandException(" Update Printer failed ").LogTextError(ex);
			        }
			      return -1;
			  }
			  
			  
			}

		    /// <summary>
		    /// Runs the same filtered select as Search, without Condition and without clearing
		    /// fields. Execute becomes the row count only when row iRow exists, and Key that row's
		    /// columnName text: with 3 rows, iRow 2 gives Execute 3 and the third row's value; iRow
		    /// 3 gives Execute 0 and Key null.
		    /// </summary>
		    public virtual Result ResultCount(string columnName, int iRow)
	        {
		       _result = new Result();
				_result.Key = null;
				_result.Execute = 0;
				int iF=0;
				string strWhere=string.Empty;
				string qrySelect=string.Empty;
				
				 qrySelect = "select printer.*  from printer ";
				
				if(_serial != null){
						strWhere += " And  serial=";
						strWhere += "N'"+_serial +"'"; 
						iF ++;
				}
				if(_computer_guid != null){
						strWhere += " And  computer_guid=";
						strWhere += "N'"+_computer_guid +"'"; 
						iF ++;
				}
				if(_printer_name != null){
						strWhere += " And  printer_name=";
						strWhere += "N'"+_printer_name +"'"; 
						iF ++;
				}
				if(_printer_port != null){
						strWhere += " And  printer_port=";
						strWhere += "N'"+_printer_port +"'"; 
						iF ++;
				}
				if(_default_printer != null){
						strWhere += " And  default_printer=";
						strWhere += "N'"+_default_printer +"'"; 
						iF ++;
				}
				if(iF >= 1){
				    strWhere = getWhereString(strWhere);
				    qrySelect = qrySelect +  " where " + strWhere + " ";
				}
                if (OrderBy.Length > 0)
                {
                    qrySelect = qrySelect + " order by " + OrderBy;
                }
                
				try{
				   DB.GetDataTable("printer", qrySelect, sdt);
				   // iRow + 1 rows are needed for index iRow to exist.
				   if(sdt.Rows.Count >= iRow + 1){
				      _result.Execute = sdt.Rows.Count;
					   if (sdt.Rows[iRow][columnName] != null) {
						   _result.Key = sdt.Rows[iRow][columnName].ToString();
					   }
				   }
				}catch( Exception ex ){
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
                    {
                        new ExecuteSQLCommandException(" Count Printer failed ").LogTextError(ex);
                    }
				}
				return _result;
	        }

		    /// <summary>
		    /// An empty column name returns 0 without querying. Where is required, since "where" is
		    /// always appended. A NULL sum, for example over no rows, cannot convert, so the catch
		    /// leaves 0; fractional sums are rounded by Convert.ToInt32.
		    /// </summary>
		    public virtual int Sum(string columnName, string Where)
		    {
		      int iRe=0;
			  if(columnName == null || columnName.Length == 0){
				   return 0;
			  }
			  string sql=" select sum(" + columnName + ") from printer where " + Where;
			  try{                                                                                                                      
			   iRe = Convert.ToInt32(DB.ExecuteScalar(sql));
			  }catch( Exception ex ){
			   
			  }
	          return iRe;
		    }
		    
		    /// <summary>
		    /// An empty Where returns 0 without querying, not the table's total; query errors also
		    /// give 0.
		    /// </summary>
		    public virtual int RecordCount(string Where)
		    {
		      int iRe=0;
			  if(Where == null || Where.Length == 0){
				   return 0;
			  }
			  string sql=" select count(*) from printer where " + Where;
			  try{
			   iRe = Convert.ToInt32(DB.ExecuteScalar(sql));
			
			  }catch( Exception ex ){
			  
			  }
	          return iRe;
		    }
		    
		    /// <summary>
		    /// Conditions is raw SET text and Where raw WHERE text, both inserted verbatim; an
		    /// empty Conditions returns -1 without running. The fields are cleared even though this
		    /// overload does not read them.
		    /// </summary>
		    public virtual int Update(string Conditions, string Where)
		    {
			  int iRe=0;
			  try{
			    if(Conditions != ""){
			     sql = "update printer set " + Conditions + " where "  + Where ;
                 ClearFields();
                 iRe = DB.ExecuteNonQuery(sql);
                  
				 }else{
				   return -1;
				 }
			  }catch( Exception ex ){
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
                    {
                        new ExecuteSQLCommandException(" Update Printer failed ").LogTextError(ex);
                    }
				 return -1;
			  
			  }
			  return iRe;		    
		    }
		    
		    /// <summary>
		    /// Where is inserted verbatim; an empty string selects every row. As in Search(),
		    /// exactly one resulting row is bound to the fields.
		    /// </summary>
		    public virtual DataTable Search(string Where)
			{
				if(Condition.Length > 0){
                    sql = "select " + Condition + " from printer" ;
                }else{
				    sql = "select printer.*  from printer " ;
				}
				if(Where != ""){
				   sql = sql + " where " + Where + " ";
				}
                if (OrderBy.Length > 0)
                {
                    sql = sql + " order by " + OrderBy;
                }
				try{
				   ClearFields();
				   DB.GetDataTable("printer", sql, sdt);
				   if(sdt.Rows.Count == 1){
					   BindRow(0);
				   }
				}catch( Exception ex ){
				    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Empty)
				    {
				        new ExecuteSQLCommandException(" Search Printer failed ").LogTextError(ex);
				    }
				}
				return sdt;
			}
		    #endregion
		    
            #region 生成表结构
		    
		    /// <summary>
		    /// Builds an empty table with the five string columns that BindRow reads by name.
		    /// </summary>
		    public virtual DataTable NewTable()
		    {
		        DataTable sdt= new DataTable();
						DataColumn dc; 
						dc = new DataColumn("serial");
						dc.DataType = typeof(string);
						sdt.Columns.Add(dc);
						
						dc = new DataColumn("computer_guid");
						dc.DataType = typeof(string);
						sdt.Columns.Add(dc);
						
						dc = new DataColumn("printer_name");
						dc.DataType = typeof(string);
						sdt.Columns.Add(dc);
						
						dc = new DataColumn("printer_port");
						dc.DataType = typeof(string);
						sdt.Columns.Add(dc);
						
						dc = new DataColumn("default_printer");
						dc.DataType = typeof(string);
						sdt.Columns.Add(dc);
						
				return sdt;
		    }
		    
		    #endregion 
	
            /// <summary>
            /// Deletes every "And" between index 0 and the first "=", which strips only the first
            /// condition's prefix: " And  serial=N'a' And  printer_name=N'b'" becomes "
            /// serial=N'a' And  printer_name=N'b'".
            /// </summary>
            private string getWhereString(string Where)
            {
                StringBuilder sbW = new StringBuilder(Where);
                return sbW.Replace("And", "", 0, Where.IndexOf("=")).ToString();
            }
	}

}
