/*
 * Maps rows of the patch_log table onto one object with a field per column, and builds and runs
 * insert, update, delete, search, count and sum SQL through the DBAdapter given to the
 * constructor. Callers set properties to supply either values to write or equality filters. A
 * string field left null or an int field left at -1 counts as unset and is skipped in SET lists
 * and WHERE clauses. Insert, Update, Delete and Search call ClearFields just before running their
 * SQL, so the fields must be set again before the next call. Search results land in the shared
 * table sdt, which the BindRow overloads copy back into the fields.
 */
using System;
using System.Data;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Security;

namespace BelbeTra.BLL.DAO
{
	///<summary>
	///Domain Class Patch_log.
	///</summary>
	public class Patch_log : IData
	{
		/// <summary>
		/// Adapter that every statement in this class goes through; also exposed read-only through
		/// the DBAdapter property.
		/// </summary>
		private DBAdapter DB;
		public int Count;
		/// <summary>
		/// Holds the text of the last statement built by Insert, the Update overloads, Delete,
		/// Search(string) or the Get…SQL methods, so callers can read it after a call.
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// Shared result table: filled by the Search overloads and ResultCount, and read by
		/// BindRow, recordCount and data.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Set by Insert, GetInsertSQL and ResultCount to carry a key and an execution count back
		/// to the caller.
		/// </summary>
		public Result _result;
		/// <summary>
		/// Null in any of these string fields means "not set", and the SQL builders leave that
		/// column out.
		/// </summary>
		private string _patch_log_key;
		private string _computer_guid;
		private string _belbetra_serial;
		private string _organization;
		private string _user_name;
		private string _audit_date;
		private string _audit_time;
		private string _org_key;
		private string _computername;
		private Utility utt=new Utility();
		/// <summary>
		/// Appended verbatim after "order by" in both Search overloads and ResultCount; an empty
		/// string means no ordering.
		/// </summary>
		public string OrderBy=string.Empty;
		/// <summary>
		/// Used as the select list, not as a filter: the query becomes "Select &lt;Condition&gt;
		/// From patch_log", and an empty value selects every column.
		/// </summary>
		public string Condition=string.Empty;
		/// <summary>
		/// For the two int fields, -1 means "not set", so a real value of -1 can't be stored;
		/// assigning -1 through the setter marks the field unset.
		/// </summary>
		private int _os_type=-1;
		private int _unpatch_qty=-1;
		///<summary>
		///Patch_log constructor.
		///</summary>
		public Patch_log(DBAdapter db)
		{
			Count=10;
			DB=db;
			// Starting with an empty table of the right schema keeps recordCount at 0 and data
			// non-null before any search runs.
			sdt=this.NewTable();
		}

		/// <summary>
		/// The getter maps unset to "", and the setter ignores null, so assigning null can't unset
		/// the key; use setKey(null) or ClearFields for that.
		/// </summary>
		public virtual string patch_log_key
		{
			get
			{
				if(_patch_log_key!=null)
					return _patch_log_key;
				return "";
			}
			set
			{if(value!=null)
					_patch_log_key=utt.ReplaceInputedString(value);
			}
		}

