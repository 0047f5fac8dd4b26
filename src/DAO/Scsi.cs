/*
 * Maps rows of the scsi table (serial, computer_guid, scsi_name) onto one object that builds SQL
 * text by joining field values into strings and runs it through a DBAdapter. The three private
 * fields serve both as values to write and as filters: a field left null is left out of SET lists
 * and WHERE clauses. Insert, Update, Delete and Search reset all three fields to null once their
 * SQL is built, so a caller must set them again before the next call. Search fills the shared sdt
 * table and, when exactly one row comes back, copies that row into the fields through BindRow. The
 * Get*SQL methods build the same text without running it.
 */
using System;
using System.Data;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTraLibrary;
namespace BelbeTra.BLL.DAO
{
    // Domain : Scsi
    // DAO BaseClass
    public class Scsi : IData
    {
        /*---- datamember -------*/
        private DBAdapter DB;
        /// <summary>
        /// Holds the last statement built by Insert, Update, Delete, the Get*SQL methods and
        /// Search(String). Search() and ResultCount declare a local of the same name, so after
        /// those calls this field still holds its earlier text.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// When non-empty, appended verbatim after " order by " by both Search overloads and by
        /// ResultCount.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, replaces "scsi.*" as the column list in both Search overloads;
        /// ResultCount does not read it.
        /// </summary>
        public string Condition = string.Empty;
        public int Count = 3;  // 3 is default
        /// <summary>
        /// Created with three string columns in the constructor and filled by Search and
        /// ResultCount through DB.GetDataTable; both BindRow overloads read from it.
        /// </summary>
        private DataTable sdt; // DataSource
        /// <summary>
        /// Replaced by Insert, GetInsertSQL and ResultCount; Update and Delete leave it as it was.
        /// </summary>
        public Result _result;
        private Utility utt = new Utility();

        /*----- properties ------*/
        private string _serial;
        private string _computer_guid;
        private string _scsi_name;

        /*----------------------------------constructor-------------------------------------------*/
        public Scsi(DBAdapter db)
        {
            this.DB = db;
            this.sdt = this.NewTable();
        }

        /*---------------------Property  [serial] :serial
          ----------------------------------------------------------------*/
        public virtual String serial
        {
            get
            {
                // An unset field reads as "", so the property cannot tell unset from empty. The
                // SQL builders test the raw field for null, so a field set to "" is still written
                // or filtered as an empty string.
                if (this._serial != null)
                    return this._serial;
                return "";
            }

            set
            {
                // Assigning null is ignored and keeps the previous value; only ClearFields, or a
                // method that calls it, returns the field to null. Other values are stored after
                // passing through utt.ReplaceInputedString.
                if (value != null)
                    this._serial = utt.ReplaceInputedString(value);
            }


        }
        /*---------------------Property  [computer_guid] :
          ----------------------------------------------------------------*/
        public virtual String computer_guid
        {
            get
            {
                if (this._computer_guid != null)
                    return this._computer_guid;
                return "";
            }

            set
            {
                if (value != null)
                    this._computer_guid = utt.ReplaceInputedString(value);
            }


        }
        /*---------------------Property  [scsi_name] :
          ----------------------------------------------------------------*/
        public virtual String scsi_name
        {
            get
            {
                if (this._scsi_name != null)
                    return this._scsi_name;
                return "";
            }

            set
            {
                if (value != null)
                    this._scsi_name = utt.ReplaceInputedString(value);
            }


        }

        // return Data Row Count
        public virtual int recordCount
        {
            get
            {
                // Reports the rows of whatever table sdt holds now, which is the result of the
                // last Search or ResultCount, not a live database count.
                if (sdt != null)
                    return sdt.Rows.Count;
                else
                    return 0;
            }
        }// property count

        // return Data Table
        public virtual DataTable data
        {
            get
            {
                // With sdt null, each read returns a fresh empty table that is not stored, so rows
                // added to it are lost.
                if (sdt != null)
                    return sdt;
                else
                    return this.NewTable();
            }

            set
            {
                // Both BindRow overloads read the serial, computer_guid and scsi_name columns by
                // name from this table, so a table assigned here needs those columns. Assigning
                // null makes recordCount 0 and BindRow(String, String) return -1.
                sdt = value;
            }
        }// end property table

