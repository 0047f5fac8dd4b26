/*
 * Maps rows of the media table (columns serial, computer_guid, media_type and media_device) to one
 * object whose four private fields serve both as values to write and as equality filters. Insert,
 * the Update overloads, Delete, Search and the Get...SQL variants build SQL text from whichever
 * fields are non-null, and most executing methods then call ClearFields, so the fields must be set
 * again before each statement. Search and ResultCount load the shared table sdt through the
 * adapter, and BindRow copies one of its rows back into the fields. InsertUpdate checks whether a
 * serial already exists and then routes to Insert or Update. Exceptions are caught rather than
 * thrown: write methods return -1 and count methods 0, and errors are logged only when the adapter
 * is in debug mode and its SmartProductDBType is not DISK_WORD.
 */
using System;
using System.Data;

using BelbeTra.Common;
using BelbeTra.BLL;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using BelbeTra.DAL;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// Every public property and method is virtual, so a subclass can replace a single operation
    /// while keeping the shared fields and table.
    /// </summary>
    public class Media : IData
    {
        /// <summary>
        /// Adapter given to the constructor; every statement runs through it, and its DebugMode,
        /// SmartProductDBType and ProviderName decide logging and the SQL form of the existence
        /// check.
        /// </summary>
        DBAdapter DB;
        public int Count = 4;
        /// <summary>
        /// Holds the last statement built by Insert, the Update overloads, Delete, Search(Where) or
        /// a Get...SQL method, and is overwritten on each call.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// Appended as given after order by in both Search overloads and in ResultCount when
        /// non-empty; ClearFields does not reset it, so it carries over to later calls.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, replaces the media.* column list in both Search overloads; ResultCount
        /// ignores it, and like OrderBy it survives ClearFields.
        /// </summary>
        public string Condition = string.Empty;
        /// <summary>
        /// Shared result table: created by NewTable in the constructor, passed to the adapter by
        /// Search and ResultCount, and read by BindRow, recordCount and data.
        /// </summary>
        System.Data.DataTable sdt;
        /// <summary>
        /// Set by Insert (Key is the serial used, Execute the affected count or -1), by
        /// GetInsertSQL (Key only) and by ResultCount.
        /// </summary>
        public Result _result;
        Utility utt = new Utility();
        /// <summary>
        /// The four column fields use null to mean unset: an unset field is left out of Update's
        /// set list and out of every where clause, while an empty string is included as N''.
        /// </summary>
        private String _serial;
        private String _computer_guid;
        private String _media_type;
        private String _media_device;

        /// <summary>
        /// Starting with an empty four-column table means recordCount is 0 and
        /// BindRow(string,string) finds no rows before any search has run.
        /// </summary>
        public Media(BelbeTraSystem.Data.DBAdapter db)
        {
            DB = db;
            sdt = NewTable();
        }

        public virtual String serial
        {
            // An unset field reads as empty text, so callers cannot tell unset from empty through
            // the property; the SQL builders read the field directly and do tell them apart.
            get{
                    if (_serial != null)
                    {
                        return _serial;
                    } 
                    else
                    {
                        return "";
                    }
                
                
            }
            // A null assignment is ignored rather than clearing the field; only ClearFields,
            // BindRow or setKey can reset it. Non-null values pass through
            // utt.ReplaceInputedString before being stored.
            set{  

                    if (value != null)
                    {
                        _serial = utt.ReplaceInputedString(value);
                    } 
            
                
                }
        }


        /// <summary>
        /// Same null handling as serial: reads empty when unset, and null assignments are ignored.
        /// </summary>
        public virtual String computer_guid
        {
            get{
                    if (_computer_guid != null)
                    {
                        return _computer_guid;
                    } 
                    else
                    {
                        return "";
                    }
                
                
            }
            set{  

                    if (value != null)
                    {
                        _computer_guid = utt.ReplaceInputedString(value);
                    } 
            
                
                }
        }


        /// <summary>
        /// Same null handling as serial: reads empty when unset, and null assignments are ignored.
        /// </summary>
        public virtual String media_type
        {
            get{
                    if (_media_type != null)
                    {
                        return _media_type;
                    } 
                    else
                    {
                        return "";
                    }
                
                
            }
            set{  

                    if (value != null)
                    {
                        _media_type = utt.ReplaceInputedString(value);
                    } 
            
                
                }
        }


        /// <summary>
        /// Same null handling as serial: reads empty when unset, and null assignments are ignored.
        /// </summary>
        public virtual String media_device
        {
            get{
                    if (_media_device != null)
                    {
                        return _media_device;
                    } 
                    else
                    {
                        return "";
                    }
                
                
            }
            set{  

                    if (value != null)
                    {
                        _media_device = utt.ReplaceInputedString(value);
                    } 
            
                
                }
        }


        /// <summary>
        /// Reports the row count of the current sdt, which the last Search or ResultCount loaded;
        /// it returns 0 only when the data setter stored null.
        /// </summary>
        public virtual int recordCount
        {
            get {
                    if (sdt != null)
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
        /// Falls back to a fresh empty table when sdt is null, but does not store it, so sdt stays
        /// null until the setter assigns a table.
        /// </summary>
        public virtual DataTable data
        {
            get {
                    if (sdt != null)
                    {
                        return sdt;
                    }
                    else
                    {
                        return NewTable();
                    } 
                }
            // Replacing the table changes what BindRow, recordCount and later searches work on.
            set {sdt = value;}
        }

        public virtual DBAdapter DBAdapter
        {
            get {return DB;}
        }

        public virtual Result result
        {
            get {return _result;}
        }

        /// <summary>
        /// When no serial is set, a new GUID string becomes the key. It is recorded in _result.Key
        /// before the fields are cleared, so the caller can read the new row's key from result.
        /// </summary>
        public virtual int Insert()
        {
            if (_serial == null || _serial == "")
            {
                _serial = System.Guid.NewGuid().ToString();
            } 
            _result = new Result();
            _result.Key = _serial;
                            
            // Every column is written; an unset field concatenates as empty text and is stored as
            // N''.
            sql = "insert into media (serial,computer_guid,media_type,media_device) values (" + "N'" + _serial + "',N'" + _computer_guid + "',N'" + _media_type + "',N'" + _media_device + "');";
            try{
                    // The fields are cleared before execution, so they are empty afterwards
                    // whether the insert succeeds or fails; the statement text is already held in
                    // sql.
                    ClearFields();
                    _result.Execute = DB.ExecuteNonQuery(sql);
                    return _result.Execute;
                } 
            catch(System.Exception ex){ 
                
                // Logging happens only in debug mode and not for the DISK_WORD database type;
                // otherwise the failure is silent apart from the return value.
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD)){
                BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Insert Media failed "); 
                ee.LogTextError(ex);
                } 
                _result.Execute = -1;return _result.Execute;}
        }
        
        /// <summary>
        /// Builds the same statement as Insert without running it or clearing the fields. It still
        /// stores any generated serial and sets _result, so a later Insert reuses that serial.
        /// </summary>
        public virtual string GetInsertSQL()
        {
            if (_serial == null || _serial == "")
            {
                _serial = System.Guid.NewGuid().ToString();
            } 
            _result = new Result();
            _result.Key = _serial;
                            
            sql = "insert into media (" + "serial,computer_guid,media_type,media_device) values (" + "N'" + _serial + "',N'" + _computer_guid + "',N'" + _media_type + "',N'" + _media_device + "');";
            return sql;
        }


        /// <summary>
        /// Builds a set list from the non-null fields and keys the row by the current serial.
        /// Example: with serial 'A1' and media_type 'usb' set and the others null, the text becomes
        /// Update media set serial=N'A1',media_type=N'usb'  where serial = 'A1' ;.
        /// </summary>
        public virtual int Update()
        {
            int i = 0;	
            sql = "Update media set ";
            if(_serial != null)
            {
                sql += "serial=";
                sql = sql + "N'" + _serial + "'," ;
                i++;
            }
            if(_computer_guid != null)
            {
                sql += "computer_guid=";
                sql = sql + "N'" + _computer_guid + "'," ;
                i++;
            }
            if(_media_type != null)
            {
                sql += "media_type=";
                sql = sql + "N'" + _media_type + "'," ;
                i++;
            }
            if(_media_device != null)
            {
                sql += "media_device=";
                sql = sql + "N'" + _media_device + "'," ;
                i++;
            }
            if (i >= 1)
            {
                // Drops the trailing comma left by the last assignment; this is skipped when no
                // assignment was added.
                sql = sql.Substring(0,sql.Length-1); 
            }
            try{
                if (i >= 1) 
                 {
                     // The where value is the same field just written into the set list, so this
                     // overload cannot change a row's serial; changing one needs Update(string)
                     // with an explicit where.
                     sql = sql + "  where serial = '" + _serial + "' ;";
                     ClearFields();
                     return DB.ExecuteNonQuery(sql);
                 }
                else
                 {
                    // With no field set, nothing is executed and -1 is returned; the exception
                    // object is created only for logging and is never thrown.
                    if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                     {
                     BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Update Media failed "); 
                     ee.LogTextError();
                     } 
                     return -1;
                 }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD)){
                BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Update Media failed "); 
                ee.LogTextError(ex);
                } 
                return -1;}
        }

        /// <summary>
        /// Builds the same text as Update, but keeps the fields and runs nothing; with no field
        /// set, the returned text is just Update media set with no where clause.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            int i = 0;	
            sql = "Update media set ";
            if(_serial != null)
            {
                sql += "serial=";
                sql = sql + "N'" + _serial + "'," ;
                i++;
            }
            if(_computer_guid != null)
            {
                sql += "computer_guid=";
                sql = sql + "N'" + _computer_guid + "'," ;
                i++;
            }
            if(_media_type != null)
            {
                sql += "media_type=";
                sql = sql + "N'" + _media_type + "'," ;
                i++;
            }
            if(_media_device != null)
            {
                sql += "media_device=";
                sql = sql + "N'" + _media_device + "'," ;
                i++;
            }
            if (i >= 1)
            {
                sql = sql.Substring(0,sql.Length-1);
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }
            return sql;
        }

        /// <summary>
        /// Each non-null field adds an equality test joined by And. With no field set it returns -1
        /// without executing, so it never issues a delete without a where clause.
        /// </summary>
        public virtual int Delete()
        {
            int i = 0;
            string strWhere = string.Empty;	
            sql = "Delete From media ";
            if(_serial != null)
            {
                strWhere += " And  serial=";
                strWhere = strWhere + "N'" + _serial + "'" ;
                i++;
            }
            if(_computer_guid != null)
            {
                strWhere += " And  computer_guid=";
                strWhere = strWhere + "N'" + _computer_guid + "'" ;
                i++;
            }
            if(_media_type != null)
            {
                strWhere += " And  media_type=";
                strWhere = strWhere + "N'" + _media_type + "'" ;
                i++;
            }
            if(_media_device != null)
            {
                strWhere += " And  media_device=";
                strWhere = strWhere + "N'" + _media_device + "'" ;
                i++;
            }

            try{
                if (i >= 1) 
                 {
                    // Strips the leading And so the clause starts with the first test, e.g.
                    // serial=N'A1' And  media_type=N'usb'.
                    strWhere = getWhereString(strWhere);
                    sql = sql + " where " + strWhere + ";";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                 }
                else
                 { 
                    if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                     {
                     BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Media failed "); 
                     ee.LogTextError();
                     } 
                     return -1;
                 }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD)){
                BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Delete Media failed "); 
                ee.LogTextError(ex);
                } 
                return -1;}
        }

        /// <summary>
        /// Returns empty text instead of a statement when no field is set, and leaves the fields
        /// untouched.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            int i = 0;
            string strWhere = string.Empty;	
            sql = "Delete From media ";
            if(_serial != null)
            {
                strWhere += " And  serial=";
                strWhere = strWhere + "N'" + _serial + "'" ;
                i++;
            }
            if(_computer_guid != null)
            {
                strWhere += " And  computer_guid=";
                strWhere = strWhere + "N'" + _computer_guid + "'" ;
                i++;
            }
            if(_media_type != null)
            {
                strWhere += " And  media_type=";
                strWhere = strWhere + "N'" + _media_type + "'" ;
                i++;
            }
            if(_media_device != null)
            {
                strWhere += " And  media_device=";
                strWhere = strWhere + "N'" + _media_device + "'" ;
                i++;
            }

            if (i >= 1) 
             {
                strWhere = getWhereString(strWhere);
                sql = sql + " where " + strWhere + ";";
             }
            else
                sql = string.Empty;
            
            return sql;
        }


        /// <summary>
        /// The set fields act as filters and are cleared before the query. If exactly one row comes
        /// back, BindRow(0) loads it into the fields, so a lookup by serial leaves the object
        /// holding that record; with zero or several rows the fields stay null.
        /// </summary>
        public virtual DataTable Search()
        {
            int i = 0;
            string strWhere = string.Empty;
            string strTmp = string.Empty;
            if(Condition.Length > 0)
            {
                // Condition becomes the select list: for example, Condition serial, media_type
                // gives Select serial, media_type From media.
                strTmp = "Select " + Condition + " From media";   
            }
            else
            {
                strTmp = "Select media.*  From media ";
            }
            if(_serial != null)
            {
                strWhere += " And  serial=";
                strWhere = strWhere + "N'" + _serial + "'" ;
                i++;
            }
            if(_computer_guid != null)
            {
                strWhere += " And  computer_guid=";
                strWhere = strWhere + "N'" + _computer_guid + "'" ;
                i++;
            }
            if(_media_type != null)
            {
                strWhere += " And  media_type=";
                strWhere = strWhere + "N'" + _media_type + "'" ;
                i++;
            }
            if(_media_device != null)
            {
                strWhere += " And  media_device=";
                strWhere = strWhere + "N'" + _media_device + "'" ;
                i++;
            }

            if (i >= 1) 
             {
                strWhere = getWhereString(strWhere);
                 strTmp = strTmp + " where " + strWhere + " ";
             }
            if (OrderBy.Length > 0) 
             {
                  strTmp = strTmp + " order by " + OrderBy;
             }
            try{
                    ClearFields();
					// Rows are read from sdt after this call, and sdt is what the method returns
					// even when the query throws.
					DB.GetDataTable("Media",strTmp,sdt);
                    if (sdt.Rows.Count == 1)
                    {
                        BindRow(0);
                    }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                {
                BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Search Media failed "); 
                ee.LogTextError(ex);
                } 
                }
            return sdt;            
        }

        /// <summary>
        /// Copies row i of sdt into the four fields after clearing them; an index outside sdt.Rows
        /// throws here, since nothing catches it. A database NULL arrives as DBNull, which is not
        /// null, so each check passes and the field receives DBNull's empty text. After binding,
        /// every field is non-null, and a following Update writes all four columns.
        /// </summary>
        public virtual void BindRow(int i)
        {
            ClearFields();
            if(sdt.Rows[i]["serial"] != null)
            {
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            }
            if(sdt.Rows[i]["computer_guid"] != null)
            {
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            }
            if(sdt.Rows[i]["media_type"] != null)
            {
                _media_type = utt.ReplaceInputedString(sdt.Rows[i]["media_type"].ToString());
            }
            if(sdt.Rows[i]["media_device"] != null)
            {
                _media_device = utt.ReplaceInputedString(sdt.Rows[i]["media_device"].ToString());
            }
        }
    
        /// <summary>
        /// With an empty serial it calls Insert, which keeps any serial already in the field or
        /// else generates a GUID. Otherwise it counts rows with that serial and inserts when the
        /// count is 0, or updates otherwise. A failed count query is swallowed and leaves iCount at
        /// 0, which routes to Insert.
        /// </summary>
        public virtual int InsertUpdate(string serial)
        {
            int iCount = 0;
            if (serial == null || serial.Length == 0)
            {
                return Insert();
            }
            serial = utt.ReplaceInputedString(serial);
          
            string strSql="";

            // Oracle has no TOP, so rownum limits the match there; other providers use TOP 1. Both
            // forms return a single count value.
            if (DB.ProviderName == "System.Data.OracleClient") 
            {
                strSql = " select COUNT(*) from media where serial = '" + serial + "' and rownum <= 1 ";
            } 
            else
            {
                strSql = " select  TOP 1 COUNT(*) from media where serial = '" + serial + "' ";
            }
			try{                
                iCount = Convert.ToInt32(DB.ExecuteScalar(strSql));                   
				}  
                catch (System.Exception)
                {
                }
            // Stores the processed serial, so Insert uses it as the key, or Update uses it in both
            // the set list and the where clause.
            _serial = serial;
            if (iCount == 0)
            {
                return Insert();
            }
            else
            {
                return Update();
            }  
        }        
        
        /// <summary>
        /// Mirrors InsertUpdate, including the existence query, which does run against the
        /// database; only the final insert or update is returned as text instead of being executed.
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {
            int iCount = 0;
            if (serial == null || serial.Length == 0)
            {
                return GetInsertSQL();
            }
            serial = utt.ReplaceInputedString(serial);
          
            string strSql="";

            if (DB.ProviderName == "System.Data.OracleClient") 
            {
                strSql = " select COUNT(*) from media where serial = '" + serial + "' and rownum <= 1 ";
            } 
            else
            {
                strSql = " select  TOP 1 COUNT(*) from media where serial = '" + serial + "' ";
            }
			try{                
                iCount = Convert.ToInt32(DB.ExecuteScalar(strSql));                   
				}  
                catch (System.Exception)
                {
                }
            _serial = serial;
            if (iCount == 0)
            {
                return GetInsertSQL();
            }
            else
            {
                return GetUpdateSQL();
            }  
        }          
        
        /// <summary>
        /// Resets all four fields to unset, so they drop out of later set lists and filters;
        /// Condition, OrderBy and sdt are not affected.
        /// </summary>
        public virtual void ClearFields()
        {
            _serial = null;
            _computer_guid = null;
            _media_type = null;
            _media_device = null;
        }
        
        /// <summary>
        /// Unlike the serial setter, a null key here does clear the field.
        /// </summary>
        public virtual void setKey(string key)
        {
            _serial = key != null ? utt.ReplaceInputedString(key) : null;
        }

        /// <summary>
        /// Scans sdt for the first row whose column text equals value and binds it, returning 0;
        /// otherwise it returns -1 with all fields cleared. Comparison uses the cell's ToString, so
        /// a database NULL matches only an empty value.
        /// </summary>
        public virtual int BindRow(string columnName, string value)
        {
            ClearFields(); 
            int result = -1;
            if (sdt == null) return result;
            for(int i = 0; i < sdt.Rows.Count; i ++)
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
        /// Works like Update, but a non-null Where replaces the serial key, which lets the set list
        /// change serial too. Where is appended as given after where, with no semicolon added.
        /// </summary>
        public virtual int Update(string Where)
        {
            int i = 0;	
            sql = "update media set ";
            if(_serial != null)
            {
                sql += "serial=";
                sql = sql + "N'" + _serial + "'," ;
                i++;
            }
            if(_computer_guid != null)
            {
                sql += "computer_guid=";
                sql = sql + "N'" + _computer_guid + "'," ;
                i++;
            }
            if(_media_type != null)
            {
                sql += "media_type=";
                sql = sql + "N'" + _media_type + "'," ;
                i++;
            }
            if(_media_device != null)
            {
                sql += "media_device=";
                sql = sql + "N'" + _media_device + "'," ;
                i++;
            }
            if (i >= 1)
            {
                sql = sql.Substring(0,sql.Length-1); 
            }
            try{
                if (i >= 1) 
                    {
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
                    if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                     {
                        BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Update Media failed "); 
                        ee.LogTextError();
                     }
                     return -1;
                    }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                {
                    BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Update Media failed "); 
                    ee.LogTextError(ex);
                }
                return -1;
                }
        }

        /// <summary>
        /// Queries with the set fields as filters but does not clear them, then reports the row
        /// count and one cell. Example: with three matching rows and iRow 2, Execute is 3 and Key
        /// is the columnName value of the third row; with iRow 3, Execute stays 0 and Key stays
        /// null.
        /// </summary>
        public virtual Result ResultCount(String columnName,int iRow)
        {
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int i = 0;
            string strWhere = string.Empty;
            string strTmp = string.Empty;

            strTmp = "select media.*  from media ";

            if(_serial != null)
            {
                strWhere += " And  serial=";
                strWhere = strWhere + "N'" + _serial + "'" ;
                i++;
            }
            if(_computer_guid != null)
            {
                strWhere += " And  computer_guid=";
                strWhere = strWhere + "N'" + _computer_guid + "'" ;
                i++;
            }
            if(_media_type != null)
            {
                strWhere += " And  media_type=";
                strWhere = strWhere + "N'" + _media_type + "'" ;
                i++;
            }
            if(_media_device != null)
            {
                strWhere += " And  media_device=";
                strWhere = strWhere + "N'" + _media_device + "'" ;
                i++;
            }

            if (i >= 1) 
             {
                strWhere = getWhereString(strWhere);
                 strTmp = strTmp + " where " + strWhere + " ";
             }
            if (OrderBy.Length > 0) 
             {
                  strTmp = strTmp + " order by " + OrderBy;
             }
            try{
                    // Loads the same shared sdt as Search, so BindRow and recordCount afterwards
                    // work on this query's rows.
                    DB.GetDataTable("media",strTmp,sdt);
                    if(sdt.Rows.Count >= iRow + 1)
                    {
                        _result.Execute = sdt.Rows.Count;
                        if(sdt.Rows[iRow][columnName] != null)
                        {
                            _result.Key = sdt.Rows[iRow][columnName].ToString();
                        }
                       
                    }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                {
                    BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Count Media failed "); 
                    ee.LogTextError(ex);
                }
                }
            return _result;
		}

        
        /// <summary>
        /// Any exception from the query or from Convert.ToInt32, including overflow of a large
        /// total, is swallowed and yields 0, so 0 does not separate an empty sum from an error. An
        /// empty columnName returns 0 without querying.
        /// </summary>
        public virtual int Sum(String columnName,string Where)
        {
            int count = 0;
            if (columnName == null || columnName.Length == 0)
                return 0;

            string strSql=" select sum("+columnName+") from media where "+ Where;
            try
            {                
                count = Convert.ToInt32(DB.ExecuteScalar(strSql));                   
            }  
            catch (System.Exception)
            {
            }
            return count;
        }


        /// <summary>
        /// An empty or null Where returns 0 without querying, so counting the whole table needs a
        /// condition such as 1=1.
        /// </summary>
        public virtual int RecordCount(string Where)
        {
            int count = 0;
            if (Where == null || Where.Length == 0)
                return 0;

            string strSql=" select count(*) from media where " + Where;
            try
            {                
                count = Convert.ToInt32(DB.ExecuteScalar(strSql));                   
            }  
            catch (System.Exception)
            {
            }
            return count;
        }

        /// <summary>
        /// Runs a caller-written set clause and where clause as given, ignoring the fields, though
        /// it still clears them; an empty Conditions returns -1 without executing.
        /// </summary>
        public virtual int Update(string Conditions,string Where)
        {
            int intResult = 0;
            try
            {
                if (Conditions != "") 
                    {
                        sql = "update media set " + Conditions + " where "+ Where;
                        ClearFields();
                        intResult = DB.ExecuteNonQuery(sql);
                    } 
                else
                   {
                        intResult = -1;
                   }
            } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                {
                    BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Update Media failed "); 
                    ee.LogTextError(ex);
                }
                intResult = -1;
                }
            return intResult;
            
        }
        
        
        /// <summary>
        /// Same as Search, but filters with the caller's where text instead of the fields, and an
        /// empty Where selects every row. The fields are cleared, then bound from the result when
        /// exactly one row returns.
        /// </summary>
        public virtual DataTable Search(String Where)
        {
            if(Condition.Length > 0)
            {
                sql = "select " + Condition + " from media";   
            }
            else
            {
                sql = "select media.*  from media ";
            }
            if (Where != "") 
             {
                 sql = sql + " where " + Where + " ";
             }
            if(OrderBy.Length > 0)
             {
                 sql = sql + " order by " + OrderBy;
             }
            try{
                    ClearFields();
                    DB.GetDataTable("media",sql,sdt);
                    if (sdt.Rows.Count == 1)
                    {
                        BindRow(0);
                    }
                } 
            catch(System.Exception ex){ 
                
                if(DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.DISK_WORD))
                {
                    BelbeTraSystem.BaseException ee = new BelbeTraSystem.ExecuteSQLCommandException(" Search Media failed "); 
                    ee.LogTextError(ex);
                }
                }
            return sdt;            
        }
        
        
        /// <summary>
        /// Builds an empty table with the four string columns that BindRow and the data getter
        /// expect; it does not assign sdt.
        /// </summary>
        public virtual System.Data.DataTable NewTable()
        {
            System.Data.DataTable _sdt = new System.Data.DataTable();
			System.Data.DataColumn myDataColumn; 
			myDataColumn = new System.Data.DataColumn("serial");
            myDataColumn.DataType = typeof(System.String);
            _sdt.Columns.Add(myDataColumn);
			myDataColumn = new System.Data.DataColumn("computer_guid");
            myDataColumn.DataType = typeof(System.String);
            _sdt.Columns.Add(myDataColumn);
			myDataColumn = new System.Data.DataColumn("media_type");
            myDataColumn.DataType = typeof(System.String);
            _sdt.Columns.Add(myDataColumn);
			myDataColumn = new System.Data.DataColumn("media_device");
            myDataColumn.DataType = typeof(System.String);
            _sdt.Columns.Add(myDataColumn);
            return _sdt;

        }    
        
        /// <summary>
        /// Removes the leading And from a filter built by the callers, limiting replacement to text
        /// before the first equals sign so later And joins stay intact. Example: " And
        /// serial=N'A1' And  media_type=N'usb'" becomes "  serial=N'A1' And  media_type=N'usb'".
        /// Callers pass it only text containing an equals sign; with none, IndexOf would give -1
        /// and Replace would throw.
        /// </summary>
        private String getWhereString(string Where){
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Where); 
            return sb.Replace("And","",0,Where.IndexOf("=")).ToString();
        }       
        
    }

}
