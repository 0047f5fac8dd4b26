/*
 * Maps rows of the mouse table onto an object with three string fields, and builds and runs SQL
 * for insert, update, delete, search and count through the injected DBAdapter. A caller sets
 * fields, calls an operation, and the operation turns every non-null field into a SET item or an
 * AND-joined filter. Search fills the shared table sdt, and a single-row result is bound back into
 * the fields, which is why Update and Delete are documented as following Search. Most executing
 * methods clear the fields first, so each call starts a new round of setting values.
 */
using System;
using System.Text;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using System.Data.SqlClient;
namespace BelbeTra.BLL.DAO
{
	///<summary>
	///Mouse, 数据的物理映射，应对数据库中的表。
	///</summary>
	///<remarks>
	///支持方法：增、删、改、查询等
	///TableName: mouse 
	///</remarks>
	public class Mouse: IData
	{
		/// <summary>
		/// Adapter supplied by the constructor; every query and command goes through it, and its
		/// DebugMode and SmartProductDBType decide whether failures are logged.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;
		public int Count = 3;
		/// <summary>
		/// Result table that Search and ResultCount fill and BindRow reads; it starts as the empty
		/// schema from NewTable.
		/// </summary>
		private System.Data.DataTable sdt;
		/// <summary>
		/// Replaced by Insert, GetInsertSQL and ResultCount; it stays null until one of them runs.
		/// </summary>
		public Result _result;

		private Utility utt = new Utility();

		/// <summary>
		/// A null backing field means "not set", so it is left out of SET lists and WHERE filters.
		/// An empty string is still included as a value.
		/// </summary>
		private string _serial;
		private string _computer_guid;
		private string _mouse_name;

		/// <summary>
		/// Holds the last statement built by Insert, the Get*SQL methods, the Update overloads,
		/// Delete and Search(string).
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// Raw text appended after "order by" in both Search overloads and in ResultCount; empty
		/// means no ordering.
		/// </summary>
		public string OrderBy = string.Empty;
		/// <summary>
		/// Despite its name, this is the column list placed after "Select" by both Search
		/// overloads, not a filter; empty selects mouse.*.
		/// </summary>
		public string Condition = string.Empty;

		/// <summary>
		/// 类初始化构造函数方法
		/// 
		/// <remarks>
		/// 类的初始化方法，可以在类中初始化一些变量，该方法在实力化类的时候自动调用。
		/// </remarks>
		/// </summary>
		public Mouse(DBAdapter db)
		{
			DB=db;
			// Seeding sdt with the schema lets data and recordCount work before any Search has
			// run.
			sdt=NewTable();
		}

