/*
 * Maps rows of the software_change table to one mutable record. Callers set the field properties,
 * then Insert, Update, Delete or Search builds an SQL string from the fields and runs it through
 * the DBAdapter given to the constructor. Search results go into the shared DataTable sdt, and a
 * one-row result is copied back into the fields by BindRow. Insert, Update, Delete and Search
 * clear the fields before executing, so the fields must be set again before each operation, while
 * the GetXxxSQL builders return the same text without executing or clearing. Failures are caught,
 * logged only in debug mode, and reported as -1, 0 or the unchanged shared table.
 */
using System;
using System.Data;
using System.Text;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// DAO layer of [Software_change] table
	/// </summary>
    public class Software_change : BelbeTraSystem.Data.IData
	{
		#region  extensibility partial method

		#endregion
		/// <summary>
		/// Supplies ExecuteNonQuery, ExecuteScalar and GetDataTable for every statement, plus the
		/// DebugMode, SmartProductDBType and ProviderName settings that control error logging and
		/// the form of the key-existence query in InsertUpdate.
		/// </summary>
		private BelbeTraSystem.Data.DBAdapter DB;

		/// <summary>
		/// Sum and RecordCount each declare a local named Count, which hides this field inside
		/// those two methods.
		/// </summary>
		public int Count=11;
		/// <summary>
		/// Shared result table. NewTable creates it in the constructor, and Search, Search(Where)
		/// and ResultCount fill it in place. Both BindRow overloads, recordCount and data read it.
		/// The table returned by a search is this same object, so every caller that holds it is
		/// holding the one shared instance.
		/// </summary>
		private System.Data.DataTable sdt;
		/// <summary>
		/// Holds the last outcome set by Insert, GetInsertSQL or ResultCount. The Update and Delete
		/// methods never assign it, so after those calls it still describes an earlier operation.
		/// </summary>
		public Result _result;

 		/// <summary>
 		/// Each backing field stays null until it is set. Update, Delete, Search and ResultCount
 		/// skip null fields, but an empty string is included as an N'' term. That difference
 		/// between unset and empty decides which columns a statement touches.
 		/// </summary>
 		private string _software_change_key;//软件变化表的主键,guid
		private string _computer_guid;//电脑GUID, 参照scan_computer 表
		private string _belbetra_serial;//belbetra系列
		private string _userid;//用户ID, 参照scan_user 表
		private string _computer_name;//电脑名
		private string _loginid;//登录帐号
		private string _organization_name;//ou路径
		private string _change_type;//变化类型(安装 install ，卸载 uninstall)
		private string _software_name;//软件名
		private string _change_date;//变化日期
		private string _change_time;//变化时间
		private string _org_key;//组织表主键(多租户)
        /// <summary>
        /// Every property setter and BindRow(int) pass values through ReplaceInputedString before
        /// storing them, so the fields hold the processed text and not the raw input.
        /// </summary>
        private Utility utt = new Utility();
        /// <summary>
        /// Holds the most recently built statement from Insert, the Update and Delete methods,
        /// Search(Where) and the GetXxxSQL builders. Search() and ResultCount build into a local
        /// variable and leave this unchanged.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// When non-empty, this raw text is appended after order by in Search, Search(Where) and
        /// ResultCount. ClearFields does not reset it, so it carries over to every later search
        /// until the caller changes it.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, this replaces software_change.* as the select list in both Search
        /// overloads. For example, "count(*)" gives Select count(*) From software_change.
        /// ResultCount ignores it, and like OrderBy it persists across calls.
        /// </summary>
        public string Condition = string.Empty;



        /// <summary>
        /// 构造函数，传入数据库适配器
        /// </summary>
		public Software_change(BelbeTraSystem.Data.DBAdapter db)
		{
			DB = db;
			// Starting with a typed, empty table lets recordCount report 0 before any search, and
			// gives GetDataTable an existing target to fill.
			sdt = NewTable();

		}

		/// <summary>
		///软件变化表的主键 (guid)
		///<summary>
		///<value></value>
		public virtual string software_change_key
		{
			// Getters turn an unset (null) field into "", so a property read cannot tell an unset
			// field from one set to empty. Only the backing field keeps that difference.
			get
			{
				if (_software_change_key != null)
				{
					return _software_change_key;
				}
				else
					return "";
			}
			// A null assignment is ignored, so once a field is set, only ClearFields can return it
			// to null. Assigning "" instead makes the field take part in the generated statements
			// as N''.
			set
			{
				if (value != null)
				{
					_software_change_key = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///电脑GUID (参照scan_computer 表)
		///<summary>
		///<value></value>
		public virtual string computer_guid
		{
			get
			{
				if (_computer_guid != null)
				{
					return _computer_guid;
				}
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
		///belbetra系列
		///<summary>
		///<value></value>
		public virtual string belbetra_serial
		{
			get
			{
				if (_belbetra_serial != null)
				{
					return _belbetra_serial;
				}
				else
					return "";
			}
			// This value is written by Insert and filtered on by Search(). Update, Delete,
			// ResultCount and BindRow neither write nor read it, and NewTable has no column for
			// it.
			set
			{
				if (value != null)
				{
					_belbetra_serial = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		///用户ID (参照scan_user 表)
		///<summary>
		///<value></value>
		public virtual string userid
		{
			get
			{
				if (_userid != null)
				{
					return _userid;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_userid = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///电脑名
		///<summary>
		///<value></value>
		public virtual string computer_name
		{
			get
			{
				if (_computer_name != null)
				{
					return _computer_name;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_computer_name = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///登录帐号
		///<summary>
		///<value></value>
		public virtual string loginid
		{
			get
			{
				if (_loginid != null)
				{
					return _loginid;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_loginid = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		///ou路径
		///<summary>
		///<value></value>
		public virtual string organization_name
		{
			get
			{
				if (_organization_name != null)
				{
					return _organization_name;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_organization_name = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///变化类型(安装 install ，卸载 uninstall)
		///<summary>
		///<value></value>
		public virtual string change_type
		{
			get
			{
				if (_change_type != null)
				{
					return _change_type;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_change_type = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///软件名
		///<summary>
		///<value></value>
		public virtual string software_name
		{
			get
			{
				if (_software_name != null)
				{
					return _software_name;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_software_name = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///变化日期
		///<summary>
		///<value></value>
		public virtual string change_date
		{
			get
			{
				if (_change_date != null)
				{
					return _change_date;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_change_date = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///变化时间
		///<summary>
		///<value></value>
		public virtual string change_time
		{
			get
			{
				if (_change_time != null)
				{
					return _change_time;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_change_time = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		///组织表主键(多租户)
		///<summary>
		///<value></value>
		public virtual string org_key
		{
			get
			{
				if (_org_key != null)
				{
					return _org_key;
				}
				else
					return "";
			}
			set
			{
				if (value != null)
				{
					_org_key = utt.ReplaceInputedString(value);
				}
			}
		}

		/// <summary>
		///Count
		///<summary>
		///<value></value>
		public virtual int recordCount
		{
			// Counts the rows of the last search held in sdt, not the rows in the database table.
			// sdt is created in the constructor, so the 0 branch applies only when sdt is null.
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
		///data
		///<summary>
		///<value></value>
		public virtual System.Data.DataTable data
		{
			// Returns the shared table itself, so changes the caller makes to it affect what
			// BindRow later reads. A fresh empty table is returned only when sdt is null, and that
			// table is not stored.
			get
			{
				if (sdt != null)
				{
					return sdt;
				}

				return NewTable();
			}
		}

        public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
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
        #region Insert,Update,Delete,Search,and other public methods

        /// <summary>
        ///<Insert SQL >
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public virtual int Insert()
        {
            // A null or empty key gets a new GUID, so a caller can insert without choosing a key.
            // A key set earlier through the property or setKey is used unchanged.
            if (_software_change_key == null || _software_change_key == "")
            {
                _software_change_key = System.Guid.NewGuid().ToString();
            }

            _result = new Result();
            // The key is kept in _result because ClearFields wipes the fields just below. Callers
            // read a generated GUID from result after the call.
            _result.Key = _software_change_key;
 
				// Every column is written, including belbetra_serial. A null string concatenates
				// as empty, so each unset field goes in as N''. For example, with only
				// software_name = "x" set, all other values are N'' and the key is the new GUID.
				sql = "insert into software_change (" +
				"software_change_key," + 
				"computer_guid," + 
				"userid," + 
				"computer_name," + 
				"loginid," + 
				"organization_name," + 
				"change_type," + 
				"software_name," + 
				"change_date," + 
				"change_time," + 
				"org_key," +
				"belbetra_serial" +
				") values (" +
				"N'" + _software_change_key + "'," + 
				"N'" + _computer_guid + "'," + 
				"N'" + _userid + "'," + 
				"N'" + _computer_name + "'," + 
				"N'" + _loginid + "'," + 
				"N'" + _organization_name + "'," + 
				"N'" + _change_type + "'," + 
				"N'" + _software_name + "'," + 
				"N'" + _change_date + "'," + 
				"N'" + _change_time + "'," + 
				"N'" + _org_key + "'," +
                "N'" + _belbetra_serial + "'" + 
					");";

            try
            {
                // Fields are cleared before execution, so they are empty afterwards whether the
                // statement succeeds or throws.
                ClearFields();
                // Returns whatever DB.ExecuteNonQuery returns, also stored in _result.Execute. The
                // -1 below is used only when the call throws.
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;


            }
            catch(Exception ex)
            {
                // Exceptions are logged only in debug mode with a database type other than None.
                // Otherwise the failure shows only as the -1 return value.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Insert Software_change failed ").LogTextError(ex);
                }

                _result.Execute = -1;
                return _result.Execute;
            }


        }

        /// <summary>
        /// Builds the same insert text as Insert, and likewise fills in a missing key and resets
        /// _result. It neither clears the fields nor executes, so the same record can still be used
        /// afterwards.
        /// </summary>
        public virtual string GetInsertSQL()
        {
            if (_software_change_key == null || _software_change_key == "")
            {
                _software_change_key = System.Guid.NewGuid().ToString();
            }

            _result = new Result();
            _result.Key = _software_change_key;

            sql = "insert into software_change (" +
            "software_change_key," +
            "computer_guid," +
            "userid," +
            "computer_name," +
            "loginid," +
            "organization_name," +
            "change_type," +
            "software_name," +
            "change_date," +
            "change_time," +
            "org_key," +
            "belbetra_serial" +
            ") values (" +
            "N'" + _software_change_key + "'," +
            "N'" + _computer_guid + "'," +
            "N'" + _userid + "'," +
            "N'" + _computer_name + "'," +
            "N'" + _loginid + "'," +
            "N'" + _organization_name + "'," +
            "N'" + _change_type + "'," +
            "N'" + _software_name + "'," +
            "N'" + _change_date + "'," +
            "N'" + _change_time + "'," +
            "N'" + _org_key + "'," +
                "N'" + _belbetra_serial + "'" +
            ");";

            return sql;

        }

        /// <summary>
        ///<Update SQL>
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public virtual int Update()
        {
            // nMark counts the columns added to the SET list. Only non-null fields are written, so
            // a property never assigned keeps its current database value.
            int nMark = 0;
            sql = "Update software_change set ";
            // The key is also assigned to itself in the SET list. belbetra_serial has no entry
            // here, so Update leaves that column as it is.
            if (_software_change_key != null)
            {
                sql += "software_change_key=";
                sql += "N'" + _software_change_key + "',";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                nMark++;
            }
            if (_userid != null)
            {
                sql += "userid=";
                sql += "N'" + _userid + "',";
                nMark++;
            }
            if (_computer_name != null)
            {
                sql += "computer_name=";
                sql += "N'" + _computer_name + "',";
                nMark++;
            }
            if (_loginid != null)
            {
                sql += "loginid=";
                sql += "N'" + _loginid + "',";
                nMark++;
            }
            if (_organization_name != null)
            {
                sql += "organization_name=";
                sql += "N'" + _organization_name + "',";
                nMark++;
            }
            if (_change_type != null)
            {
                sql += "change_type=";
                sql += "N'" + _change_type + "',";
                nMark++;
            }
            if (_software_name != null)
            {
                sql += "software_name=";
                sql += "N'" + _software_name + "',";
                nMark++;
            }
            if (_change_date != null)
            {
                sql += "change_date=";
                sql += "N'" + _change_date + "',";
                nMark++;
            }
            if (_change_time != null)
            {
                sql += "change_time=";
                sql += "N'" + _change_time + "',";
                nMark++;
            }
            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                nMark++;
            }


            if (nMark >= 1)
            {
                // Each assignment ends with a comma, so the last character is cut. For example,
                // "set userid=N'u',loginid=N'l'," becomes "set userid=N'u',loginid=N'l'".
                sql = sql.Substring(0, sql.Length - 1);
            }


            try
            {

                if (nMark >= 1)
                {
                    // The row is chosen by the current key field; a null key concatenates as '' in
                    // this condition. Clearing comes after this line because building the
                    // condition needs the key.
                    sql += "  where software_change_key = '" + _software_change_key + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no field set there is nothing to assign, so nothing runs and -1 is
                    // returned.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Software_change failed ").LogTextError();
                    }

                    return -1;

                }

            }

            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Software_change failed ").LogTextError(ex);
                }

                return -1;
            }

        }

        /// <summary>
        /// Builds the same SET list and key condition as Update, without executing or clearing.
        /// With no field set, it returns just "Update software_change set " with no where clause.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            int nMark = 0;
            sql = "Update software_change set ";
            if (_software_change_key != null)
            {
                sql += "software_change_key=";
                sql += "N'" + _software_change_key + "',";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                nMark++;
            }
            if (_userid != null)
            {
                sql += "userid=";
                sql += "N'" + _userid + "',";
                nMark++;
            }
            if (_computer_name != null)
            {
                sql += "computer_name=";
                sql += "N'" + _computer_name + "',";
                nMark++;
            }
            if (_loginid != null)
            {
                sql += "loginid=";
                sql += "N'" + _loginid + "',";
                nMark++;
            }
            if (_organization_name != null)
            {
                sql += "organization_name=";
                sql += "N'" + _organization_name + "',";
                nMark++;
            }
            if (_change_type != null)
            {
                sql += "change_type=";
                sql += "N'" + _change_type + "',";
                nMark++;
            }
            if (_software_name != null)
            {
                sql += "software_name=";
                sql += "N'" + _software_name + "',";
                nMark++;
            }
            if (_change_date != null)
            {
                sql += "change_date=";
                sql += "N'" + _change_date + "',";
                nMark++;
            }
            if (_change_time != null)
            {
                sql += "change_time=";
                sql += "N'" + _change_time + "',";
                nMark++;
            }
            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                nMark++;
            }


            if (nMark >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }

            if (nMark >= 1)
            {
                sql += "  where software_change_key = '" + _software_change_key + "'   ;";
            }
    
            return sql;

        }

        /// <summary>
        ///<Delete SQL >
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public  virtual int Delete()
        {
            // Conditions are collected as fragments that each start with " And ", then joined by
            // getWhereString. For example, key k and userid u give where "
            // software_change_key=N'k' And  userid=N'u'".
            int nMark = 0;
            string sqlTemp = string.Empty;

            sql = "Delete From software_change ";
            // Every non-null field narrows the match, so after BindRow the statement deletes only
            // rows equal in all loaded columns. belbetra_serial is not used as a condition here.
            if (_software_change_key != null)
            {
                sqlTemp += " And  software_change_key=";
                sqlTemp += "N'" + _software_change_key + "'";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sqlTemp += " And  computer_guid=";
                sqlTemp += "N'" + _computer_guid + "'";
                nMark++;
            }
            if (_userid != null)
            {
                sqlTemp += " And  userid=";
                sqlTemp += "N'" + _userid + "'";
                nMark++;
            }
            if (_computer_name != null)
            {
                sqlTemp += " And  computer_name=";
                sqlTemp += "N'" + _computer_name + "'";
                nMark++;
            }
            if (_loginid != null)
            {
                sqlTemp += " And  loginid=";
                sqlTemp += "N'" + _loginid + "'";
                nMark++;
            }
            if (_organization_name != null)
            {
                sqlTemp += " And  organization_name=";
                sqlTemp += "N'" + _organization_name + "'";
                nMark++;
            }
            if (_change_type != null)
            {
                sqlTemp += " And  change_type=";
                sqlTemp += "N'" + _change_type + "'";
                nMark++;
            }
            if (_software_name != null)
            {
                sqlTemp += " And  software_name=";
                sqlTemp += "N'" + _software_name + "'";
                nMark++;
            }
            if (_change_date != null)
            {
                sqlTemp += " And  change_date=";
                sqlTemp += "N'" + _change_date + "'";
                nMark++;
            }
            if (_change_time != null)
            {
                sqlTemp += " And  change_time=";
                sqlTemp += "N'" + _change_time + "'";
                nMark++;
            }
            if (_org_key != null)
            {
                sqlTemp += " And  org_key=";
                sqlTemp += "N'" + _org_key + "'";
                nMark++;
            }

            try
            {
                // Requiring at least one condition means a record with no fields set never runs a
                // delete without a where clause, which would remove every row.
                if (nMark >= 1)
                {
                    sqlTemp = getWhereString(sqlTemp);
                    sql += " where " + sqlTemp + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Delete Software_change failed ").LogTextError();
                    }

                    return -1;

                }

            }

            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Delete Software_change failed ").LogTextError(ex);
                }

                return -1;
            }

        }

        /// <summary>
        /// Builds the Delete text without running it or clearing the fields. With no field set it
        /// returns an empty string, so callers can detect that there is nothing to delete.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            int nMark = 0;
            string sqlTemp = string.Empty;
            sql = "Delete From software_change ";
            if (_software_change_key != null)
            {
                sqlTemp += " And  software_change_key=";
                sqlTemp += "N'" + _software_change_key + "'";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sqlTemp += " And  computer_guid=";
                sqlTemp += "N'" + _computer_guid + "'";
                nMark++;
            }
            if (_userid != null)
            {
                sqlTemp += " And  userid=";
                sqlTemp += "N'" + _userid + "'";
                nMark++;
            }
            if (_computer_name != null)
            {
                sqlTemp += " And  computer_name=";
                sqlTemp += "N'" + _computer_name + "'";
                nMark++;
            }
            if (_loginid != null)
            {
                sqlTemp += " And  loginid=";
                sqlTemp += "N'" + _loginid + "'";
                nMark++;
            }
            if (_organization_name != null)
            {
                sqlTemp += " And  organization_name=";
                sqlTemp += "N'" + _organization_name + "'";
                nMark++;
            }
            if (_change_type != null)
            {
                sqlTemp += " And  change_type=";
                sqlTemp += "N'" + _change_type + "'";
                nMark++;
            }
            if (_software_name != null)
            {
                sqlTemp += " And  software_name=";
                sqlTemp += "N'" + _software_name + "'";
                nMark++;
            }
            if (_change_date != null)
            {
                sqlTemp += " And  change_date=";
                sqlTemp += "N'" + _change_date + "'";
                nMark++;
            }
            if (_change_time != null)
            {
                sqlTemp += " And  change_time=";
                sqlTemp += "N'" + _change_time + "'";
                nMark++;
            }
            if (_org_key != null)
            {
                sqlTemp += " And  org_key=";
                sqlTemp += "N'" + _org_key + "'";
                nMark++;
            }

            if (nMark >= 1)
            {
                sqlTemp = getWhereString(sqlTemp);
                sql += " where " + sqlTemp + ";";
            }
            else
                sql = string.Empty;
            return sql;

        }

        /// <summary>
        ///<Search 如果按condition Search，则condition在此设置, ExeSql 直接返回datatable的条件/>
		///</summary>
        public virtual System.Data.DataTable Search()
        {
            // Matches on every non-null field, combined with And, including belbetra_serial. With
            // no field set, the query selects all rows of the table.
            int nMark = 0;
            string sqlTemp = string.Empty;
			string sqlCondition = string.Empty;

            if(Condition.Length>0)
			{
				sqlCondition="Select " + Condition + " From software_change";
			}
            else
			{
				sqlCondition="Select software_change.*  From software_change ";
			}

            if (_software_change_key != null)
            {
                sqlTemp += " And  software_change_key=";
                sqlTemp += "N'" + _software_change_key + "'";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sqlTemp += " And  computer_guid=";
                sqlTemp += "N'" + _computer_guid + "'";
                nMark++;
            }
            if (_belbetra_serial != null)
            {
                sqlTemp += " And  belbetra_serial=";
                sqlTemp += "N'" + _belbetra_serial + "'";
                nMark++;
            }

            if (_userid != null)
            {
                sqlTemp += " And  userid=";
                sqlTemp += "N'" + _userid + "'";
                nMark++;
            }
            if (_computer_name != null)
            {
                sqlTemp += " And  computer_name=";
                sqlTemp += "N'" + _computer_name + "'";
                nMark++;
            }
            if (_loginid != null)
            {
                sqlTemp += " And  loginid=";
                sqlTemp += "N'" + _loginid + "'";
                nMark++;
            }
            if (_organization_name != null)
            {
                sqlTemp += " And  organization_name=";
                sqlTemp += "N'" + _organization_name + "'";
                nMark++;
            }
            if (_change_type != null)
            {
                sqlTemp += " And  change_type=";
                sqlTemp += "N'" + _change_type + "'";
                nMark++;
            }
            if (_software_name != null)
            {
                sqlTemp += " And  software_name=";
                sqlTemp += "N'" + _software_name + "'";
                nMark++;
            }
            if (_change_date != null)
            {
                sqlTemp += " And  change_date=";
                sqlTemp += "N'" + _change_date + "'";
                nMark++;
            }
            if (_change_time != null)
            {
                sqlTemp += " And  change_time=";
                sqlTemp += "N'" + _change_time + "'";
                nMark++;
            }
            if (_org_key != null)
            {
                sqlTemp += " And  org_key=";
                sqlTemp += "N'" + _org_key + "'";
                nMark++;
            }

            if (nMark >= 1)
            {
                sqlTemp = getWhereString(sqlTemp);
                sqlCondition += " where " + sqlTemp + " ";
            }

            if (OrderBy.Length > 0)
            {
                sqlCondition += " order by " + OrderBy;
            }

            try
            {
                // Fields are cleared before the query, so afterwards they hold either the single
                // matching row or nothing.
                ClearFields();
                DB.GetDataTable("Software_change", sqlCondition, sdt);
                // Only a one-row result is bound into the fields. With several rows, the caller
                // picks one through BindRow(i) or BindRow(column, value).
                if (sdt.Rows.Count == 1)
                {
                    BindRow(0);
                }


            }
            catch(Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Software_change failed ").LogTextError(ex);
                }
            }

            // The shared sdt is returned even after a caught failure, so a caller sees the error
            // only through the table's contents.
            return sdt;
        }
		
        /// <summary>
        /// Copies row i of sdt into the fields after clearing them. i must be below sdt.Rows.Count,
        /// or the row indexer throws. belbetra_serial is not read, so it stays null after binding.
        /// </summary>
        public virtual void  BindRow(int i)
        {
            ClearFields();
			// DataRow's indexer returns DBNull.Value for a database NULL, never null, so these
			// checks pass and ToString turns a NULL into "". A column name missing from sdt makes
			// the indexer throw ArgumentException.
			if (sdt.Rows[i]["software_change_key"] != null)
            {
                _software_change_key = utt.ReplaceInputedString(sdt.Rows[i]["software_change_key"].ToString());
			}
			if (sdt.Rows[i]["computer_guid"] != null)
            {
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
			if (sdt.Rows[i]["userid"] != null)
            {
                _userid = utt.ReplaceInputedString(sdt.Rows[i]["userid"].ToString());
			}
			if (sdt.Rows[i]["computer_name"] != null)
            {
                _computer_name = utt.ReplaceInputedString(sdt.Rows[i]["computer_name"].ToString());
			}
			if (sdt.Rows[i]["loginid"] != null)
            {
                _loginid = utt.ReplaceInputedString(sdt.Rows[i]["loginid"].ToString());
			}
			if (sdt.Rows[i]["organization_name"] != null)
            {
                _organization_name = utt.ReplaceInputedString(sdt.Rows[i]["organization_name"].ToString());
			}
			if (sdt.Rows[i]["change_type"] != null)
            {
                _change_type = utt.ReplaceInputedString(sdt.Rows[i]["change_type"].ToString());
			}
			if (sdt.Rows[i]["software_name"] != null)
            {
                _software_name = utt.ReplaceInputedString(sdt.Rows[i]["software_name"].ToString());
			}
			if (sdt.Rows[i]["change_date"] != null)
            {
                _change_date = utt.ReplaceInputedString(sdt.Rows[i]["change_date"].ToString());
			}
			if (sdt.Rows[i]["change_time"] != null)
            {
                _change_time = utt.ReplaceInputedString(sdt.Rows[i]["change_time"].ToString());
			}
			if (sdt.Rows[i]["org_key"] != null)
            {
                _org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
			}
		}

        /// <summary>
        ///<Insert Or Update SQL >
        ///<若该主键对应的记录不存在，则调用insert操作，否则调用update操作。>
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public virtual int InsertUpdate(string software_change_key)
        {
            int _nMark = 0;
            // A null or empty key cannot name an existing row, so it goes straight to Insert,
            // which generates a GUID.
            if (software_change_key == null || software_change_key.Length == 0)
                return Insert();

            string strSql = "";
            // The existence query is written per provider: Oracle limits rows with rownum, and
            // other providers use TOP 1. Either way it returns COUNT(*) for the key, with single
            // quotes doubled.
            if (DB.ProviderName == "System.Data.OracleClient")
                strSql = " select" + " COUNT(*) from software_change where software_change_key = '" + software_change_key.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSql = " select " + " TOP 1" + " COUNT(*) from software_change where software_change_key = '" + software_change_key.Replace("'", "''") + "' ";

            try
            {
                // Any failure of the check is swallowed and leaves _nMark at 0, so the record is
                // then inserted.
                _nMark = Convert.ToInt32(DB.ExecuteScalar(strSql));
            }
            catch (Exception _e)
            {
            }

            // The key is stored with quotes doubled, bypassing the setter; for example, a'b
            // becomes a''b. The other fields keep whatever the caller set before this call.
            _software_change_key = software_change_key.Replace("'", "''");
            if (_nMark == 0)
                return Insert();
            else
            {
                // Update uses this key both in its SET list and in its where condition, then
                // clears all fields.
                return Update();


            }


        }


        /// <summary>
        /// Runs the same existence query as InsertUpdate, so it still reads the database, but
        /// returns the insert or update text instead of executing it.
        /// </summary>
        public virtual string GetInsertUpdateSql(string software_change_key)

        {
            int _nMark = 0;
            if (software_change_key == null || software_change_key.Length == 0)
                return GetInsertSQL();

            string strSql = "";
            if (DB.ProviderName == "System.Data.OracleClient")
                strSql = " select" + " COUNT(*) from software_change where software_change_key = '" + software_change_key.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSql = " select " + " TOP 1" + " COUNT(*) from software_change where software_change_key = '" + software_change_key.Replace("'", "''") + "' ";

            try
            {
                _nMark = Convert.ToInt32(DB.ExecuteScalar(strSql));
            }
            catch (Exception _e)
            {
            }

            _software_change_key = software_change_key.Replace("'", "''");
            if (_nMark == 0)
                return GetInsertSQL();
            else
            {
                return  GetUpdateSQL();


            }


        }

		/// <summary>
		/// Resets all twelve backing fields to null, the state in which Update, Delete, Search and
		/// ResultCount leave them out. It does not touch sdt, sql, Condition, OrderBy or _result.
		/// </summary>
		public virtual void ClearFields()
		{
				_software_change_key=null;
				_computer_guid=null;
				_belbetra_serial=null;
				_userid=null;
				_computer_name=null;
				_loginid=null;
				_organization_name=null;
				_change_type=null;
				_software_name=null;
				_change_date=null;
				_change_time=null;
				_org_key=null;
		}

        /// <summary>
        ///<set software_change_key key >
		///</summary>
        public virtual  void setKey(string key)
        {

 			// Unlike the property setter, this accepts null to clear the key. A non-null value is
 			// quote-doubled instead of passed through ReplaceInputedString.
 			_software_change_key = (key == null) ? null : key.Replace("'", "''");
		}

        /// <summary>
        ///<BindRow by columnName and value, 若有记录，则撮合，返回0, 若无记录，则返回-1>
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public virtual int BindRow(string columnName, string value)
        {
            // Fields are cleared first, so when no row matches they are left empty and -1 is
            // returned.
            ClearFields();
            int _iResult = -1;
            int i = 0;
            if (sdt == null)
                return _iResult;
            for (i = 0; i < sdt.Rows.Count; i++)
            {
                // Each cell is compared by its ToString, so a NULL cell matches only the value "".
                // The first matching row wins; for example, two rows with userid u bind the lower
                // index.
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    BindRow(i);
                    _iResult = 0;
                    break;
                }

            }
            return _iResult;

        }

        /// <summary>
        ///<Update>
		///</summary>
        public virtual int Update(string Where)
        {
            // Builds the same SET list as Update(). A non-null Where is used as raw text in place
            // of the key condition, with no trailing semicolon. A null Where falls back to
            // matching on the current key.
            int nMark = 0;
            sql = "update software_change set ";
            if (_software_change_key != null)
            {
                sql += "software_change_key=";
                sql += "N'" + _software_change_key + "',";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                nMark++;
            }
            if (_userid != null)
            {
                sql += "userid=";
                sql += "N'" + _userid + "',";
                nMark++;
            }
            if (_computer_name != null)
            {
                sql += "computer_name=";
                sql += "N'" + _computer_name + "',";
                nMark++;
            }
            if (_loginid != null)
            {
                sql += "loginid=";
                sql += "N'" + _loginid + "',";
                nMark++;
            }
            if (_organization_name != null)
            {
                sql += "organization_name=";
                sql += "N'" + _organization_name + "',";
                nMark++;
            }
            if (_change_type != null)
            {
                sql += "change_type=";
                sql += "N'" + _change_type + "',";
                nMark++;
            }
            if (_software_name != null)
            {
                sql += "software_name=";
                sql += "N'" + _software_name + "',";
                nMark++;
            }
            if (_change_date != null)
            {
                sql += "change_date=";
                sql += "N'" + _change_date + "',";
                nMark++;
            }
            if (_change_time != null)
            {
                sql += "change_time=";
                sql += "N'" + _change_time + "',";
                nMark++;
            }
            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                nMark++;
            }


            if (nMark >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }


            try
            {
                if (nMark >= 1)
                {
                    if (Where != null)
                    {
                        sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql += "  where software_change_key = '" + _software_change_key + "' ;";
                    }
                    // Cleared after the statement text is complete and before execution, as in
                    // Update().
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                    {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Software_change failed ").LogTextError();
                    }

                    return -1;

                }

            }

            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Software_change failed ").LogTextError(ex);
                }


                return -1;
            }

        }


        /// <summary>
        ///<Count >
		///</summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            // Execute starts at 0 and Key at null. A caller gets these defaults when fewer than
            // iRow + 1 rows match or the query fails.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int nMark = 0;
            string sqlTemp = string.Empty;
            string sqlCondition = string.Empty;

            // Filters like Search() but ignores Condition and belbetra_serial. Unlike Search, it
            // neither clears nor binds the fields, so the record stays usable after counting.
            sqlCondition = "select software_change.*  from software_change ";
            if (_software_change_key != null)
            {
                sqlTemp += " And  software_change_key=";
                sqlTemp += "N'" + _software_change_key + "'";
                nMark++;
            }
            if (_computer_guid != null)
            {
                sqlTemp += " And  computer_guid=";
                sqlTemp += "N'" + _computer_guid + "'";
                nMark++;
            }
            if (_userid != null)
            {
                sqlTemp += " And  userid=";
                sqlTemp += "N'" + _userid + "'";
                nMark++;
            }
            if (_computer_name != null)
            {
                sqlTemp += " And  computer_name=";
                sqlTemp += "N'" + _computer_name + "'";
                nMark++;
            }
            if (_loginid != null)
            {
                sqlTemp += " And  loginid=";
                sqlTemp += "N'" + _loginid + "'";
                nMark++;
            }
            if (_organization_name != null)
            {
                sqlTemp += " And  organization_name=";
                sqlTemp += "N'" + _organization_name + "'";
                nMark++;
            }
            if (_change_type != null)
            {
                sqlTemp += " And  change_type=";
                sqlTemp += "N'" + _change_type + "'";
                nMark++;
            }
            if (_software_name != null)
            {
                sqlTemp += " And  software_name=";
                sqlTemp += "N'" + _software_name + "'";
                nMark++;
            }
            if (_change_date != null)
            {
                sqlTemp += " And  change_date=";
                sqlTemp += "N'" + _change_date + "'";
                nMark++;
            }
            if (_change_time != null)
            {
                sqlTemp += " And  change_time=";
                sqlTemp += "N'" + _change_time + "'";
                nMark++;
            }
            if (_org_key != null)
            {
                sqlTemp += " And  org_key=";
                sqlTemp += "N'" + _org_key + "'";
                nMark++;
            }

            if (nMark >= 1)
            {
                sqlTemp = getWhereString(sqlTemp);
                sqlCondition += " where " + sqlTemp + " ";
            }

            if (OrderBy.Length > 0)
            {
                sqlCondition += " order by " + OrderBy;
            }


            try
            {
                DB.GetDataTable("software_change", sqlCondition, sdt);
                // For example, with 3 matching rows and iRow 2, Execute becomes 3 and Key is row
                // 2's value in columnName. With iRow 3, both keep their defaults. A columnName
                // absent from sdt throws inside the try and is handled like a query failure.
                if (sdt.Rows.Count >= iRow + 1)
                {

                    _result.Execute = sdt.Rows.Count;
                    if (sdt.Rows[iRow][columnName] != null)
                    {
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                    }

                }


            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Count Software_change failed ").LogTextError(ex);
                }


            }

            return _result;


        }
        /// <summary>
        ///<Sum MIN MAX AVG COUNT and other functions>
		///</summary>
        public virtual int Sum(string columnName, string Where)
        {
            int Count = 0;
            // A null or empty column name returns 0 without querying. columnName and Where are
            // placed into the statement as raw text.
            if (columnName == null || columnName.Length == 0)
            {
                return 0;
            }
            string strSql = " select sum(" + columnName + ") from software_change where " + Where;
            try
            {

                // Convert.ToInt32 rounds a fractional sum to an integer. Any failure of the query
                // or the conversion is swallowed, and 0 is returned.
                Count = Convert.ToInt32(DB.ExecuteScalar(strSql));

            }
            catch (Exception _e)
            {
            }
            return Count;
        }
        /// <summary>
        ///<RecordCount>
		///</summary>
        public virtual int RecordCount(string Where)
        {
            int Count = 0;
            // A null or empty Where returns 0 without querying, so this method never counts the
            // table without a condition. Query failures also return 0.
            if (Where == null || Where.Length == 0)
            {
                return 0;
            }
            string strSql = " select count(*) from software_change where " + Where;
            try
            {

                Count = Convert.ToInt32(DB.ExecuteScalar(strSql));

            }
            catch (Exception _e)
            {
            }
            return Count;
        }

        /// <summary>
        ///<Update by Conditions >
		///</summary>
        /// <returns>-1 : FAILURE , 0 : SUCCESS</returns>
        public  virtual int Update(string Conditions, string Where)
        {
            int r = 0;
            try
            {
                // Conditions is the raw SET text, for example "change_type=N'install'", and Where
                // is the raw condition. Only an empty Conditions is refused, with -1.
                if (Conditions != "")
                {
                    sql = "update software_change set " + Conditions + " where " + Where;

                    // The fields are cleared even though this statement does not use them,
                    // matching the other executing methods.
                    ClearFields();
                    r= DB.ExecuteNonQuery(sql);
                }
                else
                {
                    r= -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Software_change failed ").LogTextError(ex);
                }
                r= -1;
            }
            return r;
        }

        /// <summary>
        ///<Search By WHERE 如果按condition Search，则condition在此设置, ExeSql 直接返回datatable的条件/>
		///</summary>
        public virtual System.Data.DataTable Search(string Where)
        {
			// Uses the same select list and ordering as Search(), but the caller's raw Where
			// replaces the field-based filter. An empty Where selects every row.
			if(Condition.Length>0)
			{
				sql="select " + Condition + " from software_change";
			}
            else
			{
				sql="select software_change.*  from software_change ";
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
                // As in Search(), clearing first and binding a single-row result leaves the fields
                // either empty or holding that row.
                ClearFields();
                DB.GetDataTable("software_change", sql, sdt);
                if (sdt.Rows.Count == 1)
                {
                    BindRow(0);
                }

            }
            catch(Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.None)
                {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Software_change failed ").LogTextError(ex);
                }
            }
            return sdt;
        }


        /// <summary>
        ///<New table>
		///</summary>
		public virtual DataTable NewTable()
		{

            // Defines the eleven string columns that BindRow reads and that a search fills.
            // belbetra_serial has no column here.
            DataTable dtbl = new DataTable();
            DataColumn cola0; cola0 = new DataColumn("software_change_key"); cola0.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola0);
            DataColumn cola1; cola1 = new DataColumn("computer_guid"); cola1.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola1);
            DataColumn cola2; cola2 = new DataColumn("userid"); cola2.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola2);
            DataColumn cola3; cola3 = new DataColumn("computer_name"); cola3.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola3);
            DataColumn cola4; cola4 = new DataColumn("loginid"); cola4.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola4);
            DataColumn cola5; cola5 = new DataColumn("organization_name"); cola5.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola5);
            DataColumn cola6; cola6 = new DataColumn("change_type"); cola6.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola6);
            DataColumn cola7; cola7 = new DataColumn("software_name"); cola7.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola7);
            DataColumn cola8; cola8 = new DataColumn("change_date"); cola8.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola8);
            DataColumn cola9; cola9 = new DataColumn("change_time"); cola9.DataType = Type.GetType("System.String"); dtbl.Columns.Add(cola9);
            DataColumn colaa; colaa = new DataColumn("org_key"); colaa.DataType = Type.GetType("System.String"); dtbl.Columns.Add(colaa);

            return dtbl;

		}

        /// <summary>
        /// Removes each "And" found before the first "=", which for the builders' " And  column="
        /// fragments is only the leading one. For example, " And  userid=N'u' And  loginid=N'l'"
        /// becomes "   userid=N'u' And  loginid=N'l'". Callers use this only when at least one
        /// fragment exists, so an "=" is always found.
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder sb = new StringBuilder(Where);
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
        #endregion

	}
}
