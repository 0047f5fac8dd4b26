/*
 * Maps rows of the mac table (serial, computer_guid, mac_address) to an object and runs insert,
 * update, delete, search, count and sum statements through the DBAdapter given to the constructor.
 * The three private fields are both the values to write and the filter for delete and search: each
 * non-null field adds a SET assignment or an AND condition, and a null field is left out. Most
 * executing methods call ClearFields before running the statement, so the fields must be set again
 * before the next call. The shared table sdt is filled by Search and ResultCount and read by
 * BindRow and recordCount. Database exceptions are caught, not rethrown.
 */
using System;
using System.Data;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// mac
	/// </summary>
	public class Mac:IData
	{

		/// <summary>
		/// Used for every execution; its DebugMode and SmartProductDBType decide whether a failure
		/// is logged.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;

		public int Count = 3;

		/// <summary>
		/// Holds the last statement built by Insert, the Update and Delete overloads,
		/// Search(string) and the Get...SQL methods. Search() builds its own local string, so sql
		/// keeps the previous statement after it.
		/// </summary>
		public string sql = string.Empty;

		//Could set like this: UserFieldBLL.OrderBy = "UserField.Name DESC,UserFile.Password";
		public string OrderBy = string.Empty;

		/// <summary>
		/// When non-empty, replaces the select list in both Search overloads. For example, "serial,
		/// mac_address" gives "Select serial, mac_address From mac". ResultCount ignores it.
		/// </summary>
		public string Condition = string.Empty;

		/// <summary>
		/// Starts as the empty three-column table from NewTable. The search methods refill it, and
		/// BindRow copies one of its rows into the fields.
		/// </summary>
		private System.Data.DataTable sdt;
		/// <summary>
		/// Recreated by Insert, GetInsertSQL and ResultCount. Key carries the serial used or the
		/// requested cell value.
		/// </summary>
		public Result _result;
		
		/// <summary>
		/// Null means "not set" and leaves the column out of every generated statement. An empty
		/// string is still written, as N''.
		/// </summary>
		private string _serial;
		private string _computer_guid;
		private string _mac_address;

		private Utility utt = new Utility();


		public Mac(BelbeTraSystem.Data.DBAdapter db)
		{
			DB = db;
			// Before any search, recordCount is 0 and BindRow(string,string) finds nothing.
			sdt = NewTable();
		}

		/// <summary>
		/// serial
		/// </summary>
		virtual public string serial
		{
			get
			{
				// Null is shown as "", so the getter cannot tell an unset field from an empty one.
				if (_serial != null)
					return _serial;
				else
					return "";
			}
			set
			{
				// Assigning null is ignored and keeps the old value. ClearFields, or setKey(null)
				// for the serial, is what unsets a field.
				if (value != null)
				{
					_serial = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// computer_guid
		/// </summary>
		virtual public string computer_guid
		{
			get
			{
				if (_computer_guid != null)
					return _computer_guid;
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_computer_guid = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		/// mac_address
		/// </summary>
		virtual public string mac_address
		{
			get
			{
				if (_mac_address != null)
					return _mac_address;
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_mac_address = utt.ReplaceInputedString(value);
				}
			}
		}

        /// <summary>
        /// Row count of the Data Table
        /// </summary>
        virtual public int recordCount
        {
            get
            {
				if (sdt != null)
				{
					return sdt.Rows.Count;
					
				}
                return 0;
            }
        }

        /// <summary>
        /// get member sDataTable
        /// </summary>
        virtual public System.Data.DataTable data
        {
            get
            {
				if (sdt != null)
                {
                    return sdt;
                }
                else
                {
                    // Reached only after data was set to null. A new empty table is built on each
                    // read and not stored, so rows added to it are lost.
                    return NewTable();
                }
            }
            set
            {
                // BindRow reads serial, computer_guid and mac_address from this table. A table
                // lacking those columns makes it throw.
                sdt = value;
            }
        }

        /// <summary>
        /// get member baseDb
        /// </summary>
        virtual public BelbeTraSystem.Data.DBAdapter DBAdapter
        {
            get
            {
                return DB;
            }
        }

        /// <summary>
        /// get _result
        /// </summary>
        virtual public Result result
        {
            get
            {
                return _result;
            }
        }
	
		/// <summary>
		/// Add record to table
		/// </summary>
		virtual public int Insert()
		{
			//Set primaryKey to new string if it is null;
			if (_serial == null || _serial == "")
				_serial = Guid.NewGuid().ToString();
			//Initialize _result
			_result = new Result();
			// Key keeps the serial, including one generated from a new Guid when the field was
			// null or empty. The caller can still read it from result after the fields are
			// cleared.
			_result.Key =  _serial;
			sql = "insert into mac (serial,computer_guid,mac_address) " +
					"values (N'" + _serial + "'," +
					"N'" + _computer_guid + "'," +
					"N'" + _mac_address + "');";
			
			//ExecuteNonQuery
			try
			{
				// Runs after the text is built, so the values survive only in sql. The fields are
				// null afterwards whether execution succeeds or fails.
				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch (System.Exception ex)
			{
                // Logs only in debug mode and not for the SystemManager database type. Either way
                // the exception is swallowed.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Insert Mac failed ").LogTextError(ex);
                // -1 marks failure. On success Execute holds what ExecuteNonQuery returned.
                _result.Execute = -1;
                return _result.Execute;
			}
		}

		/// <summary>
		/// Get SQL that adds record to table
		/// </summary>
		virtual public string GetInsertSQL()
		{
			//Set primaryKey to new string if it is null;
			if (_serial == null || _serial == "")
				_serial = Guid.NewGuid().ToString();
			//Initialize _result
			_result = new Result();
			// Same text as Insert, but nothing runs and the fields stay. A generated serial
			// remains in _serial and is reused on the next call.
			_result.Key = _serial;
			sql = "insert into mac (serial,computer_guid,mac_address) " +
					"values (N'" + _serial + "'," +
					"N'" + _computer_guid + "'," +
					"N'" + _mac_address + "');";
			return sql;
		}
	
		/// <summary>
		/// Update record to table
		/// </summary>
		virtual public int Update()
		{
			// Each non-null field adds "col=N'value',". For serial "A" and mac_address "M" the
			// result is "Update mac set serial=N'A',mac_address=N'M'  where serial = 'A' ;".
			int cols = 0;

			sql = "Update mac set ";
			
			if (_serial != null)
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				sql += "mac_address=";
				sql += "N'" + _mac_address + "',";
				cols ++;
			}
			
			if (cols >= 1)
			{
				// Drops the comma left after the last assignment.
				sql = sql.Substring(0,sql.Length-1);
			}
			try
			{
				if (cols >= 1)
				{
					// The row is located by the current _serial, so serial is also written back
					// with its own value. A null _serial concatenates as empty, giving serial =
					// ''.
					sql = sql + "  where " + "serial" + " = '" + _serial + "' ;";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    // With no field set, nothing is executed and -1 is returned.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
						new BelbeTraSystem.ExecuteSQLCommandException(" Update Mac failed ").LogTextError();
					return -1;
				}
			}

			catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Mac failed ").LogTextError(ex);
				return -1;
			}
		}


		/// <summary>
		/// Get SQL that updates record in table
		/// </summary>
		virtual public string GetUpdateSQL()
		{
			int cols = 0;

			sql = "Update mac set ";
			
			if (_serial != null)
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				sql += "mac_address=";
				sql += "N'" + _mac_address + "',";
				cols ++;
			}
			
			// With no field set, the returned text is just "Update mac set " with no WHERE part.
			if (cols >= 1)
			{
				sql = sql.Substring(0,sql.Length-1);
				sql = sql + "  where " + "serial" + " = '" + _serial + "'   ;";
			}
			return sql;
		}
		
		/// <summary>
		/// Delete record from table.
		/// </summary>
		virtual public int Delete()
		{
			int cols = 0;
			// Gathers " And  col=N'value'" per non-null field. With serial "A" and mac_address
			// "M", getWhereString turns it into "   serial=N'A' And  mac_address=N'M'".
			string tempWhere = string.Empty;
			sql = "Delete From mac ";
			
			if (_serial != null)
			{
				tempWhere += " And  " + "serial";
				tempWhere += "=" + "N'" + _serial + "'";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				tempWhere += " And  " + "computer_guid";
				tempWhere += "=" + "N'" + _computer_guid + "'";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				tempWhere += " And  " + "mac_address";
				tempWhere += "=" + "N'" + _mac_address + "'";
				cols ++;
			}
			try
			{
				// Requiring at least one condition means no DELETE runs without a WHERE clause.
				if (cols >= 1)
				{
					tempWhere = getWhereString(tempWhere);
					sql = sql + " where " + tempWhere +";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
						new BelbeTraSystem.ExecuteSQLCommandException(" Delete Mac failed ").LogTextError();
					return -1;
				}
			}

			catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Delete Mac failed ").LogTextError(ex);
				return -1;
			}
		}
		
		/// <summary>
		/// Get SQL that deletes record from table.
		/// </summary>
		virtual public string GetDeleteSQL()
		{
			int cols = 0;
			string tempWhere = string.Empty;
			sql = "Delete From mac ";
			
			if (_serial != null)
			{
				tempWhere += " And  " + "serial";
				tempWhere += "=" + "N'" + _serial + "'";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				tempWhere += " And  " + "computer_guid";
				tempWhere += "=" + "N'" + _computer_guid + "'";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				tempWhere += " And  " + "mac_address";
				tempWhere += "=" + "N'" + _mac_address + "'";
				cols ++;
			}
			// Unlike GetUpdateSQL, an empty string is returned when no field is set.
			if (cols >= 1)
			{
				tempWhere = getWhereString(tempWhere);
				sql = sql + " where " + tempWhere +";";
			}
			else
				sql = string.Empty;
			return sql;
		}
		
		
		/// <summary>
		/// retrieve record from data table
		/// </summary>
		virtual public System.Data.DataTable Search()
		{

	        int cols = 0;
	        string tempWhere = string.Empty;
            string selectCell = string.Empty;
            // Condition only changes the selected columns; filtering comes from the fields below.
            if (Condition.Length > 0)
            {
                selectCell = "Select " + Condition + " From mac";
            }
            else
            {
                selectCell = "Select mac.*  From mac ";
            }
			
			if (_serial != null)
			{
				tempWhere += " And  " + "serial";
				tempWhere += "=" + "N'" + _serial + "'";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				tempWhere += " And  " + "computer_guid";
				tempWhere += "=" + "N'" + _computer_guid + "'";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				tempWhere += " And  " + "mac_address";
				tempWhere += "=" + "N'" + _mac_address + "'";
				cols ++;
			}
			if (cols >= 1)
			{
				tempWhere = getWhereString(tempWhere);
				selectCell = selectCell + " where " + tempWhere + " ";
			}
			
			if (OrderBy.Length > 0)
			{
				selectCell = selectCell + " order by " + OrderBy;
			}
			try
			{
				// The filter is already in selectCell, so clearing here only affects what BindRow
				// may refill.
				ClearFields();
				DB.GetDataTable("Mac",selectCell,sdt);
				// Exactly one row is copied into the fields. With zero or several rows the fields
				// stay null.
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (System.Exception ex)
			{
                // On failure the exception is logged at most, and sdt is returned as it stands.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Mac failed ").LogTextError(ex);
			}
			return sdt;
		}


		/// <summary>
		/// Bind one row data to user class.
		/// </summary>
		virtual public void BindRow(int i)
        {
			
			// i must be a valid row index of sdt; otherwise the row lookup throws.
			ClearFields();

			// A DataRow cell is DBNull rather than null for a missing value, so these checks pass.
			// ToString then stores "", and a later Update writes N'' instead of skipping the
			// column.
			if (sdt.Rows[i]["serial"] != null)
			{
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}
			
			if (sdt.Rows[i]["computer_guid"] != null)
			{
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
			
			if (sdt.Rows[i]["mac_address"] != null)
			{
				_mac_address = utt.ReplaceInputedString(sdt.Rows[i]["mac_address"].ToString());
			}
        }
		
		/// <summary>
		/// Inserts when no row has this serial and updates otherwise. The other columns come from
		/// whatever the caller set beforehand.
		/// </summary>
		virtual public int InsertUpdate(string serial)
		{
			int i = 0;
			// An empty key falls through to Insert, which uses the current _serial or generates a
			// Guid.
			if (serial == null || serial.Length == 0)
			{
				return Insert();
			}
			serial = utt.ReplaceInputedString(serial);
			string tempSQL = "";
            // Oracle limits rows with rownum and other providers with TOP 1. COUNT(*) yields a
            // single value, 0 when the serial is absent.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                tempSQL =
						" select COUNT(*) from mac"
						+ " where " + " serial" + " = '" + serial + "'"
                        + " and rownum <= 1 ";
            }
            else
            {
                tempSQL =
						" select  TOP 1 COUNT(*) from mac"
						+ " where " + " serial" + " = '" + serial + "' ";
            }

			try
			{
				i = Convert.ToInt32(DB.ExecuteScalar(tempSQL));
			}
			catch (System.Exception e)
			{
				// A failed lookup returns -1 without logging and without touching the fields.
				return -1;
			
			}
			if (i == 0)
			{
				// Puts the cleaned key in place so Insert or Update targets it.
				_serial = serial;
				return Insert();
			}
			else
			{
				_serial = serial;
				return Update();
			}
		}
		
		virtual public string GetInsertUpdateSql(string serial)
		{
			int i = 0;
			if (serial == null || serial.Length == 0)
			{
				return GetInsertSQL();
			}
			serial = utt.ReplaceInputedString(serial);
			string tempSQL = "";
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                tempSQL =
						" select COUNT(*) from mac"
						+ " where " + " serial = '" + serial + "'"
                        + " and rownum <= 1 ";
            }
            else
            {
                tempSQL =
						" select  TOP 1 COUNT(*) from mac"
						+ " where " + " serial = '" + serial + "' ";
            }

			// Here a failed lookup is ignored. i stays 0, so INSERT text is returned.
			try
			{
				i = Convert.ToInt32(DB.ExecuteScalar(tempSQL));
			}
			catch (System.Exception e)
			{
			
			}
			if (i == 0)
			{
				_serial = serial;
				return GetInsertSQL();
			}
			else
			{
				_serial = serial;
				return GetUpdateSQL();
			}
		}
		
		/// <summary>
		/// Resets every field to "not set", which all statement builders read as "leave out".
		/// </summary>
		virtual public void ClearFields()
		{

			_serial = null;
			_computer_guid = null;
			_mac_address = null;
		}
		
		/// <summary>
		/// Sets only the serial; null unsets it.
		/// </summary>
		virtual public void setKey(string key)
		{
			_serial = key == null ? null : utt.ReplaceInputedString(key);
		}
		
		

		/// <summary>
		/// Returns 0 and binds the first row whose columnName text equals value; returns -1
		/// otherwise. Fields are cleared first, so a miss leaves them all null.
		/// </summary>
		virtual public int BindRow(string columnName,string value)
		{
			ClearFields();
			int result = -1;
				
			int i = 0;
			if (sdt == null)
			{
				return result;
			}
			
			while (i < sdt.Rows.Count)
			{
				// Compares text, so a DBNull cell matches "". An unknown columnName throws, and
				// the exception is not caught.
				if (sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					result = 0;
					break;
				}
				i ++;
			}
			return result;
		}
		
        /// <summary>
        ///Update with SQL where string.
        ///Ex:Where:"MemberID=@MemberID And MemberName=@MemberName"
        /// </summary>
		virtual public int Update(string Where)
		{
			int cols = 0;

			sql = "update mac set ";
			
			if (_serial != null)
			{
				sql += "serial=";
				sql += "N'" + _serial + "',";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				sql += "computer_guid=";
				sql += "N'" + _computer_guid + "',";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				sql += "mac_address=";
				sql += "N'" + _mac_address + "',";
				cols ++;
			}
			
			if (cols >= 1)
			{
				sql = sql.Substring(0,sql.Length-1);
			}
			try
			{
				if (cols >= 1)
				{
					// Where is appended verbatim with no trailing semicolon. Null falls back to
					// matching _serial.
					if (Where != null)
					{
						sql = sql + " where " + Where;
					}
					else
					{
						sql = sql + "  where " + "serial" + " = '" + _serial + "' ;";
					}

					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
						new BelbeTraSystem.ExecuteSQLCommandException(" Update Mac failed ").LogTextError();
					return -1;
				}
			}

			catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Mac failed ").LogTextError(ex);
				return -1;
			}
		}

        /// <summary>
        ///Get row by new condition,
        ///Return cell value and count.
        /// </summary>
		virtual public Result ResultCount(string columnName,int iRow)
		{
			// Execute ends as the row count only when iRow is in range. Otherwise it stays 0 and
			// Key stays null.
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			
			
	        int cols = 0;
	        string tempWhere = string.Empty;
            string selectCell = string.Empty;
			
			selectCell = "select mac.*  from mac ";
			
			if (_serial != null)
			{
				tempWhere += " And  " + "serial";
				tempWhere += "=" + "N'" + _serial + "'";
				cols ++;
			}
			
			if (_computer_guid != null)
			{
				tempWhere += " And  " + "computer_guid";
				tempWhere += "=" + "N'" + _computer_guid + "'";
				cols ++;
			}
			
			if (_mac_address != null)
			{
				tempWhere += " And  " + "mac_address";
				tempWhere += "=" + "N'" + _mac_address + "'";
				cols ++;
			}
			if (cols >= 1)
			{
				tempWhere = getWhereString(tempWhere);
				selectCell = selectCell + " where " + tempWhere + " ";
			}
			
			if (OrderBy.Length > 0)
			{
				selectCell = selectCell + " order by " + OrderBy;
			}
			try
			{
				// Unlike Search, the fields are not cleared and no row is bound. For 3 rows and
				// iRow 2, Execute is 3 and Key is the third row's cell; iRow 3 gives Execute 0.
				DB.GetDataTable("mac",selectCell,sdt);
				if (sdt.Rows.Count >= (iRow+1))
				{
					_result.Execute = sdt.Rows.Count;
					if (sdt.Rows[iRow][columnName] != null)
					{
						// A DBNull cell gives Key "".
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Count Mac failed ").LogTextError(ex);
			}
			return _result;
		}
		
        /// <summary>
        /// SQL function
        ///SQL statement="Select sum("+columnName+") From mac Where Where "
        /// </summary>
		virtual public int Sum(string columnName,string Where)
		{
			int result = 0;

			// An empty column name returns 0 without querying.
			if ((columnName == null) ||(columnName.Length == 0))
			{
				return 0;
			}

			string tempSQL = " select sum(" +columnName+ ") from mac where " +Where;

			try
			{
				// When no rows match, SUM gives NULL and Convert.ToInt32 throws; the catch then
				// leaves 0. Fractional sums are rounded to an int.
				result = Convert.ToInt32(DB.ExecuteScalar(tempSQL));
			}
			catch(System.Exception ex)
			{

			}
			return result;
		}

		/// <summary>
        ///SQL statement="Select count(*) From mac Where Where "
		/// </summary>
		virtual public int RecordCount(string Where)
		{
			int result = 0;

			// An empty Where returns 0 rather than counting all rows.
			if ((Where == null) ||(Where.Length == 0))
			{
				return 0;
			}

			string tempSQL = " select count(*) from mac where " +Where;

			try
			{
				result = Convert.ToInt32(DB.ExecuteScalar(tempSQL));
			}
			catch(System.Exception ex)
			{

			}
			return result;
		}

        /// <summary>
        /// Use SQL statement to update,internal implement.
        ///Ex:Update("MemberName='" + MemberName.Text + "',Balance=" + Balance.Text + "","MemberId=" + MemberId.Text + "");
        ///SQL statement:"update UserField set MemberName='" + MemberName.Text + "',Balance=" + Balance.Text + "" Where MemberId=" + MemberId.Text + ""
        /// </summary>
		virtual public int Update(string Conditions,string Where)
		{
			int i = 0;
			try
			{
				// Both strings are used verbatim. Only an empty Conditions is refused, with -1.
				if (Conditions != "")
				{
					sql = "update mac set " +Conditions+ " where " +Where;
					// The fields play no part in this statement but are cleared anyway.
					ClearFields();
					i = DB.ExecuteNonQuery(sql);
				}
				else
				{
					i = -1;
				}
			}
			catch(System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Update Mac failed ").LogTextError(ex);
				i = -1;
			}
			return i;
		}

        /// <summary>
        ///retrieve record with SQL where string
        /// </summary>
		virtual public System.Data.DataTable Search(string Where)
		{
			if (Condition.Length > 0)
			{
				sql = "select " + Condition + " from mac";
			}
			else
			{
				sql = "select mac.*  from mac ";
			}
			
			// An empty Where selects every row. The fields are not used as filters here, unlike
			// Search().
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
				ClearFields();
				DB.GetDataTable("mac",sql,sdt);
				if (sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SystemManager)
					new BelbeTraSystem.ExecuteSQLCommandException(" Search Mac failed ").LogTextError(ex);
			}
			return sdt;
		}
		
		/// <summary>
		/// Column names match those BindRow and BindRow(string,string) read. Every column is a
		/// string.
		/// </summary>
		virtual public System.Data.DataTable NewTable()
		{
			System.Data.DataTable newdt = new System.Data.DataTable();

			System.Data.DataColumn serialColumn = new System.Data.DataColumn("serial");
			serialColumn.DataType = System.Type.GetType("System.String");
			newdt.Columns.Add(serialColumn);
			System.Data.DataColumn computer_guidColumn = new System.Data.DataColumn("computer_guid");
			computer_guidColumn.DataType = System.Type.GetType("System.String");
			newdt.Columns.Add(computer_guidColumn);
			System.Data.DataColumn mac_addressColumn = new System.Data.DataColumn("mac_address");
			mac_addressColumn.DataType = System.Type.GetType("System.String");
			newdt.Columns.Add(mac_addressColumn);
			return newdt;
			}

		private string getWhereString(string Where)
		{
			System.Text.StringBuilder tempWhere = new System.Text.StringBuilder(Where);
			// The replacement covers only the text before the first "=", so only the leading "And"
			// is removed and any "And" inside a value stays. Callers pass at least one condition,
			// so "=" is always present.
			return tempWhere.Replace("And", "", 0, Where.IndexOf("=")).ToString();
		}

	} //End class Mac
} //End namespace
