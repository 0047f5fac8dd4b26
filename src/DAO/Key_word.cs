/*
 * Maps rows of the key_word table (autono as key, key_word as text) onto two string fields, builds
 * SQL text from those fields and runs it through the DBAdapter. Values set through the properties
 * are column values for Insert and Update, and equality filters joined with And for Delete, Search
 * and ResultCount. A null field means "not set" and is left out of every statement. Insert, the
 * Update overloads, Delete and both Search overloads clear the fields once their text is built, so
 * fields must be set again before each call. Searches fill the shared table sdt; when exactly one
 * row comes back, BindRow copies it into the fields, and data and recordCount expose that table.
 */
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using System;
using System.Data;
using System.Text;


namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Each instance carries the current field values, the last built SQL text and the last query's
	/// table from one call to the next, so the order of calls on one instance matters.
	/// </summary>
	public class Key_word : IData
	{
        /// <summary>
        /// Adapter passed to the constructor; every statement and query goes through it. Its
        /// DebugMode and SmartProductDBType decide whether failures are logged.
        /// </summary>
        private DBAdapter DB;
        /// <summary>
        /// Set to 2 by the constructor, the same as the number of columns NewTable defines; nothing
        /// else in this class reads or changes it.
        /// </summary>
        public int Count;
		/// <summary>
		/// Filled by Search, Search(string) and ResultCount, and read by BindRow. It starts as the
		/// empty table from NewTable, so recordCount is 0 before any search.
		/// </summary>
		private DataTable sdt;
        /// <summary>
        /// Public, but also exposed read-only through result. Insert and GetInsertSQL replace it
        /// with the key they used; ResultCount replaces it with a row count and a cell value.
        /// </summary>
        public Result _result;
       
       
        /// <summary>
        /// Last statement text built by Insert, the Update overloads, Delete, the Get...SQL methods
        /// and Search(string). Search() and ResultCount build into a local of the same name and
        /// leave this field as it was.
        /// </summary>
        public string sql = string.Empty; 
        /// <summary>
        /// When not empty, both Search overloads and ResultCount append it as written after "order
        /// by".
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// Select list used by both Search overloads; when empty they select key_word.*.
        /// ResultCount ignores it.
        /// </summary>
        public string Condition = string.Empty;
        /// <summary>
        /// Null means not set, so the column is skipped in updates and filters. An empty string
        /// still counts as set and produces N''.
        /// </summary>
        private string _autono ;
        /// <summary>
        /// Same null-versus-empty rule as _autono.
        /// </summary>
        private string _key_word ;
        /// <summary>
        /// Every value that comes from a setter, setKey, InsertUpdate or BindRow passes through
        /// ReplaceInputedString before it is stored.
        /// </summary>
        private Utility utt = new Utility();
        /// <summary>
        /// The table is created here so that data, recordCount and BindRow work before any search
        /// has run.
        /// </summary>
        public Key_word(DBAdapter db)
		{
            this.Count = 2;
			this.DB = db;
			this.sdt = this.NewTable();
		}
		
        /// <summary>
        /// The getter turns an internal null into "", so through the property "not set" and "set to
        /// empty" look the same. The setter ignores null, so only ClearFields or setKey(null) unset
        /// the key.
        /// </summary>
        public virtual string autono
        {
            get
            {
                if (this._autono != null)
                    return this._autono;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    this._autono = utt.ReplaceInputedString(value);
            }
        }
        /// <summary>
        /// As with autono, assigning null leaves the previous value in place rather than clearing
        /// it.
        /// </summary>
        public virtual string key_word
        {
            get
            {
                if (this._key_word != null)
                    return this._key_word;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    this._key_word = utt.ReplaceInputedString(value);
            }
        }
    	public virtual int recordCount
		{
			get
			{
				if(this.sdt != null)
				{
					return this.sdt.Rows.Count;
				}
				return 0;
			}
		}
		/// <summary>
		/// Returns the shared table itself. A caller's edits to it are what BindRow later reads.
		/// </summary>
		public virtual DataTable data
		{
			get
			{
				if(this.sdt != null)
				{
					return this.sdt;
				}
				else
				{
					return this.NewTable();
				}
			}
		}
        public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
        {
            get
            {
                return this.DB;
            }
        }
		
        /// <summary>
        /// Outcome of the last Insert, GetInsertSQL or ResultCount; no other method changes it.
        /// </summary>
        public virtual Result result
        {
            get
            {
                return this._result;
            }
        }
	
        /// <summary>
        /// When no key is set, a fresh GUID string becomes autono. For example, key_word "scan"
        /// with no autono inserts a row under a new GUID, and result.Key then reports that GUID. A
        /// null key_word is concatenated as empty text, giving N''.
        /// </summary>
        public virtual int Insert()
        {
            if ((this._autono == null) || (this._autono == ""))
                this._autono = System.Guid.NewGuid().ToString();
	
            // The result is built before the statement runs. The key therefore survives the
            // ClearFields call below and stays readable even when Execute ends up -1.
            this._result = new Result();
            this._result.Key = this._autono;
        	this.sql = "insert into key_word (autono,key_word) values (N'" + this._autono + "',N'"+this._key_word+"');";
        
            try
            {
                // The fields are cleared before execution, so they are gone whether the statement
                // succeeds or throws.
                this.ClearFields();
                this._result.Execute = this.DB.ExecuteNonQuery(this.sql);
                return this._result.Execute;
            }
            catch (System.Exception e)
			{
				// Logging needs debug mode and a database type other than None; the -1 return
				// happens either way.
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Insert Key_word failed ").LogTextError(e);

                this._result.Execute = -1;
                return this._result.Execute;
            }
        }
    
        /// <summary>
        /// Builds the same text as Insert but neither runs it nor clears the fields. The generated
        /// GUID is written back into _autono, so a second call returns the same key.
        /// </summary>
        public virtual string GetInsertSQL()
        {
            if ((this._autono == null) || (this._autono == ""))
                this._autono = System.Guid.NewGuid().ToString();
	
            this._result = new Result();
            this._result.Key = this._autono;
        	this.sql = "insert into key_word (autono,key_word) values (N'" + this._autono + "',N'"+this._key_word+"');";
        
            return this.sql;
        }
		
		/// <summary>
		/// Assigns every non-null field, the key included, and matches the row by the current
		/// _autono. With autono "k1" and key_word "scan" the text becomes: Update key_word set
		/// autono=N'k1',key_word=N'scan'  where autono = 'k1' ;
		/// </summary>
		public virtual int Update()
		{
			int c = 0;
			this.sql = "Update key_word set ";
			if(this._autono != null)
            {
				this.sql += "autono=";
                this.sql =this.sql + "N'" + this._autono + "',";
                c++;
            }
			if(this._key_word != null)
            {
				this.sql += "key_word=";
                this.sql =this.sql + "N'" + this._key_word + "',";
                c++;
            }

            // Drops the trailing comma left after the last assignment.
            if (c >= 1)
            {
                this.sql = this.sql.Substring(0, sql.Length - 1);
            }
	
			try
            {
				// With no field set there is nothing to assign, so nothing runs; -1 is returned
				// and logged without an exception.
				if (c >= 1)
                {
                    // If only key_word is set, _autono is null here, and the clause compares
                    // autono with an empty string.
                    this.sql =this.sql + "  where autono = '" + _autono + "' ;";

                    // Clearing happens after the text is complete, so the where clause above still
                    // used the key.
                    this.ClearFields();
                    
					return this.DB.ExecuteNonQuery(this.sql);
				}
				else
                {
				
					if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
						new ExecuteSQLCommandException(" Update Key_word failed ").LogTextError();
                    
					return -1;
				}
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Update Key_word failed ").LogTextError(e);

                return -1;
            }
		}
		/// <summary>
		/// Mirrors Update without executing or clearing. With no field set it returns only the
		/// "Update key_word set " prefix with no where clause, whereas GetDeleteSQL returns an
		/// empty string in that case.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int c = 0;
			this.sql = "Update key_word set ";
			if(this._autono != null)
            {
				this.sql += "autono=";
                this.sql =this.sql + "N'" + this._autono + "',";
                c++;
            }
			if(this._key_word != null)
            {
				this.sql += "key_word=";
                this.sql =this.sql + "N'" + this._key_word + "',";
                c++;
            }
			if (c >= 1)
            {
                this.sql = this.sql.Substring(0, this.sql.Length - 1);
				this.sql =this.sql + "  where autono = '" + _autono + "'   ;";
            }
            return this.sql;
		}

		
		/// <summary>
		/// Deletes every row that matches all non-null fields. For example, with only key_word
		/// "scan" set, each row holding that word is removed whatever its key. With nothing set, it
		/// returns -1 and deletes nothing.
		/// </summary>
		public virtual int Delete()
		{
			int c = 0;
            string sWhere = string.Empty;
			this.sql = "Delete From key_word ";
			if(this._autono != null)
            {
				sWhere += " And  autono=";
                sWhere = sWhere + "N'" + this._autono + "'";
				c++;
            }
			if(this._key_word != null)
            {
				sWhere += " And  key_word=";
                sWhere = sWhere + "N'" + this._key_word + "'";
				c++;
            }
			try
            {
                if (c >= 1)
                {
                    // Removes the leading And from the first condition so the text can follow
                    // "where".
                    sWhere = this.getWhereString(sWhere);
					this.sql =this.sql + " where " + sWhere + ";";
                    this.ClearFields();
					return this.DB.ExecuteNonQuery(this.sql);
				}
				else
                {
				
					if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
						new ExecuteSQLCommandException(" Delete Key_word failed ").LogTextError();
                    
					return -1;
				}
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Delete Key_word failed ").LogTextError(e);

                return -1;
            }
		}
		/// <summary>
		/// Returns an empty string instead of a statement when no field is set, so callers can test
		/// for that before executing.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int c = 0;
            string sWhere = string.Empty;
			this.sql = "Delete From key_word ";
			if(this._autono != null)
            {
				sWhere += " And  autono=";
                sWhere = sWhere + "N'" + this._autono + "'";
				c++;
            }
			if(this._key_word != null)
            {
				sWhere += " And  key_word=";
                sWhere = sWhere + "N'" + this._key_word + "'";
				c++;
            }
			if (c >= 1)
            {
                sWhere = this.getWhereString(sWhere);
				this.sql =this.sql + " where " + sWhere + ";";
            }
			else
				this.sql = string.Empty;
			return this.sql;
		}

		/// <summary>
		/// The non-null fields are the filters, so an instance with nothing set returns every row
		/// of key_word.
		/// </summary>
		public virtual DataTable Search()
        {
			int c = 0;
            string sWhere = string.Empty;
            // This local hides the sql field, so after Search() the field still holds the previous
            // statement.
            string sql = string.Empty;
            if (this.Condition.Length > 0)
            {
                sql = "Select " + this.Condition + " From key_word";
			}
			else
            {
                sql = "Select key_word.*  From key_word ";
			}

			if(this._autono != null)
            {
				sWhere += " And  autono=";
                sWhere = sWhere + "N'" + this._autono + "'";
				c++;
            }
			if(this._key_word != null)
            {
				sWhere += " And  key_word=";
                sWhere = sWhere + "N'" + this._key_word + "'";
				c++;
            }
			if (c >= 1)
            {
                sWhere = this.getWhereString(sWhere);
				sql =sql + " where " + sWhere + " ";
			}
			if (this.OrderBy.Length > 0)
            {
                sql =sql + " order by " + this.OrderBy;
			}

            try
            {
                // The filter fields are cleared before the query. They come back only through
                // BindRow when exactly one row matches; otherwise they stay null.
                this.ClearFields();
                this.DB.GetDataTable("Key_word", sql, this.sdt);
                // A single hit, such as a search by a known autono, loads both columns back into
                // the fields, ready for Update.
                if (this.sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Search Key_word failed ").LogTextError(e);
            }
            return this.sdt;
        }
        /// <summary>
        /// Copies row i of sdt into the fields through ReplaceInputedString; an i out of range
        /// throws from the Rows indexer. A database NULL arrives as DBNull.Value, which passes the
        /// null test and becomes an empty string.
        /// </summary>
        public virtual void BindRow(int i)
        {
			this.ClearFields();
            if (this.sdt.Rows[i]["autono"] != null)
                this._autono = utt.ReplaceInputedString(this.sdt.Rows[i]["autono"].ToString());
            if (this.sdt.Rows[i]["key_word"] != null)
                this._key_word = utt.ReplaceInputedString(this.sdt.Rows[i]["key_word"].ToString());
        }
        /// <summary>
        /// A null or empty key goes straight to Insert, which creates a GUID key. Otherwise a count
        /// query decides: a count of 0 inserts under the given key, and any other count updates
        /// that key's row with the fields already set.
        /// </summary>
        public virtual int InsertUpdate(string autono)
        {
            int i = 0;
            if ((autono == null) || (autono.Length == 0))
                return this.Insert();
            autono = utt.ReplaceInputedString(autono);
            string sql = "";
            // Oracle has no TOP, so the one-row limit is written with rownum; any other provider
            // name gets the TOP 1 form.
            if (this.DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from key_word where autono = '" + autono + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from key_word where autono = '" + autono + "' ";
            try
            {
                // If the query throws, i stays 0 and the method goes on to insert.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }

            // The cleaned key replaces whatever _autono held. Insert then makes no GUID, and
            // Update targets this key.
            this._autono = autono;
            if (i == 0)
                return this.Insert();

            this._autono = autono;
            return this.Update();
        }
        /// <summary>
        /// Makes the same insert-or-update choice as InsertUpdate but returns the chosen text. The
        /// existence check still queries the database.
        /// </summary>
        public virtual string GetInsertUpdateSql(string autono)
        {
            int i = 0;
            if ((autono == null) || (autono.Length == 0))
                return this.GetInsertSQL();
            autono = utt.ReplaceInputedString(autono);
            string sql = "";
            if (this.DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from key_word where autono = '" + autono + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from key_word where autono = '" + autono + "' ";
            try
            {
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            this._autono = autono;
            if (i == 0)
                return this.GetInsertSQL();

            this._autono = autono;
            return this.GetUpdateSQL();

        }

        /// <summary>
        /// Null is the "not set" state that every statement builder skips.
        /// </summary>
        public virtual void ClearFields()
        {
            this._autono = null;
            this._key_word = null;
        }
        /// <summary>
        /// Unlike the autono setter, this accepts null and so can unset the key.
        /// </summary>
        public virtual void setKey(string key)
        {
            this._autono = (key == null) ? null : utt.ReplaceInputedString(key);
        }
        /// <summary>
        /// Finds the first row whose column text equals value exactly and binds it, returning 0.
        /// With no match, the fields are left null and -1 is returned. A column name the table
        /// lacks throws from the row indexer.
        /// </summary>
        public virtual int BindRow(string columnName, string value)
        {
			this.ClearFields();
            int rt = -1;
            int i = 0;
            if (this.sdt == null)
                return rt;
            for (i = 0; i < this.sdt.Rows.Count; i++)
            {
                if (this.sdt.Rows[i][columnName].ToString() == value)
                {
                    this.BindRow(i);
                    rt = 0;
                    break;
                }
            }
            return rt;
        }
        /// <summary>
        /// Builds the same SET list as Update(). A non-null Where is appended as written in place
        /// of the key match, so one call can change many rows; a null Where falls back to the key.
        /// The Where text gets no closing semicolon.
        /// </summary>
        public virtual int Update(string Where)
        {
            int c = 0;
            this.sql = "update key_word set ";
            if (this._autono != null)
            {
                this.sql += "autono=";
                this.sql =this.sql + "N'" + this._autono + "',";
                c++;
            }
			if(this._key_word != null)
            {
				this.sql += "key_word=";
                this.sql =this.sql + "N'" + this._key_word + "',";
                c++;
            }

            if (c >= 1)
            {
                this.sql = this.sql.Substring(0, sql.Length - 1);
            }
            try
            {
                if (c >= 1)
                {
                    if (Where != null)
                    {
                        this.sql =this.sql + " where " + Where ;
                    }
                    else
                    {
                        this.sql =this.sql + "  where autono = '" + _autono + "' ;";
                    }

                   this.ClearFields();
                    return this.DB.ExecuteNonQuery(this.sql);
                }
                else
                {
                    if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None))
						new ExecuteSQLCommandException(" Update Key_word failed ").LogTextError();
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None))
					new ExecuteSQLCommandException(" Update Key_word failed ").LogTextError(e);
                return -1;
            }
        }
        /// <summary>
        /// Runs the field-filtered query without clearing fields and without using Condition.
        /// Execute gets the total row count, and Key gets columnName's text in row iRow, but only
        /// if that row exists. With 3 rows, iRow 2 gives Execute 3; iRow 3 leaves Execute 0 and Key
        /// null.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            this._result = new Result();
            this._result.Key = null;
            this._result.Execute = 0;
            int c = 0;
            string sWhere = string.Empty;
            string sql = string.Empty;

            sql = "select key_word.*  from key_word ";

            if (this._autono != null)
            {
                sWhere += " And  autono=";
                sWhere = sWhere + "N'" + this._autono + "'";
                c++;
            }
            if (this._key_word != null)
            {
                sWhere += " And  key_word=";
                sWhere = sWhere + "N'" + this._key_word + "'";
                c++;
            }
            if (c >= 1)
            {
                sWhere = this.getWhereString(sWhere);
			    sql =sql + " where " + sWhere + " ";
            }
            if (this.OrderBy.Length > 0)
            {
                sql =sql + " order by " + this.OrderBy;
            }
            try
            {
                // Fills the same sdt as Search, so data and recordCount reflect this query
                // afterwards.
                this.DB.GetDataTable("key_word", sql, this.sdt);
                if (this.sdt.Rows.Count >= (iRow + 1))
                {
                    this._result.Execute = this.sdt.Rows.Count;
                    if (this.sdt.Rows[iRow][columnName] != null)
                        this._result.Key = this.sdt.Rows[iRow][columnName].ToString();
                }
            }
            catch (System.Exception e)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None))
					new ExecuteSQLCommandException(" Count Key_word failed ").LogTextError(e);
            }
            return this._result;
        }
		
		
		/// <summary>
		/// Returns 0 for an empty column name. It also returns 0 when the query fails or the sum is
		/// NULL, since Convert.ToInt32 throws on DBNull and the catch keeps rt at 0. A decimal sum
		/// is rounded, so 7.6 becomes 8.
		/// </summary>
		public virtual int Sum(string columnName, string Where)
        {
            int rt = 0;
            if ((columnName == null) || (columnName.Length == 0))
                return 0;
            string sql = " select sum(" + columnName + ") from key_word where " +Where;

            try
            {
                rt = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return rt;
        }
        /// <summary>
        /// An empty or null Where returns 0 without querying, not the table's total; a failed query
        /// also gives 0.
        /// </summary>
        public virtual int RecordCount(string Where)
        {
            int rt = 0;
            if ((Where == null) || (Where.Length == 0))
                return 0;
            string sql = " select count(*) from key_word where " +Where;

            try
            {
                rt = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return rt;
        }
		
        /// <summary>
        /// Both strings are inserted as written. An empty Conditions returns -1 without running or
        /// logging anything. The fields are cleared even though this statement does not use them.
        /// </summary>
        public virtual int Update(string Conditions, string Where)
        {
            int rt = 0;
            try
            {
                if (Conditions != "")
                {
                    this.sql = "update key_word set " + Conditions + " where " + Where;

                    this.ClearFields();
                    rt = this.DB.ExecuteNonQuery(this.sql);
                }
                else
                {
                    rt = -1;
                }
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Update Key_word failed ").LogTextError(e);
                rt = -1;
			}
            return rt;
        }
		
		
        /// <summary>
        /// Ignores the fields as filters and stores its text in the sql field, unlike Search(). An
        /// empty Where returns every row, and a single-row result is still bound into the fields.
        /// </summary>
        public virtual DataTable Search(string Where)
        {
            if (this.Condition.Length > 0)
            {
                this.sql =  "select "+this.Condition+" from key_word";
			}
			else
            {
                this.sql =  "select key_word.*  from key_word ";
			}

			if (Where != "")
            {
                this.sql =this.sql + " where " + Where+" ";
            }
			if (this.OrderBy.Length > 0)
            {
                this.sql =this.sql + " order by " + this.OrderBy;
			}

            try
            {
                this.ClearFields();
                this.DB.GetDataTable("key_word", sql, this.sdt);
                if (this.sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Search Key_word failed ").LogTextError(e);
            }
            return this.sdt;
        }
		/// <summary>
		/// Empty table with the two string columns that both BindRow overloads read by name.
		/// </summary>
		public virtual DataTable NewTable()
        {
            DataTable dt = new DataTable();

            DataColumn dc = new DataColumn("autono");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn("key_word");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            return dt;
        }
        /// <summary>
        /// Removes "And" only in the span before the first "=", so just the leading joiner goes.
        /// For example, " And  autono=N'a' And  key_word=N'b'" becomes "   autono=N'a' And
        /// key_word=N'b'". Callers pass only non-empty text; with no "=", IndexOf gives -1 and
        /// Replace throws.
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder s = new StringBuilder(Where);
            return s.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }

       
        
		
    }
}