        // return DBAdapter
        public virtual DBAdapter DBAdapter
        {
            get
            {
                return DB;
            }
        }// end DBAdapter

        // return Result
        public virtual Result result
        {
            get
            {
                return _result;
            }
        }

        /*---------------------Interface [virtual Insert] Method ---------------*/
        public virtual int Insert()
        {
            // A serial of "" is treated like an unset one and gets a new GUID string.
            if (_serial == null || _serial == "")
                _serial = Guid.NewGuid().ToString();
            _result = new Result();
            // Key keeps the serial that was used, including a generated one, so the caller can
            // still read it after ClearFields has wiped the field.
            _result.Key = _serial;

            // An unset computer_guid or scsi_name is null, and null joins a C# string as empty
            // text, so the new row gets N'' rather than NULL.
            sql = "insert into scsi (serial,computer_guid,scsi_name) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _scsi_name + "');";
            try
            {
                // The fields are cleared before the statement runs, so they are null afterwards
                // whether the insert succeeds or fails.
                ClearFields();
                // The value from ExecuteNonQuery is both stored in Execute and returned.
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Insert Scsi failed ");
                    be.LogTextError(ex);
                }
                // Failure is reported as -1 both in _result.Execute and in the return value.
                _result.Execute = -1;
                return _result.Execute;
            }
        } // end Insert 

        /// <summary>
        /// Builds the same statement as Insert without running it or clearing the fields; it can
        /// still fill _serial with a new GUID and replace _result.
        /// </summary>
        public virtual String GetInsertSQL()
        {
            if (_serial == null || _serial == "")
                _serial = Guid.NewGuid().ToString();
            _result = new Result();
            _result.Key = _serial;

            sql = "insert into scsi (serial,computer_guid,scsi_name) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _scsi_name + "');";
            return sql;
        }


