/*
 * Maps rows of the print_log table to one in-memory record and builds the SQL text for inserting,
 * updating, deleting, counting and searching those rows. Each column is kept in a private field
 * whose null value, or -1 for total_pages, means "not set". Only set fields enter the generated
 * statements: as inserted values, as set clauses for updates, or as And-joined equality filters
 * for deletes and searches. Most executing methods clear every field before running their
 * statement, so each call starts from an empty record. Search results land in the shared table
 * sdt, and a single-row result, or an explicit BindRow call, loads a row back into the fields.
 */
using System;
using System.Text;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTraLibrary;

namespace BelbeTra.BLL.DAO
{
	public class Print_log : IData   
	{
		/// <summary>
		/// Language settings supplied by the constructor; no method here reads them.
		/// </summary>
		private Languages lng;
		/// <summary>
		/// Adapter that runs every statement built here; its DebugMode and SmartProductDBType also
		/// decide whether failures are logged.
		/// </summary>
		private DBAdapter DB;
		public int Count;
		/// <summary>
		/// Holds the rows from the most recent Search or ResultCount. It starts as the empty schema
		/// from NewTable, and BindRow reads from it.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Outcome of the last Insert or ResultCount: Key carries the inserted key or the looked-up
		/// column value, and Execute carries the affected-row or row count.
		/// </summary>
		public Result _result;
		private String _print_log_key;
		private String _computer_guid;
		private String _belbetra_serial;
		private String _computer_name;
		private String _printer_name;
		private String _owner;
		private String _doc_title;
		/// <summary>
		/// -1 is the "not set" marker for this integer field, as null is for the string fields;
		/// ClearFields restores it.
		/// </summary>
		private int _total_pages = -1;
		private String _print_time;
		private String _org_key;
		private String _organization_name;
		private Utility utt = new Utility();


		/// <summary>
		/// Last statement built by the instance methods. Search(), ResultCount, Sum, RecordCount
		/// and InsertUpdate build into a local variable of the same name instead.
		/// </summary>
		public String sql = String.Empty;
		/// <summary>
		/// Raw text appended after "order by" in both Search overloads and in ResultCount when it
		/// is not empty.
		/// </summary>
		public String OrderBy = String.Empty;
		/// <summary>
		/// When not empty, replaces "print_log.*" as the selected column list in both Search
		/// overloads.
		/// </summary>
		public String Condition = String.Empty;

	    
		/// <summary>
		/// Starts with an empty schema table in sdt, so recordCount is 0 and data returns an empty
		/// table before the first search.
		/// </summary>
		public Print_log(DBAdapter db, Languages mLng)
		{
			Count = 10;
			DB = db;
			sdt = NewTable();
		    lng = mLng;
		}

		/// <summary>
		/// Every string property here follows one pattern. The getter turns "not set" into an empty
		/// string, and the setter ignores null and passes other values through
		/// ReplaceInputedString. Once a value is set, it can be unset again only through
		/// ClearFields, or through setKey(null) for the key.
		/// </summary>
		public virtual String print_log_key
		{
			get {
				if (_print_log_key != null)
					return _print_log_key;
				else
					return "";
			}
			set {
				if (value != null)
					_print_log_key = utt.ReplaceInputedString(value);
			}
		}

		public virtual String computer_guid
		{
			get {
				if (_computer_guid != null)
					return _computer_guid;
				else
					return "";
			}
			set {
				if (value != null)
					_computer_guid = utt.ReplaceInputedString(value);
			}
		}

		public virtual String computer_name
		{
			get {
				if (_computer_name != null)
					return _computer_name;
				else
					return "";
			}
			set {
				if (value != null)
					_computer_name = utt.ReplaceInputedString(value);
			}
		}

		public virtual String printer_name
		{
			get {
				if (_printer_name != null)
					return _printer_name;
				else
					return "";
			}
			set {
				if (value != null)
					_printer_name = utt.ReplaceInputedString(value);
			}
		}

		public virtual String owner
		{
			get {
				if (_owner != null)
					return _owner;
				else
					return "";
			}
			set {
				if (value != null)
					_owner = utt.ReplaceInputedString(value);
			}
		}

