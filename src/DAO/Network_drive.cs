using System;
using System.Text;
using System.Data;
using BelbeTraSystem.Data;
using BelbeTraSystem;
using Enum = BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// Network_drive 
    /// </summary>
    public class Network_drive : IData
    {
        //Database Instance
        private DBAdapter DB;

        // public Integer count field

        public int Count;

        // internal field to be used by property
        private string _serial;
        /// <summary>
        /// Each backing field uses null to mean "not set". Update leaves null fields out of its SET
        /// list, and Delete, Search and ResultCount leave them out of their filters. An empty
        /// string is not skipped: it is written or matched as N''.
        /// </summary>
        private string _computer_guid;
        private string _mapping_drive;
        private string _network_path;

        // additional internal fields for custom SQL if any
        private Utility utt = new Utility();

        /// <summary>
        /// Holds the text of the last statement built by Insert, Update, Delete, Search(string) and
        /// the Get...SQL methods. Search() and ResultCount build into locals and leave this
        /// unchanged.
        /// </summary>
        public string sql = string.Empty;

        // order by 
        public string OrderBy = string.Empty;

        // select condition ,example "count(*)"
        public string Condition = string.Empty;

        //DataTable
        private DataTable sdt;
        public Result _result;

        // default constructors
        public Network_drive(DBAdapter db)
        {
            Count = 4;
            DB = db;
            // sdt starts as an empty table with the four string columns. Until a search fills it,
            // recordCount is 0 and BindRow(columnName, value) finds nothing.
            sdt = NewTable();
        }

        // properties for public variables with validation/security logic
        public virtual string serial
        {
            get
            {
                if (_serial != null)
                    return _serial;
                else
                    return "";
            }
            set
            {
                // A null value is ignored rather than stored, and the other three setters work the
                // same way. Once set, a field goes back to null only through ClearFields or
                // setKey(null). The getter reports an unset field as "", so callers cannot tell
                // unset from empty through the property.
                if (value != null)
                    _serial = utt.ReplaceInputedString(value);


            }

        }
        // properties for public variables with validation/security logic
        public virtual string computer_guid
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
                    _computer_guid = utt.ReplaceInputedString(value);


            }

        }
        // properties for public variables with validation/security logic
        public virtual string mapping_drive
        {
            get
            {
                if (_mapping_drive != null)
                    return _mapping_drive;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    _mapping_drive = utt.ReplaceInputedString(value);


            }

        }
        // properties for public variables with validation/security logic
        public virtual string network_path
        {
            get
            {
                if (_network_path != null)
                    return _network_path;
                else
                    return "";
            }
            set
            {
                if (value != null)
                    _network_path = utt.ReplaceInputedString(value);


            }

        }
        //  Public Properties

        public virtual int recordCount
        {
            get
            {
                if (sdt != null)
                    return sdt.Rows.Count;
                else
                    return 0;
            }
        }

        public virtual DataTable data
        {
            get
            {
                // The empty table made here is not stored in sdt. Each read gives a new table, and
                // rows added to it are lost.
                if (sdt != null)
                    return sdt;
                else
                    return NewTable();
            }
            set
            {
                sdt = value;
            }
        }

        public virtual DBAdapter DBAdapter
        {
            get { return DB; }
        }

        public virtual Result result
        {
            get { return _result; }
        }

        //   CRUD Operation

        /// <summary>
        /// Insert Row into Table in the database
        /// If unique key not the same as when you init blank row , 
        /// it will insert a new one
        /// </summary>
        /// <returns>
        /// More than 0 = inserted properly
        /// -1 = Error
        /// </returns>

        public virtual int Insert()
        {

            //if not set primary key , set it a new guid

            if (_serial == null || _serial == "")
                _serial = System.Guid.NewGuid().ToString();

            // The key is copied into _result because ClearFields wipes _serial before the
            // statement runs. Callers read a generated GUID key from result.Key. Fields still null
            // are concatenated as empty text, so they are written as N'' rather than NULL.
            _result = new Result();
            _result.Key = _serial;

            // construct insert sql

            sql = "insert into network_drive (serial,computer_guid,mapping_drive,network_path) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _mapping_drive + "',N'" + _network_path + "');";

            try
            {

                // The statement is already built, so clearing here does not change it. Fields are
                // cleared whether the insert succeeds or throws, so a retry must set them again.
                ClearFields();

                // execute insert sql
                _result.Execute = DB.ExecuteNonQuery(sql);

                return _result.Execute;

            }
            catch (Exception e)
            {

                // Failures are logged only in debug mode on a non-Express database. Otherwise the
                // -1 return is the only sign of failure.
                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Insert Network_drive failed ");

                    _e.LogTextError(e);

                }

                _result.Execute = -1;
                return _result.Execute;
            }

        }

        /// <summary>
        /// Get Insert SQL statment
        /// </summary>
        /// <returns>
        /// insert SQL statment
        /// </returns>

        public virtual string GetInsertSQL()
        {
            //if not set primary key , set it a new guid

            if (_serial == null || _serial == "")
                _serial = System.Guid.NewGuid().ToString();

            // Unlike Insert, this keeps the fields as they are, including a serial generated
            // above. A later Insert or Update reuses that serial.
            _result = new Result();
            _result.Key = _serial;

            // construct insert sql
            sql = "insert into network_drive (serial,computer_guid,mapping_drive,network_path) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _mapping_drive + "',N'" + _network_path + "');";
            return sql;
        }

        /// <summary>
        /// Update Row in Table in the database
        /// </summary>
        /// <returns>
        /// More than 0 = updated properly
        /// -1 = no update row
        /// -2 = Error
        /// </returns>

        public virtual int Update()
        {
            // Counts the columns added to the SET list. Zero means there is nothing to update and
            // no statement is sent.
            int i = 0;

            // construct update sql
            sql = "Update network_drive set ";

            if (_serial != null)
            {
                sql += "serial=";
                sql += "N'" + _serial + "',";
                i++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                i++;
            }
            if (_mapping_drive != null)
            {
                sql += "mapping_drive=";
                sql += "N'" + _mapping_drive + "',";
                i++;
            }
            if (_network_path != null)
            {
                sql += "network_path=";
                sql += "N'" + _network_path + "',";
                i++;
            }
            if (i >= 1)
            {

                // Every SET clause ends with a comma, so dropping the last character removes the
                // trailing one. Example: "set serial=N'a',computer_guid=N'b'," becomes "set
                // serial=N'a',computer_guid=N'b'".
                sql = sql.Substring(0, sql.Length - 1);
            }

            // The row is located by _serial, which is also in the SET list, so the key is
            // rewritten to its own value. With _serial null but another field set, null
            // concatenates as empty text and the filter becomes serial = ''.
            try
            {

                // if true to update recods ??
                if (i >= 1)
                {
                    //add where condition to query string
                    sql = sql + "  where serial = '" + _serial + "' ;";
                    // The statement text is complete, so clearing cannot affect it. Fields are
                    // cleared before execution, even if it then throws.
                    ClearFields();


                    return DB.ExecuteNonQuery(sql);


                }
                else
                {
                    if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                    {

                        BaseException _e = new ExecuteSQLCommandException(" Update Network_drive failed ");

                        _e.LogTextError();

                    }

                    // The no-column case and an exception both return -1.
                    return -1;
                }

            }
            catch (Exception e)
            {

                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Update Network_drive failed ");

                    _e.LogTextError(e);

                }

                return -1;
            }

        }


        /// <summary>
        /// Get Update Row SQL statment
        /// </summary>
        /// <returns>
        /// Update  SQL statment
        ///  blank String = no update row
        /// </returns>

        public virtual string GetUpdateSQL()
        {
            int i = 0;

            // construct update sql
            sql = "Update network_drive set ";

            if (_serial != null)
            {
                sql += "serial=";
                sql += "N'" + _serial + "',";
                i++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                i++;
            }
            if (_mapping_drive != null)
            {
                sql += "mapping_drive=";
                sql += "N'" + _mapping_drive + "',";
                i++;
            }
            if (_network_path != null)
            {
                sql += "network_path=";
                sql += "N'" + _network_path + "',";
                i++;
            }
            if (i >= 1)
            {


                // Same trailing-comma removal as in Update. The WHERE clause is appended only when
                // at least one column was set.
                sql = sql.Substring(0, sql.Length - 1);
                //add where condition to query string
                sql = sql + "  where serial = '" + _serial + "'   ;";

            }

            return sql;
        }


        /// <summary>
        /// Delete a Row  in the database
        /// </summary>
        /// <returns>
        /// More than 0 = Delete properly
        /// -1 = no delete
        /// -2 = Error
        /// </returns>

        public virtual int Delete()
        {

            // Every non-null field is ANDed into the filter. To delete by key alone, the other
            // fields must be null, for example ClearFields followed by setKey.
            int i = 0;
            string sWhere = string.Empty;

            sql = "Delete From network_drive ";

            if (_serial != null)
            {
                sWhere += " And  serial=";
                sWhere += "N'" + _serial + "'";
                i++;
            }
            if (_computer_guid != null)
            {
                sWhere += " And  computer_guid=";
                sWhere += "N'" + _computer_guid + "'";
                i++;
            }
            if (_mapping_drive != null)
            {
                sWhere += " And  mapping_drive=";
                sWhere += "N'" + _mapping_drive + "'";
                i++;
            }
            if (_network_path != null)
            {
                sWhere += " And  network_path=";
                sWhere += "N'" + _network_path + "'";
                i++;
            }

            try
            {

                // With no field set, nothing is executed and -1 is returned. This means a bare
                // "Delete From network_drive", which would remove every row, is never sent.
                if (i >= 1)
                {

                    // Strips the leading " And" from the first clause so the filter starts with a
                    // column name.
                    sWhere = getWhereString(sWhere);

                    //add where condition to query string
                    sql = sql + " where " + sWhere + ";";

                    ClearFields();

                    return DB.ExecuteNonQuery(sql);


                }
                else
                {
                    if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                    {

                        BaseException _e = new ExecuteSQLCommandException(" Delete Network_drive failed ");

                        _e.LogTextError();

                    }

                    return -1;
                }



            }
            catch (Exception e)
            {

                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Delete Network_drive failed ");

                    _e.LogTextError(e);

                }

                return -1;
            }


        }

        /// <summary>
        /// Get Delete SQL statment
        /// </summary>
        /// <returns>
        /// Delete SQL statment
        ///  blank String = no delete
        /// </returns>

        public virtual string GetDeleteSQL()
        {

            int i = 0;

            string sWhere = string.Empty;

            sql = "Delete From network_drive ";

            if (_serial != null)
            {
                sWhere += " And  serial=";
                sWhere += "N'" + _serial + "'";
                i++;
            }
            if (_computer_guid != null)
            {
                sWhere += " And  computer_guid=";
                sWhere += "N'" + _computer_guid + "'";
                i++;
            }
            if (_mapping_drive != null)
            {
                sWhere += " And  mapping_drive=";
                sWhere += "N'" + _mapping_drive + "'";
                i++;
            }
            if (_network_path != null)
            {
                sWhere += " And  network_path=";
                sWhere += "N'" + _network_path + "'";
                i++;
            }

            // Returns an empty string when no field is set, for the same reason Delete refuses to
            // run.
            if (i >= 1)
            {

                sWhere = getWhereString(sWhere);

                //add where condition to query string
                sql = sql + " where " + sWhere + ";";
            }
            else
                sql = string.Empty;



            return sql;
        }

        /// <summary>
        /// Search a Row  in the database
        /// </summary>
        /// <returns> DataTable 
        /// No row match = blank string
        /// </returns>

        public virtual DataTable Search()
        {

            int i = 0;
            string sWhere = string.Empty;
            string sqlSearch = string.Empty;
            // validate Condition input

            if (Condition.Length > 0)
                sqlSearch = "Select " + Condition + " From network_drive";
            else
                sqlSearch = "Select network_drive.*  From network_drive ";

            if (_serial != null)
            {
                sWhere += " And  serial=";
                sWhere += "N'" + _serial + "'";
                i++;
            }
            if (_computer_guid != null)
            {
                sWhere += " And  computer_guid=";
                sWhere += "N'" + _computer_guid + "'";
                i++;
            }
            if (_mapping_drive != null)
            {
                sWhere += " And  mapping_drive=";
                sWhere += "N'" + _mapping_drive + "'";
                i++;
            }
            if (_network_path != null)
            {
                sWhere += " And  network_path=";
                sWhere += "N'" + _network_path + "'";
                i++;
            }

            if (i >= 1)
            {

                sWhere = getWhereString(sWhere);
                //add where condition to query string
                sqlSearch = sqlSearch + " where " + sWhere + " ";


            }

            // validate orderby
            if (OrderBy.Length > 0)
                sqlSearch = sqlSearch + " order by " + OrderBy;


            try
            {

                // The filter was already built into sqlSearch, so clearing here only resets the
                // fields. Only a single-row result is bound back into the fields; zero or several
                // rows leave them all null. The same sdt instance is passed to GetDataTable and
                // returned, so earlier references to data see the new rows.
                ClearFields();
                /// call datatable method in DBAdpater to fill / refesh data
                DB.GetDataTable("Network_drive", sqlSearch, sdt);

                // fill data to this instance fields if return only 1 row
                if (sdt.Rows.Count == 1)
                    BindRow(0);


            }
            catch (Exception e)
            {

                // On failure the fields stay cleared and sdt is returned as GetDataTable left it.
                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Search Network_drive failed ");

                    _e.LogTextError(e);

                }
            }

            // return global DataTable

            return sdt;
        }

        /// <summary>
        /// Bind Current Row Data to variable fields
        /// </summary>
        /// <param name="i"> Current Row Number on DataTable
        ///  </param>

        public virtual void BindRow(int i)
        {

            // clear Fields
            ClearFields();


            // A database NULL arrives as DBNull.Value, not null, so it passes this check.
            // DBNull.ToString() gives "", so the field binds as an empty string and later Update
            // or Delete calls include it as N''.
            if (sdt.Rows[i]["serial"] != null)
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            if (sdt.Rows[i]["computer_guid"] != null)
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            if (sdt.Rows[i]["mapping_drive"] != null)
                _mapping_drive = utt.ReplaceInputedString(sdt.Rows[i]["mapping_drive"].ToString());
            if (sdt.Rows[i]["network_path"] != null)
                _network_path = utt.ReplaceInputedString(sdt.Rows[i]["network_path"].ToString());

        }

        /// <summary>
        /// Check if Row is already insert , then update 
        /// </summary>
        /// <param name="serial"> key to check if row is inserted or not
        ///  </param>
        /// <returns>
        /// More than 0 = insert or update properly
        /// 0 = nothing to change (running update )
        /// -1 = Fail 
        ///  </returns>
        public virtual int InsertUpdate(string serial)
        {

            // A null or empty key goes straight to Insert, which generates a GUID key.
            int i = 0;

            // check input key has blank or null
            if (serial == null || serial.Length == 0)
                return Insert();

            //check sql command for database type
            string strSQL = "";

            // The provider name is compared exactly. Oracle limits rows with rownum because TOP is
            // SQL Server syntax. Single quotes in the key are doubled so it stays inside the
            // string literal.
            if (DB.ProviderName == "System.Data.OracleClient")
                strSQL = " select COUNT(*) from network_drive where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSQL = " select  TOP 1 COUNT(*) from network_drive where serial = '" + serial.Replace("'", "''") + "' ";

            try
            {
                // If the count query throws, i stays 0 and the Insert path is taken.
                i = Convert.ToInt32(DB.ExecuteScalar(strSQL));
            }
            catch (Exception)
            {
            }

            // perform actions

            _serial = utt.ReplaceInputedString(serial);
            // Any non-zero count takes the Update path. Update uses the serial assigned just above
            // as both the SET value and the filter.
            if (i == 0)
            {
                return Insert();
            }
            else
            {
                // assign input key to  this primay key value

                return Update();
            }

        }


        // method Check if Row is already insert , then update
        public virtual string GetInsertUpdateSql(string serial)
        {
            int i = 0;

            // check input key has blank or null
            if (serial == null || serial.Length == 0)
                return GetInsertSQL();

            //check sql command for database type
            string strSQL = "";

            if (DB.ProviderName == "System.Data.OracleClient")
                strSQL = " select COUNT(*) from network_drive where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSQL = " select  TOP 1 COUNT(*) from network_drive where serial = '" + serial.Replace("'", "''") + "' ";

            try
            {
                // Same exists check as InsertUpdate. A swallowed failure leaves i at 0 and yields
                // the insert statement.
                i = Convert.ToInt32(DB.ExecuteScalar(strSQL));
            }
            catch (Exception)
            {
            }

            // perform actions

            _serial = utt.ReplaceInputedString(serial);
            if (i == 0)
            {
                return GetInsertSQL();
            }
            else
            {
                // assign input key to  this primay key value

                return GetUpdateSQL();
            }
        }

        /// <summary>
        /// Clear Fields
        ///  </summary>
        public virtual void ClearFields()
        {

            _serial = null;
            _computer_guid = null;
            _mapping_drive = null;
            _network_path = null;

        }

        /// <summary>
        /// Set Primary Key of this object 
        ///  For utility use only
        /// </summary>
        public virtual void setKey(string key)
        {

            // Unlike the serial property, a null key is stored as null, which drops serial from
            // later filters and SET lists.
            _serial = key != null ? utt.ReplaceInputedString(key) : null;
        }

        /// <summary>
        /// Bind row by column name and value
        /// </summary>
        /// <param name="columnName">
        /// 
        /// </param>
        /// <param name="value">
        /// 
        /// </param>
        /// <returns>
        /// 0 = row found
        /// -1 = row not found
        /// </returns>
        public virtual int BindRow(string columnName, string value)
        {
            // Fields are cleared first, so when no row matches, all fields are null. Only the
            // first matching row is bound.
            ClearFields();

            int i = -1;
            int j = 0;

            if (sdt == null)
                return i;

            for (j = 0; j < sdt.Rows.Count; j++)
            {
                // Values are compared as strings, so a database NULL matches "". A columnName the
                // table lacks makes the DataRow indexer throw, and that exception is not caught
                // here.
                if (sdt.Rows[j][columnName].ToString() == value)
                {
                    BindRow(j);

                    i = 0;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Update Current Bind Row in the database
        /// </summary>
        /// <param name="Where">
        /// SQL combine vairable to update only field not bind 
        /// example "EFirstnameTH ='','EAddress1=Insert' where  "
        /// </param>
        /// <returns>
        /// More than 0 = updated properly
        /// -1 = no update row
        /// -2 = Error
        /// </returns>

        public virtual int Update(string Where)
        {
            int i = 0;

            // construct update sql
            sql = "update network_drive set ";


            if (_serial != null)
            {
                sql += "serial=";
                sql += "N'" + _serial + "',";
                i++;
            }
            if (_computer_guid != null)
            {
                sql += "computer_guid=";
                sql += "N'" + _computer_guid + "',";
                i++;
            }
            if (_mapping_drive != null)
            {
                sql += "mapping_drive=";
                sql += "N'" + _mapping_drive + "',";
                i++;
            }
            if (_network_path != null)
            {
                sql += "network_path=";
                sql += "N'" + _network_path + "',";
                i++;
            }
            if (i >= 1)
            {

                sql = sql.Substring(0, sql.Length - 1);

            }

            try
            {

                // if true to update recods ??
                if (i >= 1)
                {
                    //add where condition to query string
                    if (Where != null)
                        sql = sql + " where " + Where;
                    else
                        sql = sql + "  where serial = '" + _serial + "' ;";


                    ClearFields();


                    return DB.ExecuteNonQuery(sql);


                }
                else
                {
                    if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                    {

                        BaseException _e = new ExecuteSQLCommandException(" Update Network_drive failed ");

                        _e.LogTextError();

                    }

                    return -1;
                }

            }
            catch (Exception e)
            {


                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Update Network_drive failed ");

                    _e.LogTextError(e);

                }

                return -1;
            }
        }

        /// <summary>
        /// Search And  Count Row  in the database
        /// </summary>
        /// <param name="columnName"> column name to grab value
        ///  </param>
        /// <param name="iRow"> rows number of row from 0 start
        ///  </param>
        /// <returns> string value of column
        /// No row match = null "" ,Execute = 0
        /// </returns>

        public virtual Result ResultCount(string columnName, int iRow)
        {
            // Execute stays 0 and Key stays null unless row iRow exists. Unlike Search, this does
            // not clear the fields, so the same filter can be reused.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;


            int i = 0;
            string sWhere = string.Empty;

            string sqlCount = string.Empty;
            sqlCount = "select network_drive.*  from network_drive ";
            if (_serial != null)
            {
                sWhere += " And  serial=";
                sWhere += "N'" + _serial + "'";
                i++;
            }
            if (_computer_guid != null)
            {
                sWhere += " And  computer_guid=";
                sWhere += "N'" + _computer_guid + "'";
                i++;
            }
            if (_mapping_drive != null)
            {
                sWhere += " And  mapping_drive=";
                sWhere += "N'" + _mapping_drive + "'";
                i++;
            }
            if (_network_path != null)
            {
                sWhere += " And  network_path=";
                sWhere += "N'" + _network_path + "'";
                i++;
            }

            if (i >= 1)
            {

                sWhere = getWhereString(sWhere);


                //add where condition to query string
                sqlCount = sqlCount + " where " + sWhere + " ";




            }


            // validate orderby
            if (OrderBy.Length > 0)
                sqlCount = sqlCount + " order by " + OrderBy;


            try
            {
                /// call datatable method in DBAdpater to fill / refesh data
                DB.GetDataTable("network_drive", sqlCount, sdt);

                // fill data to this instance fields if rows count >  iRow
                if (sdt.Rows.Count >= iRow + 1)
                {
                    _result.Execute = sdt.Rows.Count;
                    // A DBNull cell passes this check and yields Key "".
                    if (sdt.Rows[iRow][columnName] != null)
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                }



            }
            catch (Exception e)
            {

                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Count Network_drive failed ");

                    _e.LogTextError(e);

                }
            }

            // return count value
            return _result;
        }

        /// <summary>
        /// sum key  From Table
        /// </summary>
        /// <param name="columnName">column name to sum </param>
        /// <param name="Where">sql combine string </param>
        /// <returns> sum value 
        ///  0 = no row found
        /// </returns>

        public virtual int Sum(string columnName, string Where)
        {
            int i = 0;

            // With no column name, 0 is returned without querying.
            if (columnName == null || columnName.Length == 0)
                return 0;

            // construct sql
            string strSQL = " select sum(" + columnName + ") from network_drive where " + Where;

            try
            {

                // execute and expect for integer result , cast return to integer 
                i = Convert.ToInt32(DB.ExecuteScalar(strSQL));

            }
            catch (Exception)
            {

            }

            // return 0 = no row found 
            return i;

        }

        /// <summary>
        /// count  From Table
        /// </summary>
        /// <param name="Where">sql combine string</param>
        /// <returns> count value 
        ///  0 = no row found
        /// </returns>

        public virtual int RecordCount(string Where)
        {
            int i = 0;

            // An empty Where returns 0 without querying, so this never counts the whole table.
            if (Where == null || Where.Length == 0)
                return 0;

            // construct sql
            string strSQL = " select count(*) from network_drive where " + Where;

            try
            {

                // execute and expect for integer result , cast return to integer 
                i = Convert.ToInt32(DB.ExecuteScalar(strSQL));

            }
            catch (Exception)
            {

            }

            // return 0 = no row found 
            return i;

        }

        /// <summary>
        /// update row in the database  
        /// </summary>
        /// <param name="Conditions">
        /// In this methods , will update only row that need to change value.
        ///  
        /// </param>
        /// <param name="Where">sql combine string</param>
        /// <returns>
        /// More than 0 = updated properly
        /// -1 = no update row
        /// </returns>

        public virtual int Update(string Conditions, string Where)
        {
            int i = 0;

            try
            {

                // Conditions is placed verbatim between "set" and "where". Empty Conditions
                // returns -1 without running anything.
                if (Conditions != "")
                {

                    // construct update sql
                    sql = "update network_drive set " + Conditions + " where " + Where;
                    // Fields are cleared before execution, so bound values are gone whether the
                    // update succeeds or not.
                    ClearFields();

                    //execute
                    i = DB.ExecuteNonQuery(sql);

                }
                else
                {
                    i = -1;
                }

            }
            catch (Exception e)
            {

                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Update Network_drive failed ");

                    _e.LogTextError(e);

                }

                i = -1;
            }

            return i;
        }


        /// <summary>
        /// Search Row  in the database and map to DataTable Return
        /// </summary>
        /// <param name="Where">
        /// sql combine string
        ///  </param>
        /// <returns> DataTable 
        /// No row match = blank string
        /// </returns>

        public virtual DataTable Search(string Where)
        {
            // validate Condition input

            if (Condition.Length > 0)
                sql = "select " + Condition + " from network_drive";
            else
                sql = "select network_drive.*  from network_drive ";

            // An empty Where searches without a filter; any other text is placed verbatim after
            // "where".
            if (Where != "")
                sql = sql + " where " + Where + " ";

            // validate orderby
            if (OrderBy.Length > 0)
                sql = sql + " order by " + OrderBy;


            try
            {

                // Clearing happens after the statement is built. As in Search(), only a single-row
                // result is bound back into the fields.
                ClearFields();
                /// call datatable method in DBAdpater to fill / refesh data
                DB.GetDataTable("network_drive", sql, sdt);

                // fill data to this instance fields if return only 1 row
                if (sdt.Rows.Count == 1)
                    BindRow(0);


            }
            catch (Exception e)
            {


                if (DB.DebugMode == true && DB.SmartProductDBType != Enum.SmartProductDBType.Express)
                {

                    BaseException _e = new ExecuteSQLCommandException(" Search Network_drive failed ");

                    _e.LogTextError(e);

                }
            }

            // return global DataTable

            return sdt;
        }

        /// <summary>
        /// Generate new DataTable for Network_drive 
        /// </summary>
        /// <returns> New DataTable
        /// </returns>

        public virtual DataTable NewTable()
        {
            // The column names match those read by BindRow and written by the SQL builders. All
            // are typed as string, so BindRow's ToString calls see the stored text.
            DataTable dataTable = new DataTable();

            DataColumn columnserial = new DataColumn("serial");
            columnserial.DataType = typeof(string);
            dataTable.Columns.Add(columnserial);
            DataColumn columncomputer_guid = new DataColumn("computer_guid");
            columncomputer_guid.DataType = typeof(string);
            dataTable.Columns.Add(columncomputer_guid);
            DataColumn columnmapping_drive = new DataColumn("mapping_drive");
            columnmapping_drive.DataType = typeof(string);
            dataTable.Columns.Add(columnmapping_drive);
            DataColumn columnnetwork_path = new DataColumn("network_path");
            columnnetwork_path.DataType = typeof(string);
            dataTable.Columns.Add(columnnetwork_path);


            return dataTable;

        }

        private string getWhereString(string Where)
        {
            StringBuilder stringBuilder = new StringBuilder(Where);

            // Removes "And" only within the text before the first '=', which holds the leading
            // connector added for the first column. Example: " And  serial=N'x' And
            // computer_guid=N'y'" has its first '=' at index 12. Only the first And is removed,
            // giving "   serial=N'x' And  computer_guid=N'y'". Callers pass this only when a
            // clause exists. Without an '=' IndexOf returns -1, and StringBuilder.Replace throws
            // ArgumentOutOfRangeException.
            return stringBuilder.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }


        //end class
    }

    //end namespace
}