        /*--------------------Interface [virtual Update] Method ------------------------*/
        public virtual int Update()
        {
            // Counts the columns added to the SET list; at zero there is nothing to update.
            int cnt = 0; // submit field count
            sql = "Update scsi set ";

                           
            
            // serial is placed in the SET list as well, with the same value the WHERE clause uses,
            // so the key column is rewritten with its current value.
            if (_serial != null)
            {
                sql = sql + "serial=" ;
                sql = sql  + "N'" + _serial + "',";
                cnt++;
            }


                           
            
            if (_computer_guid != null)
            {
                sql = sql + "computer_guid=" ;
                sql = sql  + "N'" + _computer_guid + "',";
                cnt++;
            }


                           
            
            if (_scsi_name != null)
            {
                sql = sql + "scsi_name=" ;
                sql = sql  + "N'" + _scsi_name + "',";
                cnt++;
            }






            // Removes the comma left after the last assignment, e.g. "Update scsi set
            // serial=N'a',scsi_name=N'b'," loses its final ','.
            if (cnt >= 1)
                sql = sql.Substring(0, sql.Length - 1);
            try
            {
                if (cnt >= 1)
                {
                    // The row is picked by _serial, so serial has to be set along with the columns
                    // being changed.
                    sql = sql + "  where serial = '" + _serial + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no field set, nothing is run and -1 is returned; the fields are already
                    // all null.
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                    {
                        BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Update Scsi failed ");
                        be.LogTextError();
                    }
                    return -1;
                }

            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Update Scsi failed ");
                    be.LogTextError(ex);
                }
                return -1;
            }
        }// end Update


        /// <summary>
        /// Builds the same text as Update() without running it or clearing the fields, so the same
        /// object can be used again afterwards.
        /// </summary>
        public virtual String GetUpdateSQL()
        {
            int cnt = 0; // submit field count
            sql = "Update scsi set ";

                           
            
            if (_serial != null)
            {
                sql = sql + "serial=" ;
                sql = sql  + "N'" + _serial + "',";
                cnt++;
            }


                           
            
            if (_computer_guid != null)
            {
                sql = sql + "computer_guid=" ;
                sql = sql  + "N'" + _computer_guid + "',";
                cnt++;
            }


                           
            
            if (_scsi_name != null)
            {
                sql = sql + "scsi_name=" ;
                sql = sql  + "N'" + _scsi_name + "',";
                cnt++;
            }






            if (cnt >= 1)
                sql = sql.Substring(0, sql.Length - 1);

            
            
            if (cnt >= 1)
            {
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }
    
            return sql;
        }




        /*-------------------------Interface [virtual Delete] Method -------------------------*/

        public virtual int Delete()
        {
            // Each non-null field becomes an equality term. The fields act only as filters here,
            // so a field set to "" matches rows whose column is empty.
            int cnt = 0; // record field count
            String Where = String.Empty;
            sql = "Delete From scsi ";

            
            if (_serial != null)
            {
                // Each term starts with " And "; getWhereString later removes the leading one.
                // With serial "a" and scsi_name "b", " And  serial=N'a' And  scsi_name=N'b'"
                // becomes "  serial=N'a' And  scsi_name=N'b'".
                Where = Where + " And  serial=";
                Where = Where  + "N'" + _serial + "'";
                
                cnt++;
            }

            if (_computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where  + "N'" + _computer_guid + "'";
                
                cnt++;
            }

            if (_scsi_name != null)
            {
                Where = Where + " And  scsi_name=";
                Where = Where  + "N'" + _scsi_name + "'";
                
                cnt++;
            }


            try
            {

                // With no field set, no DELETE without a WHERE clause is issued and -1 is
                // returned.
                if (cnt >= 1)
                {
                    Where = getWhereString(Where);
                    sql = sql + " where " + Where + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                    {
                        BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Scsi failed ");
                        be.LogTextError();
                    }

                    return -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Scsi failed ");
                    be.LogTextError(ex);
                }

                return -1;
            }
        } // end Delete statement

        /// <summary>
        /// Same filter building as Delete; it returns "" instead of a statement when no field is
        /// set, and leaves the fields as they are.
        /// </summary>
        public virtual String GetDeleteSQL()
        {
            int cnt = 0; // record field count
            String Where = String.Empty;
            sql = "Delete From scsi ";

            
            if (_serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where  + "N'" + _serial + "'";
                
                cnt++;
            }

            if (_computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where  + "N'" + _computer_guid + "'";
                
                cnt++;
            }

            if (_scsi_name != null)
            {
                Where = Where + " And  scsi_name=";
                Where = Where  + "N'" + _scsi_name + "'";
                
                cnt++;
            }

            if (cnt >= 1)
            {
                Where = getWhereString(Where);
                sql = sql + " where " + Where + ";";
            }
            else
                sql = String.Empty;

            return sql;
        }




        /*----------------------Interface [virtual Search] Method --------------------*/

        public virtual DataTable Search()
        {
            // sql here is a local, so the sql field keeps its earlier value.
            int cnt = 0; // record field count
            String Where = String.Empty;
            String sql = String.Empty;
            // Condition is used verbatim as the column list, e.g. "serial, scsi_name" gives
            // "Select serial, scsi_name From scsi".
            if (Condition.Length > 0)
                sql = "Select " + Condition + " From scsi";
            else
                sql = "Select scsi.*  From scsi ";

            if (_serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where  + "N'" + _serial + "'";
                
                cnt++;
            }

            if (_computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where  + "N'" + _computer_guid + "'";
                
                cnt++;
            }

            if (_scsi_name != null)
            {
                Where = Where + " And  scsi_name=";
                Where = Where  + "N'" + _scsi_name + "'";
                
                cnt++;
            }

            // With no field set there is no WHERE clause and the whole table is selected.
            if (cnt >= 1)
            {
                Where = getWhereString(Where);
                sql = sql + " where " + Where + " ";
            }

            if (OrderBy.Length > 0)
                sql = sql + " order by " + OrderBy;

            try
            {
                // The fields are cleared before the query and are filled again only when exactly
                // one row comes back; otherwise they stay null.
                ClearFields();

                // Results go into sdt, the same table that data and recordCount expose.
                DB.GetDataTable("Scsi", sql, sdt);
                if (sdt.Rows.Count == 1) // bind column when there is only one row 
                    BindRow(0);
            }
            catch (Exception ex)
            {

                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Search Scsi failed ");
                    be.LogTextError(ex);
                }

            }
            // On failure the same sdt is returned without calling BindRow.
            return sdt;

        }// end Search


        /*-------------------------#region BindRow Method-------------------------*/
        public virtual void BindRow(int i)
        {
            // i must be a valid row index, otherwise the DataRowCollection indexer throws. A
            // missing column name throws too.
            ClearFields();


                   
            
            // A database NULL comes back as DBNull, whose ToString is empty, so the field becomes
            // "" and SQL built from it later includes that column as an empty string.
            if (sdt.Rows[i]["serial"] != null)
            {
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            }


                   
            
            if (sdt.Rows[i]["computer_guid"] != null)
            {
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            }


                   
            
            if (sdt.Rows[i]["scsi_name"] != null)
            {
                _scsi_name = utt.ReplaceInputedString(sdt.Rows[i]["scsi_name"].ToString());
            }



        }



        // if exist data according to key, Update , else Insert
        public virtual int InsertUpdate(String serial)
        {
            // Chooses Insert or Update by counting rows that already carry this serial.
            int cnt = 0;
            // With no serial given, Insert runs on the fields as they are and generates a GUID if
            // _serial is also empty.
            if (serial == null || serial.Length == 0)
                return Insert();
            String sql = "";

            #region 獲取記錄數
            // Oracle limits the rows with rownum; every other provider gets TOP 1. Either way
            // COUNT(*) yields one number.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                // Single quotes in serial are doubled so the literal stays one string, e.g. a'b
                // becomes 'a''b'.
                sql = " select COUNT(*) from scsi where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from scsi where serial = '" + serial.Replace("'", "''") + "' ";
            }
            #endregion
            try
            {
                // A failing count query leaves cnt at 0, so that case falls through to Insert.
                cnt = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            // Goes through the property setter, so the key passes through ReplaceInputedString
            // before Insert or Update uses it. The other fields keep what the caller set.
            this.serial = serial;
            // A count of 0 inserts; any positive count runs Update with the caller's fields and
            // this serial.
            if (cnt == 0)
                return Insert();

            return Update();
        }
        /// <summary>
        /// Makes the same choice as InsertUpdate and returns the SQL instead of running it, but it
        /// still runs the count query against the database.
        /// </summary>
        public virtual String GetInsertUpdateSql(String serial)
        {
            int cnt = 0;
            if (serial == null || serial.Length == 0)
                return GetInsertSQL();
            String sql = "";

            #region 獲取記錄數
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from scsi where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from scsi where serial = '" + serial.Replace("'", "''") + "' ";
            }
            #endregion
            try
            {
                cnt = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            this.serial = serial;
            if (cnt == 0)
                return GetInsertSQL();

            return GetUpdateSQL();
        }
        /// <summary>
        /// Null marks a column as not set for every builder, which differs from "": an empty string
        /// is still written or filtered on.
        /// </summary>
        public virtual void ClearFields()
        {
            this._serial = null;
            this._computer_guid = null;
            this._scsi_name = null;
        }

        /// <summary>
        /// Doubles single quotes, e.g. "a'b" becomes "a''b", but unlike the serial setter it does
        /// not call ReplaceInputedString; the stored value goes straight into later SQL.
        /// </summary>
        public virtual void setKey(String key)
        {
            this._serial = (key == null) ? null : key.Replace("'", "''");
        }

        // Bind to data row by column name and value
        public virtual int BindRow(String columnName, String value)
        {
            // The fields are cleared first, so a search with no match leaves them null.
            this.ClearFields();
            int ret = -1; // return value
            int index = 0; // row's index

            if (this.sdt == null)
            {
                // any error occur , return -1 
                return ret; // -1
            }
            else
            {

                // foreach row to bind
                for (index = 0; index < this.sdt.Rows.Count; index++)
                {
                    // Compares each cell's text with value, so a DBNull cell matches "". The first
                    // matching row is bound and the loop stops.
                    if (this.sdt.Rows[index][columnName].ToString() == value)
                    {
                        this.BindRow(index);
                        ret = 0;
                        break;
                    }   // end if

                }// end for each row

            }// end else

            // 0 when a row matched and was bound, -1 when sdt is null or no row matched.
            return ret;
        }//end BindRow

        /*------------------Interface [virtual update with where] Method ------------------------*/

        /// <summary>  //將Update的function多一個where參數，可達更多彈性，也可以調整為使用entity的屬性
        ///        做update
        /// </summary>
        /// <param name="Where">
        ///        Ex: Where=" id = 2 Or (userName = 'user1' And Age =12) And whenUpdate = '9/9/2004' "
        /// </param>
        /// <returns>
        /// </returns>
        public virtual int Update(String Where)
        {
            // Builds the SET list the same way as Update(); only the WHERE clause differs.
            int cnt = 0; // submit field count
            sql = "update scsi set ";

                           
            
            if (_serial != null)
            {
                sql = sql + "serial=" ;
                sql = sql  + "N'" + _serial + "',";
                cnt++;
            }


                           
            
            if (_computer_guid != null)
            {
                sql = sql + "computer_guid=" ;
                sql = sql  + "N'" + _computer_guid + "',";
                cnt++;
            }


                           
            
            if (_scsi_name != null)
            {
                sql = sql + "scsi_name=" ;
                sql = sql  + "N'" + _scsi_name + "',";
                cnt++;
            }




            if (cnt >= 1)
                sql = sql.Substring(0, sql.Length - 1);
            try
            {
                if (cnt >= 1)
                {
                    // A null Where falls back to the serial key. Any other string, including "",
                    // is appended as given, without a trailing semicolon.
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
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                    {
                        BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Update Scsi failed ");
                        be.LogTextError();
                    }

                    return -1;
                }

            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Update Scsi failed ");
                    be.LogTextError(ex);
                }


                return -1;
            }
        }// end Update


        /*---------------------Interface [virtual Count with where] Method ------------------------*/

        /// <summary>
        /// 
        /// <p> If you have an Result object with a Key which contains the specified cell-value </p>
        /// <p> please call this function to get a number </p>
        /// <p> this number indicate amount of the cell(s) that contains the specified value </p>
        /// </summary>
        /// <param name="columnName"> the field name </param>
        /// <param name="iRow">the index of the row</param>
        /// <returns> amount of fields that contain the specified value </returns>
        /// 
        public virtual Result ResultCount(String columnName, int iRow)
        {

            // Starts from Key null and Execute 0; these remain when the query fails or iRow is out
            // of range.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int cnt = 0; // record field count
            String Where = String.Empty;
            String sql = String.Empty;
            // Uses the fields as filters like Search but ignores Condition, and does not clear the
            // fields afterwards.
            sql = "select scsi.*  from scsi ";


            if (_serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where  + "N'" + _serial + "'";
                
                cnt++;
            }

            if (_computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where  + "N'" + _computer_guid + "'";
                
                cnt++;
            }

            if (_scsi_name != null)
            {
                Where = Where + " And  scsi_name=";
                Where = Where  + "N'" + _scsi_name + "'";
                
                cnt++;
            }

            if (cnt >= 1)
            {
                Where = getWhereString(Where);
                sql = sql + " where " + Where + " ";
            }
            if (OrderBy.Length > 0)
                sql = sql + " order by " + OrderBy;
            try
            {
                // Refills sdt, so data and recordCount reflect this query afterwards.
                DB.GetDataTable("scsi", sql, sdt);

                // The row must exist: with 3 rows, iRow 2 passes (3 >= 3) but iRow 3 does not.
                // Execute then holds the total row count, and Key holds the text of columnName in
                // that row, where DBNull gives "".
                if (sdt.Rows.Count >= iRow + 1)
                {
                    _result.Execute = sdt.Rows.Count;

                    if (sdt.Rows[iRow][columnName] != null)
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Count Scsi failed ");
                    be.LogTextError(ex);
                }
            }

            return _result;
        }// end Count




        /*--------------------Interface [virtual Sum with where] Method ------------------------*/
        public virtual Int32 Sum(String columnName, String Where)
        {
            // columnName and Where are pasted verbatim into the statement. An empty column name
            // returns 0 without a query.
            int iSum = 0;

            if (columnName == null || columnName.Length == 0)
                return 0;

            String sql = " select sum(" + columnName + ") from scsi where " + Where;
            try
            {
                // A SUM over no rows yields DBNull, which Convert.ToInt32 rejects, and the catch
                // leaves 0. Decimal results are rounded to an Int32, and a value beyond the Int32
                // range also ends as 0.
                iSum = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { }

            return iSum;
        }



        /*------------------Interface [virtual Count with where] Method ------------------------*/

        public virtual int RecordCount(String Where)
        {
            // An empty Where returns 0 without a query, so this method cannot count the whole
            // table; a failing query also gives 0.
            int cnt = 0;

            if (Where == null || Where.Length == 0)
                return 0;

            String sql = " select count(*) from scsi where " + Where;
            try
            {
                cnt = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { }
            return cnt;
        }

        /*------------------Interface [virtual update with where] Method ------------------------*/

        //將Update的function多一個where參數，可達更多彈性，也可以調整為使用entity的屬性
        //做update
        // eg Where=" id = 2 Or (userName = 'user1' And Age =12) And whenUpdate = '9/9/2004' "
        //由進來的Conditions做update
        public virtual int Update(String Conditions, String Where)
        {
            // Conditions is raw SET text such as "scsi_name=N'x'"; an empty string returns -1
            // without running anything.
            int ret = 0;
            try
            {
                if (Conditions != "")
                {
                    sql = "update scsi set " + Conditions + " where " + Where;
                    // The fields are cleared even though this statement does not use them.
                    ClearFields();
                    ret = DB.ExecuteNonQuery(sql);
                }
                else
                {
                    ret = -1;
                }
            }
            catch (Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Update Scsi failed ");
                    be.LogTextError(ex);
                }

                ret = -1;
            }
            return ret;
        }
        /*------------------Interface [virtual Search with where] Method ------------------------*/

        /// <summary>
        ///  use Where as Search condition
        /// </summary>
        /// <param name="Where"> Ex: Where=" id = 2 Or (userName = 'user1' And Age =12) And whenUpdate = '9/9/2004' "</param>
        /// <returns></returns>

        public virtual DataTable Search(String Where)
        {

            // Unlike Search(), this writes the sql field and ignores the fields as filters.
            if (Condition.Length > 0)
                sql = "select " + Condition + " from scsi";
            else
                sql = "select scsi.*  from scsi ";

            // Where "" leaves out the WHERE clause and selects the whole table.
            if (Where != "")
            {
                sql = sql + " where " + Where + " ";
            }

            if (OrderBy.Length > 0)
                sql = sql + " order by " + OrderBy;

            try
            {
                // The fields are cleared and filled again only when the query returns exactly one
                // row.
                ClearFields();

                DB.GetDataTable("scsi", sql, sdt);

                if (sdt.Rows.Count == 1) // bind column when there is only one row 
                    BindRow(0);

            }
            catch (Exception ex)
            {

                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                {
                    BelbeTraSystem.BaseException be = new BelbeTraSystem.ExecuteSQLCommandException(" Search Scsi failed ");
                    be.LogTextError(ex);
                }


            }
            return sdt;

        }// end Search with where

        
        /// <summary>
        /// Gives the three string columns the BindRow overloads read; used for the first sdt and by
        /// data when sdt is null.
        /// </summary>
        public virtual DataTable NewTable()
        {
            DataTable dt = new DataTable();
            DataColumn dc;

            dc = new DataColumn("serial");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn("computer_guid");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn("scsi_name");
            dc.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(dc);

            return dt;
        }

        /// <summary>
        /// Removes "And" only from the text before the first "=", which strips the leading
        /// connector and keeps later ones. In " And  serial=N'x' And  scsi_name=N'y'", only the
        /// part " And  serial" is searched.
        /// </summary>
        private String getWhereString(String Where)
        {
            StringBuilder sb = new StringBuilder(Where);

            //除去 And  
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
    }//end class
}//end namespace
