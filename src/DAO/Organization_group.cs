/*
 * Maps rows of the organization_group table onto one object with thirteen private column fields,
 * and builds plain SQL text from whichever of those fields are set. A string field holding null,
 * or isdelete holding -1, counts as "not set". Insert writes every column, while Update, Delete,
 * Search and ResultCount add only the set fields, either to a SET list or to an AND-joined WHERE
 * text. Insert, the Update overloads, Delete and both Search overloads reset all fields through
 * ClearFields before their statement runs, so callers must set fields again before the next call.
 * Search results are kept in the shared table sdt, and when exactly one row comes back, BindRow
 * copies it into the fields.
 */
using System;
using System.Data;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Organization_group 的摘要描述。
	/// </summary>
	public class Organization_group:IData
	{		
		/// <summary>
		/// Adapter passed to the constructor. Every query and statement in this class runs through
		/// it, and its DebugMode and SmartProductDBType values decide whether failures are logged.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;
		/// <summary>
		/// Set to 13 in the constructor, matching the thirteen columns NewTable creates. Nothing
		/// else in this class reads or changes it.
		/// </summary>
		public int Count;
		/// <summary>
		/// Holds the latest result set. Search() and ResultCount fill it, Search(string) replaces
		/// it, and BindRow, recordCount and the data property read it.
		/// </summary>
		private System.Data.DataTable sdt;
		/// <summary>
		/// Only Insert, GetInsertSQL and ResultCount write this. The Update and Delete methods
		/// leave it alone, so after them it still describes an earlier call.
		/// </summary>
		public Result _result;
		/// <summary>
		/// DBAdapter 的建構函式
		/// </summary>
		/// <param name="db">DBAdapter</param>
		public Organization_group(BelbeTraSystem.Data.DBAdapter db)
		{
			// Creating the empty schema table here means recordCount reads 0, and data returns a
			// typed table, before any search has run.
			Count = 13;			
            DB = db;
			sdt = NewTable();
		}

		/// <summary>
		/// Shared by every string setter and by BindRow. Each string value they store passes
		/// through its ReplaceInputedString first.
		/// </summary>
		Utility utt = new Utility();
		private string _org_key;
		private string _up_org_key;
		private string _org_name;
		private string _org_desc;
		private string _org_serial;
		private string _company_name;
		private string _department_name;
		private string _company_address;
		private string _company_tel;
		private string _company_fax;
		private string _serial_name;
		/// <summary>
		/// -1 is the "not set" marker for the integer column, playing the part null plays for the
		/// string fields. ClearFields restores it.
		/// </summary>
		private int _isdelete = -1;
		private string _org_pathkey;

		/// <summary>
		/// 執行的SQL字串。
		/// </summary>		
		public string sql = string.Empty;

		/// <summary>
		/// 排序。
		/// </summary>
		public string OrderBy = string.Empty;

		/// <summary>
		/// 顯示欄位。
		/// </summary>
		public string Condition = string.Empty;

		/// <summary>
		/// org_key，(PrimaryKey)，nvarchar。
		/// </summary>
		public virtual string org_key
		{
			// An unset field reads as empty text, so this getter cannot tell unset from "". The
			// SQL builders test the private field instead. The other string properties behave the
			// same way.
			get
			{
				if (_org_key!= null)
					return _org_key;
				else
					return "";
			}

			// A null value is ignored rather than stored, so a property can never be put back to
			// unset this way. Only ClearFields, setKey(null) or BindRow change that.
			set
			{
				if (value != null)
				{					
					_org_key = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// up_org_key，nvarchar。
		/// </summary>
		public virtual string up_org_key
		{
			get
			{
				if (_up_org_key!= null)
					return _up_org_key;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_up_org_key = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// org_name，nvarchar。
		/// </summary>
		public virtual string org_name
		{
			get
			{
				if (_org_name!= null)
					return _org_name;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_org_name = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// org_desc，nvarchar。
		/// </summary>
		public virtual string org_desc
		{
			get
			{
				if (_org_desc!= null)
					return _org_desc;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_org_desc = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// org_serial，nvarchar。
		/// </summary>
		public virtual string org_serial
		{
			get
			{
				if (_org_serial!= null)
					return _org_serial;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_org_serial = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// company_name，nvarchar。
		/// </summary>
		public virtual string company_name
		{
			get
			{
				if (_company_name!= null)
					return _company_name;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_company_name = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// department_name，nvarchar。
		/// </summary>
		public virtual string department_name
		{
			get
			{
				if (_department_name!= null)
					return _department_name;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_department_name = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// company_address，nvarchar。
		/// </summary>
		public virtual string company_address
		{
			get
			{
				if (_company_address!= null)
					return _company_address;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_company_address = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// company_tel，nvarchar。
		/// </summary>
		public virtual string company_tel
		{
			get
			{
				if (_company_tel!= null)
					return _company_tel;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_company_tel = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// company_fax，nvarchar。
		/// </summary>
		public virtual string company_fax
		{
			get
			{
				if (_company_fax!= null)
					return _company_fax;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_company_fax = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// serial_name，nvarchar。
		/// </summary>
		public virtual string serial_name
		{
			get
			{
				if (_serial_name!= null)
					return _serial_name;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_serial_name = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// isdelete，int。
		/// </summary>
		public virtual int isdelete
		{
			// Reports 0 while the field holds the -1 marker. Insert reads this property, so it
			// writes isdelete as 0 when it was never set.
			get
			{
				if (_isdelete!= -1)
					return _isdelete;
				else
					return 0;
			}

			// Unlike the string setters, no value is filtered out. Assigning -1 makes the field
			// unset again, and the Update, Delete and Search builders then leave isdelete out.
			set
			{
				_isdelete = value;
			}
		}

		/// <summary>
		/// org_pathkey，nvarchar。
		/// </summary>
		public virtual string org_pathkey
		{
			get
			{
				if (_org_pathkey!= null)
					return _org_pathkey;
				else
					return "";
			}

			set
			{
				if (value != null)
				{					
					_org_pathkey = utt.ReplaceInputedString(value);
				}
			}
		}

			
		/// <summary>
		/// 查詢出來的資料筆數。回傳一個整數變數。
		/// </summary>
		/// <returns>int</returns>
		public virtual int recordCount
		{
			// Counts the rows sdt currently holds, which may be rows from an earlier search if no
			// newer one has run.
			get
			{
				if (sdt == null) return 0;
				return sdt.Rows.Count;
			}
		}
			

		/// <summary>
		/// 查詢出來的資料集。回傳一個DataTable型態資料。
		/// </summary>		
		public virtual System.Data.DataTable data
		{
			// sdt is null only after a caller assigns null through the setter. In that case a
			// fresh empty schema table is returned, but it is not stored.
			get
			{
				if (sdt == null ) return NewTable();				
				return sdt;
			}

			// Assigning a table here lets both BindRow overloads work on rows loaded elsewhere.
			// The table must contain every column BindRow(int) reads, or that call throws.
			set
			{								
				sdt = value;				
			}
		}

		/// <summary>
		/// DBAdapter 補捉錯誤訊息用的物件。
		/// </summary>		
		public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
		{
			get
			{
				return DB;
			}
		}

		/// <summary>
		/// Insert, Update, Delete 執行後的結果。回傳一個Result型態資料。
		/// </summary>		
		public virtual Result result		
		{
			get
			{
				return _result;
			}
		}
		
		/// <summary>
		/// 加入Organization_group記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Insert()
		{
			// A missing or empty key is replaced with a new Guid string. The next lines copy it
			// into _result.Key, so the caller can read the generated key afterwards.
			if(_org_key== null || _org_key == "" )
				_org_key= Guid.NewGuid().ToString();
		 			
			// Each insert replaces the previous Result. After a failure, result therefore shows
			// Execute -1 together with the key that was attempted.
			_result = new Result(); 
			_result.Key = _org_key;

			// Every column is written. String fields that are still null concatenate as empty
			// text, so they are inserted as N'' rather than NULL, and isdelete comes through the
			// property, so an unset value becomes 0.
			sql="insert into organization_group (org_key,up_org_key,org_name,org_desc,org_serial,company_name,department_name,company_address,company_tel,company_fax,serial_name,isdelete,org_pathkey) values (N'"+_org_key+"',N'"+_up_org_key+"',N'"+_org_name+"',N'"+_org_desc+"',N'"+_org_serial+"',N'"+_company_name+"',N'"+_department_name+"',N'"+_company_address+"',N'"+_company_tel+"',N'"+_company_fax+"',N'"+_serial_name+"',"+isdelete.ToString()+",N'"+_org_pathkey+"');";
			try
			{					
				// Fields are cleared after the text is built and before it runs, so they are reset
				// whether the statement succeeds or throws.
				ClearFields();
				// The adapter's return value is stored in _result.Execute and also returned to the
				// caller.
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch (Exception e)
			{				
				// Failures are logged only when the adapter is in debug mode with a database type
				// other than Null. In every case the caller gets -1.
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Insert Organization_group failed ");	
					DBex.LogTextError(e);
				}
				_result.Execute = -1;
				return _result.Execute;
			}
		}

		/// <summary>
		/// 依循主鍵取得Insert SQL字串。
		/// </summary>
		/// <returns>Insert SQL字串</returns>
		public virtual string GetInsertSQL()
		{
			// Builds the same text as Insert, including the Guid fallback and a new _result. It
			// does not clear the fields or run anything, so the object still holds its values
			// afterwards.
			if(_org_key== null || _org_key == "" )
				_org_key= Guid.NewGuid().ToString();
		 			
			_result = new Result(); 
			_result.Key = _org_key;

			sql="insert into organization_group (org_key,up_org_key,org_name,org_desc,org_serial,company_name,department_name,company_address,company_tel,company_fax,serial_name,isdelete,org_pathkey) values (N'"+_org_key+"',N'"+_up_org_key+"',N'"+_org_name+"',N'"+_org_desc+"',N'"+_org_serial+"',N'"+_company_name+"',N'"+_department_name+"',N'"+_company_address+"',N'"+_company_tel+"',N'"+_company_fax+"',N'"+_serial_name+"',"+isdelete.ToString()+",N'"+_org_pathkey+"');";

			// Only the text is returned. A generated key stays in _org_key, so a following
			// GetUpdateSQL would match on it.
			return sql;
		}

		/// <summary>
		/// 依循主鍵（org_key)修改Organization_group記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Update()
		{
			// i counts the columns added to the SET list. Zero means no field was set, and then
			// nothing is run.
			int i = 0 ;
			
			sql = "Update organization_group set ";
			
			// The key also goes into the SET list whenever it is set, assigning the row the same
			// org_key the WHERE clause matches on.
			if (_org_key!=null)
			{
				sql = sql +  "org_key=";
				sql = sql + "N'" + _org_key+ "',";
			
				i++;
			}
			if (_up_org_key!=null)
			{
				sql = sql +  "up_org_key=";
				sql = sql + "N'" + _up_org_key+ "',";
			
				i++;
			}
			if (_org_name!=null)
			{
				sql = sql +  "org_name=";
				sql = sql + "N'" + _org_name+ "',";
			
				i++;
			}
			if (_org_desc!=null)
			{
				sql = sql +  "org_desc=";
				sql = sql + "N'" + _org_desc+ "',";
			
				i++;
			}
			if (_org_serial!=null)
			{
				sql = sql +  "org_serial=";
				sql = sql + "N'" + _org_serial+ "',";
			
				i++;
			}
			if (_company_name!=null)
			{
				sql = sql +  "company_name=";
				sql = sql + "N'" + _company_name+ "',";
			
				i++;
			}
			if (_department_name!=null)
			{
				sql = sql +  "department_name=";
				sql = sql + "N'" + _department_name+ "',";
			
				i++;
			}
			if (_company_address!=null)
			{
				sql = sql +  "company_address=";
				sql = sql + "N'" + _company_address+ "',";
			
				i++;
			}
			if (_company_tel!=null)
			{
				sql = sql +  "company_tel=";
				sql = sql + "N'" + _company_tel+ "',";
			
				i++;
			}
			if (_company_fax!=null)
			{
				sql = sql +  "company_fax=";
				sql = sql + "N'" + _company_fax+ "',";
			
				i++;
			}
			if (_serial_name!=null)
			{
				sql = sql +  "serial_name=";
				sql = sql + "N'" + _serial_name+ "',";
			
				i++;
			}
			// isdelete is written without quotes or the N prefix because it is an integer column.
			if (_isdelete != -1)
			{
				sql = sql +  "isdelete=";
				sql = sql + _isdelete.ToString() + ",";
			
				i++;
			}
			if (_org_pathkey!=null)
			{
				sql = sql +  "org_pathkey=";
				sql = sql + "N'" + _org_pathkey+ "',";
			
				i++;
			}
			
			// Drops the comma left after the last assignment. Example: with only org_name set to
			// "A", "Update organization_group set org_name=N'A'," becomes "Update
			// organization_group set org_name=N'A'".
			if (i >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
			try
			{
				if (i >= 1)
				{							
					// The WHERE clause reads _org_key, so it must be built before ClearFields
					// resets it. An unset key concatenates as empty text, giving org_key = ''.
					sql = sql + "  where org_key = '" + _org_key + "' ;";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// Reached when no field was set. Nothing is sent to the database, and -1 is
					// returned.
					if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
					{
						ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Update Organization_group failed ");
						DBex.LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Update Organization_group failed ");
					DBex.LogTextError(e);
				}
				return -1;
			}
		}

		/// <summary>
		/// 依循主鍵（org_key)取得Update SQL字串。
		/// </summary>
		/// <returns>Update SQL字串</returns>
		public virtual string GetUpdateSQL()
		{
			int i = 0 ;
			
			sql = "Update organization_group set ";
			
			if (_org_key!=null)
			{
				sql = sql +  "org_key=";
				sql = sql + "N'" + _org_key+ "',";
			
				i++;
			}
			if (_up_org_key!=null)
			{
				sql = sql +  "up_org_key=";
				sql = sql + "N'" + _up_org_key+ "',";
			
				i++;
			}
			if (_org_name!=null)
			{
				sql = sql +  "org_name=";
				sql = sql + "N'" + _org_name+ "',";
			
				i++;
			}
			if (_org_desc!=null)
			{
				sql = sql +  "org_desc=";
				sql = sql + "N'" + _org_desc+ "',";
			
				i++;
			}
			if (_org_serial!=null)
			{
				sql = sql +  "org_serial=";
				sql = sql + "N'" + _org_serial+ "',";
			
				i++;
			}
			if (_company_name!=null)
			{
				sql = sql +  "company_name=";
				sql = sql + "N'" + _company_name+ "',";
			
				i++;
			}
			if (_department_name!=null)
			{
				sql = sql +  "department_name=";
				sql = sql + "N'" + _department_name+ "',";
			
				i++;
			}
			if (_company_address!=null)
			{
				sql = sql +  "company_address=";
				sql = sql + "N'" + _company_address+ "',";
			
				i++;
			}
			if (_company_tel!=null)
			{
				sql = sql +  "company_tel=";
				sql = sql + "N'" + _company_tel+ "',";
			
				i++;
			}
			if (_company_fax!=null)
			{
				sql = sql +  "company_fax=";
				sql = sql + "N'" + _company_fax+ "',";
			
				i++;
			}
			if (_serial_name!=null)
			{
				sql = sql +  "serial_name=";
				sql = sql + "N'" + _serial_name+ "',";
			
				i++;
			}
			if (_isdelete != -1)
			{
				sql = sql +  "isdelete=";
				sql = sql + _isdelete.ToString() + ",";
			
				i++;
			}
			if (_org_pathkey!=null)
			{
				sql = sql +  "org_pathkey=";
				sql = sql + "N'" + _org_pathkey+ "',";
			
				i++;
			}
			
			if (i >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				sql = sql + "  where org_key = '" + _org_key + "'   ;";
			}
			
			return sql;
		}

		/// <summary>
		/// 把org_key設為(Condition)必備條件，刪除Organization_group記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Delete()
		{
			// Every set field, not only the key, becomes an equality test. The tests are joined
			// with AND, so each additional field narrows which rows are deleted.
			int i = 0;
			string Where = string.Empty;
			sql = "Delete From organization_group ";

			// Each test starts with " And ", and getWhereString later strips the leading one so
			// the clause begins with a test.
			if (_org_key != null)
			{
				Where += " And  org_key=";
				Where += "N'" + _org_key+ "'";
				i++;
			} //end of if (_org_key != null)
			if (_up_org_key != null)
			{
				Where += " And  up_org_key=";
				Where += "N'" + _up_org_key+ "'";
				i++;
			} //end of if (_up_org_key != null)
			if (_org_name != null)
			{
				Where += " And  org_name=";
				Where += "N'" + _org_name+ "'";
				i++;
			} //end of if (_org_name != null)
			if (_org_desc != null)
			{
				Where += " And  org_desc=";
				Where += "N'" + _org_desc+ "'";
				i++;
			} //end of if (_org_desc != null)
			if (_org_serial != null)
			{
				Where += " And  org_serial=";
				Where += "N'" + _org_serial+ "'";
				i++;
			} //end of if (_org_serial != null)
			if (_company_name != null)
			{
				Where += " And  company_name=";
				Where += "N'" + _company_name+ "'";
				i++;
			} //end of if (_company_name != null)
			if (_department_name != null)
			{
				Where += " And  department_name=";
				Where += "N'" + _department_name+ "'";
				i++;
			} //end of if (_department_name != null)
			if (_company_address != null)
			{
				Where += " And  company_address=";
				Where += "N'" + _company_address+ "'";
				i++;
			} //end of if (_company_address != null)
			if (_company_tel != null)
			{
				Where += " And  company_tel=";
				Where += "N'" + _company_tel+ "'";
				i++;
			} //end of if (_company_tel != null)
			if (_company_fax != null)
			{
				Where += " And  company_fax=";
				Where += "N'" + _company_fax+ "'";
				i++;
			} //end of if (_company_fax != null)
			if (_serial_name != null)
			{
				Where += " And  serial_name=";
				Where += "N'" + _serial_name+ "'";
				i++;
			} //end of if (_serial_name != null)
			if (_isdelete != -1)
			{
				Where += " And  isdelete=";
				Where += _isdelete.ToString();
				i++;
			} //end of if (_isdelete != -1)
			if (_org_pathkey != null)
			{
				Where += " And  org_pathkey=";
				Where += "N'" + _org_pathkey+ "'";
				i++;
			} //end of if (_org_pathkey != null)

			try
			{
				// With no field set the statement never runs, so this method never issues a DELETE
				// without a WHERE clause.
				if (i >= 1)
				{
					Where = getWhereString(Where);
					sql +=  " where " + Where + ";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
					{
						ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Delete Organization_group failed ");
						DBex.LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Delete Organization_group failed ");
					DBex.LogTextError(e);
				}
				return -1;
			}
		}

		/// <summary>
		/// 把org_key設為(Condition)必備條件，取得Delete SQL字串。
		/// </summary>
		/// <returns>Delete SQL字串</returns>
		public virtual string GetDeleteSQL()
		{
			int i = 0;
			string Where = string.Empty;
			sql = "Delete From organization_group ";

			if (_org_key != null)
			{
				Where += " And  org_key=";
				Where += "N'" + _org_key+ "'";
				i++;
			} //end of if (_org_key != null) 
			if (_up_org_key != null)
			{
				Where += " And  up_org_key=";
				Where += "N'" + _up_org_key+ "'";
				i++;
			} //end of if (_up_org_key != null) 
			if (_org_name != null)
			{
				Where += " And  org_name=";
				Where += "N'" + _org_name+ "'";
				i++;
			} //end of if (_org_name != null) 
			if (_org_desc != null)
			{
				Where += " And  org_desc=";
				Where += "N'" + _org_desc+ "'";
				i++;
			} //end of if (_org_desc != null) 
			if (_org_serial != null)
			{
				Where += " And  org_serial=";
				Where += "N'" + _org_serial+ "'";
				i++;
			} //end of if (_org_serial != null) 
			if (_company_name != null)
			{
				Where += " And  company_name=";
				Where += "N'" + _company_name+ "'";
				i++;
			} //end of if (_company_name != null) 
			if (_department_name != null)
			{
				Where += " And  department_name=";
				Where += "N'" + _department_name+ "'";
				i++;
			} //end of if (_department_name != null) 
			if (_company_address != null)
			{
				Where += " And  company_address=";
				Where += "N'" + _company_address+ "'";
				i++;
			} //end of if (_company_address != null) 
			if (_company_tel != null)
			{
				Where += " And  company_tel=";
				Where += "N'" + _company_tel+ "'";
				i++;
			} //end of if (_company_tel != null) 
			if (_company_fax != null)
			{
				Where += " And  company_fax=";
				Where += "N'" + _company_fax+ "'";
				i++;
			} //end of if (_company_fax != null) 
			if (_serial_name != null)
			{
				Where += " And  serial_name=";
				Where += "N'" + _serial_name+ "'";
				i++;
			} //end of if (_serial_name != null) 
			if (_isdelete != -1)
			{
				Where += " And  isdelete=";
				Where += _isdelete.ToString();
				i++;
			} //end of if (_isdelete != -1) 
			if (_org_pathkey != null)
			{
				Where += " And  org_pathkey=";
				Where += "N'" + _org_pathkey+ "'";
				i++;
			} //end of if (_org_pathkey != null) 


			// Unlike Delete, an empty set of criteria yields an empty string instead of a
			// statement, and nothing is logged.
			if (i >= 1)
			{
				Where = getWhereString(Where);
				sql +=  " where " + Where + ";";
			}
			else
				sql = string.Empty;
			return sql;
		}

		/// <summary>
		/// 搜尋org_key符合輸入條件的Organization_group記錄。
		/// </summary>
		/// <returns>搜尋結果,儲存到DataTable</returns>
		public virtual System.Data.DataTable Search()
		{
			// The local Condition hides the public field of the same name. The public field
			// supplies the column list, and the local one holds the growing query text.
			int i = 0;
			string Where = string.Empty;
			string Condition = string.Empty;
			
			// When the public Condition is not empty, it replaces the default organization_group.*
			// column list, and its text is inserted as given.
			if(this.Condition.Length > 0)
			{
				Condition = "Select " + this.Condition +  " From organization_group";
			}
			else
			{
				Condition = "Select organization_group.*  From organization_group ";
			}

			if (_org_key != null)
			{
				Where += " And  org_key=";
				Where += "N'" + _org_key+ "'";
				i++;
			} //end of if (_org_key != null) 
			if (_up_org_key != null)
			{
				Where += " And  up_org_key=";
				Where += "N'" + _up_org_key+ "'";
				i++;
			} //end of if (_up_org_key != null) 
			if (_org_name != null)
			{
				Where += " And  org_name=";
				Where += "N'" + _org_name+ "'";
				i++;
			} //end of if (_org_name != null) 
			if (_org_desc != null)
			{
				Where += " And  org_desc=";
				Where += "N'" + _org_desc+ "'";
				i++;
			} //end of if (_org_desc != null) 
			if (_org_serial != null)
			{
				Where += " And  org_serial=";
				Where += "N'" + _org_serial+ "'";
				i++;
			} //end of if (_org_serial != null) 
			if (_company_name != null)
			{
				Where += " And  company_name=";
				Where += "N'" + _company_name+ "'";
				i++;
			} //end of if (_company_name != null) 
			if (_department_name != null)
			{
				Where += " And  department_name=";
				Where += "N'" + _department_name+ "'";
				i++;
			} //end of if (_department_name != null) 
			if (_company_address != null)
			{
				Where += " And  company_address=";
				Where += "N'" + _company_address+ "'";
				i++;
			} //end of if (_company_address != null) 
			if (_company_tel != null)
			{
				Where += " And  company_tel=";
				Where += "N'" + _company_tel+ "'";
				i++;
			} //end of if (_company_tel != null) 
			if (_company_fax != null)
			{
				Where += " And  company_fax=";
				Where += "N'" + _company_fax+ "'";
				i++;
			} //end of if (_company_fax != null) 
			if (_serial_name != null)
			{
				Where += " And  serial_name=";
				Where += "N'" + _serial_name+ "'";
				i++;
			} //end of if (_serial_name != null) 
			if (_isdelete != -1)
			{
				Where += " And  isdelete=";
				Where += _isdelete.ToString();
				i++;
			} //end of if (_isdelete != -1) 
			if (_org_pathkey != null)
			{
				Where += " And  org_pathkey=";
				Where += "N'" + _org_pathkey+ "'";
				i++;
			} //end of if (_org_pathkey != null) 

			// With no field set, the query has no WHERE clause and returns every row of the table.
			if (i >= 1)
			{
				Where = getWhereString(Where);
				Condition = Condition + " where " + Where + " ";
			}
			// OrderBy is appended as given after the optional WHERE clause. ClearFields does not
			// reset it, so it stays in effect for later searches.
			if(OrderBy.Length > 0)
			{
				Condition = Condition + " order by " + OrderBy;
			} //end of if(OrderBy.Length > 0)

			try
			{
				// Fields are cleared before the query, so when it does not return exactly one row,
				// the object holds no leftover criteria.
				ClearFields();								
				// The existing sdt is handed to the adapter under the name "Organization_group",
				// and this method returns that same table object.
				DB.GetDataTable(
					"Organization_group",
					Condition,
					sdt
					);	
								
				// Only a single-row result is copied into the fields. With zero or several rows,
				// the caller picks a row through BindRow.
				if (sdt.Rows.Count == 1)	
					BindRow(0);
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Search Organization_group failed ");
					DBex.LogTextError(e);
				}
			}

			// On failure the error is only logged and sdt is returned as it stood, so a failed
			// query looks the same here as an empty or stale result.
			return sdt;
		}

		/// <summary>
		/// 把指標指到某筆row，BindRow會自動呼叫，將資料放到各個欄位。
		/// </summary>
		/// <param name="i">DataTable的Row索引</param>
		public virtual void BindRow(int i)
		{
			// Starts from cleared fields, so nothing from a previously bound row survives if a
			// read below throws.
			ClearFields();			
			// A DataRow indexer returns DBNull.Value for a database NULL, so this check passes for
			// every existing column and a NULL is stored as empty text. A column missing from the
			// table throws.
			if (sdt.Rows[i]["org_key"] != null)
					_org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString()) ;

			if (sdt.Rows[i]["up_org_key"] != null)
					_up_org_key = utt.ReplaceInputedString(sdt.Rows[i]["up_org_key"].ToString()) ;

			if (sdt.Rows[i]["org_name"] != null)
					_org_name = utt.ReplaceInputedString(sdt.Rows[i]["org_name"].ToString()) ;

			if (sdt.Rows[i]["org_desc"] != null)
					_org_desc = utt.ReplaceInputedString(sdt.Rows[i]["org_desc"].ToString()) ;

			if (sdt.Rows[i]["org_serial"] != null)
					_org_serial = utt.ReplaceInputedString(sdt.Rows[i]["org_serial"].ToString()) ;

			if (sdt.Rows[i]["company_name"] != null)
					_company_name = utt.ReplaceInputedString(sdt.Rows[i]["company_name"].ToString()) ;

			if (sdt.Rows[i]["department_name"] != null)
					_department_name = utt.ReplaceInputedString(sdt.Rows[i]["department_name"].ToString()) ;

			if (sdt.Rows[i]["company_address"] != null)
					_company_address = utt.ReplaceInputedString(sdt.Rows[i]["company_address"].ToString()) ;

			if (sdt.Rows[i]["company_tel"] != null)
					_company_tel = utt.ReplaceInputedString(sdt.Rows[i]["company_tel"].ToString()) ;

			if (sdt.Rows[i]["company_fax"] != null)
					_company_fax = utt.ReplaceInputedString(sdt.Rows[i]["company_fax"].ToString()) ;

			if (sdt.Rows[i]["serial_name"] != null)
					_serial_name = utt.ReplaceInputedString(sdt.Rows[i]["serial_name"].ToString()) ;

			if (sdt.Rows[i]["isdelete"] != null)
			{
				try
				{
				// Strips a ".00" suffix before converting, so a value read back as "1.00" becomes
				// 1. A NULL reads as empty text, fails conversion, and ends as 0 through the
				// catch.
				_isdelete = Convert.ToInt32(sdt.Rows[i]["isdelete"].ToString().Replace(".00", "")) ;
				}
				catch (Exception)
				{
					_isdelete = 0;
				}
			}

			if (sdt.Rows[i]["org_pathkey"] != null)
					_org_pathkey = utt.ReplaceInputedString(sdt.Rows[i]["org_pathkey"].ToString()) ;

		} //End of BindRow;

		/// <summary>
		/// 依循主鍵（org_key)，
		/// 如果資料有存在則修改記錄，否則就增加新記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int InsertUpdate(string org_key)
		{
			int iCount = 0;
			// With no key given, a plain Insert runs, which generates a Guid for the new row.
			if (org_key == null || org_key.Length == 0)
			{
				return Insert();
			}
			string SQLString = "";
            // The existence check is written per provider: the OracleClient provider limits rows
            // with rownum, every other provider with TOP 1. Both count rows for the key with its
            // apostrophes doubled.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                SQLString = " select COUNT(*) from organization_group where org_key = '" + org_key.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                SQLString = " select  TOP 1 COUNT(*) from organization_group where org_key = '" + org_key.Replace("'", "''") + "' ";
            }
			try
			{
				// If the query throws, iCount stays 0 and the method falls through to Insert.
				iCount = Convert.ToInt32(DB.ExecuteScalar(SQLString));
			}
			catch (Exception)
			{
			}


			// Example: a key with no matching row gives a count of 0 and an Insert. A count of 1
			// sends the call to Update, which matches on the same key.
			if (iCount == 0)
			{
				_org_key = org_key.Replace("'", "''");
				return Insert();
			}
			else
			{
				// The key is stored with apostrophes doubled, the same form the existence check
				// used. Other fields the caller set are kept for the Insert or Update that
				// follows.
				_org_key = org_key.Replace("'", "''");
				return Update();
			}
		} //end InsertUpdate

		/// <summary>
		/// 依循主鍵（org_key)，
		/// 如果資料有存在就取得修改的SQL字串，否則就取得Insert SQL字串。
		/// </summary>
		/// <returns>SQL字串</returns>
		public virtual string GetInsertUpdateSql(string org_key)
		{
			// Makes the same choice as InsertUpdate, and the existence check still queries the
			// database. Only the final insert or update is returned as text instead of being run.
			int iCount = 0;
			if (org_key == null || org_key.Length == 0)
			{
				return GetInsertSQL();
			}
			string SQLString = "";
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                SQLString = " select COUNT(*) from organization_group where org_key = '" + org_key.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                SQLString = " select  TOP 1 COUNT(*) from organization_group where org_key = '" + org_key.Replace("'", "''") + "' ";
            }
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(SQLString));
			}
			catch (Exception)
			{
			}

			if (iCount == 0)
			{
				_org_key = org_key.Replace("'", "''");
				return GetInsertSQL();
			}
			else
			{
				_org_key = org_key.Replace("'", "''");
				return GetUpdateSQL();
			}
		} //end GetInsertUpdateSql

		/// <summary>
		/// 清除所有欄位資料。
		/// </summary>
		public virtual void ClearFields()
		{
			// Returns every field to its unset marker, null or -1, which is what makes the SQL
			// builders skip it.
			_org_key= null;
			_up_org_key= null;
			_org_name= null;
			_org_desc= null;
			_org_serial= null;
			_company_name= null;
			_department_name= null;
			_company_address= null;
			_company_tel= null;
			_company_fax= null;
			_serial_name= null;
			_isdelete= -1;
			_org_pathkey= null;
		}
		
		/// <summary>
		/// 依所輸入主鍵將相關資料指定到使用者指定的欄位 (給VO使用)
		/// </summary>
		/// <param name="key">主鍵值</param>
		public virtual void setKey(string key)
		{
			// Sets only the key, with apostrophes doubled and without the property setter's
			// processing. A null key makes it unset again.
			_org_key = (key == null) ? null : key.Replace("'", "''");
		}
		
		/// <summary>
		/// 依columnName／value的比對，找出欲指定資料顯示的列索引
		/// </summary>
		/// <param name="columnName">欄位名稱</param>
		/// <param name="value">欄位值</param>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int BindRow(string columnName, string value)
		{
			// Fields are cleared first, so when no row matches, the object is left with every
			// field unset.
			ClearFields();
			int Execute = -1;
			int i = 0;
			if(sdt == null)
			{
				return Execute;
			}
			for(i=0; i<sdt.Rows.Count; i++)
			{
				// Compares the cell's text form, so a NULL cell matches an empty value, and the
				// first matching row wins. Example: binding org_name to "Sales" when rows 2 and 5
				// both match loads row 2.
				if (sdt.Rows[i][columnName].ToString() == value)
				{					
					BindRow(i);
					Execute = 0;
					break;
				}
			}			
			// 0 means a row was bound; -1 means no row matched or there was no table.
			return Execute;
		}
		
		/// <summary>
		/// 依循所輸入的條件修改Organization_group記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Update(string Where)
		{
			// Builds the SET list the same way Update() does, but lets the caller supply the WHERE
			// text.
			int i = 0 ;
			
			sql = "update organization_group set ";
			
			if (_org_key!=null)
			{
				sql = sql +  "org_key=";
				sql = sql + "N'" + _org_key+ "',";
			
				i++;
			}
			if (_up_org_key!=null)
			{
				sql = sql +  "up_org_key=";
				sql = sql + "N'" + _up_org_key+ "',";
			
				i++;
			}
			if (_org_name!=null)
			{
				sql = sql +  "org_name=";
				sql = sql + "N'" + _org_name+ "',";
			
				i++;
			}
			if (_org_desc!=null)
			{
				sql = sql +  "org_desc=";
				sql = sql + "N'" + _org_desc+ "',";
			
				i++;
			}
			if (_org_serial!=null)
			{
				sql = sql +  "org_serial=";
				sql = sql + "N'" + _org_serial+ "',";
			
				i++;
			}
			if (_company_name!=null)
			{
				sql = sql +  "company_name=";
				sql = sql + "N'" + _company_name+ "',";
			
				i++;
			}
			if (_department_name!=null)
			{
				sql = sql +  "department_name=";
				sql = sql + "N'" + _department_name+ "',";
			
				i++;
			}
			if (_company_address!=null)
			{
				sql = sql +  "company_address=";
				sql = sql + "N'" + _company_address+ "',";
			
				i++;
			}
			if (_company_tel!=null)
			{
				sql = sql +  "company_tel=";
				sql = sql + "N'" + _company_tel+ "',";
			
				i++;
			}
			if (_company_fax!=null)
			{
				sql = sql +  "company_fax=";
				sql = sql + "N'" + _company_fax+ "',";
			
				i++;
			}
			if (_serial_name!=null)
			{
				sql = sql +  "serial_name=";
				sql = sql + "N'" + _serial_name+ "',";
			
				i++;
			}
			if (_isdelete != -1)
			{
				sql = sql +  "isdelete=";
				sql = sql + _isdelete.ToString() + ",";
			
				i++;
			}
			if (_org_pathkey!=null)
			{
				sql = sql +  "org_pathkey=";
				sql = sql + "N'" + _org_pathkey+ "',";
			
				i++;
			}
			
			if (i >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
			try
			{
				if (i >= 1)
				{
					// A non-null Where is appended as given, without a trailing semicolon. Only a
					// null Where falls back to matching on _org_key.
					if (Where != null)
					{
						sql = sql + " where " + Where;
					}
					else
					{				
						sql = sql + "  where org_key = '" + _org_key + "' ;";
					}
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
					{
						ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Update Organization_group failed ");
						DBex.LogTextError();
					}
					return -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Update Organization_group failed ");
					DBex.LogTextError(e);
				}
				return -1;
			}
		}
		
		/// <summary>
		/// 取得搜尋org_key符合輸入條件的Organization_group記錄結果。
		/// </summary>
		/// <param name="columnName">欄位名稱</param>
		/// <param name="iRow">搜尋後的記錄索引</param>
		/// <returns>執行成功與否的代碼</returns>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			// _result starts with Key null and Execute 0, which is what the caller gets when the
			// requested row is out of range or the query fails.
			_result= new Result(); 
			_result.Key= null;
			_result.Execute= 0;
			int i = 0;
			String Where = string.Empty;
			string Condition = string.Empty;
			// Unlike Search, this never calls ClearFields and always selects organization_group.*,
			// ignoring the public Condition field. The set fields stay in place for a later call.
			Condition = "select organization_group.*  from organization_group ";

			if (_org_key != null)
			{
				Where += " And  org_key=";
				Where += "N'" + _org_key+ "'";
				i++;
			} //end of if (_org_key != null) 
			if (_up_org_key != null)
			{
				Where += " And  up_org_key=";
				Where += "N'" + _up_org_key+ "'";
				i++;
			} //end of if (_up_org_key != null) 
			if (_org_name != null)
			{
				Where += " And  org_name=";
				Where += "N'" + _org_name+ "'";
				i++;
			} //end of if (_org_name != null) 
			if (_org_desc != null)
			{
				Where += " And  org_desc=";
				Where += "N'" + _org_desc+ "'";
				i++;
			} //end of if (_org_desc != null) 
			if (_org_serial != null)
			{
				Where += " And  org_serial=";
				Where += "N'" + _org_serial+ "'";
				i++;
			} //end of if (_org_serial != null) 
			if (_company_name != null)
			{
				Where += " And  company_name=";
				Where += "N'" + _company_name+ "'";
				i++;
			} //end of if (_company_name != null) 
			if (_department_name != null)
			{
				Where += " And  department_name=";
				Where += "N'" + _department_name+ "'";
				i++;
			} //end of if (_department_name != null) 
			if (_company_address != null)
			{
				Where += " And  company_address=";
				Where += "N'" + _company_address+ "'";
				i++;
			} //end of if (_company_address != null) 
			if (_company_tel != null)
			{
				Where += " And  company_tel=";
				Where += "N'" + _company_tel+ "'";
				i++;
			} //end of if (_company_tel != null) 
			if (_company_fax != null)
			{
				Where += " And  company_fax=";
				Where += "N'" + _company_fax+ "'";
				i++;
			} //end of if (_company_fax != null) 
			if (_serial_name != null)
			{
				Where += " And  serial_name=";
				Where += "N'" + _serial_name+ "'";
				i++;
			} //end of if (_serial_name != null) 
			if (_isdelete != -1)
			{
				Where += " And  isdelete=";
				Where += _isdelete.ToString();
				i++;
			} //end of if (_isdelete != -1) 
			if (_org_pathkey != null)
			{
				Where += " And  org_pathkey=";
				Where += "N'" + _org_pathkey+ "'";
				i++;
			} //end of if (_org_pathkey != null) 

			if (i >= 1)
			{
				Where = getWhereString(Where);
				Condition = Condition + " where " + Where + " ";
			}
			if(OrderBy.Length > 0)
			{
				Condition = Condition + " order by " + OrderBy;
			} //end of if(OrderBy.Length > 0)

			try
			{
				DB.GetDataTable(
					"organization_group",
					Condition,
					sdt
					);				
				// iRow is zero-based. Example: with 3 rows, iRow 2 gives Execute 3 and Key from
				// the third row, while iRow 3 leaves Execute 0 and Key null.
				if (sdt.Rows.Count >= iRow+1)
				{
					_result.Execute= sdt.Rows.Count;
					// A NULL cell yields an empty-string Key, since DBNull.Value converts to "".
					// An unknown column name throws and ends in the catch.
					if (sdt.Rows[iRow][columnName] != null)
						_result.Key= sdt.Rows[iRow][columnName].ToString() ;
				}				
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Count Organization_group failed ");
					DBex.LogTextError(e);
				}
			}
			return _result;
		}

		/// <summary>
		/// 指定欄位資料加總。
		/// </summary>
		/// <param name="columnName">欄位名稱</param>
		/// <param name="Where">搜尋條件</param>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Sum(string columnName, string Where)
		{
			int Execute = 0;
			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}
			
			// Where is appended after "where" exactly as given, and the set fields play no part.
			string SQLString = " select sum(" + columnName + ")" + " from organization_group where " + Where;

			try
			{
				// A NULL sum, as when no rows match, makes Convert.ToInt32 throw, and the empty
				// catch turns that into 0. A decimal sum is rounded to a whole number.
				Execute = Convert.ToInt32(DB.ExecuteScalar(SQLString));
			}
			catch (Exception)
			{
			}
			return Execute;
		}

		/// <summary>
		/// 取得符合搜尋條件的記錄筆數。
		/// </summary>
		/// <param name="Where">搜尋條件</param>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int RecordCount(string Where)
		{
			int Execute = 0;
			// A null or empty Where returns 0 without querying, so this method does not count the
			// whole table.
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}
			
			string SQLString = " select count(*) from organization_group where " + Where;

			try
			{
				// Query failures are swallowed, so a result of 0 can mean either no rows or a
				// failed query.
				Execute = Convert.ToInt32(DB.ExecuteScalar(SQLString));
			}
			catch (Exception)
			{
			}
			return Execute;
		}


		/// <summary>
		/// 依循所輸入的條件修改Organization_group記錄。
		/// </summary>
		/// <returns>執行成功與否的代碼</returns>
		public virtual int Update(string Conditions, string Where)
		{
			int Execute = 0;
			try
			{
				// Conditions is raw SET text such as "isdelete=1", and empty text returns -1
				// without running anything. The fields are not used to build this statement, yet
				// they are still cleared.
				if(Conditions != "")
				{					
					sql = "update organization_group set " + Conditions +  " where " + Where;																		
					ClearFields();
					Execute = DB.ExecuteNonQuery(sql);
				}
				else
				{
					Execute = -1;
				}
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Update Organization_group failed ");
					DBex.LogTextError(e);					
				}
				Execute = -1;
			}
			return Execute;
		}
		
		/// <summary>
		/// 依循所輸入的條件來搜尋Organization_group記錄。
		/// </summary>
		/// <param name="Where">搜尋條件</param>
		/// <returns>搜尋結果,儲存到DataTable</returns>
		public virtual System.Data.DataTable Search(string Where)
		{
			// Unlike Search(), the set fields are ignored here, and the WHERE text comes only from
			// the argument. OrderBy and the public Condition still apply.
			if (this.Condition.Length > 0)
			{
				sql= "select " + Condition +  " from organization_group";
			}
			else
			{
				sql= "select organization_group.*  from organization_group ";
			}
			if(Where != "")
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
				// sdt is replaced by the table the adapter returns, rather than filled in place as
				// in Search().
				sdt = DB.GetDataTable(sql);				
				if (sdt.Rows.Count == 1)	
					BindRow(0);
			}
			catch (Exception e)
			{
				if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Null))
				{
					ExecuteSQLCommandException DBex = new ExecuteSQLCommandException(" Search Organization_group failed ");
					DBex.LogTextError(e);
				}
			}

			return sdt;
		}

		/// <summary>
		/// 取得以Organization_group為架構的DataTable。
		/// </summary>
		/// <returns>架構DataTable</returns>
		public virtual System.Data.DataTable NewTable()
		{
			// Builds an empty table with the thirteen columns BindRow reads, all strings except
			// isdelete. It serves as sdt before any search.
			System.Data.DataTable dt = new System.Data.DataTable();
			System.Data.DataColumn column = new System.Data.DataColumn("org_key");
			column.DataType = typeof(string);
			dt.Columns.Add(column);
			System.Data.DataColumn column1 = new System.Data.DataColumn("up_org_key");
			column1.DataType = typeof(string);
			dt.Columns.Add(column1);
			System.Data.DataColumn column2 = new System.Data.DataColumn("org_name");
			column2.DataType = typeof(string);
			dt.Columns.Add(column2);
			System.Data.DataColumn column3 = new System.Data.DataColumn("org_desc");
			column3.DataType = typeof(string);
			dt.Columns.Add(column3);
			System.Data.DataColumn column4 = new System.Data.DataColumn("org_serial");
			column4.DataType = typeof(string);
			dt.Columns.Add(column4);
			System.Data.DataColumn column5 = new System.Data.DataColumn("company_name");
			column5.DataType = typeof(string);
			dt.Columns.Add(column5);
			System.Data.DataColumn column6 = new System.Data.DataColumn("department_name");
			column6.DataType = typeof(string);
			dt.Columns.Add(column6);
			System.Data.DataColumn column7 = new System.Data.DataColumn("company_address");
			column7.DataType = typeof(string);
			dt.Columns.Add(column7);
			System.Data.DataColumn column8 = new System.Data.DataColumn("company_tel");
			column8.DataType = typeof(string);
			dt.Columns.Add(column8);
			System.Data.DataColumn column9 = new System.Data.DataColumn("company_fax");
			column9.DataType = typeof(string);
			dt.Columns.Add(column9);
			System.Data.DataColumn column10 = new System.Data.DataColumn("serial_name");
			column10.DataType = typeof(string);
			dt.Columns.Add(column10);
			System.Data.DataColumn column11 = new System.Data.DataColumn("isdelete");
			// isdelete is the only integer column, matching the int field it binds to.
			column11.DataType = typeof(int);
			dt.Columns.Add(column11);
			System.Data.DataColumn column12 = new System.Data.DataColumn("org_pathkey");
			column12.DataType = typeof(string);
			dt.Columns.Add(column12);
			return dt;
		}

		/// <summary>
		/// 移除開頭的And。
		/// </summary>
		/// <param name="Where">Where條件</param>
		/// <returns>移除開頭And的Where條件</returns>
		private string getWhereString(string Where)
		{
			System.Text.StringBuilder tmp =new System.Text.StringBuilder(Where);
			// Removes "And" only from the text before the first "=", so the later " And " joiners
			// survive. Example: " And  org_key=N'a' And  org_name=N'b'" becomes "   org_key=N'a'
			// And  org_name=N'b'".
			return tmp.Replace("And","",0,Where.IndexOf("=")).ToString();
		}	
	} //end of Class
} //end of namespace