		public virtual string serial
		{
			// Returns "" rather than null, so callers cannot tell an unset field from an empty one
			// through the getter.
			get
			{
				if(_serial!=null)
					return _serial;
				else
					return "";
			}
			// Null is ignored, so assigning null never clears the field; use ClearFields, or
			// setKey for the key.
			set
			{
				if(value != null) 
				{
					_serial = utt.ReplaceInputedString(value);
				}
			}
		}
		public virtual string computer_guid
		{
			get
			{
				if(_computer_guid!=null)
					return _computer_guid;
				else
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
		public virtual string mouse_name
		{
			get
			{
				if(_mouse_name!=null)
					return _mouse_name;
				else
					return "";
			}
			set
			{
				if(value != null) 
				{
					_mouse_name = utt.ReplaceInputedString(value);
				}
			}
		}

        /// <summary>
        /// Summary description for recordCount.
        /// 
        /// <remarks>
        /// 获取当前表中的记录个数，调用Search方法后起作用，初始值为0.
		/// </remarks>
        /// </summary>
		public virtual int recordCount
		{
			// Reflects whatever sdt currently holds, including rows from ResultCount or a table
			// assigned through data.
			get
			{
				if(sdt!=null)
					return sdt.Rows.Count;
				else
					return 0;
			}
		}
		/// <summary>
		/// Summary description for data.
		/// 
		/// <remarks>
		/// 返回数据集，调用Search后得到的结果就是赋值给该属性的，初始值为数据集的默认值（字段名和类型）.
		/// </remarks>
		/// </summary>
		public virtual DataTable data
		{
			// If data was set to null, each read returns a new empty schema table, and that table
			// is not stored.
			get{
				if(sdt!=null)
					return sdt;
				else
					return NewTable();
			}
			set{
				sdt = value;
			}
		}

        /// <summary>
        /// Summary description for DBAdapter.
        /// 
        /// <remarks>
        /// 获取系统数据库操作适配器.
        /// </remarks>
        /// </summary>
		public virtual DBAdapter DBAdapter
		{
			get{
				return DB;
			}
		}

        /// <summary>
        /// Summary description for result.
        /// 
        /// <remarks>
        /// 返回Result类型数据,用以对插入记录操作后的返回结果，其中Key保存插入记录的主键，
		/// Execute保存插入结果.
		/// </remarks>
        /// </summary>
		public virtual Result result
		{
			get{
				return _result;
			}
		}

		/// <summary>
		/// 插入一条数据
		/// 
		/// 注意：插入记录成功后，主键保存在result的Key属性内，插入结果保存在Execute属性内 
		/// <remarks>
		/// 该方法根据程序中要插入的数值进行插入记录，如果调用这个方用之前就没有设置过新记录
		///	需要插入某字段的值，则使用该字段在该类中的默认值插入。
		/// </remarks>
		/// </summary>
		public virtual int Insert()
		{
			// A missing key is replaced by a new GUID string before the statement is built, so the
			// row always gets a serial and Result.Key reports it.
			if(_serial==null || _serial==""){ this._serial=System.Guid.NewGuid().ToString();}
			_result = new Result();
			_result.Key = _serial;
			// Unset fields concatenate as empty text, so they are stored as empty strings and
			// never as NULL.
			sql = "insert into mouse (serial,computer_guid,mouse_name) values (N'"+_serial+"',N'"+_computer_guid+"',N'"+_mouse_name+"');";

			try
			{
				// Clearing happens after the SQL text is built and before execution, so the fields
				// are reset even if the command then fails.
				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Insert Mouse failed ").LogTextError(err);
				}
				// -1 marks failure both in the return value and in _result.Execute, so callers can
				// check either one.
				_result.Execute = -1;
				return _result.Execute;
			}
		}
		/// <summary>
		/// 生成插入记录的SQL语句，若主键为空，则生成主键
		/// <remarks>
		///	</remarks>
		/// </summary>
		public virtual string GetInsertSQL()
		{
			
			// Unlike Insert, this leaves the fields set, so a later call reuses them.
			if(_serial==null || _serial==""){ this._serial=System.Guid.NewGuid().ToString();}
			_result = new Result();
			_result.Key = _serial;
			sql = "insert into mouse (serial,computer_guid,mouse_name) values (N'"+_serial+"',N'"+_computer_guid+"',N'"+_mouse_name+"');";

			return sql;
		}

		/// <summary>
		/// 修改更新数据信息，将数据保存到数据库的方法
		/// 
		/// 注意：只有在执行 search 后才可以使用.
		/// <remarks>
		/// 根据已经从数据库中取出的记录值，根据程序的计算得到的值进行更新数据库表.
		/// </remarks>
		/// </summary>
		public virtual int Update()
		{
			// Conditions counts the assigned fields; with none, there is nothing to SET and the
			// method returns -1.
			int Conditions = 0;
			sql = "Update mouse set ";
			if(_serial !=null){
				sql+="serial=";
				sql = sql + "N'" + _serial + "',";
				Conditions++;
			}
			if(_computer_guid !=null){
				sql+="computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				Conditions++;
			}
			if(_mouse_name !=null){
				sql+="mouse_name=";
				sql = sql + "N'" + _mouse_name + "',";
				Conditions++;
			}

			// Removes the trailing comma left by the last SET item. Example: with serial "S1" and
			// mouse_name "A" set, the final statement is "Update mouse set
			// serial=N'S1',mouse_name=N'A'  where serial = 'S1' ;".
			if(Conditions >= 1)
				{sql = sql.Substring(0,sql.Length-1);}

			try
			{
				if(Conditions >= 1)
				{
					// The row is located by the current _serial, which is also written in the SET
					// list, so the key itself cannot be changed this way.
					sql = sql + "  where serial = '" + _serial + "' ;";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Mouse failed ").LogTextError();
				    return -1;
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Mouse failed ").LogTextError(err);
				}
				return -1;
			}
		}
		/// <summary>
		/// 生成更新记录的SQL语句.
		/// <remarks>
		///	</remarks>
		/// </summary>
		public virtual string GetUpdateSQL()
		{

			int Conditions = 0;
			sql = "Update mouse set ";
			if(_serial !=null){
				sql+="serial=";
				sql = sql + "N'" + _serial + "',";
				Conditions++;
			}
			if(_computer_guid !=null){
				sql+="computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				Conditions++;
			}
			if(_mouse_name !=null){
				sql+="mouse_name=";
				sql = sql + "N'" + _mouse_name + "',";
				Conditions++;
			}

			if(Conditions >= 1)
				{sql = sql.Substring(0,sql.Length-1);}
			// With no fields set, the result is only "Update mouse set ", with no assignments and
			// no WHERE.
			if(Conditions >= 1)
                { sql = sql + "  where serial = '" + _serial + "'   ;"; }
            return sql;
	
		}
		/// <summary>
		/// 删除数据库中的记录，调用该方法后将删除当前主键的记录
		/// 
		/// 注意：只有在执行 search 后才可以使用
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual int Delete()
		{
			// Every assigned field becomes an equality filter, so Delete removes only rows
			// matching all of them.
			int Conditions = 0;
			string Where = string.Empty;
			sql = "Delete From mouse ";
			if(_serial !=null){
				Where+=" And  serial=";
				Where = Where + "N'" + _serial + "'";
				Conditions++;
			}
			if(_computer_guid !=null){
				Where+=" And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				Conditions++;
			}
			if(_mouse_name !=null){
				Where+=" And  mouse_name=";
				Where = Where + "N'" + _mouse_name + "'";
				Conditions++;
			}
			try
			{
				if(Conditions >= 1)
				{
					// Strips the leading "And" so the filter starts with a column name.
					Where = getWhereString(Where);
					sql = sql + " where " + Where + ";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}
				else
				{
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Delete Mouse failed ").LogTextError();
					return -1;
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Delete Mouse failed ").LogTextError(err);
				}
				return -1;
			}
		}

		/// <summary>
		/// 生成删除语句
		/// 
		/// 注意：只有在执行 search 后才可以使用
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual string GetDeleteSQL()
		{

			int Conditions = 0;
			string Where = string.Empty;
			sql = "Delete From mouse ";
			if(_serial !=null){
				Where+=" And  serial=";
				Where = Where + "N'" + _serial + "'";
				Conditions++;
			}
			if(_computer_guid !=null){
				Where+=" And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				Conditions++;
			}
			if(_mouse_name !=null){
				Where+=" And  mouse_name=";
				Where = Where + "N'" + _mouse_name + "'";
				Conditions++;
			}

			if(Conditions >= 1)
			{
				Where = getWhereString(Where);
				sql = sql + " where " + Where + ";";
			}
			else
				sql = string.Empty;
            return sql;
		}
		/// <summary>
		/// 从数据库中查询数据, 调用该方法后返回数据集, 可以通过判断记录集的个数是否为0来验证是否查询到记录.
		/// <remarks>
		///	根据当前类中设置的条件与查询条件，组成查询的SQL语句，从数据库中取出合适的记录。
		/// </remarks>
		/// </summary>
		public virtual DataTable Search()
		{
			int Conditions = 0;
			string Where = string.Empty;
			string Sql = string.Empty;
						// Fields are read before ClearFields below, so the filters apply to this
						// query only.
						if(Condition.Length>0)
				Sql = "Select " + Condition + " From mouse";
			else
                Sql = "Select mouse.*  From mouse ";
						if(_serial !=null){
				Where+=" And  serial=";
				Where = Where + "N'" + _serial + "'";
				Conditions++;
			}
			if(_computer_guid !=null){
				Where+=" And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				Conditions++;
			}
			if(_mouse_name !=null){
				Where+=" And  mouse_name=";
				Where = Where + "N'" + _mouse_name + "'";
				Conditions++;
			}

			if(Conditions >= 1)
			{
				Where = getWhereString(Where);
				Sql = Sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
			{
				Sql = Sql + " order by " + OrderBy; 
			}
			try
			{
				// Fields are cleared before the fetch, so after a search they hold either nothing
				// or the single bound row.
				ClearFields();
				DB.GetDataTable("Mouse",Sql, sdt);
				// Only a one-row result is bound. With zero or several rows the fields stay null;
				// use BindRow(i) or BindRow(column, value) to pick a row.
				if(sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Mouse failed ").LogTextError(err);
				}
			}
			// On failure the error is only logged, and sdt is returned in whatever state the
			// adapter left it.
			return sdt;
		}

		/// <summary>
		/// 将数据集中的某行记录绑定到类中.
		/// <remarks>
		///	使用以数据类和数据集绑定的方式，实现以类形式来操作取出的数据，而不必直接操作数据集.
		/// </remarks>
		/// </summary>
		public virtual void BindRow(int i)
		{
			ClearFields();
			// A database NULL arrives as DBNull.Value, whose ToString gives "", so such a column
			// ends up as an empty field rather than an unset one.
			if(sdt.Rows[i]["serial"] !=null)
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			if(sdt.Rows[i]["computer_guid"] !=null)
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			if(sdt.Rows[i]["mouse_name"] !=null)
				_mouse_name = utt.ReplaceInputedString(sdt.Rows[i]["mouse_name"].ToString());
		}

		/// <summary>
		/// 如果指定的主键行不存在，则插入一行，否则更新该行数据.
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual int InsertUpdate(string serial)
		{
			int count = 0;
			// With no key given, Insert uses any serial already set or generates one.
			if(serial == null || serial.Length == 0)
			{
				return Insert();
			}
			else
			{
				string sqlInsertUpdate = "";
                if (DB.ProviderName == "System.Data.OracleClient")
                {
                    sqlInsertUpdate = " select COUNT(*) from mouse where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
                }
                else
                {
                    sqlInsertUpdate = " select  TOP 1 COUNT(*) from mouse where serial = '" + serial.Replace("'", "''") + "' ";
                }
                // Any failure of the existence query is swallowed and leaves count at 0, so the
                // method falls back to Insert.
                try
				{
					count = Convert.ToInt32(DB.ExecuteScalar(sqlInsertUpdate));
				}
				catch(System.Exception){}
				if(count == 0)
				{
					// Goes through the property setter, so the key gets the same processing as any
					// other assignment; the other fields set earlier are then written by Insert or
					// Update.
					this.serial = serial;
					return Insert();
				}
				else
				{
				    this.serial = serial;
					return Update();
				}
			}
		}

		/// <summary>
		/// 如果指定的主键行不存在，则生成插入语句，否则生成更新语句.
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual string GetInsertUpdateSql(string serial)
		{
			int count = 0;
			if(serial == null || serial.Length == 0)
			{
				return GetInsertSQL();
			}
			else
			{
                string sqlInsertUpdate = "";
                if (DB.ProviderName == "System.Data.OracleClient")
                {
                    sqlInsertUpdate = " select COUNT(*) from mouse where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
                }
                else
                {
                    sqlInsertUpdate = " select  TOP 1 COUNT(*) from mouse where serial = '" + serial.Replace("'", "''") + "' ";
                }
                try
				{
					// This still runs a query against the database, although the method itself
					// only returns SQL text.
					count = Convert.ToInt32(DB.ExecuteScalar(sqlInsertUpdate));
				}
				catch(System.Exception){}
				if(count == 0)
				{
					this.serial = serial;
					return GetInsertSQL();
				}
				else
				{
				    this.serial = serial;
					return GetUpdateSQL();
				}
			}
		}
		/// <summary>
		/// 清空类中所有数据
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual void ClearFields()
		{
			_serial=null;
			_computer_guid=null;
			_mouse_name=null;
		}
		/// <summary>
		/// 为主键赋值
		/// <remarks>
		/// </remarks>
		/// </summary>
		///<param name="key">键</param>
		public virtual void setKey(string key)
		{
			// Unlike the serial setter, this accepts null, which unsets the key and so removes it
			// from filters.
			_serial=(key == null) ? null : utt.ReplaceInputedString(key);
		}

		/// <summary>
		/// 按指定字段值从数据集中绑定数据.
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual int BindRow(string columnName , string value)
		{
			ClearFields();
			int iReturn = -1;
			int i = 0;
			if(sdt == null)
			{
				return iReturn;
			}
			for(i = 0; i < sdt.Rows.Count; i ++)
			{
				// Values are compared as strings, and the first match wins. A column name missing
				// from sdt makes the DataRow indexer throw.
				if(sdt.Rows[i][columnName].ToString() == value)
				{
					BindRow(i);
					iReturn = 0; 
					break; 
				}
			}
			// Returns 0 when a row was bound. Returns -1 when nothing matched, in which case the
			// fields were already cleared.
			return iReturn;
		}

		/// <summary>
		/// 更新数据信息，Where为保存数据的条件
		/// <remarks>
		///	使用在类中保存的字段数据和输入的where条件构成更新语句，更新符合条件的记录.
		/// </remarks>
		/// </summary>
		public virtual int Update(string Where)
		{
			int Conditions = 0;
			sql = "update mouse set ";
			if(_serial !=null){
				sql+="serial=";
				sql = sql + "N'" + _serial + "',";
				Conditions++;
			}
			if(_computer_guid !=null){
				sql+="computer_guid=";
				sql = sql + "N'" + _computer_guid + "',";
				Conditions++;
			}
			if(_mouse_name !=null){
				sql+="mouse_name=";
				sql = sql + "N'" + _mouse_name + "',";
				Conditions++;
			}

			if(Conditions >= 1)
				{sql = sql.Substring(0,sql.Length-1);}

			try
			{
				if(Conditions >= 1)
				{
					// A non-null Where is appended verbatim with no semicolon; only a null Where
					// falls back to the key.
					if(Where!= null)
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
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Mouse failed ").LogTextError();
					return -1;
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Mouse failed ").LogTextError(err);
				}
				return -1;
			}
		}

		#region  扩展函数

		/// <summary>
		/// 计算记录个数.
		/// <remarks>
		///	使用在类中保存的字段数据构成查询语句，返回记录个数及指定行指定字段的值.
		/// </remarks>
		/// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            // Execute defaults to 0 and Key to null, and both keep these values unless the
            // requested row exists.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0; 
            int Conditions = 0;
			string Where = string.Empty;
			string Sql = string.Empty;

            Sql = "select mouse.*  from mouse ";
			if(_serial !=null){
				Where+=" And  serial=";
				Where = Where + "N'" + _serial + "'";
				Conditions++;
			}
			if(_computer_guid !=null){
				Where+=" And  computer_guid=";
				Where = Where + "N'" + _computer_guid + "'";
				Conditions++;
			}
			if(_mouse_name !=null){
				Where+=" And  mouse_name=";
				Where = Where + "N'" + _mouse_name + "'";
				Conditions++;
			}

			if(Conditions >= 1)
			{
				Where = getWhereString(Where);
				Sql = Sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
			{
				Sql = Sql + " order by " + OrderBy; 
			}
            
            try
			{
                // Unlike Search, this does not call ClearFields and ignores the column list, so
                // the fields survive for further calls.
                DB.GetDataTable("mouse",Sql, sdt);
				// iRow is zero-based. For example, iRow 2 needs at least 3 rows; with 5 rows,
				// Execute becomes 5 and Key becomes the column's text in the third row.
				if(sdt.Rows.Count >= iRow+1)
				{
					_result.Execute = sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName] !=null)
						_result.Key = sdt.Rows[iRow][columnName].ToString();
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Count Mouse failed ").LogTextError(err);
				}
			}
			return _result; 			
		}

			/// <summary>
		/// 求和，返回指定字段的合计.
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual int Sum(string columnName ,string Where)
		{
			int iSum = 0;
			if(columnName == null || columnName.Length == 0)
			{
				return 0;
			}
            string sqlSum = " select sum(" + columnName + ") from mouse where " + Where;
			try
			{
				// SUM over no rows yields NULL, and Convert.ToInt32 throws on DBNull; that
				// exception is caught, so the result is 0.
				iSum = Convert.ToInt32(DB.ExecuteScalar(sqlSum));
			}
			catch(System.Exception){}
			return iSum; 			
		}




			/// <summary>
		/// 返回记录个数.
		/// <remarks>
		/// </remarks>
		/// </summary>
		public virtual int RecordCount(string Where)
		{
            int iCount = 0;
			// An empty condition returns 0 instead of counting the whole table.
			if(Where == null || Where.Length  == 0)
			{
				return 0;
			}
            string sqlCount = " select count(*) from mouse where " + Where;
			try
			{
				iCount = Convert.ToInt32(DB.ExecuteScalar(sqlCount));
			}
			catch(System.Exception){}
			return iCount; 			
		}


		/// <summary>
		/// 修改更新数据信息，将数据保存到数据库的方法
		/// 
		/// <remarks>
		/// 根据输入的更新内容和where条件更新数据库表.
		/// </remarks>
		/// </summary>
		public virtual int Update(string Conditions , string Where)
		{
            int retval = 0;

			// Conditions is raw SET text, used as given; an empty one returns -1 without logging.
			if(Conditions != "")
			{
				sql = "update mouse set " + Conditions + " where " + Where;
				try
				{
					// The stored fields play no part in this statement but are still reset.
					ClearFields();
					retval = DB.ExecuteNonQuery(sql);
				}
				catch(System.Exception err)
				{
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
					{
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Mouse failed ").LogTextError(err);
					}
					retval = -1;
				}
			}
			else
			{
			    retval = -1;
			}
			return retval;
		}

		/// <summary>
		/// 从数据库中查询数据, 调用该方法后返回数据集, 可以通过判断记录集的个数是否为0来验证是否查询到记录.
		/// 
		/// <remarks>
		///	通过输入传输过来的where条件与查询条件，组成查询的SQL语句，从数据库中取出合适的记录。
		/// </remarks>
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			if(Condition.Length>0)
				sql = "select " + Condition + " from mouse";
			else
                sql = "select mouse.*  from mouse ";
			// An empty Where selects the whole table; any other value is inserted as given.
			if(Where != "")
			{
				sql = sql + " where " + Where + " ";
			}
			if(OrderBy.Length>0)
			{
				sql = sql + " order by " + OrderBy; 
			}
			try
			{
				ClearFields();
                DB.GetDataTable("mouse",sql, sdt);
				if(sdt.Rows.Count == 1)
				{
					BindRow(0);
				}
			}
			catch(System.Exception err)
			{
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.PDA)
				{
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Mouse failed ").LogTextError(err);
				}
			}
			return sdt;
		}

