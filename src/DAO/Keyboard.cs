/*
 * Maps rows of the keyboard table, keyed by serial and carrying computer_guid and keyboard_name,
 * onto three string fields, and turns those fields into SQL run through the DBAdapter. Set fields
 * serve as column values for Insert and Update and as equality filters joined with And for Delete,
 * Search and ResultCount; null fields are left out. The executing methods other than ResultCount,
 * Sum and RecordCount clear the fields after building their text, so each call needs its values
 * set anew. Query results go into the shared table sdt, which callers may also replace through
 * data, and a single-row result is copied back into the fields by BindRow.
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
	/// Field values, the last SQL text and the last result table all persist on the instance
	/// between calls.
	/// </summary>
	public class Keyboard : IData
	{
        /// <summary>
        /// Every statement and query runs through this adapter. Its DebugMode and
        /// SmartProductDBType also control failure logging.
        /// </summary>
        private DBAdapter DB;
        /// <summary>
        /// Set to 3 in the constructor, the same as the number of columns NewTable creates; it is
        /// not read anywhere in this class.
        /// </summary>
        public int Count;
		/// <summary>
		/// Shared result table: filled by Search, Search(string) and ResultCount, read by BindRow,
		/// and replaceable through the data setter.
		/// </summary>
		private DataTable sdt;
        /// <summary>
        /// Holds the key used by Insert or GetInsertSQL, or the count and cell value from
        /// ResultCount.
        /// </summary>
        public Result _result;
       
       
        /// <summary>
        /// Last statement built by the executing and Get...SQL methods and by Search(string).
        /// Search() and ResultCount keep their text in a local instead.
        /// </summary>
        public string sql = string.Empty; 
        /// <summary>
        /// Appended after "order by" in both searches and ResultCount when non-empty.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// Column list for both Search overloads; empty means keyboard.*.
        /// </summary>
        public string Condition = string.Empty;
        /// <summary>
        /// Primary key value; null leaves serial out of every statement, and "" still matches N''.
        /// </summary>
        private string _serial ;
        /// <summary>
        /// Null means this column is neither assigned nor filtered on.
        /// </summary>
        private string _computer_guid ;
        /// <summary>
        /// Null means this column is neither assigned nor filtered on.
        /// </summary>
        private string _keyboard_name ;
        /// <summary>
        /// Cleans each value stored from setters, setKey, InsertUpdate and BindRow.
        /// </summary>
        private Utility utt = new Utility();
        /// <summary>
        /// An empty three-column table is ready at once, so recordCount and data work before any
        /// query.
        /// </summary>
        public Keyboard(DBAdapter db)
		{
            this.Count = 3;
			this.DB = db;
			this.sdt = this.NewTable();
		}
        /// <summary>
        /// Reads return "" for an unset serial. Writes of null are ignored, so clearing needs
        /// ClearFields or setKey(null).
        /// </summary>
        public virtual string serial
        {
            get
            {
                if (this._serial != null)
                    return this._serial;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    this._serial = utt.ReplaceInputedString(value);
            }
        }
        /// <summary>
        /// Assigning null keeps the old value, so a value left from earlier still acts as a filter
        /// or assignment.
        /// </summary>
        public virtual string computer_guid
        {
            get
            {
                if (this._computer_guid != null)
                    return this._computer_guid;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    this._computer_guid = utt.ReplaceInputedString(value);
            }
        }
        /// <summary>
        /// Same rules as computer_guid: null on read reads as "", null on write is ignored.
        /// </summary>
        public virtual string keyboard_name
        {
            get
            {
                if (this._keyboard_name != null)
                    return this._keyboard_name;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    this._keyboard_name = utt.ReplaceInputedString(value);
            }
        }
    	/// <summary>
    	/// Counts rows in whatever table sdt currently holds, which may be one a caller assigned.
    	/// </summary>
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
		/// The setter swaps the table that BindRow reads and later searches fill. After null is
		/// assigned, recordCount is 0, data returns a new empty table on each read, and
		/// BindRow(string,string) returns -1.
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
			set
			{
				this.sdt = value;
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
        /// Last outcome from Insert, GetInsertSQL or ResultCount.
        /// </summary>
        public virtual Result result
        {
            get
            {
                return this._result;
            }
        }
	
        /// <summary>
        /// With no serial, a new GUID becomes the key. For example, computer_guid "pc-1" and
        /// keyboard_name "US" give: insert into keyboard (serial,computer_guid,keyboard_name)
        /// values (N'&lt;guid&gt;',N'pc-1',N'US'); Any null column is written as N''.
        /// </summary>
        public virtual int Insert()
        {
            if ((this._serial == null) || (this._serial == ""))
                this._serial = System.Guid.NewGuid().ToString();
	
            // Recording the key before running means callers can read it even when Execute is -1.
            this._result = new Result();
            this._result.Key = this._serial;
        	this.sql = "insert into keyboard (serial,computer_guid,keyboard_name) values (N'" + this._serial + "',N'"+this._computer_guid+"',N'"+this._keyboard_name+"');";
        
            try
            {
                // Clearing comes before execution, so the field values are lost even if the insert
                // throws.
                this.ClearFields();
                this._result.Execute = this.DB.ExecuteNonQuery(this.sql);
                return this._result.Execute;
            }
            catch (System.Exception e)
			{
				// Logged only in debug mode with a database type other than None; -1 is returned
				// regardless.
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Insert Keyboard failed ").LogTextError(e);

                this._result.Execute = -1;
                return this._result.Execute;
            }
        }
    
        /// <summary>
        /// Returns the insert text without running it or clearing fields. The GUID it may create
        /// stays in _serial, so repeated calls reuse it.
        /// </summary>
        public virtual string GetInsertSQL()
        {
            if ((this._serial == null) || (this._serial == ""))
                this._serial = System.Guid.NewGuid().ToString();
	
            this._result = new Result();
            this._result.Key = this._serial;
        	this.sql = "insert into keyboard (serial,computer_guid,keyboard_name) values (N'" + this._serial + "',N'"+this._computer_guid+"',N'"+this._keyboard_name+"');";
        
            return this.sql;
        }
		
		/// <summary>
		/// Every non-null column is assigned, serial included, and the row is found by the current
		/// _serial. With serial "s9" and keyboard_name "DE" set: Update keyboard set
		/// serial=N's9',keyboard_name=N'DE'  where serial = 's9' ;
		/// </summary>
		public virtual int Update()
		{
			int c = 0;
			this.sql = "Update keyboard set ";
			if(this._serial != null)
            {
				this.sql += "serial=";
                this.sql =this.sql + "N'" + this._serial + "',";
                c++;
            }
			if(this._computer_guid != null)
            {
				this.sql += "computer_guid=";
                this.sql =this.sql + "N'" + this._computer_guid + "',";
                c++;
            }
			if(this._keyboard_name != null)
            {
				this.sql += "keyboard_name=";
                this.sql =this.sql + "N'" + this._keyboard_name + "',";
                c++;
            }

            // Trims the comma that follows the last assignment.
            if (c >= 1)
            {
                this.sql = this.sql.Substring(0, sql.Length - 1);
            }
	
			try
            {
				// No field set means an empty SET list, so nothing runs and -1 comes back.
				if (c >= 1)
                {
                    // When _serial is null but another field is set, this compares serial with an
                    // empty string.
                    this.sql =this.sql + "  where serial = '" + _serial + "' ;";

                    // The where clause already holds the key, so clearing the fields now does not
                    // affect the statement.
                    this.ClearFields();
                    
					return this.DB.ExecuteNonQuery(this.sql);
				}
				else
                {
				
					if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
						new ExecuteSQLCommandException(" Update Keyboard failed ").LogTextError();
                    
					return -1;
				}
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Update Keyboard failed ").LogTextError(e);

                return -1;
            }
		}
		/// <summary>
		/// Builds Update's text without executing or clearing. With no field set, only "Update
		/// keyboard set " comes back, without a where clause.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int c = 0;
			this.sql = "Update keyboard set ";
			if(this._serial != null)
            {
				this.sql += "serial=";
                this.sql =this.sql + "N'" + this._serial + "',";
                c++;
            }
			if(this._computer_guid != null)
            {
				this.sql += "computer_guid=";
                this.sql =this.sql + "N'" + this._computer_guid + "',";
                c++;
            }
			if(this._keyboard_name != null)
            {
				this.sql += "keyboard_name=";
                this.sql =this.sql + "N'" + this._keyboard_name + "',";
                c++;
            }
			if (c >= 1)
            {
                this.sql = this.sql.Substring(0, this.sql.Length - 1);
				this.sql =this.sql + "  where serial = '" + _serial + "'   ;";
            }
            return this.sql;
		}

		
		/// <summary>
		/// All non-null fields must match. For example, with only computer_guid "pc-1" set, every
		/// keyboard row for that value is removed. With nothing set, it returns -1 and deletes
		/// nothing.
		/// </summary>
		public virtual int Delete()
		{
			int c = 0;
            string sWhere = string.Empty;
			this.sql = "Delete From keyboard ";
			if(this._serial != null)
            {
				sWhere += " And  serial=";
                sWhere = sWhere + "N'" + this._serial + "'";
				c++;
            }
			if(this._computer_guid != null)
            {
				sWhere += " And  computer_guid=";
                sWhere = sWhere + "N'" + this._computer_guid + "'";
				c++;
            }
			if(this._keyboard_name != null)
            {
				sWhere += " And  keyboard_name=";
                sWhere = sWhere + "N'" + this._keyboard_name + "'";
				c++;
            }
			try
            {
                if (c >= 1)
                {
                    // The first condition loses its leading And before being placed after "where".
                    sWhere = this.getWhereString(sWhere);
					this.sql =this.sql + " where " + sWhere + ";";
                    this.ClearFields();
					return this.DB.ExecuteNonQuery(this.sql);
				}
				else
                {
				
					if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
						new ExecuteSQLCommandException(" Delete Keyboard failed ").LogTextError();
                    
					return -1;
				}
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Delete Keyboard failed ").LogTextError(e);

                return -1;
            }
		}
		/// <summary>
		/// Yields an empty string rather than an unfiltered delete when no field is set.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int c = 0;
            string sWhere = string.Empty;
			this.sql = "Delete From keyboard ";
			if(this._serial != null)
            {
				sWhere += " And  serial=";
                sWhere = sWhere + "N'" + this._serial + "'";
				c++;
            }
			if(this._computer_guid != null)
            {
				sWhere += " And  computer_guid=";
                sWhere = sWhere + "N'" + this._computer_guid + "'";
				c++;
            }
			if(this._keyboard_name != null)
            {
				sWhere += " And  keyboard_name=";
                sWhere = sWhere + "N'" + this._keyboard_name + "'";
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
		/// Filters on each non-null field, so with nothing set it reads the whole keyboard table.
		/// </summary>
		public virtual DataTable Search()
        {
			int c = 0;
            string sWhere = string.Empty;
            // Shadows the sql field; the field keeps the previous statement.
            string sql = string.Empty;
            if (this.Condition.Length > 0)
            {
                sql = "Select " + this.Condition + " From keyboard";
			}
			else
            {
                sql = "Select keyboard.*  From keyboard ";
			}

			if(this._serial != null)
            {
				sWhere += " And  serial=";
                sWhere = sWhere + "N'" + this._serial + "'";
				c++;
            }
			if(this._computer_guid != null)
            {
				sWhere += " And  computer_guid=";
                sWhere = sWhere + "N'" + this._computer_guid + "'";
				c++;
            }
			if(this._keyboard_name != null)
            {
				sWhere += " And  keyboard_name=";
                sWhere = sWhere + "N'" + this._keyboard_name + "'";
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
                // The filters are cleared first. They are refilled only when exactly one row comes
                // back.
                this.ClearFields();
                this.DB.GetDataTable("Keyboard", sql, this.sdt);
                // With one match, for example a search by serial, all three columns return to the
                // fields for a following Update.
                if (this.sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Search Keyboard failed ").LogTextError(e);
            }
            return this.sdt;
        }
        /// <summary>
        /// Loads row i of sdt into the three fields. An index outside the table throws from Rows. A
        /// NULL column arrives as DBNull.Value, which is not null, so the field becomes "".
        /// </summary>
        public virtual void BindRow(int i)
        {
			this.ClearFields();
            if (this.sdt.Rows[i]["serial"] != null)
                this._serial = utt.ReplaceInputedString(this.sdt.Rows[i]["serial"].ToString());
            if (this.sdt.Rows[i]["computer_guid"] != null)
                this._computer_guid = utt.ReplaceInputedString(this.sdt.Rows[i]["computer_guid"].ToString());
            if (this.sdt.Rows[i]["keyboard_name"] != null)
                this._keyboard_name = utt.ReplaceInputedString(this.sdt.Rows[i]["keyboard_name"].ToString());
        }
        /// <summary>
        /// An empty key leads to Insert with a generated GUID. Otherwise the row is counted: 0
        /// inserts under the given serial, and a count of 1 or more runs Update against it with the
        /// other fields as already set.
        /// </summary>
        public virtual int InsertUpdate(string serial)
        {
            int i = 0;
            if ((serial == null) || (serial.Length == 0))
                return this.Insert();
            serial = utt.ReplaceInputedString(serial);
            string sql = "";
            // Chooses the row-limit syntax by provider name: rownum for System.Data.OracleClient,
            // TOP 1 for all others.
            if (this.DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from keyboard where serial = '" + serial + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from keyboard where serial = '" + serial + "' ";
            try
            {
                // A failed count leaves i at 0, which leads to an insert.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }

            // Overwrites any earlier _serial with the cleaned key, so Insert keeps it and Update's
            // where clause uses it.
            this._serial = serial;
            if (i == 0)
                return this.Insert();

            return this.Update();
        }
        /// <summary>
        /// Returns the insert or update text InsertUpdate would run, after running the same count
        /// query.
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {
            int i = 0;
            if ((serial == null) || (serial.Length == 0))
                return this.GetInsertSQL();
            serial = utt.ReplaceInputedString(serial);
            string sql = "";
            if (this.DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from keyboard where serial = '" + serial + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from keyboard where serial = '" + serial + "' ";
            try
            {
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            this._serial = serial;
            if (i == 0)
                return this.GetInsertSQL();

            return this.GetUpdateSQL();

        }

        /// <summary>
        /// Returns all three fields to the unset state that the builders skip.
        /// </summary>
        public virtual void ClearFields()
        {
            this._serial = null;
            this._computer_guid = null;
            this._keyboard_name = null;
        }
        /// <summary>
        /// Null is accepted here and unsets serial, which the serial setter cannot do.
        /// </summary>
        public virtual void setKey(string key)
        {
            this._serial = (key == null) ? null : utt.ReplaceInputedString(key);
        }
        /// <summary>
        /// Binds the first row whose column text equals value (case-sensitive string comparison)
        /// and returns 0. Otherwise it leaves all fields null and returns -1. A column missing from
        /// sdt makes the row indexer throw.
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
        /// The SET list comes from the non-null fields. A non-null Where replaces the key match as
        /// written, which can update many rows at once; a null Where uses serial.
        /// </summary>
        public virtual int Update(string Where)
        {
            int c = 0;
            this.sql = "update keyboard set ";
            if (this._serial != null)
            {
                this.sql += "serial=";
                this.sql =this.sql + "N'" + this._serial + "',";
                c++;
            }
			if(this._computer_guid != null)
            {
				this.sql += "computer_guid=";
                this.sql =this.sql + "N'" + this._computer_guid + "',";
                c++;
            }
			if(this._keyboard_name != null)
            {
				this.sql += "keyboard_name=";
                this.sql =this.sql + "N'" + this._keyboard_name + "',";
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
                        this.sql =this.sql + "  where serial = '" + _serial + "' ;";
                    }

                   this.ClearFields();
                    return this.DB.ExecuteNonQuery(this.sql);
                }
                else
                {
                    if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None))
						new ExecuteSQLCommandException(" Update Keyboard failed ").LogTextError();
                    return -1;
                }
            }
            catch (System.Exception e)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None))
					new ExecuteSQLCommandException(" Update Keyboard failed ").LogTextError(e);
                return -1;
            }
        }
        /// <summary>
        /// Queries with the field filters and OrderBy, ignoring Condition and keeping the fields.
        /// For example, with 2 matching rows and columnName "keyboard_name", iRow 1 gives Execute 2
        /// and the second row's name; iRow 2 gives Execute 0 and Key null.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            this._result = new Result();
            this._result.Key = null;
            this._result.Execute = 0;
            int c = 0;
            string sWhere = string.Empty;
            string sql = string.Empty;

            sql = "select keyboard.*  from keyboard ";

            if (this._serial != null)
            {
                sWhere += " And  serial=";
                sWhere = sWhere + "N'" + this._serial + "'";
                c++;
            }
            if (this._computer_guid != null)
            {
                sWhere += " And  computer_guid=";
                sWhere = sWhere + "N'" + this._computer_guid + "'";
                c++;
            }
            if (this._keyboard_name != null)
            {
                sWhere += " And  keyboard_name=";
                sWhere = sWhere + "N'" + this._keyboard_name + "'";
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
                // Overwrites sdt, so data and recordCount show this result afterwards.
                this.DB.GetDataTable("keyboard", sql, this.sdt);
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
					new ExecuteSQLCommandException(" Count Keyboard failed ").LogTextError(e);
            }
            return this._result;
        }
		
		
		/// <summary>
		/// An empty column name returns 0. A NULL sum, for example over no rows, makes
		/// Convert.ToInt32 throw, and the result stays 0. Non-integer sums are rounded, so 2.6
		/// gives 3.
		/// </summary>
		public virtual int Sum(string columnName, string Where)
        {
            int rt = 0;
            if ((columnName == null) || (columnName.Length == 0))
                return 0;
            string sql = " select sum(" + columnName + ") from keyboard where " +Where;

            try
            {
                rt = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return rt;
        }
        /// <summary>
        /// Needs a non-empty Where; without one it returns 0 and does not count the table. Errors
        /// also leave 0.
        /// </summary>
        public virtual int RecordCount(string Where)
        {
            int rt = 0;
            if ((Where == null) || (Where.Length == 0))
                return 0;
            string sql = " select count(*) from keyboard where " +Where;

            try
            {
                rt = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return rt;
        }
		
        /// <summary>
        /// Conditions and Where are placed into the text as given. An empty Conditions skips
        /// execution and returns -1.
        /// </summary>
        public virtual int Update(string Conditions, string Where)
        {
            int rt = 0;
            try
            {
                if (Conditions != "")
                {
                    this.sql = "update keyboard set " + Conditions + " where " + Where;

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
					new ExecuteSQLCommandException(" Update Keyboard failed ").LogTextError(e);
                rt = -1;
			}
            return rt;
        }
		
		
        /// <summary>
        /// Uses only the given Where, not the fields, and keeps its text in the sql field. An empty
        /// Where lists all rows.
        /// </summary>
        public virtual DataTable Search(string Where)
        {
            if (this.Condition.Length > 0)
            {
                this.sql =  "select "+this.Condition+" from keyboard";
			}
			else
            {
                this.sql =  "select keyboard.*  from keyboard ";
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
                this.DB.GetDataTable("keyboard", sql, this.sdt);
                if (this.sdt.Rows.Count == 1)
                {
                    this.BindRow(0);
                }
            }
            catch (System.Exception e)
			{
				if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.None) )
					new ExecuteSQLCommandException(" Search Keyboard failed ").LogTextError(e);
            }
            return this.sdt;
        }
		/// <summary>
		/// Creates the three string columns, named as the table columns, that BindRow reads.
		/// </summary>
		public virtual DataTable NewTable()
        {
            DataTable dt = new DataTable();

            DataColumn dc = new DataColumn("serial");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn("computer_guid");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn("keyboard_name");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            return dt;
        }
        /// <summary>
        /// Only the span up to the first "=" is searched, so only the opening "And" is removed. For
        /// example, " And  serial=N's1' And  keyboard_name=N'US'" keeps its second And. Callers
        /// pass only text that contains "=".
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder s = new StringBuilder(Where);
            return s.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }

       
        
		
    }
}
