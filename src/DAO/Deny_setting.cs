/*
 * Reads and writes rows of the deny_setting table, which has three columns: a key, a setting type
 * and a rule type. The three private fields hold either one row's values or the filter and values
 * for the next statement, with null or -1 meaning "not set". Each method builds SQL text from only
 * the fields that are set. The Get...SQL variants return that text without running it. Search and
 * ResultCount fill the shared table sdt, and a single-row Search result is copied back into the
 * fields through BindRow. Most executing methods call ClearFields first, so the fields act as
 * one-shot input. Deny_setting_class holds the same three fields with no database access.
 */
using System;
using System.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Data;
using BelbeTraSystem;
using BelbeTra.BLL.DAO;

namespace BelbeTra.BLL.DAO
{
	public class Deny_setting : BelbeTra.BLL.DAO.IData
	{
        private Utility utt = new Utility();
		private BelbeTraSystem.Data.DBAdapter DB;
		/// <summary>
		/// Set to 3 by the constructor, which matches the three columns that NewTable defines.
		/// </summary>
		public int Count;
		/// <summary>
		/// Holds the last statement text built by most methods; Search() builds its text in a local
		/// variable instead, while Search(Where) writes it here.
		/// </summary>
		public string sql = String.Empty;
		/// <summary>
		/// When non-empty, this is appended verbatim after "order by" in both Search overloads and
		/// in ResultCount.
		/// </summary>
		public string OrderBy= String.Empty;
		/// <summary>
		/// When non-empty, this replaces the "deny_setting.*" column list in both Search overloads,
		/// for example "count(*)".
		/// </summary>
		public string Condition = string.Empty;
		/// <summary>
		/// Shared result table: it starts with NewTable's schema, is refilled by Search and
		/// ResultCount, and is read by BindRow and recordCount.
		/// </summary>
		private DataTable sdt;
		public Result _result;
		
		/// <summary>
		/// Unset markers are null for the key and -1 for the integers; every SQL builder checks
		/// them, so -1 can never be filtered on or updated as a real value.
		/// </summary>
		private string _deny_setting_key = null;
		private int _deny_setting_type = -1;
		private int _deny_rule_type = -1;
		
		public Deny_setting(DBAdapter db)
		{
			Count = 3;
			this.DB = db;
			sdt = NewTable();
		}
		
		/// <summary>
		/// The setter ignores null, so the key can only be unset through ClearFields or
		/// setKey(null); the getter returns "" while the key is unset.
		/// </summary>
		public virtual string deny_setting_key{set{if(value != null){_deny_setting_key=utt.ReplaceInputedString(value);}}get{return (_deny_setting_key != null ? _deny_setting_key :"");}}
		/// <summary>
		/// The getter maps the -1 marker to 0, so a reader cannot tell "unset" from a stored 0.
		/// </summary>
		public virtual int deny_setting_type{set{_deny_setting_type=value;}get{return(_deny_setting_type != -1 ? _deny_setting_type :0);}}
		public virtual int deny_rule_type{set{_deny_rule_type=value;}get{return(_deny_rule_type != -1 ? _deny_rule_type :0);}}
		public virtual int recordCount{get{return (sdt!=null ?sdt.Rows.Count :0 );}}
		public virtual DataTable data{get{return (sdt!=null ? sdt : NewTable());}}
		public virtual DBAdapter DBAdapter{get{return this.DB;}}
		public virtual Result result{get{return _result;}}
		
		/// <summary>
		/// Generates a GUID key when none is set and copies it into _result.Key, so the caller can
		/// still read it after ClearFields wipes the field. Unset integers are written as -1; for
		/// example, type 2 with no rule gives values (N'&lt;guid&gt;',2,-1).
		/// </summary>
		public virtual int Insert()
		{
			if (_deny_setting_key == null || _deny_setting_key == "")
				_deny_setting_key = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _deny_setting_key;
			sql = @"insert into deny_setting (deny_setting_key,deny_setting_type,deny_rule_type) values (N'" + _deny_setting_key + @"'," + _deny_setting_type.ToString() + "," + _deny_rule_type.ToString() + ");";


            try
            {
                // The statement text is already built, so clearing here is safe for it; the fields
                // end up cleared whether the insert succeeds or fails.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Insert Deny_setting failed ").LogTextError(ex);
                _result.Execute = -1;
                return _result.Execute;
            }
        }
		
