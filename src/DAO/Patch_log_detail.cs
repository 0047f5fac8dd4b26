/*
 * Maps one row of the patch_log_detail table to six string fields, and builds, runs or returns SQL
 * to insert, update, delete and query it through the DBAdapter passed to the constructor. A null
 * field means unset: Update writes only the set fields, while Delete, Search and ResultCount match
 * on every set field, joined with And. Most executing methods call ClearFields before the
 * statement runs, so fields must be assigned again before each call. Search and BindRow refill the
 * fields from the shared sdt table, which Search and ResultCount fill through DB.GetDataTable.
 * Database exceptions are caught and turned into -1, 0 or the current table, and are logged only
 * when DB.DebugMode is on and DB.SmartProductDBType is not its default.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTraSystem;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Each instance carries state from one call to the next: the six field values, the last
	/// statement in sql, the last Result and the sdt table.
	/// </summary>
	public	class Patch_log_detail : IData{
		DBAdapter DB;
		/// <summary>
		/// Fixed at 6 in the constructor, which matches the six column fields and the six columns
		/// NewTable creates.
		/// </summary>
		public int Count;
		/// <summary>
		/// Result table shared by Search, ResultCount and both BindRow overloads. It is created
		/// with the NewTable schema in the constructor and handed to DB.GetDataTable to be filled.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Set by Insert, GetInsertSQL and ResultCount; the other methods leave it as it was.
		/// </summary>
		public Result _result;
		/// <summary>
		/// Holds the last statement built by Insert, Update, Delete, their Get...SQL forms and
		/// Search(string). Search(), ResultCount, InsertUpdate, Sum and RecordCount build into
		/// locals and leave it alone.
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// When non-empty, it is appended verbatim after order by in both Search overloads and in
		/// ResultCount.
		/// </summary>
		public string OrderBy = string.Empty;
		/// <summary>
		/// When non-empty, it replaces the select list in both Search overloads; ResultCount
		/// ignores it and always selects every column.
		/// </summary>
		public string Condition = string.Empty;
		Utility utt = new Utility();

		/// <summary>
		/// Null means unset for the filters and the update set list. An empty string counts as a
		/// set value and is matched or written as N''.
		/// </summary>
		private  string           _patch_log_detail_key;
		private  string           _patch_log_key;
		private  string           _patch_name;
		private  string           _patch_title;
		private  string           _patch_information;
		private  string           _patch_download_address;
	
		public Patch_log_detail(DBAdapter db)
		{
			Count = 6; //屬性數量
			DB = db;
			// sdt starts empty with the six columns, so recordCount is 0 and data is non-null
			// before any query.
			sdt = this.NewTable();
		}

    /// <summary>
    /// The getters report an unset field as an empty string, which hides the null-versus-set
    /// distinction the SQL builders rely on. The setters ignore null, so assigning null does not
    /// unset a field; only ClearFields, setKey(null) or a rebind can.
    /// </summary>
    public virtual string patch_log_detail_key
    {
      get
      {
        if (_patch_log_detail_key != null)
        {
          return _patch_log_detail_key;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          // The value is stored after passing through utt.ReplaceInputedString, as in the other
          // five setters.
          _patch_log_detail_key = utt.ReplaceInputedString(value);
        }
      }
   }

    public virtual string patch_log_key
    {
      get
      {
        if (_patch_log_key != null)
        {
          return _patch_log_key;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          _patch_log_key = utt.ReplaceInputedString(value);
        }
      }
   }

    public virtual string patch_name
    {
      get
      {
        if (_patch_name != null)
        {
          return _patch_name;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          _patch_name = utt.ReplaceInputedString(value);
        }
      }
   }

    public virtual string patch_title
    {
      get
      {
        if (_patch_title != null)
        {
          return _patch_title;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          _patch_title = utt.ReplaceInputedString(value);
        }
      }
   }

    public virtual string patch_information
    {
      get
      {
        if (_patch_information != null)
        {
          return _patch_information;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          _patch_information = utt.ReplaceInputedString(value);
        }
      }
   }

    public virtual string patch_download_address
    {
      get
      {
        if (_patch_download_address != null)
        {
          return _patch_download_address;
        }
        else
        {
          return "";
        }
      }
      set
      {
        if (value != null)
        {
          _patch_download_address = utt.ReplaceInputedString(value);
        }
      }
   }

    /// <summary>
    /// Counts the rows now held in sdt from the last Search or ResultCount. RecordCount(string), by
    /// contrast, queries the database.
    /// </summary>
    public virtual int recordCount
    {
      get
      {
        if (sdt != null)
        {
          return sdt.Rows.Count;
        }else
        {
          return 0;
        }
      }
    }

    /// <summary>
    /// sdt is assigned in the constructor, so this normally returns the shared table. The NewTable
    /// branch would return a fresh empty table on each call, and that table is not stored.
    /// </summary>
    public virtual DataTable data
    {
      get
      {
        if (sdt != null)
        {
          return sdt;
        }else
        {
          return NewTable();
        }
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

	  /// <summary>
	  /// Writes all six columns; unset fields are inserted as N'' because concatenating null gives
	  /// an empty string. Returns the ExecuteNonQuery result, or -1 after an exception, and in both
	  /// cases _result.Key keeps the key that was used.
	  /// </summary>
	  public virtual int Insert(){
			// A missing or empty key is replaced with a new GUID in its default 36-character
			// dashed form, which the caller can read back from result.Key.
			if(_patch_log_detail_key == null || _patch_log_detail_key == ""){
				_patch_log_detail_key = Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _patch_log_detail_key;

			sql  = "insert into patch_log_detail (";
			sql += "patch_log_detail_key";
			sql += ",patch_log_key";
			sql += ",patch_name";
			sql += ",patch_title";
			sql += ",patch_information";
			sql += ",patch_download_address";
			sql += ")";
		
			sql += " values (";
			sql += "N'"+ _patch_log_detail_key +"'";
			sql += ",N'"+ _patch_log_key+"'";
			sql += ",N'"+ _patch_name+"'";
			sql += ",N'"+ _patch_title+"'";
			sql += ",N'"+ _patch_information+"'";
			sql += ",N'"+ _patch_download_address+"'";
			sql += ");";
		
			// Fields are cleared before the statement runs, so they are reset whether or not the
			// insert succeeds; the statement text stays in sql.
			try {				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(Exception se){
				// Logging needs both debug mode and a non-default SmartProductDBType; otherwise
				// the failure shows only as -1.
				if(DB.DebugMode){
					if ( DB.SmartProductDBType != default(SmartProductDBType))
					{
						new ExecuteSQLCommandException(" Insert Patch_log_detail failed ").LogTextError(se);
					}
				}
				_result.Execute = -1;
				return _result.Execute;
			}
		} //Insert
		
		/// <summary>
		/// Builds the same statement as Insert without running it or clearing the fields. A
		/// generated GUID therefore stays in the key field, and a second call reuses it.
		/// </summary>
		public virtual string GetInsertSQL(){
			if(_patch_log_detail_key == null || _patch_log_detail_key == ""){
				_patch_log_detail_key = Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _patch_log_detail_key;

			sql  = "insert into patch_log_detail (";
			sql += "patch_log_detail_key";
			sql += ",patch_log_key";
			sql += ",patch_name";
			sql += ",patch_title";
			sql += ",patch_information";
			sql += ",patch_download_address";
			sql += ")";
		
			sql += " values (";
			sql += "N'"+ _patch_log_detail_key +"'";
			sql += ",N'"+ _patch_log_key+"'";
			sql += ",N'"+ _patch_name+"'";
			sql += ",N'"+ _patch_title+"'";
			sql += ",N'"+ _patch_information+"'";
			sql += ",N'"+ _patch_download_address+"'";
			sql += ");";
		
			return sql;
		} //GetInsertSQL

		/// <summary>
		/// Sets every field that is not null, including the key itself, and matches the row by the
		/// current key. With the key "K" and _patch_name "A" set, sql becomes: Update
		/// patch_log_detail set patch_log_detail_key=N'K',patch_name=N'A'  where
		/// patch_log_detail_key = 'K' ;
		/// </summary>
		public virtual int Update(){
			int iField = 0;
			sql = "Update patch_log_detail set ";
		    if(_patch_log_detail_key != null){
				sql = sql + "patch_log_detail_key=";
				sql = sql + "N'"+_patch_log_detail_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				sql = sql + "patch_log_key=";
				sql = sql + "N'"+_patch_log_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				sql = sql + "patch_name=";
				sql = sql + "N'"+_patch_name+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				sql = sql + "patch_title=";
				sql = sql + "N'"+_patch_title+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				sql = sql + "patch_information=";
				sql = sql + "N'"+_patch_information+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				sql = sql + "patch_download_address=";
				sql = sql + "N'"+_patch_download_address+"'"+",";
				iField = iField + 1;
			}

			if(iField >= 1){
				// Drops the trailing comma left by the last assignment.
				sql = sql.Substring(0,sql.Length-1);
			}
		
			try{				if (iField >= 1) {
					// The where clause is built before ClearFields, which would otherwise null the
					// key it reads. If the key is unset, the comparison is against an empty
					// string.
					sql = sql +  "  where patch_log_detail_key = '" + _patch_log_detail_key + "' ;";

					ClearFields();
					return DB.ExecuteNonQuery(sql);

				} else {
					// With no field set, nothing is executed and -1 is returned; the log call
					// carries no exception.
					if (DB.DebugMode) 
					{
						if ( DB.SmartProductDBType != default(SmartProductDBType))
						{
							new ExecuteSQLCommandException(" Update Patch_log_detail failed ").LogTextError();
						}
					}
					return -1;
				}

			}
			catch(Exception se){
				if(DB.DebugMode){
					if ( DB.SmartProductDBType != default(SmartProductDBType))
					{
						new ExecuteSQLCommandException(" Update Patch_log_detail failed ").LogTextError(se);
					}
				}
				return -1;
			}
			
		} //Update
		
        /// <summary>
        /// Returns the same statement as Update without running it, and keeps the fields. With no
        /// field set, the result is just "Update patch_log_detail set " with no where clause.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
			int iField = 0;
			sql = "Update patch_log_detail set ";
		    if(_patch_log_detail_key != null){
				sql = sql + "patch_log_detail_key=";
				sql = sql + "N'"+_patch_log_detail_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				sql = sql + "patch_log_key=";
				sql = sql + "N'"+_patch_log_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				sql = sql + "patch_name=";
				sql = sql + "N'"+_patch_name+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				sql = sql + "patch_title=";
				sql = sql + "N'"+_patch_title+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				sql = sql + "patch_information=";
				sql = sql + "N'"+_patch_information+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				sql = sql + "patch_download_address=";
				sql = sql + "N'"+_patch_download_address+"'"+",";
				iField = iField + 1;
			}

			if(iField >= 1){
				sql = sql.Substring(0,sql.Length-1);
				sql = sql +  "  where patch_log_detail_key = '" + _patch_log_detail_key + "'   ;";
			}
			return sql;
		}//GetUpdateSQL

		/// <summary>
		/// Deletes the rows that match every set field, joined by And; an empty string is matched
		/// as N''. With no field set, it returns -1 without running anything, so an instance with
		/// no fields set deletes nothing.
		/// </summary>
		public virtual int Delete(){
			int iField = 0;
			string tsWhere = string.Empty;
			sql = "Delete From patch_log_detail ";
		    if(_patch_log_detail_key != null){
				tsWhere = tsWhere +" And  patch_log_detail_key=";
				tsWhere = tsWhere + "N'"+_patch_log_detail_key+"'";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				tsWhere = tsWhere +" And  patch_log_key=";
				tsWhere = tsWhere + "N'"+_patch_log_key+"'";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				tsWhere = tsWhere +" And  patch_name=";
				tsWhere = tsWhere + "N'"+_patch_name+"'";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				tsWhere = tsWhere +" And  patch_title=";
				tsWhere = tsWhere + "N'"+_patch_title+"'";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				tsWhere = tsWhere +" And  patch_information=";
				tsWhere = tsWhere + "N'"+_patch_information+"'";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				tsWhere = tsWhere +" And  patch_download_address=";
				tsWhere = tsWhere + "N'"+_patch_download_address+"'";
				iField = iField + 1;
			}
		
			try{				if (iField >= 1) {
					// getWhereString strips the And before the first condition. For example, " And
					// patch_name=N'x' And  patch_title=N'y'" becomes "   patch_name=N'x' And
					// patch_title=N'y'".
					tsWhere = this.getWhereString(tsWhere);
					sql = sql +" where "+ tsWhere + ";";

					ClearFields();
					return DB.ExecuteNonQuery(sql);

				} else {
					if (DB.DebugMode) 
					{
						if ( DB.SmartProductDBType != default(SmartProductDBType))
						{
							new ExecuteSQLCommandException(" Delete Patch_log_detail failed ").LogTextError();
						}
					}
					return -1;
				}

			}catch(Exception se){
				if(DB.DebugMode){
					if ( DB.SmartProductDBType != default(SmartProductDBType))
					{
								new ExecuteSQLCommandException(" Delete Patch_log_detail failed ").LogTextError(se);
					}
				}
				return -1;
			}
			
		} //Delete
		
		
        /// <summary>
        /// Unlike GetUpdateSQL, this returns an empty string when no field is set, and it keeps the
        /// fields.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
			int iField = 0;
			string tsWhere = string.Empty;
			sql = "Delete From patch_log_detail ";
		    if(_patch_log_detail_key != null){
				tsWhere = tsWhere +" And  patch_log_detail_key=";
				tsWhere = tsWhere + "N'"+_patch_log_detail_key+"'";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				tsWhere = tsWhere +" And  patch_log_key=";
				tsWhere = tsWhere + "N'"+_patch_log_key+"'";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				tsWhere = tsWhere +" And  patch_name=";
				tsWhere = tsWhere + "N'"+_patch_name+"'";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				tsWhere = tsWhere +" And  patch_title=";
				tsWhere = tsWhere + "N'"+_patch_title+"'";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				tsWhere = tsWhere +" And  patch_information=";
				tsWhere = tsWhere + "N'"+_patch_information+"'";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				tsWhere = tsWhere +" And  patch_download_address=";
				tsWhere = tsWhere + "N'"+_patch_download_address+"'";
				iField = iField + 1;
			}

			if(iField >= 1){
				tsWhere = this.getWhereString(tsWhere);
				sql = sql +" where "+ tsWhere + ";";
			}
			else
				sql = string.Empty;
			return sql;
		} //GetDeleteSQL
		
		
		/// <summary>
		/// Filters on every set field, then clears the fields before the query runs. The query
		/// fills sdt, and a single returned row is bound back into the fields, so a lookup by key
		/// leaves the properties holding that row. After an exception, the current sdt is returned.
		/// </summary>
		public virtual DataTable Search(){
			int iField = 0;
			string tsWhere = string.Empty;
			string field = string.Empty;
			// Condition is used verbatim as the select list. Its "From" text has no trailing
			// space, but the " where " and " order by " pieces each start with one.
			if(this.Condition.Length > 0){
				 field = "Select " + this.Condition + " From patch_log_detail";
			}else{
				 field = "Select patch_log_detail.*  From patch_log_detail ";
			}
		    if(_patch_log_detail_key != null){
				tsWhere = tsWhere +" And  patch_log_detail_key=";
				tsWhere = tsWhere + "N'"+_patch_log_detail_key+"'";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				tsWhere = tsWhere +" And  patch_log_key=";
				tsWhere = tsWhere + "N'"+_patch_log_key+"'";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				tsWhere = tsWhere +" And  patch_name=";
				tsWhere = tsWhere + "N'"+_patch_name+"'";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				tsWhere = tsWhere +" And  patch_title=";
				tsWhere = tsWhere + "N'"+_patch_title+"'";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				tsWhere = tsWhere +" And  patch_information=";
				tsWhere = tsWhere + "N'"+_patch_information+"'";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				tsWhere = tsWhere +" And  patch_download_address=";
				tsWhere = tsWhere + "N'"+_patch_download_address+"'";
				iField = iField + 1;
			}

			if(iField >= 1) {
				tsWhere = this.getWhereString(tsWhere);
				field = field +" where "+ tsWhere + " ";
			}
			if(this.OrderBy.Length > 0){
				field = field + " order by " + this.OrderBy;
			}

			try{
				ClearFields();
				DB.GetDataTable("Patch_log_detail", field, sdt);
                // Only a single-row result is bound; zero rows or several rows leave every field
                // unset.
                if (sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (Exception se)
            {
                if (DB.DebugMode)
                {
                    if (DB.SmartProductDBType != default(SmartProductDBType))
                    {
                        new ExecuteSQLCommandException(" Search Patch_log_detail failed ").LogTextError(se);
                    }
                }
            }
			
 			return sdt;
		} //Search

		/// <summary>
		/// Loads row i of sdt into the fields, passing each value through utt.ReplaceInputedString.
		/// A database NULL arrives as DBNull, passes the null check and becomes an empty string, so
		/// that field counts as set for a later Update or Delete. All six columns must be present
		/// in sdt, because the DataRow indexer throws for a missing column.
		/// </summary>
		public virtual void BindRow(int i){
			ClearFields();
		    if(sdt.Rows[i]["patch_log_detail_key"] != null){
				_patch_log_detail_key = utt.ReplaceInputedString(sdt.Rows[i]["patch_log_detail_key"].ToString());
			}
		    if(sdt.Rows[i]["patch_log_key"] != null){
				_patch_log_key = utt.ReplaceInputedString(sdt.Rows[i]["patch_log_key"].ToString());
			}
		    if(sdt.Rows[i]["patch_name"] != null){
				_patch_name = utt.ReplaceInputedString(sdt.Rows[i]["patch_name"].ToString());
			}
		    if(sdt.Rows[i]["patch_title"] != null){
				_patch_title = utt.ReplaceInputedString(sdt.Rows[i]["patch_title"].ToString());
			}
		    if(sdt.Rows[i]["patch_information"] != null){
				_patch_information = utt.ReplaceInputedString(sdt.Rows[i]["patch_information"].ToString());
			}
		    if(sdt.Rows[i]["patch_download_address"] != null){
				_patch_download_address = utt.ReplaceInputedString(sdt.Rows[i]["patch_download_address"].ToString());
			}
		}

		/// <summary>
		/// Inserts when the key is empty or not found; otherwise it updates the row with that key.
		/// The existence check matters only as zero or non-zero, and if it throws, iCount stays 0
		/// and an insert is attempted.
		/// </summary>
		public virtual int InsertUpdate(string patch_log_detail_key){
			int iCount=0;
			if(patch_log_detail_key == null || patch_log_detail_key.Length == 0){
				return this.Insert();
			}

			// Quotes are doubled only for the existence query; the key given to Insert or Update
			// goes through the property setter instead.
			string safeKey = patch_log_detail_key.Replace("'", "''");
			string sql = "";
			// Only the System.Data.OracleClient provider gets the rownum form; every other
			// provider gets TOP 1.
			if(DB.ProviderName == "System.Data.OracleClient"){
				sql = " select COUNT(*) from patch_log_detail where patch_log_detail_key = '" + safeKey + "' and rownum <= 1 ";
			}else{
				sql = " select  TOP 1 COUNT(*) from patch_log_detail where patch_log_detail_key = '" + safeKey + "' ";
			}


			try {
				iCount = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (Exception) {
				//do nothing
			}

			if (iCount == 0)
			{
				// The key is assigned after any fields the caller already set, so those fields are
				// written together with it.
				this.patch_log_detail_key = patch_log_detail_key;
				return this.Insert();
			}

			// Update then sets the key column to its own value and also writes every other field
			// the caller set.
			this.patch_log_detail_key = patch_log_detail_key;

			return this.Update();

		} //InsertUpdate
			
		/// <summary>
		/// Returns the statement InsertUpdate would run and clears no fields. It still runs the
		/// existence query against DB to choose between GetInsertSQL and GetUpdateSQL.
		/// </summary>
		public virtual string GetInsertUpdateSql(string patch_log_detail_key){
			int iCount=0;
			if(patch_log_detail_key == null || patch_log_detail_key.Length == 0){
				return GetInsertSQL();
			}
			
			string safeKey = patch_log_detail_key.Replace("'", "''");
			string sql = "";
			if(DB.ProviderName == "System.Data.OracleClient"){
				sql = " select COUNT(*) from patch_log_detail where patch_log_detail_key = '" + safeKey + "' and rownum <= 1 ";
			}else{
				sql = " select  TOP 1 COUNT(*) from patch_log_detail where patch_log_detail_key = '" + safeKey + "' ";
			}


			try {
				iCount = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (Exception) {
				//do nothing
			}

			if (iCount == 0)
			{
				this.patch_log_detail_key = patch_log_detail_key;
				return GetInsertSQL();
			}

			this.patch_log_detail_key = patch_log_detail_key;

			return GetUpdateSQL();

		}//GetInsertUpdateSql

		/// <summary>
		/// Returns all six fields to null (unset). Insert, every Update overload, Delete, both
		/// Search overloads and both BindRow overloads call it.
		/// </summary>
		public virtual void ClearFields(){

			_patch_log_detail_key = null;
			_patch_log_key = null;
			_patch_name = null;
			_patch_title = null;
			_patch_information = null;
			_patch_download_address = null;

		} //ClearFields
			
		/// <summary>
		/// Unlike the property setter, a null key here unsets the key.
		/// </summary>
		public virtual void setKey(string key)
		{
			_patch_log_detail_key = (key == null) ? null : utt.ReplaceInputedString(key);
		}

		/// <summary>
		/// Binds the first sdt row whose column text equals value and returns 0; otherwise it
		/// returns -1. Fields are cleared first, so a miss leaves them all unset. Cells are
		/// compared as ToString text, so a DBNull cell matches an empty string, and columnName must
		/// exist in sdt.
		/// </summary>
		public virtual int BindRow(string columnName, string value){
			ClearFields();
			int i = -1;
			if (sdt == null) 
				return i;

			for (int j = 0; j < sdt.Rows.Count; j++)
			{
				if (sdt.Rows[j][columnName].ToString() == value)
				{
					this.BindRow(j);
					i = 0;
					break;
				}
			}
			return i;

		} // BindRow

		/// <summary>
		/// Works like Update(), but a non-null Where is appended raw after " where " in place of
		/// the key match, with no closing semicolon. Only a null Where falls back to the key.
		/// </summary>
		public virtual int Update(string Where){
			int iField = 0;
			sql = "update patch_log_detail set ";
		    if(_patch_log_detail_key != null){
				sql = sql + "patch_log_detail_key=";
				sql = sql + "N'"+_patch_log_detail_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				sql = sql + "patch_log_key=";
				sql = sql + "N'"+_patch_log_key+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				sql = sql + "patch_name=";
				sql = sql + "N'"+_patch_name+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				sql = sql + "patch_title=";
				sql = sql + "N'"+_patch_title+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				sql = sql + "patch_information=";
				sql = sql + "N'"+_patch_information+"'"+",";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				sql = sql + "patch_download_address=";
				sql = sql + "N'"+_patch_download_address+"'"+",";
				iField = iField + 1;
			}

			if(iField >= 1){
				sql = sql.Substring(0,sql.Length-1);
			}
		
			try{
				if (iField >= 1) {

					if (Where != null) {
                        sql = sql + " where "+ Where;
					} else {
					    sql = sql + "  where patch_log_detail_key = '" + _patch_log_detail_key + "' ;";
					}

					ClearFields();
					return DB.ExecuteNonQuery(sql);

				} else {
					if (DB.DebugMode) 
					{
						if ( DB.SmartProductDBType != default(SmartProductDBType))
						{
							new ExecuteSQLCommandException(" Update Patch_log_detail failed ").LogTextError();
						}
					}
					return -1;
				}

			}
			catch(Exception se){
				if(DB.DebugMode){
					if ( DB.SmartProductDBType != default(SmartProductDBType))
					{
								new ExecuteSQLCommandException(" Update Patch_log_detail failed ").LogTextError(se);
					}
				}
				return -1;
			}
			
		} //Update
			
		/// <summary>
		/// Runs the same field-filtered select as Search but neither clears nor rebinds the fields,
		/// and it ignores Condition. If row iRow exists, Execute gets the total row count and Key
		/// gets that row's columnName text. For example, 3 rows with iRow 2 give Execute 3 and the
		/// Key from the third row, while iRow 3 leaves Execute 0 and Key null.
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow){
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;

			int iField = 0;
			string tsWhere = string.Empty;
			string field = string.Empty;
			field = "select patch_log_detail.*  from patch_log_detail ";
		    if(_patch_log_detail_key != null){
				tsWhere = tsWhere +" And  patch_log_detail_key=";
				tsWhere = tsWhere + "N'"+_patch_log_detail_key+"'";
				iField = iField + 1;
			}
		    if(_patch_log_key != null){
				tsWhere = tsWhere +" And  patch_log_key=";
				tsWhere = tsWhere + "N'"+_patch_log_key+"'";
				iField = iField + 1;
			}
		    if(_patch_name != null){
				tsWhere = tsWhere +" And  patch_name=";
				tsWhere = tsWhere + "N'"+_patch_name+"'";
				iField = iField + 1;
			}
		    if(_patch_title != null){
				tsWhere = tsWhere +" And  patch_title=";
				tsWhere = tsWhere + "N'"+_patch_title+"'";
				iField = iField + 1;
			}
		    if(_patch_information != null){
				tsWhere = tsWhere +" And  patch_information=";
				tsWhere = tsWhere + "N'"+_patch_information+"'";
				iField = iField + 1;
			}
		    if(_patch_download_address != null){
				tsWhere = tsWhere +" And  patch_download_address=";
				tsWhere = tsWhere + "N'"+_patch_download_address+"'";
				iField = iField + 1;
			}

			if(iField >= 1) {
				tsWhere = this.getWhereString(tsWhere);
				field = field +" where "+ tsWhere + " ";
			}
			if(this.OrderBy.Length > 0){
				field = field + " order by " + this.OrderBy;
			}
			
			try{
				// The rows go into the shared sdt, so recordCount and data reflect this query
				// afterwards.
				DB.GetDataTable("patch_log_detail", field, sdt);
				if(sdt.Rows.Count >= (iRow+1))
				{
					_result.Execute = sdt.Rows.Count ;
				    if(sdt.Rows[iRow][columnName] != null){
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch (Exception se)
			{
				if (DB.DebugMode)
				{
					if (DB.SmartProductDBType != default(SmartProductDBType))
					{
						new ExecuteSQLCommandException(" Count Patch_log_detail failed ").LogTextError(se);
					}
				}
			}

			return _result;
			
		} //ResultCount

		/// <summary>
		/// Returns 0 for an empty column name or any failure. Convert.ToInt32 rounds a fractional
		/// sum to the nearest integer with ties to even, so 7.5 becomes 8 and 6.5 becomes 6. An SQL
		/// NULL sum, as over no rows, comes back as DBNull, fails the conversion and yields 0.
		/// </summary>
		public virtual int Sum(string columnName, string Where){
			int sum = 0;
			if(columnName == null || columnName.Length == 0){
				return 0;
			}
			string sql = " select sum(" + columnName + ") from patch_log_detail where " + Where;
 			try {
				sum = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (Exception) {
				//do nothing
			}
			return sum;
			
		} //Sum

		/// <summary>
		/// Counts matching rows in the database. An empty Where returns 0 instead of counting the
		/// whole table, and a failed query also gives 0.
		/// </summary>
		public virtual int RecordCount(string Where){
			int c=0;
			if(Where == null || Where.Length == 0){
				return 0;
			}
			string sql = " select count(*) from patch_log_detail where " + Where;
 			try {
				c = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (Exception) {
				//do nothing
			}
			return c;
			
		} //RecordCount

		/// <summary>
		/// Runs a caller-written set clause and where clause, both inserted raw. The fields are not
		/// used in the statement but are still cleared. An empty Conditions returns -1 without
		/// running anything.
		/// </summary>
		public virtual int Update(string Conditions,string Where){
			int iResult=0;
			try{
				if (Conditions != ""){
					sql = "update patch_log_detail set " + Conditions + " where " + Where;
                    ClearFields();
                    iResult = DB.ExecuteNonQuery(sql);
				}else{
					iResult=-1;
				}
			} catch (Exception se){
				if(DB.DebugMode){
					if ( DB.SmartProductDBType != default(SmartProductDBType))
					{
                        new ExecuteSQLCommandException(" Update Patch_log_detail failed ").LogTextError(se);
					}
				}
				iResult=-1;
			}
			return iResult;
		} //Update

		/// <summary>
		/// Does not use the fields as filters and clears them before the query; only an
		/// empty-string Where omits the where clause. As in Search(), a single returned row is
		/// bound into the fields.
		/// </summary>
		public virtual DataTable Search(string Where){
			if(this.Condition.Length > 0){
				sql = "select " + this.Condition + " from patch_log_detail";
			}else{
				sql = "select patch_log_detail.*  from patch_log_detail ";
			}
			
			if(Where != ""){
				sql = sql +" where "+ Where + " ";
			}
			if(this.OrderBy.Length > 0){
				sql = sql + " order by " + this.OrderBy;
			}
			try{
				ClearFields();
				DB.GetDataTable("patch_log_detail", sql, sdt);
                if (sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (Exception se)
            {
                if (DB.DebugMode)
                {
                    if (DB.SmartProductDBType != default(SmartProductDBType))
                    {
                        new ExecuteSQLCommandException(" Search Patch_log_detail failed ").LogTextError(se);
                    }
                }
            }

			return sdt;
            
		} //Search

		/// <summary>
		/// Builds an empty table with the six columns typed as strings, in the same order as the
		/// fields.
		/// </summary>
		public virtual DataTable NewTable(){
			DataTable dt = new DataTable();
			DataColumn dc;

			dc = new DataColumn("patch_log_detail_key");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			dc = new DataColumn("patch_log_key");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			dc = new DataColumn("patch_name");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			dc = new DataColumn("patch_title");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			dc = new DataColumn("patch_information");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			dc = new DataColumn("patch_download_address");
			dc.DataType = typeof(System.String );
			dt.Columns.Add(dc);

			return dt;

		} //NewTable

		/// <summary>
		/// Removes "And" only in the text before the first "=", which holds just the leading " And
		/// " and the first column name, so the later And joins stay. Callers invoke it only after
		/// adding at least one condition, so an "=" is always present.
		/// </summary>
		private string getWhereString(string Where){
			StringBuilder sb = new StringBuilder(Where);
			return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
		} //getWhereString

	}//end class
}//end namespace