		public virtual String doc_title
		{
			get {
				if (_doc_title != null)
					return _doc_title;
				else
					return "";
			}
			set {
				if (value != null)
					_doc_title = utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Reads 0 while the field holds the -1 "not set" marker. The setter stores any value, so
		/// assigning -1 unsets the field, while assigning 0 adds a total_pages = 0 filter or set
		/// clause.
		/// </summary>
		public virtual int total_pages
		{
			get {
				if (_total_pages != -1)
					return _total_pages;
				else
					return 0;
			}
			set {
				_total_pages = value;
			}
		}

		public virtual String print_time
		{
			get {
				if (_print_time != null)
					return _print_time;
				else
					return "";
			}
			set {
				if (value != null)
					_print_time = utt.ReplaceInputedString(value);
			}
		}

		public virtual String org_key
		{
			get {
				if (_org_key != null)
					return _org_key;
				else
					return "";
			}
			set {
				if (value != null)
					_org_key = utt.ReplaceInputedString(value);
			}
		}

		public virtual String organization_name
		{
			get {
				if (_organization_name != null)
					return _organization_name;
				else
					return "";
			}
			set {
				if (value != null)
					_organization_name = utt.ReplaceInputedString(value);
			}
		}

		public virtual String belbetra_serial
		{
			get {
				if (_belbetra_serial != null)
					return _belbetra_serial;
				else
					return "";
			}
			set {
				if (value != null)
					_belbetra_serial = utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Row count of the last loaded result table, not a database count; RecordCount(String)
		/// queries the database.
		/// </summary>
		public virtual int recordCount
		{
			get { 
      	if(sdt != null)
      	   return sdt.Rows.Count;
      	 return 0; 
      }
		}	//end count	
		
		/// <summary>
		/// Falls back to a fresh empty schema table if sdt is null.
		/// </summary>
		public virtual DataTable data
		{
			get { 
      	if(sdt != null)
      	   return sdt;
      	 return NewTable(); 
      	}
		}	//end data

		public virtual DBAdapter DBAdapter
		{
			get { return DB; }
		}

		public virtual Result result
		{   get { return _result; } }

		//Insert data
		public virtual Int32 Insert()
		{
			// An empty key is replaced by a new GUID string before the statement is built, so
			// every insert carries a key.
			if(_print_log_key == null || _print_log_key == "")
            {
                _print_log_key = Guid.NewGuid().ToString();
			}
			_result = new Result();
			// The key is recorded here because ClearFields below wipes _print_log_key; after the
			// call, callers read a generated key from result.Key.
			_result.Key = _print_log_key;
			
			this.sql = "insert into " + "print_log" + " (";
			
			this.sql += "print_log_key,";
			this.sql += "computer_guid,";
			this.sql += "computer_name,";
			this.sql += "printer_name,";
			this.sql += "owner,";
			this.sql += "doc_title,";
			this.sql += "total_pages,";
			this.sql += "print_time,";
			this.sql += "org_key,";
			this.sql += "organization_name,";
			this.sql += "belbetra_serial";

			this.sql += ") values (";
			this.sql = this.sql + "N'" + _print_log_key + "',";  
			this.sql = this.sql + "N'" + _computer_guid + "',";  
			this.sql = this.sql + "N'" + _computer_name + "',";  
			this.sql = this.sql + "N'" + _printer_name + "',";  
			this.sql = this.sql + "N'" + _owner + "',";  
			this.sql = this.sql + "N'" + _doc_title + "',";  
			this.sql = this.sql + _total_pages.ToString() + ",";  
			this.sql = this.sql + "N'" + _print_time + "',";  
			this.sql = this.sql + "N'" + _org_key + "',";  
			this.sql = this.sql + "N'" + _organization_name + "',";
			this.sql = this.sql + "N'" + _belbetra_serial + "');";

            try
            {
				this.ClearFields();
                // Execute keeps whatever ExecuteNonQuery returns, normally the affected-row count.
                _result.Execute = DB.ExecuteNonQuery(this.sql);
				return (_result.Execute);
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Insert Print_log failed ").LogTextError(ex);

                // -1 tells callers the insert failed; a failure is logged only in debug mode with
                // a configured database type.
                _result.Execute = -1; // 没有操作记录
                return (_result.Execute);
            }
		}	//end insert

		//获得插入sql语句
		public virtual String GetInsertSQL()
		{
			if(_print_log_key == null || _print_log_key == "")
			{
                _print_log_key = Guid.NewGuid().ToString();
			}
			_result = new Result();
			_result.Key = _print_log_key;
			
			this.sql = "insert into " + "print_log" + " (";
			
			this.sql += "print_log_key,";
			this.sql += "computer_guid,";
			this.sql += "computer_name,";
			this.sql += "printer_name,";
			this.sql += "owner,";
			this.sql += "doc_title,";
			this.sql += "total_pages,";
			this.sql += "print_time,";
			this.sql += "org_key,";
			this.sql += "organization_name,";
			this.sql += "belbetra_serial";

			this.sql += ") values (";
			this.sql = this.sql + "N'" + _print_log_key + "',";  
			this.sql = this.sql + "N'" + _computer_guid + "',";  
			this.sql = this.sql + "N'" + _computer_name + "',";  
			this.sql = this.sql + "N'" + _printer_name + "',";  
			this.sql = this.sql + "N'" + _owner + "',";  
			this.sql = this.sql + "N'" + _doc_title + "',";  
			this.sql = this.sql + _total_pages.ToString() + ",";  
			this.sql = this.sql + "N'" + _print_time + "',";  
			this.sql = this.sql + "N'" + _org_key + "',";  
			this.sql = this.sql + "N'" + _organization_name + "',";
			this.sql = this.sql + "N'" + _belbetra_serial + "');";

			return (this.sql);	
		}	//end GetInsertSQL

		//Update data
		public virtual Int32 Update()
		{
			// Counts the set clauses appended; this decides whether the trailing comma is trimmed
			// and whether a statement runs at all.
			Int32 ifDo = 0;//if have 
			
			this.sql = "Update " + "print_log" + " set ";
			
			if(_print_log_key != null)
			{
				this.sql += "print_log_key=";
				this.sql = this.sql + "N'" + _print_log_key + "',";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				this.sql += "computer_guid=";
				this.sql = this.sql + "N'" + _computer_guid + "',";
				ifDo++;
			}

			if(_computer_name != null)
			{
				this.sql += "computer_name=";
				this.sql = this.sql + "N'" + _computer_name + "',";
				ifDo++;
			}

			if(_printer_name != null)
			{
				this.sql += "printer_name=";
				this.sql = this.sql + "N'" + _printer_name + "',";
				ifDo++;
			}

			if(_owner != null)
			{
				this.sql += "owner=";
				this.sql = this.sql + "N'" + _owner + "',";
				ifDo++;
			}

			if(_doc_title != null)
			{
				this.sql += "doc_title=";
				this.sql = this.sql + "N'" + _doc_title + "',";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				this.sql += "total_pages=";
				this.sql = this.sql + _total_pages.ToString() + ",";
				ifDo++;
			}

			if(_print_time != null)
			{
				this.sql += "print_time=";
				this.sql = this.sql + "N'" + _print_time + "',";
				ifDo++;
			}

			if(_org_key != null)
			{
				this.sql += "org_key=";
				this.sql = this.sql + "N'" + _org_key + "',";
				ifDo++;
			}

			if(_organization_name != null)
			{
				this.sql += "organization_name=";
				this.sql = this.sql + "N'" + _organization_name + "',";
				ifDo++;
			}

			// Each clause ends with a comma, so the last one is dropped. Example: "set
			// owner=N'a',doc_title=N'b'," becomes "set owner=N'a',doc_title=N'b'".
			if(ifDo >= 1)
				this.sql = this.sql.Substring(0, this.sql.Length - 1);

			try
			{
				if(ifDo >= 1)
				{
				    // The key is read before ClearFields on the next line erases it.
				    this.sql = this.sql + "  where " + "print_log_key" + " = '" + _print_log_key + "' ;";
				    this.ClearFields();
				    return (DB.ExecuteNonQuery(this.sql));
				}
				else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Print_log failed ").LogTextError();
					return (-1);	//if no data, return -1
                }
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Print_log failed ").LogTextError(ex);
				return (-1);
			}
		}	//end update

		//获得更新sql语句
		public virtual String GetUpdateSQL()
		{
			Int32 ifDo = 0;//if have 
			
			this.sql = "Update " + "print_log" + " set ";
			
			if(_print_log_key != null)
			{
				this.sql += "print_log_key=";
				this.sql = this.sql + "N'" + _print_log_key + "',";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				this.sql += "computer_guid=";
				this.sql = this.sql + "N'" + _computer_guid + "',";
				ifDo++;
			}

			if(_computer_name != null)
			{
				this.sql += "computer_name=";
				this.sql = this.sql + "N'" + _computer_name + "',";
				ifDo++;
			}

			if(_printer_name != null)
			{
				this.sql += "printer_name=";
				this.sql = this.sql + "N'" + _printer_name + "',";
				ifDo++;
			}

			if(_owner != null)
			{
				this.sql += "owner=";
				this.sql = this.sql + "N'" + _owner + "',";
				ifDo++;
			}

			if(_doc_title != null)
			{
				this.sql += "doc_title=";
				this.sql = this.sql + "N'" + _doc_title + "',";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				this.sql += "total_pages=";
				this.sql = this.sql + _total_pages.ToString() + ",";
				ifDo++;
			}

			if(_print_time != null)
			{
				this.sql += "print_time=";
				this.sql = this.sql + "N'" + _print_time + "',";
				ifDo++;
			}

			if(_org_key != null)
			{
				this.sql += "org_key=";
				this.sql = this.sql + "N'" + _org_key + "',";
				ifDo++;
			}

			if(_organization_name != null)
			{
				this.sql += "organization_name=";
				this.sql = this.sql + "N'" + _organization_name + "',";
				ifDo++;
			}

			if(ifDo >= 1)
				this.sql = this.sql.Substring(0, this.sql.Length - 1);

			if(ifDo >= 1)
			{
			    this.sql = this.sql + "  where " + "print_log_key" + " = '" + _print_log_key + "'   ;";
			}

			return (this.sql);	
		}	//end GetUpdateSQL

		//Delete data
		public virtual Int32 Delete()
		{
			Int32 ifDo = 0;//if have 
			String Where = String.Empty;
			this.sql = "Delete From " + "print_log" + " ";
			
			if(_print_log_key != null)
			{
				// Each filter begins with " And  ", so the first one has a leading And that
				// getWhereString strips before the statement is assembled.
				Where += " And  print_log_key=";
				Where = Where + "N'" + _print_log_key + "'";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				ifDo++;
			}

			if(_computer_name != null)
			{
				Where += " And  computer_name=";
				Where = Where + "N'" + _computer_name + "'";
				ifDo++;
			}

			if(_printer_name != null)
			{
				Where += " And  printer_name=";
				Where = Where + "N'" + _printer_name + "'";
				ifDo++;
			}

			if(_owner != null)
			{
				Where += " And  owner=";
				Where = Where + "N'" + _owner + "'";
				ifDo++;
			}

			if(_doc_title != null)
			{
				Where += " And  doc_title=";
				Where = Where + "N'" + _doc_title + "'";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				Where += " And  total_pages=";
				Where += _total_pages.ToString();
				ifDo++;
			}

			if(_print_time != null)
			{
				Where += " And  print_time=";
				Where = Where + "N'" + _print_time + "'";
				ifDo++;
			}

			if(_org_key != null)
			{
				Where += " And  org_key=";
				Where = Where + "N'" + _org_key + "'";
				ifDo++;
			}

			if(_organization_name != null)
			{
				Where += " And  organization_name=";
				Where = Where + "N'" + _organization_name + "'";
				ifDo++;
			}

			try
			{
				if(ifDo >= 1)
				{
				    // Example: " And  owner=N'x' And  doc_title=N'y'" becomes "   owner=N'x' And
				    // doc_title=N'y'". Only the And before the first "=" is removed.
				    Where = getWhereString(Where);
				    this.sql = this.sql + " where " + Where + ";";
				    this.ClearFields();
				    return (DB.ExecuteNonQuery(this.sql));
				}
				else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Delete Print_log failed ").LogTextError();
					return (-1);	//if no data, return -1
                }
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Delete Print_log failed ").LogTextError(ex);
				return (-1);
			}
		}	//end Delete

		//获得删除sql语句
		public virtual String GetDeleteSQL()
		{
			Int32 ifDo = 0;//if have 
			String Where = String.Empty;
			this.sql = "Delete From " + "print_log" + " ";
			
			if(_print_log_key != null)
			{
				Where += " And  print_log_key=";
				Where = Where + "N'" + _print_log_key + "'";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				ifDo++;
			}

			if(_computer_name != null)
			{
				Where += " And  computer_name=";
				Where = Where + "N'" + _computer_name + "'";
				ifDo++;
			}

			if(_printer_name != null)
			{
				Where += " And  printer_name=";
				Where = Where + "N'" + _printer_name + "'";
				ifDo++;
			}

			if(_owner != null)
			{
				Where += " And  owner=";
				Where = Where + "N'" + _owner + "'";
				ifDo++;
			}

			if(_doc_title != null)
			{
				Where += " And  doc_title=";
				Where = Where + "N'" + _doc_title + "'";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				Where += " And  total_pages=";
				Where += _total_pages.ToString();
				ifDo++;
			}

			if(_print_time != null)
			{
				Where += " And  print_time=";
				Where = Where + "N'" + _print_time + "'";
				ifDo++;
			}

			if(_org_key != null)
			{
				Where += " And  org_key=";
				Where = Where + "N'" + _org_key + "'";
				ifDo++;
			}

			if(_organization_name != null)
			{
				Where += " And  organization_name=";
				Where = Where + "N'" + _organization_name + "'";
				ifDo++;
			}

			if(ifDo >= 1)
			{
				Where = getWhereString(Where);
				this.sql = this.sql + " where " + Where + ";";
			}
			else
				this.sql = String.Empty;

			return (this.sql);	
		}	//end GetDeleteSQL

		//Search data
		public virtual DataTable Search()
		{
			Int32 ifDo = 0;//if have 
			String Where = String.Empty;
			// This local shadows the public sql field, so a Search call leaves this.sql unchanged.
			String sql = String.Empty;
			if(Condition.Length>0)	// 如果有设定查找条件
				sql = "Select " + Condition + " From " + "print_log";
			else
				sql = "Select " + "print_log" + ".* " + " From " + "print_log" + " ";
			
			if(_print_log_key != null)
			{
				Where += " And  print_log_key=";
				Where = Where + "N'" + _print_log_key + "'";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				ifDo++;
			}

			if(_computer_name != null)
			{
				Where += " And  computer_name=";
				Where = Where + "N'" + _computer_name + "'";
				ifDo++;
			}

			if(_printer_name != null)
			{
				Where += " And  printer_name=";
				Where = Where + "N'" + _printer_name + "'";
				ifDo++;
			}

			if(_owner != null)
			{
				Where += " And  owner=";
				Where = Where + "N'" + _owner + "'";
				ifDo++;
			}

			if(_doc_title != null)
			{
				Where += " And  doc_title=";
				Where = Where + "N'" + _doc_title + "'";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				Where += " And  total_pages=";
				Where += _total_pages.ToString();
				ifDo++;
			}

			if(_print_time != null)
			{
				Where += " And  print_time=";
				Where = Where + "N'" + _print_time + "'";
				ifDo++;
			}

			if(_org_key != null)
			{
				Where += " And  org_key=";
				Where = Where + "N'" + _org_key + "'";
				ifDo++;
			}

			if(_organization_name != null)
			{
				Where += " And  organization_name=";
				Where = Where + "N'" + _organization_name + "'";
				ifDo++;
			}

			// With no field set, there is no where clause and the query reads the whole table.
			if(ifDo >= 1)
			{
				Where = getWhereString(Where);
				sql = sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
                sql = sql + " order by " + OrderBy; 

			try
			{
                // The filters are already in the query text, so clearing here only leaves the
                // fields empty for the row binding that follows.
                this.ClearFields();
                DB.GetDataTable("Print_log", sql, sdt);
				// Exactly one match is loaded into the fields, so a lookup by key can be followed
				// directly by reading properties or by Update. With zero or several rows, the
				// fields stay cleared.
				if(sdt.Rows.Count == 1)
					BindRow(0);
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Print_log failed ").LogTextError(ex);
			}

			return(sdt);
		}	//end Search

		//Bind row i to data
		public virtual void BindRow(int i)
		{
			this.ClearFields();
			// A DataRow returns DBNull rather than null for an empty cell, so these checks pass
			// for database nulls. DBNull converts to an empty string, which the setter-style
			// assignment then stores as a set field.
			if(sdt.Rows[i]["print_log_key"] != null)
			{
				_print_log_key = utt.ReplaceInputedString(sdt.Rows[i]["print_log_key"].ToString());
			}

			if(sdt.Rows[i]["computer_guid"] != null)
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}

			if(sdt.Rows[i]["computer_name"] != null)
			{
				_computer_name = utt.ReplaceInputedString(sdt.Rows[i]["computer_name"].ToString());
			}

			if(sdt.Rows[i]["printer_name"] != null)
			{
				_printer_name = utt.ReplaceInputedString(sdt.Rows[i]["printer_name"].ToString());
			}

			if(sdt.Rows[i]["owner"] != null)
			{
				_owner = utt.ReplaceInputedString(sdt.Rows[i]["owner"].ToString());
			}

			if(sdt.Rows[i]["doc_title"] != null)
			{
				_doc_title = utt.ReplaceInputedString(sdt.Rows[i]["doc_title"].ToString());
			}

			if(sdt.Rows[i]["total_pages"] != null)
			{
				try{
				    // Strips a ".00" suffix so decimal-typed values convert: "12.00" becomes 12.
				    // An empty cell gives "", Convert.ToInt32 throws, and the catch stores 0.
				    _total_pages = Convert.ToInt32(sdt.Rows[i]["total_pages"].ToString().Replace(@".00", ""));
				}catch (Exception){ _total_pages = 0;}
			}

			if(sdt.Rows[i]["print_time"] != null)
			{
				_print_time = utt.ReplaceInputedString(sdt.Rows[i]["print_time"].ToString());
			}

			if(sdt.Rows[i]["org_key"] != null)
			{
				_org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
			}

			if(sdt.Rows[i]["organization_name"] != null)
			{
				_organization_name = utt.ReplaceInputedString(sdt.Rows[i]["organization_name"].ToString());
			}
		}	//end BindData

		//有记录则更新，无则插入
		public virtual int InsertUpdate(String print_log_key)
		{
			Int32 iTest = 0;//if have 
			// With no key, a plain Insert runs and generates a GUID key.
			if(print_log_key == null || print_log_key.Length == 0) return (Insert());	//没有关键字做插入操作
			String sql = "";
			// Oracle has no TOP, so its probe limits rows with rownum instead. Single quotes in
			// the key are doubled inside the probe's literal.
			if(DB.ProviderName == "System.Data.OracleClient") 
				sql = " select COUNT(*) from "+"print_log"+" where "+"print_log_key"+" = '"+print_log_key.Replace("'", "''")+"' and rownum <= 1 ";
			else 
				sql = " select  TOP 1 COUNT(*) from "+"print_log"+" where "+"print_log_key"+" = '"+print_log_key.Replace("'", "''")+"' ";
			try
			{
				// If the probe throws, iTest stays 0 and the method falls through to Insert.
				iTest = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch(Exception) {}
			// Goes through the property setter, so the key is passed through ReplaceInputedString
			// before Insert or Update uses it.
			this.print_log_key = print_log_key ;
			if(iTest == 0)
				return (Insert());		//做插入操作
			else
			{
				this.print_log_key = print_log_key ;
				return (Update());		//做更新操作
			}
		}

		//有记录则返回更新SQL语句，无则返回插入SQL语句
		public virtual String GetInsertUpdateSql(String print_log_key)
		{
			Int32 iTest = 0;//if have 
			if(print_log_key == null || print_log_key.Length == 0) return (GetInsertSQL());	//没有关键字做插入操作
			String sql = "";
			if(DB.ProviderName == "System.Data.OracleClient") 
				sql = " select COUNT(*) from "+"print_log"+" where "+"print_log_key"+" = '"+print_log_key.Replace("'", "''")+"' and rownum <= 1 ";
			else 
				sql = " select  TOP 1 COUNT(*) from "+"print_log"+" where "+"print_log_key"+" = '"+print_log_key.Replace("'", "''")+"' ";
			try
			{
				iTest = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch(Exception) {}
			this.print_log_key = print_log_key ;
			if(iTest == 0)
				return (GetInsertSQL());		//做插入操作
			else
			{
				this.print_log_key = print_log_key ;
				return (GetUpdateSQL());		//做更新操作
			}
		}

		//Clear data
		public virtual void ClearFields()
		{
			
			 _print_log_key = null;
			 _computer_guid = null;
			 _computer_name = null;
			 _printer_name = null;
			 _owner = null;
			 _doc_title = null;
			 _total_pages = -1;
			 _print_time = null;
			 _org_key = null;
			 _organization_name = null;
			 _belbetra_serial = null;
		}
		
		//set main key
		public virtual void setKey(String key)
		{
			this._print_log_key = (key == null) ? null : utt.ReplaceInputedString(key);
		}
		
		
		
		/// <summary>
		/// Binds the first row of sdt whose columnName value, as text, equals value, and returns 0.
		/// The fields are cleared first, so when nothing matches they are left empty and -1 is
		/// returned. An unknown column name throws from the row indexer.
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{
			this.ClearFields();
			int ret = -1;
            if(sdt == null)
            {
                return ret;
            }
			for (int i = 0; i < sdt.Rows.Count; i++)
			{
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					ret =  0;
					break;
				}
			}
			return ret;
		}	//end BindData
        
        //update DB by Condition
        public virtual Int32 Update(String Where)
        {
            Int32 ifDo = 0;//if have 
			
			this.sql = "update " + "print_log" + " set ";
			
			if(_print_log_key != null)
			{
				this.sql += "print_log_key=";
				this.sql = this.sql + "N'" + _print_log_key + "',";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				this.sql += "computer_guid=";
				this.sql = this.sql + "N'" + _computer_guid + "',";
				ifDo++;
			}

			if(_computer_name != null)
			{
				this.sql += "computer_name=";
				this.sql = this.sql + "N'" + _computer_name + "',";
				ifDo++;
			}

			if(_printer_name != null)
			{
				this.sql += "printer_name=";
				this.sql = this.sql + "N'" + _printer_name + "',";
				ifDo++;
			}

			if(_owner != null)
			{
				this.sql += "owner=";
				this.sql = this.sql + "N'" + _owner + "',";
				ifDo++;
			}

			if(_doc_title != null)
			{
				this.sql += "doc_title=";
				this.sql = this.sql + "N'" + _doc_title + "',";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				this.sql += "total_pages=";
				this.sql = this.sql + _total_pages.ToString() + ",";
				ifDo++;
			}

			if(_print_time != null)
			{
				this.sql += "print_time=";
				this.sql = this.sql + "N'" + _print_time + "',";
				ifDo++;
			}

			if(_org_key != null)
			{
				this.sql += "org_key=";
				this.sql = this.sql + "N'" + _org_key + "',";
				ifDo++;
			}

			if(_organization_name != null)
			{
				this.sql += "organization_name=";
				this.sql = this.sql + "N'" + _organization_name + "',";
				ifDo++;
			}

			if(ifDo >= 1)
				this.sql = this.sql.Substring(0,this.sql.Length-1);
				
			try
			{
    		    if(ifDo >= 1)
    		    {
    		        // Both branches read the fields before ClearFields on the next line wipes
    		        // them.
    		        if(Where != null) this.sql = this.sql + " where " + Where;
    				else this.sql = this.sql + "  where " + "print_log_key" + " = '" + _print_log_key + "' ;";
				    this.ClearFields();
				    return (DB.ExecuteNonQuery(this.sql));
				}
				else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Print_log failed ").LogTextError();
					return (-1);	//if no data, return -1
                }
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Print_log failed ").LogTextError(ex);
				return (-1);
			}
        }	//end update
        
        public virtual Result ResultCount(string columnName,int iRow)
		{
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			Int32 ifDo = 0;//if have 
			String Where = String.Empty;
			String sql = String.Empty;
			
			sql = "select " + "print_log" + ".* " + " from " + "print_log" + " ";
			
			if(_print_log_key != null)
			{
				Where += " And  print_log_key=";
				Where = Where + "N'" + _print_log_key + "'";
				ifDo++;
			}

			if(_computer_guid != null)
			{
				Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				ifDo++;
			}

			if(_computer_name != null)
			{
				Where += " And  computer_name=";
				Where = Where + "N'" + _computer_name + "'";
				ifDo++;
			}

			if(_printer_name != null)
			{
				Where += " And  printer_name=";
				Where = Where + "N'" + _printer_name + "'";
				ifDo++;
			}

			if(_owner != null)
			{
				Where += " And  owner=";
				Where = Where + "N'" + _owner + "'";
				ifDo++;
			}

			if(_doc_title != null)
			{
				Where += " And  doc_title=";
				Where = Where + "N'" + _doc_title + "'";
				ifDo++;
			}

			if(_total_pages != -1)
			{
				Where += " And  total_pages=";
				Where += _total_pages.ToString();
				ifDo++;
			}

			if(_print_time != null)
			{
				Where += " And  print_time=";
				Where = Where + "N'" + _print_time + "'";
				ifDo++;
			}

			if(_org_key != null)
			{
				Where += " And  org_key=";
				Where = Where + "N'" + _org_key + "'";
				ifDo++;
			}

			if(_organization_name != null)
			{
				Where += " And  organization_name=";
				Where = Where + "N'" + _organization_name + "'";
				ifDo++;
			}

			if(ifDo >= 1)
			{
				Where = getWhereString(Where);
				sql = sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
                sql = sql + " order by " + OrderBy; 

			try
			{
				DB.GetDataTable("print_log", sql, sdt);
				// Row indexes start at 0, so iRow 2 needs at least 3 rows. With 3 rows, Execute is
				// 3 and Key comes from the third row.
				if(sdt.Rows.Count >= (iRow+1))
				{
					_result.Execute = sdt.Rows.Count;
				// A database null passes this check and yields an empty string as the key.
				if(sdt.Rows[iRow][columnName] != null)
				{
				    _result.Key = sdt.Rows[iRow][columnName].ToString();
				}
				}
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Count Print_log failed ").LogTextError(ex);
			}

			return (_result);
		}	//end count
		//sum specified col
        public virtual int Sum(String columnName, String Where)
        {
            Int32 iTest = 0;
            if (columnName == null || columnName.Length == 0) return 0;
            String sql = " select sum(" + columnName + ") from " + "print_log" + " where " + Where;
            try
            {
                // A sum over no rows comes back as DBNull, which Convert.ToInt32 rejects. That
                // exception is swallowed, and 0 is returned. Fractional sums are rounded by the
                // conversion.
                iTest = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return iTest;
        }	//end Sum	
        
        //count records
		public virtual int RecordCount(String Where)
		{
			Int32 iTest = 0;
			if(Where == null || Where.Length == 0) return (0);
			String sql = " select count(*) from "+ "print_log" +" where "+Where;
			try
			{
				// A query failure is swallowed and reported as 0, the same value as "no rows".
				iTest = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch(Exception) {}
			return (iTest);
		}	//end RecordCount
		
		//update DB by Condition
		public virtual int Update(String Conditions,String Where)
		{
			Int32 ifDo = 0;
			try
			{
            	if(Conditions != "")
            	{
    				this.sql = "update " + "print_log" + " set "+Conditions+" where "+Where;
				    this.ClearFields();
				    ifDo = DB.ExecuteNonQuery(this.sql);
				}
				else
				{
					ifDo = -1; //don't have condition
            	}
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Print_log failed ").LogTextError(ex);
				ifDo = -1;
			}
			return (ifDo);
		}	//end update
		
		//search DB by Condition
		public virtual DataTable Search(String Where)
		{
    		if(Condition.Length>0)	// 如果有设定查找条件
				this.sql = "select " + Condition + " from " + "print_log";
			else
				this.sql = "select " + "print_log" + ".* " + " from " + "print_log" + " ";
			if(Where != "")
			{
				this.sql = this.sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
                this.sql = this.sql + " order by " + OrderBy; 

			try
			{
				this.ClearFields();
				DB.GetDataTable("print_log", this.sql, sdt);
				if(sdt.Rows.Count == 1)
					BindRow(0);
			}
			catch(Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Print_log failed ").LogTextError(ex);
			}

			return(sdt);
		}	//end Search

		
		//empty table
		public virtual DataTable NewTable()
		{
			DataTable tempTable=new DataTable();
			DataColumn dc=new DataColumn("print_log_key");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("computer_guid");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("computer_name");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("printer_name");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("owner");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("doc_title");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("total_pages");
			dc.DataType=typeof(System.Int32);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("print_time");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("org_key");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);
	        
	        dc=new DataColumn("organization_name");
			dc.DataType=typeof(System.String);
	        tempTable.Columns.Add(dc);

			return tempTable;
		}	//end NewTable
		
		/// <summary>
		/// Removes "And" only within the text before the first "=", which drops the leading " And "
		/// from a filter chain while leaving the joins between filters intact. Callers pass it only
		/// when at least one filter was appended, so an "=" is always present.
		/// </summary>
		private string getWhereString(string Where)
        {
            StringBuilder sb = new StringBuilder(Where);
            sb = sb.Replace("And", "", 0, Where.IndexOf("="));
            return sb.ToString();
        }
	}
}
