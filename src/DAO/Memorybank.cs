/*
 * Maps records of the memorybank table to six string fields and builds SQL text from them, which
 * it runs through the DBAdapter given to the constructor. A null field counts as unset: Update
 * writes only the fields that are set, while Delete, Search and ResultCount turn each set field
 * into an equality test joined by And. Insert, Update, Delete and both Search overloads clear the
 * fields before executing, so they must be set again before the next call. The GetXxxSQL methods
 * build the same text without running it or clearing anything. Search loads rows into the shared
 * table sdt, and when exactly one row comes back, BindRow copies it into the fields.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BelbeTraSystem.Data;
using BelbeTra.DAL;
namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Memorybank 的摘要说明
	/// </summary>
	public class Memorybank : IData
	{
		#region 属性与应用关系
                /// <summary>
                /// 数据库访问对象
                /// </summary>
                private DBAdapter DB;
                /// <summary>
                /// Set to 6 by the constructor, matching the six column fields declared below.
                /// </summary>
                public int Count;
                /// <summary>
                /// 查询结果表
                /// </summary>
                private DataTable sdt;
                /// <summary>
                /// 执行结果
                /// </summary>
                public Result _result;
                /// <summary>
                /// Backing fields for the six memorybank columns, where null means unset. The SQL
                /// builders skip a null field, Insert writes it as an empty quoted string, and the
                /// public getters report it as an empty string, so reading a property cannot tell
                /// unset from empty.
                /// </summary>
                private string _serial;
                private string _computer_guid;
                private string _memory_bank;
                private string _memory_type;
                private string _memory_size;
                private string _memory_speed;
                /// <summary>
                /// Shared Utility instance. Every property setter, setKey and BindRow pass values
                /// through its ReplaceInputedString before storing them, so the fields hold its
                /// output rather than the raw text.
                /// </summary>
                Utility utt=new Utility();
                /// <summary>
                /// serial : 
                /// ObjectName : serial
                /// Property : serial
                /// </summary>
                public virtual string serial 
                {
                        // Reports an unset serial as an empty string, but the backing field stays
                        // null, so the SQL builders still leave serial out.
                        get 
                        {
                                if (_serial!= null) 
                                {
                                        return _serial;
                                }    
                                return "";
                        }
                        set
                        {
                                // A null assignment is ignored rather than clearing the field, so
                                // only ClearFields or setKey(null) can return serial to the unset
                                // state.
                                if (value!= null) 
                                {
                                        // Stores the result of ReplaceInputedString rather than
                                        // the raw input; any non-null result marks serial as set
                                        // for the SQL builders.
                                        _serial = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// computer_guid : 
                /// ObjectName : computer_guid
                /// Property : computer_guid
                /// </summary>
                public virtual string computer_guid 
                {
                        // Same pattern as serial: an unset computer_guid reads as an empty string
                        // while its field stays null.
                        get 
                        {
                                if (_computer_guid!= null) 
                                {
                                        return _computer_guid;
                                }    
                                return "";
                        }
                        // As in every property of this class, a null assignment is ignored and
                        // leaves the previous value in place.
                        set
                        {
                                if (value!= null) 
                                {
                                        // Once set, computer_guid appears in the SET list of
                                        // Update and in the conditions of Delete, Search and
                                        // ResultCount.
                                        _computer_guid = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_bank : 
                /// ObjectName : memory_bank
                /// Property : memory_bank
                /// </summary>
                public virtual string memory_bank 
                {
                        // Unset memory_bank reads as an empty string; the null field is what the
                        // builders test.
                        get 
                        {
                                if (_memory_bank!= null) 
                                {
                                        return _memory_bank;
                                }    
                                return "";
                        }
                        set
                        {
                                // Null is ignored here too, so an assignment can only set
                                // memory_bank, never unset it.
                                if (value!= null) 
                                {
                                        // Filtered through ReplaceInputedString before it is
                                        // stored and later placed inside N'...' quotes by the
                                        // builders.
                                        _memory_bank = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_type : 
                /// ObjectName : memory_type
                /// Property : memory_type
                /// </summary>
                public virtual string memory_type 
                {
                        // Returns an empty string for an unset memory_type, with the same null
                        // test as the other properties.
                        get 
                        {
                                if (_memory_type!= null) 
                                {
                                        return _memory_type;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null; use ClearFields to make memory_type unset again.
                                if (value!= null) 
                                {
                                        _memory_type = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_size : 
                /// ObjectName : memory_size
                /// Property : memory_size
                /// </summary>
                public virtual string memory_size 
                {
                        // memory_size is held as text like every other column, so no numeric check
                        // or conversion happens here.
                        get 
                        {
                                if (_memory_size!= null) 
                                {
                                        return _memory_size;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null, as the other setters do.
                                if (value!= null) 
                                {
                                        _memory_size = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_speed : 
                /// ObjectName : memory_speed
                /// Property : memory_speed
                /// </summary>
                public virtual string memory_speed 
                {
                        // Unset memory_speed reads as an empty string.
                        get 
                        {
                                if (_memory_speed!= null) 
                                {
                                        return _memory_speed;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null, as the other setters do.
                                if (value!= null) 
                                {
                                        _memory_speed = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// 更新时查询的语句
                /// </summary>
                public string sql=string.Empty;
                /// <summary>
                /// 记录排序条件
                /// </summary>
                public string OrderBy=string.Empty;
                /// <summary>
                /// Select 后跟随的查询列名,如： "sum(section_num) as summary_section_num"
                /// </summary>
                public string Condition=string.Empty;
                        /// <summary>
                        /// 构造函数。创建获取记录需要的表结构
                        /// </summary>
                        public Memorybank(DBAdapter db)
                        {
                                // Count is fixed at 6 here, and DB is kept for every query and
                                // command below.
                                Count=6;
                                DB=db;
                                // Starts sdt as an empty table with the six string columns, so
                                // recordCount is 0 and data returns a usable table before any
                                // search runs.
                                sdt=NewTable();
                        }
                        /// <summary>
                        /// 记录数
                        /// </summary>
                        public virtual int recordCount { 
                                // Row count of whatever table sdt holds, normally the rows loaded
                                // by the last Search or ResultCount; 0 only when sdt has been set
                                // to null through data.
                                get
                                {
                                        if(sdt!=null)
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
                        /// 数据表结果
                        /// </summary>
                        public virtual DataTable data{ 
                                get
                                {
                                        // When sdt is null, a fresh empty six-column table is
                                        // returned but not stored, so sdt stays null and each read
                                        // builds a new table.
                                        if(sdt!=null)
                                        {
                                                return sdt;
                                        }
                                        else
                                        {
                                                return NewTable();
                                        }
                                }
                                // Replaces the table that recordCount, BindRow and later searches
                                // work on. BindRow(int) reads columns by the six names from
                                // NewTable, so an assigned table needs those columns for binding
                                // to work.
                                set
                                {
                                        sdt=value;
                                }
                        }
                        /// <summary>
                        /// DBAdapter对象
                        /// </summary>
		        public virtual DBAdapter DBAdapter
		        {
			        // Exposes the adapter passed to the constructor; DB is private and set only
			        // there, so it cannot be swapped later.
			        get
			        {
				        return DB;
			        }
		        }
                        /// <summary>
                        /// 执行结果
                        /// </summary>
		        public virtual Result result
		        {
			        // Null until Insert, GetInsertSQL or ResultCount first creates a Result. Each
			        // of those calls replaces it, while Update and Delete leave it as it was.
			        get
			        {
				        return _result;
			        }
		        }
		        /// <summary>
                        /// 插入
                        /// </summary>
                        public virtual int Insert()
                        {
                                // A null or empty serial gets a new GUID string, so the row always
                                // has a key and the caller can read it back from result.Key.
                                if(_serial==null||_serial=="")
                                {
                                        _serial = System.Guid.NewGuid().ToString();
                                }
                                // A fresh Result is created for each call, so result reflects only
                                // this insert.
                                _result = new Result();
                                _result.Key=_serial;
                                // Each value is wrapped as N'...', and a null field concatenates
                                // as empty text, so an unset column is written as N'' rather than
                                // SQL NULL. Example: with only memory_size set to 8, the values
                                // become the generated GUID, then N'', N'', N'', N'8', N''.
                                sql="insert into memorybank (" + 
                                        "serial,computer_guid,memory_bank,memory_type,memory_size,memory_speed" +
                                        ") values (" + 
                                        "N'"+_serial+"',N'"+_computer_guid+"',N'"+_memory_bank+"',N'"+_memory_type+"',N'"+_memory_size+"',N'"+_memory_speed+"'" +
                                        ");";
                                try
                                {
                                        // The fields are cleared after the SQL text is built but
                                        // before it runs, so they end up null whether the
                                        // statement succeeds or throws. The key survives only in
                                        // result.Key.
                                        ClearFields();
                                        // Execute stores whatever DB.ExecuteNonQuery returns, and
                                        // the same number is returned to the caller.
                                        _result.Execute=DB.ExecuteNonQuery(sql);
                                        return _result.Execute;
                                }
                                catch(Exception e)
                                {
			                // Failures are logged only when the adapter is in debug mode and its
			                // database type is not DEMO; otherwise the exception produces no log
			                // entry.
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Insert Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
			                // -1 marks failure both in result.Execute and in the return value, and
			                // result.Key still holds the serial that was attempted.
			                _result.Execute= -1;
			                return _result.Execute;
                                }
        }

        /// <summary>
        /// 插入
        /// </summary>
        public virtual string GetInsertSQL()
        {
            // Builds the same INSERT text as Insert without executing it. It still gives a blank
            // serial a GUID and replaces result, but does not clear the fields, so a later Insert
            // reuses the same serial.
            if (_serial == null || _serial == "")
            {
                _serial = System.Guid.NewGuid().ToString();
            }
            _result = new Result();
            _result.Key = _serial;
            sql = "insert into memorybank (" +
                    "serial,computer_guid,memory_bank,memory_type,memory_size,memory_speed" +
                    ") values (" +
                    "N'" + _serial + "',N'" + _computer_guid + "',N'" + _memory_bank + "',N'" + _memory_type + "',N'" + _memory_size + "',N'" + _memory_speed + "'" +
                    ");";
            // The text is returned and also kept in the public sql field until the next builder
            // overwrites it.
            return sql;
        }

        /// <summary>
                /// 更新
                /// </summary>
                public virtual int Update()
                {
                        // i counts the fields that are set. Every set field, serial included, adds
                        // col=N'value', to the SET list.
                        int i=0;
                        sql="Update memorybank set ";
                        if(_serial!=null)
                        {
                                // serial goes into the SET list as well as the WHERE, so a matched
                                // row has its serial set to the same value.
                                sql+="serial=";
                                sql=sql+"N'"+_serial+"',";
                                i=i+1;
                        }
                        if(_computer_guid!=null)
                        {
                                sql+="computer_guid=";
                                sql=sql+"N'"+_computer_guid+"',";
                                i=i+1;
                        }
                        if(_memory_bank!=null)
                        {
                                sql+="memory_bank=";
                                sql=sql+"N'"+_memory_bank+"',";
                                i=i+1;
                        }
                        if(_memory_type!=null)
                        {
                                sql+="memory_type=";
                                sql=sql+"N'"+_memory_type+"',";
                                i=i+1;
                        }
                        if(_memory_size!=null)
                        {
                                sql+="memory_size=";
                                sql=sql+"N'"+_memory_size+"',";
                                i=i+1;
                        }
                        if(_memory_speed!=null)
                        {
                                sql+="memory_speed=";
                                sql=sql+"N'"+_memory_speed+"',";
                                i=i+1;
                        }
                        if(i >= 1)
                        {
                                // Drops the trailing comma. Example: with only serial a and
                                // memory_size 8 set, this gives Update memorybank set
                                // serial=N'a',memory_size=N'8' before the WHERE is added.
                                sql=sql.Substring(0, sql.Length - 1);
                        }
                        try
                        {
                                if(i >= 1)
                                {
                                        // The row is chosen by _serial, quoted without the N
                                        // prefix. When _serial is null the test becomes serial =
                                        // '', which matches only rows whose serial equals the
                                        // empty string.
                                        sql=sql+"  where serial = '"+_serial+"' ;";
                                        // Clearing comes after the WHERE is built from _serial but
                                        // before execution, so the fields are null afterwards even
                                        // if the statement fails.
                                        ClearFields();
                                        // Returns the adapter's ExecuteNonQuery result directly;
                                        // unlike Insert, result is not touched.
                                        return DB.ExecuteNonQuery(sql);
                                }
                                else
                                {
			                // With no field set there is nothing to update: no statement runs, and
			                // -1 is returned after the same debug-only logging used for thrown
			                // errors.
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Update Memorybank failed ");
				                executeSql.LogTextError();
			                }
                                        return -1;
                                }
                        }
                        catch (Exception e)
                        {
			                // Execution errors are also reported as -1, logged only in debug mode
			                // outside DEMO.
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Update Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                                        return -1;
                        }
                }

                /// <summary>
                /// Builds the same UPDATE text as Update without running it or clearing the fields.
                /// When no field is set, the returned text is only the 'Update memorybank set '
                /// prefix.
                /// </summary>
                public virtual string GetUpdateSQL()
                {
                        int i = 0;
                        sql = "Update memorybank set ";
                        if (_serial != null)
                        {
                                sql += "serial=";
                                sql = sql + "N'" + _serial + "',";
                                i = i + 1;
                        }
                        if (_computer_guid != null)
                        {
                                sql += "computer_guid=";
                                sql = sql + "N'" + _computer_guid + "',";
                                i = i + 1;
                        }
                        if (_memory_bank != null)
                        {
                                sql += "memory_bank=";
                                sql = sql + "N'" + _memory_bank + "',";
                                i = i + 1;
                        }
                        if (_memory_type != null)
                        {
                                sql += "memory_type=";
                                sql = sql + "N'" + _memory_type + "',";
                                i = i + 1;
                        }
                        if (_memory_size != null)
                        {
                                sql += "memory_size=";
                                sql = sql + "N'" + _memory_size + "',";
                                i = i + 1;
                        }
                        if (_memory_speed != null)
                        {
                                sql += "memory_speed=";
                                sql = sql + "N'" + _memory_speed + "',";
                                i = i + 1;
                        }
                        if (i >= 1)
                        {
                                sql=sql.Substring(0, sql.Length - 1);
                                // The WHERE is added in the same branch as the comma trim, so it
                                // appears only when at least one column was listed, and it keys on
                                // _serial as Update does.
                                sql = sql + "  where serial = '" + _serial + "'   ;";
                        }
                        return sql;
                }

                /// <summary>
                /// 删除
                /// </summary>
                public virtual int Delete()
                {
                        // Each set field adds ' And  col=N'value'', so every set field narrows the
                        // match and all of them must hold for a row to be deleted.
                        int i=0;
                        string Conditions=string.Empty;
                        sql="Delete From memorybank ";
                        if(_serial!=null)
                        {
                                Conditions+=" And  serial=";
                                Conditions=Conditions+"N'"+_serial+"'";
                                i=i+1;
                        }
                        if(_computer_guid!=null)
                        {
                                Conditions+=" And  computer_guid=";
                                Conditions=Conditions+"N'"+_computer_guid+"'";
                                i=i+1;
                        }
                        if(_memory_bank!=null)
                        {
                                Conditions+=" And  memory_bank=";
                                Conditions=Conditions+"N'"+_memory_bank+"'";
                                i=i+1;
                        }
                        if(_memory_type!=null)
                        {
                                Conditions+=" And  memory_type=";
                                Conditions=Conditions+"N'"+_memory_type+"'";
                                i=i+1;
                        }
                        if(_memory_size!=null)
                        {
                                Conditions+=" And  memory_size=";
                                Conditions=Conditions+"N'"+_memory_size+"'";
                                i=i+1;
                        }
                        if(_memory_speed!=null)
                        {
                                Conditions+=" And  memory_speed=";
                                Conditions=Conditions+"N'"+_memory_speed+"'";
                                i=i+1;
                        }
                        try
                        {
                                switch( i )
                                {
                                        // With no field set there is no condition, so nothing is
                                        // deleted and -1 is returned; this method never issues a
                                        // DELETE without a WHERE.
                                        case 0:
				                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
				                {
					                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Memorybank failed ");
					                executeSql.LogTextError();
				                }
                                                return -1;
                                        default:
                                                // getWhereString removes the leading And. Example:
                                                // serial x and computer_guid y give ' And
                                                // serial=N'x' And  computer_guid=N'y'', which
                                                // becomes '   serial=N'x' And  computer_guid=N'y''
                                                // before it is placed after where.
                                                Conditions=getWhereString(Conditions);
                                                sql=sql+" where "+Conditions+";";
                                                // The fields are cleared before execution, so they
                                                // are null afterwards whether or not the delete
                                                // succeeds.
                                                ClearFields();
                                                // Returns the adapter's ExecuteNonQuery result
                                                // directly.
                                                return DB.ExecuteNonQuery(sql);
                                }
                        }
                        catch (Exception e)
                        {
				        // Thrown errors give -1 and are logged only in debug mode outside DEMO.
				        if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
				        {
					        BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Memorybank failed ");
					        executeSql.LogTextError(e);
				        }
                                return -1;
                        }
                }

                /// <summary>
                /// Builds the DELETE text from the set fields without executing it or clearing
                /// them.
                /// </summary>
                public virtual string GetDeleteSQL()
                {
                    int i = 0;
                    string Conditions = string.Empty;
                    sql = "Delete From memorybank ";
                    if (_serial != null)
                    {
                        Conditions += " And  serial=";
                        Conditions = Conditions + "N'" + _serial + "'";
                        i = i + 1;
                    }
                    if (_computer_guid != null)
                    {
                        Conditions += " And  computer_guid=";
                        Conditions = Conditions + "N'" + _computer_guid + "'";
                        i = i + 1;
                    }
                    if (_memory_bank != null)
                    {
                        Conditions += " And  memory_bank=";
                        Conditions = Conditions + "N'" + _memory_bank + "'";
                        i = i + 1;
                    }
                    if (_memory_type != null)
                    {
                        Conditions += " And  memory_type=";
                        Conditions = Conditions + "N'" + _memory_type + "'";
                        i = i + 1;
                    }
                    if (_memory_size != null)
                    {
                        Conditions += " And  memory_size=";
                        Conditions = Conditions + "N'" + _memory_size + "'";
                        i = i + 1;
                    }
                    if (_memory_speed != null)
                    {
                        Conditions += " And  memory_speed=";
                        Conditions = Conditions + "N'" + _memory_speed + "'";
                        i = i + 1;
                    }
                    // Uses the same AND-joined conditions as Delete; getWhereString is called only
                    // when at least one condition exists.
                    if (i >= 1)
                    {
                        Conditions = getWhereString(Conditions);
                        sql = sql + " where " + Conditions + ";";
                    }
                    else
                        sql = string.Empty;
                    // Returns an empty string, rather than Delete's -1, to signal that no field
                    // was set; sql is left empty too.
                    return sql;
                }

                /// <summary>
                /// 获得数据列表
                /// 设置了永久的排序属性
                /// 并且关联查询了所有的属性结果
                /// </summary>
                public virtual DataTable Search()
                {
                        // Set fields become AND-joined equality filters exactly as in Delete, and
                        // the text is built in a local string, so the public sql field is not
                        // changed.
                        int i=0;
                        string Conditions=string.Empty;
                        string strsql=string.Empty;
                        // A non-empty Condition replaces the select list, for example with an
                        // aggregate expression; otherwise every column is selected. Condition is
                        // never reset by this class, so it applies to every later Search on this
                        // object.
                        if(Condition.Length>0)
                        {
                                strsql="Select "+Condition+" From memorybank";
                        }
                        else
                        {
                                strsql="Select memorybank.*  From memorybank ";
                        }
                        if(_serial!=null)
                        {
                                Conditions+=" And  serial=";
                                Conditions=Conditions+"N'"+_serial+"'";
                                i=i+1;
                        }
                        if(_computer_guid!=null)
                        {
                                Conditions+=" And  computer_guid=";
                                Conditions=Conditions+"N'"+_computer_guid+"'";
                                i=i+1;
                        }
                        if(_memory_bank!=null)
                        {
                                Conditions+=" And  memory_bank=";
                                Conditions=Conditions+"N'"+_memory_bank+"'";
                                i=i+1;
                        }
                        if(_memory_type!=null)
                        {
                                Conditions+=" And  memory_type=";
                                Conditions=Conditions+"N'"+_memory_type+"'";
                                i=i+1;
                        }
                        if(_memory_size!=null)
                        {
                                Conditions+=" And  memory_size=";
                                Conditions=Conditions+"N'"+_memory_size+"'";
                                i=i+1;
                        }
                        if(_memory_speed!=null)
                        {
                                Conditions+=" And  memory_speed=";
                                Conditions=Conditions+"N'"+_memory_speed+"'";
                                i=i+1;
                        }
                        if(i >= 1)
                        {
                                // Strips the leading And so the WHERE starts with the first column
                                // test.
                                Conditions=getWhereString(Conditions);
                                strsql=strsql+" where "+Conditions+" ";
                        }
                        // OrderBy is appended as given and never cleared here, so it keeps
                        // ordering later searches on this object.
                        if(OrderBy.Length>0)
                        {
                                strsql=strsql+" order by "+OrderBy;

                        }
                        try
                        {
                                // The fields are cleared before the query runs, so afterwards they
                                // hold either the single matched row or nothing.
                                ClearFields();
                                // Results go into the existing sdt instance, the same table that
                                // is returned below and read by recordCount and BindRow.
                                DB.GetDataTable("Memorybank", strsql, sdt);
                                // Only a result of exactly one row is bound to the fields; with
                                // zero or several rows they stay null.
                                if (sdt.Rows.Count == 1)
                                {
                                        BindRow(0);
                                }
                        }
                        catch(Exception e)
                        {
			                // Errors are logged only in debug mode outside DEMO, and sdt is still
			                // returned to the caller.
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Search Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                        }
                        return sdt;
                }

                /// <summary>
                /// 绑定数据行
                /// </summary>
                public virtual void BindRow(int i)
                {
                        // Clears every field first and then copies the six columns of row i, which
                        // must be a valid row index in sdt.
                        ClearFields();
                        // A database NULL comes back as DBNull.Value, not null, so this check
                        // passes and the field is filled from DBNull's empty ToString text. A NULL
                        // column therefore becomes a set, empty field that a later Update writes
                        // as N''.
                        if(sdt.Rows[i]["serial"]!=null)
                        {
                                // Values pass through ReplaceInputedString, just as property
                                // assignments do.
                                _serial=utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
                        }
                        if(sdt.Rows[i]["computer_guid"]!=null)
                        {
                                _computer_guid=utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
                        }
                        if(sdt.Rows[i]["memory_bank"]!=null)
                        {
                                _memory_bank=utt.ReplaceInputedString(sdt.Rows[i]["memory_bank"].ToString());
                        }
                        if(sdt.Rows[i]["memory_type"]!=null)
                        {
                                _memory_type=utt.ReplaceInputedString(sdt.Rows[i]["memory_type"].ToString());
                        }
                        if(sdt.Rows[i]["memory_size"]!=null)
                        {
                                _memory_size=utt.ReplaceInputedString(sdt.Rows[i]["memory_size"].ToString());
                        }
                        if(sdt.Rows[i]["memory_speed"]!=null)
                        {
                                _memory_speed=utt.ReplaceInputedString(sdt.Rows[i]["memory_speed"].ToString());
                        }
                 }
                /// <summary>
                /// 插入或者更新记录
                /// </summary>
                /// <param name="serial">Memorybank.serial</param> 
                public virtual int InsertUpdate(string serial)
                {
                        // Chooses between Insert and Update by checking whether a row with this
                        // serial exists; the other fields must already be set on the object.
                        int i = 0;
                        // An empty key skips the lookup and inserts, and Insert then uses the
                        // object's current _serial or a new GUID.
                        if (serial == null || serial.Length == 0)
                        {
                                return Insert();
                        }
                        // Single quotes are doubled before the key is used in the lookup and
                        // stored in _serial. Example: a'b becomes a''b.
                        serial = serial.Replace("'", "''");

                        string sqlcmd = "";

                        // Oracle has no TOP, so rownum limits the row there, while other providers
                        // use TOP 1; either query returns a single count.
                        if (DB.ProviderName == "System.Data.OracleClient")
                        {
                                sqlcmd = " select COUNT(*) from memorybank where " + "serial = '" + serial + "' and rownum <= 1 ";
                        }
                        else
                        {
                                sqlcmd = " select  TOP 1 COUNT(*) from memorybank where " + "serial = '" + serial + "' ";
                        }

                        try
                        {
                                // Any error in the lookup or the conversion is swallowed and
                                // leaves i at 0, which leads to an insert.
                                i = Convert.ToInt32(DB.ExecuteScalar(sqlcmd));
                        }
                        catch (Exception e)
                        {
                        }
                        if (0 == i)
                        {
                                // _serial is assigned directly, bypassing ReplaceInputedString, so
                                // the escaped key is what Insert writes.
                                _serial=serial;
                                return Insert();
                        }

                        _serial=serial;
                        // An existing row is updated by serial, and the return value is Update's,
                        // including -1 when it cannot run.
                        int affectcount = Update();
                        return affectcount;
                }

                /// <summary>
                /// 插入或者更新记录
                /// </summary>
                /// <param name="serial">Memorybank.serial</param> 
                public virtual string GetInsertUpdateSql(string serial)
                {
                        // Makes the same insert-or-update choice as InsertUpdate but returns SQL
                        // text instead of executing the write. The existence check still runs
                        // against the database, and the fields are not cleared.
                        int i = 0; 
                        if (serial == null || serial.Length== 0)
                        {
                                return GetInsertSQL();
                        }
                        // Quotes are doubled here as in InsertUpdate, and the escaped key is what
                        // ends up in the returned text.
                        serial = serial.Replace("'", "''");
                        string sqlcmd = "";

                        if (DB.ProviderName == "System.Data.OracleClient")
                        {
                                sqlcmd = " select COUNT(*) from memorybank where " + "serial = '" + serial + "' and rownum <= 1 ";
                        }
                        else
                        {
                                sqlcmd = " select  TOP 1 COUNT(*) from memorybank where " + "serial = '" + serial + "' ";
                        }

                        try
                        {
                                // Lookup errors are swallowed, so a failed check yields INSERT
                                // text.
                                i = Convert.ToInt32(DB.ExecuteScalar(sqlcmd));
                        }
                        catch (Exception e)
                        {
                        }

                        if (0 == i)
                        {
                                _serial=serial;
                                return GetInsertSQL();
                        }

                        _serial=serial;
                        // For an existing serial, returns UPDATE text whose WHERE keys on the
                        // escaped serial.
                        return GetUpdateSQL();
                }

                /// <summary>
                /// 清理属性字段
                /// </summary>
                public virtual void ClearFields()
                {
                        // Resets only the six column fields to null. sql, OrderBy, Condition, sdt
                        // and result are left alone, so ordering and select lists carry over
                        // between calls.
                        _serial=null;
                        _computer_guid=null;
                        _memory_bank=null;
                        _memory_type=null;
                        _memory_size=null;
                        _memory_speed=null;
                }
                /// <summary>
                /// 设置主键
                /// </summary>	
                public virtual void setKey(string key)
                {
                      // Unlike the serial setter, a null key here does clear serial back to unset.
                      this._serial = (key == null) ? null : utt.ReplaceInputedString(key);
                }
                /// <summary>
                /// 绑定数据行
                /// </summary>
                public virtual int BindRow(string columnName,string value)
                {
                        // Clears all fields first, so a failed lookup leaves the object with no
                        // field set.
                        ClearFields();
                        int result=-1;
                        int i=0;
                        // Returns -1 when there is no table; otherwise the rows are scanned in
                        // order.
                        if(this.sdt==null){return result;}
                        for(i=0;i<this.sdt.Rows.Count;i++)
                        {
                                // Compares each cell's text with value, and the first match is
                                // bound and ends the scan. DBNull cells compare as an empty
                                // string, so a value of '' matches a NULL column. A column name
                                // absent from sdt makes the indexer throw, and this method does
                                // not catch it.
                                if(this.sdt.Rows[i][columnName].ToString()==value)
                                {
                                        BindRow(i);
                                        result=0;
                                        break;
                                }
                        }
                        // 0 when a row was bound, -1 when none matched.
                        return result;
                 }
                /// <summary>
                /// 更新
                /// </summary>
                public virtual int Update(string Where)
                {
                        // Builds the same SET list as Update(). A non-null Where replaces the
                        // serial condition and is appended as raw SQL text.
                        int i=0;
                        sql="update memorybank ";
                        sql+="set ";
                        if(_serial!=null)
                        {
                                sql+="serial=";
                                sql=sql+"N'"+_serial+"',";
                                i=i+1;
                        }
                        if(_computer_guid!=null)
                        {
                                sql+="computer_guid=";
                                sql=sql+"N'"+_computer_guid+"',";
                                i=i+1;
                        }
                        if(_memory_bank!=null)
                        {
                                sql+="memory_bank=";
                                sql=sql+"N'"+_memory_bank+"',";
                                i=i+1;
                        }
                        if(_memory_type!=null)
                        {
                                sql+="memory_type=";
                                sql=sql+"N'"+_memory_type+"',";
                                i=i+1;
                        }
                        if(_memory_size!=null)
                        {
                                sql+="memory_size=";
                                sql=sql+"N'"+_memory_size+"',";
                                i=i+1;
                        }
                        if(_memory_speed!=null)
                        {
                                sql+="memory_speed=";
                                sql=sql+"N'"+_memory_speed+"',";
                                i=i+1;
                        }
                        if(i >= 1)
                        {
                                sql=sql.Substring(0, sql.Length - 1);
                        }
                        try
                        {
                                if(i >= 1)
                                {
                                        // With Where null, the default WHERE on _serial is used;
                                        // otherwise the caller's text is used as it is, with no
                                        // semicolon added.
                                        if(Where!=null)
                                        {
                                                sql=sql+" where "+Where;
                                        }
                                        else
                                        {
                                                sql=sql+"  where serial = '"+_serial+"' ;";
                                        }
                                        // Cleared only after the statement text is complete, since
                                        // the default WHERE reads _serial.
                                        ClearFields();
                                        return DB.ExecuteNonQuery(sql);
                                }
                                else
                                {
			                // With no field set, nothing runs and -1 is returned, even when a
			                // Where was supplied.
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Update Memorybank failed ");
				                executeSql.LogTextError();
			                }
                                        return -1;
                                }
                        }
                        catch (Exception e)
                        {
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Update Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                                        return -1;
                        }
                 }
                /// <summary>
                /// 获得数据列表
                /// </summary>
                public virtual Result ResultCount(string columnName,int iRow)
                {
                        // Runs the same field-filtered, ordered query as Search, but always
                        // selects every column, ignores Condition, and leaves the fields set.
                        _result = new Result();
                        // Key null and Execute 0 are the values returned when the query fails or
                        // row iRow does not exist.
                        _result.Key=null;
                        _result.Execute=0;
                        int i=0;
                        string Conditions=string.Empty;
                        string strsql=string.Empty;
                        strsql="select memorybank.*  from memorybank ";
                        if(_serial!=null)
                        {
                                Conditions+=" And  serial=";
                                Conditions=Conditions+"N'"+_serial+"'";
                                i=i+1;
                        }
                        if(_computer_guid!=null)
                        {
                                Conditions+=" And  computer_guid=";
                                Conditions=Conditions+"N'"+_computer_guid+"'";
                                i=i+1;
                        }
                        if(_memory_bank!=null)
                        {
                                Conditions+=" And  memory_bank=";
                                Conditions=Conditions+"N'"+_memory_bank+"'";
                                i=i+1;
                        }
                        if(_memory_type!=null)
                        {
                                Conditions+=" And  memory_type=";
                                Conditions=Conditions+"N'"+_memory_type+"'";
                                i=i+1;
                        }
                        if(_memory_size!=null)
                        {
                                Conditions+=" And  memory_size=";
                                Conditions=Conditions+"N'"+_memory_size+"'";
                                i=i+1;
                        }
                        if(_memory_speed!=null)
                        {
                                Conditions+=" And  memory_speed=";
                                Conditions=Conditions+"N'"+_memory_speed+"'";
                                i=i+1;
                        }
                        if(i >= 1)
                        {
                                Conditions=getWhereString(Conditions);
                                strsql=strsql+" where "+Conditions+" ";
                        }
                        if(OrderBy.Length>0)
                        {
                                strsql=strsql+" order by "+OrderBy;

                        }
                        try
                        {
                                // Loads into the shared sdt, the table that recordCount and
                                // BindRow read afterwards.
                                DB.GetDataTable("memorybank", strsql, sdt);
                                // Row iRow exists only when there are at least iRow+1 rows.
                                // Example: 3 rows with iRow 2 give Execute 3 and Key from the
                                // third row, while iRow 3 leaves Execute 0 and Key null.
                                if (sdt.Rows.Count >= iRow+1)
                                {
                                        _result.Execute=sdt.Rows.Count;
                                        // The null test passes for DBNull, so a NULL cell gives an
                                        // empty Key.
                                        if(sdt.Rows[iRow][columnName]!=null)
                                        {
                                                _result.Key=sdt.Rows[iRow][columnName].ToString();
                                        }
                                }
                        }
                        catch(Exception e)
                        {
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Count Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                        }
                        return _result;
                }
                /// <summary>
                /// 求和
                /// </summary>
                public virtual int Sum(string columnName,string Where)
                {
                        // A blank column name returns 0 without querying; columnName and Where are
                        // both inserted as raw SQL text.
                        if (columnName == null || columnName.Length == 0)
                        {
                                return 0;
                        }
                        int recordCount = 0;
                        string sqlcmd = " select sum("+columnName+") from memorybank where "+Where;
                        try
                        {
                                // Convert.ToInt32 rounds a fractional sum to the nearest even
                                // integer, so 2.5 becomes 2, and a NULL sum or any error yields 0.
                                recordCount = Convert.ToInt32(DB.ExecuteScalar(sqlcmd));
                        }
                        catch (Exception e)
                        {
                        }
                        return recordCount;
                }
                /// <summary>
                /// 查询记录数
                /// </summary>
                public virtual int RecordCount(string Where)
                {
                        // An empty Where returns 0 instead of counting all rows, so 0 covers an
                        // empty filter, no matching rows and any failed query.
                        if (Where == null  || Where.Length == 0)
                        {
                                return 0;
                        }
                        int recordCount = 0;
                        string sqlcmd = " select count(*) from memorybank where "+Where;
                        try
                        {
                                // Errors during the query or conversion are swallowed and leave
                                // the count at 0.
                                recordCount = Convert.ToInt32(DB.ExecuteScalar(sqlcmd));
                        }
                        catch (Exception e)
                        {
                        }
                        return recordCount;
                }
                /// <summary>
                /// 更新
                /// </summary>
                public virtual int Update(string Conditions,string Where)
                {
                        // Runs a SET list and WHERE supplied by the caller as they are. The
                        // object's fields are not used to build the statement, yet they are still
                        // cleared.
                        int result = 0;
                        try
                        {
                                // An empty Conditions returns -1 without running anything or
                                // logging.
                                if(Conditions!="")
                                {
                                        sql="update memorybank set "+Conditions+" where "+Where;
                                        ClearFields();
                                        result= DB.ExecuteNonQuery(sql);
                                }
                                else
                                {
                                        result= -1;
                                }

                        }
                        catch (Exception e)
                        {
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Update Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                                        result= -1;
                        }
                        return result;
                }
                /// <summary>
                /// 获得数据列表
                /// 设置了永久的排序属性
                /// 并且关联查询了所有的属性结果
                /// </summary>
                public virtual DataTable Search(string Where)
                {
                        // Same as Search() except that the filter is the caller's raw Where text
                        // instead of the fields, and the statement is kept in the public sql
                        // field.
                        if(Condition.Length>0)
                        {
                                sql="select "+Condition+" from memorybank";
                        }
                        else
                        {
                                sql="select memorybank.*  from memorybank ";
                        }
                        // An empty Where selects all rows, while Condition and OrderBy apply as in
                        // Search().
                        if(Where != "")
                        {
                                sql=sql+" where "+Where+" ";
                        }
                        if(OrderBy.Length>0)
                        {
                                sql=sql+" order by "+OrderBy;

                        }
                        try
                        {
                                // The fields are cleared before loading and bound only when
                                // exactly one row returns, as in Search().
                                ClearFields();
                                DB.GetDataTable("memorybank", sql, sdt);
                                if (sdt.Rows.Count == 1)
                                {
                                        BindRow(0);
                                }
                        }
                        catch(Exception e)
                        {
			                if(DB.DebugMode&&DB.SmartProductDBType!=BelbeTraSystem.Enum.SmartProductDBType.DEMO)
			                {
				                BelbeTraSystem.ExecuteSQLCommandException executeSql = new BelbeTraSystem.ExecuteSQLCommandException(" Search Memorybank failed ");
				                executeSql.LogTextError(e);
			                }
                        }
                        return sdt;
                }
                /// <summary>
                /// 产生包含该对象的数据集
                /// </summary>
                public virtual DataTable NewTable()
                {
                        // Builds an empty table with the six columns typed as strings, in the same
                        // order as the INSERT column list. The constructor uses it for sdt, and
                        // data returns one when sdt is null.
                        DataTable dt=new DataTable();
                        DataColumn dc;
                        dc=new DataColumn("serial");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        dc=new DataColumn("computer_guid");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        dc=new DataColumn("memory_bank");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        dc=new DataColumn("memory_type");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        dc=new DataColumn("memory_size");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        dc=new DataColumn("memory_speed");
                        dc.DataType=System.Type.GetType("System.String");
                        dt.Columns.Add(dc);

                        return dt;
                }

		/// <summary>
		/// Removes the And that precedes the first '=' of an AND-joined condition list, which is
		/// the one leading the first condition; later Ands lie outside the replaced range and stay.
		/// Callers pass only non-empty lists, since with no '=' IndexOf gives -1 and
		/// StringBuilder.Replace throws on a negative count.
		/// </summary>
		private string getWhereString(string Where)
		{
			StringBuilder WhereBuilder = new StringBuilder(Where);
			return WhereBuilder.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
	}
        #endregion
}
