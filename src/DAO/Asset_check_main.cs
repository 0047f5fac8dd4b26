/*
 * Maps one row of the asset_check_main table onto private fields and builds SQL text from
 * whichever fields are set. A string field holding null or an int field holding -1 counts as
 * unset. Insert, Update and Delete run the statement through the DBAdapter, and each Get…SQL
 * method returns the same text without running it. Both Search overloads and ResultCount fill the
 * shared DataTable sdt, and a one-row Search result is loaded back into the fields. Insert,
 * Update, Delete and Search call ClearFields, so fields must be set again before each operation.
 */
using System;
using System.Data;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL.DAO
{
	/// Business operations involving the Table [asset_check_main]
	
	public class Asset_check_main : IData
	{
		
		/// <summary>
		/// Adapter that runs every statement here; it also supplies DebugMode, SmartProductDBType
		/// and ProviderName, which decide logging and the syntax of the existence check.
		/// </summary>
		private DBAdapter DB;
		private Utility utt = new Utility();
		
		/// <summary>
		/// Holds the last statement built by Insert, Update, Delete, the Get…SQL methods and
		/// Search(string); Search() and ResultCount build theirs in a local variable and leave this
		/// field unchanged.
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// Appended verbatim after " order by " by both Search overloads and ResultCount when it is
		/// non-empty.
		/// </summary>
		public string OrderBy = string.Empty;
		/// <summary>
		/// When non-empty, it replaces the select list in both Search overloads as raw text;
		/// ResultCount always selects every column.
		/// </summary>
		public string Condition = string.Empty;
		
		public int Count = 8;

		/// <summary>
		/// Shared result table that Search, ResultCount and both BindRow overloads read and write;
		/// the constructor creates it from NewTable.
		/// </summary>
		private DataTable sdt;
      /// <summary>
      /// Set by Insert, GetInsertSQL and ResultCount only; the Update overloads and Delete leave it
      /// as it was.
      /// </summary>
      public Result _result;
            
		#region Local Definitions 
		//Column Name

		private string _asset_check_main_key = null;
		/// <summary>
		/// A null here and in the other string fields means "not set", so the field is left out of
		/// SET and WHERE lists.
		/// </summary>
		private string _asset_check_name = null;
		private string _asset_check_date = null;
		/// <summary>
		/// For this and the other int fields, -1 means "not set", so -1 can never be stored or
		/// filtered on as a real value.
		/// </summary>
		private int _asset_total_quantity = -1;
		private int _asset_check_quantity = -1;
		private string _asset_finish_date = null;
		private string _asset_checked = null;
		private int _isdelete = -1;

		#endregion

		#region Constructor
		/// <summary>
		/// Construct a new Asset_check_main object
		/// </summary>
		/// <param name="db"></param>
		public Asset_check_main(DBAdapter db)
		{
			DB = db;
			// Creating the table here lets recordCount and BindRow work before any query has run.
			sdt = NewTable();
		}

		#endregion 
		
		#region Properties 
		
		/// <summary>
		/// property names of each column in table asset_check_main
		/// </summary>
		public virtual string asset_check_main_key
		{
			get
			{
				// An unset field reads as "", so a reader cannot tell an unset field from an empty
				// one.
				if (_asset_check_main_key != null)
					return _asset_check_main_key;
				else
					return "";
			}
        
			set
			{
				// A null assignment is ignored, so this property cannot clear the field;
				// ClearFields or setKey(null) does that.
				if (value != null)
				{				
					_asset_check_main_key = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual string asset_check_name
		{
			get
			{
				if (_asset_check_name != null)
					return _asset_check_name;
				else
					return "";
			}
        
			set
			{
				if (value != null)
				{				
					_asset_check_name = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual string asset_check_date
		{
			get
			{
				if (_asset_check_date != null)
					return _asset_check_date;
				else
					return "";
			}
        
			set
			{
				if (value != null)
				{				
					_asset_check_date = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual int asset_total_quantity
		{
			get
			{
				// An unset quantity reads as 0 here, but Insert writes the raw field, which is -1.
				if (_asset_total_quantity != -1)
					return _asset_total_quantity;
				else
					return 0;
			}
        
			set
			{
				{
					// Nothing is checked here, so assigning -1 puts the field back into the unset
					// state.
					_asset_total_quantity = value;
				}
			}
		}
		public virtual int asset_check_quantity
		{
			get
			{
				if (_asset_check_quantity != -1)
					return _asset_check_quantity;
				else
					return 0;
			}
        
			set
			{
				{
					_asset_check_quantity = value;
				}
			}
		}
		public virtual string asset_finish_date
		{
			get
			{
				if (_asset_finish_date != null)
					return _asset_finish_date;
				else
					return "";
			}
        
			set
			{
				if (value != null)
				{				
					_asset_finish_date = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual string asset_checked
		{
			get
			{
				if (_asset_checked != null)
					return _asset_checked;
				else
					return "";
			}
        
			set
			{
				if (value != null)
				{				
					_asset_checked = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual int isdelete
		{
			get
			{
				if (_isdelete != -1)
					return _isdelete;
				else
					return 0;
			}
        
			set
			{
				{
					_isdelete = value;
				}
			}
		}
		
		#endregion
		#region Property method
		
		/// <summary>
		/// Returns the number of records in query table
		/// </summary>
		public virtual int recordCount
		{
			// Counts the rows left by the last Search, ResultCount or fill of sdt.
			get { return (sdt!= null) ? sdt.Rows.Count : 0; }
		}
		/// <summary>
		/// Returns the result of query table
		/// </summary>
		public virtual DataTable data
		{
			// Falls back to a fresh empty table with the eight columns when sdt is null.
			get { return (sdt != null) ? sdt : NewTable(); }
		}
		
		/// <summary>
		/// Returns the object of the current DBAdapter instance
		/// </summary>
		public virtual DBAdapter DBAdapter
		{
			get { return DB; }
		}
        /// <summary>
        /// insert or update result
        /// </summary>
        public virtual Result result
        {
            get { return _result; }
        }
		#endregion
		
		#region Business Operations 
		
		/// <summary>
		/// Insert the current object as a new record
		/// </summary>
		/// <returns></returns>
		public virtual int Insert()
		{
			// A missing key gets a new GUID string, which is also reported through _result.Key.
			if (_asset_check_main_key == null || _asset_check_main_key == "")
        _asset_check_main_key = Guid.NewGuid().ToString();

    _result = new Result();
    _result.Key = _asset_check_main_key;
			// Writes every column, whether set or not. An unset string concatenates as nothing and
			// gives N''. An unset quantity is written as -1. isdelete goes through its getter, so
			// an unset value is written as 0.
			sql = "insert into asset_check_main (asset_check_main_key,asset_check_name,asset_check_date,asset_total_quantity,asset_check_quantity,asset_finish_date,asset_checked,isdelete) values (N'"+
			_asset_check_main_key+"',N'" +
			_asset_check_name+"',N'" +
			_asset_check_date+"'," +
			_asset_total_quantity.ToString()+"," +
			_asset_check_quantity.ToString()+",N'" +
			_asset_finish_date+"',N'" +
			_asset_checked+"'," +
			isdelete.ToString()+");";
			
			try
			{				
				// Fields are cleared after sql is built and before it runs, so the object comes
				// back empty whether the insert succeeds or fails.
				ClearFields();
        _result.Execute = DB.ExecuteNonQuery(sql);
        return _result.Execute;
			}
			catch (Exception ex)
			{
				// Failures are logged only when DebugMode is on and the database type is not
				// Simple; the caller always gets -1.
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Insert Asset_check_main failed ").LogTextError(ex);
				}
        _result.Execute = -1;
				return _result.Execute;
			}


		}

		/// <summary>
		/// Insert the current object as a new record
		/// </summary>
		/// <returns></returns>
		public virtual string GetInsertSQL()
		{
			if (_asset_check_main_key == null || _asset_check_main_key == "")
        _asset_check_main_key = Guid.NewGuid().ToString();

      // Sets _result and may assign a new key in the same way Insert does, but it neither clears
      // the fields nor runs anything.
      _result = new Result();
      _result.Key = _asset_check_main_key;
			sql = "insert into asset_check_main (asset_check_main_key,asset_check_name,asset_check_date,asset_total_quantity,asset_check_quantity,asset_finish_date,asset_checked,isdelete) values (N'"+
			_asset_check_main_key+"',N'" +
			_asset_check_name+"',N'" +
			_asset_check_date+"'," +
			_asset_total_quantity.ToString()+"," +
			_asset_check_quantity.ToString()+",N'" +
			_asset_finish_date+"',N'" +
			_asset_checked+"'," +
			isdelete.ToString()+");";

			return sql;
		}
		
		/// <summary>
		/// Update the current object as a new record by the key of the current class
		/// </summary>
		/// <returns></returns>
		public virtual int Update()
		{
			int j = 0;
			sql = "Update asset_check_main set ";  
			// The key is also written into the SET list, so it is rewritten with its own value.
			if (_asset_check_main_key != null)
			{			
				sql += "asset_check_main_key=";
				sql = sql+"N'" + _asset_check_main_key+"',";
				j++;
			}
			if (_asset_check_name != null)
			{			
				sql += "asset_check_name=";
				sql = sql+"N'" + _asset_check_name+"',";
				j++;
			}
			if (_asset_check_date != null)
			{			
				sql += "asset_check_date=";
				sql = sql+"N'" + _asset_check_date+"',";
				j++;
			}
			if (_asset_total_quantity != -1)
			{			
				sql += "asset_total_quantity=";
				sql = sql+_asset_total_quantity.ToString()+",";
				j++;
			}
			if (_asset_check_quantity != -1)
			{			
				sql += "asset_check_quantity=";
				sql = sql+_asset_check_quantity.ToString()+",";
				j++;
			}
			if (_asset_finish_date != null)
			{			
				sql += "asset_finish_date=";
				sql = sql+"N'" + _asset_finish_date+"',";
				j++;
			}
			if (_asset_checked != null)
			{			
				sql += "asset_checked=";
				sql = sql+"N'" + _asset_checked+"',";
				j++;
			}
			if (_isdelete != -1)
			{			
				sql += "isdelete=";
				sql = sql+_isdelete.ToString()+",";
				j++;
			}

			if (j >= 1)
			{
				// Removes the trailing comma left by the last assignment; for example "set
				// isdelete=1," becomes "set isdelete=1".
				sql = sql.Substring(0, sql.Length - 1);
  		}		
			try
			{				
				if (j >= 1)
				{
					// The row is chosen by the current key, quoted without the N prefix; a null
					// key concatenates as an empty string and gives asset_check_main_key = ''.
					sql = sql + "  where asset_check_main_key = '" + _asset_check_main_key +"' ;";
					ClearFields();
          return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// With no field set there is nothing to write, so -1 is returned without
					// running anything.
					if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
					{
						new ExecuteSQLCommandException(" Update Asset_check_main failed ").LogTextError();
					}
          return -1;
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Update Asset_check_main failed ").LogTextError(ex);
				}
        return -1;
			}


		}
		
		/// <summary>
		/// Update the current object as a new record by the key of the current class
		/// </summary>
		/// <returns></returns>
		public virtual string GetUpdateSQL()
		{
			int j = 0;
			// Same text as Update but nothing runs and the fields stay set.
			sql = "Update asset_check_main set ";  
			if (_asset_check_main_key != null)
			{			
				sql += "asset_check_main_key=";
				sql = sql+"N'" + _asset_check_main_key+"',";
				j++;
			}
			if (_asset_check_name != null)
			{			
				sql += "asset_check_name=";
				sql = sql+"N'" + _asset_check_name+"',";
				j++;
			}
			if (_asset_check_date != null)
			{			
				sql += "asset_check_date=";
				sql = sql+"N'" + _asset_check_date+"',";
				j++;
			}
			if (_asset_total_quantity != -1)
			{			
				sql += "asset_total_quantity=";
				sql = sql+_asset_total_quantity.ToString()+",";
				j++;
			}
			if (_asset_check_quantity != -1)
			{			
				sql += "asset_check_quantity=";
				sql = sql+_asset_check_quantity.ToString()+",";
				j++;
			}
			if (_asset_finish_date != null)
			{			
				sql += "asset_finish_date=";
				sql = sql+"N'" + _asset_finish_date+"',";
				j++;
			}
			if (_asset_checked != null)
			{			
				sql += "asset_checked=";
				sql = sql+"N'" + _asset_checked+"',";
				j++;
			}
			if (_isdelete != -1)
			{			
				sql += "isdelete=";
				sql = sql+_isdelete.ToString()+",";
				j++;
			}

			// When no field is set, neither the comma trim nor the WHERE is applied, and the bare
			// text "Update asset_check_main set " is returned.
			if (j >= 1)
				sql = sql.Substring(0, sql.Length - 1);
			if (j >= 1)
				sql = sql + "  where asset_check_main_key = '" + _asset_check_main_key +"'   ;";

		  return sql;
		}

		/// <summary>
		/// Delete the current object from the database
		/// </summary>
		/// <returns></returns>
		public virtual int Delete()
		{
			int i = 0;

			string sqlWhere = string.Empty;
			
			sql = "Delete From asset_check_main ";

			// Every set field becomes an equality test, and the tests are joined with And, so a
			// row must match all of them to be deleted.
			if (_asset_check_main_key != null)
			{			
				sqlWhere += " And  asset_check_main_key=";
				sqlWhere = sqlWhere+"N'" + _asset_check_main_key+"'";
				i++;
			}
			if (_asset_check_name != null)
			{			
				sqlWhere += " And  asset_check_name=";
				sqlWhere = sqlWhere+"N'" + _asset_check_name+"'";
				i++;
			}
			if (_asset_check_date != null)
			{			
				sqlWhere += " And  asset_check_date=";
				sqlWhere = sqlWhere+"N'" + _asset_check_date+"'";
				i++;
			}
			if (_asset_total_quantity != -1)
			{			
				sqlWhere += " And  asset_total_quantity=";
				sqlWhere += ""+_asset_total_quantity.ToString();
				i++;
			}
			if (_asset_check_quantity != -1)
			{			
				sqlWhere += " And  asset_check_quantity=";
				sqlWhere += ""+_asset_check_quantity.ToString();
				i++;
			}
			if (_asset_finish_date != null)
			{			
				sqlWhere += " And  asset_finish_date=";
				sqlWhere = sqlWhere+"N'" + _asset_finish_date+"'";
				i++;
			}
			if (_asset_checked != null)
			{			
				sqlWhere += " And  asset_checked=";
				sqlWhere = sqlWhere+"N'" + _asset_checked+"'";
				i++;
			}
			if (_isdelete != -1)
			{			
				sqlWhere += " And  isdelete=";
				sqlWhere += ""+_isdelete.ToString();
				i++;
			}

			try
			{				
				// With no field set, nothing is deleted and -1 is returned.
				if (i >= 1)
				{
					// For example, " And  asset_check_main_key=N'k' And  isdelete=0" becomes "
					// asset_check_main_key=N'k' And  isdelete=0", because only the leading And is
					// removed.
					sqlWhere = getWhereString(sqlWhere);//delete char "and"
					sql = sql + " where " +  sqlWhere + ";";;
					ClearFields();
          return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
					{
						new ExecuteSQLCommandException(" Delete Asset_check_main failed ").LogTextError();
					}
          return -1;
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Delete Asset_check_main failed ").LogTextError(ex);
				}
        return -1;
			}


		}

		/// <summary>
		/// Delete the current object from the database
		/// </summary>
		/// <returns></returns>
		public virtual string GetDeleteSQL()
		{
			int i = 0;

			string sqlWhere = string.Empty;
			
			sql = "Delete From asset_check_main ";

			if (_asset_check_main_key != null)
			{			
				sqlWhere += " And  asset_check_main_key=";
				sqlWhere = sqlWhere+"N'" + _asset_check_main_key+"'";
				i++;
			}
			if (_asset_check_name != null)
			{			
				sqlWhere += " And  asset_check_name=";
				sqlWhere = sqlWhere+"N'" + _asset_check_name+"'";
				i++;
			}
			if (_asset_check_date != null)
			{			
				sqlWhere += " And  asset_check_date=";
				sqlWhere = sqlWhere+"N'" + _asset_check_date+"'";
				i++;
			}
			if (_asset_total_quantity != -1)
			{			
				sqlWhere += " And  asset_total_quantity=";
				sqlWhere += ""+_asset_total_quantity.ToString();
				i++;
			}
			if (_asset_check_quantity != -1)
			{			
				sqlWhere += " And  asset_check_quantity=";
				sqlWhere += ""+_asset_check_quantity.ToString();
				i++;
			}
			if (_asset_finish_date != null)
			{			
				sqlWhere += " And  asset_finish_date=";
				sqlWhere = sqlWhere+"N'" + _asset_finish_date+"'";
				i++;
			}
			if (_asset_checked != null)
			{			
				sqlWhere += " And  asset_checked=";
				sqlWhere = sqlWhere+"N'" + _asset_checked+"'";
				i++;
			}
			if (_isdelete != -1)
			{			
				sqlWhere += " And  isdelete=";
				sqlWhere += ""+_isdelete.ToString();
				i++;
			}

			// An empty string, not a statement, signals that no filter field was set.
			if (i >= 1)
			{
				sqlWhere = getWhereString(sqlWhere);//delete char "and"
				sql = sql + " where " +  sqlWhere + ";";;
			}
			else
				sql = string.Empty;

			return sql;
		}
							
		/// <summary>
		/// Returns the result of query
		/// </summary>
		/// <returns></returns>
		public virtual DataTable Search()
		{
			int i = 0;
			string sqlWhere = string.Empty;
			// This local shadows the sql field, so the query text is not kept on the object.
			string sql = string.Empty;

			if (Condition.Length > 0)
			{
				sql = "Select "+ Condition+ " From asset_check_main";
			}
			else
			{
				// With no Condition, all columns are selected, which BindRow needs.
				sql = "Select asset_check_main.*  From asset_check_main ";
			}

			if (_asset_check_main_key != null)
			{			
				sqlWhere += " And  asset_check_main_key=";
				sqlWhere = sqlWhere+"N'" + _asset_check_main_key+"'";
				i++;
			}
			if (_asset_check_name != null)
			{			
				sqlWhere += " And  asset_check_name=";
				sqlWhere = sqlWhere+"N'" + _asset_check_name+"'";
				i++;
			}
			if (_asset_check_date != null)
			{			
				sqlWhere += " And  asset_check_date=";
				sqlWhere = sqlWhere+"N'" + _asset_check_date+"'";
				i++;
			}
			if (_asset_total_quantity != -1)
			{			
				sqlWhere += " And  asset_total_quantity=";
				sqlWhere += ""+_asset_total_quantity.ToString();
				i++;
			}
			if (_asset_check_quantity != -1)
			{			
				sqlWhere += " And  asset_check_quantity=";
				sqlWhere += ""+_asset_check_quantity.ToString();
				i++;
			}
			if (_asset_finish_date != null)
			{			
				sqlWhere += " And  asset_finish_date=";
				sqlWhere = sqlWhere+"N'" + _asset_finish_date+"'";
				i++;
			}
			if (_asset_checked != null)
			{			
				sqlWhere += " And  asset_checked=";
				sqlWhere = sqlWhere+"N'" + _asset_checked+"'";
				i++;
			}
			if (_isdelete != -1)
			{			
				sqlWhere += " And  isdelete=";
				sqlWhere += ""+_isdelete.ToString();
				i++;
			}
			if (i >= 1)
			{
				sqlWhere = getWhereString(sqlWhere);//delete char "and"
				// When no field is set, there is no WHERE and the whole table is read.
				sql = sql + " where " + sqlWhere + " ";
			}
			if (OrderBy.Length > 0)
			{
				sql = sql + " order by " +OrderBy;
			}
			
			try
			{				
				// The filter values are cleared before the query, so a result that does not have
				// exactly one row leaves the object empty.
				ClearFields();
        DB.GetDataTable("Asset_check_main", sql, sdt);
				// Only a single-row result is loaded into the fields; with several rows, the
				// caller uses BindRow to pick one.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Search Asset_check_main failed ").LogTextError(ex);
				}
			}
			// A failure is logged or swallowed, and sdt is still returned.
			return sdt;
		}
		
		//Bind all fields of the object to the row where located in the query result
		public virtual void BindRow(int i)
		{
			// Fields are reset first, so any column that is skipped stays unset.
			ClearFields();

			// The DataRow indexer throws for an unknown column name, so sdt must contain all eight
			// columns, as a narrowed Condition select list may not.
			if (sdt.Rows[i]["asset_check_main_key"] != null)
			{
				_asset_check_main_key = utt.ReplaceInputedString(sdt.Rows[i]["asset_check_main_key"].ToString());
			}

			if (sdt.Rows[i]["asset_check_name"] != null)
			{
				_asset_check_name = utt.ReplaceInputedString(sdt.Rows[i]["asset_check_name"].ToString());
			}

			if (sdt.Rows[i]["asset_check_date"] != null)
			{
				_asset_check_date = utt.ReplaceInputedString(sdt.Rows[i]["asset_check_date"].ToString());
			}

			if (sdt.Rows[i]["asset_total_quantity"] != null)
			{
				try
				{
					// Numeric text such as "12.00" becomes "12" and then 12. "12.5" fails to
					// convert, and so does the empty text of a DBNull; both fall to the catch and
					// give 0.
					_asset_total_quantity = Convert.ToInt32(sdt.Rows[i]["asset_total_quantity"].ToString().Replace(".00",""));
				}
				catch (Exception)
				{
					_asset_total_quantity = 0;
				}
			}

			if (sdt.Rows[i]["asset_check_quantity"] != null)
			{
				try
				{
					_asset_check_quantity = Convert.ToInt32(sdt.Rows[i]["asset_check_quantity"].ToString().Replace(".00",""));
				}
				catch (Exception)
				{
					_asset_check_quantity = 0;
				}
			}

			if (sdt.Rows[i]["asset_finish_date"] != null)
			{
				_asset_finish_date = utt.ReplaceInputedString(sdt.Rows[i]["asset_finish_date"].ToString());
			}

			if (sdt.Rows[i]["asset_checked"] != null)
			{
				_asset_checked = utt.ReplaceInputedString(sdt.Rows[i]["asset_checked"].ToString());
			}

			if (sdt.Rows[i]["isdelete"] != null)
			{
				try
				{
					_isdelete = Convert.ToInt32(sdt.Rows[i]["isdelete"].ToString().Replace(".00",""));
				}
				catch (Exception)
				{
					_isdelete = 0;
				}
			}

		}

		//Insert the current object as a new record if not exist otherwise update record
		public virtual int InsertUpdate(string asset_check_main_key)
		{
			// Decides between insert and update by checking whether a row with the given key
			// exists.
			int count = 0;

			// An empty or null key goes straight to Insert, which then generates a GUID key.
			if (asset_check_main_key == null || asset_check_main_key.Length == 0) return Insert();

      // Each single quote in the key is doubled; for example "a'b" becomes "a''b". This text is
      // stored as the key as it is, without ReplaceInputedString.
      string safeKey = asset_check_main_key.Replace("'", "''");
      string sqlCount = "";
      // The existence check uses rownum on the Oracle provider and TOP 1 on any other provider;
      // either way, the count is 0 or more.
      if (DB.ProviderName == "System.Data.OracleClient")
        sqlCount = " select COUNT(*) from asset_check_main where asset_check_main_key = '" + safeKey + "' and rownum <= 1 ";
      else
        sqlCount = " select  TOP 1 COUNT(*) from asset_check_main where asset_check_main_key = '" + safeKey + "' ";

			try
			{
        // A failed count leaves count at 0, so any error here leads to an insert.
        count = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch (Exception)
			{
			}
			
			if (count == 0)
			{
				_asset_check_main_key = safeKey;
				return Insert();
			}
			
      _asset_check_main_key = safeKey;

			// The update writes whichever other fields are currently set, keyed by the
			// quote-doubled key.
			return Update();
		}

		//Insert the current object as a new record if not exist otherwise update record
		public virtual string GetInsertUpdateSql(string asset_check_main_key)
    {
      int count = 0;

      // Returns the insert text for an empty key without touching the database.
      if (asset_check_main_key == null || asset_check_main_key.Length == 0) return GetInsertSQL();

      string safeKey = asset_check_main_key.Replace("'", "''");
      string sqlCount = "";
      if (DB.ProviderName == "System.Data.OracleClient")
        sqlCount = " select COUNT(*) from asset_check_main where asset_check_main_key = '" + safeKey + "' and rownum <= 1 ";
      else
        sqlCount = " select  TOP 1 COUNT(*) from asset_check_main where asset_check_main_key = '" + safeKey + "' ";

      try
      {
        // Even though this method only returns SQL, it still runs the count query to choose
        // between insert and update text.
        count = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
      }
      catch (Exception)
      {
      }

      if (count == 0)
      {
        _asset_check_main_key = safeKey;
        return GetInsertSQL();
      }

      _asset_check_main_key = safeKey;

      return GetUpdateSQL();
		}

		//Resets the value of all fields in the object to null
		public virtual void ClearFields()
		{
			// Restores every field to its unset sentinel: null for strings and -1 for ints.
			_asset_check_main_key = null;
			_asset_check_name = null;
			_asset_check_date = null;
			_asset_total_quantity = -1;
			_asset_check_quantity = -1;
			_asset_finish_date = null;
			_asset_checked = null;
			_isdelete = -1;
    }

    public virtual void setKey(string key)
    {
      // Unlike the property setter, this can clear the key by passing null.
      _asset_check_main_key = (key == null) ? null : utt.ReplaceInputedString(key);
		}
		
		//Bind all fields of the object to the first row that match the values of columnName
		public virtual int BindRow(string columnName, string value)
		{
			// Fields are cleared before scanning, so when nothing matches the object is left empty
			// and -1 is returned.
			ClearFields();
			int status = -1;
			
			if (sdt == null)
				return status;
			int i = 0;			
			for (; i < sdt.Rows.Count; i++)
			{
				// Values are compared as strings, so an int column holding 5 matches "5". Only the
				// first match is bound.
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					status = 0;
					break;
				}
			}
			
			return status; 
		}
		
		/// <summary>
		/// Update the current object as a new record by the Where Clause
		/// </summary>
		/// <param name="Where"></param>
		/// <returns></returns>
		public virtual int Update(string Where)
		{
			// Builds the same SET list as Update() but lets the caller choose the rows.
			int j = 0;
			sql = "update asset_check_main set "; 
			
			if (_asset_check_main_key != null)
			{			
			
				sql += "asset_check_main_key=";
				sql = sql+"N'" + _asset_check_main_key+"',";
				
				j++;
			}
			if (_asset_check_name != null)
			{			
			
				sql += "asset_check_name=";
				sql = sql+"N'" + _asset_check_name+"',";
				
				j++;
			}
			if (_asset_check_date != null)
			{			
			
				sql += "asset_check_date=";
				sql = sql+"N'" + _asset_check_date+"',";
				
				j++;
			}
			if (_asset_total_quantity != -1)
			{			
			
				sql += "asset_total_quantity=";
				sql = sql+_asset_total_quantity.ToString()+",";
				
				j++;
			}
			if (_asset_check_quantity != -1)
			{			
			
				sql += "asset_check_quantity=";
				sql = sql+_asset_check_quantity.ToString()+",";
				
				j++;
			}
			if (_asset_finish_date != null)
			{			
			
				sql += "asset_finish_date=";
				sql = sql+"N'" + _asset_finish_date+"',";
				
				j++;
			}
			if (_asset_checked != null)
			{			
			
				sql += "asset_checked=";
				sql = sql+"N'" + _asset_checked+"',";
				
				j++;
			}
			if (_isdelete != -1)
			{			
			
				sql += "isdelete=";
				sql = sql+_isdelete.ToString()+",";
				
				j++;
			}
			
			if (j >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
  		}
			
			try
			{				
				if (j >= 1)
				{
					// Where is appended as raw text with no semicolon; a null Where falls back to
					// the current key, as in Update().
					if (Where != null)
					{
            sql = sql + " where " + Where;
					}
					else
					{
            sql = sql + "  where asset_check_main_key = '" + _asset_check_main_key + "' ;";
					}
					// Fields are cleared before the statement runs, as in Update().
					ClearFields();
          return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
					{
						new ExecuteSQLCommandException(" Update Asset_check_main failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Update Asset_check_main failed ").LogTextError(ex);
				}
				return -1;
			}
		}

     //Get Result
      public virtual Result ResultCount(string columnName, int iRow) 
      {
          // Defaults mean no row at iRow: Key is null and Execute is 0.
          _result = new Result();
          _result.Key = null;
          _result.Execute = 0;

          int i = 0;
          string sqlWhere = string.Empty;
          string sql = string.Empty;
          // It always selects every column and does not clear the fields, so the filter values
          // stay on the object afterwards.
          sql = "select asset_check_main.*  from asset_check_main ";
          if (_asset_check_main_key != null)
          {
              sqlWhere += " And  asset_check_main_key=";
              sqlWhere = sqlWhere + "N'" + _asset_check_main_key + "'";
              i++;
          }
          if (_asset_check_name != null)
          {
              sqlWhere += " And  asset_check_name=";
              sqlWhere = sqlWhere + "N'" + _asset_check_name + "'";
              i++;
          }
          if (_asset_check_date != null)
          {
              sqlWhere += " And  asset_check_date=";
              sqlWhere = sqlWhere + "N'" + _asset_check_date + "'";
              i++;
          }
          if (_asset_total_quantity != -1)
          {
              sqlWhere += " And  asset_total_quantity=";
              sqlWhere += "" + _asset_total_quantity.ToString();
              i++;
          }
          if (_asset_check_quantity != -1)
          {
              sqlWhere += " And  asset_check_quantity=";
              sqlWhere += "" + _asset_check_quantity.ToString();
              i++;
          }
          if (_asset_finish_date != null)
          {
              sqlWhere += " And  asset_finish_date=";
              sqlWhere = sqlWhere + "N'" + _asset_finish_date + "'";
              i++;
          }
          if (_asset_checked != null)
          {
              sqlWhere += " And  asset_checked=";
              sqlWhere = sqlWhere + "N'" + _asset_checked + "'";
              i++;
          }
          if (_isdelete != -1)
          {
              sqlWhere += " And  isdelete=";
              sqlWhere += "" + _isdelete.ToString();
              i++;
          }
          if (i >= 1)
          {
              sqlWhere = getWhereString(sqlWhere);//delete char "and"
              sql = sql + " where " + sqlWhere + " ";
          }
          if (OrderBy.Length > 0)
          {
              sql = sql + " order by " + OrderBy;
          }

          try
          {
              DB.GetDataTable("asset_check_main", sql, sdt);
              // For example, with 3 rows and iRow 2, Execute is 3 and Key comes from the third
              // row; with iRow 3, the defaults stay.
              if (sdt.Rows.Count >= (iRow + 1))
              {
                  _result.Execute = sdt.Rows.Count;
                  if (sdt.Rows[iRow][columnName] != null)
                  {
                      _result.Key = sdt.Rows[iRow][columnName].ToString();
                  }
              }
          }
          catch (Exception ex)
          {
              if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
              {
                  new ExecuteSQLCommandException(" Count Asset_check_main failed ").LogTextError(ex);
              }
          }
          return _result;
      }

      /// <summary>
      /// Get the sum of column
      /// </summary>
      /// <param name="Where"></param>
      public virtual int Sum(string columnName, string Where)      
		{
			int iCount = 0;
			
			// An empty column name returns 0 without any query.
			if (columnName == null || columnName.Length == 0)
				return 0;
			
			// Where is appended as given after "where".
			string sqlCount = " select sum(" + columnName +") from asset_check_main where " + Where;
			
			try
			{
        // With no matching rows, the sum is NULL, the conversion throws and 0 is returned. A
        // fractional sum is rounded to even, so 6.5 gives 6 and 7.5 gives 8.
        iCount = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch (Exception)
			{
			}
			
			return iCount;  
		}

		/// <summary>
		/// Get the number of record by Where Clause
		/// </summary>
		/// <param name="Where"></param>
		public virtual int RecordCount(string Where)
		{
			int iCount = 0;
			
			// An empty or null Where returns 0 without counting, so it cannot count the whole
			// table.
			if (Where == null || Where.Length == 0)
				return 0;
			
			string sqlCount = " select count(*) from asset_check_main where " + Where;
			
			try
			{
        iCount = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch (Exception)
			{
			}
			
			return iCount;  
		}
		
		/// <summary>
		/// Update the current object as a new record by the Conditions
		/// </summary>
		/// <param name="Where"></param>
		/// <returns></returns>
		public virtual int Update(string Conditions,string Where)
		{
			int i;
			
			try
			{				
				// Conditions is raw SET text; an empty string returns -1 without logging or
				// running anything.
				if (Conditions != "")
				{
					sql = "update asset_check_main set " + Conditions + " where " + Where;
					// The fields play no part in this statement but are still cleared.
					ClearFields();
          i = DB.ExecuteNonQuery(sql);
				}
				else
				{
					i = -1;
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Update Asset_check_main failed ").LogTextError(ex);
				}
				i = -1;
			}
			return i;
		}

    /// <summary>
    /// Same as Search() except the WHERE is raw caller text, and an empty Where reads all rows; the
    /// query text is kept in the sql field.
    /// </summary>
    public virtual DataTable Search(string Where)
		{
			if (Condition.Length > 0)
			{
				sql = "select "+ Condition+ " from asset_check_main";
			}
			else
			{
				sql = "select asset_check_main.*  from asset_check_main ";
			}
						
			if (Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
			if (OrderBy.Length > 0 )
			{
				sql = sql + " order by " +OrderBy;
			}
			
			try
			{
				ClearFields();
        DB.GetDataTable("asset_check_main", sql, sdt);
				
				// As in Search(), only a single-row result is bound to the fields.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.Simple)
				{
					new ExecuteSQLCommandException(" Search Asset_check_main failed ").LogTextError(ex);
				}
			}
			return sdt;
		}
		
		/// <summary>
		///  Crate a new empty table
		/// </summary>
		/// <returns></returns>
		public virtual DataTable NewTable()
		{
			// The local shadows the field; the caller decides where the new table goes. The three
			// quantity-like columns are int and the rest are string.
			DataTable sdt = new DataTable();
		
			DataColumn dc_asset_check_main_key =  new DataColumn("asset_check_main_key");
			dc_asset_check_main_key.DataType = typeof(string);
			sdt.Columns.Add(dc_asset_check_main_key);
			DataColumn dc_asset_check_name =  new DataColumn("asset_check_name");
			dc_asset_check_name.DataType = typeof(string);
			sdt.Columns.Add(dc_asset_check_name);
			DataColumn dc_asset_check_date =  new DataColumn("asset_check_date");
			dc_asset_check_date.DataType = typeof(string);
			sdt.Columns.Add(dc_asset_check_date);
			DataColumn dc_asset_total_quantity =  new DataColumn("asset_total_quantity");
			dc_asset_total_quantity.DataType = typeof(int);
			sdt.Columns.Add(dc_asset_total_quantity);
			DataColumn dc_asset_check_quantity =  new DataColumn("asset_check_quantity");
			dc_asset_check_quantity.DataType = typeof(int);
			sdt.Columns.Add(dc_asset_check_quantity);
			DataColumn dc_asset_finish_date =  new DataColumn("asset_finish_date");
			dc_asset_finish_date.DataType = typeof(string);
			sdt.Columns.Add(dc_asset_finish_date);
			DataColumn dc_asset_checked =  new DataColumn("asset_checked");
			dc_asset_checked.DataType = typeof(string);
			sdt.Columns.Add(dc_asset_checked);
			DataColumn dc_isdelete =  new DataColumn("isdelete");
			dc_isdelete.DataType = typeof(int);
			sdt.Columns.Add(dc_isdelete);

			return sdt;
		}
		
		#endregion

		#region private method
		/// <summary>
		/// Drops the And that precedes the first "=", turning the joined equality tests into a
		/// valid WHERE body.
		/// </summary>
		private String getWhereString(string Where)
		{
			StringBuilder sb = new StringBuilder(Where);
			// The replacement covers only the characters before the first "=", so later And
			// separators stay; the text is case-sensitive, and no column name here contains "And".
			return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}
		#endregion
		
	}
}
