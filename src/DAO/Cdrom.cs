/*
 * Maps rows of the cdrom table (serial, computer_guid, cdrom_name) onto an object whose three
 * nullable fields serve both as values to write and as equality filters. Insert, Update, Delete
 * and Search build SQL text from the fields that are set, run it through the DBAdapter, and clear
 * the fields afterwards. Search results land in the shared table sdt; a single-row result is
 * copied back into the fields, and BindRow picks a row otherwise. The Get*SQL methods return the
 * same text without running it, and InsertUpdate probes for an existing serial to choose between
 * insert and update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
            public class Cdrom : IData
    {
        /// <summary>
        /// Runs every statement and query; its DebugMode, SmartProductDBType and ProviderName also
        /// decide error logging and the syntax of the existence probe.
        /// </summary>
        private DBAdapter DB;
        /// <summary>
        /// Set to 3 in the constructor and not read or changed anywhere else in this class.
        /// </summary>
        public int Count;
        //store the search result
        private DataTable sdt;
        //this is used as storage to store all the execute and key of the operation
        public Result _result;
        /// <summary>
        /// Holds the last statement built by Insert, the Update and Delete overloads, the Get*SQL
        /// methods and Search(string); Search() and ResultCount build theirs in a local instead.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// Raw text appended after " order by " in both Search overloads and ResultCount; empty
        /// means no ordering.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, replaces the column list in both Search overloads, so the table may then
        /// hold only those columns; ResultCount ignores it and always selects cdrom.*.
        /// </summary>
        public string Condition = string.Empty;
        private Utility utt = new Utility();
        /// <summary>
        /// Null means "not set": each executing method uses only the non-null fields as SET values
        /// or filters. An empty string is not null and still takes part, producing conditions such
        /// as cdrom_name=N''.
        /// </summary>
        private string _serial;	//	serial
        private string _computer_guid;
        private string _cdrom_name;
        /// <summary>
        /// Constructor of this class.
        /// the search result DataTable is initialed.
        /// </summary>
        public Cdrom(DBAdapter db)
        {
            //initial Count
            Count = 3;
            DB = db;
            sdt = NewTable();
        }
		
        /// <summary>
        /// The setter ignores null, so a set field can only be unset through ClearFields or
        /// setKey(null); accepted values pass through utt.ReplaceInputedString. The getter hides
        /// the unset state by returning "".
        /// </summary>
        public virtual string serial
        {
            set { if (value != null) _serial = utt.ReplaceInputedString(value); }
			get 
			{ 
				if (_serial != null)
				{
					return _serial;
				}
				else
				{
					return "";
				}
			}
        }
		
        /// <summary>
        /// Same null-ignoring setter and ""-returning getter as serial.
        /// </summary>
        public virtual string computer_guid
        {
            set { if (value != null) _computer_guid = utt.ReplaceInputedString(value); }
			get 
			{ 
				if (_computer_guid != null)
				{
					return _computer_guid;
				}
				else
				{
					return "";
				}
			}
        }
		
        public virtual string cdrom_name
        {
            set { if (value != null) _cdrom_name = utt.ReplaceInputedString(value); }
			get 
			{ 
				if (_cdrom_name != null)
				{
					return _cdrom_name;
				}
				else
				{
					return "";
				}
			}
        }
		
		/// <summary>
        /// Return the record count
        /// </summary>
        public virtual int recordCount
        {
            get
            {
                // Counts the rows held in sdt from the last search, not rows in the database;
                // RecordCount(Where) queries the database instead.
                if (sdt != null)
                 return sdt.Rows.Count;
                else
                 return 0;
            }
        }
		
		/// <summary>
        /// The search result table is store in this table
        /// </summary>
        public virtual System.Data.DataTable data
        {
            get
            {
                // sdt is only null after data was set to null; then each read returns a fresh
                // NewTable that is not stored.
                if (sdt != null)
                    return sdt;
                else
                    return NewTable();
            }
            set
            {
                // Replaces the table that both Search overloads and ResultCount fill and that both
                // BindRow overloads read.
                sdt = value;
            }
        }
		
		/// <summary>
        /// Return the DBAdapter
        /// </summary>
        public virtual DBAdapter DBAdapter
        {
            get
            {
                return DB;
            }
        }
		
		/// <summary>
        /// Return the Result
        /// </summary>
        public virtual Result result
        {
            get
            {
                return _result;
            }

        }
        /// <summary>
        /// Insert a new record to cdrom
        /// you must set the mandatory field before you can use this method
        /// </summary>
        public virtual int Insert()
        {
             // A null or empty serial gets a new Guid string. It is kept in _result.Key so the
             // caller can still read the generated key after the fields are cleared.
             if (_serial == null || _serial == "")
                 _serial = Guid.NewGuid().ToString();

            _result = new Result();
            _result.Key = _serial;

            // Unset fields concatenate as empty text. With only cdrom_name "x" set, the values
            // become (N'<new guid>',N'',N'x').
            sql = "insert into cdrom (serial,computer_guid,cdrom_name) " +
                "values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _cdrom_name + "');";

            try
            {
                // Clearing happens before execution because sql already holds the values; the
                // instance ends up blank whether the call succeeds or throws.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception e)
            {
                // Errors are logged through ExecuteSQLCommandException only when DB.DebugMode is
                // on and the database type is not MSSQL_CLUSTER; otherwise they are swallowed. The
                // same rule applies in every catch below.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Insert Cdrom failed ");
					myException.LogTextError(e);
                }
                // A failure is reported as -1 in both the return value and _result.Execute, while
                // _result.Key keeps the serial.
                _result.Execute = -1;
                return _result.Execute;
            }
        }

        /// <summary>
        /// Get insert SQL Command
        /// you must set the mandatory field before you can use this method
        /// </summary>
        public virtual string GetInsertSQL()
        {
            // Performs the same key generation and _result setup as Insert, but does not touch the
            // database or clear the fields.
            if (_serial == null || _serial == "")
                _serial = Guid.NewGuid().ToString();

            _result = new Result();
            _result.Key = _serial;

            sql = "insert into cdrom (serial,computer_guid,cdrom_name) " +
                "values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _cdrom_name + "');";
            return sql;
        }

        /// <summary>
        /// Update a  record to cdrom
        /// </summary>
        public virtual int Update()
        {
            // Counts the fields that go into the SET list; zero means there is nothing to update.
            int iCount = 0;
            // Each set field appends "col=N'value',", and the trailing comma is cut afterwards.
            // With only cdrom_name "x" set, the statement becomes "Update cdrom set
            // cdrom_name=N'x'".
            sql = "Update cdrom set ";
            if (_serial != null)
            {
                sql += "serial=";
				sql = sql + "N'" + _serial + "'," ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'," ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                sql += "cdrom_name=";
				sql = sql + "N'" + _cdrom_name + "'," ;
                iCount++;
            }
            if (iCount >= 1)
                sql = sql.Substring(0, sql.Length - 1);

            try
            {
                if (iCount >= 1)
                {
                    // The row is chosen by _serial, which also appears in the SET list with the
                    // same value. When serial is unset, the condition reads serial = ''.
                    sql = sql + "  where serial = '" + _serial + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no field set nothing is executed, the fields are left as they were, and
                    // -1 is returned.
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                    {
						ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Update Cdrom failed ");
						myException.LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception e)
            {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Update Cdrom failed ");
					myException.LogTextError(e);
                }
                return -1;
            }
        }
		
		 /// <summary>
        /// Get update sql command
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            // Builds the same text as Update without executing it; with no field set, only "Update
            // cdrom set " is returned.
            int iCount = 0;

            sql = "Update cdrom set ";
            if (_serial != null)
            {
                sql += "serial=";
				sql = sql + "N'" + _serial + "'," ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'," ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                sql += "cdrom_name=";
				sql = sql + "N'" + _cdrom_name + "'," ;
                iCount++;
            }
            if (iCount >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }
            return sql;
        }

        /// <summary>
        /// Delete a  record from cdrom
        /// only use those fields that have been set a value to delete records
        /// </summary>
        public virtual int Delete()
        {
            // Each set field adds " And  col=N'value'", so the filters are AND-combined;
            // getWhereString then drops the leading And.
            int iCount = 0;
            string Where=string.Empty;
            sql = "Delete From cdrom ";

            if (_serial != null)
            {
                Where += " And  serial=";
				Where = Where + "N'" + _serial + "'" ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'" ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                Where += " And  cdrom_name=";
				Where = Where + "N'" + _cdrom_name + "'" ;
                iCount++;
            }

            try
            {
                // With no field set nothing is deleted and -1 is returned, so a blank instance
                // never issues a bare "Delete From cdrom".
                if (iCount >= 1)
                {
                    Where = getWhereString(Where);
                        sql = sql + " where " + Where + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                    {
						ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Delete Cdrom failed ");
						myException.LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception e)
            {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Delete Cdrom failed ");
					myException.LogTextError(e);
                }
                return -1;
            }
        }
		
		/// <summary>
        /// Get delete sql command
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            // Mirrors Delete's text but returns string.Empty when no field is set.
            int iCount = 0;
            string Where=string.Empty;
            sql = "Delete From cdrom ";

            if (_serial != null)
            {
                Where += " And  serial=";
				Where = Where + "N'" + _serial + "'" ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'" ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                Where += " And  cdrom_name=";
				Where = Where + "N'" + _cdrom_name + "'" ;
                iCount++;
            }

            if (iCount >= 1)
            {
                Where = getWhereString(Where);
                    sql = sql + " where " + Where + ";";
            }
            else
                sql = string.Empty;
            return sql;
        }

        /// <summary>
        /// Search cdrom 
        /// the filter is depend on what fields you have be set
        /// if you have no field been set, this call equal complete table search.
        /// after searched ,if there just one record ,the field will auto fill
        /// if the result table have more than one records , you must call
        /// the bindRow() to fill the fields.
        /// </summary>
        public virtual System.Data.DataTable Search()
        {
            int iCount = 0;
            string Where=string.Empty;
            string sSql = string.Empty;

            // Condition, when non-empty, replaces the default cdrom.* column list.
            if (Condition.Length > 0)
                sSql = "Select " + Condition + " From cdrom";
            else
                sSql = "Select cdrom.*  From cdrom ";

            if (_serial != null)
            {
                Where += " And  serial=";
				Where = Where + "N'" + _serial + "'" ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'" ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                Where += " And  cdrom_name=";
				Where = Where + "N'" + _cdrom_name + "'" ;
                iCount++;
            }

            // With serial "a" and cdrom_name "b" set, the query becomes "... where    serial=N'a'
            // And  cdrom_name=N'b'"; with nothing set, the whole table is read.
            if (iCount >= 1)
            {
                Where = getWhereString(Where);
                sSql = sSql + " where " + Where + " ";
            }

            if (OrderBy.Length > 0)
                sSql = sSql + " order by " + OrderBy;

            try
            {
                // The filters already sit in sSql. Clearing here means the fields afterwards hold
                // either the single found row or nothing.
                ClearFields();
                // Fills the shared sdt, which is also the return value.
                DB.GetDataTable("Cdrom", sSql, sdt);
                // Exactly one row is bound to the fields automatically; with zero or several rows
                // the fields stay null and the caller picks a row through BindRow.
                if (sdt.Rows.Count == 1)
                    BindRow(0);
            }
            catch (Exception e)
            { 
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Search Cdrom failed ");
					myException.LogTextError(e);
                }
            }

            // On failure the error is logged and sdt is returned without a further check.
            return sdt;
        }

        /// <summary>
        /// Bind One row of search result to the fields
        /// </summary>
        public virtual void BindRow(int i)
        {
            // Clears first, so the fields reflect only row i; an i outside the rows throws from
            // the row collection.
            ClearFields();

            // The DataRow indexer returns DBNull.Value rather than null for a database NULL, so
            // this check passes and DBNull.ToString yields "".
            if (sdt.Rows[i]["serial"] != null)
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            if (sdt.Rows[i]["computer_guid"] != null)
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            if (sdt.Rows[i]["cdrom_name"] != null)
                _cdrom_name = utt.ReplaceInputedString(sdt.Rows[i]["cdrom_name"].ToString());
        }
	
		 /// <summary>
        /// Insert to / update from cdrom
        /// </summary>
        public virtual int InsertUpdate(string serial)
        {
            int iResult = 0;
            // Insert generates a Guid serial when none is given.
            if (serial == null || serial.Length == 0)
                return Insert();

            // Single quotes are doubled, so "ab'c" becomes "ab''c". This doubled form is later
            // assigned to _serial as well and goes into the Insert or Update text.
            string safeSerial = serial.Replace("'", "''");
            string SQLQuery = "";

            // Oracle limits rows with rownum; other providers use TOP 1. Either way the scalar is
            // a count of rows with this serial.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                SQLQuery = " select COUNT(*) from cdrom where serial = '" + safeSerial +
                      "' and rownum <= 1 ";
            }
            else
            {
                SQLQuery = " select  TOP 1 COUNT(*) from cdrom where serial = '" + safeSerial + "' ";
            }

            try
            {
                // A failed probe is swallowed and leaves iResult at 0, which sends the call to
                // Insert.
                iResult = Convert.ToInt32(DB.ExecuteScalar(SQLQuery));
            }
            catch (Exception)
            {

            }

            // Overrides any serial set earlier; the other fields keep whatever was set before the
            // call.
            _serial = safeSerial;
            if (iResult == 0)
                return Insert();

            // An existing row is updated with every non-null field, matched on serial.
            return Update();
        }
        /// <summary>
        /// Get insert or update sql command
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {
            // Queries the database for existence like InsertUpdate, but returns only the chosen
            // SQL text and leaves the fields set.
            int iResult = 0;
            if (serial == null || serial.Length == 0)
                return GetInsertSQL();

            string safeSerial = serial.Replace("'", "''");
            string SQLQuery = "";

            if (DB.ProviderName == "System.Data.OracleClient")
            {
                SQLQuery = " select COUNT(*) from cdrom where serial = '" + safeSerial +
                      "' and rownum <= 1 ";
            }
            else
            {
                SQLQuery = " select  TOP 1 COUNT(*) from cdrom where serial = '" + safeSerial + "' ";
            }

            try
            {
                iResult = Convert.ToInt32(DB.ExecuteScalar(SQLQuery));
            }
            catch (Exception)
            {

            }

            _serial = safeSerial;
            if (iResult == 0)
                return GetInsertSQL();

            return GetUpdateSQL();
        }

        /// <summary>
        /// Clear Fields
        /// </summary>
        public virtual void ClearFields()
        {
            // Resets every field to the unset state. Each executing method calls this, so filters
            // from one call do not carry over to the next.
            _serial = null;
            _computer_guid = null;
            _cdrom_name = null;
        }
		
		/// <summary>
        /// Set the key field
        /// </summary>
        public virtual void setKey(string key)
        {
            // Touches only serial; null unsets it, and any other value passes through
            // ReplaceInputedString.
            _serial = (key == null) ? null : utt.ReplaceInputedString(key);
        }
	
	    /// <summary>
        /// Bind One row of search result to the fields
        /// </summary>
        public virtual int BindRow(string columnName, string value)
        {
            // Fields are cleared before the scan, so a miss leaves a blank instance. The method
            // returns 0 on the first match and -1 on no match or a null sdt. The match is exact
            // string equality on ToString, and an unknown columnName throws.
            ClearFields();
            int result = -1;
            int i = 0;
            if (sdt == null) return result;
            for (i = 0; i < sdt.Rows.Count; i++)
            {
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    BindRow(i);
                    result = 0;
                    break;
                }
            }
            return result;
        }
		
		/// <summary>
        /// Update a  record to cdrom
        /// if Where is null then auto use the primary field to update
        /// the set field is all of the field is not null
        /// </summary>
        public virtual int Update(String Where)
        {
            int iCount = 0;
            sql = "update cdrom set ";
            if (_serial != null)
            {
                sql += "serial=";
				sql = sql + "N'" + _serial + "'," ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
				sql = sql + "N'" + _computer_guid + "'," ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                sql += "cdrom_name=";
				sql = sql + "N'" + _cdrom_name + "'," ;
                iCount++;
            }
            if (iCount >= 1)
                sql = sql.Substring(0, sql.Length - 1);

            try
            {
                if (iCount >= 1)
                {
                    // A non-null Where is appended as given, without a semicolon; null falls back
                    // to matching on _serial.
                    if (Where != null)
                    {
                        sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql = sql + "  where serial = '" + _serial + "' ;";
                    }
                        ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                    {
						ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Update Cdrom failed ");
						myException.LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception e)
            {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Update Cdrom failed ");
					myException.LogTextError(e);
                }
                return -1;
            }
        }
		
		  /// <summary>
        /// Count Cdrom
        /// The result is stored in Result
        /// Key = columnname,Execute=count
        /// you can get the iRow 's column value by _cdrom.columnName,_cdrom.Execute
        /// if iRow>=Execute ,Key will be null
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            // Resets _result so that a failed or out-of-range call reports Key null and Execute 0.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;

            int iCount = 0;
            string Where=string.Empty;
            string sSql = string.Empty;
			// Always selects cdrom.* and ignores Condition; unlike Search it does not clear the
			// fields, so they remain as filters for the next call.
			sSql = "select cdrom.*  from cdrom ";
            if (_serial != null)
            {
                Where += " And  serial=";
				Where = Where + "N'" + _serial + "'" ;
                iCount++;
            }
            if (_computer_guid != null)
            {
                Where += " And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'" ;
                iCount++;
            }
            if (_cdrom_name != null)
            {
                Where += " And  cdrom_name=";
				Where = Where + "N'" + _cdrom_name + "'" ;
                iCount++;
            }

            if (iCount >= 1)
            {
                Where = getWhereString(Where);
                sSql = sSql + " where " + Where + " ";
            }

            if (OrderBy.Length > 0)
                sSql = sSql + " order by " + OrderBy;

            try
            {
                DB.GetDataTable("cdrom", sSql, sdt);
                // With 3 rows and iRow 2, Execute becomes 3 and Key comes from the third row. With
                // iRow 3, Execute stays 0 and Key stays null, so Execute 0 does not prove the
                // table is empty.
                if (sdt.Rows.Count >= iRow + 1)
                {
                    _result.Execute = sdt.Rows.Count;
                    // As in BindRow, a database NULL arrives as DBNull and becomes "".
                    if (sdt.Rows[iRow][columnName] != null)
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                }
            }
            catch (Exception e)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Count Cdrom failed ");
					myException.LogTextError(e);
                }
            }
            return _result;
        }
		
		/// <summary>
        /// Get the sum of the specified field in the  record sets
        /// </summary>
        public virtual int Sum(String columnName,String Where)
        {
            int ir = 0;
            // An empty column name returns 0 without a query; Where is appended as given.
            if (columnName == null || columnName.Length == 0) return 0;
            string Sqlstr = " select sum(" + columnName + ") from cdrom where " + Where;
            try
            {
                // A sum over no rows yields DBNull, which Convert.ToInt32 rejects; the exception
                // is swallowed and 0 returned, so 0 means either a real zero or a failure.
                // Fractional sums are rounded by Convert.ToInt32.
                ir = Convert.ToInt32(DB.ExecuteScalar(Sqlstr));
            }
            catch (Exception)
            {
            }
            return ir;
        }

        /// <summary>
        /// Get the records count because of the condition Where 
        /// </summary>
        public virtual int RecordCount(String Where)
        { 
            int ir = 0;
            // An empty Where returns 0 without querying rather than counting the whole table.
            if (Where == null || Where.Length == 0) return 0;
            string Sqlstr = " select count(*) from cdrom where " + Where;
            try
            {
                ir = Convert.ToInt32(DB.ExecuteScalar(Sqlstr));
            }
            catch (Exception)
            {
            }
            return ir;
        }

        /// <summary>
        /// Update a  record to cdrom
        /// <param name="Conditions">Conditions</param>
        /// <param name="Where">where</param>
        /// </summary>
        public virtual int Update( String Conditions,string Where)
        {
            int ir = 0;
            try
            {
                // Conditions is raw SET text such as "cdrom_name=N'x'"; an empty string returns
                // -1. The fields are cleared even though this overload does not use them.
                if (Conditions != "")
                {
                    sql = "update cdrom set " + Conditions + " where " + Where;
                    ClearFields();
                    ir = DB.ExecuteNonQuery(sql);
                }
                else
                    ir = -1;
            }
            catch (Exception e)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Update Cdrom failed ");
					myException.LogTextError(e);
                }
                ir = -1;
            }
            return ir;
        }
		
		 /// <summary>
        /// Search Cdrom 
        /// The result is stored in sdt ,the default result table is sdt
        /// after search ,if there just one record ,the fields will auto fill.
        /// if the result table have more than one records , you must call
        /// the bindRow() to fill the fields or loop use the data table to get the data. 
		/// Where="1=1 or 1=2 ..."
        /// </summary>
        public virtual System.Data.DataTable Search(string Where)
        {
            if (Condition.Length > 0)
                sql = "select " + Condition + " from cdrom";
            else
                sql = "select cdrom.*  from cdrom ";

            // The fields play no part in filtering here; only Where does, and an empty Where reads
            // the whole table. The fields are still cleared and re-bound on a single row, as in
            // Search().
            if (Where != "")
            {
                sql = sql + " where " + Where + " ";
            }

            if(OrderBy.Length > 0)
                sql = sql + " order by "+ OrderBy;
            try
            {
                ClearFields();
                DB.GetDataTable("cdrom", sql, sdt);
                if (sdt.Rows.Count == 1)
                    BindRow(0);
            }
            catch (Exception e)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.MSSQL_CLUSTER)
                {
					ExecuteSQLCommandException myException = new ExecuteSQLCommandException(" Search Cdrom failed ");
					myException.LogTextError(e);
                }
            }

            return sdt;
        }


        /// <summary>
        /// The local sdt shadows the field. It builds three string columns with the names BindRow
        /// reads; it serves as the initial result table and as the data getter's fallback.
        /// </summary>
        public virtual System.Data.DataTable NewTable()
        {
			DataTable sdt = new DataTable();

            DataColumn myDataColumn = new DataColumn("serial");
            myDataColumn.DataType = typeof(System.String);
            sdt.Columns.Add(myDataColumn);
            DataColumn myDataColumn1 = new DataColumn("computer_guid");
            myDataColumn1.DataType = typeof(System.String);
            sdt.Columns.Add(myDataColumn1);
            DataColumn myDataColumn2 = new DataColumn("cdrom_name");
            myDataColumn2.DataType = typeof(System.String);
            sdt.Columns.Add(myDataColumn2);

            return sdt;
        }

        private String getWhereString(String Where)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
            // Removes "And" only in the text before the first "=". For " And  serial=N'a' And
            // cdrom_name=N'b'", the first "=" is at index 12, so only the leading And goes.
            // Callers pass at least one filter, so an "=" is always present.
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
             
        }
    }
}
