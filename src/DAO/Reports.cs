/*
 * Data-access object for the reports table. Callers set the four string fields through the
 * properties, then call Insert, Update, Delete, Search or one of their GetXxxSQL twins. These
 * build SQL text by concatenating the fields and either run it through the shared DBAdapter or
 * just return it. A null field means "not set" and is left out of SET lists and WHERE filters, so
 * the fields carry state from one call to the next. The executing methods call ClearFields once
 * the statement text is built, and a single-row Search result is copied back into the fields by
 * BindRow.
 */
using System;
using System.Data;
using System.Text;

using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
	// include result & table structure of reports for use
    public class Reports : IData
    {
        private BelbeTraSystem.Data.DBAdapter DB;				// include database adapter for excute sql script
		public int	Count = 4;									// initial 4 fields
		/// <summary>
		/// Holds the rows that recordCount, BindRow, ResultCount and both Search overloads read; it
		/// starts as the empty four-column table from NewTable.
		/// </summary>
		private DataTable sdt;									// include a data table corresponding to the data base table
		/// <summary>
		/// Replaced with a new Result by Insert, GetInsertSQL and ResultCount; the other methods
		/// leave it as it was.
		/// </summary>
		public Result _result;									// include result of database action	
		// declare fields in table reports
		private string _reports_key;
        private string _reports_file;
        private string _reports_category;
        private string _reports_description;
		
		/// <summary>
		/// Every property setter and BindRow pass values through its ReplaceInputedString before
		/// storing them.
		/// </summary>
		private Utility utt = new Utility();
		
		// include sql command script
		public string sql = String.Empty;						// store executed script
		/// <summary>
		/// Appended verbatim after " order by " in both Search overloads and in ResultCount;
		/// nothing here resets it, so it stays in effect across calls. Search(string) keeps its
		/// full statement in the public sql field declared above, while Search() and ResultCount
		/// build theirs in a local.
		/// </summary>
		public string OrderBy = String.Empty;					// include the order string ex: fieldname  desc|asc
		/// <summary>
		/// Used as the SELECT column list: when non-empty it replaces reports.* in both Search
		/// overloads, while ResultCount ignores it and always selects reports.*.
		/// </summary>
		public string Condition = String.Empty;					// store retrieved fields
		// constructor method
        public Reports(DBAdapter db)
        {
            DB = db;											// associate database used for DAO
            // Starting with the empty schema table means recordCount reads 0 before any search.
            sdt = NewTable();									// Assign the empty table to sdt
        }
		
		/// <summary>
		/// The four string properties share one pattern. The getter turns an unset (null) field
		/// into "", so callers cannot tell unset from empty, but the SQL builders test the private
		/// fields, where "" is a real value that is written or filtered on as ''. Setting null is
		/// ignored, so only ClearFields or a method that calls it returns a field to unset.
		/// </summary>
		public virtual string reports_key
		{
		    get 
            {
                return _reports_key != null ? _reports_key : "";
		    }
			set
			{
                if (value != null)
                    _reports_key = utt.ReplaceInputedString(value);
			}
		}

		public virtual string reports_file
		{
		    get 
            {
                return _reports_file != null ? _reports_file : "";
		    }
			set
			{
                if (value != null)
                    _reports_file = utt.ReplaceInputedString(value);
			}
		}

		public virtual string reports_category
		{
		    get 
            {
                return _reports_category != null ? _reports_category : "";
		    }
			set
			{
                if (value != null)
                    _reports_category = utt.ReplaceInputedString(value);
			}
		}

		public virtual string reports_description
		{
		    get 
            {
                return _reports_description != null ? _reports_description : "";
		    }
			set
			{
                if (value != null)
                    _reports_description = utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Counts the rows cached by the last query into sdt, not rows in the database;
		/// RecordCount(string) queries the database instead.
		/// </summary>
		public virtual int recordCount
		{
		    get 
            {
                return sdt != null ? sdt.Rows.Count : 0;
		    }
		}
		
		/// <summary>
		/// Falls back to a fresh empty four-column table, without storing it, when sdt is null.
		/// </summary>
		public virtual DataTable data
        {
            get
            {
                return sdt != null ? sdt : NewTable();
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
		/// Uses a new GUID as key when none is set and records it in result.Key, then builds the
		/// statement, clears the fields and executes. result.Execute and the return value are the
		/// ExecuteNonQuery result, or -1 on an exception. Unset fields concatenate as empty text
		/// and are inserted as empty strings; unlike GetInsertSQL, this statement also sets is_hot
		/// to 'N'.
		/// </summary>
		public virtual int Insert()
        {
            if (_reports_key == null || _reports_key == "")
            {
                _reports_key = Guid.NewGuid().ToString();
            }
			_result = new Result ();
            _result.Key = _reports_key;
            sql = "insert into reports (reports_key,reports_file,reports_category,reports_description,is_hot) values (N'"
                    + _reports_key + "',N'"
                    + _reports_file + "',N'"
                    + _reports_category + "',N'"
                    + _reports_description + "','N');";
            try
			{
                // The values are already in sql at this point, so clearing here resets the object
                // for the next record whether or not the execution below succeeds.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
			}
            catch (Exception ex)
			{
				// Errors are logged only in debug mode and when the product type is not BelbeTra;
				// the same guard is used wherever this class logs.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException (" Insert Reports failed ").LogTextError(ex);
                _result.Execute = -1;
                return _result.Execute;
			}
		}
		
		 /// <summary>
		 /// Same key handling and result setup as Insert, but it only returns the statement: the
		 /// fields are not cleared and no is_hot column is written.
		 /// </summary>
		 public virtual string GetInsertSQL()
        {
            if (_reports_key == null || _reports_key == "")
            {
                _reports_key = Guid.NewGuid().ToString();
            }
			_result = new Result ();
            _result.Key = _reports_key;
            sql = "insert into reports (reports_key,reports_file,reports_category,reports_description) values (N'" 
                    + _reports_key  + "',N'" 
                    + _reports_file + "',N'" 
                    + _reports_category + "',N'" 
                    + _reports_description + "');";
            return sql;
        }

        /// <summary>
        /// Builds a SET list from every non-null field, the key included, and filters on
        /// reports_key. Example: with key "k1" and file "a.rpt" set, the text is "Update reports
        /// set reports_key=N'k1',reports_file=N'a.rpt'  where reports_key = 'k1' ;". With no field
        /// set it returns -1 without a query. With a null key but other fields set, the null
        /// concatenates as empty and the filter becomes reports_key = ''.
        /// </summary>
        public virtual int Update()
        {
            int wheres = 0;
			sql = "Update reports set ";
            if (_reports_key != null)
            {
                sql += "reports_key=";			
                sql = sql + "N'" + _reports_key + "',";
                wheres++;
            }
            if (_reports_file != null)
            {
                sql += "reports_file=";			
                sql = sql + "N'" + _reports_file + "',";
                wheres++;
            }
            if (_reports_category != null)
            {
                sql += "reports_category=";			
                sql = sql + "N'" + _reports_category + "',";
                wheres++;
            }
            if (_reports_description != null)
            {
                sql += "reports_description=";			
                sql = sql + "N'" + _reports_description + "',";
                wheres++;
            }
            if (wheres >= 1)
            {
                // Drops the trailing comma left by the last appended assignment.
                sql = sql.Substring(0, sql.Length - 1);
            }

            try
			{
                if (wheres >= 1)
                {
                    sql = sql + "  where reports_key = '" + _reports_key + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }

                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
                    new ExecuteSQLCommandException(" Update Reports failed ").LogTextError();
                return -1;
            }
            catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Update Reports failed ").LogTextError(ex);
				return -1;
			}
		}

	/// <summary>
	/// Text-only version of Update, with the same SET list and key filter and the fields left
	/// intact; with no field set it returns just "Update reports set " with no filter.
	/// </summary>
	public virtual string GetUpdateSQL()
        {
            int wheres = 0;
			sql = "Update reports set ";
            if (_reports_key != null)
            {
                sql += "reports_key=";			
                sql = sql + "N'" + _reports_key + "',";
                wheres++;
            }
            if (_reports_file != null)
            {
                sql += "reports_file=";			
                sql = sql + "N'" + _reports_file + "',";
                wheres++;
            }
            if (_reports_category != null)
            {
                sql += "reports_category=";			
                sql = sql + "N'" + _reports_category + "',";
                wheres++;
            }
            if (_reports_description != null)
            {
                sql += "reports_description=";			
                sql = sql + "N'" + _reports_description + "',";
                wheres++;
            }
            if (wheres >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
                sql = sql + "  where reports_key = '" + _reports_key + "'   ;";
            }

            return sql;
        }
		
		/// <summary>
		/// Deletes rows matching all non-null fields joined with And. With no field set it returns
		/// -1 and logs in debug mode, so an unfiltered "Delete From reports" is never sent.
		/// Otherwise it returns the ExecuteNonQuery result, or -1 on an exception.
		/// </summary>
		public virtual int Delete()
        {
            int wheres = 0;
            string strWheres = string.Empty;
            sql = "Delete From reports ";
            if (_reports_key != null)
			{
				strWheres += " And  reports_key=";		
				strWheres = strWheres + "N'" + _reports_key + "'";
                wheres++;
			}
            if (_reports_file != null)
			{
				strWheres += " And  reports_file=";		
				strWheres = strWheres + "N'" + _reports_file + "'";
                wheres++;
			}
            if (_reports_category != null)
			{
				strWheres += " And  reports_category=";		
				strWheres = strWheres + "N'" + _reports_category + "'";
                wheres++;
			}
            if (_reports_description != null)
			{
				strWheres += " And  reports_description=";		
				strWheres = strWheres + "N'" + _reports_description + "'";
                wheres++;
			}
            try
			{
                if (wheres >= 1)
				{
					// The filter text starts with " And  ", which getWhereString strips: " And
					// reports_key=N'k1'" becomes "   reports_key=N'k1'".
					strWheres = this.getWhereString(strWheres);
					sql = sql + " where " + strWheres + ";";
                    ClearFields();
					return DB.ExecuteNonQuery(sql);
				}

                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
                    new ExecuteSQLCommandException(" Delete Reports failed ").LogTextError();
                return -1;
            }
            catch (Exception ex)
			{
			    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Delete Reports failed ").LogTextError(ex);
				return -1;
			}
		}
			
		/// <summary>
		/// Same filter as Delete, returned unexecuted; with no field set it returns an empty string
		/// instead of a table-wide delete.
		/// </summary>
		public virtual string GetDeleteSQL()
        {
            int wheres = 0;
            string strWheres = string.Empty;
            sql = "Delete From reports ";
            if (_reports_key != null)
			{
				strWheres += " And  reports_key=";		
				strWheres = strWheres + "N'" + _reports_key + "'";
                wheres++;
			}
            if (_reports_file != null)
			{
				strWheres += " And  reports_file=";		
				strWheres = strWheres + "N'" + _reports_file + "'";
                wheres++;
			}
            if (_reports_category != null)
			{
				strWheres += " And  reports_category=";		
				strWheres = strWheres + "N'" + _reports_category + "'";
                wheres++;
			}
            if (_reports_description != null)
			{
				strWheres += " And  reports_description=";		
				strWheres = strWheres + "N'" + _reports_description + "'";
                wheres++;
			}
            if (wheres >= 1)
			{
				strWheres = this.getWhereString(strWheres);
				sql = sql + " where " + strWheres + ";";
			}
            else
                sql = string.Empty;

            return sql;
        }
		
		/// <summary>
		/// Filters on every non-null field, loads the rows into sdt and returns it. When exactly
		/// one row comes back it is bound into the fields; otherwise the fields stay cleared. On an
		/// exception the error is logged in debug mode and sdt is returned as DB.GetDataTable left
		/// it.
		/// </summary>
		public virtual DataTable Search()
		{
			int wheres = 0;
            string strWheres = string.Empty;
			string strSql    = string.Empty;
			if (Condition.Length > 0)
            {
                strSql = "Select " + Condition + " From reports";
            }
            else 
            {
                strSql = "Select reports.*  From reports ";	
            }

            if (_reports_key != null)
			{
				strWheres += " And  reports_key=";		
				strWheres = strWheres + "N'" + _reports_key + "'";
                wheres++;
			}
            if (_reports_file != null)
			{
				strWheres += " And  reports_file=";		
				strWheres = strWheres + "N'" + _reports_file + "'";
                wheres++;
			}
            if (_reports_category != null)
			{
				strWheres += " And  reports_category=";		
				strWheres = strWheres + "N'" + _reports_category + "'";
                wheres++;
			}
            if (_reports_description != null)
			{
				strWheres += " And  reports_description=";		
				strWheres = strWheres + "N'" + _reports_description + "'";
                wheres++;
			}

            if (wheres >= 1)
			{
				strWheres = this.getWhereString(strWheres);
                strSql = strSql + " where " + strWheres + " ";
			}

			if (OrderBy.Length > 0)
			{
				strSql =  strSql + " order by " + OrderBy;
			}

            try
			{
                // Clearing after the filter text is built but before the query means a later
                // search starts unfiltered unless new fields are set.
                ClearFields();
				DB.GetDataTable("Reports", strSql, sdt);
				
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
             catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Search Reports failed ").LogTextError(ex);
			}
			return sdt;
		}
	
		/// <summary>
		/// Clears the fields, then copies row i of sdt into them, so i must be a valid row index.
		/// Database nulls arrive as DBNull, whose ToString is "", so they become empty strings
		/// rather than unset.
		/// </summary>
		public virtual void BindRow( int i)
		{
            ClearFields();
            if (sdt.Rows[i]["reports_key"] != null)
                _reports_key = utt.ReplaceInputedString(sdt.Rows[i]["reports_key"].ToString());
            if (sdt.Rows[i]["reports_file"] != null)
                _reports_file = utt.ReplaceInputedString(sdt.Rows[i]["reports_file"].ToString());
            if (sdt.Rows[i]["reports_category"] != null)
                _reports_category = utt.ReplaceInputedString(sdt.Rows[i]["reports_category"].ToString());
            if (sdt.Rows[i]["reports_description"] != null)
                _reports_description = utt.ReplaceInputedString(sdt.Rows[i]["reports_description"].ToString());
		}

		// Update or insert new Reports register with key
        public virtual int InsertUpdate(string reports_key)
		{
			// An empty key goes straight to Insert, which uses any key already set or a new GUID.
			// Otherwise the key is quote-doubled ("r'1" becomes "r''1") and its rows are counted
			// with provider-specific SQL. A count of 0 leads to Insert, any other count to Update
			// filtered on that key. A failed count query is swallowed and leaves the count at 0,
			// so the method then inserts.
			int iCount = 0;
            if (reports_key == null || reports_key.Length == 0)
            {
                return Insert();
            }
			string sql = "";
            string safeKey = reports_key.Replace("'", "''");
            // Oracle has no TOP, so rownum bounds the count there; every other provider gets TOP
            // 1.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from reports where reports_key = '" + safeKey + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from reports where reports_key = '" + safeKey + "' ";
            }
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (Exception)
			{
            }

            if (iCount == 0)
            {
                // A key already set on the object wins over the argument for a new row, so the
                // inserted key can differ from reports_key.
                if (_reports_key == null || _reports_key == "")
                    _reports_key = safeKey;
                return Insert();
            }
            // if database already have reports_key not equal reports_key call inserted
            // for updating, added for 'specialkey'
            _reports_key = safeKey;
			// The argument has just replaced any preset key, so it is both written back in the SET
			// list and used as the filter.
			return Update();
		}

        // Update or insert new Reports register with key
        public virtual string GetInsertUpdateSql(string reports_key)
		{
			// Mirrors InsertUpdate but returns SQL text; the existence check still runs a query,
			// so a working connection is needed even though nothing is written.
			int iCount = 0;
            if (reports_key == null || reports_key.Length == 0)
            {
                return GetInsertSQL();
            }
			string sql = "";
            string safeKey = reports_key.Replace("'", "''");
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from reports where reports_key = '" + safeKey + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from reports where reports_key = '" + safeKey + "' ";
            }
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (Exception)
			{
            }

            if (iCount == 0)
            {
                if (_reports_key == null || _reports_key == "")
                    _reports_key = safeKey;
                return GetInsertSQL();
            }
            // if database already have reports_key not equal reports_key call inserted
            // for updating, added for 'specialkey'
            _reports_key = safeKey;
			return GetUpdateSQL();
		}
        // clearing all properties
        public virtual void ClearFields()
        {
            // Null is the "not set" marker every SQL builder checks, so afterwards all four
            // columns drop out of SET lists and filters.
            _reports_key = null;
            _reports_file = null;
            _reports_category = null;
            _reports_description = null;

        }
		// set values for specialkey use
        public virtual void setKey(string key)
        {
            // Doubling quotes lets the key sit inside the quoted literals the builders write;
            // unlike the property setter, it does not use ReplaceInputedString.
            _reports_key = (key == null) ? null : key.Replace("'", "''");
        }

        /// <summary>
        /// Scans the cached rows in order and binds the first whose columnName value, compared as
        /// text, equals value. It returns 0 on a match and -1 otherwise, leaving the fields cleared
        /// when nothing matches; columnName must exist in sdt.
        /// </summary>
        public virtual int BindRow(string columnName, string value)
        {
            ClearFields();
            int iResult = -1;
            int j = 0;
            if (sdt == null)
                return iResult;
            for (j = 0; j < sdt.Rows.Count; j++)
            {
                if (sdt.Rows[j][columnName].ToString() == value)
                {
                    this.BindRow(j);
                    iResult = 0;
                    break;
                }
            }
            return iResult;
        }
		// near as update , but the script doesn't include where kind "reports_key = ..."
		public virtual int Update(string Where)
        {
            // Same SET list as Update. A non-null Where replaces the key filter and is appended as
            // given, without a closing semicolon; a null Where falls back to reports_key equal to
            // the current key.
            int wheres = 0;
			sql = "update reports set ";
            if (_reports_key != null)
            {
                sql += "reports_key=";			
                sql = sql + "N'" + _reports_key + "',";
                wheres++;
            }
            if (_reports_file != null)
            {
                sql += "reports_file=";			
                sql = sql + "N'" + _reports_file + "',";
                wheres++;
            }
            if (_reports_category != null)
            {
                sql += "reports_category=";			
                sql = sql + "N'" + _reports_category + "',";
                wheres++;
            }
            if (_reports_description != null)
            {
                sql += "reports_description=";			
                sql = sql + "N'" + _reports_description + "',";
                wheres++;
            }
            if (wheres >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }

            try
			{
                if (wheres >= 1)
                {
                    if (Where != null)
                    {
						sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql = sql + "  where reports_key = '" + _reports_key + "' ;";
                    }
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }

                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
                    new ExecuteSQLCommandException(" Update Reports failed ").LogTextError();
                return -1;
            }
            catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Update Reports failed ").LogTextError(ex);
				return -1;
			}
		}

        /// <summary>
        /// Runs the field-filtered select into sdt without clearing the fields or consulting
        /// Condition. If row iRow exists, Execute is the total row count and Key is that row's
        /// columnName value as text; otherwise Execute stays 0 and Key stays null. Example: three
        /// rows with iRow 2 give Execute 3 and the third row's value, while iRow 3 gives 0 and
        /// null.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int wheres = 0;
            string strWheres = string.Empty;
            string strSql = string.Empty;
            strSql = "select reports.*  from reports ";
            if (_reports_key != null)
            {
                strWheres += " And  reports_key=";
                strWheres = strWheres + "N'" + _reports_key + "'";
                wheres++;
            }
            if (_reports_file != null)
            {
                strWheres += " And  reports_file=";
                strWheres = strWheres + "N'" + _reports_file + "'";
                wheres++;
            }
            if (_reports_category != null)
            {
                strWheres += " And  reports_category=";
                strWheres = strWheres + "N'" + _reports_category + "'";
                wheres++;
            }
            if (_reports_description != null)
            {
                strWheres += " And  reports_description=";
                strWheres = strWheres + "N'" + _reports_description + "'";
                wheres++;
            }


            if (wheres >= 1)
            {
                strWheres = this.getWhereString(strWheres);
                strSql = strSql + " where " + strWheres + " ";
            }

            if (OrderBy.Length > 0)
            {
                strSql = strSql + " order by " + OrderBy;
            }

 
            try
            {
                DB.GetDataTable("reports", strSql, sdt);
				if (sdt.Rows.Count >= (iRow + 1) )
				{
                    _result.Execute = sdt.Rows.Count;
					if (sdt.Rows[iRow][columnName] != null)
					{
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
            }
            catch (Exception e)
			{
			    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Count Reports failed ").LogTextError(e);
			}
            return _result;
		}

		/// <summary>
		/// Returns 0 for an empty column name and whenever the query fails. That includes no
		/// matching rows, where SUM yields a database null that Convert.ToInt32 rejects. Fractional
		/// sums are rounded to an integer by Convert.ToInt32.
		/// </summary>
		public virtual int Sum(string columnName, string Where)
		{
			int iSum = 0;
            if (columnName == null || columnName.Length == 0)
            {
                return 0;
            }
			string sql = " select sum(" + columnName + ") from reports where " + Where;
			try
			{
				iSum = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (Exception)
			{
			}

            return iSum;
		}

		/// <summary>
		/// Counts database rows, unlike recordCount. An empty or null Where returns 0 without
		/// querying, and any query error also yields 0.
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int iCount = 0;
			
            if (Where == null || Where.Length == 0)
			{
                return 0;
			}

			string sql = " select count(*) from reports where " + Where;
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (Exception)
			{
			}
			return iCount;
		}
                   // near as update , but the script doesn't include where kind "reports_key = ..."
		public virtual int Update(string Conditions,string Where)
		{
            // Conditions is the raw SET text and Where the raw filter; an empty Conditions returns
            // -1 without running anything. The fields play no part in the statement but are still
            // cleared before it runs.
            int iResult = 0;
            try
            {
                if (Conditions != "")
                {
                    sql = "update reports set " + Conditions + " where " + Where;
                    ClearFields();
                    iResult = DB.ExecuteNonQuery(sql);
                }
                else
                {
                    iResult = -1;
                }
            }
            catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Update Reports failed ").LogTextError(ex);
                iResult = -1;
			}
            return iResult;
		}
        //search
		public virtual DataTable Search(string Where)
		{
            // Same flow as Search() but with a caller-written filter: an empty Where selects all
            // rows, and the statement is kept in the public sql field.
            if (Condition.Length > 0)
            {
                sql = "select " + Condition + " from reports";
            }
            else  
            {
                sql = "select reports.*  from reports ";
            }

            if (Where != "")
                sql = sql + " where " + Where + " ";
            if (OrderBy.Length > 0)
            {
                sql = sql + " order by " + OrderBy;
            }
            try
			{
                ClearFields();
				DB.GetDataTable("reports", sql, sdt);
				
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
             catch (Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
					new ExecuteSQLCommandException(" Search Reports failed ").LogTextError(ex);
			}
			return sdt;
		}

		// Declare new empty table with general properties
		public virtual DataTable NewTable()
		{
			// Builds the four string columns that sdt starts with and that data returns when sdt
			// is null; BindRow reads these names.
			DataTable itable = new DataTable ();
			DataColumn icol;

			icol = new DataColumn("reports_key");
			icol.DataType = typeof(String);
			itable.Columns.Add(icol);

			icol = new DataColumn("reports_file");
			icol.DataType = typeof(String);
			itable.Columns.Add(icol);

			icol = new DataColumn("reports_category");
			icol.DataType = typeof(String);
			itable.Columns.Add(icol);

			icol = new DataColumn("reports_description");
			icol.DataType = typeof(String);
			itable.Columns.Add(icol);

			return itable;
		}
		
		//Remove the first keyword "And" in Where string
		private string getWhereString(string Where)
		{
			// Removes "And" only in the part before the first "=", so the leading " And  " goes
			// while later " And " joins stay. Where must contain "=", else IndexOf returns -1 and
			// Replace throws; callers only call this once at least one field filter has been
			// added.
			StringBuilder s = new StringBuilder (Where);
			
			return s.Replace ("And","",0,Where.IndexOf ("=")).ToString ();
		}

    }
	/// <summary>
	/// Pairs a key with an execution count; Key starts as an empty string and Execute as 0, though
	/// ResultCount sets Key to null.
	/// </summary>
	public class Result
	{
		public string Key
		{
		    get 
            {
                return _key;
		    }
            set
            {
                _key = value;
		    }
		}
		
		private string _key = string.Empty;
        public int Execute
		{
		    get 
            {
                return _Execute;
		    }
            set
            {
                _Execute = value;
		    }
		}
		
		private int _Execute;
		// construct Results contain 2 values
		public Result (string key , int Execute)
		{
            _key = key;
            _Execute = Execute;
		}
        public Result()
		{
		}
	}
}