		/// <summary>
		/// Builds the same text as Insert and also stores the key in the field and in _result, but
		/// does not clear the fields.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if (_deny_setting_key == null || _deny_setting_key == "")
				_deny_setting_key = Guid.NewGuid().ToString();
			_result = new Result();
			_result.Key = _deny_setting_key;
			sql = @"insert into deny_setting (deny_setting_key,deny_setting_type,deny_rule_type) values (N'" + _deny_setting_key + @"'," + _deny_setting_type.ToString() + "," + _deny_rule_type.ToString() + ");";

            return sql;
		}

        /// <summary>
        /// The SET list holds each field that is set, and the WHERE clause matches on the same
        /// _deny_setting_key. For example, key "k" with type 1 gives "...set
        /// deny_setting_key=N'k',deny_setting_type=1  where deny_setting_key = 'k' ;". With no key
        /// set but a type set, the WHERE compares against ''.
        /// </summary>
        public virtual int Update()
		{
			int cnt = 0;
            sql = "Update deny_setting set ";

            if (_deny_setting_key != null)
			{
                sql += "deny_setting_key=";
				
				sql = sql + "N'" + _deny_setting_key + "',";
				cnt++;
			}
			if (_deny_setting_type != -1)
			{
                sql += "deny_setting_type=";
				sql = sql + _deny_setting_type.ToString() + ",";
				cnt++;
			}
			if (_deny_rule_type != -1)
			{
                sql += "deny_rule_type=";
				sql = sql + _deny_rule_type.ToString() + ",";
				cnt++;
			}
			// Drops the trailing comma left by the last column added.
			if (cnt >= 1)
			{
				sql = sql.Substring(0,sql.Length-1);
			}

            try
			{
                if (cnt >= 1)
                {
                    sql = sql + " " + " where deny_setting_key = '" + _deny_setting_key + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                 }
                else
				{
                    // Nothing to set: logs only in debug mode and returns -1 without touching the
                    // database.
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                        new ExecuteSQLCommandException(" Update Deny_setting failed ").LogTextError();
					return -1;
				}
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Update Deny_setting failed ").LogTextError(ex);
                return -1;
            }

		}

        /// <summary>
        /// Same text as Update, without clearing the fields; when no field is set, the bare "Update
        /// deny_setting set " prefix is returned.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            int cnt = 0;
            sql = "Update deny_setting set ";

            if (_deny_setting_key != null)
            {
                sql += "deny_setting_key=";

                sql = sql + "N'" + _deny_setting_key + "',";
                cnt++;
            }
            if (_deny_setting_type != -1)
            {
                sql += "deny_setting_type=";
                sql = sql + _deny_setting_type.ToString() + ",";
                cnt++;
            }
            if (_deny_rule_type != -1)
            {
                sql += "deny_rule_type=";
                sql = sql + _deny_rule_type.ToString() + ",";
                cnt++;
            }
            if (cnt >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }

            if (cnt >= 1)
            {
                sql = sql + " " + " where deny_setting_key = '" + _deny_setting_key + "'   ;";
            }

