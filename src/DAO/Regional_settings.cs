/*
 * Maps one row of the regional_settings table onto fifteen string fields and turns those fields
 * into SQL text for insert, update, delete, search and counting, run through the DBAdapter passed
 * to the constructor. A field left null means "not set". The field-based update methods write only
 * the non-null fields. The field-based delete, search and ResultCount methods match on every
 * non-null field joined with AND, while Insert writes all fifteen. Searches load their rows into
 * the shared DataTable sdt, and when exactly one row comes back they copy it into the fields
 * through BindRow. Most executing methods call ClearFields after building their SQL, so fields
 * must be set again before the next call; the Get...SQL methods only build text and leave the
 * fields alone.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem;

namespace BelbeTra.BLL.DAO{
	/// <summary>
	/// One instance holds a single set of field values plus the last loaded table, so successive
	/// calls on the same instance interact through those shared fields.
	/// </summary>
	public class Regional_settings : IData
	{
		/// <summary>
		/// Every statement runs through this adapter; its DebugMode and SmartProductDBType also
		/// decide whether failures are logged.
		/// </summary>
		private DBAdapter DB;
		public int Count = 15;
        /// <summary>
        /// Shared result table: created empty by NewTable in the constructor, reloaded by both
        /// Search overloads and ResultCount, and read by BindRow and recordCount, so a ResultCount
        /// call replaces rows that an earlier Search loaded.
        /// </summary>
        private System.Data.DataTable sdt;
		/// <summary>
		/// Outcome of the last Insert, GetInsertSQL or ResultCount. Key holds the row key or
		/// looked-up value, and Execute holds the affected or counted rows, or -1 after a failed
		/// insert.
		/// </summary>
		public Result _result;

		#region PrivateProperty
		/// <summary>
		/// Every value entering a field, whether through a property setter, setKey or BindRow,
		/// passes through its ReplaceInputedString before it is stored and later concatenated into
		/// SQL.
		/// </summary>
		private Utility utt = new Utility();
		/// <summary>
		/// Backing fields for the fifteen columns. Null means the column is not set and is left out
		/// of SET and WHERE clauses, which is why the SQL builders test these fields directly
		/// instead of using the getters.
		/// </summary>
		private String _computer_guid;
		private String _abbreviate_country_code;
		private String _abbreviate_language_code;
		private String _currency_decimal_digits;
		private String _full_localize_language_name;
		private String _intl_monetary_symbol;
		private String _local_monetary_symbol;
		private String _negative_currency_mode;
		private String _currency_decimal_separator;
		private String _currency_thousand_separator;
		private String _decimal_separator;
		private String _list_separator;
		private String _date_separator;
		private String _short_date_format;
		private String _time_format;
		/// <summary>
		/// Text of the last statement built by the insert, update, delete and Search(string)
		/// methods; Search() and ResultCount build theirs in a local variable and leave this
		/// unchanged.
		/// </summary>
		public string sql = String.Empty;
		/// <summary>
		/// When non-empty, this is appended after "order by" in both Search overloads and
		/// ResultCount; it persists across calls because ClearFields does not reset it.
		/// </summary>
		public string OrderBy = String.Empty;
		/// <summary>
		/// When non-empty, this replaces the select list of both Search overloads; ResultCount
		/// ignores it. BindRow reads all fifteen columns, so a select list lacking one makes the
		/// single-row bind in Search throw, which Search catches and logs.
		/// </summary>
		public string Condition = String.Empty;
		#endregion

		/// <summary>
		/// Constructor of Class
		/// </summary>
		public Regional_settings(DBAdapter db)
		{
			DB = db;
			// Starting with an empty fifteen-column table lets recordCount return 0 and
			// BindRow(column, value) find no match before any search has run.
			sdt = NewTable();
		}

		#region PublicProperty
		/// <summary>
		/// Key column: Update() and the default branch of Update(string) select the row by it, and
		/// Insert generates one when it is null or empty. All fifteen properties follow this same
		/// getter and setter pattern.
		/// </summary>
		public virtual  String computer_guid
		{
			// Null, the not-set state, is reported as an empty string, so this getter cannot tell
			// an unset field from one set to ""; the SQL builders treat those two cases
			// differently.
			get {if (_computer_guid!=null) return _computer_guid; else return ""; } 
			// Assigning null is ignored rather than clearing the field, so only ClearFields or
			// setKey(null) can return a field to the not-set state.
			set {if (value!=null) _computer_guid =utt.ReplaceInputedString(value); } 
		}

				public virtual  String abbreviate_country_code
		{
			get {if (_abbreviate_country_code!=null) return _abbreviate_country_code; else return ""; } 
			set {if (value!=null) _abbreviate_country_code =utt.ReplaceInputedString(value); } 
		}

				public virtual  String abbreviate_language_code
		{
			get {if (_abbreviate_language_code!=null) return _abbreviate_language_code; else return ""; } 
			set {if (value!=null) _abbreviate_language_code =utt.ReplaceInputedString(value); } 
		}

				public virtual  String currency_decimal_digits
		{
			get {if (_currency_decimal_digits!=null) return _currency_decimal_digits; else return ""; } 
			set {if (value!=null) _currency_decimal_digits =utt.ReplaceInputedString(value); } 
		}

				public virtual  String full_localize_language_name
		{
			get {if (_full_localize_language_name!=null) return _full_localize_language_name; else return ""; } 
			set {if (value!=null) _full_localize_language_name =utt.ReplaceInputedString(value); } 
		}

				public virtual  String intl_monetary_symbol
		{
			get {if (_intl_monetary_symbol!=null) return _intl_monetary_symbol; else return ""; } 
			set {if (value!=null) _intl_monetary_symbol =utt.ReplaceInputedString(value); } 
		}

				public virtual  String local_monetary_symbol
		{
			get {if (_local_monetary_symbol!=null) return _local_monetary_symbol; else return ""; } 
			set {if (value!=null) _local_monetary_symbol =utt.ReplaceInputedString(value); } 
		}

				public virtual  String negative_currency_mode
		{
			get {if (_negative_currency_mode!=null) return _negative_currency_mode; else return ""; } 
			set {if (value!=null) _negative_currency_mode =utt.ReplaceInputedString(value); } 
		}

				public virtual  String currency_decimal_separator
		{
			get {if (_currency_decimal_separator!=null) return _currency_decimal_separator; else return ""; } 
			set {if (value!=null) _currency_decimal_separator =utt.ReplaceInputedString(value); } 
		}

				public virtual  String currency_thousand_separator
		{
			get {if (_currency_thousand_separator!=null) return _currency_thousand_separator; else return ""; } 
			set {if (value!=null) _currency_thousand_separator =utt.ReplaceInputedString(value); } 
		}

				public virtual  String decimal_separator
		{
			get {if (_decimal_separator!=null) return _decimal_separator; else return ""; } 
			set {if (value!=null) _decimal_separator =utt.ReplaceInputedString(value); } 
		}

				public virtual  String list_separator
		{
			get {if (_list_separator!=null) return _list_separator; else return ""; } 
			set {if (value!=null) _list_separator =utt.ReplaceInputedString(value); } 
		}

				public virtual  String date_separator
		{
			get {if (_date_separator!=null) return _date_separator; else return ""; } 
			set {if (value!=null) _date_separator =utt.ReplaceInputedString(value); } 
		}

				public virtual  String short_date_format
		{
			get {if (_short_date_format!=null) return _short_date_format; else return ""; } 
			set {if (value!=null) _short_date_format =utt.ReplaceInputedString(value); } 
		}

				public virtual  String time_format
		{
			get {if (_time_format!=null) return _time_format; else return ""; } 
			set {if (value!=null) _time_format =utt.ReplaceInputedString(value); } 
		}

		
		/// <summary>
		/// Record total of tabel
		/// </summary>
		public virtual int recordCount
		{
			// Counts the rows currently held in sdt from the last load, not rows in the database;
			// RecordCount(string) queries the database instead.
			get 
			{ 
				if( sdt != null )
					return sdt.Rows.Count;
				else
					return 0;
			} 
		}
		
		/// <summary>
		/// DataTable of data
		/// </summary>
		public virtual DataTable data
		{
			// When sdt is null, a new empty table is returned but not stored, so rows added to it
			// are not kept in the instance.
			get 
			{ 
				if( sdt != null )
					return sdt;
				else
					return NewTable();
			} 
			// Replaces the shared table that BindRow and recordCount read; the next Search or
			// ResultCount loads into whatever table is set here.
			set 
			{
				sdt = value;
			} 			
		}

		/// <summary>
		/// DBAdapter of Class
		/// </summary>
		public virtual DBAdapter DBAdapter
		{
			get
			{
				return this.DB;
			}   
		}

		/// <summary>
		/// Result
		/// </summary>
		public virtual Result result
		{
			// Returns the last Result object as it is; it stays null until Insert, GetInsertSQL or
			// ResultCount creates one.
			get{return _result;}
		}
		#endregion
		/// <summary>
		/// Insert new data to db
		/// </summary>
		public virtual int Insert()
		{
			// A null or empty key is replaced by a new GUID string before the statement is built.
			// The key is returned in result.Key so the caller can find the row again.
			if(_computer_guid == null || _computer_guid=="")
			{
				_computer_guid = System.Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _computer_guid;
			// All fifteen columns are written, each inside an N'...' literal. A null field
			// concatenates as nothing, so it is stored as N'' rather than as a database NULL.
			sql = "insert into regional_settings (computer_guid,abbreviate_country_code,abbreviate_language_code,currency_decimal_digits,full_localize_language_name,intl_monetary_symbol,local_monetary_symbol,negative_currency_mode,currency_decimal_separator,currency_thousand_separator,decimal_separator,list_separator,date_separator,short_date_format,time_format) values ("+
				"N'"+_computer_guid+"',N'"+_abbreviate_country_code+"',N'"+_abbreviate_language_code+"',N'"+_currency_decimal_digits+"',N'"+_full_localize_language_name+"',N'"+_intl_monetary_symbol+"',N'"+_local_monetary_symbol+"',N'"+_negative_currency_mode+"',N'"+_currency_decimal_separator+"',N'"+_currency_thousand_separator+"',N'"+_decimal_separator+"',N'"+_list_separator+"',N'"+_date_separator+"',N'"+_short_date_format+"',N'"+_time_format+"');";
			try
			{				
				// The statement text is already complete, so clearing here does not affect it; the
				// fields are cleared whether or not the execution succeeds.
				this.ClearFields();
				// Execute receives the count returned by ExecuteNonQuery, and that count is also
				// the return value.
				this._result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}catch(Exception err)
			{
				// Failures are logged only when the adapter is in debug mode and not using DB2;
				// otherwise the exception is swallowed and only the -1 reveals it.
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Insert Regional_settings failed ").LogTextError(err);
				// -1 marks the failure both in result.Execute and in the return value.
				_result.Execute = -1;
				return _result.Execute;
			}

		}

		/// <summary>
		/// Gets insert sql string to db
		/// </summary>
		public virtual String GetInsertSQL()
		{
			// Same key rule as Insert, so calling this first fixes the GUID, and a later Insert on
			// the same fields reuses it.
			if(_computer_guid == null || _computer_guid=="")
			{
				_computer_guid = System.Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _computer_guid;
			// Identical to the statement Insert builds; the fields are not cleared afterwards, so
			// the instance can still execute or inspect them.
			sql = "insert into regional_settings (computer_guid,abbreviate_country_code,abbreviate_language_code,currency_decimal_digits,full_localize_language_name,intl_monetary_symbol,local_monetary_symbol,negative_currency_mode,currency_decimal_separator,currency_thousand_separator,decimal_separator,list_separator,date_separator,short_date_format,time_format) values ("+
				"N'"+_computer_guid+"',N'"+_abbreviate_country_code+"',N'"+_abbreviate_language_code+"',N'"+_currency_decimal_digits+"',N'"+_full_localize_language_name+"',N'"+_intl_monetary_symbol+"',N'"+_local_monetary_symbol+"',N'"+_negative_currency_mode+"',N'"+_currency_decimal_separator+"',N'"+_currency_thousand_separator+"',N'"+_decimal_separator+"',N'"+_list_separator+"',N'"+_date_separator+"',N'"+_short_date_format+"',N'"+_time_format+"');";
			return sql;

		}

		/// <summary>
		/// Update datarow in table
		/// </summary>
		public  virtual int Update()
		{
			// colcheck counts how many fields made it into the SET list; zero means there is
			// nothing to update.
			int colcheck = 0;
			sql = "Update regional_settings set ";			
			// The key column is written back too, so the SET list includes computer_guid=N'...'
			// whenever the key is set.
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql+="N'"+_computer_guid+"'"+",";
				colcheck++;
			}
			if(_abbreviate_country_code!=null)
			{
				sql+="abbreviate_country_code=";
				sql+="N'"+_abbreviate_country_code+"'"+",";
				colcheck++;
			}
			if(_abbreviate_language_code!=null)
			{
				sql+="abbreviate_language_code=";
				sql+="N'"+_abbreviate_language_code+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_digits!=null)
			{
				sql+="currency_decimal_digits=";
				sql+="N'"+_currency_decimal_digits+"'"+",";
				colcheck++;
			}
			if(_full_localize_language_name!=null)
			{
				sql+="full_localize_language_name=";
				sql+="N'"+_full_localize_language_name+"'"+",";
				colcheck++;
			}
			if(_intl_monetary_symbol!=null)
			{
				sql+="intl_monetary_symbol=";
				sql+="N'"+_intl_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_local_monetary_symbol!=null)
			{
				sql+="local_monetary_symbol=";
				sql+="N'"+_local_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_negative_currency_mode!=null)
			{
				sql+="negative_currency_mode=";
				sql+="N'"+_negative_currency_mode+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_separator!=null)
			{
				sql+="currency_decimal_separator=";
				sql+="N'"+_currency_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_currency_thousand_separator!=null)
			{
				sql+="currency_thousand_separator=";
				sql+="N'"+_currency_thousand_separator+"'"+",";
				colcheck++;
			}
			if(_decimal_separator!=null)
			{
				sql+="decimal_separator=";
				sql+="N'"+_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_list_separator!=null)
			{
				sql+="list_separator=";
				sql+="N'"+_list_separator+"'"+",";
				colcheck++;
			}
			if(_date_separator!=null)
			{
				sql+="date_separator=";
				sql+="N'"+_date_separator+"'"+",";
				colcheck++;
			}
			if(_short_date_format!=null)
			{
				sql+="short_date_format=";
				sql+="N'"+_short_date_format+"'"+",";
				colcheck++;
			}
			if(_time_format!=null)
			{
				sql+="time_format=";
				sql+="N'"+_time_format+"'"+",";
				colcheck++;
			}
			// Drops the trailing comma left by the last assignment. Example: with only the key "A"
			// and time_format "T" set, the text ends in "time_format=N'T'," before this trim.
			if(colcheck >= 1)	
				sql=sql.Substring(0,sql.Length-1);
			try
			{				
				if(colcheck >=1)
				{
					// The row is chosen by the current key. Continuing the example, this gives
					// "... set computer_guid=N'A',time_format=N'T'  where computer_guid = 'A' ;".
					// If the key is null while other fields are set, it concatenates as nothing
					// and the condition becomes computer_guid = ''.
					sql = sql + "  where computer_guid = '" + _computer_guid + "' ;";					
					// Fields are cleared after the statement is built but before it runs.
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// With no field set, nothing is sent to the database; the empty update is only
					// logged under the debug conditions and reported as -1.
					if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
						new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError();
					return -1;
				}
			}catch(ExecuteSQLCommandException err)
			{
				// Both catch blocks behave the same way: they log under the debug conditions and
				// return -1.
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError(err);
				return -1;
			}
			catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError(err);
				return -1;
			}
		}

		/// <summary>
		///  Get Updta sql string to db
		/// </summary>
		public virtual String GetUpdateSQL()
		{
			// Builds the same statement as Update() without running it and without clearing the
			// fields.
			int colcheck = 0;
			sql = "Update regional_settings set ";			
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql+="N'"+_computer_guid+"'"+",";
				colcheck++;
			}
			if(_abbreviate_country_code!=null)
			{
				sql+="abbreviate_country_code=";
				sql+="N'"+_abbreviate_country_code+"'"+",";
				colcheck++;
			}
			if(_abbreviate_language_code!=null)
			{
				sql+="abbreviate_language_code=";
				sql+="N'"+_abbreviate_language_code+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_digits!=null)
			{
				sql+="currency_decimal_digits=";
				sql+="N'"+_currency_decimal_digits+"'"+",";
				colcheck++;
			}
			if(_full_localize_language_name!=null)
			{
				sql+="full_localize_language_name=";
				sql+="N'"+_full_localize_language_name+"'"+",";
				colcheck++;
			}
			if(_intl_monetary_symbol!=null)
			{
				sql+="intl_monetary_symbol=";
				sql+="N'"+_intl_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_local_monetary_symbol!=null)
			{
				sql+="local_monetary_symbol=";
				sql+="N'"+_local_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_negative_currency_mode!=null)
			{
				sql+="negative_currency_mode=";
				sql+="N'"+_negative_currency_mode+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_separator!=null)
			{
				sql+="currency_decimal_separator=";
				sql+="N'"+_currency_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_currency_thousand_separator!=null)
			{
				sql+="currency_thousand_separator=";
				sql+="N'"+_currency_thousand_separator+"'"+",";
				colcheck++;
			}
			if(_decimal_separator!=null)
			{
				sql+="decimal_separator=";
				sql+="N'"+_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_list_separator!=null)
			{
				sql+="list_separator=";
				sql+="N'"+_list_separator+"'"+",";
				colcheck++;
			}
			if(_date_separator!=null)
			{
				sql+="date_separator=";
				sql+="N'"+_date_separator+"'"+",";
				colcheck++;
			}
			if(_short_date_format!=null)
			{
				sql+="short_date_format=";
				sql+="N'"+_short_date_format+"'"+",";
				colcheck++;
			}
			if(_time_format!=null)
			{
				sql+="time_format=";
				sql+="N'"+_time_format+"'"+",";
				colcheck++;
			}
			// With no field set, the text stays "Update regional_settings set " with neither
			// assignments nor a WHERE clause, unlike GetDeleteSQL, which returns an empty string
			// in that case.
			if(colcheck >= 1)
				sql=sql.Substring(0,sql.Length-1);
			if(colcheck >= 1)	
				sql = sql + "  where computer_guid = '" + _computer_guid + "'   ;";
			return sql;
		}

		/// <summary>
		/// Delete a data row in table
		/// </summary>
		public  virtual int Delete()
		{
			// Each non-null field adds an " And  column=N'value'" fragment, so the delete matches
			// rows equal on every set field, not just on the key.
			int colcheck = 0;
			string temp = string.Empty;
			sql = "Delete From regional_settings ";

			if(_computer_guid!=null)
			{
				temp +=" And  computer_guid=";
				temp+="N'"+_computer_guid+"'";
				colcheck++;
			}
			if(_abbreviate_country_code!=null)
			{
				temp +=" And  abbreviate_country_code=";
				temp+="N'"+_abbreviate_country_code+"'";
				colcheck++;
			}
			if(_abbreviate_language_code!=null)
			{
				temp +=" And  abbreviate_language_code=";
				temp+="N'"+_abbreviate_language_code+"'";
				colcheck++;
			}
			if(_currency_decimal_digits!=null)
			{
				temp +=" And  currency_decimal_digits=";
				temp+="N'"+_currency_decimal_digits+"'";
				colcheck++;
			}
			if(_full_localize_language_name!=null)
			{
				temp +=" And  full_localize_language_name=";
				temp+="N'"+_full_localize_language_name+"'";
				colcheck++;
			}
			if(_intl_monetary_symbol!=null)
			{
				temp +=" And  intl_monetary_symbol=";
				temp+="N'"+_intl_monetary_symbol+"'";
				colcheck++;
			}
			if(_local_monetary_symbol!=null)
			{
				temp +=" And  local_monetary_symbol=";
				temp+="N'"+_local_monetary_symbol+"'";
				colcheck++;
			}
			if(_negative_currency_mode!=null)
			{
				temp +=" And  negative_currency_mode=";
				temp+="N'"+_negative_currency_mode+"'";
				colcheck++;
			}
			if(_currency_decimal_separator!=null)
			{
				temp +=" And  currency_decimal_separator=";
				temp+="N'"+_currency_decimal_separator+"'";
				colcheck++;
			}
			if(_currency_thousand_separator!=null)
			{
				temp +=" And  currency_thousand_separator=";
				temp+="N'"+_currency_thousand_separator+"'";
				colcheck++;
			}
			if(_decimal_separator!=null)
			{
				temp +=" And  decimal_separator=";
				temp+="N'"+_decimal_separator+"'";
				colcheck++;
			}
			if(_list_separator!=null)
			{
				temp +=" And  list_separator=";
				temp+="N'"+_list_separator+"'";
				colcheck++;
			}
			if(_date_separator!=null)
			{
				temp +=" And  date_separator=";
				temp+="N'"+_date_separator+"'";
				colcheck++;
			}
			if(_short_date_format!=null)
			{
				temp +=" And  short_date_format=";
				temp+="N'"+_short_date_format+"'";
				colcheck++;
			}
			if(_time_format!=null)
			{
				temp +=" And  time_format=";
				temp+="N'"+_time_format+"'";
				colcheck++;
			}
			try
			{
				// The delete runs only with at least one condition; with none it returns -1
				// without sending a statement, so an instance with no fields set cannot empty the
				// table.
				if(colcheck >= 1)	
				{
					// getWhereString strips the leading "And" from the first fragment. Example: "
					// And  computer_guid=N'A' And  time_format=N'T'" becomes "
					// computer_guid=N'A' And  time_format=N'T'".
					temp = getWhereString(temp);
					sql = sql + " where " + temp + ";";
					// As in Update, the fields are cleared after the text is built and before it
					// executes.
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
						new ExecuteSQLCommandException(" Delete Regional_settings failed ").LogTextError();
					return -1;
				}
			}catch(ExecuteSQLCommandException err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Delete Regional_settings failed ").LogTextError(err);
				return -1;
			}
			catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Delete Regional_settings failed ").LogTextError(err);
				return -1;
			}
			
		}

		/// <summary>
		/// Gets sql string to delete
		/// </summary>
		public  virtual String GetDeleteSQL()
		{
			// Builds the same conditions as Delete without running anything or clearing the
			// fields.
			int colcheck = 0;
			string temp = string.Empty;
			sql = "Delete From regional_settings ";

			if(_computer_guid!=null)
			{
				temp +=" And  computer_guid=";
				temp+="N'"+_computer_guid+"'";
				colcheck++;
			}
			if(_abbreviate_country_code!=null)
			{
				temp +=" And  abbreviate_country_code=";
				temp+="N'"+_abbreviate_country_code+"'";
				colcheck++;
			}
			if(_abbreviate_language_code!=null)
			{
				temp +=" And  abbreviate_language_code=";
				temp+="N'"+_abbreviate_language_code+"'";
				colcheck++;
			}
			if(_currency_decimal_digits!=null)
			{
				temp +=" And  currency_decimal_digits=";
				temp+="N'"+_currency_decimal_digits+"'";
				colcheck++;
			}
			if(_full_localize_language_name!=null)
			{
				temp +=" And  full_localize_language_name=";
				temp+="N'"+_full_localize_language_name+"'";
				colcheck++;
			}
			if(_intl_monetary_symbol!=null)
			{
				temp +=" And  intl_monetary_symbol=";
				temp+="N'"+_intl_monetary_symbol+"'";
				colcheck++;
			}
			if(_local_monetary_symbol!=null)
			{
				temp +=" And  local_monetary_symbol=";
				temp+="N'"+_local_monetary_symbol+"'";
				colcheck++;
			}
			if(_negative_currency_mode!=null)
			{
				temp +=" And  negative_currency_mode=";
				temp+="N'"+_negative_currency_mode+"'";
				colcheck++;
			}
			if(_currency_decimal_separator!=null)
			{
				temp +=" And  currency_decimal_separator=";
				temp+="N'"+_currency_decimal_separator+"'";
				colcheck++;
			}
			if(_currency_thousand_separator!=null)
			{
				temp +=" And  currency_thousand_separator=";
				temp+="N'"+_currency_thousand_separator+"'";
				colcheck++;
			}
			if(_decimal_separator!=null)
			{
				temp +=" And  decimal_separator=";
				temp+="N'"+_decimal_separator+"'";
				colcheck++;
			}
			if(_list_separator!=null)
			{
				temp +=" And  list_separator=";
				temp+="N'"+_list_separator+"'";
				colcheck++;
			}
			if(_date_separator!=null)
			{
				temp +=" And  date_separator=";
				temp+="N'"+_date_separator+"'";
				colcheck++;
			}
			if(_short_date_format!=null)
			{
				temp +=" And  short_date_format=";
				temp+="N'"+_short_date_format+"'";
				colcheck++;
			}
			if(_time_format!=null)
			{
				temp +=" And  time_format=";
				temp+="N'"+_time_format+"'";
				colcheck++;
			}
			// With at least one condition, the statement gets its WHERE clause. With none, both
			// the return value and the sql field become an empty string rather than an unfiltered
			// delete.
			if(colcheck >= 1)	
			{
				temp = this.getWhereString(temp);
				sql = sql + " where " + temp + ";";
			}
			else
				sql = String.Empty;
			return sql;
		}

		/// <summary>
		/// Search data from db
		/// </summary>
		public  virtual System.Data.DataTable Search()
		{
			int colcheck = 0;
			string temp = string.Empty;
			string tempsql  = string.Empty;
			// When Condition is set it is used verbatim as the select list; otherwise all columns
			// are selected.
			if(this.Condition.Length > 0)
			{
				tempsql=@"Select "+this.Condition+" From regional_settings";
			}
			else
			{
				tempsql=@"Select regional_settings.*  From regional_settings ";
			}

			// Every non-null field becomes an equality condition, so a Search with only the key
			// set looks up that one row.
			if( _computer_guid != null )
			{
				temp +=" And  computer_guid=";
				temp+="N'"+_computer_guid+"'";
				colcheck++;
			}
			if( _abbreviate_country_code != null )
			{
				temp +=" And  abbreviate_country_code=";
				temp+="N'"+_abbreviate_country_code+"'";
				colcheck++;
			}
			if( _abbreviate_language_code != null )
			{
				temp +=" And  abbreviate_language_code=";
				temp+="N'"+_abbreviate_language_code+"'";
				colcheck++;
			}
			if( _currency_decimal_digits != null )
			{
				temp +=" And  currency_decimal_digits=";
				temp+="N'"+_currency_decimal_digits+"'";
				colcheck++;
			}
			if( _full_localize_language_name != null )
			{
				temp +=" And  full_localize_language_name=";
				temp+="N'"+_full_localize_language_name+"'";
				colcheck++;
			}
			if( _intl_monetary_symbol != null )
			{
				temp +=" And  intl_monetary_symbol=";
				temp+="N'"+_intl_monetary_symbol+"'";
				colcheck++;
			}
			if( _local_monetary_symbol != null )
			{
				temp +=" And  local_monetary_symbol=";
				temp+="N'"+_local_monetary_symbol+"'";
				colcheck++;
			}
			if( _negative_currency_mode != null )
			{
				temp +=" And  negative_currency_mode=";
				temp+="N'"+_negative_currency_mode+"'";
				colcheck++;
			}
			if( _currency_decimal_separator != null )
			{
				temp +=" And  currency_decimal_separator=";
				temp+="N'"+_currency_decimal_separator+"'";
				colcheck++;
			}
			if( _currency_thousand_separator != null )
			{
				temp +=" And  currency_thousand_separator=";
				temp+="N'"+_currency_thousand_separator+"'";
				colcheck++;
			}
			if( _decimal_separator != null )
			{
				temp +=" And  decimal_separator=";
				temp+="N'"+_decimal_separator+"'";
				colcheck++;
			}
			if( _list_separator != null )
			{
				temp +=" And  list_separator=";
				temp+="N'"+_list_separator+"'";
				colcheck++;
			}
			if( _date_separator != null )
			{
				temp +=" And  date_separator=";
				temp+="N'"+_date_separator+"'";
				colcheck++;
			}
			if( _short_date_format != null )
			{
				temp +=" And  short_date_format=";
				temp+="N'"+_short_date_format+"'";
				colcheck++;
			}
			if( _time_format != null )
			{
				temp +=" And  time_format=";
				temp+="N'"+_time_format+"'";
				colcheck++;
			}
			// Without any field set, no WHERE clause is added and the whole table is selected.
			if(colcheck >= 1)	
			{
				temp = getWhereString(temp);
				tempsql = tempsql + " where " + temp + " ";
			}
			if(this.OrderBy.Length > 0)
				tempsql = tempsql + " order by " + this.OrderBy;
			try
			{
				// Clearing before the query means the search criteria are gone afterwards; the
				// fields hold data again only if exactly one row is bound below.
				this.ClearFields();
				// The rows are loaded into the shared sdt, which is then read for the row count
				// and by BindRow.
				this.DB.GetDataTable("Regional_settings",tempsql , sdt);
				// Only a single-row result is copied into the fields. With zero or several rows
				// they stay null, and the caller reads data or uses BindRow to pick a row.
				if(sdt.Rows.Count == 1)
				{
					this.BindRow(0);
				}
			}catch(Exception err)
			{
				// A failure is only logged under the debug conditions; sdt is returned either way,
				// so the caller does not see the exception.
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Search Regional_settings failed ").LogTextError(err);
			}
			return  sdt; 
			
		}
		/// <summary>
		/// Bind row data column in data to class fields 
		/// </summary>
		public virtual void BindRow(int i)
		{
			// Clearing first ensures no value from an earlier row survives. Row i must exist and
			// sdt must contain all fifteen columns, or the indexer throws.
			this.ClearFields();
						// A database NULL arrives as DBNull rather than null, so each check passes
						// and DBNull's ToString gives an empty string. After binding, such a
						// column is "" (set) rather than null, and the next Update or Delete will
						// include it.
						if(sdt.Rows[i]["computer_guid"]!=null)
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
						if(sdt.Rows[i]["abbreviate_country_code"]!=null)
				_abbreviate_country_code = utt.ReplaceInputedString(sdt.Rows[i]["abbreviate_country_code"].ToString());
						if(sdt.Rows[i]["abbreviate_language_code"]!=null)
				_abbreviate_language_code = utt.ReplaceInputedString(sdt.Rows[i]["abbreviate_language_code"].ToString());
						if(sdt.Rows[i]["currency_decimal_digits"]!=null)
				_currency_decimal_digits = utt.ReplaceInputedString(sdt.Rows[i]["currency_decimal_digits"].ToString());
						if(sdt.Rows[i]["full_localize_language_name"]!=null)
				_full_localize_language_name = utt.ReplaceInputedString(sdt.Rows[i]["full_localize_language_name"].ToString());
						if(sdt.Rows[i]["intl_monetary_symbol"]!=null)
				_intl_monetary_symbol = utt.ReplaceInputedString(sdt.Rows[i]["intl_monetary_symbol"].ToString());
						if(sdt.Rows[i]["local_monetary_symbol"]!=null)
				_local_monetary_symbol = utt.ReplaceInputedString(sdt.Rows[i]["local_monetary_symbol"].ToString());
						if(sdt.Rows[i]["negative_currency_mode"]!=null)
				_negative_currency_mode = utt.ReplaceInputedString(sdt.Rows[i]["negative_currency_mode"].ToString());
						if(sdt.Rows[i]["currency_decimal_separator"]!=null)
				_currency_decimal_separator = utt.ReplaceInputedString(sdt.Rows[i]["currency_decimal_separator"].ToString());
						if(sdt.Rows[i]["currency_thousand_separator"]!=null)
				_currency_thousand_separator = utt.ReplaceInputedString(sdt.Rows[i]["currency_thousand_separator"].ToString());
						if(sdt.Rows[i]["decimal_separator"]!=null)
				_decimal_separator = utt.ReplaceInputedString(sdt.Rows[i]["decimal_separator"].ToString());
						if(sdt.Rows[i]["list_separator"]!=null)
				_list_separator = utt.ReplaceInputedString(sdt.Rows[i]["list_separator"].ToString());
						if(sdt.Rows[i]["date_separator"]!=null)
				_date_separator = utt.ReplaceInputedString(sdt.Rows[i]["date_separator"].ToString());
						if(sdt.Rows[i]["short_date_format"]!=null)
				_short_date_format = utt.ReplaceInputedString(sdt.Rows[i]["short_date_format"].ToString());
						if(sdt.Rows[i]["time_format"]!=null)
				_time_format = utt.ReplaceInputedString(sdt.Rows[i]["time_format"].ToString());
					}

		/// <summary>
		/// Clear all private fields
		/// </summary>
		public virtual void ClearFields()
		{
			// Returns every field to null, the not-set state; Condition, OrderBy, sql, sdt and
			// _result are left untouched.
			_computer_guid = null;
			_abbreviate_country_code = null;
			_abbreviate_language_code = null;
			_currency_decimal_digits = null;
			_full_localize_language_name = null;
			_intl_monetary_symbol = null;
			_local_monetary_symbol = null;
			_negative_currency_mode = null;
			_currency_decimal_separator = null;
			_currency_thousand_separator = null;
			_decimal_separator = null;
			_list_separator = null;
			_date_separator = null;
			_short_date_format = null;
			_time_format = null;
		}

        #region setKey

        public virtual void setKey(String key)
        {
            // Unlike the computer_guid setter, this accepts null and clears the key, removing it
            // from SET and WHERE lists without touching the other fields.
            _computer_guid = (key == null) ? null : utt.ReplaceInputedString(key);
        }
        #endregion
        #region BindRow by column value
        public virtual int BindRow(String columnName, String value)
        {
            // Fields are cleared even when no row matches, so a -1 result leaves the instance with
            // nothing set.
            this.ClearFields();
            int result = -1;
            if (sdt == null)
                return result;
            for (int i = 0; i < sdt.Rows.Count; i++)
            {
                // The comparison is an exact, case-sensitive match on ToString, so a DBNull cell
                // matches an empty value. When sdt has rows, a columnName that is not in it
                // throws.
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    this.BindRow(i);
                    result = 0;
                    // Stops at the first match, so duplicate values further down the table are
                    // never bound; the result is 0 for a match and stays -1 otherwise.
                    break;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
		/// Update datarow in table
		/// </summary>
		public  virtual int Update(string Where)
		{
			// Builds the same SET list as Update(); only the WHERE clause differs.
			int colcheck = 0;
			sql = "update regional_settings set ";			
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql+="N'"+_computer_guid+"'"+",";
				colcheck++;
			}
			if(_abbreviate_country_code!=null)
			{
				sql+="abbreviate_country_code=";
				sql+="N'"+_abbreviate_country_code+"'"+",";
				colcheck++;
			}
			if(_abbreviate_language_code!=null)
			{
				sql+="abbreviate_language_code=";
				sql+="N'"+_abbreviate_language_code+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_digits!=null)
			{
				sql+="currency_decimal_digits=";
				sql+="N'"+_currency_decimal_digits+"'"+",";
				colcheck++;
			}
			if(_full_localize_language_name!=null)
			{
				sql+="full_localize_language_name=";
				sql+="N'"+_full_localize_language_name+"'"+",";
				colcheck++;
			}
			if(_intl_monetary_symbol!=null)
			{
				sql+="intl_monetary_symbol=";
				sql+="N'"+_intl_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_local_monetary_symbol!=null)
			{
				sql+="local_monetary_symbol=";
				sql+="N'"+_local_monetary_symbol+"'"+",";
				colcheck++;
			}
			if(_negative_currency_mode!=null)
			{
				sql+="negative_currency_mode=";
				sql+="N'"+_negative_currency_mode+"'"+",";
				colcheck++;
			}
			if(_currency_decimal_separator!=null)
			{
				sql+="currency_decimal_separator=";
				sql+="N'"+_currency_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_currency_thousand_separator!=null)
			{
				sql+="currency_thousand_separator=";
				sql+="N'"+_currency_thousand_separator+"'"+",";
				colcheck++;
			}
			if(_decimal_separator!=null)
			{
				sql+="decimal_separator=";
				sql+="N'"+_decimal_separator+"'"+",";
				colcheck++;
			}
			if(_list_separator!=null)
			{
				sql+="list_separator=";
				sql+="N'"+_list_separator+"'"+",";
				colcheck++;
			}
			if(_date_separator!=null)
			{
				sql+="date_separator=";
				sql+="N'"+_date_separator+"'"+",";
				colcheck++;
			}
			if(_short_date_format!=null)
			{
				sql+="short_date_format=";
				sql+="N'"+_short_date_format+"'"+",";
				colcheck++;
			}
			if(_time_format!=null)
			{
				sql+="time_format=";
				sql+="N'"+_time_format+"'"+",";
				colcheck++;
			}
			if(colcheck >= 1)	
				sql=sql.Substring(0,sql.Length-1);
			try
			{				
				if(colcheck >=1)
				{
					// A non-null Where is appended verbatim after " where " and replaces the key
					// condition, with no trailing semicolon added; null falls back to matching
					// computer_guid as Update() does.
					if(Where != null)
						sql = sql + " where " + Where;
					else
						sql = sql + "  where computer_guid = '" + _computer_guid + "' ;";					
					// The fields are cleared after the statement is built and before it runs, as
					// in Update().
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// With no field set, no statement is sent and the call reports -1.
					if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
						new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError();
					return -1;
				}
			}catch(ExecuteSQLCommandException err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError(err);
				return -1;
			}
			catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError(err);
				return -1;
			}
		}
        /// <summary>
		/// 計算有多少資料筆數
		/// </summary>
		/// <param name="columnName">傳入一個指定的column</param>
		/// <param name="iRow">傳入選擇的索引值（如果資料只有一筆iRow=0）</param>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			// The caller gets this fresh Result, with Key null and Execute 0, back unchanged if
			// the query fails or returns too few rows.
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			int colcheck = 0;
			string temp = string.Empty;
            string tempsql  = string.Empty;
			// Always selects all columns, because Condition is not used here; OrderBy still
			// applies below.
			tempsql=@"select regional_settings.*  from regional_settings ";


			// Conditions are built from the non-null fields exactly as in Search().
			if(_computer_guid != null)
			{
				temp +=" And  computer_guid=";
				temp+="N'"+_computer_guid+"'";
				colcheck++;
			}
			if(_abbreviate_country_code != null)
			{
				temp +=" And  abbreviate_country_code=";
				temp+="N'"+_abbreviate_country_code+"'";
				colcheck++;
			}
			if(_abbreviate_language_code != null)
			{
				temp +=" And  abbreviate_language_code=";
				temp+="N'"+_abbreviate_language_code+"'";
				colcheck++;
			}
			if(_currency_decimal_digits != null)
			{
				temp +=" And  currency_decimal_digits=";
				temp+="N'"+_currency_decimal_digits+"'";
				colcheck++;
			}
			if(_full_localize_language_name != null)
			{
				temp +=" And  full_localize_language_name=";
				temp+="N'"+_full_localize_language_name+"'";
				colcheck++;
			}
			if(_intl_monetary_symbol != null)
			{
				temp +=" And  intl_monetary_symbol=";
				temp+="N'"+_intl_monetary_symbol+"'";
				colcheck++;
			}
			if(_local_monetary_symbol != null)
			{
				temp +=" And  local_monetary_symbol=";
				temp+="N'"+_local_monetary_symbol+"'";
				colcheck++;
			}
			if(_negative_currency_mode != null)
			{
				temp +=" And  negative_currency_mode=";
				temp+="N'"+_negative_currency_mode+"'";
				colcheck++;
			}
			if(_currency_decimal_separator != null)
			{
				temp +=" And  currency_decimal_separator=";
				temp+="N'"+_currency_decimal_separator+"'";
				colcheck++;
			}
			if(_currency_thousand_separator != null)
			{
				temp +=" And  currency_thousand_separator=";
				temp+="N'"+_currency_thousand_separator+"'";
				colcheck++;
			}
			if(_decimal_separator != null)
			{
				temp +=" And  decimal_separator=";
				temp+="N'"+_decimal_separator+"'";
				colcheck++;
			}
			if(_list_separator != null)
			{
				temp +=" And  list_separator=";
				temp+="N'"+_list_separator+"'";
				colcheck++;
			}
			if(_date_separator != null)
			{
				temp +=" And  date_separator=";
				temp+="N'"+_date_separator+"'";
				colcheck++;
			}
			if(_short_date_format != null)
			{
				temp +=" And  short_date_format=";
				temp+="N'"+_short_date_format+"'";
				colcheck++;
			}
			if(_time_format != null)
			{
				temp +=" And  time_format=";
				temp+="N'"+_time_format+"'";
				colcheck++;
			}
			if(colcheck >= 1)	
			{
				temp = getWhereString(temp);
				tempsql = tempsql + " where " + temp + " ";
			}
			if(this.OrderBy.Length > 0)
				tempsql = tempsql + " order by " + this.OrderBy;
			try
			{
				// Unlike Search, the fields are not cleared, so the same criteria can be reused;
				// the rows still replace the contents of the shared sdt.
				this.DB.GetDataTable("regional_settings",tempsql , sdt);
				// Rows are counted only if row iRow exists. Example: with 3 rows and iRow 2, 3 >=
				// 3, so Execute becomes 3 and Key takes row 2's value; with iRow 3 the test fails
				// and Execute stays 0 even though 3 rows matched.
				if(sdt.Rows.Count >= (iRow+1))
				{
					this._result.Execute = sdt.Rows.Count;
					// A DBNull cell passes this check and gives an empty Key. A columnName not in
					// sdt throws and is caught below, leaving Execute at the count already stored
					// and Key null.
					if(sdt.Rows[iRow][columnName] != null)
						this._result.Key = sdt.Rows[iRow][columnName].ToString();
				}
			}catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Count Regional_settings failed ").LogTextError(err);
			}
			return  _result; 
			
		}

		/// <summary>
		/// 將指定回傳符合條件的整數值和
		/// </summary>
		/// <param name="columnName">傳入一個指定的column</param>
		/// <returns>符合條件的整數值和</returns>
		public virtual int Sum(string columnName,string Where)
		{
			// Returns 0 for an empty column name, for a failed query and for a value
			// Convert.ToInt32 cannot convert, since the catch below discards every exception.
			int result = 0;
			if(columnName == null || columnName.Length == 0)
				return 0;
			// Both columnName and Where are inserted verbatim. Where follows " where "
			// unconditionally, so it must hold a condition.
			string tempsql  = " select sum(" + columnName + ") from regional_settings where " + Where;

			try
			{
				// If the scalar is fractional, Convert.ToInt32 rounds it to the nearest integer,
				// with halves going to the even neighbour.
				result = Convert.ToInt32(this.DB.ExecuteScalar(tempsql));
			}
			catch (Exception) 
			{
			}
			return result;
		}

		/// <summary>
		/// 計算符合條件的資料筆數
		/// </summary>
		/// <returns>符合條件的資料筆數</returns>
		public virtual int RecordCount(string Where)
		{
			int result = 0;
			// A null or empty Where returns 0 without querying, so this method never counts the
			// whole table; a failed query also gives 0.
			if(Where == null || Where.Length == 0)
				return 0;
			// Counts rows in the database, independent of the rows in sdt that recordCount
			// reports.
			string tempsql  = " select count(*) from regional_settings where " + Where;
			try
			{
				result = Convert.ToInt32(this.DB.ExecuteScalar(tempsql));
			}
			catch (Exception) 
			{
			}
			return result;
		}

		/// <summary>
		/// 依照條件更新資料
		/// </summary>
		/// <param name="Where">SQL Command 條件</param>
		/// <returns> 回傳被更新的資料筆數</returns>
		/// <param name="Conditions">SQL Command條件</param>
		public  virtual int Update(string Conditions,string Where)
		{
			int result;
			try
			{
				// Conditions is the raw SET text, for example "time_format=N'T'". An empty string
				// returns -1 with no query and no log entry; both strings otherwise go into the
				// statement verbatim.
				if (Conditions != "")
				{
					sql = "update regional_settings set " + Conditions +" where " + Where;
					// The fields play no part in this statement but are cleared anyway, as in the
					// other updates.
					this.ClearFields();
					result =  DB.ExecuteNonQuery(sql);
				}
				else
				{
					result = -1;
				}
			}catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Update Regional_settings failed ").LogTextError(err);
				result = -1;
			}
			return result;		
		}
		/// <summary>
		/// 依照條件查詢資料
		/// </summary>
		/// <param name="Where">SQL Command 條件</param>
		/// <returns> 回傳查詢資料集DataTable</returns>
		public  virtual System.Data.DataTable Search(string Where)
		{			
			// Like Search(), except that the raw Where replaces the field-based conditions and the
			// statement is kept in the public sql field.
			if(this.Condition.Length > 0)
			{
				this.sql = @"select "+this.Condition+" from regional_settings";
			}
			else
			{
				this.sql=@"select regional_settings.*  from regional_settings ";
			}
			// An empty Where selects the whole table; any other text is appended verbatim.
			if(Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
			if(this.OrderBy.Length > 0)
				sql = sql + " order by " + this.OrderBy;
			try
			{
				// The fields are cleared even though this query does not use them, and then the
				// single-row binding rule of Search() applies.
				this.ClearFields();
				this.DB.GetDataTable("regional_settings", sql, sdt);
				if(sdt.Rows.Count == 1)
				{
					this.BindRow(0);
				}
			}catch(Exception err)
			{
				if( DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DB2 )
					new ExecuteSQLCommandException(" Search Regional_settings failed ").LogTextError(err);
			}
			return  sdt; 			
		}
		/// <summary>
		/// 建立空的資料表結構
		/// </summary>
		public  virtual System.Data.DataTable NewTable()
		{
			// All fifteen columns are strings named exactly as the table's columns, which BindRow
			// and the SQL builders rely on; no primary key or constraints are set.
			DataTable dt = new DataTable();			
			DataColumn computer_guid = new DataColumn("computer_guid");
			computer_guid.DataType = typeof(System.String);
			dt.Columns.Add(computer_guid);
			DataColumn abbreviate_country_code = new DataColumn("abbreviate_country_code");
			abbreviate_country_code.DataType = typeof(System.String);
			dt.Columns.Add(abbreviate_country_code);
			DataColumn abbreviate_language_code = new DataColumn("abbreviate_language_code");
			abbreviate_language_code.DataType = typeof(System.String);
			dt.Columns.Add(abbreviate_language_code);
			DataColumn currency_decimal_digits = new DataColumn("currency_decimal_digits");
			currency_decimal_digits.DataType = typeof(System.String);
			dt.Columns.Add(currency_decimal_digits);
			DataColumn full_localize_language_name = new DataColumn("full_localize_language_name");
			full_localize_language_name.DataType = typeof(System.String);
			dt.Columns.Add(full_localize_language_name);
			DataColumn intl_monetary_symbol = new DataColumn("intl_monetary_symbol");
			intl_monetary_symbol.DataType = typeof(System.String);
			dt.Columns.Add(intl_monetary_symbol);
			DataColumn local_monetary_symbol = new DataColumn("local_monetary_symbol");
			local_monetary_symbol.DataType = typeof(System.String);
			dt.Columns.Add(local_monetary_symbol);
			DataColumn negative_currency_mode = new DataColumn("negative_currency_mode");
			negative_currency_mode.DataType = typeof(System.String);
			dt.Columns.Add(negative_currency_mode);
			DataColumn currency_decimal_separator = new DataColumn("currency_decimal_separator");
			currency_decimal_separator.DataType = typeof(System.String);
			dt.Columns.Add(currency_decimal_separator);
			DataColumn currency_thousand_separator = new DataColumn("currency_thousand_separator");
			currency_thousand_separator.DataType = typeof(System.String);
			dt.Columns.Add(currency_thousand_separator);
			DataColumn decimal_separator = new DataColumn("decimal_separator");
			decimal_separator.DataType = typeof(System.String);
			dt.Columns.Add(decimal_separator);
			DataColumn list_separator = new DataColumn("list_separator");
			list_separator.DataType = typeof(System.String);
			dt.Columns.Add(list_separator);
			DataColumn date_separator = new DataColumn("date_separator");
			date_separator.DataType = typeof(System.String);
			dt.Columns.Add(date_separator);
			DataColumn short_date_format = new DataColumn("short_date_format");
			short_date_format.DataType = typeof(System.String);
			dt.Columns.Add(short_date_format);
			DataColumn time_format = new DataColumn("time_format");
			time_format.DataType = typeof(System.String);
			dt.Columns.Add(time_format);
			return dt;
		}
		
		private String getWhereString(string Where)
		{
            // Removes "And" only in the text before the first '=', which is the prefix of the
            // first fragment, so later " And " joiners and any "And" inside values are kept.
            // Callers pass this only non-empty fragment lists; text without '=' would give a
            // negative count, and Replace would throw.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
			return sb.Replace("And", "",0,Where.IndexOf("=")).ToString();
		}
	
	}
}