		/// <summary>
		/// 得到任意一个新的数据集
		/// 
		/// <remarks>
		/// 该方法可以用来得到一个原始的数据集结构，方便编程人员的调用，该数据集的结果与当前的表的结果完全相同
		/// </remarks>
		/// </summary>
		public virtual DataTable NewTable()
		{
			// Three string columns in the same order as the backing fields. This schema seeds sdt
			// and is the fallback for the data getter.
			System.Data.DataTable myTable = new DataTable();
			System.Data.DataColumn myData;
			{myData = new DataColumn("serial");}
			myData.DataType = typeof(System.String);
			myTable.Columns.Add(myData);
			{myData = new DataColumn("computer_guid");}
			myData.DataType = typeof(System.String);
			myTable.Columns.Add(myData);
			{myData = new DataColumn("mouse_name");}
			myData.DataType = typeof(System.String);
			myTable.Columns.Add(myData);

			return myTable;
		}
				

		/// <summary>
		/// 清除在where中出现的第一个And
		/// 
		/// <remarks>
		/// </remarks>
		/// </summary>
		private string getWhereString(string Where)
		{
			System.Text.StringBuilder sb = new
             System.Text.StringBuilder(Where);
             // Replaces "And" only within the text before the first "=". Example: for " And
             // serial=N'S1' And  mouse_name=N'A'", the first "=" is at index 12, so only the first
             // "And" goes. Callers pass a non-empty Where, because IndexOf would return -1
             // otherwise.
             return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
		#endregion  扩展函数



	}
	}