            return sql;
        }

		/// <summary>
		/// Each set field adds " And  column=value", and getWhereString strips the leading And. For
		/// example, type 2 and rule 5 become "  deny_setting_type=2 And  deny_rule_type=5". With no
		/// field set, nothing is deleted and -1 is returned.
		/// </summary>
		public virtual int Delete()
		{
			int cnt = 0;
			string Where = String.Empty;
            sql = "Delete From deny_setting ";
			if (_deny_setting_key != null)
			{
				Where += " And  deny_setting_key=";
				Where = Where + "N'" + _deny_setting_key + "'";
				cnt++;
			}
			if (_deny_setting_type != -1)
			{
				Where +=" And  deny_setting_type=";
				Where += _deny_setting_type.ToString();
				cnt++;
			}
			if (_deny_rule_type != -1)
			{
				Where +=" And  deny_rule_type=";
				Where += _deny_rule_type.ToString();
				cnt++;
			}

            try
            {
                if (cnt >= 1)
                {
                    Where = getWhereString(Where);
                    sql = sql + " where " + Where + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                        new ExecuteSQLCommandException(" Delete Deny_setting failed ").LogTextError();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Delete Deny_setting failed ").LogTextError(ex);
                return -1;
            }

		}

        public virtual string GetDeleteSQL()
        {
            int cnt = 0;
            string Where = String.Empty;
            sql = "Delete From deny_setting ";
            if (_deny_setting_key != null)
            {
                Where += " And  deny_setting_key=";
                Where = Where + "N'" + _deny_setting_key + "'";
                cnt++;
            }
            if (_deny_setting_type != -1)
            {
                Where += " And  deny_setting_type=";
                Where += _deny_setting_type.ToString();
                cnt++;
            }
            if (_deny_rule_type != -1)
            {
                Where += " And  deny_rule_type=";
                Where += _deny_rule_type.ToString();
                cnt++;
            }

            // Unlike Delete, no filter yields an empty string rather than a logged -1.
            if (cnt >= 1)
            {
                Where = getWhereString(Where);
                sql = sql + " where " + Where + ";";
            }
            else
                sql = string.Empty;

            return sql;
        }
		
		/// <summary>
		/// Uses the set fields as AND-joined equality filters; with none set, every row is
		/// selected.
		/// </summary>
		public virtual DataTable Search()
		{
			int cnt = 0;
			string Where = String.Empty;
			string selectSql = String.Empty;
			if (Condition.Length > 0) {
				selectSql = "Select " + Condition + " From deny_setting";
			}else{
				selectSql = "Select deny_setting.* ";
				selectSql += " From deny_setting ";
			}
			if (_deny_setting_key != null)
			{
                Where += " And  deny_setting_key=";
				
				Where = Where + "N'" + _deny_setting_key + "'";
				cnt++;
			}
			if (_deny_setting_type != -1)
			{
				Where +=" And  deny_setting_type=";
				Where += _deny_setting_type.ToString();
				cnt++;
			}
			if (_deny_rule_type != -1)
			{
				Where +=" And  deny_rule_type=";
				Where += _deny_rule_type.ToString();
				cnt++;
			}

			if ( cnt >= 1 ) 
			{
				Where = getWhereString(Where);
				selectSql = selectSql + " where " + Where + " ";
			}

            if (OrderBy.Length > 0) selectSql = selectSql + " order by " + OrderBy;

			try
			{
				// The fields are cleared before the query, so they end up holding a row only when
				// exactly one row comes back; otherwise they stay unset. On an exception, sdt is
				// returned as the adapter left it.
				ClearFields();
				DB.GetDataTable("Deny_setting",selectSql,sdt);
				if (sdt.Rows.Count ==1  ) BindRow(0);
			}
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Search Deny_setting failed ").LogTextError(ex);
            }
			return sdt;
		}
		
		/// <summary>
		/// Loads row i of sdt into the fields, after clearing them first. Integer cells are read as
		/// text with ".00" removed, so "3.00" becomes 3. A DBNull cell becomes "", which
		/// Convert.ToInt32 rejects, and the catch then stores 0.
		/// </summary>
		public virtual void BindRow(int i)
		{
			ClearFields();

            if (sdt.Rows[i]["deny_setting_key"] != null) _deny_setting_key = utt.ReplaceInputedString(sdt.Rows[i]["deny_setting_key"].ToString());
			
			if (sdt.Rows[i]["deny_setting_type"] != null) 
			{
				try 
				{
					_deny_setting_type =Convert.ToInt32(sdt.Rows[i]["deny_setting_type"].ToString().Replace(".00",""));
				} 
				catch (Exception) 
				{
					_deny_setting_type = 0;
				}
			}
			if (sdt.Rows[i]["deny_rule_type"] != null) 
			{
				try 
				{
					_deny_rule_type =Convert.ToInt32(sdt.Rows[i]["deny_rule_type"].ToString().Replace(".00",""));
				} 
				catch (Exception) 
				{
					_deny_rule_type = 0;
				}
			}
		}

        /// <summary>
        /// An empty key inserts a new row with a generated GUID. Otherwise quotes are doubled
        /// ("a'b" becomes "a''b"), and a provider-specific query counts rows with that key. Any
        /// failure, or a provider not listed, leaves cnt at 0, so Insert is chosen.
        /// </summary>
        public virtual int InsertUpdate(string deny_setting_key)
        {
            int cnt = 0;

            if (deny_setting_key == null || deny_setting_key.Length == 0)  return Insert();

            string sql = "";
            string escapedKey = deny_setting_key.Replace("'", "''");

            switch (DB.ProviderName)
            {
                case "System.Data.OracleClient":
                    sql = " select COUNT(*) from deny_setting where deny_setting_key = '" + escapedKey + "' and rownum <= 1 ";
                    break;
                case "System.Data.SqlClient":
                    sql = " select  TOP 1 COUNT(*) from deny_setting where deny_setting_key = '" + escapedKey + "' ";
                    break;
                case "MySql.Data.MySqlClient":
                    sql = " select  COUNT(*) from deny_setting where deny_setting_key = '" + escapedKey + "' limit 0,1 ";
                    break;
            }

            try
            {
                cnt = System.Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }

            // Sets the key just before Insert or Update; the type fields keep whatever the caller
            // set.
            this._deny_setting_key = utt.ReplaceInputedString(deny_setting_key);
            if (cnt == 0)
                return Insert();

            return Update();
        }

        /// <summary>
        /// Still queries the database to choose between insert and update text. Only Oracle gets
        /// its own form; every other provider gets the TOP 1 query.
        /// </summary>
        public virtual string GetInsertUpdateSql(string deny_setting_key)
        {
            int cnt = 0;

            if (deny_setting_key == null || deny_setting_key.Length == 0)  return GetInsertSQL();

            string sql = "";
            string escapedKey = deny_setting_key.Replace("'", "''");

            if (DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from deny_setting where deny_setting_key = '" + escapedKey + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from deny_setting where deny_setting_key = '" + escapedKey + "' ";

            try
            {
                cnt = System.Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }

            this._deny_setting_key = utt.ReplaceInputedString(deny_setting_key);
            if (cnt == 0)
                return GetInsertSQL();

            return GetUpdateSQL();
        }
		
		/// <summary>
		/// Restores the unset markers so that the next builder includes no stale column.
		/// </summary>
		public virtual void ClearFields()
		{
			_deny_setting_key = null;
			_deny_setting_type = -1;
			_deny_rule_type = -1;
		}

		/// <summary>
		/// Unlike the property setter, this accepts null and unsets the key.
		/// </summary>
		public virtual void setKey(string key)
		{
			_deny_setting_key = (key != null ? utt.ReplaceInputedString(key) : null);
		}

		/// <summary>
		/// Scans sdt and compares each cell's ToString with value; the first match is bound and 0
		/// is returned. With no match, -1 is returned and the fields are left cleared. An unknown
		/// column name makes the DataRow indexer throw ArgumentException.
		/// </summary>
		public virtual int BindRow(string columnName,string value)
		{
			ClearFields();
			int returnValue = -1;
			
            if (sdt == null)
                return returnValue;

			for(int i=0;i<sdt.Rows.Count;i++)
			{
                if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					returnValue = 0;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// A non-null Where is used verbatim, with no semicolon added; null falls back to matching
		/// on _deny_setting_key.
		/// </summary>
		public virtual int Update(string Where)
		{
			int cnt = 0;
			sql = "update deny_setting set ";
			if (_deny_setting_key != null)
			{
                sql += "deny_setting_key=";
				sql = sql + "N'" + _deny_setting_key + "',";
				cnt++;
			}
			if (_deny_setting_type != -1)
			{
                sql += "deny_setting_type=";
				sql = sql + _deny_setting_type.ToString() + ",";
				cnt++;
			}
			if (_deny_rule_type != -1)
			{
                sql += "deny_rule_type=";
				sql = sql + _deny_rule_type.ToString() + ",";
				cnt++;
			}
			if (cnt >= 1) sql = sql.Substring(0,sql.Length-1);

            try
			{
				if (cnt >= 1)
				{
					if ( Where != null ){
						sql = sql + " where " + Where;
					}else{
						sql = sql + " " + " where deny_setting_key = '" + _deny_setting_key + "' ;";
					}
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                        new ExecuteSQLCommandException(" Update Deny_setting failed ").LogTextError();
					return -1;
				} 
			}
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Update Deny_setting failed ").LogTextError(ex);
                return -1;
            }
		}

		/// <summary>
		/// Fills sdt using the set fields as filters, but does not clear them. Execute is the row
		/// count only when row iRow exists, and Key comes from columnName in that row. For example,
		/// with 3 rows, iRow 2 gives Execute 3 and the third row's value, while iRow 3 leaves
		/// Execute 0 and Key null.
		/// </summary>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;

			int cnt = 0;
			string Where = String.Empty;
			string selectSql = String.Empty;
			selectSql = "select deny_setting.* ";
			selectSql += " from deny_setting ";
			if (_deny_setting_key != null) 
			{
				Where += " And  deny_setting_key=";
				Where = Where + "N'" + _deny_setting_key + "'";
				cnt++;
			}
			if (_deny_setting_type != -1) 
			{
				Where +=" And  deny_setting_type=";
				Where += _deny_setting_type.ToString();
				cnt++;
			}
			if (_deny_rule_type != -1) 
			{
				Where +=" And  deny_rule_type=";
				Where += _deny_rule_type.ToString();
				cnt++;
			}

			if ( cnt >= 1 ) 
			{
				Where = getWhereString(Where);
				selectSql = selectSql + " where " + Where + " ";
			}

            if (OrderBy.Length > 0) selectSql = selectSql + " order by " + OrderBy;

            try
            {
                DB.GetDataTable("deny_setting", selectSql, sdt);
                if (sdt.Rows.Count >= iRow + 1)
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
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Count Deny_setting failed ").LogTextError(ex);
            }

			return _result;
		}

		/// <summary>
		/// Returns 0 for an empty column name or for any failure. A sum over no rows is DBNull,
		/// which Convert.ToInt32 rejects, so that case also gives 0.
		/// </summary>
		public virtual int Sum(string columnName,string Where)
		{
			int ret = 0;
			if (columnName == null || columnName.Length == 0) return 0;
			string sumSql = " select sum(" + columnName + ") from deny_setting where " + Where;
			try
			{
				ret =  System.Convert.ToInt32(DB.ExecuteScalar(sumSql));
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// An empty Where returns 0 without querying, so this cannot count the whole table.
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int ret = 0;
			if (Where == null || Where.Length == 0) return 0;
			string countSql = " select count(*) from deny_setting where " + Where;
			try
			{
				ret =  System.Convert.ToInt32(DB.ExecuteScalar(countSql));
			}
			catch (Exception)
			{
			}
			return ret;
		}

		/// <summary>
		/// Conditions is the raw SET text and Where the raw filter; an empty Conditions returns -1.
		/// The fields are cleared even though neither string uses them.
		/// </summary>
		public virtual int Update(string Conditions,string Where)
		{
			int returnInt = 0;
			try
			{
				if (Conditions != "")
			    {
					sql = "update deny_setting set " + Conditions + " where " + Where;
					ClearFields();
					returnInt  = DB.ExecuteNonQuery(sql);
				}
				else
				{
					returnInt = -1;
				} 
			}
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Update Deny_setting failed ").LogTextError(ex);
                returnInt = -1;
            }

			return returnInt;
		}

		/// <summary>
		/// An empty Where selects every row; the text is kept in the public sql field.
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			if (Condition.Length > 0) {
				sql = "select " + Condition + " from deny_setting";
			}else{
				sql = "select deny_setting.* ";
				sql += " from deny_setting ";
			}
			if (Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
            if (OrderBy.Length > 0) sql = sql + " order by " + OrderBy;
			
            try
			{
				ClearFields();
				DB.GetDataTable("deny_setting",sql,sdt);
				if (sdt.Rows.Count ==1  ) BindRow(0);
			}
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NONE)
                    new ExecuteSQLCommandException(" Search Deny_setting failed ").LogTextError(ex);
            }
			return sdt;

		}
		/// <summary>
		/// StringBuilder.Replace with a start and count removes "And" only before the first "=",
		/// which is the leading one. In " And  deny_setting_key=N'x' And  deny_rule_type=1", only
		/// the first And lies in that range. Callers only pass text that contains "=".
		/// </summary>
		private string getWhereString(string Where)
		{
            System.Text.StringBuilder returnBuilder = new System.Text.StringBuilder(Where);
            return returnBuilder.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}

		/// <summary>
		/// Defines the schema for sdt, and for the data getter when sdt is null: a string key and
		/// two Int32 columns.
		/// </summary>
		public virtual DataTable NewTable()
		{
			DataTable dt = new DataTable();
			DataColumn dc;
			
			dc = new DataColumn("deny_setting_key");
			dc.DataType = System.Type.GetType("System.String");
			dt.Columns.Add(dc);
			dc = new DataColumn("deny_setting_type");
			dc.DataType = System.Type.GetType("System.Int32");
			dt.Columns.Add(dc);
			dc = new DataColumn("deny_rule_type");
			dc.DataType = System.Type.GetType("System.Int32");
			dt.Columns.Add(dc);
			return dt;
		}
	}
    /// <summary>
    /// Holds the same three values with the same markers and property rules, but as public fields,
    /// and has no database access.
    /// </summary>
    public class Deny_setting_class : BelbeTraLibrary.Data.IData
    {
        private Utility utt = new Utility();

        public string _deny_setting_key = null;
		public int _deny_setting_type = -1;
		public int _deny_rule_type = -1;
        public Deny_setting_class()
        {
        }
        public virtual string deny_setting_key { set { if (value != null) { _deny_setting_key = utt.ReplaceInputedString(value); } } get { return (_deny_setting_key != null ? _deny_setting_key : ""); } }
        public virtual int deny_setting_type { set { _deny_setting_type = value; } get { return (_deny_setting_type != -1 ? _deny_setting_type : 0); } }
        public virtual int deny_rule_type { set { _deny_rule_type = value; } get { return (_deny_rule_type != -1 ? _deny_rule_type : 0); } }


        public virtual void ClearFields()
        {
            _deny_setting_key = null;
            _deny_setting_type = -1;
            _deny_rule_type = -1;
        }
    }
}