		public virtual string computer_guid
		{
			get
			{
				if(_computer_guid!=null)
					return _computer_guid;
				return "";
			}
			set
			{if(value!=null)
					_computer_guid=utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Returns 0 when unset, so a 0 from the getter can't tell an unset field apart from a
		/// stored 0.
		/// </summary>
		public virtual int os_type
		{
			get
			{
				if(_os_type!=-1)
					return _os_type;
				return 0;
			}
			set
			{
				_os_type=value;
			}
		}

		public virtual string organization
		{
			get
			{
				if(_organization!=null)
					return _organization;
				return "";
			}
			set
			{if(value!=null)
					_organization=utt.ReplaceInputedString(value);
			}
		}

		public virtual string user_name
		{
			get
			{
				if(_user_name!=null)
					return _user_name;
				return "";
			}
			set
			{if(value!=null)
					_user_name=utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Same sentinel rule as os_type: -1 is unset, and the getter reports it as 0.
		/// </summary>
		public virtual int unpatch_qty
		{
			get
			{
				if(_unpatch_qty!=-1)
					return _unpatch_qty;
				return 0;
			}
			set
			{
				_unpatch_qty=value;
			}
		}

		public virtual string audit_date
		{
			get
			{
				if(_audit_date!=null)
					return _audit_date;
				return "";
			}
			set
			{if(value!=null)
					_audit_date=utt.ReplaceInputedString(value);
			}
		}

		public virtual string audit_time
		{
			get
			{
				if(_audit_time!=null)
					return _audit_time;
				return "";
			}
			set
			{if(value!=null)
					_audit_time=utt.ReplaceInputedString(value);
			}
		}

		public virtual string org_key
		{
			get
			{
				if(_org_key!=null)
					return _org_key;
				return "";
			}
			set
			{if(value!=null)
					_org_key=utt.ReplaceInputedString(value);
			}
		}

		public virtual string computername
		{
			get
			{
				if(_computername!=null)
					return _computername;
				return "";
			}
			set
			{if(value!=null)
					_computername=utt.ReplaceInputedString(value);
			}
		}

		/// <summary>
		/// Among the SQL builders, only Insert and GetInsertSQL write this column; ClearFields
		/// resets it with the others.
		/// </summary>
		public virtual string belbetra_serial
		{
			get
			{
				if(_belbetra_serial!=null)
					return _belbetra_serial;
				return "";
			}
			set
			{if(value!=null)
					_belbetra_serial=utt.ReplaceInputedString(value);
			}
		}

		///<summary>
		///Row count in DataSet.
		///</summary>
		public virtual int recordCount
		{
			// Counts the rows left in sdt by the last Search or ResultCount.
			get
			{
				if(sdt!=null)
					return sdt.Rows.Count;
				return 0;
			}
		}

		///<summary>
		///DataSet read from database.
		///</summary>
		public virtual System.Data.DataTable data
		{
			// Falls back to a fresh empty table with the patch_log schema if sdt is null.
			get
			{
				if(sdt!=null)
				return sdt;
				return this.NewTable();
			}
		}

		///<summary>
		///DBAdapter for executing sql.
		///</summary>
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

		///<summary>
		///Insert() will return an Effect Row Number.
		///</summary>
		public virtual int Insert()
		{
			// A missing or empty key gets a new GUID in its hyphenated text form, so every
			// inserted row has a key.
			if(_patch_log_key==null||_patch_log_key=="")
				_patch_log_key=System.Guid.NewGuid().ToString();
			_result=new Result();
			// The key is stored in _result before ClearFields runs, so the caller can still read a
			// generated key after the insert.
			_result.Key=_patch_log_key;

			// Unset string fields are null and concatenate as empty text, giving N''; unset int
			// fields are written as -1. String values go in as N'...' Unicode literals.
			sql="insert into patch_log (patch_log_key,computer_guid,os_type,organization,user_name,unpatch_qty,audit_date,audit_time,org_key,computername,belbetra_serial) values (N'"+_patch_log_key+"',N'"+_computer_guid+"',"+_os_type.ToString()+",N'"+_organization+"',N'"+_user_name+"',"+_unpatch_qty.ToString()+",N'"+_audit_date+"',N'"+_audit_time+"',N'"+_org_key+"',N'"+_computername+"',N'"+_belbetra_serial+"');";
			try
			{
				// Clearing before execution means the fields are reset whether the statement
				// succeeds or throws.
				this.ClearFields();
				_result.Execute=DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(Exception re)
			{
				// Errors are logged only in debug mode and never for the Demo database type;
				// otherwise they are just reported as -1.
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Insert Patch_log failed ").LogTextError(re);
				// -1 signals failure; on success the value is the affected-row count from
				// ExecuteNonQuery.
				_result.Execute=-1;
				return _result.Execute;
			}
		}

		/// <summary>
		/// Builds the same statement as Insert, including GUID generation and _result.Key, but
		/// neither clears the fields nor runs anything.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if(_patch_log_key==null||_patch_log_key=="")
				_patch_log_key=System.Guid.NewGuid().ToString();
			_result=new Result();
			_result.Key=_patch_log_key;

			sql="insert into patch_log (patch_log_key,computer_guid,os_type,organization,user_name,unpatch_qty,audit_date,audit_time,org_key,computername,belbetra_serial) values (N'"+_patch_log_key+"',N'"+_computer_guid+"',"+_os_type.ToString()+",N'"+_organization+"',N'"+_user_name+"',"+_unpatch_qty.ToString()+",N'"+_audit_date+"',N'"+_audit_time+"',N'"+_org_key+"',N'"+_computername+"',N'"+_belbetra_serial+"');";
			return sql;
		}

		///<summary>
		///Update() will return an Effect Row Number.
		///</summary>
		public virtual int Update()
		{
			// Each set field adds "column=value," to the SET list, and intFieldCount records
			// whether any were added.
			int intFieldCount=0;
			sql="Update patch_log set ";
			if(_patch_log_key!=null)
			{
				sql+="patch_log_key=";
				sql=sql+"N'"+_patch_log_key+"',";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql=sql+"N'"+_computer_guid+"',";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				sql+="os_type=";
				sql=sql+_os_type.ToString()+",";
				intFieldCount++;
			}
			if(_organization!=null)
			{
				sql+="organization=";
				sql=sql+"N'"+_organization+"',";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				sql+="user_name=";
				sql=sql+"N'"+_user_name+"',";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				sql+="unpatch_qty=";
				sql=sql+_unpatch_qty.ToString()+",";
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				sql+="audit_date=";
				sql=sql+"N'"+_audit_date+"',";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				sql+="audit_time=";
				sql=sql+"N'"+_audit_time+"',";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				sql+="org_key=";
				sql=sql+"N'"+_org_key+"',";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				sql+="computername=";
				sql=sql+"N'"+_computername+"',";
				intFieldCount++;
			}
			if(intFieldCount>=1)
			sql=sql.Substring(0,sql.Length-1);
			try
			{
				if(intFieldCount>=1)
				{
					// The row is found by _patch_log_key, which also appears in the SET list; if
					// the key is unset, the clause compares against an empty string.
					sql=sql+"  where patch_log_key = '"+_patch_log_key+"' ;";
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				// With no fields set, nothing runs; the attempt is logged in debug mode and -1 is
				// returned.
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Update Patch_log failed ").LogTextError();
				return -1;
			}
			catch(Exception ue)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Update Patch_log failed ").LogTextError(ue);
				return -1;
			}
		}

		/// <summary>
		/// Returns the same text Update would run, but keeps the fields; with nothing set it
		/// returns only "Update patch_log set " with no where clause.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int intFieldCount=0;
			sql="Update patch_log set ";
			if(_patch_log_key!=null)
			{
				sql+="patch_log_key=";
				sql=sql+"N'"+_patch_log_key+"',";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql=sql+"N'"+_computer_guid+"',";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				sql+="os_type=";
				sql=sql+_os_type.ToString()+",";
				intFieldCount++;
			}
			if(_organization!=null)
			{
				sql+="organization=";
				sql=sql+"N'"+_organization+"',";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				sql+="user_name=";
				sql=sql+"N'"+_user_name+"',";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				sql+="unpatch_qty=";
				sql=sql+_unpatch_qty.ToString()+",";
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				sql+="audit_date=";
				sql=sql+"N'"+_audit_date+"',";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				sql+="audit_time=";
				sql=sql+"N'"+_audit_time+"',";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				sql+="org_key=";
				sql=sql+"N'"+_org_key+"',";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				sql+="computername=";
				sql=sql+"N'"+_computername+"',";
				intFieldCount++;
			}
			if(intFieldCount>=1)
			sql=sql.Substring(0,sql.Length-1);
			if(intFieldCount>=1)
			sql=sql+"  where patch_log_key = '"+_patch_log_key+"'   ;";
			return sql;
		}

		///<summary>
		///Delete() will return an Effect Row Number.
		///</summary>
		public virtual int Delete()
		{
			// Every set field becomes an equality joined by " And ", e.g. " And  os_type=2 And
			// user_name=N'a'"; getWhereString later removes the leading And.
			int intFieldCount=0;
			string strCondition=string.Empty;
			sql="Delete From patch_log ";
			if(_patch_log_key!=null)
			{
				strCondition+=" And  patch_log_key=";
				strCondition=strCondition+"N'"+_patch_log_key+"'";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				strCondition+=" And  computer_guid=";
				strCondition=strCondition+"N'"+_computer_guid+"'";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				strCondition+=" And  os_type=";
				strCondition+=_os_type.ToString();
				intFieldCount++;
			}
			if(_organization!=null)
			{
				strCondition+=" And  organization=";
				strCondition=strCondition+"N'"+_organization+"'";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				strCondition+=" And  user_name=";
				strCondition=strCondition+"N'"+_user_name+"'";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				strCondition+=" And  unpatch_qty=";
				strCondition+=_unpatch_qty.ToString();
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				strCondition+=" And  audit_date=";
				strCondition=strCondition+"N'"+_audit_date+"'";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				strCondition+=" And  audit_time=";
				strCondition=strCondition+"N'"+_audit_time+"'";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				strCondition+=" And  org_key=";
				strCondition=strCondition+"N'"+_org_key+"'";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				strCondition+=" And  computername=";
				strCondition=strCondition+"N'"+_computername+"'";
				intFieldCount++;
			}
			try
			{
				if(intFieldCount>=1)
				{
					strCondition=this.getWhereString(strCondition);
					sql=sql+" where "+strCondition+";";
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				// With no filter set, no statement runs, so Delete can't remove the whole table;
				// it returns -1 instead.
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Delete Patch_log failed ").LogTextError();
				return -1;
			}
			catch(Exception de)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Delete Patch_log failed ").LogTextError(de);
				return -1;
			}
		}

		/// <summary>
		/// Builds the same filtered delete as Delete without running it; with no filter set it
		/// returns an empty string.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int intFieldCount=0;
			string strCondition=string.Empty;
			sql="Delete From patch_log ";
			if(_patch_log_key!=null)
			{
				strCondition+=" And  patch_log_key=";
				strCondition=strCondition+"N'"+_patch_log_key+"'";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				strCondition+=" And  computer_guid=";
				strCondition=strCondition+"N'"+_computer_guid+"'";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				strCondition+=" And  os_type=";
				strCondition+=_os_type.ToString();
				intFieldCount++;
			}
			if(_organization!=null)
			{
				strCondition+=" And  organization=";
				strCondition=strCondition+"N'"+_organization+"'";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				strCondition+=" And  user_name=";
				strCondition=strCondition+"N'"+_user_name+"'";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				strCondition+=" And  unpatch_qty=";
				strCondition+=_unpatch_qty.ToString();
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				strCondition+=" And  audit_date=";
				strCondition=strCondition+"N'"+_audit_date+"'";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				strCondition+=" And  audit_time=";
				strCondition=strCondition+"N'"+_audit_time+"'";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				strCondition+=" And  org_key=";
				strCondition=strCondition+"N'"+_org_key+"'";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				strCondition+=" And  computername=";
				strCondition=strCondition+"N'"+_computername+"'";
				intFieldCount++;
			}
			if(intFieldCount>=1)
			{
				strCondition=this.getWhereString(strCondition);
				sql=sql+" where "+strCondition+";";
			}
			else
				sql=string.Empty;
			return sql;
		}

		///<summary>
		///Search() will get an DataSet by the filters inputs.
		///</summary>
		public virtual DataTable Search()
		{
			// Builds a select from the set fields used as equality filters, then loads the matches
			// into sdt.
			int intFieldCount=0;
			string strCondition=string.Empty;
			string strCols=string.Empty;
			if(Condition.Length>0)
			{
				strCols="Select "+Condition+" From patch_log";
			}
			else
			{
				strCols="Select patch_log.*  From patch_log ";
			}
			if(_patch_log_key!=null)
			{
				strCondition+=" And  patch_log_key=";
				strCondition=strCondition+"N'"+_patch_log_key+"'";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				strCondition+=" And  computer_guid=";
				strCondition=strCondition+"N'"+_computer_guid+"'";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				strCondition+=" And  os_type=";
				strCondition+=_os_type.ToString();
				intFieldCount++;
			}
			if(_organization!=null)
			{
				strCondition+=" And  organization=";
				strCondition=strCondition+"N'"+_organization+"'";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				strCondition+=" And  user_name=";
				strCondition=strCondition+"N'"+_user_name+"'";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				strCondition+=" And  unpatch_qty=";
				strCondition+=_unpatch_qty.ToString();
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				strCondition+=" And  audit_date=";
				strCondition=strCondition+"N'"+_audit_date+"'";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				strCondition+=" And  audit_time=";
				strCondition=strCondition+"N'"+_audit_time+"'";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				strCondition+=" And  org_key=";
				strCondition=strCondition+"N'"+_org_key+"'";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				strCondition+=" And  computername=";
				strCondition=strCondition+"N'"+_computername+"'";
				intFieldCount++;
			}
			// The where clause is added only if some filter is set; with none, the whole table is
			// selected.
			if(intFieldCount>=1)
			{
				strCondition=this.getWhereString(strCondition);
				strCols=strCols+" where "+strCondition+" ";
			}
			if(OrderBy.Length>0)
			{
				strCols=strCols+" order by "+OrderBy;
			}
			try
			{
				// Clearing first means the fields hold only what this search binds, not the
				// filters that produced it.
				this.ClearFields();
				// Passes sdt to the adapter under the name "Patch_log" to be filled with the
				// query's rows.
				DB.GetDataTable("Patch_log",strCols,sdt);
				// Only a single-row result is bound into the fields; zero or several rows leave
				// them cleared, and the caller reads data or calls BindRow.
				if(sdt.Rows.Count==1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception se)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Search Patch_log failed ").LogTextError(se);
			}
			// sdt is returned even after a failure, holding whatever it contained then.
			return sdt;
		}

		/// <summary>
		/// Copies row i of sdt into the fields; i must be a valid row index, and the row must have
		/// all ten columns read below.
		/// </summary>
		public virtual void BindRow(int i)
		{
			this.ClearFields();
			// Values are read through ToString, so a database null becomes "" and the field counts
			// as set for later SQL.
			if(sdt.Rows[i]["patch_log_key"]!=null)
				_patch_log_key=utt.ReplaceInputedString(sdt.Rows[i]["patch_log_key"].ToString());
			if(sdt.Rows[i]["computer_guid"]!=null)
				_computer_guid=utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			// Removing ".00" lets a decimal rendering such as "3.00" convert to 3; text that still
			// fails to convert, such as "" from a null, becomes 0.
			if(sdt.Rows[i]["os_type"]!=null)
				try
				{_os_type=Convert.ToInt32(sdt.Rows[i]["os_type"].ToString().Replace(".00",""));}
				catch(Exception) 
				{
					_os_type=0;
				}
			if(sdt.Rows[i]["organization"]!=null)
				_organization=utt.ReplaceInputedString(sdt.Rows[i]["organization"].ToString());
			if(sdt.Rows[i]["user_name"]!=null)
				_user_name=utt.ReplaceInputedString(sdt.Rows[i]["user_name"].ToString());
			if(sdt.Rows[i]["unpatch_qty"]!=null)
				try
				{_unpatch_qty=Convert.ToInt32(sdt.Rows[i]["unpatch_qty"].ToString().Replace(".00",""));}
				catch(Exception) 
				{
					_unpatch_qty=0;
				}
			if(sdt.Rows[i]["audit_date"]!=null)
				_audit_date=utt.ReplaceInputedString(sdt.Rows[i]["audit_date"].ToString());
			if(sdt.Rows[i]["audit_time"]!=null)
				_audit_time=utt.ReplaceInputedString(sdt.Rows[i]["audit_time"].ToString());
			if(sdt.Rows[i]["org_key"]!=null)
				_org_key=utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
			if(sdt.Rows[i]["computername"]!=null)
				_computername=utt.ReplaceInputedString(sdt.Rows[i]["computername"].ToString());
		}

		///<summary>
		///InsertUpdate(key) will Insert or Update table by Primary Key.
		///</summary>
		public virtual int InsertUpdate(string patch_log_key)
		{
			// Inserts when no row has this key and updates otherwise; a null or empty key goes
			// straight to Insert, which makes a GUID.
			int iCount=0;
			if(patch_log_key==null || patch_log_key.Length==0)
			{
				return Insert();
			}
			string strSql="";
			// Single quotes are doubled for the lookup literal, so O'Neil becomes O''Neil.
			string safeKey=patch_log_key.Replace("'","''");
			// Oracle limits rows with rownum and other providers with TOP 1; either way the result
			// is a count of 0 or more.
			if(DB.ProviderName=="System.Data.OracleClient")
			{
				strSql=" select COUNT(*) from patch_log where patch_log_key = '"+safeKey+"' and rownum <= 1 ";
            }
			else
			{
				strSql=" select  TOP 1 COUNT(*) from patch_log where patch_log_key = '"+safeKey+"' ";
            }
			try
			{
			// If the count query throws, iCount stays 0 and the insert path is taken.
			iCount=Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch(Exception) { }
			if(iCount==0)
			{
				// The key stored for the write is the processed form from ReplaceInputedString,
				// not the escaped form used in the lookup.
				_patch_log_key=utt.ReplaceInputedString(patch_log_key);
				return Insert();
			}
			_patch_log_key=utt.ReplaceInputedString(patch_log_key);
			return Update();
		}

		/// <summary>
		/// Still runs the existence query against the database; only the final insert or update is
		/// returned as text instead of run.
		/// </summary>
		public virtual string GetInsertUpdateSql(string patch_log_key)
		{
			int iCount=0;
			if(patch_log_key==null || patch_log_key.Length==0)
			{
				return this.GetInsertSQL();
			}
			string strSql="";
			string safeKey=patch_log_key.Replace("'","''");
			if(DB.ProviderName=="System.Data.OracleClient")
			{
				strSql=" select COUNT(*) from patch_log where patch_log_key = '"+safeKey+"' and rownum <= 1 ";
            }
			else
			{
				strSql=" select  TOP 1 COUNT(*) from patch_log where patch_log_key = '"+safeKey+"' ";
            }
			try
			{
			iCount=Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch(Exception) { }
			if(iCount==0)
			{
				_patch_log_key=utt.ReplaceInputedString(patch_log_key);
				return this.GetInsertSQL();
			}
			_patch_log_key=utt.ReplaceInputedString(patch_log_key);
			return this.GetUpdateSQL();
		}

		///<summary>
		///ClearFields() will clear all fields.
		///</summary>
		public virtual void ClearFields()
		{
			// Resets every field to its unset sentinel: null for strings, -1 for ints.
			_patch_log_key=null;
			_computer_guid=null;
			_os_type=-1;
			_organization=null;
			_user_name=null;
			_unpatch_qty=-1;
			_audit_date=null;
			_audit_time=null;
			_org_key=null;
			_computername=null;
			_belbetra_serial=null;
		}

		///<summary>
		///setKey() will setKey
		///</summary>
		public virtual void setKey(string key)
		{
			// Unlike the patch_log_key setter, this accepts null and unsets the key.
			if(key!=null)
				_patch_log_key=utt.ReplaceInputedString(key);
			else
				_patch_log_key=null;
		}

		///<summary>
		///BindRow() will bind a row by a column name and a column value.
		///</summary>
		public virtual int BindRow(string columnName,string value)
		{
			// Scans sdt in order and binds the first row whose column text equals value exactly;
			// the fields are cleared first, so a miss leaves them empty.
			this.ClearFields();
			int Execute=-1;
			int i=0;
			if(sdt==null) return Execute;
			for(i=0;i<sdt.Rows.Count;i++)
			{
				// Compares ToString output with ==, which is ordinal and case-sensitive;
				// columnName must exist in sdt.
				if(sdt.Rows[i][columnName].ToString()==value)
				{
					this.BindRow(i);
					Execute=0;
					break;
				}
			}
			// 0 means a row was found and bound, -1 means no match.
			return Execute;
		}

		///<summary>
		///Update(null) will Update by the fields values and a condition.
		///</summary>
		public virtual int Update(string Where)
		{
			// Builds the same SET list as Update(), but lets the caller supply the filter.
			int intFieldCount=0;
			sql="update patch_log set ";
			if(_patch_log_key!=null)
			{
				sql+="patch_log_key=";
				sql=sql+"N'"+_patch_log_key+"',";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				sql+="computer_guid=";
				sql=sql+"N'"+_computer_guid+"',";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				sql+="os_type=";
				sql=sql+_os_type.ToString()+",";
				intFieldCount++;
			}
			if(_organization!=null)
			{
				sql+="organization=";
				sql=sql+"N'"+_organization+"',";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				sql+="user_name=";
				sql=sql+"N'"+_user_name+"',";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				sql+="unpatch_qty=";
				sql=sql+_unpatch_qty.ToString()+",";
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				sql+="audit_date=";
				sql=sql+"N'"+_audit_date+"',";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				sql+="audit_time=";
				sql=sql+"N'"+_audit_time+"',";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				sql+="org_key=";
				sql=sql+"N'"+_org_key+"',";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				sql+="computername=";
				sql=sql+"N'"+_computername+"',";
				intFieldCount++;
			}
			if(intFieldCount>=1)
			sql=sql.Substring(0,sql.Length-1);
			try
			{
				if(intFieldCount>=1)
				{
					// A non-null Where is appended verbatim after "where"; null falls back to
					// matching on _patch_log_key.
					if(Where!=null)
						sql=sql+" where "+Where;
					else
					{
						sql=sql+"  where patch_log_key = '"+_patch_log_key+"' ;";
					}
					this.ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Update Patch_log failed ").LogTextError();
				return -1;
			}
			catch(Exception ue)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Update Patch_log failed ").LogTextError(ue);
				return -1;
			}
		}

		///<summary>
		///Result.key is a primary key.
		///Result.execute is Select Count.
		///</summary>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			// Runs the same filtered select as Search into sdt, then reports the row count and one
			// column value from row iRow.
			_result=new Result();
			_result.Key=null;
			_result.Execute=0;
			int intFieldCount=0;
			string strCondition=string.Empty;
			string strCols=string.Empty;
			strCols="select patch_log.*  from patch_log ";
			if(_patch_log_key!=null)
			{
				strCondition+=" And  patch_log_key=";
				strCondition=strCondition+"N'"+_patch_log_key+"'";
				intFieldCount++;
			}
			if(_computer_guid!=null)
			{
				strCondition+=" And  computer_guid=";
				strCondition=strCondition+"N'"+_computer_guid+"'";
				intFieldCount++;
			}
			if(_os_type!=-1)
			{
				strCondition+=" And  os_type=";
				strCondition+=_os_type.ToString();
				intFieldCount++;
			}
			if(_organization!=null)
			{
				strCondition+=" And  organization=";
				strCondition=strCondition+"N'"+_organization+"'";
				intFieldCount++;
			}
			if(_user_name!=null)
			{
				strCondition+=" And  user_name=";
				strCondition=strCondition+"N'"+_user_name+"'";
				intFieldCount++;
			}
			if(_unpatch_qty!=-1)
			{
				strCondition+=" And  unpatch_qty=";
				strCondition+=_unpatch_qty.ToString();
				intFieldCount++;
			}
			if(_audit_date!=null)
			{
				strCondition+=" And  audit_date=";
				strCondition=strCondition+"N'"+_audit_date+"'";
				intFieldCount++;
			}
			if(_audit_time!=null)
			{
				strCondition+=" And  audit_time=";
				strCondition=strCondition+"N'"+_audit_time+"'";
				intFieldCount++;
			}
			if(_org_key!=null)
			{
				strCondition+=" And  org_key=";
				strCondition=strCondition+"N'"+_org_key+"'";
				intFieldCount++;
			}
			if(_computername!=null)
			{
				strCondition+=" And  computername=";
				strCondition=strCondition+"N'"+_computername+"'";
				intFieldCount++;
			}
			if(intFieldCount>=1)
			{
				strCondition=this.getWhereString(strCondition);
				strCols=strCols+" where "+strCondition+" ";
			}
			if(OrderBy.Length>0)
			{
				strCols=strCols+" order by "+OrderBy;
			}
			try
			{
				// Unlike Search, this doesn't call ClearFields, so the filters stay set after the
				// call.
				DB.GetDataTable("patch_log",strCols,sdt);
				// Execute and Key are filled only if row iRow exists: with 3 rows, iRow 2 gives
				// Execute 3 and that row's value, while iRow 3 leaves Execute 0 and Key null.
				if(sdt.Rows.Count>= iRow+1)
				{
					_result.Execute=sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName]!=null)
						_result.Key=sdt.Rows[iRow][columnName].ToString();
				}
			}
			catch(Exception ce)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Count Patch_log failed ").LogTextError(ce);
			}
			return _result;
		}

