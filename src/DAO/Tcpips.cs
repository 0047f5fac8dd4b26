/*
 * Maps rows of the tcpips table, which has seven string columns, onto an object whose private
 * fields hold column values, then builds SQL text from those fields and runs it through a
 * DBAdapter. The same fields serve as values to write and as filters: Insert writes all seven;
 * Update sets every non-null field and targets the row by serial; Delete, Search and ResultCount
 * join every non-null field with AND as equality tests. Most executing methods call ClearFields
 * before running, so staged values last for one operation, while Search and BindRow refill them
 * from the shared table sdt. InsertUpdate counts rows with the given serial to choose between
 * Insert and Update. Errors are swallowed and logged only when DebugMode is on and
 * SmartProductDBType is not None.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem;
/*	Tcpips(*伺服器SerialNumber,*Computer Guid,*介面卡編號,IP,MAC,遮罩,閘道) [v][v][v][v][v][v][v]	*/
namespace  BelbeTra.BLL.DAO 
{
	public class Tcpips:IData 
	{
		private DBAdapter DB;
		/// <summary>
		/// Set to 7 in the constructor, matching the seven columns NewTable creates.
		/// </summary>
		public int Count;
		/// <summary>
		/// Shared result table: Search and ResultCount fill it, and BindRow and recordCount read
		/// it; the data setter can replace it.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Holds the last statement built by Insert, the Update overloads, Delete, Search(string)
		/// and the Get...SQL methods; Search() and ResultCount build theirs in a local instead.
		/// </summary>
		public string sql = string.Empty;
		
		/// <summary>
		/// Replaced by Insert, GetInsertSQL and ResultCount; other methods leave the previous
		/// Result in place.
		/// </summary>
		public Result _result;
		
		/// <summary>
		/// Null means unset, so the column is left out of SET lists and filters; an empty string is
		/// still included. The getters turn null into "", so only these fields tell the two apart.
		/// </summary>
		private string _serial;
		private string _computer_guid;
		private string _nic;
		private string _ip;
		private string _mac;
		private string _submask;
		private string _gateway;
		/// <summary>
		/// Appended verbatim after " order by " by both Search overloads and by ResultCount.
		/// </summary>
		public string OrderBy =string.Empty;
		/// <summary>
		/// Replaces the select list in both Search overloads; ResultCount always selects tcpips.*.
		/// </summary>
		public string Condition = string.Empty;
		private Utility utt= new Utility();

		public Tcpips(DBAdapter db) 
		{
			Count = 7;
			DB = db;
			// Starting with an empty seven-column table keeps recordCount at 0 and makes
			// BindRow(string,string) find nothing before any search.
			sdt = this.NewTable();
		}

