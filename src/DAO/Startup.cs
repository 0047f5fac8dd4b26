/*
 * Maps one row of the startup table, five string columns keyed by serial, onto settable fields. It
 * builds SQL text from whichever fields are non-null and runs that text through the DBAdapter
 * given to the constructor. A null field means "not set" and is left out of the SET or WHERE
 * lists, while getters turn null into "". Insert, Search and the Update and Delete methods call
 * ClearFields once their SQL is built, so fields must be set again before the next call. Search
 * fills the shared sdt table and binds the row back into the fields when exactly one row is
 * returned. Failures return -1 or leave sdt as it stands, and they are logged only when
 * DB.DebugMode is on and the database type is not SmartProductDBType.NULL.
 */
using System;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// Startup Data Access Objects
    /// </summary>
    /// <history>
    /// 2017-07-03 Generate by table2class.exe
    /// </history>
	public class Startup:IData
	{
		///数据库Adapter
		private BelbeTraSystem.Data.DBAdapter DB;

		///每页显示行数
		public int Count;
		
        ///DataTable定义
        private System.Data.DataTable sdt;
		
		///执行结果
		public Result _result;

		/// <summary>
		/// Every value given to a setter and every column value read by BindRow passes through
		/// ReplaceInputedString before it is stored in a field.
		/// </summary>
		private Utility utt = new Utility();

		///SQL语句
		public string sql = string.Empty;

		///排序字段描述
		public string OrderBy = string.Empty;

		///查询条件
		public string Condition = string.Empty;
		
		///构造函数
        public Startup(BelbeTraSystem.Data.DBAdapter db)
		{ 
			Count = 5;

			DB = db;

			// sdt exists from construction with the five string columns, so recordCount, BindRow
			// and the Search methods have a table to work on before any query has run.
			sdt = NewTable();
		}

		/// <summary>
		/// The getter reports an unset field as "". The setter ignores null, so assigning null
		/// cannot unset the field; only ClearFields or setKey(null) return serial to null.
		/// </summary>
		public virtual string serial 
		{ 
			get 
			{
				if(_serial != null)
				{
					return _serial;
				}
				return "";
			}
			set 
			{ 
				if(value != null)
				{
					_serial = utt.ReplaceInputedString(value);
				}
			} 
		} 
		private string _serial;
		/// <summary>
		/// Same pattern as serial: "" when unset, and null assignments are ignored.
		/// </summary>
		public virtual string computer_guid 
		{ 
			get 
			{
				if(_computer_guid != null)
				{
					return _computer_guid;
				}
				return "";
			}
			set 
			{ 
				if(value != null)
				{
					_computer_guid = utt.ReplaceInputedString(value);
				}
			} 
		} 
		private string _computer_guid;
		/// <summary>
		/// Same pattern as serial: "" when unset, and null assignments are ignored.
		/// </summary>
		public virtual string startup_type 
		{ 
			get 
			{
				if(_startup_type != null)
				{
					return _startup_type;
				}
				return "";
			}
			set 
			{ 
				if(value != null)
				{
					_startup_type = utt.ReplaceInputedString(value);
				}
			} 
		} 
		private string _startup_type;
		/// <summary>
		/// Same pattern as serial: "" when unset, and null assignments are ignored.
		/// </summary>
		public virtual string startup_name 
		{ 
			get 
			{
				if(_startup_name != null)
				{
					return _startup_name;
				}
				return "";
			}
			set 
			{ 
				if(value != null)
				{
					_startup_name = utt.ReplaceInputedString(value);
				}
			} 
		} 
		private string _startup_name;
		/// <summary>
		/// Same pattern as serial: "" when unset, and null assignments are ignored.
		/// </summary>
		public virtual string startup_command 
		{ 
			get 
			{
				if(_startup_command != null)
				{
					return _startup_command;
				}
				return "";
			}
			set 
			{ 
				if(value != null)
				{
					_startup_command = utt.ReplaceInputedString(value);
				}
			} 
		} 
		private string _startup_command;
		public virtual int recordCount
		{
			get
			{
				// Reports 0 rather than throwing when data has been set to null.
				if(sdt != null)
				{
					return (sdt.Rows.Count);
				}
				return 0;
			}
		}

		public virtual System.Data.DataTable data
		{
			get
			{
				// When sdt is null, the getter returns a new empty table without storing it, so
				// sdt itself stays null.
				if(sdt !=null)
				{
					return (sdt); 
				}
				return NewTable();
			}
            set { sdt = value; }
		}

		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
		{
			get
			{
				return (DB);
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
		///新增表 Startup 的一行数据
		/// </summary>
		public virtual int Insert()
		{
			// A null or empty serial is replaced by a new GUID string. The key is copied into
			// _result.Key so the caller can still read it through result after the fields are
			// cleared.
			if(_serial ==null || _serial == "")
				_serial = System.Guid.NewGuid().ToString();
            _result = new Result();
			_result.Key = _serial;
			// Unset fields are null and concatenate as empty text, so an unset column is written
			// as N'' rather than NULL.
			sql="insert into startup (serial,computer_guid,startup_type,startup_name,startup_command) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _startup_type + "',N'" + _startup_name + "',N'" + _startup_command + "');";
            try
            {
            	// The fields are cleared after the SQL text is built and before it runs, so they
            	// are already empty even if the execution fails.
            	ClearFields();
    	        _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                {
                    BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Insert Startup failed ");
                    myEx.LogTextError(ex);//the life of the exception
                }
                // A failed insert is reported as -1, both as the return value and in
                // _result.Execute.
                _result.Execute = -1;
                return _result.Execute;
            }
		}
		/// <summary>
		///新增表 Startup 的一行数据..获得插入的SQL.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			// Builds the same text as Insert without executing it or clearing the fields. It still
			// assigns a new GUID and a fresh _result, so a following Insert reuses that serial.
			if(_serial ==null || _serial == "")
				_serial = System.Guid.NewGuid().ToString();
            _result = new Result();
			_result.Key = _serial;
			sql="insert into startup (serial,computer_guid,startup_type,startup_name,startup_command) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _startup_type + "',N'" + _startup_name + "',N'" + _startup_command + "');";
            return sql;
		}

		/// <summary>
		///修改表 Startup 的一行数据
		/// </summary>
		public virtual int Update()
		{
			// i counts the columns added to the SET list; serial itself is also included when it
			// is set. Example: serial "a" and startup_name "b" give "Update startup set
			// serial=N'a',startup_name=N'b'", and the row is then matched with "  where serial =
			// 'a' ;".
			int i=0;
			sql=  "Update startup set ";
			if(_serial != null)
			{
            	sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				i++;
			}
			if(_computer_guid != null)
			{
            	sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				i++;
			}
			if(_startup_type != null)
			{
            	sql += "startup_type=";
				sql = sql + "N'" + _startup_type + "',";
				i++;
			}
			if(_startup_name != null)
			{
            	sql += "startup_name=";
				sql = sql + "N'" + _startup_name + "',";
				i++;
			}
			if(_startup_command != null)
			{
            	sql += "startup_command=";
				sql = sql + "N'" + _startup_command + "',";
				i++;
			}
			if(i>=1)
			{
				// Drops the trailing comma left by the last column that was added.
				sql=sql.Substring(0,sql.Length-1);
            }
            try
            {
				if(i>=1)
				{
                	// The row is matched on _serial alone; if serial is unset, the null
                	// concatenates to empty text and the condition becomes serial = ''.
                	sql =  sql +  "  where serial = '" + _serial + "' ;";
                	ClearFields();
                	return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    // With no fields set, nothing is executed and -1 is returned, logged without
                    // an exception object; the fields are left as they were.
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Update Startup failed ");
                        myEx.LogTextError();//the life of the exception
                    }
                    return -1;
				}
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                {
                    BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Update Startup failed ");
                    myEx.LogTextError(ex);//the life of the exception
                }
                return -1; 
            }
		}
		/// <summary>
		///修改表 Startup 的一行数据.获得修改的SQL
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			// Same SET list as Update(). When no field is set, the bare "Update startup set " is
			// returned with no WHERE clause. Fields are not cleared.
			int i=0;
			sql=  "Update startup set ";
			if(_serial != null)
			{
            	sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				i++;
			}
			if(_computer_guid != null)
			{
            	sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				i++;
			}
			if(_startup_type != null)
			{
            	sql += "startup_type=";
				sql = sql + "N'" + _startup_type + "',";
				i++;
			}
			if(_startup_name != null)
			{
            	sql += "startup_name=";
				sql = sql + "N'" + _startup_name + "',";
				i++;
			}
			if(_startup_command != null)
			{
            	sql += "startup_command=";
				sql = sql + "N'" + _startup_command + "',";
				i++;
			}
			if(i>=1)
			{
                sql=sql.Substring(0,sql.Length-1);
                sql = sql + "  where serial = '" + _serial + "'   ;";
			}
            return sql;
		}

		/// <summary>
		///删除表 Startup 的一行数据
		/// </summary>
		public virtual int Delete()
		{
			// Every non-null field becomes an " And  column=N'value'" condition, so a row is
			// deleted only if it matches all set fields. getWhereString later removes the leading
			// And.
			int i=0;
			string WhereClause=string.Empty;
			sql=  "Delete From startup ";
			if(_serial != null)
			{
            	WhereClause +=" And  serial=";
				WhereClause = WhereClause + "N'" + _serial + "'";
				i++;
			}
			if(_computer_guid != null)
			{
            	WhereClause +=" And  computer_guid=";
				WhereClause = WhereClause + "N'" + _computer_guid + "'";
				i++;
			}
			if(_startup_type != null)
			{
            	WhereClause +=" And  startup_type=";
				WhereClause = WhereClause + "N'" + _startup_type + "'";
				i++;
			}
			if(_startup_name != null)
			{
            	WhereClause +=" And  startup_name=";
				WhereClause = WhereClause + "N'" + _startup_name + "'";
				i++;
			}
			if(_startup_command != null)
			{
            	WhereClause +=" And  startup_command=";
				WhereClause = WhereClause + "N'" + _startup_command + "'";
				i++;
			}
            try
            {
				// With no fields set, nothing is executed and -1 is returned, so this method never
				// runs a DELETE without a WHERE clause.
				if(i>=1)
				{
					WhereClause=getWhereString(WhereClause);
                   	sql = sql + " where " + WhereClause + ";";
                	ClearFields();
                	return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Startup failed ");
                        myEx.LogTextError();//the life of the exception
                    }
                    return -1;
				}
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                {
                    BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Startup failed ");
                    myEx.LogTextError(ex);//the life of the exception
                }
                return -1;
            }

		}
		/// <summary>
		///删除表 Startup 的一行数据.获得删除的SQL
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int i=0;
			string WhereClause=string.Empty;
			sql=  "Delete From startup ";
			if(_serial != null)
			{
            	WhereClause +=" And  serial=";
				WhereClause = WhereClause + "N'" + _serial + "'";
				i++;
			}
			if(_computer_guid != null)
			{
            	WhereClause +=" And  computer_guid=";
				WhereClause = WhereClause + "N'" + _computer_guid + "'";
				i++;
			}
			if(_startup_type != null)
			{
            	WhereClause +=" And  startup_type=";
				WhereClause = WhereClause + "N'" + _startup_type + "'";
				i++;
			}
			if(_startup_name != null)
			{
            	WhereClause +=" And  startup_name=";
				WhereClause = WhereClause + "N'" + _startup_name + "'";
				i++;
			}
			if(_startup_command != null)
			{
            	WhereClause +=" And  startup_command=";
				WhereClause = WhereClause + "N'" + _startup_command + "'";
				i++;
			}
			if(i>=1)
			{
				// Example: serial "x" and computer_guid "y" give "  serial=N'x' And
				// computer_guid=N'y'" after the leading And is removed.
				WhereClause=getWhereString(WhereClause);
                sql = sql + " where " + WhereClause + ";";
			}
			else
				sql = string.Empty;
            return sql;

		}

		/// <summary>
		/// 根据表 Startup 里条件查询符合的数据
		/// </summary>
		public virtual System.Data.DataTable Search()
		{
			int i=0;
			string WhereClause=string.Empty;
			string QueryClause=string.Empty;
			// A non-empty Condition replaces the column list verbatim. Otherwise all columns are
			// selected.
			if (Condition.Length>0)
				QueryClause = "Select " + Condition + " From startup";
			else
				QueryClause = "Select startup.*  From startup ";
		
			if(_serial != null)
			{
            	WhereClause +=" And  serial=";
				WhereClause = WhereClause + "N'" + _serial + "'";
				i++;
			}
			if(_computer_guid != null)
			{
            	WhereClause +=" And  computer_guid=";
				WhereClause = WhereClause + "N'" + _computer_guid + "'";
				i++;
			}
			if(_startup_type != null)
			{
            	WhereClause +=" And  startup_type=";
				WhereClause = WhereClause + "N'" + _startup_type + "'";
				i++;
			}
			if(_startup_name != null)
			{
            	WhereClause +=" And  startup_name=";
				WhereClause = WhereClause + "N'" + _startup_name + "'";
				i++;
			}
			if(_startup_command != null)
			{
            	WhereClause +=" And  startup_command=";
				WhereClause = WhereClause + "N'" + _startup_command + "'";
				i++;
			}
			// The WHERE clause is built the same way as in Delete, joining every set field with
			// And. With no field set, the query returns all rows.
			if(i>=1)
			{
				WhereClause=getWhereString(WhereClause);
				QueryClause = QueryClause + " where " + WhereClause + " ";
			}
			// OrderBy is appended verbatim after "order by".
			if(OrderBy.Length>0) 
			    QueryClause = QueryClause + " order by " + OrderBy;

			try 
			{ 
				// The filter has already been captured in QueryClause, so clearing here only
				// leaves the fields empty unless exactly one row binds them again below.
				ClearFields();
			    // Results are loaded into the shared sdt instance, which is also what data,
			    // recordCount and both BindRow overloads read.
			    DB.GetDataTable("Startup", QueryClause, sdt);
				if(sdt.Rows.Count==1)
					BindRow(0);
			} 
			catch (System.Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.NULL)
				{
					BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Search Startup failed ");
					myEx.LogTextError(ex);//the life of the exception
				}
			}
            // On failure the exception is only logged, and sdt is returned as it stands.
            return sdt;  
        }
		/// <summary>
		/// Bind a DataRow 
		/// </summary>
		///<Param name = "i">Row in DataTable</Param>
		public virtual void BindRow(int i)
		{
			// Each of the five columns must exist in sdt, or the indexer throws. A database NULL
			// comes back as DBNull.Value, which passes the null check and becomes "" through
			// ToString.
			ClearFields();
	        if(sdt.Rows[i]["serial"] != null)
			{
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}

	        if(sdt.Rows[i]["computer_guid"] != null)
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}

	        if(sdt.Rows[i]["startup_type"] != null)
			{
				_startup_type = utt.ReplaceInputedString(sdt.Rows[i]["startup_type"].ToString());
			}

	        if(sdt.Rows[i]["startup_name"] != null)
			{
				_startup_name = utt.ReplaceInputedString(sdt.Rows[i]["startup_name"].ToString());
			}

	        if(sdt.Rows[i]["startup_command"] != null)
			{
				_startup_command = utt.ReplaceInputedString(sdt.Rows[i]["startup_command"].ToString());
			}

		}

		/// <summary>
		/// 根据传入值,有则 Update, 无则 Insert 操作,用字段serial过滤.
        /// Update table based on incoming  DBMS via Serial  Or insert a new pure table
		/// </summary>
        /// <Param name="serial">incoming  DBMS via Serial</Param>
		/// <returns>数值</returns>
		public virtual int InsertUpdate(string serial)
		{
			// With no serial given, this goes straight to Insert, which assigns a new GUID.
			// Otherwise it counts rows with that serial to choose between insert and update.
			// Oracle limits the count with rownum and other providers use TOP 1.
			int RecordCount=0;
			if(serial == null || serial.Length==0)
				return Insert();

	        string queryString="";
			if (DB.ProviderName == ("System.Data.OracleClient"))
		        queryString = " select COUNT(*) from startup where serial = '" +  serial.Replace("'", "''") + "' and rownum <= 1 ";
			else
	        	queryString = " select  TOP 1 COUNT(*) from startup where serial = '" +  serial.Replace("'", "''") + "' ";
	        try
	        {
		        // Any error in the count is swallowed and leaves RecordCount at 0, so the method
		        // then inserts.
		        RecordCount = Convert.ToInt32(DB.ExecuteScalar(queryString));
	        }
            catch(System.Exception)
            {};
			
			// The serial is stored with single quotes doubled (O'Neil becomes O''Neil) and
			// bypasses the setter's ReplaceInputedString. The other fields set beforehand supply
			// the inserted or updated values.
			_serial =serial.Replace("'", "''");
            if(RecordCount == 0)
            {
            	return Insert();
            }
			else
			{
				return Update();
			
			}
		}
		/// <summary>
		/// 根据传入值,有则 Update, 无则 Insert 操作,用字段serial过滤.
        /// Update table based on incoming  DBMS via Serial  Or insert a new pure table
		/// </summary>
        /// <Param name="serial">incoming  DBMS via Serial</Param>
		/// <returns>数值</returns>
		public virtual string GetInsertUpdateSql(string serial)
		{
			// Same decision as InsertUpdate, but it returns the SQL text instead of executing it.
			// The existence check still runs a query against DB.
			int RecordCount=0;
			if(serial == null || serial.Length==0)
				return GetInsertSQL();

	        string queryString="";
			if (DB.ProviderName == ("System.Data.OracleClient"))
		        queryString = " select COUNT(*) from startup where serial = '" +  serial.Replace("'", "''") + "' and rownum <= 1 ";
			else
	        	queryString = " select  TOP 1 COUNT(*) from startup where serial = '" +  serial.Replace("'", "''") + "' ";
	        try
	        {
		        RecordCount = Convert.ToInt32(DB.ExecuteScalar(queryString));
	        }
            catch(System.Exception)
            {};
			
			_serial =serial.Replace("'", "''");
            if(RecordCount == 0)
            {
            	return GetInsertSQL();
            }
			else
			{
				return GetUpdateSQL();
            }
        }

		/// <summary>
		/// Clear all fields values
		/// </summary>
		public virtual void ClearFields()
		{
			// Null marks a field as unset, so after this call every SQL builder leaves all five
			// columns out.
			_serial = null;
			_computer_guid = null;
			_startup_type = null;
			_startup_name = null;
			_startup_command = null;
		
		}

        /// <summary>
        /// 设置Update，Delete的Where部分的键值
        /// </summary>
        /// <Param name="Key">键值</Param>
		public virtual void setKey(string key)
		{
			// Doubles single quotes instead of calling ReplaceInputedString. Passing null unsets
			// serial.
			_serial = key == null ? null : key.Replace("'", "''");
		}

		/// <summary>
		/// Bind a Value.
		/// </summary>
		public virtual int BindRow(string columnName,string value)
		{
			// Fields are cleared first, so when nothing matches they stay empty and -1 is
			// returned. The first row whose columnName value, as text, equals value is bound, and
			// 0 is returned; a database NULL compares as "".
			ClearFields();
			int returnValue=-1;
			int i=0;
        	if (sdt==null) return returnValue;
        	for (i=0;i<sdt.Rows.Count;i++)
        	{
        		if(sdt.Rows[i][columnName].ToString() ==value )
        		{
					BindRow(i);
        			returnValue=0;
        			break;
				}
	        }
			return returnValue;
		}

	
		/// <summary>
		///修改表 Startup 的一行数据
		/// </summary>
		public virtual int Update(string Where)
		{
			// Builds the same SET list as Update(). A non-null Where is appended verbatim with no
			// trailing semicolon; a null Where falls back to matching on _serial.
			int i=0;
			sql=  "update startup set ";
			if(_serial != null)
			{
            	sql += "serial=";
				sql = sql + "N'" + _serial + "',";
				i++;
			}
			if(_computer_guid != null)
			{
            	sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				i++;
			}
			if(_startup_type != null)
			{
            	sql += "startup_type=";
				sql = sql + "N'" + _startup_type + "',";
				i++;
			}
			if(_startup_name != null)
			{
            	sql += "startup_name=";
				sql = sql + "N'" + _startup_name + "',";
				i++;
			}
			if(_startup_command != null)
			{
            	sql += "startup_command=";
				sql = sql + "N'" + _startup_command + "',";
				i++;
			}
			if(i>=1)
			{
				sql=sql.Substring(0,sql.Length-1);
            }
            try
            {
				if(i>=1)
				{
				    if(Where!=null)	
                   		sql = sql + " where " + Where ;
                    else
						sql =  sql +  "  where serial = '" + _serial + "' ;";
                	ClearFields();
                	return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Update Startup failed ");
                        myEx.LogTextError();//the life of the exception
                    }
                    return (-1);
				}
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                {
                    BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Update Startup failed ");
                    myEx.LogTextError(ex);//the life of the exception
                }
                return -1;
            }

		}

		/// <Summary>
		/// Summary for count column of Startup
		/// </Summary>
        public virtual Result ResultCount(string columnName,int iRow)
        {
			// Execute and Key start at 0 and null and stay so unless row iRow exists. Example: 3
			// rows and iRow 2 give Execute 3 and the row 2 value as Key; iRow 3 leaves 0 and null.
			_result= new Result();
			_result.Key=null;
			_result.Execute=0;
            
			int i=0;
			string WhereClause=string.Empty;
			string QueryClause=string.Empty;
			// Uses the same filter and OrderBy as Search but ignores Condition and does not clear
			// the fields.
			QueryClause = "select startup.*  from startup ";
			if(_serial != null)
			{
            	WhereClause +=" And  serial=";
				WhereClause = WhereClause + "N'" + _serial + "'";
				i++;
			}
			if(_computer_guid != null)
			{
            	WhereClause +=" And  computer_guid=";
				WhereClause = WhereClause + "N'" + _computer_guid + "'";
				i++;
			}
			if(_startup_type != null)
			{
            	WhereClause +=" And  startup_type=";
				WhereClause = WhereClause + "N'" + _startup_type + "'";
				i++;
			}
			if(_startup_name != null)
			{
            	WhereClause +=" And  startup_name=";
				WhereClause = WhereClause + "N'" + _startup_name + "'";
				i++;
			}
			if(_startup_command != null)
			{
            	WhereClause +=" And  startup_command=";
				WhereClause = WhereClause + "N'" + _startup_command + "'";
				i++;
			}
			if(i>=1)
			{
				WhereClause=getWhereString(WhereClause);
				QueryClause = QueryClause + " where " + WhereClause + " ";
			}
			if(OrderBy.Length>0) 
			    QueryClause = QueryClause + " order by " + OrderBy;

			try 
			{ 
			    // The query overwrites the shared sdt, so the data property afterwards returns
			    // this result.
			    DB.GetDataTable("startup", QueryClause, sdt);
				if(sdt.Rows.Count >= iRow + 1)
				{
					_result.Execute=sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName] !=null)
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			} 
			catch (System.Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.NULL)
				{
					BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Count Startup failed ");
					myEx.LogTextError(ex);//the life of the exception
				}
			}
			return _result;

           
        }

		public virtual int Sum(string columnName,string Where)
		{
			int result=0;
			// An empty column name returns 0 without querying. Where is appended verbatim after
			// "where".
			if(columnName == null ||columnName.Length==0 )
				 return 0;


            string queryString = " select sum(" + columnName  + ") from startup where " +  Where;

            try
            {
                // Any error, including a result that Convert.ToInt32 cannot convert, is swallowed
                // and 0 is returned.
                result = Convert.ToInt32(DB.ExecuteScalar(queryString));
            }
            catch (System.Exception)
            { };

			return result;
		}

		public virtual int RecordCount(string Where)
		{
			int result=0;
			// An empty Where returns 0 rather than counting every row. Query errors also yield 0.
			if(Where == null ||Where.Length==0 )
				 return 0;


            string queryString = " select count(*) from startup where " +  Where;

            try
            {
                result = Convert.ToInt32(DB.ExecuteScalar(queryString));
            }
            catch (System.Exception)
            { };

			return result;
		}

        /// <summary>
        ///修改表 Startup 的一行数据
        /// </summary>
        /// <Param name="Conditions">更新条件</Param>
        /// <Param name="Where">更新条件</Param>      
        public virtual int Update(string Conditions , string Where)
		{
			// Conditions is inserted verbatim as the SET list and Where verbatim as the filter. An
			// empty Conditions returns -1 without executing anything.
			int result=0;
			try 
			{
                if(Conditions!="")
                {
                    sql = "update startup set " + Conditions  + " where " +  Where;
                	ClearFields();
                	result = DB.ExecuteNonQuery(sql);
				}
				else
				{
					result = -1;
				}
			}
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NULL)
                {
                    BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Update Startup failed ");
                    myEx.LogTextError(ex);//the life of the exception
                }
                result=  -1;
            }
		
			return result;
		}
		/// <Summary>
		/// 根据表 Startup 里条件查询符合的数据
		/// </Summary>
        /// <Param name="Where"></Param>       		
		public virtual System.Data.DataTable Search(string Where)
		{
			// Like Search(), except the filter is the caller's Where text and the built query is
			// kept in the public sql field. An empty Where returns all rows.
			if (Condition.Length>0)
				sql = "select " + Condition + " from startup";
			else
				sql = "select startup.*  from startup ";
			if(Where!="")
			{
				sql = sql + " where " + Where + " ";
			}
            if (OrderBy.Length > 0)
			    sql = sql + " order by " + OrderBy;

			try 
			{ 
				ClearFields();
			    DB.GetDataTable("startup", sql, sdt);
				// As in Search(), a single returned row is bound into the fields, while zero or
				// several rows leave them empty.
				if(sdt.Rows.Count==1)
					BindRow(0);
			} 
			catch (System.Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.NULL)
				{
					BelbeTraSystem.ExecuteSQLCommandException myEx = new BelbeTraSystem.ExecuteSQLCommandException(" Search Startup failed ");
					myEx.LogTextError(ex);//the life of the exception
				}
			}
            return sdt;  
        }	
        /// <summary>
		///新增DataTable定义
		/// </summary>
        /// <history>
        /// 2009-05-11   Generate by g3.exe
        /// </history>
        public virtual System.Data.DataTable NewTable()
		{
			// Column names and order match the five fields, which is what BindRow and the sdt set
			// up in the constructor rely on.
			System.Data.DataTable dt = new System.Data.DataTable();		
			System.Data.DataColumn c0= new System.Data.DataColumn("serial");
			c0.DataType = typeof(string );
			dt.Columns.Add(c0);
			System.Data.DataColumn c1= new System.Data.DataColumn("computer_guid");
			c1.DataType = typeof(string );
			dt.Columns.Add(c1);
			System.Data.DataColumn c2= new System.Data.DataColumn("startup_type");
			c2.DataType = typeof(string );
			dt.Columns.Add(c2);
			System.Data.DataColumn c3= new System.Data.DataColumn("startup_name");
			c3.DataType = typeof(string );
			dt.Columns.Add(c3);
			System.Data.DataColumn c4= new System.Data.DataColumn("startup_command");
			c4.DataType = typeof(string );
			dt.Columns.Add(c4);

			return dt;
		}
		
		//去掉第一个等号前面的 And
		private string getWhereString(string Where)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
            
			// Only the first "And" located before the first "=" is removed; later Ands stay as
			// separators. The callers invoke this only after adding at least one condition, so an
			// "=" is always present and IndexOf never returns -1.
			return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
	}
}