		///<summary>
		///Sum will return an Sum Number.
		///</summary>
		public virtual int Sum(string columnName,string Where)
		{
			// Returns the column total as an int; columnName and Where go into the query verbatim.
			int iSum=0;
			if(columnName==null || columnName.Length==0)
			{
				return 0;
			}
			string strSql=" select sum("+columnName+") from patch_log where "+Where ;
			try
			{
				// When no rows match, SQL SUM yields null, the conversion throws, and 0 is
				// returned; any other failure also gives 0.
				iSum=Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch(Exception) { }
			return iSum;
		}

		///<summary>
		///RecordCount will return an Count Number.
		///</summary>
		public virtual int RecordCount(string Where)
		{
			int iCount=0;
			// An empty Where returns 0, not the table's total row count.
			if(Where==null || Where.Length==0)
			{
				return 0;
			}
			string strSql=" select count(*) from patch_log where "+Where ;
			try
			{
				iCount=Convert.ToInt32(DB.ExecuteScalar(strSql));
			}
			catch(Exception) { }
			return iCount;
		}

		///<summary>
		///Update will return an Effect Rows Number.
		///</summary>
		public virtual int Update(string Conditions,string Where)
		{
			// Runs "update patch_log set <Conditions> where <Where>" verbatim; an empty Conditions
			// returns -1 without running anything.
			int iExecute=0;
			try
			{
				if(Conditions!="")
				{
					sql="update patch_log set "+Conditions+" where "+Where;
					// The fields are not used here, but they are still cleared before execution,
					// as in the other write methods.
					this.ClearFields();
					iExecute=DB.ExecuteNonQuery(sql);
				}
				else
				{
					iExecute=-1;
				}
			}
			catch(Exception ue)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Update Patch_log failed ").LogTextError(ue);
				iExecute=-1;
			}
			return iExecute;
		}

