/*
 * Maps rows of the print_log_history table onto one object: each column has a private field with a
 * sentinel for "not set" (null for strings, -1 for total_pages), and public properties read and
 * write those fields. Insert, Update, Delete, Search and ResultCount build SQL text from whichever
 * fields are set and run it through the DBAdapter given to the constructor. Most of them reset the
 * fields with ClearFields once the statement text is built. Query results land in the shared
 * DataTable sdt; when a search returns exactly one row, BindRow copies it back into the fields, so
 * a caller can set filter fields, call Search and then read the properties. The Get...SQL methods
 * build the same statements without running them, and InsertUpdate picks insert or update by first
 * counting rows with the given key.
 */
using System;
using System.Linq;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraLibrary;
using System.Data;
using BelbeTra.BLL.DAO;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Implements IData; the field values and sdt are shared by every method, so the order of calls
	/// decides what each one sees.
	/// </summary>
	public class Print_log_history : IData
	{
		Languages lng;
		/// <summary>
		/// Adapter that runs every statement; its DebugMode and SmartProductDBType decide whether
		/// failures are logged, and its ProviderName selects the Oracle form of the existence
		/// query.
		/// </summary>
		DBAdapter DB;
		/// <summary>
		/// Every string setter and BindRow pass values through utt.ReplaceInputedString before
		/// storing them.
		/// </summary>
		Utility utt = new Utility();

		/// <summary>
		/// Holds the text of the most recent insert, update or delete statement built here, and of
		/// the query from Search(string); InsertUpdate, Sum and RecordCount use a local of the same
		/// name and leave this field untouched.
		/// </summary>
		public String sql = String.Empty;
		/// <summary>
		/// Raw text appended after order by in both Search overloads and in ResultCount; empty
		/// means no ordering.
		/// </summary>
		public string OrderBy = String.Empty;
		/// <summary>
		/// Raw select list used by both Search overloads in place of print_log_history.*;
		/// ResultCount ignores it. If it leaves out a column that BindRow reads, a single-row
		/// result makes the row indexer throw, which Search catches and logs.
		/// </summary>
		public string Condition = String.Empty;


		public int Count;
		/// <summary>
		/// Shared result table: created by NewTable in the constructor, filled by Search and
		/// ResultCount, and read by BindRow, recordCount and data.
		/// </summary>
		DataTable sdt;
		/// <summary>
		/// Result of the last Insert, GetInsertSQL or ResultCount: Key carries the row key or
		/// looked-up value, Execute the affected or counted rows, or -1 after a failed insert.
		/// </summary>
		public Result _result;

		#region 欄位

		private string _print_log_history_key;
		private string _computer_guid;
		private string _belbetra_serial;
		private string _computer_name;
		private string _printer_name;
		private string _owner;
		private string _doc_title;
		/// <summary>
		/// -1 marks total_pages as unset, the int counterpart of a null string field; Update,
		/// Delete, Search and ResultCount skip it at -1, while Insert writes it out as -1.
		/// </summary>
		private int _total_pages = -1;
		private string _print_time;
		private string _org_key;
		private string _organization_name;


		#endregion

		/// <summary>
		/// sdt is built here with NewTable so BindRow and the search methods have a table to fill
		/// from the start.
		/// </summary>
		public Print_log_history(DBAdapter db,Languages mLng)
		{
			Count = 10;
			DB = db;
			sdt = NewTable();
			this.lng = mLng;
		}

		#region 屬性

		/// <summary>
		/// Like every string property here, the getter maps an unset (null) field to "" and the
		/// setter ignores null, so a property can be set but not returned to unset; only
		/// ClearFields and setKey(null) do that.
		/// </summary>
		public virtual string print_log_history_key
		{
			get
			{
				if ((_print_log_history_key != null) )
				{
					return _print_log_history_key;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_print_log_history_key = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string computer_guid
		{
			get
			{
				if ((_computer_guid != null) )
				{
					return _computer_guid;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_computer_guid = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string computer_name
		{
			get
			{
				if ((_computer_name != null) )
				{
					return _computer_name;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_computer_name = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string printer_name
		{
			get
			{
				if ((_printer_name != null) )
				{
					return _printer_name;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_printer_name = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string owner
		{
			get
			{
				if ((_owner != null) )
				{
					return _owner;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_owner = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string doc_title
		{
			get
			{
				if ((_doc_title != null) )
				{
					return _doc_title;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_doc_title = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// Reads 0 when the field holds the -1 sentinel. The setter has no guard, so assigning -1
		/// marks it unset again, while 0 is a real value that filters on or writes 0.
		/// </summary>
		public virtual int total_pages
		{
			get
			{
				if ((_total_pages != -1) )
				{
					return _total_pages;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				_total_pages = value;

			}
		}

		public virtual string print_time
		{
			get
			{
				if ((_print_time != null) )
				{
					return _print_time;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_print_time = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string org_key
		{
			get
			{
				if ((_org_key != null) )
				{
					return _org_key;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_org_key = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string organization_name
		{
			get
			{
				if ((_organization_name != null) )
				{
					return _organization_name;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_organization_name = utt.ReplaceInputedString(value);
				}
			}
		}

		public virtual string belbetra_serial
		{
			get
			{
				if ((_belbetra_serial != null) )
				{
					return _belbetra_serial;
				}
				else
				{
					return "";
				}
			}
			set
			{
				if ((value != null))
				{
					_belbetra_serial = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// Row count of sdt from the last query, or 0 if sdt is null.
		/// </summary>
		public virtual int recordCount
		{
			get
			{
				if ((sdt != null) )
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
		/// Returns sdt itself, so changes a caller makes to it are seen by BindRow; a fresh empty
		/// table is returned only if sdt is null.
		/// </summary>
		public virtual System.Data.DataTable data
		{
			get
			{
				if ((sdt != null) )
				{
					return sdt;
				}
				else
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
			get { return _result; }
		}

		#endregion

		#region action


		/// <summary>
		/// Writes all fields as one row; an unset string is concatenated as an empty N'' value. A
		/// missing or empty key is replaced by a new GUID, which stays in _result.Key after the
		/// fields are cleared so callers can find the new row. Returns the adapter's affected-row
		/// count, or -1 if the call throws.
		/// </summary>
		public virtual int Insert()
		{
			if (_print_log_history_key == null || _print_log_history_key == "")
			{
				_print_log_history_key = Guid.NewGuid().ToString(); ;
			}
			_result = new Result();
			_result.Key = _print_log_history_key;
			sql = "insert into print_log_history (print_log_history_key,computer_guid,computer_name,printer_name,owner,doc_title,total_pages,print_time,org_key,organization_name,belbetra_serial) values (N'"
			+ _print_log_history_key + "',N'" + _computer_guid + "',N'" + _computer_name + "',N'" + _printer_name + "',N'" + _owner + "',N'" + _doc_title + "'," + _total_pages.ToString() + ",N'" + _print_time + "',N'" + _org_key + "',N'" + _organization_name + "',N'" + _belbetra_serial +  "');";
			try
			{
				// Fields are cleared before executing, so they are reset whether or not the insert
				// succeeds; the statement text already holds their values.
				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch (System.Exception e)
			{
				// Failures are written to the text log only in debug mode and not for the Lite
				// database type; the caller sees just the -1.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Insert Print_log_history failed ").LogTextError(e);
				}
				_result.Execute = -1;
				return _result.Execute;
			}
		}
		/// <summary>
		/// Builds the same statement as Insert, including assigning a GUID key and a fresh _result,
		/// but neither runs it nor clears the fields, so a later Insert reuses that key.
		/// </summary>
		public virtual string GetInsertSQL()
		{
			if (_print_log_history_key == null || _print_log_history_key == "")
			{
				_print_log_history_key = Guid.NewGuid().ToString(); ;
			}
			_result = new Result();
			_result.Key = _print_log_history_key;
			sql = "insert into print_log_history (print_log_history_key,computer_guid,computer_name,printer_name,owner,doc_title,total_pages,print_time,org_key,organization_name,belbetra_serial) values (N'"
			+ _print_log_history_key + "',N'" + _computer_guid + "',N'" + _computer_name + "',N'" + _printer_name + "',N'" + _owner + "',N'" + _doc_title + "'," + _total_pages.ToString() + ",N'" + _print_time + "',N'" + _org_key + "',N'" + _organization_name + "',N'" + _belbetra_serial + "');";
			return sql;
		}
		/// <summary>
		/// Sets every field that is not at its unset sentinel, then matches the row by
		/// print_log_history_key. With key k and owner o set the text becomes set
		/// print_log_history_key=N'k',owner=N'o' where print_log_history_key = 'k'. Returns
		/// affected rows, or -1 when nothing is set or the call throws.
		/// </summary>
		public virtual int Update()
		{
			int iFlag = 0;
			sql = "Update print_log_history set ";
			if (_print_log_history_key != null)
			{
				sql = sql + "print_log_history_key=";
				sql = sql + "N'" + _print_log_history_key + "',";
				iFlag = iFlag + 1;
			}
			if (_computer_guid != null)
			{
				sql = sql + "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag = iFlag + 1;
			}
			if (_computer_name != null)
			{
				sql = sql + "computer_name=";
				sql = sql + "N'" + _computer_name + "',";
				iFlag = iFlag + 1;
			}
			if (_printer_name != null)
			{
				sql = sql + "printer_name=";
				sql = sql + "N'" + _printer_name + "',";
				iFlag = iFlag + 1;
			}
			if (_owner != null)
			{
				sql = sql + "owner=";
				sql = sql + "N'" + _owner + "',";
				iFlag = iFlag + 1;
			}
			if (_doc_title != null)
			{
				sql = sql + "doc_title=";
				sql = sql + "N'" + _doc_title + "',";
				iFlag = iFlag + 1;
			}
			if (_total_pages != -1)
			{
				sql = sql + "total_pages=";
				sql = sql + _total_pages.ToString() + ",";
				iFlag = iFlag + 1;
			}
			if (_print_time != null)
			{
				sql = sql + "print_time=";
				sql = sql + "N'" + _print_time + "',";
				iFlag = iFlag + 1;
			}
			if (_org_key != null)
			{
				sql = sql + "org_key=";
				sql = sql + "N'" + _org_key + "',";
				iFlag = iFlag + 1;
			}
			if (_organization_name != null)
			{
				sql = sql + "organization_name=";
				sql = sql + "N'" + _organization_name + "',";
				iFlag = iFlag + 1;
			}
			if (iFlag >= 1)
			{
				// Drops the trailing comma left by the last clause.
				sql = sql.Substring(0, sql.Length - 1);
			}
			try
			{
				if (iFlag >= 1)
				{
					// The key is read here, before ClearFields on the next line wipes it.
					sql = sql + "  where print_log_history_key = '" + _print_log_history_key + "' ;";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
					{
						new ExecuteSQLCommandException(" Update Print_log_history failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (System.Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Update Print_log_history failed ").LogTextError(e);
				}
				return -1;
			}

		}
		/// <summary>
		/// Same statement as Update without executing or clearing; when no field is set, the text
		/// stops after set with no where clause.
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			int iFlag = 0;
			sql = "Update print_log_history set ";
			if (_print_log_history_key != null)
			{
				sql = sql + "print_log_history_key=";
				sql = sql + "N'" + _print_log_history_key + "',";
				iFlag = iFlag + 1;
			}
			if (_computer_guid != null)
			{
				sql = sql + "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag = iFlag + 1;
			}
			if (_computer_name != null)
			{
				sql = sql + "computer_name=";
				sql = sql + "N'" + _computer_name + "',";
				iFlag = iFlag + 1;
			}
			if (_printer_name != null)
			{
				sql = sql + "printer_name=";
				sql = sql + "N'" + _printer_name + "',";
				iFlag = iFlag + 1;
			}
			if (_owner != null)
			{
				sql = sql + "owner=";
				sql = sql + "N'" + _owner + "',";
				iFlag = iFlag + 1;
			}
			if (_doc_title != null)
			{
				sql = sql + "doc_title=";
				sql = sql + "N'" + _doc_title + "',";
				iFlag = iFlag + 1;
			}
			if (_total_pages != -1)
			{
				sql = sql + "total_pages=";
				sql = sql + _total_pages.ToString() + ",";
				iFlag = iFlag + 1;
			}
			if (_print_time != null)
			{
				sql = sql + "print_time=";
				sql = sql + "N'" + _print_time + "',";
				iFlag = iFlag + 1;
			}
			if (_org_key != null)
			{
				sql = sql + "org_key=";
				sql = sql + "N'" + _org_key + "',";
				iFlag = iFlag + 1;
			}
			if (_organization_name != null)
			{
				sql = sql + "organization_name=";
				sql = sql + "N'" + _organization_name + "',";
				iFlag = iFlag + 1;
			}
			if (iFlag >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
				sql = sql + "  where print_log_history_key = '" + _print_log_history_key + "'   ;";
			}

			return sql;
		}

		/// <summary>
		/// Deletes rows matching every set field, joined with And; getWhereString removes the
		/// leading And. With no field set it logs in debug mode and returns -1 without running
		/// anything, so it never issues an unfiltered delete.
		/// </summary>
		public virtual int Delete()
		{
			int iFlag = 0;
			string _strWhere = string.Empty;
			sql = "Delete From print_log_history ";
			if (_print_log_history_key != null)
			{
				_strWhere = _strWhere + " And  print_log_history_key=";
				_strWhere = _strWhere + "N'" + _print_log_history_key + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_guid != null)
			{
				_strWhere = _strWhere + " And  computer_guid=";
				_strWhere = _strWhere + "N'" + _computer_guid + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_name != null)
			{
				_strWhere = _strWhere + " And  computer_name=";
				_strWhere = _strWhere + "N'" + _computer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_printer_name != null)
			{
				_strWhere = _strWhere + " And  printer_name=";
				_strWhere = _strWhere + "N'" + _printer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_owner != null)
			{
				_strWhere = _strWhere + " And  owner=";
				_strWhere = _strWhere + "N'" + _owner + "'";
				iFlag = iFlag + 1;
			}
			if (_doc_title != null)
			{
				_strWhere = _strWhere + " And  doc_title=";
				_strWhere = _strWhere + "N'" + _doc_title + "'";
				iFlag = iFlag + 1;
			}
			if (_total_pages != -1)
			{
				_strWhere = _strWhere + " And  total_pages=";
				_strWhere = _strWhere + _total_pages.ToString();
				iFlag = iFlag + 1;
			}
			if (_print_time != null)
			{
				_strWhere = _strWhere + " And  print_time=";
				_strWhere = _strWhere + "N'" + _print_time + "'";
				iFlag = iFlag + 1;
			}
			if (_org_key != null)
			{
				_strWhere = _strWhere + " And  org_key=";
				_strWhere = _strWhere + "N'" + _org_key + "'";
				iFlag = iFlag + 1;
			}
			if (_organization_name != null)
			{
				_strWhere = _strWhere + " And  organization_name=";
				_strWhere = _strWhere + "N'" + _organization_name + "'";
				iFlag = iFlag + 1;
			}
			try
			{
				if (iFlag >= 1)
				{
					_strWhere = getWhereString(_strWhere);

					sql = sql + " where " + _strWhere + ";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
					{
						new ExecuteSQLCommandException(" Delete Print_log_history failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (System.Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Delete Print_log_history failed ").LogTextError(e);
				}
				return -1;
			}
		}
		/// <summary>
		/// Builds Delete's statement without running it or clearing fields; returns an empty string
		/// when no field is set.
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			int iFlag = 0;
			string _strWhere = string.Empty;
			sql = "Delete From print_log_history ";
			if (_print_log_history_key != null)
			{
				_strWhere = _strWhere + " And  print_log_history_key=";
				_strWhere = _strWhere + "N'" + _print_log_history_key + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_guid != null)
			{
				_strWhere = _strWhere + " And  computer_guid=";
				_strWhere = _strWhere + "N'" + _computer_guid + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_name != null)
			{
				_strWhere = _strWhere + " And  computer_name=";
				_strWhere = _strWhere + "N'" + _computer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_printer_name != null)
			{
				_strWhere = _strWhere + " And  printer_name=";
				_strWhere = _strWhere + "N'" + _printer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_owner != null)
			{
				_strWhere = _strWhere + " And  owner=";
				_strWhere = _strWhere + "N'" + _owner + "'";
				iFlag = iFlag + 1;
			}
			if (_doc_title != null)
			{
				_strWhere = _strWhere + " And  doc_title=";
				_strWhere = _strWhere + "N'" + _doc_title + "'";
				iFlag = iFlag + 1;
			}
			if (_total_pages != -1)
			{
				_strWhere = _strWhere + " And  total_pages=";
				_strWhere = _strWhere + _total_pages.ToString();
				iFlag = iFlag + 1;
			}
			if (_print_time != null)
			{
				_strWhere = _strWhere + " And  print_time=";
				_strWhere = _strWhere + "N'" + _print_time + "'";
				iFlag = iFlag + 1;
			}
			if (_org_key != null)
			{
				_strWhere = _strWhere + " And  org_key=";
				_strWhere = _strWhere + "N'" + _org_key + "'";
				iFlag = iFlag + 1;
			}
			if (_organization_name != null)
			{
				_strWhere = _strWhere + " And  organization_name=";
				_strWhere = _strWhere + "N'" + _organization_name + "'";
				iFlag = iFlag + 1;
			}
			if (iFlag >= 1)
			{
				_strWhere = getWhereString(_strWhere);

				sql = sql + " where " + _strWhere + ";";
			}
			else
				sql = string.Empty;
			return sql;
		}

		/// <summary>
		/// Filters on every set field with And, as Delete does, then appends OrderBy. After
		/// clearing the fields it fills sdt, and errors are logged in debug mode only while the
		/// current sdt is still returned.
		/// </summary>
		public virtual System.Data.DataTable Search()
		{
			int iFlag = 0;
			string _strWhere = string.Empty;
			string _strSearch = string.Empty;

			if (Condition.Length > 0)
			{
				_strSearch = "Select " + Condition + " From print_log_history";
			}
			else
			{
				_strSearch = "Select print_log_history.*  From print_log_history ";
			}
			if (_print_log_history_key != null)
			{
				_strWhere = _strWhere + " And  print_log_history_key=";
				_strWhere = _strWhere + "N'" + _print_log_history_key + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_guid != null)
			{
				_strWhere = _strWhere + " And  computer_guid=";
				_strWhere = _strWhere + "N'" + _computer_guid + "'";
				iFlag = iFlag + 1;
			}
			if (_computer_name != null)
			{
				_strWhere = _strWhere + " And  computer_name=";
				_strWhere = _strWhere + "N'" + _computer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_printer_name != null)
			{
				_strWhere = _strWhere + " And  printer_name=";
				_strWhere = _strWhere + "N'" + _printer_name + "'";
				iFlag = iFlag + 1;
			}
			if (_owner != null)
			{
				_strWhere = _strWhere + " And  owner=";
				_strWhere = _strWhere + "N'" + _owner + "'";
				iFlag = iFlag + 1;
			}
			if (_doc_title != null)
			{
				_strWhere = _strWhere + " And  doc_title=";
				_strWhere = _strWhere + "N'" + _doc_title + "'";
				iFlag = iFlag + 1;
			}
			if (_total_pages != -1)
			{
				_strWhere = _strWhere + " And  total_pages=";
				_strWhere = _strWhere + _total_pages.ToString();
				iFlag = iFlag + 1;
			}
			if (_print_time != null)
			{
				_strWhere = _strWhere + " And  print_time=";
				_strWhere = _strWhere + "N'" + _print_time + "'";
				iFlag = iFlag + 1;
			}
			if (_org_key != null)
			{
				_strWhere = _strWhere + " And  org_key=";
				_strWhere = _strWhere + "N'" + _org_key + "'";
				iFlag = iFlag + 1;
			}
			if (_organization_name != null)
			{
				_strWhere = _strWhere + " And  organization_name=";
				_strWhere = _strWhere + "N'" + _organization_name + "'";
				iFlag = iFlag + 1;
			}
			if (iFlag >= 1)
			{
				_strWhere = getWhereString(_strWhere);

				_strSearch = _strSearch + " where " + _strWhere + " ";
			}

			if (OrderBy.Length > 0)
			{
				_strSearch = _strSearch + " order by " + OrderBy;
			}
			try
			{
				ClearFields();
				DB.GetDataTable("Print_log_history", _strSearch, sdt);
				// Only a unique match is bound; zero or several rows leave every property at its
				// empty value, so callers check recordCount to tell the cases apart.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (System.Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Search Print_log_history failed ").LogTextError(e);
				}
			}
			return sdt;
		}

		/// <summary>
		/// Copies row i of sdt into the fields after clearing them. A DBNull cell is not null, so
		/// it passes each check and its ToString gives "", leaving the field set to an empty string
		/// rather than unset. i must be a valid row index or the Rows indexer throws.
		/// </summary>
		public virtual void BindRow(int i)
		{
			ClearFields();
			if ((sdt.Rows[i]["print_log_history_key"] != null) )
			{
				_print_log_history_key = utt.ReplaceInputedString(sdt.Rows[i]["print_log_history_key"].ToString());
			}

			if ((sdt.Rows[i]["computer_guid"] != null) )
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}

			if ((sdt.Rows[i]["computer_name"] != null) )
			{
				_computer_name = utt.ReplaceInputedString(sdt.Rows[i]["computer_name"].ToString());
			}

			if ((sdt.Rows[i]["printer_name"] != null) )
			{
				_printer_name = utt.ReplaceInputedString(sdt.Rows[i]["printer_name"].ToString());
			}

			if ((sdt.Rows[i]["owner"] != null) )
			{
				_owner = utt.ReplaceInputedString(sdt.Rows[i]["owner"].ToString());
			}

			if ((sdt.Rows[i]["doc_title"] != null) )
			{
				_doc_title = utt.ReplaceInputedString(sdt.Rows[i]["doc_title"].ToString());
			}

			if ((sdt.Rows[i]["total_pages"] != null) )
			{
				try
				{
					// ".00" is stripped before parsing, so "12.00" becomes 12; a DBNull gives ""
					// and other non-integer text such as "12.5" makes Convert throw, which the
					// catch turns into 0.
					_total_pages = Convert.ToInt32(sdt.Rows[i]["total_pages"].ToString().Replace(".00", ""));
				}
				catch (System.Exception)
				{
					_total_pages = 0;
				}
			}

			if ((sdt.Rows[i]["print_time"] != null) )
			{
				_print_time = utt.ReplaceInputedString(sdt.Rows[i]["print_time"].ToString());
			}

			if ((sdt.Rows[i]["org_key"] != null) )
			{
				_org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
			}

			if ((sdt.Rows[i]["organization_name"] != null) )
			{
				_organization_name = utt.ReplaceInputedString(sdt.Rows[i]["organization_name"].ToString());
			}
		}

		/// <summary>
		/// Upserts by key: a null or empty key goes straight to Insert, which generates a GUID.
		/// Otherwise it counts rows with that key and inserts when the count is 0, else updates
		/// that row from the fields already set on the object. If the count query throws, iFlag
		/// stays 0 and the row is inserted.
		/// </summary>
		public virtual int InsertUpdate(string print_log_history_key)
		{
			int iFlag = 0;
			if (print_log_history_key == null || print_log_history_key.Length == 0)
			{
				return Insert();
			}
			// Single quotes are doubled before the key goes into SQL, so a'b becomes a''b; that
			// escaped form is also what is stored in the field for the following Insert or Update.
			string safeKey = print_log_history_key.Replace("'", "''");
			string sql = "";
			// Oracle has no TOP, so its form limits with rownum; any other provider name gets the
			// TOP 1 form.
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				sql = " select COUNT(*) from print_log_history where print_log_history_key = '" + safeKey + "' and rownum <= 1 ";
			}
			else
			{
				sql = " select  TOP 1 COUNT(*) from print_log_history where print_log_history_key = '" + safeKey + "' ";
			}
			try
			{
				iFlag = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (System.Exception)
			{
			}
			if (iFlag == 0)
			{
				_print_log_history_key = safeKey;
				return Insert();
			}
			_print_log_history_key = safeKey;
			return Update();
		}

		/// <summary>
		/// Same decision as InsertUpdate, but returns the insert or update text instead of running
		/// it; the existence check still queries the database.
		/// </summary>
		public virtual string GetInsertUpdateSql(string print_log_history_key)
		{
			int iFlag = 0;
			if (print_log_history_key == null || print_log_history_key.Length == 0)
			{
				return GetInsertSQL();
			}
			string safeKey = print_log_history_key.Replace("'", "''");
			string sql = "";
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				sql = " select COUNT(*) from print_log_history where print_log_history_key = '" + safeKey + "' and rownum <= 1 ";
			}
			else
			{
				sql = " select  TOP 1 COUNT(*) from print_log_history where print_log_history_key = '" + safeKey + "' ";
			}
			try
			{
				iFlag = Convert.ToInt32(DB.ExecuteScalar(sql));
			}
			catch (System.Exception)
			{
			}
			if (iFlag == 0)
			{
				_print_log_history_key = safeKey;
				return GetInsertSQL();
			}
			_print_log_history_key = safeKey;
			return GetUpdateSQL();
		}

		/// <summary>
		/// Returns every field to its unset sentinel, null for strings and -1 for total_pages; sdt,
		/// OrderBy, Condition and _result are left as they are.
		/// </summary>
		public virtual void ClearFields()
		{
			_print_log_history_key = null;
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

		/// <summary>
		/// Sets the key directly with quotes doubled, bypassing ReplaceInputedString; a null key
		/// makes it unset again.
		/// </summary>
		public virtual void setKey(string key)
		{
			_print_log_history_key = (key == null) ? null : key.Replace("'", "''");
		}
		/// <summary>
		/// Binds the first row of sdt whose columnName cell, as text, equals value; returns 0 if
		/// found, -1 if not or if sdt is null. Fields are cleared first, so a miss leaves the
		/// object empty, and an unknown columnName makes the row indexer throw, which is not caught
		/// here.
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{
			ClearFields();
			int iReValue = -1;
			int i = 0;
			if (sdt == null)
			{
				return iReValue;
			}
			for (i = 0; i <= sdt.Rows.Count - 1; i++)
			{
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					iReValue = 0;
					break;
				}
			}
			return iReValue;
		}

		/// <summary>
		/// Same as Update, but when Where is not null it is appended as raw SQL after where in
		/// place of the key match; with Where null it behaves like Update.
		/// </summary>
		public virtual int Update(string Where)
		{
			int iFlag = 0;
			sql = "update print_log_history set ";
			if (_print_log_history_key != null)
			{
				sql = sql + "print_log_history_key=";
				sql = sql + "N'" + _print_log_history_key + "',";
				iFlag += 1;
			}
			if (_computer_guid != null)
			{
				sql = sql + "computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				iFlag += 1;
			}
			if (_computer_name != null)
			{
				sql = sql + "computer_name=";
				sql = sql + "N'" + _computer_name + "',";
				iFlag += 1;
			}
			if (_printer_name != null)
			{
				sql = sql + "printer_name=";
				sql = sql + "N'" + _printer_name + "',";
				iFlag += 1;
			}
			if (_owner != null)
			{
				sql = sql + "owner=";
				sql = sql + "N'" + _owner + "',";
				iFlag += 1;
			}
			if (_doc_title != null)
			{
				sql = sql + "doc_title=";
				sql = sql + "N'" + _doc_title + "',";
				iFlag += 1;
			}
			if (_total_pages != -1)
			{
				sql = sql + "total_pages=";
				sql = sql + _total_pages.ToString() + ",";
				iFlag += 1;
			}
			if (_print_time != null)
			{
				sql = sql + "print_time=";
				sql = sql + "N'" + _print_time + "',";
				iFlag += 1;
			}
			if (_org_key != null)
			{
				sql = sql + "org_key=";
				sql = sql + "N'" + _org_key + "',";
				iFlag += 1;
			}
			if (_organization_name != null)
			{
				sql = sql + "organization_name=";
				sql = sql + "N'" + _organization_name + "',";
				iFlag += 1;
			}
			if (iFlag >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);
			}
			try
			{
				if (iFlag >= 1)
				{
					if (Where != null)
					{
						sql = sql + " where " + Where;
					}
					else
					{
						sql = sql + "  where print_log_history_key = '" + _print_log_history_key + "' ;";
					}
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
					{
						new ExecuteSQLCommandException(" Update Print_log_history failed ").LogTextError();
					}
					return -1;
				}
			}
			catch (System.Exception e)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Update Print_log_history failed ").LogTextError(e);
				}
				return -1;
			}
		}

		/// <summary>
		/// Runs the field-filtered select into sdt, ignoring Condition and clearing the fields
		/// neither before nor after. If row iRow exists, Execute is the total row count and Key the
		/// text of columnName in that row: with 3 rows, iRow 2 gives Execute 3 and the third row's
		/// value, while iRow 3 leaves Execute 0 and Key null.
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			int iFlag = 0;
			string _strWhere = string.Empty;
			string _strSearch = string.Empty;
			_strSearch = "select print_log_history.*  from print_log_history ";
			if (_print_log_history_key != null)
			{
				_strWhere = _strWhere + " And  print_log_history_key=";
				_strWhere = _strWhere + "N'" + _print_log_history_key + "'";
				iFlag += 1;
			}
			if (_computer_guid != null)
			{
				_strWhere = _strWhere + " And  computer_guid=";
				_strWhere = _strWhere + "N'" + _computer_guid + "'";
				iFlag += 1;
			}
			if (_computer_name != null)
			{
				_strWhere = _strWhere + " And  computer_name=";
				_strWhere = _strWhere + "N'" + _computer_name + "'";
				iFlag += 1;
			}
			if (_printer_name != null)
			{
				_strWhere = _strWhere + " And  printer_name=";
				_strWhere = _strWhere + "N'" + _printer_name + "'";
				iFlag += 1;
			}
			if (_owner != null)
			{
				_strWhere = _strWhere + " And  owner=";
				_strWhere = _strWhere + "N'" + _owner + "'";
				iFlag += 1;
			}
			if (_doc_title != null)
			{
				_strWhere = _strWhere + " And  doc_title=";
				_strWhere = _strWhere + "N'" + _doc_title + "'";
				iFlag += 1;
			}
			if (_total_pages != -1)
			{
				_strWhere = _strWhere + " And  total_pages=";
				_strWhere = _strWhere + _total_pages.ToString();
				iFlag += 1;
			}
			if (_print_time != null)
			{
				_strWhere = _strWhere + " And  print_time=";
				_strWhere = _strWhere + "N'" + _print_time + "'";
				iFlag += 1;
			}
			if (_org_key != null)
			{
				_strWhere = _strWhere + " And  org_key=";
				_strWhere = _strWhere + "N'" + _org_key + "'";
				iFlag += 1;
			}
			if (_organization_name != null)
			{
				_strWhere = _strWhere + " And  organization_name=";
				_strWhere = _strWhere + "N'" + _organization_name + "'";
				iFlag += 1;
			}
			if (iFlag >= 1)
			{
				_strWhere = getWhereString(_strWhere);

				_strSearch = _strSearch + " where " + _strWhere + " ";
			}

			if (OrderBy.Length > 0)
			{
				_strSearch = _strSearch + " order by " + OrderBy;
			}
			try
			{
				DB.GetDataTable("print_log_history", _strSearch, sdt);
				if (sdt.Rows.Count >= iRow + 1)
				{
					_result.Execute = sdt.Rows.Count;
					if ((sdt.Rows[iRow][columnName] != null) )
					{
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch (System.Exception ex)
			{
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite)
				{
					new ExecuteSQLCommandException(" Count Print_log_history failed ").LogTextError(ex);
				}
			}
			return _result;
		}

		/// <summary>
		/// Returns the sum of columnName over rows matching the raw Where text as an int, or 0 for
		/// an empty column name. When no row matches, SUM yields NULL, Convert.ToInt32 throws on
		/// DBNull and the swallowed exception leaves 0, as does any other failure; a fractional sum
		/// is rounded by Convert, so 7.5 becomes 8 and 6.5 becomes 6.
		/// </summary>
		public virtual int Sum(string columnName, string Where)
		{
			int index = 0;
			if (columnName == null || columnName.Length == 0) {
				return 0;
			}
			string sql = " select sum(" + columnName + ") from print_log_history where " + Where;
			try {
				index = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (System.Exception) {
			}
			return index;
		}

		/// <summary>
		/// Counts rows matching the raw Where text; a null or empty Where returns 0 without
		/// querying, so it cannot count the whole table. Query failures also give 0.
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int index = 0;
			if (Where == null || Where.Length == 0) {
				return 0;
			}
			string sql = " select count(*) from print_log_history where " + Where;
			try {
				index = Convert.ToInt32(DB.ExecuteScalar(sql));
			} catch (System.Exception) {
			}
			return index;
		}

		/// <summary>
		/// Runs a raw set clause against a raw where clause; the fields are not used, only cleared.
		/// An empty Conditions returns -1 without running anything, and a failure also returns -1.
		/// </summary>
		public virtual int Update(string Conditions, string Where)
		{
			int index = 0;
			try {
				if (Conditions != "") {
					sql = "update print_log_history set " + Conditions + " where " + Where;
					ClearFields();
					index = DB.ExecuteNonQuery(sql);
				} else {
					index = -1;
				}
			} catch (System.Exception ex) {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite) {
					new ExecuteSQLCommandException(" Update Print_log_history failed ").LogTextError(ex);
				}
				index = -1;
			}
			return index;
		}

		/// <summary>
		/// Like Search(), but filters with raw Where text instead of the fields; an empty Where
		/// selects all rows. The query text is kept in the public sql field, and a single-row
		/// result is bound as in Search().
		/// </summary>
		public virtual System.Data.DataTable Search(string Where)
		{
			if (Condition.Length > 0) { 
				sql = "select " + Condition + " from print_log_history";
			} else { 
				sql = "select print_log_history.*  from print_log_history ";
			} if (Where != "") { 
				sql += " where " + Where + " ";
			} if (OrderBy.Length > 0) { 
				sql += " order by " + OrderBy;
			} try {
				ClearFields();
				DB.GetDataTable("print_log_history", sql, sdt);
				if (sdt.Rows.Count == 1) { 
					BindRow(0); }
			} catch (System.Exception ex) {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Lite) {
					new ExecuteSQLCommandException(" Search Print_log_history failed ").LogTextError(ex);
				}
			}
			return sdt;
		}

		/// <summary>
		/// Builds the empty schema for sdt with the ten columns BindRow reads; total_pages is the
		/// only int column.
		/// </summary>
		public virtual System.Data.DataTable NewTable()
		{
			DataTable dt = new DataTable();
			DataColumn mDataColumn;
			//print_log_history_key
			mDataColumn = new DataColumn("print_log_history_key");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//computer_guid
			mDataColumn = new DataColumn("computer_guid");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//computer_name
			mDataColumn = new DataColumn("computer_name");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//printer_name
			mDataColumn = new DataColumn("printer_name");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//owner
			mDataColumn = new DataColumn("owner");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//doc_title
			mDataColumn = new DataColumn("doc_title");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//total_pages
			mDataColumn = new DataColumn("total_pages");
			mDataColumn.DataType = typeof(int);
			dt.Columns.Add(mDataColumn);
			//print_time
			mDataColumn = new DataColumn("print_time");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//org_key
			mDataColumn = new DataColumn("org_key");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			//organization_name
			mDataColumn = new DataColumn("organization_name");
			mDataColumn.DataType = typeof(string);
			dt.Columns.Add(mDataColumn);
			return dt;
		}

		/// <summary>
		/// Removes each "And" lying before the first "=", which strips the leading joiner the
		/// builders add. " And  owner=N'o' And  org_key=N'k'" becomes "   owner=N'o' And
		/// org_key=N'k'", so the later And survives.
		/// </summary>
		private string getWhereString(string Where)
		{
			StringBuilder stringBuilder = new StringBuilder(Where);
			stringBuilder = stringBuilder.Replace("And", "", 0, Where.IndexOf("="));
			return stringBuilder.ToString();
		}

		#endregion
	} // End Class
} // End NameSpace
