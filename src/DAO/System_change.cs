/*
 * Holds one system_change record as a set of string fields and turns them into SQL for insert,
 * update, delete and lookup through a DBAdapter. A field left null means "not given": updates skip
 * it, deletes and searches do not filter on it, and inserts write it as an empty N'' literal.
 * Search and ResultCount fill the shared table sdt. When a search returns exactly one row, BindRow
 * copies it back into the fields so the same object can then be edited and saved. Most executing
 * methods reset every field with ClearFields after building their SQL, so values must be set again
 * before each call.
 */
namespace BelbeTra.BLL.DAO
{
	using System;
	using System.Data;
	using BelbeTraSystem.Data;
	using BelbeTraSystem.Enum;

	/// <summary>
	/// Data-access object for the system_change table; each instance keeps one set of field values,
	/// the last SQL text and the last fetched table, and every call overwrites them.
	/// </summary>
	public class System_change : IData
	{
		#region Private variables
		
		/// <summary>
		/// Adapter passed to the constructor; every query and command runs through it, and its
		/// DebugMode and SmartProductDBType decide whether failures get logged.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;

		/// <summary>
		/// Helper whose ReplaceInputedString is applied to every value arriving through a property
		/// setter or read from a fetched row in BindRow.
		/// </summary>
		private Utility utt = new Utility();

		public int Count = 13;

		/// <summary>
		/// Backing fields for the columns; null means not set, and the SQL builders use that to
		/// decide which columns to include.
		/// </summary>
		private string _system_change_key;

		private string _computer_guid;

		/// <summary>
		/// Insert writes belbetra_serial and Search filters on it, but Update, Delete, ResultCount
		/// and BindRow ignore it.
		/// </summary>
		private string _belbetra_serial;

		private string _userid;

		private string _computer_name;

		private string _loginid;

		private string _organization_name;

		private string _change_type;

        private string _old_resource;

		private string _new_resource;

		private string _audit_date;

		private string _audit_time;

		private string _is_sent;

		private string _org_key;

		/// <summary>
		/// Table shared by Search, ResultCount, BindRow, recordCount and data; it starts as the
		/// empty schema from NewTable.
		/// </summary>
		private DataTable sdt ;
		
		/// <summary>
		/// Outcome of the last Insert, GetInsertSQL or ResultCount: the key involved and the
		/// execute count, or -1 on failure.
		/// </summary>
		public Result _result;
						
		/// <summary>
		/// Last SQL text built by a builder method; it stays readable after the call returns.
		/// </summary>
		public	string sql = string.Empty;

		/// <summary>
		/// Optional ordering text, appended as given by both Search overloads and ResultCount; an
		/// empty value adds no ORDER BY.
		/// </summary>
		public	string OrderBy = string.Empty;

		/// <summary>
		/// When non-empty, replaces the column list in both Search overloads; for example
		/// "count(*)" gives SELECT count(*) FROM system_change.
		/// </summary>
		public string Condition = string.Empty;

		#endregion
		
		#region Constructors

		/// <summary>
		/// Builds the empty sdt schema here so recordCount and data can be used before any search.
		/// </summary>
		public System_change(BelbeTraSystem.Data.DBAdapter db)
		{
			DB = db;
		    sdt = NewTable();
		}	
		#endregion