	    public virtual System.String serial
	   	{
	    	get 
	   		{
				if (_serial !=null )
				{
					return _serial;
				}
				return "";
			}
			set
			{
				// A null assignment is ignored and keeps the old value, the same as in the other
				// six setters; use ClearFields or setKey(null) to unset.
				if (value != null)
				    _serial = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String computer_guid
	   	{
	    	get 
	   		{
				if (_computer_guid !=null )
				{
					return _computer_guid;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _computer_guid = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String nic
	   	{
	    	get 
	   		{
				if (_nic !=null )
				{
					return _nic;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _nic = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String ip
	   	{
	    	get 
	   		{
				if (_ip !=null )
				{
					return _ip;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _ip = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String mac
	   	{
	    	get 
	   		{
				if (_mac !=null )
				{
					return _mac;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _mac = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String submask
	   	{
	    	get 
	   		{
				if (_submask !=null )
				{
					return _submask;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _submask = utt.ReplaceInputedString(value);
			}
		}

	    public virtual System.String gateway
	   	{
	    	get 
	   		{
				if (_gateway !=null )
				{
					return _gateway;
				}
				return "";
			}
			set
			{
				if (value != null)
				    _gateway = utt.ReplaceInputedString(value);
			}
		}


		/// <returns>筆數單位:int</returns>
		public virtual int recordCount 
	    {
			get 
			{
				if( sdt != null )
				{
					// Reports whatever the last fill left in sdt; it returns 0 only when data has
					// been set to null.
					return sdt.Rows.Count;
				}
				return 0;
			}
		}

		/// <returns>資料表單位:DataTable</returns>
		public virtual DataTable data
	    {
			get 
			{
				if( sdt != null )
				{
					return sdt;
				}
				// The fresh table is not stored, so rows added to it are not kept.
				return NewTable();
			}
			set
			{
		    	// The next Search or ResultCount fills the table assigned here.
		    	sdt = value;
			}
		}

		/// <returns>NET元件單位:DBAdapter</returns>
		public virtual DBAdapter DBAdapter
	    {
	    	get
	    	{
	    		return DB;
	    	}
	    }

		/// <returns>DAO回傳資料結果類別:Result</returns>
		public virtual Result result
	    {
	    	get
	    	{
	    		return _result;
	    	}
	    }


	    /// <summary>
		/// 依照現在的屬性值寫入 Tcpips
		/// 傳回int
		/// </summary>
		public virtual int  Insert()
		{
			// An unset or empty key becomes a new Guid string, so every insert has a serial.
			if (_serial == null||_serial =="")
			{
				_serial = Guid.NewGuid().ToString();
			}
			_result =new Result();
				// Key records the serial used, so it can still be read through result after
				// ClearFields wipes _serial.
				_result.Key =_serial;
			// Concatenating a null field yields nothing, so unset columns are written as N''
			// rather than NULL.
			sql = "insert into tcpips (serial,computer_guid,nic,ip,mac,submask,gateway) values" +
				" (N'"+_serial +"',N'"+_computer_guid +"',N'"+_nic +"',N'"+_ip +"',N'"+_mac +"',N'"+_submask +"',N'"+_gateway +"');" ;
			try 
			{
				
				// The fields are cleared after the text is built but before it runs, so the object
				// is empty whether the execute succeeds or throws.
				ClearFields();
					this._result.Execute = DB.ExecuteNonQuery(sql);
				return this._result.Execute;
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Insert Tcpips failed ").LogTextError(e);
				}
					// -1 marks failure; Key still holds the serial that was tried.
					this._result.Execute =-1;
				return this._result.Execute;
			}
		}

	    /// <summary>
		/// 取得寫入sql字串值
		/// 回傳String
		/// </summary>
		public virtual string GetInsertSQL()
		{
			// The generated serial is stored in _serial and the fields are not cleared, so a
			// following Insert reuses the same key and values.
			if (this._serial == null || this._serial == "") 
			{
				this._serial = Guid.NewGuid().ToString();
			}
			_result =new Result();
				_result.Key =this._serial;
			sql = "insert into tcpips (serial,computer_guid,nic,ip,mac,submask,gateway) values" +
				" (N'"+this._serial +"',N'"+this._computer_guid +"',N'"+this._nic +"',N'"+this._ip +"',N'"+this._mac +"',N'"+this._submask +"',N'"+this._gateway +"');" ;
			return sql;
		}	    


	    /// <summary>
		/// 依照主索引鍵更新到 Tcpips
		/// 傳回int
		/// </summary>
		public virtual int  Update()
		{
			// Counts the assignments appended; zero means there is nothing to update.
			int fieldNumber =0 ;
			sql = "Update tcpips set ";
			// serial is also placed in the SET list, which rewrites the key to the value it is
			// matched on.
			if (this._serial !=null) 
			{
			    sql += "serial="; 
				sql += "N'"+this._serial+"',";
				fieldNumber ++ ;
			}


			if (this._computer_guid !=null) 
			{
			    sql += "computer_guid="; 
				sql += "N'"+this._computer_guid+"',";
				fieldNumber ++ ;
			}


			if (this._nic !=null) 
			{
			    sql += "nic="; 
				sql += "N'"+this._nic+"',";
				fieldNumber ++ ;
			}


			if (this._ip !=null) 
			{
			    sql += "ip="; 
				sql += "N'"+this._ip+"',";
				fieldNumber ++ ;
			}


			if (this._mac !=null) 
			{
			    sql += "mac="; 
				sql += "N'"+this._mac+"',";
				fieldNumber ++ ;
			}


			if (this._submask !=null) 
			{
			    sql += "submask="; 
				sql += "N'"+this._submask+"',";
				fieldNumber ++ ;
			}


			if (this._gateway !=null) 
			{
			    sql += "gateway="; 
				sql += "N'"+this._gateway+"',";
				fieldNumber ++ ;
			}

			// Drops the trailing comma, e.g. "Update tcpips set ip=N'x'," becomes "Update tcpips
			// set ip=N'x'".
			if (fieldNumber >= 1) 
			{
				//移除最後一個  ","號!!
				sql = sql.Substring(0,(sql.Length - 1));
			}

			try 
			{
				if (fieldNumber >= 1) 
				{
					// The where clause is appended before ClearFields because it reads _serial.
					sql += "  where serial = '"+this._serial+"' ;";
					ClearFields();
					return this.DB.ExecuteNonQuery(sql);
				}
				// With no field set, nothing runs and -1 is returned.
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Update Tcpips failed ").LogTextError();
				}
				return -1;
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Update Tcpips failed ").LogTextError(e);
				}
				return -1;
			}
		}

	    /// <summary>
		/// 取得主索引鍵更新到 Tcpips sql字串值
		/// 回傳String
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			// Builds the same text as Update without running it or clearing the fields; with no
			// field set it returns the bare "Update tcpips set " prefix.
			int fieldNumber =0 ;
			sql = "Update tcpips set ";
			if (_serial !=null) 
			{
			    sql += "serial="; 
				sql += "N'"+this._serial+"',";
				fieldNumber ++ ;
			}


			if (_computer_guid !=null) 
			{
			    sql += "computer_guid="; 
				sql += "N'"+this._computer_guid+"',";
				fieldNumber ++ ;
			}


			if (_nic !=null) 
			{
			    sql += "nic="; 
				sql += "N'"+this._nic+"',";
				fieldNumber ++ ;
			}


			if (_ip !=null) 
			{
			    sql += "ip="; 
				sql += "N'"+this._ip+"',";
				fieldNumber ++ ;
			}


			if (_mac !=null) 
			{
			    sql += "mac="; 
				sql += "N'"+this._mac+"',";
				fieldNumber ++ ;
			}


			if (_submask !=null) 
			{
			    sql += "submask="; 
				sql += "N'"+this._submask+"',";
				fieldNumber ++ ;
			}


			if (_gateway !=null) 
			{
			    sql += "gateway="; 
				sql += "N'"+this._gateway+"',";
				fieldNumber ++ ;
			}

			if (fieldNumber >= 1) 
			{
				//移除最後一個  ","號!!
				sql = sql.Substring(0,(sql.Length - 1));
				sql += "  where serial = '"+this._serial+"'   ;";
			}
			return sql;
		}	    

	    /// <summary>
		/// 依照非主索引鍵條件刪除 Tcpips
		/// 傳回int
		/// </summary>
		public virtual int  Delete()
		{
			// Every non-null field becomes an equality test, and the tests are joined with AND.
			int fieldNumber =0 ;
			string Where =string.Empty;
			sql = "Delete From tcpips ";
			if (this._serial !=null) 
			{
			    Where += " And  serial=";
				Where += "N'"+this._serial+"'";
				fieldNumber ++ ;
			}


			if (this._computer_guid !=null) 
			{
			    Where += " And  computer_guid=";
				Where += "N'"+this._computer_guid+"'";
				fieldNumber ++ ;
			}


			if (this._nic !=null) 
			{
			    Where += " And  nic=";
				Where += "N'"+this._nic+"'";
				fieldNumber ++ ;
			}


			if (this._ip !=null) 
			{
			    Where += " And  ip=";
				Where += "N'"+this._ip+"'";
				fieldNumber ++ ;
			}


			if (this._mac !=null) 
			{
			    Where += " And  mac=";
				Where += "N'"+this._mac+"'";
				fieldNumber ++ ;
			}


			if (this._submask !=null) 
			{
			    Where += " And  submask=";
				Where += "N'"+this._submask+"'";
				fieldNumber ++ ;
			}


			if (this._gateway !=null) 
			{
			    Where += " And  gateway=";
				Where += "N'"+this._gateway+"'";
				fieldNumber ++ ;
			}


			try 
			{
				if (fieldNumber >= 1) 
				{
					// For example, " And  serial=N'a' And  ip=N'b'" loses only its leading "And"
					// and becomes "   serial=N'a' And  ip=N'b'".
					Where = getWhereString(Where);
					sql += " where " + Where +";";
					ClearFields();
					return this.DB.ExecuteNonQuery(sql);
				}
				// With no field set, no delete is issued and -1 is returned.
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Delete Tcpips failed ").LogTextError();
				}
				return -1;
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Delete Tcpips failed ").LogTextError(e);
				}
				return -1;
			}
		}


	    /// <summary>
		/// 取得依照非主索引鍵條件刪除 Tcpips  sql字串值
		/// 回傳String
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int fieldNumber =0 ;
			string Where =string.Empty;
			sql = "Delete From tcpips ";
			if (_serial !=null) 
			{
			    Where += " And  serial=";
				Where += "N'"+this._serial+"'";
				fieldNumber ++ ;
			}


			if (_computer_guid !=null) 
			{
			    Where += " And  computer_guid=";
				Where += "N'"+this._computer_guid+"'";
				fieldNumber ++ ;
			}


			if (_nic !=null) 
			{
			    Where += " And  nic=";
				Where += "N'"+this._nic+"'";
				fieldNumber ++ ;
			}


			if (_ip !=null) 
			{
			    Where += " And  ip=";
				Where += "N'"+this._ip+"'";
				fieldNumber ++ ;
			}


			if (_mac !=null) 
			{
			    Where += " And  mac=";
				Where += "N'"+this._mac+"'";
				fieldNumber ++ ;
			}


			if (_submask !=null) 
			{
			    Where += " And  submask=";
				Where += "N'"+this._submask+"'";
				fieldNumber ++ ;
			}


			if (_gateway !=null) 
			{
			    Where += " And  gateway=";
				Where += "N'"+this._gateway+"'";
				fieldNumber ++ ;
			}

			// Unlike GetUpdateSQL, it returns an empty string when no field is set.
			if (fieldNumber >= 1) 
			{
				Where = getWhereString(Where);
				sql += " where " + Where +";";
			}
			else
				sql = string.Empty;
			return sql;
		}	    


		/// <summary>
		/// 依照非主索引鍵條件查詢所有欄位到 Tcpips
		/// 傳回DataTable
		/// </summary>
		public virtual DataTable  Search()
		{
			int fieldNumber =0 ;
			string Where =string.Empty;
			string strSql =string.Empty;
			// A non-empty Condition is used verbatim as the select list; otherwise all columns are
			// selected.
			if (Condition.Length >0) 
			{
				strSql = "Select " + Condition +" From tcpips"; 
			}
			else
			{
			 	strSql = "Select tcpips.*  From tcpips "; 
		    }
			if (_serial !=null) 
			{
			    Where += " And  serial=";
				Where += "N'"+this._serial+"'";
				fieldNumber ++ ;
			}


			if (_computer_guid !=null) 
			{
			    Where += " And  computer_guid=";
				Where += "N'"+this._computer_guid+"'";
				fieldNumber ++ ;
			}


			if (_nic !=null) 
			{
			    Where += " And  nic=";
				Where += "N'"+this._nic+"'";
				fieldNumber ++ ;
			}


			if (_ip !=null) 
			{
			    Where += " And  ip=";
				Where += "N'"+this._ip+"'";
				fieldNumber ++ ;
			}


			if (_mac !=null) 
			{
			    Where += " And  mac=";
				Where += "N'"+this._mac+"'";
				fieldNumber ++ ;
			}


			if (_submask !=null) 
			{
			    Where += " And  submask=";
				Where += "N'"+this._submask+"'";
				fieldNumber ++ ;
			}


			if (_gateway !=null) 
			{
			    Where += " And  gateway=";
				Where += "N'"+this._gateway+"'";
				fieldNumber ++ ;
			}

			// Without any set field the query has no where clause and returns the whole table, in
			// OrderBy order if one is given.
			if (fieldNumber >= 1) 
			{
				Where = getWhereString(Where);
				strSql += " where " + Where +" ";
			}

		if (OrderBy.Length > 0) { strSql +=" order by " +OrderBy;}
			try 
			{
				// Cleared before the fill, so the properties stay unset unless exactly one row
				// comes back.
				ClearFields();
				DB.GetDataTable("Tcpips", strSql, sdt);
				// A single match is loaded into the properties, so they can be read or changed and
				// then passed to Update.
				if (sdt.Rows.Count == 1) 
				{
					BindRow(0);
				}
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
				new ExecuteSQLCommandException(" Search Tcpips failed ").LogTextError(e);
				}
			}
			// Returned even after a failure, holding whatever the fill left in it.
			return sdt;
		}

		/// <summary>
		/// 依照 row 綁定 DataTable屬性值 到 Tcpips
		/// 傳回void
		/// </summary>
		public virtual void BindRow(int i)
		{
			// i must be below sdt.Rows.Count; otherwise the row indexer throws
			// IndexOutOfRangeException.
			ClearFields();
			// A NULL cell arrives as DBNull.Value, which passes this check and whose ToString is
			// "", so the field becomes "" rather than null and is included in later filters and
			// updates.
			if (sdt.Rows[i]["serial"] != null) 
			{
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}
			if (sdt.Rows[i]["computer_guid"] != null) 
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
			if (sdt.Rows[i]["nic"] != null) 
			{
				_nic = utt.ReplaceInputedString(sdt.Rows[i]["nic"].ToString());
			}
			if (sdt.Rows[i]["ip"] != null) 
			{
				_ip = utt.ReplaceInputedString(sdt.Rows[i]["ip"].ToString());
			}
			if (sdt.Rows[i]["mac"] != null) 
			{
				_mac = utt.ReplaceInputedString(sdt.Rows[i]["mac"].ToString());
			}
			if (sdt.Rows[i]["submask"] != null) 
			{
				_submask = utt.ReplaceInputedString(sdt.Rows[i]["submask"].ToString());
			}
			if (sdt.Rows[i]["gateway"] != null) 
			{
				_gateway = utt.ReplaceInputedString(sdt.Rows[i]["gateway"].ToString());
			}
		}



		/// <summary>
		/// 依照主索引鍵檢查是否存在,若存在則更新資料;若不存在則新增資料
		/// 傳回int
		/// </summary>
		public virtual int InsertUpdate(string  serial)
		{
			int count =0 ;
			// An empty argument skips the lookup; Insert then uses the current _serial, or a new
			// Guid if that is empty too.
			if (serial == null || serial.Length ==0) 
			{
				return this.Insert();
			}
			string strSql = "";

		// Oracle limits rows with rownum, and other providers use TOP 1; either way the count is 0
		// or 1.
		if (DB.ProviderName == "System.Data.OracleClient") 
		{
				strSql = " select COUNT(*) from tcpips where serial = '"+serial.Replace("'", "''")+"' and rownum <= 1 ";
		}
		else
		{
			strSql =" select  TOP 1 COUNT(*) from tcpips where serial = '"+serial.Replace("'", "''")+"' ";
		}

			try 
			{			
				// A failed query leaves count at 0, so the call falls through to Insert.
				count = Convert.ToInt32(DB.ExecuteScalar(strSql));
			} 
			catch (Exception) 
			{

			}
			// The key is stored with single quotes doubled, e.g. O'Neil becomes O''Neil, and every
			// staged field is kept for the Insert or Update that follows.
			this._serial = serial.Replace("'", "''");
			if (count ==0)
			{
				return this.Insert();
			}
			else 
			{
				// Update sets every non-null field on the row whose serial matches.
				return this.Update();
			}
		}

	    /// <summary>
		/// 反映寫入或著更新 Tcpips 的現在屬性值 GetInsertSql,GetUpdateSql
		/// 傳回String
		/// </summary>	
		public virtual string GetInsertUpdateSql(string serial)
		{
			// Still queries the database to choose the branch, but returns only the statement
			// text.
			int count =0 ;
			if (serial == null || serial.Length == 0) 
			{
				return this.GetInsertSQL();
			}

			string strSql = "";

		if (DB.ProviderName == "System.Data.OracleClient") 
		{
				strSql = " select COUNT(*) from tcpips where serial = '"+serial.Replace("'", "''")+"' and rownum <= 1 ";
		}
		else
		{
			strSql =" select  TOP 1 COUNT(*) from tcpips where serial = '"+serial.Replace("'", "''")+"' ";
		}

			try 
			{			
				count = Convert.ToInt32(DB.ExecuteScalar(strSql));
			} 
			catch (Exception) 
			{

			}
			this._serial = serial.Replace("'", "''");
			if (count ==0)
			{
				return this.GetInsertSQL();
			}
			else
			{
				return this.GetUpdateSQL();
			}
		}



		/// <summary>
		/// 設定 Tcpips 的現在屬性值為null
		/// 傳回void 	/// </summary>
		public virtual void ClearFields()
		{
			// Resets every field to null rather than "", which removes all columns from later SET
			// lists and filters.
			this._serial =null;	
			this._computer_guid =null;	
			this._nic =null;	
			this._ip =null;	
			this._mac =null;	
			this._submask =null;	
			this._gateway =null;
		}

	    /// <summary>
		/// 帶主索引鍵的值存取
		/// </summary>
		public virtual void setKey(string key)
	    {
	    	// Unlike the serial setter, this accepts null to unset the key, and it doubles single
	    	// quotes instead of calling ReplaceInputedString.
	    	this._serial = (key == null) ? null : key.Replace("'", "''");	
	    }
	    /// <summary>
		/// 依照 DataTable,key,value 綁定 DataTable屬性值 到 Tcpips
		/// 1.寫入屬性值在這一行回傳0;2.如果不存在搜尋不到顯示-1
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{
			// Cleared first, so when -1 is returned every property is unset.
			ClearFields();
			int Bind =-1;
			int i = 0;
			
			if (this.sdt == null) {return Bind;}
			
			for (i = 0; i < sdt.Rows.Count; i++) 
			{
				// Compares each cell's ToString with value, and the first match wins; NULL cells
				// match "", and an unknown columnName makes the DataRow indexer throw
				// ArgumentException.
				if (sdt.Rows[i][columnName].ToString() ==value) 
				{
					BindRow(i);
					Bind = 0;
					break;
				}
			}
			return Bind;
		}

        public virtual int Update(string Where)
        {
            int fieldNumber = 0;
			sql = "update tcpips set ";
			if (this._serial !=null) 
			{
			    sql += "serial="; 
				sql += "N'"+this._serial+"',";
				fieldNumber ++ ;
			}


			if (this._computer_guid !=null) 
			{
			    sql += "computer_guid="; 
				sql += "N'"+this._computer_guid+"',";
				fieldNumber ++ ;
			}


			if (this._nic !=null) 
			{
			    sql += "nic="; 
				sql += "N'"+this._nic+"',";
				fieldNumber ++ ;
			}


			if (this._ip !=null) 
			{
			    sql += "ip="; 
				sql += "N'"+this._ip+"',";
				fieldNumber ++ ;
			}


			if (this._mac !=null) 
			{
			    sql += "mac="; 
				sql += "N'"+this._mac+"',";
				fieldNumber ++ ;
			}


			if (this._submask !=null) 
			{
			    sql += "submask="; 
				sql += "N'"+this._submask+"',";
				fieldNumber ++ ;
			}


			if (this._gateway !=null) 
			{
			    sql += "gateway="; 
				sql += "N'"+this._gateway+"',";
				fieldNumber ++ ;
			}

			if (fieldNumber >= 1) 
			{
				//移除最後一個  ","號!!
				sql = sql.Substring(0,(sql.Length - 1));
			}

			try 
			{
				if (fieldNumber >= 1) 
				{
		    		// A null Where falls back to matching on _serial; a non-null Where is appended
		    		// verbatim, without a trailing semicolon.
		    		if (Where != null) 
		    		{
						sql += " where " + Where ;
		    		}
		    		else
		    		{
						sql += "  where serial = '"+this._serial+"' ;";
					}
					ClearFields();
					return this.DB.ExecuteNonQuery(sql);
				}
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Update Tcpips failed ").LogTextError();
				}
				return -1;
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Update Tcpips failed ").LogTextError(e);
				}
				return -1;
			}
    	}
        
        /// <summary>
        /// 查詢筆數,不考慮主索引鍵條件只考慮非主索引鍵條件回應 Tcpips
        /// 名稱:columnName表格名稱;回傳值:Result.Execute傳回記錄筆數;
        /// 名稱:columnName表格名稱;回傳值:Result.Key登錄欄位值
        /// 傳回Result.Execute & Result.Key
        /// </summary>
        public virtual Result ResultCount(string columnName ,int iRow)
		{
			_result =new Result();
			_result.Key = null;
			_result.Execute = 0;
			int fieldNumber =0 ;
			string Where =string.Empty;
			string strSql = string.Empty;
			// Unlike Search, this does not clear the fields, so the staged filter survives the
			// call.
			strSql ="select tcpips.*  from tcpips ";
			if (_serial !=null) 
			{
			    Where += " And  serial=";
				Where += "N'"+this._serial+"'";
				fieldNumber ++ ;
			}


			if (_computer_guid !=null) 
			{
			    Where += " And  computer_guid=";
				Where += "N'"+this._computer_guid+"'";
				fieldNumber ++ ;
			}


			if (_nic !=null) 
			{
			    Where += " And  nic=";
				Where += "N'"+this._nic+"'";
				fieldNumber ++ ;
			}


			if (_ip !=null) 
			{
			    Where += " And  ip=";
				Where += "N'"+this._ip+"'";
				fieldNumber ++ ;
			}


			if (_mac !=null) 
			{
			    Where += " And  mac=";
				Where += "N'"+this._mac+"'";
				fieldNumber ++ ;
			}


			if (_submask !=null) 
			{
			    Where += " And  submask=";
				Where += "N'"+this._submask+"'";
				fieldNumber ++ ;
			}


			if (_gateway !=null) 
			{
			    Where += " And  gateway=";
				Where += "N'"+this._gateway+"'";
				fieldNumber ++ ;
			}

			if (fieldNumber >= 1) 
			{
				Where = getWhereString(Where);
				strSql += " where " + Where +" ";
			}

		if (OrderBy.Length > 0) { strSql +=" order by " +OrderBy;}
			try 
			{
				DB.GetDataTable("tcpips", strSql, sdt);
				// Execute is set only when row iRow exists: with 3 rows, iRow 2 gives Execute 3
				// and Key from the third row, while iRow 3 leaves Execute 0 and Key null.
				if (sdt.Rows.Count >= iRow + 1) 
				{           
					//設定回傳值為 Execute
					_result.Execute = sdt.Rows.Count;
					//取得想顯示的自訂欄位, 使用Key這屬性返回
					if(sdt.Rows[iRow][columnName] != null)
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
				    new ExecuteSQLCommandException(" Count Tcpips failed ").LogTextError(e);
				}
			}
			return _result;
		}
        
        
        /// <summary>
        /// 查詢所有欄位資料屬性值加上總和,不考慮主索引鍵條件只考慮非主索引鍵條件回應 Tcpips
        /// 名稱:columnName表格名稱;
        /// </summary>
		public virtual int Sum(string columnName,string Where)
		{
			int totalCount =0 ;
			// An empty column name returns 0 without querying.
			if (columnName == null ||columnName.Length ==0) 
			{
				return 0;
			}
			string strSql = " select sum("+columnName+") from tcpips where "+Where;
			try 
			{			
				// Convert.ToInt32 rounds fractional sums to the nearest even whole number, so 2.5
				// gives 2; a NULL sum arrives as DBNull, throws, and leaves 0.
				totalCount = Convert.ToInt32(DB.ExecuteScalar(strSql));
			} 
			catch (Exception) 
			{
				
			}
			return totalCount;
		}
		public virtual int RecordCount(string Where)
		{
			int totalCount =0 ;
			// An empty Where returns 0 without a query, so this method never counts the whole
			// table.
			if (Where == null ||Where.Length ==0) 
			{
				return 0;
			}
			string strSql = " select count(*) from tcpips where "+Where;
			try 
			{			
				// Any failure leaves totalCount at 0, so an error cannot be told apart from no
				// matching rows.
				totalCount = Convert.ToInt32(DB.ExecuteScalar(strSql));
			} 
			catch (Exception) 
			{
				
			}
			return totalCount;
		}
		public virtual int Update(string Conditions ,string Where)
		{
			// Stays -1 when Conditions is empty; otherwise it becomes the row count that
			// ExecuteNonQuery returns.
			int fieldNumber =-1 ;
			try 
			{
				if(Conditions != "")
				{
					// Conditions is raw SET text such as ip=N'x', and the staged fields are
					// ignored.
					sql = "update tcpips set "+ Conditions +" where "+Where;
					ClearFields();
					fieldNumber = DB.ExecuteNonQuery(sql);
				}
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
					new ExecuteSQLCommandException(" Update Tcpips failed ").LogTextError(e);
				}
				fieldNumber = -1;
			}
			return fieldNumber;
		}
		
		/// <summary>
		/// 依照自訂條件查詢所有欄位到 Tcpips
		/// 傳回DataTable
		/// </summary>
		public virtual DataTable  Search(string Where)
		{

			if (Condition.Length >0) 
			{
				sql = "select " + Condition +" from tcpips"; 
			}
			else
			{
			 	sql = "select tcpips.*  from tcpips "; 
		    }
			// An empty Where means no filter; the staged fields are not used as filters here, yet
			// ClearFields still wipes them.
			if (Where != "") 
			{
				sql += " where " + Where +" ";
			}

		if (OrderBy.Length > 0) { sql +=" order by " +OrderBy;}
			try 
			{
				ClearFields();
				DB.GetDataTable("tcpips", sql, sdt);
				if (sdt.Rows.Count == 1) 
				{
					BindRow(0);
				}
			} 
			catch (Exception e) 
			{
				if(DB.DebugMode&& DB.SmartProductDBType != SmartProductDBType.None)
				{
				    new ExecuteSQLCommandException(" Search Tcpips failed ").LogTextError(e);
				}
			}
			return sdt;
		}
		
		/// <summary>
		/// 建立新的DataTable
		/// 回傳DataTable
		/// </summary>
		public virtual DataTable NewTable()
		{
			// Seven String columns in the same order that Insert lists them.
			DataTable newsdt = new DataTable();
			//create columns
			DataColumn workCol;
			workCol = new DataColumn("serial");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("computer_guid");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("nic");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("ip");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("mac");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("submask");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			workCol = new DataColumn("gateway");
			workCol.DataType = System.Type.GetType("System.String");
			newsdt.Columns.Add(workCol);
			return newsdt;
		}
		
		/// <summary>
		/// filter Where
		/// </summary>
		private string getWhereString(string Where)
		{
			StringBuilder sb = new StringBuilder(Where);
			// The count argument stops at the first '=', so only the "And" before the first column
			// is removed; callers pass at least one fragment, because IndexOf returns -1 without
			// an '=' and Replace would then throw ArgumentOutOfRangeException.
			return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}
	}
}
