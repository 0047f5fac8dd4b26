/*
 * Maps the protocols table, with its serial, computer_guid and protocols_type columns, onto one
 * object whose three string fields act both as values to write and as equality filters. Callers
 * set fields through the properties and then call an Insert, Update, Delete or Search method. That
 * method builds SQL text from the non-null fields and runs it through the DBAdapter; the executing
 * methods then reset the fields to null. Search results land in the shared table sdt, and a
 * single-row result is copied back into the fields. Most failures are caught and become -1, 0 or
 * an unchanged table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Utility;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Holds one protocols record in three nullable fields. Every SQL builder treats null as "leave
	/// out", while an empty string is written or matched as N''.
	/// </summary>
	public class  Protocols:IData
	{
		/// <summary>
		/// Runs every statement. It also supplies DebugMode, SmartProductDBType and ProviderName,
		/// which decide logging and the Oracle branch.
		/// </summary>
		private DBAdapter DB; 
        public int Count = 3;
        /// <summary>
        /// Shared result table, filled by Search and ResultCount and read by BindRow, recordCount
        /// and data. It starts as the empty three-column table from NewTable.
        /// </summary>
        private DataTable sdt;
        /// <summary>
        /// Set by Insert, GetInsertSQL and ResultCount. Insert stores the serial in Key and the
        /// affected row count, or -1, in Execute.
        /// </summary>
        public Result _result;

        /// <summary>
        /// Holds the last statement built by the methods that assign it. Search(), ResultCount, Sum
        /// and RecordCount build into a local of the same name, so this field keeps its earlier
        /// text after them.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// Raw text appended after " order by " in both Search overloads and ResultCount; empty
        /// means no ordering.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, replaces protocols.* as the select list in both Search overloads;
        /// ResultCount ignores it.
        /// </summary>
        public string Condition = string.Empty;

        /// <summary>
        /// Supplies ReplaceInputedString, which is applied to every value set through a property or
        /// loaded by BindRow.
        /// </summary>
        private Utility utt = new Utility();

		#region 属性定义

        private string _serial;
                
                
        /// <summary>
        /// The getter maps null to "", so callers cannot see whether the field is set. The setter
        /// ignores null, so only ClearFields or setKey can return the field to null; any other
        /// value passes through ReplaceInputedString first.
        /// </summary>
        public virtual string serial
        {
            get { if(this._serial != null)return this._serial; else return ""; }
            set { if(value != null)this._serial = utt.ReplaceInputedString(value); }
        }
        private string _computer_guid;
                
                
        /// <summary>
        /// Same null handling as serial.
        /// </summary>
        public virtual string computer_guid
        {
            get { if(this._computer_guid != null)return this._computer_guid; else return ""; }
            set { if(value != null)this._computer_guid = utt.ReplaceInputedString(value); }
        }
        private string _protocols_type;
                
                
        /// <summary>
        /// Same null handling as serial.
        /// </summary>
        public virtual string protocols_type
        {
            get { if(this._protocols_type != null)return this._protocols_type; else return ""; }
            set { if(value != null)this._protocols_type = utt.ReplaceInputedString(value); }
        }
        
        /// <summary>
        /// Zero when no table is held; otherwise the number of rows from the last fill.
        /// </summary>
        public virtual int recordCount
        {
            get
            {
                if (sdt == null)
                    return 0;
                else
                    return sdt.Rows.Count;
            }
        }
        /// <summary>
        /// If sdt is null, which only happens after assigning null here, the getter returns a new
        /// empty table each time without storing it.
        /// </summary>
        public virtual System.Data.DataTable data
        {
            get
            {
                if (sdt == null)
                    return NewTable();
                else
                    return sdt;
            }
            set
            {
                sdt = value;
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
            get
            {
                return _result;
            }
        }
        #endregion
        /// <summary>
        /// Starts with an empty table so Search and ResultCount have a target to fill before any
        /// data is assigned.
        /// </summary>
        public Protocols(DBAdapter db)
        {
            this.DB = db;
            sdt = NewTable();
        }
        
        #region 自动生成
        
        /// <summary> 
        /// 函数名称：Insert
        /// 功能：将数据所有的属性作为记录插入表中.
        /// 返回Integer类型影响的记录数,否则返回-1   
        /// </summary> 
        public virtual int Insert()
        {
             // A missing or empty serial gets a new GUID string so the inserted row always has a
             // key. The generated value stays in _serial until cleared and is reported through
             // _result.Key.
             if(_serial==null || _serial=="")
                _serial=System.Guid.NewGuid().ToString();
            _result = new Result();

            _result.Key = _serial;

            sql = "insert into protocols (";            
            sql = sql + "serial,";
            sql = sql + "computer_guid,";
            sql = sql + "protocols_type";
            sql = sql + ") values (";
            // Null fields concatenate as empty text, so unset columns are written as N''.
            sql = sql + "N'"+_serial+"',";
            sql = sql + "N'"+_computer_guid+"',";
            sql = sql + "N'"+_protocols_type+"'";
            sql = sql + ");";
            
            
            try
            {
                // Clearing here is possible because the statement text is already built; the
                // fields end up cleared whether or not the execute below throws.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception ex)
            {
                // Logged only in debug mode on a non-Base database type; the caller gets -1 either
                // way.
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Insert Protocols failed ").LogTextError(ex);
                _result.Execute = -1;
                return _result.Execute;
            }
        }
        /// <summary> 
        /// 函数名称：GetInsertSQL
        /// 功能：生成将数据所有的属性作为记录插入表中的SQL语句.
        /// 返回String类型SQL语句   
        /// </summary> 
        public virtual string GetInsertSQL()
        {
             // Same key rule as Insert, but nothing is executed or cleared. The generated GUID
             // therefore stays in _serial, and repeated calls reuse it.
             if(_serial==null || _serial=="")
                _serial=System.Guid.NewGuid().ToString();
            _result = new Result();

            _result.Key = _serial;

            sql = "insert into protocols (";            
            sql = sql + "serial,";
            sql = sql + "computer_guid,";
            sql = sql + "protocols_type";
            sql = sql + ") values (";
            sql = sql + "N'"+_serial+"',";
            sql = sql + "N'"+_computer_guid+"',";
            sql = sql + "N'"+_protocols_type+"'";
            sql = sql + ");";            
            return sql;            
        }
        /// <summary> 
        /// 函数名称：Update
        /// 功能：以serial为条件,更新记录的所有非空属性.
        /// 返回Integer类型影响的记录数,否则返回-1   
        /// </summary> 
        public virtual int Update()
        {
            // i counts the columns added to the SET list; zero means there is nothing to update.
            int i = 0;
            sql = "Update protocols set ";
                // Only non-null fields go into the SET list, each followed by a comma; serial is
                // also written back to the value it is matched on.
                if (_serial != null)
                {
                 sql = sql + "serial=";                 
                 sql = sql + "N'"+_serial+"',";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 sql = sql + "computer_guid=";                 
                 sql = sql + "N'"+_computer_guid+"',";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 sql = sql + "protocols_type=";                 
                 sql = sql + "N'"+_protocols_type+"',";
                    i ++;
                }
                // Drops the trailing comma. For example, with only computer_guid set to g this
                // gives "Update protocols set computer_guid=N'g'".
                if (i >= 1)
                    sql = sql.Substring(0, (sql.Length - 1));
                                        
            try
            {
                if (i >= 1)
                {
                    // The row is selected by _serial, which is read here before ClearFields wipes
                    // it on the next line.
                    sql = sql + "  where serial = '" + _serial + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no fields set, nothing is sent to the database and -1 is returned.
                    if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                        new ExecuteSQLCommandException(" Update Protocols failed ").LogTextError();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Update Protocols failed ").LogTextError(ex);
                return -1;
            }
        }

        /// <summary> 
        /// 函数名称：GetUpdateSQL
        /// 功能：生成以serial为条件,更新记录的所有非空属性的SQL语句.
        /// 返回String类型SQL语句   
        /// </summary> 
        public virtual string GetUpdateSQL()
        {
            // Mirrors Update without executing or clearing. With no fields set it returns the bare
            // "Update protocols set " text with no where clause.
            int i = 0;
            sql = "Update protocols set ";
                if (_serial != null)
                {
                 sql = sql + "serial=";
                 sql = sql + "N'" + _serial + "',";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 sql = sql + "computer_guid=";
                 sql = sql + "N'" + _computer_guid + "',";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 sql = sql + "protocols_type=";
                 sql = sql + "N'" + _protocols_type + "',";
                    i ++;
                }
                if (i >= 1)
                    sql = sql.Substring(0, (sql.Length - 1));
            if (i >= 1)
            {
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }         
            return sql;
        }
        /// <summary> 
        /// 函数名称：Delete
        /// 功能：将数据所有的属性作为条件,删除记录.
        /// 返回Integer类型影响的记录数,否则返回-1   
        /// </summary> 
        public virtual int Delete()
        {
            // lsSql collects an " And  column=N'value'" piece for each non-null field;
            // getWhereString later removes the leading And.
            int i = 0;
            string lsSql = string.Empty;
            sql = "Delete From protocols ";
                if (_serial != null)
                {
                 lsSql = lsSql + " And  serial=";
                 lsSql = lsSql + "N'"+_serial+"'";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 lsSql = lsSql + " And  computer_guid=";
                 lsSql = lsSql + "N'"+_computer_guid+"'";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 lsSql = lsSql + " And  protocols_type=";
                 lsSql = lsSql + "N'"+_protocols_type+"'";
                    i ++;
                }
                                        
            try
            {
                // Refuses to run without at least one condition, since "Delete From protocols"
                // alone would remove every row.
                if (i >= 1)
                {
                    lsSql = getWhereString(lsSql);
                    sql = sql + " where " + lsSql + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                        new ExecuteSQLCommandException(" Delete Protocols failed ").LogTextError();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Delete Protocols failed ").LogTextError(ex);
                return -1;
            }
        }
        /// <summary> 
        /// 函数名称：GetDeleteSQL
        /// 功能：生成将数据所有的属性作为条件,删除记录的SQL语句.
        /// 返回String类型SQL语句   
        /// </summary> 
        public virtual string GetDeleteSQL()
        {
            // Builds the same statement as Delete, but returns an empty string instead of -1 when
            // no field is set.
            int i = 0;
            string lsSql = string.Empty;
            sql = "Delete From protocols ";
                if (_serial != null)
                {
                 lsSql = lsSql + " And  serial=";
                 lsSql = lsSql + "N'" + _serial + "'";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 lsSql = lsSql + " And  computer_guid=";
                 lsSql = lsSql + "N'" + _computer_guid + "'";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 lsSql = lsSql + " And  protocols_type=";
                 lsSql = lsSql + "N'" + _protocols_type + "'";
                    i ++;
                }
            if (i >= 1)
            {
                lsSql = getWhereString(lsSql);
                sql = sql + " where " + lsSql + ";";
            }         
            else
                sql = string.Empty;
            return sql;
        }
        /// <summary> 
        /// 函数名称：Search
        /// 功能：将数据所有的属性作为条件,搜索记录.
        /// 返回Datatable类型记录   
        /// </summary> 
        public virtual System.Data.DataTable Search()
        {
            int i = 0;
            string lsSql = string.Empty;
            // This local shadows the sql field, so the field is not updated by this search.
            string sql = String.Empty;
            if (Condition.Length > 0)
            {
                // Condition replaces the select list. The missing trailing space does no harm
                // because the where and order by pieces start with a space.
                sql = "Select " + Condition + " From protocols";
            }
            else
            {
                sql = "Select protocols.*  From protocols ";
            }
                if (_serial != null)
                {
                 lsSql = lsSql + " And  serial=";
                 lsSql = lsSql + "N'"+_serial+"'";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 lsSql = lsSql + " And  computer_guid=";
                 lsSql = lsSql + "N'"+_computer_guid+"'";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 lsSql = lsSql + " And  protocols_type=";
                 lsSql = lsSql + "N'"+_protocols_type+"'";
                    i ++;
                }
            // All set fields are ANDed together; with none set, every row is selected.
            if (i >= 1)
            {
                lsSql = getWhereString(lsSql);
                sql = sql + " where " + lsSql + " ";
            }
            if (OrderBy.Length > 0)
            {
                sql = sql + " order by " + OrderBy;
            }
            try
            {
                // Fields are cleared after the statement is built and before the fill, so they
                // stay null if the fill fails.
                ClearFields();
                DB.GetDataTable("Protocols", sql, sdt);
                // Exactly one row is loaded back into the fields, so a search by serial can be
                // followed by Update. Zero or several rows leave the fields null.
                if (sdt.Rows.Count == 1)
                    BindRow(0);
            }
            catch(Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Search Protocols failed ").LogTextError(ex);
            }
            // On failure the table is returned as the fill left it; no error value is reported.
            return sdt;

        }
        /// <summary>
        /// Copies row i into the fields after clearing them; throws when i is not a valid row
        /// index.
        /// </summary>
        public virtual void BindRow(int i)
        {
            ClearFields();
            // A database NULL arrives as DBNull.Value, which is not null, so its ToString gives ""
            // and the field becomes empty rather than null.
            if (sdt.Rows[i]["serial"] != null)
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            if (sdt.Rows[i]["computer_guid"] != null)
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            if (sdt.Rows[i]["protocols_type"] != null)
                _protocols_type = utt.ReplaceInputedString(sdt.Rows[i]["protocols_type"].ToString());

        }
        /// <summary>
        /// Inserts when no row has this serial and otherwise updates that row with the current
        /// field values. An empty serial goes straight to Insert, which generates a GUID key.
        /// </summary>
        public virtual int InsertUpdate(string serial)
        {
            int i = 0;
            if (serial == null || serial.Length == 0)
            {
                return Insert();
            }
            string sql = "";
            // The Oracle client has no TOP, so rownum limits the rows instead; only zero versus
            // non-zero matters below.
            if(DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from protocols where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from protocols where serial = '" + serial.Replace("'", "''") + "' ";
            }
            try
            {
                // Any failure of the existence check is swallowed and leaves i at 0, which chooses
                // Insert.
                i = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception ex)
            {
            }
            if (i == 0)
            {
                // Quotes are doubled here and the result is stored directly into _serial, not
                // through the property, so ReplaceInputedString is not applied.
                _serial = serial.Replace("'", "''");
                return Insert();
            }
            else
            {
                _serial = serial.Replace("'", "''");
                return Update();
            }
        }
        /// <summary>
        /// Makes the same decision as InsertUpdate and still runs the existence query against the
        /// database, but returns the chosen statement instead of executing it.
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {
            int i = 0;
            if (serial == null || serial.Length == 0)
            {
                return GetInsertSQL();
            }
            string sql = "";
            if(DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from protocols where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from protocols where serial = '" + serial.Replace("'", "''") + "' ";
            }
            try
            {
                i = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception ex)
            {
            }
            if (i == 0)
            {
                _serial = serial.Replace("'", "''");
                return GetInsertSQL();
            }
            else
            {
                _serial = serial.Replace("'", "''");
                return GetUpdateSQL();
            }
        }
        /// <summary>
        /// 清除属性值
        /// </summary>
        public virtual void ClearFields()
        {
                // Null marks a field as absent for every SQL builder, unlike the empty string the
                // getters return.
                _serial = null;
                _computer_guid = null;
                _protocols_type = null;
        }
        /// <summary>
        /// 设置提交关键字
        /// </summary>
        /// <param name="key">关键字</param>
        public virtual void setKey(String key)
        {
               // Sets the key with single quotes doubled, bypassing the property's
               // ReplaceInputedString; null clears it.
               _serial = (key == null) ? null : key.Replace("'", "''");
        }
        /// <summary>
        /// 绑定columnName列值等于value的第一行到属性
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="value">列值</param>
        /// <returns>找到返回0,否则返回-1</returns>
        public virtual int BindRow(String columnName, String value)
        {
            // Fields are cleared even when no row matches, so a -1 result also leaves the object
            // empty.
            ClearFields();
            int Rtn = -1;
            if (sdt == null)
                return Rtn;
            for (int i = 0; i < sdt.Rows.Count; i++)
            {
                // Compares the cell's text and stops at the first match. An unknown columnName
                // makes the DataRow indexer throw.
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    BindRow(i);
                    Rtn = 0;
                    break;
                }
            }
            return Rtn;
        }

        /// <summary>
        /// 根据选择条件更新记录的所有非空属性
        /// </summary>
        /// <param name="Where">选择条件,为null时以serial为条件</param>
        /// <returns>影响的记录数,否则返回-1</returns>
        public virtual int Update(string Where)
        {
            // Builds the same SET list as Update(). A non-null Where is appended as written, while
            // null falls back to the serial condition.
            int i = 0;
            sql = "update protocols set ";
                if (_serial != null)
                {
                 sql = sql + "serial=";
                 sql = sql + "N'"+_serial+"',";
                    i ++;
                }
                if (_computer_guid != null)
                {
                 sql = sql + "computer_guid=";
                 sql = sql + "N'"+_computer_guid+"',";
                    i ++;
                }
                if (_protocols_type != null)
                {
                 sql = sql + "protocols_type=";
                 sql = sql + "N'"+_protocols_type+"',";
                    i ++;
                }
                if (i >= 1)
                    sql = sql.Substring(0, (sql.Length - 1));

            try
            {
                if (i >= 1)
                {
                    if (Where != null)
                        sql = sql + " where " + Where;
                    else
                        sql = sql + "  where serial = '" + _serial + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                        new ExecuteSQLCommandException(" Update Protocols failed ").LogTextError();
                    return -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Update Protocols failed ").LogTextError(ex);
                return -1;
            }
        }

        /// <summary>
        /// 执行查询后返回记录数和指定列的值
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="iRow">行号</param>
        /// <returns>记录数和指定列和行的值</returns>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            // These defaults mean "no data": Execute stays 0 and Key null unless row iRow exists.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int i = 0;
            string lsSql = string.Empty;
            string sql = string.Empty;
                // Always selects protocols.* regardless of Condition. Unlike Search it does not
                // clear or bind fields, so the object keeps its values for another call.
                sql = "select protocols.*  from protocols ";
                if (_serial != null)
                {
                    lsSql = lsSql + " And  serial=";
                    lsSql = lsSql + "N'"+_serial+"'";
                    i ++;
                }
                if (_computer_guid != null)
                {
                    lsSql = lsSql + " And  computer_guid=";
                    lsSql = lsSql + "N'"+_computer_guid+"'";
                    i ++;
                }
                if (_protocols_type != null)
                {
                    lsSql = lsSql + " And  protocols_type=";
                    lsSql = lsSql + "N'"+_protocols_type+"'";
                    i ++;
                }
            if (i >= 1)
            {
                lsSql = getWhereString(lsSql);
                sql = sql + " where " + lsSql + " ";
            }
            if (OrderBy.Length > 0)
            {
                sql = sql + " order by " + OrderBy;
            }
            try
            {
                DB.GetDataTable("protocols", sql, sdt);
                
                // Requires iRow to be inside the result. For example, 3 rows with iRow 2 gives
                // Execute 3 and Key from the third row, while iRow 3 leaves Execute at 0.
                if (sdt.Rows.Count >= (iRow + 1))
                {
                    _result.Execute = sdt.Rows.Count;
                    if (sdt.Rows[iRow][columnName] != null)
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                }
            }
            catch(Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Count Protocols failed ").LogTextError(ex);
            }
            return _result; 
        }

        /// <summary>
        /// 根据选择条件对列求和
        /// </summary>
        /// <param name="columnName">将columnName列求和</param>
        /// <param name="Where">选择条件</param>
        /// <returns>求和值</returns>
        public virtual int Sum(string columnName, string Where)
        {
            // A missing column name returns 0 without running a query.
            int i = 0;
            if (columnName == null || columnName.Length == 0)
            {
                return 0;
            }
            // Where is appended as written, so the caller supplies the full condition.
            string sql = " select sum(" + columnName + ") from protocols" + " where " + Where;
            try
            {
                // Convert.ToInt32 rounds a fractional sum to the nearest int with ties to even, so
                // 2.5 becomes 2. Any failure is swallowed and yields 0, and a NULL sum over no
                // matching rows also ends as 0.
                i = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception ex)
            {
            }
            return i;
        }
        /// <summary>
        /// 根据选择条件汇总记录条数
        /// </summary>
        /// <param name="Where">选择条件</param>
        /// <returns>记录数</returns>
        public virtual int RecordCount(string Where)
        {
            int i = 0;
            // An empty condition returns 0 rather than counting the whole table.
            if (Where == null || Where.Length == 0)
            {
                return 0;
            }
            string sql = " select count(*) from protocols" + " where " +Where;
            try
            {
                i = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception ex)
            {
            }
            return i;
        }
        /// <summary>
        /// 根据选择条件更新内容
        /// </summary>
        /// <param name="Conditions">更新内容条件</param>
        /// <param name="Where">选择条件</param>
        public virtual int Update(string Conditions, string Where)
        {
            int ret = 0;
            try
            {
                // Conditions is the raw SET text; an empty string returns -1 without touching the
                // database.
                if (Conditions != "")
                {
                    sql = "update protocols set " + Conditions  + " where " + Where;
                    // Clears the fields even though they take no part in this statement, as the
                    // other executing methods do.
                    ClearFields();
                    ret = DB.ExecuteNonQuery(sql);
                }
                else
                    ret = -1;
            }
            catch(Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Update Protocols failed ").LogTextError(ex);
                ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// 根据选择条件搜寻记录
        /// </summary>
        /// <param name="Where">选择条件</param>
        /// <returns>根据选择条件的记录</returns>
        public virtual System.Data.DataTable Search(string Where)
        {
            if (Condition.Length > 0)
            {
                sql = "select " + Condition + " from protocols";
            }
            else
            {
                sql = "select protocols.*  from protocols ";
            }
            // An empty Where selects every row. The fields are ignored in this query, but they are
            // still cleared and, on a single-row result, reloaded.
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
                DB.GetDataTable("protocols", sql, sdt);
                if (sdt.Rows.Count == 1)
                    this.BindRow(0);
            }
            catch(Exception ex)
            {
                if (DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Base))
                    new ExecuteSQLCommandException(" Search Protocols failed ").LogTextError(ex);
            }
            return sdt;
        }

        /// <summary> 
        /// 函数名称：Newtable
        /// 功能：生成一个新表.   
        /// </summary> 
        public virtual System.Data.DataTable NewTable()
        {
            // Column names match those read by BindRow and written by Insert, and all are typed as
            // string.
            System.Data.DataTable sdt1 = new System.Data.DataTable();

            DataColumn DC = new DataColumn("serial");
            DC.DataType = typeof(string);
            sdt1.Columns.Add(DC);
            DataColumn DC1 = new DataColumn("computer_guid");
            DC1.DataType = typeof(string);
            sdt1.Columns.Add(DC1);
            DataColumn DC2 = new DataColumn("protocols_type");
            DC2.DataType = typeof(string);
            sdt1.Columns.Add(DC2);
            return sdt1;
        }
        #endregion
        /// <summary>
        /// Removes the leading And from a condition list. Replace only acts on the span before the
        /// first '=', which holds just the first column name, so " And  serial=N'a' And
        /// computer_guid=N'b'" becomes "  serial=N'a' And  computer_guid=N'b'". Callers use it only
        /// when at least one condition exists, so an '=' is present.
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder where_handle;
            where_handle = new StringBuilder(Where);
            return where_handle.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
    }
}