		#region Public Properties
		/// <summary>
		/// The getter turns an unset (null) field into "", so the property cannot show unset apart
		/// from empty. The setter ignores null, so only ClearFields can return a field to unset.
		/// Assigning "" is not null, so it counts as a value: Update writes it and searches filter
		/// on N''.
		/// </summary>
		public virtual string system_change_key
		{
			get
			{
				if(_system_change_key != null)
					return _system_change_key;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_system_change_key = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string computer_guid
		{
			get
			{
				if(_computer_guid != null)
					return _computer_guid;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_computer_guid = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string belbetra_serial
		{
			get
			{
				if(_belbetra_serial != null)
					return _belbetra_serial;
					
				
				return String.Empty;
			}

			set
			{
				if(value != null)
				{
					_belbetra_serial = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string userid
		{
			get
			{
				if(_userid != null)
					return _userid;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_userid = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string computer_name
		{
			get
			{
				if(_computer_name != null)
					return _computer_name;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_computer_name = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string loginid
		{
			get
			{
				if(_loginid != null)
					return _loginid;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_loginid = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string organization_name
		{
			get
			{
				if(_organization_name != null)
					return _organization_name;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_organization_name = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string change_type
		{
			get
			{
				if(_change_type != null)
					return _change_type;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_change_type = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string old_resource
		{
			get
			{
				if(_old_resource != null)
					return _old_resource;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_old_resource = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string new_resource
		{
			get
			{
				if(_new_resource != null)
					return _new_resource;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_new_resource = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string audit_date
		{
			get
			{
				if(_audit_date != null)
					return _audit_date;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_audit_date = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string audit_time
		{
			get
			{
				if(_audit_time != null)
					return _audit_time;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_audit_time = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string is_sent
		{
			get
			{
				if(_is_sent != null)
					return _is_sent;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_is_sent = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string org_key
		{
			get
			{
				if(_org_key != null)
					return _org_key;
					
				
				return "";
			}

			set
			{
				if(value != null)
				{
					_org_key = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// Row count of the table filled by the last Search or ResultCount call.
		/// </summary>
		public virtual int recordCount
		{
			 get
			 {
				if (sdt != null)
				{
					return sdt.Rows.Count;	
				}
				else
				{
					return 0;	
				}
			 }
		}

		/// <summary>
		/// Returns the shared table itself, so rows the caller changes are what BindRow later
		/// reads; if sdt is null, a fresh empty schema table is returned but not stored.
		/// </summary>
		public virtual DataTable data
		{
			 get 
             {
				if (sdt != null)
				{
					return sdt;
				}
				else
				{
					return NewTable();	
				}
			}
		}

		/// <summary>
		/// Exposes the adapter given to the constructor.
		/// </summary>
		public virtual DBAdapter DBAdapter
		{
			 get 
					
			 { return DB;}
		}
		
		/// <summary>
		/// Read-only view of _result, which is also reachable as a public field.
		/// </summary>
		public virtual Result result
		{
			 get 
			 {
				return _result;
			 }
		}

			
		#endregion
		
		#region Public Methods

		/// <summary>
		/// Writes all fields as one INSERT and returns ExecuteNonQuery's affected-row count, or -1
		/// on any exception. A null or empty key is replaced by a new GUID first, and result.Key
		/// reports it, so the caller can still learn the generated key after the fields are
		/// cleared.
		/// </summary>
		public virtual int Insert()
		{
			// A key set through the property is used as given; setKey and InsertUpdate store the
			// key with its quotes doubled.
			if (_system_change_key == null || _system_change_key == "")
				_system_change_key = System.Guid.NewGuid().ToString();

			_result = new Result();
			_result.Key = _system_change_key;			

			// record insertion SQL code
			 sql  = "insert into system_change (system_change_key,computer_guid,userid,computer_name,loginid,organization_name,change_type,old_resource,new_resource,audit_date,audit_time,is_sent,org_key,belbetra_serial) values (N'"+ _system_change_key +"',N'"+ _computer_guid
 +"',N'"+ _userid +"',N'"+ _computer_name +"',N'"+ _loginid +"',N'"+ _organization_name +"',N'"+ _change_type +"',N'"+ _old_resource +"',N'"+ _new_resource +"',N'"+ _audit_date +"',N'"+ _audit_time +"',N'"+ _is_sent +"',N'"+ _org_key +"',N'"+ _belbetra_serial +"');";

			// perform execution
			try
			{
				// Clearing happens after sql already holds the values and before execution, so the
				// fields are reset whether or not the command succeeds.
				ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
			}
			catch( Exception ex)
			{	
				// Errors are logged only in debug mode and when the adapter's product type is not
				// SmartProduct; otherwise the failure shows up only as -1.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Insert System_change failed ").LogTextError( ex );
				}
				_result.Execute = -1;
                return _result.Execute;
			}
		}		
		
		/// <summary>
		/// Builds the same INSERT text as Insert, including the GUID default for the key and a new
		/// _result, but runs nothing and leaves the fields set for later calls.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if (_system_change_key == null || _system_change_key == "")
				_system_change_key = System.Guid.NewGuid().ToString();

			_result = new Result();
			_result.Key = _system_change_key;			

			// record insertion SQL code
			 sql  = "insert into system_change (system_change_key,computer_guid,userid,computer_name,loginid,organization_name,change_type,old_resource,new_resource,audit_date,audit_time,is_sent,org_key,belbetra_serial) values (N'"+ _system_change_key +"',N'"+ _computer_guid
 +"',N'"+ _userid +"',N'"+ _computer_name +"',N'"+ _loginid +"',N'"+ _organization_name +"',N'"+ _change_type +"',N'"+ _old_resource +"',N'"+ _new_resource +"',N'"+ _audit_date +"',N'"+ _audit_time +"',N'"+ _is_sent +"',N'"+ _org_key +"',N'"+ _belbetra_serial +"');";

			return sql;
		}		
		
		/// <summary>
		/// Builds an UPDATE whose SET list holds every non-null field, the key included, and
		/// filters on _system_change_key. Example: with key "k" and userid "u" set, the text
		/// becomes Update system_change set system_change_key=N'k',userid=N'u' where
		/// system_change_key = 'k' ;. Returns ExecuteNonQuery's count, or -1 when no field is set
		/// or execution throws.
		/// </summary>
		public virtual int Update()
		{
			int columnsUpdate = 0;
			
			// record updating SQL code
			sql = "Update system_change set ";
			
     		if (_system_change_key != null)
     		{	
     			sql = sql +"system_change_key=";
     			sql = sql +  "N'"+ _system_change_key +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_guid != null)
     		{	
     			sql = sql +"computer_guid=";
     			sql = sql +  "N'"+ _computer_guid +"',";
     			columnsUpdate ++;
     		}

     		if (_userid != null)
     		{	
     			sql = sql +"userid=";
     			sql = sql +  "N'"+ _userid +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_name != null)
     		{	
     			sql = sql +"computer_name=";
     			sql = sql +  "N'"+ _computer_name +"',";
     			columnsUpdate ++;
     		}

     		if (_loginid != null)
     		{	
     			sql = sql +"loginid=";
     			sql = sql +  "N'"+ _loginid +"',";
     			columnsUpdate ++;
     		}

     		if (_organization_name != null)
     		{	
     			sql = sql +"organization_name=";
     			sql = sql +  "N'"+ _organization_name +"',";
     			columnsUpdate ++;
     		}

     		if (_change_type != null)
     		{	
     			sql = sql +"change_type=";
     			sql = sql +  "N'"+ _change_type +"',";
     			columnsUpdate ++;
     		}

     		if (_old_resource != null)
     		{	
     			sql = sql +"old_resource=";
     			sql = sql +  "N'"+ _old_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_new_resource != null)
     		{	
     			sql = sql +"new_resource=";
     			sql = sql +  "N'"+ _new_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_date != null)
     		{	
     			sql = sql +"audit_date=";
     			sql = sql +  "N'"+ _audit_date +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_time != null)
     		{	
     			sql = sql +"audit_time=";
     			sql = sql +  "N'"+ _audit_time +"',";
     			columnsUpdate ++;
     		}

     		if (_is_sent != null)
     		{	
     			sql = sql +"is_sent=";
     			sql = sql +  "N'"+ _is_sent +"',";
     			columnsUpdate ++;
     		}

     		if (_org_key != null)
     		{	
     			sql = sql +"org_key=";
     			sql = sql +  "N'"+ _org_key +"',";
     			columnsUpdate ++;
     		}


			// Drops the trailing comma left by the last assignment appended.
			if (columnsUpdate >= 1)
				sql = sql.Substring(0, sql.Length - 1);

			// perform execution
			try
			{
				if (columnsUpdate >= 1)
				{
					// record updating SQL code
					sql = sql  + "  where system_change_key = '"+ _system_change_key +"' ;";

					// The key was already copied into the WHERE text, so clearing here does not
					// change the statement about to run.
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					// With no field set there is nothing to update; this is logged like a failure
					// in debug mode, and -1 is returned without touching the database.
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Update System_change failed ").LogTextError();
					}

					return -1;
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update System_change failed ").LogTextError( ex );
				}

				return -1;
			}
		}

		/// <summary>
		/// Produces the same SET and WHERE text as Update, returned without running it and without
		/// clearing the fields.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int columnsUpdate = 0;
			// record updating SQL code
			sql = "Update system_change set ";
			
     		if (_system_change_key != null)
     		{	
     			sql = sql +"system_change_key=";
     			sql = sql +  "N'"+ _system_change_key +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_guid != null)
     		{	
     			sql = sql +"computer_guid=";
     			sql = sql +  "N'"+ _computer_guid +"',";
     			columnsUpdate ++;
     		}

     		if (_userid != null)
     		{	
     			sql = sql +"userid=";
     			sql = sql +  "N'"+ _userid +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_name != null)
     		{	
     			sql = sql +"computer_name=";
     			sql = sql +  "N'"+ _computer_name +"',";
     			columnsUpdate ++;
     		}

     		if (_loginid != null)
     		{	
     			sql = sql +"loginid=";
     			sql = sql +  "N'"+ _loginid +"',";
     			columnsUpdate ++;
     		}

     		if (_organization_name != null)
     		{	
     			sql = sql +"organization_name=";
     			sql = sql +  "N'"+ _organization_name +"',";
     			columnsUpdate ++;
     		}

     		if (_change_type != null)
     		{	
     			sql = sql +"change_type=";
     			sql = sql +  "N'"+ _change_type +"',";
     			columnsUpdate ++;
     		}

     		if (_old_resource != null)
     		{	
     			sql = sql +"old_resource=";
     			sql = sql +  "N'"+ _old_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_new_resource != null)
     		{	
     			sql = sql +"new_resource=";
     			sql = sql +  "N'"+ _new_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_date != null)
     		{	
     			sql = sql +"audit_date=";
     			sql = sql +  "N'"+ _audit_date +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_time != null)
     		{	
     			sql = sql +"audit_time=";
     			sql = sql +  "N'"+ _audit_time +"',";
     			columnsUpdate ++;
     		}

     		if (_is_sent != null)
     		{	
     			sql = sql +"is_sent=";
     			sql = sql +  "N'"+ _is_sent +"',";
     			columnsUpdate ++;
     		}

     		if (_org_key != null)
     		{	
     			sql = sql +"org_key=";
     			sql = sql +  "N'"+ _org_key +"',";
     			columnsUpdate ++;
     		}


			if (columnsUpdate >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				// record updating SQL code
				sql = sql  + "  where system_change_key = '"+ _system_change_key +"'   ;";
			}

			return sql;
		}
		
		/// <summary>
		/// Deletes the rows that match every non-null field, joined with AND, so each extra field
		/// narrows the match. Each condition starts with " And  ", and getWhereString removes the
		/// first one. With no field set it returns -1 and runs nothing.
		/// </summary>
		public virtual int Delete()
		{
			int columnsUpdate = 0;
		
			string whereClause = string.Empty;

			// record deletion SQL code
			sql = "Delete From system_change ";

			if (_system_change_key != null)
			{
				whereClause +=" And  system_change_key=";
				whereClause +=  "N'"+ _system_change_key +"'";
				columnsUpdate ++;
			}

			if (_computer_guid != null)
			{
				whereClause +=" And  computer_guid=";
				whereClause +=  "N'"+ _computer_guid +"'";
				columnsUpdate ++;
			}

			if (_userid != null)
			{
				whereClause +=" And  userid=";
				whereClause +=  "N'"+ _userid +"'";
				columnsUpdate ++;
			}

			if (_computer_name != null)
			{
				whereClause +=" And  computer_name=";
				whereClause +=  "N'"+ _computer_name +"'";
				columnsUpdate ++;
			}

			if (_loginid != null)
			{
				whereClause +=" And  loginid=";
				whereClause +=  "N'"+ _loginid +"'";
				columnsUpdate ++;
			}

			if (_organization_name != null)
			{
				whereClause +=" And  organization_name=";
				whereClause +=  "N'"+ _organization_name +"'";
				columnsUpdate ++;
			}

			if (_change_type != null)
			{
				whereClause +=" And  change_type=";
				whereClause +=  "N'"+ _change_type +"'";
				columnsUpdate ++;
			}

			if (_old_resource != null)
			{
				whereClause +=" And  old_resource=";
				whereClause +=  "N'"+ _old_resource +"'";
				columnsUpdate ++;
			}

			if (_new_resource != null)
			{
				whereClause +=" And  new_resource=";
				whereClause +=  "N'"+ _new_resource +"'";
				columnsUpdate ++;
			}

			if (_audit_date != null)
			{
				whereClause +=" And  audit_date=";
				whereClause +=  "N'"+ _audit_date +"'";
				columnsUpdate ++;
			}

			if (_audit_time != null)
			{
				whereClause +=" And  audit_time=";
				whereClause +=  "N'"+ _audit_time +"'";
				columnsUpdate ++;
			}

			if (_is_sent != null)
			{
				whereClause +=" And  is_sent=";
				whereClause +=  "N'"+ _is_sent +"'";
				columnsUpdate ++;
			}

			if (_org_key != null)
			{
				whereClause +=" And  org_key=";
				whereClause +=  "N'"+ _org_key +"'";
				columnsUpdate ++;
			}


			try
			{
				// perform execution
				if (columnsUpdate >= 1)
				{
					// Example: " And  userid=N'u' And  loginid=N'l'" becomes "  userid=N'u' And
					// loginid=N'l'".
					whereClause = getWhereString(whereClause);

					sql = sql + " where " + whereClause + ";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Delete System_change failed ").LogTextError();
					}

					return -1;
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Delete System_change failed ").LogTextError( ex );
				}

				return -1;
			}
		}

		/// <summary>
		/// Builds the same WHERE text as Delete; when no field is set it returns an empty string
		/// instead of SQL, so a caller can test for empty before running the result.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int columnsUpdate = 0;
		
			string whereClause = string.Empty;

			// record deletion SQL code
			sql = "Delete From system_change ";

			if (_system_change_key != null)
			{
				whereClause +=" And  system_change_key=";
				whereClause +=  "N'"+ _system_change_key +"'";
				columnsUpdate ++;
			}

			if (_computer_guid != null)
			{
				whereClause +=" And  computer_guid=";
				whereClause +=  "N'"+ _computer_guid +"'";
				columnsUpdate ++;
			}

			if (_userid != null)
			{
				whereClause +=" And  userid=";
				whereClause +=  "N'"+ _userid +"'";
				columnsUpdate ++;
			}

			if (_computer_name != null)
			{
				whereClause +=" And  computer_name=";
				whereClause +=  "N'"+ _computer_name +"'";
				columnsUpdate ++;
			}

			if (_loginid != null)
			{
				whereClause +=" And  loginid=";
				whereClause +=  "N'"+ _loginid +"'";
				columnsUpdate ++;
			}

			if (_organization_name != null)
			{
				whereClause +=" And  organization_name=";
				whereClause +=  "N'"+ _organization_name +"'";
				columnsUpdate ++;
			}

			if (_change_type != null)
			{
				whereClause +=" And  change_type=";
				whereClause +=  "N'"+ _change_type +"'";
				columnsUpdate ++;
			}

			if (_old_resource != null)
			{
				whereClause +=" And  old_resource=";
				whereClause +=  "N'"+ _old_resource +"'";
				columnsUpdate ++;
			}

			if (_new_resource != null)
			{
				whereClause +=" And  new_resource=";
				whereClause +=  "N'"+ _new_resource +"'";
				columnsUpdate ++;
			}

			if (_audit_date != null)
			{
				whereClause +=" And  audit_date=";
				whereClause +=  "N'"+ _audit_date +"'";
				columnsUpdate ++;
			}

			if (_audit_time != null)
			{
				whereClause +=" And  audit_time=";
				whereClause +=  "N'"+ _audit_time +"'";
				columnsUpdate ++;
			}

			if (_is_sent != null)
			{
				whereClause +=" And  is_sent=";
				whereClause +=  "N'"+ _is_sent +"'";
				columnsUpdate ++;
			}

			if (_org_key != null)
			{
				whereClause +=" And  org_key=";
				whereClause +=  "N'"+ _org_key +"'";
				columnsUpdate ++;
			}


			if (columnsUpdate >= 1)
			{
				whereClause = getWhereString(whereClause);

				sql = sql + " where " + whereClause + ";";
			}
			else
				sql = string.Empty;

			return sql;
		}

		
		/// <summary>
		/// Builds and runs a SELECT filtered by every non-null field, belbetra_serial included, and
		/// returns the shared table. The column list comes from Condition when one is given.
		/// Otherwise a fixed list is used, and it also reads custodian, custodian_org, devicename
		/// and usbid, columns that have no fields in this class.
		/// </summary>
		public virtual DataTable Search()
		{
			int columnsUpdate = 0;
			System.Text.StringBuilder whereClause = new System.Text.StringBuilder();

			if (Condition.Length > 0)
			{
				sql = String.Format("SELECT {0} FROM system_change", Condition);
			}
			else if (SQL.getDAL().isMySQL)
			{
				// On MySQL the backslash pairs in the resource columns are collapsed. The C#
				// escapes produce the SQL literals '\\\\' and '\\', which MySQL's default string
				// escaping reads as two backslashes and one.
				sql = "\r\nSELECT system_change_key, computer_guid, userid, computer_name, loginid, organization_name, org_key, change_type, \r\n" +
				      "       replace(old_resource, '\\\\\\\\', '\\\\' ) as old_resource, replace(new_resource, '\\\\\\\\', '\\\\' ) as new_resource,\r\n" +
				      "       audit_date, audit_time, is_sent, custodian, custodian_org, devicename, usbid, belbetra_serial\r\n" +
				      "  FROM system_change ";
			}
			else
			{
            // Other databases return the resource columns unchanged.
            sql = "\r\nSELECT system_change_key, computer_guid, userid, computer_name, loginid, organization_name, org_key, change_type, \r\n" +
                  "       old_resource, new_resource, \r\n" +
                  "       audit_date, audit_time, is_sent, custodian, custodian_org, devicename, usbid, belbetra_serial\r\n" +
                  "  FROM system_change ";
			}

			if (_system_change_key != null)
			{
				whereClause.AppendFormat(" AND system_change_key= N'{0}'", _system_change_key);
				columnsUpdate ++;
			}

			if (_belbetra_serial != null)
			{
				whereClause.AppendFormat(" AND belbetra_serial=N'{0}'" , _belbetra_serial);
				columnsUpdate ++;
			}

			if (_computer_guid != null)
			{
				whereClause.AppendFormat(" AND computer_guid=N'{0}'", _computer_guid);
				columnsUpdate ++;
			}

			if (_userid != null)
			{
				whereClause.AppendFormat(" AND userid=N'{0}'", _userid);
				columnsUpdate ++;
			}

			if (_computer_name != null)
			{
				whereClause.AppendFormat(" AND computer_name=N'{0}'", _computer_name);
				columnsUpdate ++;
			}

			if (_loginid != null)
			{
				whereClause.AppendFormat(" AND loginid=N'{0}'", _loginid);
				columnsUpdate ++;
			}

			if (_organization_name != null)
			{
				whereClause.AppendFormat(" AND organization_name=N'{0}'", _organization_name);
				columnsUpdate ++;
			}

			if (_change_type != null)
			{
				whereClause.AppendFormat(" AND change_type=N'{0}'", _change_type);
				columnsUpdate ++;
			}

			if (_old_resource != null)
			{
				whereClause.AppendFormat(" AND old_resource=N'{0}'", _old_resource);
				columnsUpdate ++;
			}

			if (_new_resource != null)
			{
				whereClause.AppendFormat(" AND new_resource=N'{0}'", _new_resource);
				columnsUpdate ++;
			}

			if (_audit_date != null)
			{
				whereClause.AppendFormat(" AND audit_date=N'{0}'", _audit_date);
				columnsUpdate ++;
			}

			if (_audit_time != null)
			{
				whereClause.AppendFormat(" AND audit_time=N'{0}'", _audit_time);
				columnsUpdate ++;
			}

			if (_is_sent != null)
			{
				whereClause.AppendFormat(" AND is_sent=N'{0}'", _is_sent);
				columnsUpdate ++;
			}

			if (_org_key != null)
			{
				whereClause.AppendFormat(" AND org_key=N'{0}'", _org_key);
				columnsUpdate ++;
			}

			// The WHERE clause, and with it the exclusion of the 'Memory Free' and 'HDD Free'
			// change types, is added only when some filter field is set; a search with no field
			// set returns every row. The filter text keeps its leading uppercase AND, because
			// getWhereString strips only the mixed-case "And", and that AND joins the first filter
			// to (1=1).
			if (columnsUpdate >= 1)
			{
				sql = sql + " WHERE change_type <> 'Memory Free' AND change_type <> 'HDD Free' AND (1=1) " + getWhereString(whereClause.ToString()) + " ";
			}

			if (OrderBy.Length > 0)
			{
				sql = sql + " ORDER BY " + OrderBy;
			}
			
			try
			{
				// Perform execution
				ClearFields();
				
				// ClearFields runs just before the query. Since sql is already built, the fields
				// serve only as filters and stay cleared unless a single row is bound below.
				DB.GetDataTable("System_change", sql, sdt);
				

				// Exactly one result row is copied into the fields, so a lookup by key can be
				// followed directly by edits and Update; zero or several rows leave every field
				// null.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch( Exception ex)
			{	
				// Failures are swallowed after optional logging, and the caller gets sdt in
				// whatever state the failed call left it.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search System_change failed ").LogTextError( ex );
				}
			}
			
			return sdt;
		}

		/// <summary>
		/// Copies row i of sdt into the fields after clearing them. A database NULL arrives as
		/// DBNull.Value, which is not null and whose ToString() is "", so such columns become empty
		/// strings rather than unset. belbetra_serial is not read and stays null. An index beyond
		/// the row count or a column missing from sdt throws.
		/// </summary>
		public virtual void BindRow(int i)
		{
			ClearFields();
			
			if (sdt.Rows[i]["system_change_key"] != null)
			{
				 _system_change_key	= utt.ReplaceInputedString(sdt.Rows[i]["system_change_key"].ToString());
			}				

			if (sdt.Rows[i]["computer_guid"] != null)
			{
				 _computer_guid	= utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}				

			if (sdt.Rows[i]["userid"] != null)
			{
				 _userid	= utt.ReplaceInputedString(sdt.Rows[i]["userid"].ToString());
			}				

			if (sdt.Rows[i]["computer_name"] != null)
			{
				 _computer_name	= utt.ReplaceInputedString(sdt.Rows[i]["computer_name"].ToString());
			}				

			if (sdt.Rows[i]["loginid"] != null)
			{
				 _loginid	= utt.ReplaceInputedString(sdt.Rows[i]["loginid"].ToString());
			}				

			if (sdt.Rows[i]["organization_name"] != null)
			{
				 _organization_name	= utt.ReplaceInputedString(sdt.Rows[i]["organization_name"].ToString());
			}				

			if (sdt.Rows[i]["change_type"] != null)
			{
				 _change_type	= utt.ReplaceInputedString(sdt.Rows[i]["change_type"].ToString());
			}				

			if (sdt.Rows[i]["old_resource"] != null)
			{
				 _old_resource	= utt.ReplaceInputedString(sdt.Rows[i]["old_resource"].ToString());
			}				

			if (sdt.Rows[i]["new_resource"] != null)
			{
				 _new_resource	= utt.ReplaceInputedString(sdt.Rows[i]["new_resource"].ToString());
			}				

			if (sdt.Rows[i]["audit_date"] != null)
			{
				 _audit_date	= utt.ReplaceInputedString(sdt.Rows[i]["audit_date"].ToString());
			}				

			if (sdt.Rows[i]["audit_time"] != null)
			{
				 _audit_time	= utt.ReplaceInputedString(sdt.Rows[i]["audit_time"].ToString());
			}				

			if (sdt.Rows[i]["is_sent"] != null)
			{
				 _is_sent	= utt.ReplaceInputedString(sdt.Rows[i]["is_sent"].ToString());
			}				

			if (sdt.Rows[i]["org_key"] != null)
			{
				 _org_key	= utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
			}				

		}

		/// <summary>
		/// Chooses between Insert and Update by checking whether a row with the given key already
		/// exists. A null or empty key goes straight to Insert, which then generates a GUID. The
		/// other field values must already be set on the object before the call.
		/// </summary>
		public virtual int InsertUpdate(string system_change_key)
		{
			int count = 0;

			if (system_change_key == null || system_change_key.Length == 0)
			{
				return Insert();
			}
			else
			{
				string strSql = "";
				// Quotes are doubled for the SQL literal; for example a'b becomes a''b, which the
				// database reads back as a'b.
				string safeKey = system_change_key.Replace("'", "''");

				// Oracle's client has no TOP, so the row limit uses rownum there; every other
				// provider gets TOP 1.
				if (DB.ProviderName == "System.Data.OracleClient")
				{
					strSql = " select COUNT(*) from system_change where system_change_key = '" + safeKey + "' and rownum <= 1 ";
				}
				else
				{
					strSql = " select  TOP 1 COUNT(*) from system_change where system_change_key = '" + safeKey + "' ";
				}

				// If the existence query throws, count stays 0 and the record is inserted.
				try
				{
					count =  Convert.ToInt32(DB.ExecuteScalar(strSql));
				}
				catch (Exception)
				{
				}

				// The escaped key replaces any key set earlier and is what Insert or Update
				// embeds, so the parameter decides which row is written.
				_system_change_key = safeKey;
				if (count == 0)
				{
					return Insert();
				}
				else
				{
					// set the key value
					
					return Update();
				}
			}
		}

		/// <summary>
		/// Does the same existence check and branching as InsertUpdate but returns the chosen
		/// INSERT or UPDATE text instead of running it; the check itself still queries the
		/// database.
		/// </summary>
		public virtual string GetInsertUpdateSql(string system_change_key)
		{
			int count = 0;

			if (system_change_key == null || system_change_key.Length == 0)
			{
				return GetInsertSQL();
			}
			else
			{
				string strSql = "";
				string safeKey = system_change_key.Replace("'", "''");

				if (DB.ProviderName == "System.Data.OracleClient")
				{
					strSql = " select COUNT(*) from system_change where system_change_key = '" + safeKey + "' and rownum <= 1 ";
				}
				else
				{
					strSql = " select  TOP 1 COUNT(*) from system_change where system_change_key = '" + safeKey + "' ";
				}

				try
				{
					count =  Convert.ToInt32(DB.ExecuteScalar(strSql));
				}
				catch (Exception)
				{
				}

				_system_change_key = safeKey;
				if (count == 0)
				{
					return GetInsertSQL();
				}
				else
				{
					// set the key value
					
					return GetUpdateSQL();
				}
			}
		}

		/// <summary>
		/// Returns every field to null, the "not set" state that each SQL builder tests for.
		/// </summary>
		public virtual void ClearFields()
		{
			_system_change_key = null;
			_computer_guid = null;
			_belbetra_serial = null;
			_userid = null;
			_computer_name = null;
			_loginid = null;
			_organization_name = null;
			_change_type = null;
			_old_resource = null;
			_new_resource = null;
			_audit_date = null;
			_audit_time = null;
			_is_sent = null;
			_org_key = null;
			
		}

		/// <summary>
		/// Stores the key with its quotes doubled, as InsertUpdate does; passing a key that already
		/// has doubled quotes doubles them again.
		/// </summary>
		public virtual void setKey(string key)
		{
			this._system_change_key = (key == null) ? null : key.Replace("'", "''");
		}

		/// <summary>
		/// Finds the first row of sdt whose column text equals value exactly, using an ordinal,
		/// case-sensitive comparison. It binds that row and returns 0, or returns -1 when nothing
		/// matches. The fields are cleared first, so they are all null whenever no row matches.
		/// Database NULLs compare as "", and a column missing from sdt throws.
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{
			ClearFields();

			int ret = -1;

			int i = 0;

			if (sdt == null)
				return ret;

			for (i=0;i<sdt.Rows.Count;i++)
			{
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					ret = 0;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Works like Update but takes a filter from the caller. A non-null Where is appended after
		/// " where " as given, with no semicolon, and may match many rows; null falls back to the
		/// key filter. Returns -1 when no field is set or execution fails.
		/// </summary>
		public virtual int Update(string Where)
		{
			int columnsUpdate = 0;

			// record updating SQL code
			sql = "update system_change set ";
			
     		if (_system_change_key != null)
     		{	
     			sql = sql +"system_change_key=";
     			sql = sql +  "N'"+ _system_change_key +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_guid != null)
     		{	
     			sql = sql +"computer_guid=";
     			sql = sql +  "N'"+ _computer_guid +"',";
     			columnsUpdate ++;
     		}

     		if (_userid != null)
     		{	
     			sql = sql +"userid=";
     			sql = sql +  "N'"+ _userid +"',";
     			columnsUpdate ++;
     		}

     		if (_computer_name != null)
     		{	
     			sql = sql +"computer_name=";
     			sql = sql +  "N'"+ _computer_name +"',";
     			columnsUpdate ++;
     		}

     		if (_loginid != null)
     		{	
     			sql = sql +"loginid=";
     			sql = sql +  "N'"+ _loginid +"',";
     			columnsUpdate ++;
     		}

     		if (_organization_name != null)
     		{	
     			sql = sql +"organization_name=";
     			sql = sql +  "N'"+ _organization_name +"',";
     			columnsUpdate ++;
     		}

     		if (_change_type != null)
     		{	
     			sql = sql +"change_type=";
     			sql = sql +  "N'"+ _change_type +"',";
     			columnsUpdate ++;
     		}

     		if (_old_resource != null)
     		{	
     			sql = sql +"old_resource=";
     			sql = sql +  "N'"+ _old_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_new_resource != null)
     		{	
     			sql = sql +"new_resource=";
     			sql = sql +  "N'"+ _new_resource +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_date != null)
     		{	
     			sql = sql +"audit_date=";
     			sql = sql +  "N'"+ _audit_date +"',";
     			columnsUpdate ++;
     		}

     		if (_audit_time != null)
     		{	
     			sql = sql +"audit_time=";
     			sql = sql +  "N'"+ _audit_time +"',";
     			columnsUpdate ++;
     		}

     		if (_is_sent != null)
     		{	
     			sql = sql +"is_sent=";
     			sql = sql +  "N'"+ _is_sent +"',";
     			columnsUpdate ++;
     		}

     		if (_org_key != null)
     		{	
     			sql = sql +"org_key=";
     			sql = sql +  "N'"+ _org_key +"',";
     			columnsUpdate ++;
     		}


			// Strips the trailing comma, as in the parameterless Update.
			if (columnsUpdate >= 1)
				sql = sql.Substring(0, sql.Length - 1);

			// perform execution
			try
			{
				if (columnsUpdate >= 1)
				{
					// record updating SQL code
					if (Where != null)
					{
						sql = sql  + " where " +Where;
					}
					else
					{
						sql = sql  + "  where system_change_key = '"+ _system_change_key +"' ;";
					}

					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
					{
						new BelbeTraSystem.ExecuteSQLCommandException(" Update System_change failed ").LogTextError();
					}

					return -1;
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update System_change failed ").LogTextError( ex );
				}

				return -1;
			}
		}


		/// <summary>
		/// Runs a select of all columns, filtered like Delete, and reports the outcome through
		/// _result. When the table has more than iRow rows, Execute becomes the fetched row count
		/// and Key becomes the text of columnName in row iRow; otherwise Execute stays 0 and Key
		/// stays null. Example: iRow 2 with 2 rows gives Execute 0, since 2 &gt;= 3 fails. Unlike
		/// Search, this does not clear the fields, so the filter stays set for later calls.
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;

			int columnsUpdate = 0;
			string whereClause = string.Empty;
			string strSql = string.Empty;

			// record updating SQL code
			strSql = "select system_change.*";
			strSql += "  from system_change ";

			if (_system_change_key != null)
			{
				whereClause +=" And  system_change_key=";
				whereClause +=  "N'"+ _system_change_key +"'";
				columnsUpdate ++;
			}

			if (_computer_guid != null)
			{
				whereClause +=" And  computer_guid=";
				whereClause +=  "N'"+ _computer_guid +"'";
				columnsUpdate ++;
			}

			if (_userid != null)
			{
				whereClause +=" And  userid=";
				whereClause +=  "N'"+ _userid +"'";
				columnsUpdate ++;
			}

			if (_computer_name != null)
			{
				whereClause +=" And  computer_name=";
				whereClause +=  "N'"+ _computer_name +"'";
				columnsUpdate ++;
			}

			if (_loginid != null)
			{
				whereClause +=" And  loginid=";
				whereClause +=  "N'"+ _loginid +"'";
				columnsUpdate ++;
			}

			if (_organization_name != null)
			{
				whereClause +=" And  organization_name=";
				whereClause +=  "N'"+ _organization_name +"'";
				columnsUpdate ++;
			}

			if (_change_type != null)
			{
				whereClause +=" And  change_type=";
				whereClause +=  "N'"+ _change_type +"'";
				columnsUpdate ++;
			}

			if (_old_resource != null)
			{
				whereClause +=" And  old_resource=";
				whereClause +=  "N'"+ _old_resource +"'";
				columnsUpdate ++;
			}

			if (_new_resource != null)
			{
				whereClause +=" And  new_resource=";
				whereClause +=  "N'"+ _new_resource +"'";
				columnsUpdate ++;
			}

			if (_audit_date != null)
			{
				whereClause +=" And  audit_date=";
				whereClause +=  "N'"+ _audit_date +"'";
				columnsUpdate ++;
			}

			if (_audit_time != null)
			{
				whereClause +=" And  audit_time=";
				whereClause +=  "N'"+ _audit_time +"'";
				columnsUpdate ++;
			}

			if (_is_sent != null)
			{
				whereClause +=" And  is_sent=";
				whereClause +=  "N'"+ _is_sent +"'";
				columnsUpdate ++;
			}

			if (_org_key != null)
			{
				whereClause +=" And  org_key=";
				whereClause +=  "N'"+ _org_key +"'";
				columnsUpdate ++;
			}


			if (columnsUpdate >= 1)
			{
				whereClause = getWhereString(whereClause);

				strSql = strSql + " where " + whereClause + " ";
			}

			if (OrderBy.Length > 0)
			{
				strSql = strSql + " order by " + OrderBy;
			}

			try
			{
				// Perform execution
				
				DB.GetDataTable("system_change",strSql,sdt);
				
				if (sdt.Rows.Count >= (iRow+1))
				{
					_result.Execute = sdt.Rows.Count;
					
					// A database NULL comes back as DBNull.Value, so Key receives "" rather than
					// null.
					if (sdt.Rows[iRow][columnName] != null)
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}	
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Count System_change failed ").LogTextError( ex );
				}
			}

			return _result;

		}

		/// <summary>
		/// Get the sum value from a appointed string
		/// </summary>
		public virtual int Sum(string columnName, string Where)
		{
			// Returns the column sum as an int, or 0 when columnName is empty or the query throws.
			// Convert.ToInt32 rounds a fractional sum to the nearest even integer on ties, so 2.5
			// gives 2. An all-NULL sum arrives as DBNull, which Convert.ToInt32 rejects, so that
			// case also yields 0.
			int count = 0;
			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}

			string strSql = " select sum(" + columnName + ") from system_change where " + Where;

			try
			{
				count =  Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch (Exception)
			{
			}

			return count;
		}
		
		/// <summary>
		/// Get the whole record count
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			// An empty Where returns 0 without querying, so counting the whole table needs a
			// condition such as 1=1; a failed query also gives 0.
			int count = 0;
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}

			string strSql = " select count(*) from system_change where " + Where;
				
			try
			{
				count =  Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch (Exception)
			{
			}

			return count;
		}

		/// <summary>
		/// Runs update system_change set Conditions where Where with both texts used as given; an
		/// empty Conditions returns -1 without running anything. The fields are cleared even though
		/// they take no part in the statement.
		/// </summary>
		public virtual int Update(string Conditions, string Where)
		{
			int ret = 0;

			try
			{
				if (Conditions != "")
				{
					// record updating SQL code
					sql = "update system_change set " + Conditions + " where " + Where;
					
					ClearFields();
					
					ret = DB.ExecuteNonQuery(sql);
				}
				else
				{
					ret = -1;
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Update System_change failed ").LogTextError( ex );
				}

				ret = -1;
			}
			return ret;
		}

		/// <summary>
		/// Variant of Search that takes the whole filter as text. Where is appended as given, an
		/// empty Where selects all rows, and no change types are excluded. All columns are selected
		/// unless Condition overrides them, and a single result row is bound into the fields, as in
		/// Search.
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			if (Condition.Length > 0)
			{
				sql = "select " + Condition + " from system_change";
			}
			else
			{
				sql = "select system_change.*  from system_change ";
			}

			if (Where != "")
			{
				sql = sql + " where " + Where + " ";
			}

			if (OrderBy.Length > 0)
			{
				sql = sql + " order by " + OrderBy;
			}

			try
			{
				// Perform execution
				ClearFields();
				
				DB.GetDataTable("system_change", sql, sdt);
				

				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch( Exception ex)
			{	
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartProduct)
				{
					new BelbeTraSystem.ExecuteSQLCommandException(" Search System_change failed ").LogTextError( ex );
				}
			}
			
			return sdt;
		}


		/// <summary>
		/// Builds the 13-column, all-string schema that sdt starts with; it has no belbetra_serial
		/// column. audit_date's Unique is set to false, which is also the DataColumn default.
		/// </summary>
		public virtual DataTable NewTable()
		{
           
	        DataTable		dt = new DataTable();

			DataColumn	dc;

			dc = new DataColumn("system_change_key", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("computer_guid", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("userid", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("computer_name", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("loginid", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("organization_name", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("change_type", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("old_resource", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("new_resource", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("audit_date", typeof(string));
			dc.Unique = false;
			dt.Columns.Add(dc);

			dc = new DataColumn("audit_time", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("is_sent", typeof(string));
			dt.Columns.Add(dc);

			dc = new DataColumn("org_key", typeof(string));
			dt.Columns.Add(dc);

            return dt;
        }

		/// <summary>
		/// Removes "And" only in the text before the first "=", which strips the leading connector
		/// of a clause built as " And  col=...". The match is case-sensitive, so an uppercase AND
		/// is left in place. The text needs at least one "=": otherwise IndexOf returns -1 and
		/// Replace throws ArgumentOutOfRangeException. Every caller reaches this only after
		/// appending at least one condition, and each condition contains "=".
		/// </summary>
		private string getWhereString(string Where)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
			return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}

		#endregion
	}
}