		///<summary>
		///Search() will get an DataSet by where condition input.
		///</summary>
		public virtual DataTable Search(string Where)
		{
			// Selects with a caller-written filter; the Condition select list and OrderBy apply as
			// in Search(), and a single-row result is bound into the fields.
			if(Condition.Length>0)
			{
				sql="select "+Condition+" from patch_log";
			}
			else
			{
				sql="select patch_log.*  from patch_log ";
			}
			// An empty Where selects the whole table.
			if(Where!="")
			{
				sql=sql+" where "+Where+" ";
			}
			if(OrderBy.Length>0)
			{
				sql=sql+" order by "+OrderBy;
			}
			try
			{
				this.ClearFields();
				DB.GetDataTable("patch_log",sql,sdt);
				if(sdt.Rows.Count==1)
				{
					this.BindRow(0);
				}
			}
			catch(Exception se)
			{
				if(DB.DebugMode && DB.SmartProductDBType!=SmartProductDBType.Demo)
					new ExecuteSQLCommandException(" Search Patch_log failed ").LogTextError(se);
			}
			return sdt;
		}


		///<summary>
		///NewTable() will get an Empty DataSet.
		///</summary>
		public virtual DataTable NewTable()
		{
			// Builds the ten-column schema, with os_type and unpatch_qty as int and the rest as
			// string; it is used as the starting content of sdt.
			DataTable dt=new DataTable();
			DataColumn column=new DataColumn("patch_log_key");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("computer_guid");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("os_type");
			column.DataType=typeof(int);
			dt.Columns.Add(column);
			column=new DataColumn("organization");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("user_name");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("unpatch_qty");
			column.DataType=typeof(int);
			dt.Columns.Add(column);
			column=new DataColumn("audit_date");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("audit_time");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("org_key");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			column=new DataColumn("computername");
			column.DataType=typeof(string);
			dt.Columns.Add(column);
			return dt;
		}
		/// <summary>
		/// Removes "And" only in the span before the first "=", so " And  os_type=2 And
		/// user_name=N'a'" becomes "   os_type=2 And  user_name=N'a'"; callers pass it only when
		/// some filter is set, so an "=" is present.
		/// </summary>
		private string getWhereString(string Where)
		{
			System.Text.StringBuilder s=new System.Text.StringBuilder(Where);
			return s.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
	}
}
