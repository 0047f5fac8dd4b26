/*
 * Maps one row of the logical_disk table onto seven private fields and turns those fields into
 * insert, update, delete and select statements, which run through the DBAdapter passed to the
 * constructor. Each field uses a sentinel to mean "not set": null for the text columns and -1 for
 * the two space columns. Update, Delete, Search() and ResultCount take only the set fields, either
 * as SET items or as equality tests joined with AND, while Insert writes all seven. Query results
 * land in the table sdt, and when a search returns exactly one row, BindRow copies that row back
 * into the fields. The executing methods call ClearFields just before they run a statement, so the
 * caller must set the fields again before each operation.
 */
using System;
using System.Data;

namespace BelbeTra.BLL.DAO {
    /// <summary>
    /// 代码生成工具自动生成，请不要随意修改，重新生成时将被覆盖!
    /// </summary>
    public class Logical_disk : IData {
        /// <summary>
        /// Every text value that goes through a setter, BindRow or setKey is passed through
        /// ReplaceInputedString on this helper.
        /// </summary>
        private Utility utt = new Utility();
        private BelbeTraSystem.Data.DBAdapter DB;
        public int Count = 7;
        /// <summary>
        /// Holds the last statement built by Insert, Update, Delete, the Get...SQL methods, the
        /// Update overloads and Search(string). Search(), ResultCount, Sum, RecordCount and the
        /// existence check in InsertUpdate build into a local variable of the same name and leave
        /// this field as it was.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// When non-empty, this text is appended after " order by " by both Search overloads and by
        /// ResultCount. It must not be null, because its Length is read outside the try blocks.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, this text replaces the select list of both Search overloads; for
        /// example, "serial,free_space" gives "Select serial,free_space From logical_disk".
        /// ResultCount ignores it and always selects logical_disk.*.
        /// </summary>
        public string Condition = string.Empty;
        /// <summary>
        /// Result table shared by the searches, ResultCount, BindRow and recordCount. The
        /// constructor creates it empty with the seven-column schema, and only the data setter
        /// replaces it.
        /// </summary>
        private DataTable sdt;
        public Result _result;

        /// <summary>
        /// null marks a text column as unset: the getter reports it as an empty string, and the
        /// statement builders skip it.
        /// </summary>
        private string _serial = null;
        private string _computer_guid = null;
        private string _disk_type = null;
        private string _mapping_drive = null;
        /// <summary>
        /// -1 marks a space column as unset, so the value -1 can't be written by Update or used as
        /// a search filter; the getter reports it as 0.
        /// </summary>
        private int _total_space = -1;
        private int _free_space = -1;
        private string _file_system = null;


        /// <summary>
        /// sdt starts as an empty table from NewTable, so recordCount is 0 before any search.
        /// </summary>
        public Logical_disk(BelbeTraSystem.Data.DBAdapter db) {
            Count = 7;
            DB = db;
            sdt = NewTable();
        }

        public virtual string serial {
            get {
                if (_serial != null)
                    return _serial;
                else
                    return "";
            }
            // A null value is ignored rather than clearing the field. Only ClearFields,
            // setKey(null) or BindRow can return a text column to the unset state.
            set {
                if (value != null)
                    _serial = utt.ReplaceInputedString(value);
            }
        }

        public virtual string computer_guid {
            get {
                if (_computer_guid != null)
                    return _computer_guid;
                else
                    return "";
            }
            set {
                if (value != null)
                    _computer_guid = utt.ReplaceInputedString(value);
            }
        }

        public virtual string disk_type {
            get {
                if (_disk_type != null)
                    return _disk_type;
                else
                    return "";
            }
            set {
                if (value != null)
                    _disk_type = utt.ReplaceInputedString(value);
            }
        }

        public virtual string mapping_drive {
            get {
                if (_mapping_drive != null)
                    return _mapping_drive;
                else
                    return "";
            }
            set {
                if (value != null)
                    _mapping_drive = utt.ReplaceInputedString(value);
            }
        }

        public virtual int total_space {
            get {
                if (_total_space != -1)
                    return _total_space;
                else
                    return 0;
            }
            // Any int is stored as given. Assigning -1 marks the column unset again, so Update and
            // the searches then skip it.
            set {
                _total_space = value;
            }
        }

        public virtual int free_space {
            get {
                if (_free_space != -1)
                    return _free_space;
                else
                    return 0;
            }
            set {
                _free_space = value;
            }
        }

        public virtual string file_system {
            get {
                if (_file_system != null)
                    return _file_system;
                else
                    return "";
            }
            set {
                if (value != null)
                    _file_system = utt.ReplaceInputedString(value);
            }
        }

        public virtual int recordCount {
            get {
                if (sdt != null)
                    return sdt.Rows.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// When sdt has been set to null, each read returns a new empty table that is not kept, so
        /// rows added to it are lost.
        /// </summary>
        public virtual System.Data.DataTable data {
            get {
                if (sdt != null)
                    return sdt;
                else
                    return NewTable();
            }
            set { sdt = value; }
        }

        /// <summary>
        /// 当前类使用的DBAdapter类对像
        /// </summary>
        public virtual BelbeTraSystem.Data.DBAdapter DBAdapter {
            get { return DB; }
        }

        public virtual Result result {
            get { return _result; }
        }

        /// <summary>
        /// 插入记录方法
        /// </summary>
        public virtual int Insert() {
            //主键赋值
            if (_serial == null || _serial == "")
                _serial = System.Guid.NewGuid().ToString();

            //保存ID等主键
            _result = new Result();
            // The key is recorded before the SQL is built, so result.Key shows the generated GUID
            // even when the insert fails. Every column is written: an unset text field
            // concatenates as an empty string, giving N'', and an unset space field is written as
            // -1.
            _result.Key = _serial;
            //组装insert SQL
            sql = "insert into logical_disk (serial,computer_guid,disk_type,mapping_drive,total_space,free_space,file_system) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _disk_type + "',N'" + _mapping_drive + "'," + _total_space.ToString() + "," + _free_space.ToString() + ",N'" + _file_system + "');";

            //Execute Insert command
            try {
                // The fields are cleared after sql already holds the statement, and they stay
                // cleared whether or not the insert succeeds.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception ex) {
                // The error is logged only in debug mode and when the database type is not the
                // MySQL variant; -1 is returned either way.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Insert Logical_disk failed ").LogTextError(ex);
                }
                _result.Execute = -1;
                return _result.Execute;
            }
        }

        /// <summary>
        /// 取得Insert SQL语句
        /// </summary>
        public virtual string GetInsertSQL() {
            //主键赋值
            if (_serial == null || _serial == "")
                _serial = System.Guid.NewGuid().ToString();

            //保存ID等主键
            _result = new Result();
            // Like Insert, this may assign a new GUID to _serial and replaces _result, but it
            // neither runs the statement nor clears the fields. A following Insert or Update
            // therefore reuses the same values and key.
            _result.Key = _serial;
            //组装insert SQL
            sql = "insert into logical_disk (serial,computer_guid,disk_type,mapping_drive,total_space,free_space,file_system) values (N'" + _serial + "',N'" + _computer_guid + "',N'" + _disk_type + "',N'" + _mapping_drive + "'," + _total_space.ToString() + "," + _free_space.ToString() + ",N'" + _file_system + "');";
            return sql;
        }
        /// <summary>
        /// 更新数据方法
        /// </summary>
        public virtual int Update() {
            // Counts the columns placed in the SET list. For example, with only mapping_drive "C:"
            // and total_space 100 set, the text becomes "Update logical_disk set
            // mapping_drive=N'C:',total_space=100," before the trailing comma is trimmed.
            int iUpdate = 0;

            sql = "Update logical_disk set ";
            // When serial is set, it is written in the SET list too, with the same value the WHERE
            // clause matches.
            if (_serial != null) {
                sql += "serial=";
                sql += ("N'" + _serial + "',"); iUpdate++;
            }
            if (_computer_guid != null) {
                sql += "computer_guid=";
                sql += ("N'" + _computer_guid + "',"); iUpdate++;
            }
            if (_disk_type != null) {
                sql += "disk_type=";
                sql += ("N'" + _disk_type + "',"); iUpdate++;
            }
            if (_mapping_drive != null) {
                sql += "mapping_drive=";
                sql += ("N'" + _mapping_drive + "',"); iUpdate++;
            }
            if (_total_space != -1) {
                sql += "total_space=";
                sql += (_total_space.ToString() + ","); iUpdate++;
            }
            if (_free_space != -1) {
                sql += "free_space=";
                sql += (_free_space.ToString() + ","); iUpdate++;
            }
            if (_file_system != null) {
                sql += "file_system=";
                sql += ("N'" + _file_system + "',"); iUpdate++;
            }

            //Execute update command
            if (iUpdate >= 1) {
                // Drops the trailing comma left by the last SET item.
                sql = sql.Substring(0, sql.Length - 1);
            }
            try {
                if (iUpdate >= 1) {
                    // The row is picked by the current _serial, so it must hold the intended key.
                    // The WHERE clause is built before ClearFields wipes the field.
                    sql = sql + "  where serial = '" + _serial + "' ;";
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else {
                    // With no column set, nothing is sent to the database and the fields are not
                    // cleared. The -1 is returned whether or not the debug log is written.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Logical_disk failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Logical_disk failed ").LogTextError(ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// 取得Update SQL语句
        /// </summary>
        public virtual string GetUpdateSQL() {
            // Builds the same text as Update without running it or clearing the fields. The WHERE
            // clause is added only when at least one column is set.
            int iUpdate = 0;
            sql = "Update logical_disk set ";
            if (_serial != null) {
                sql += "serial=";
                sql += ("N'" + _serial + "',"); iUpdate++;
            }
            if (_computer_guid != null) {
                sql += "computer_guid=";
                sql += ("N'" + _computer_guid + "',"); iUpdate++;
            }
            if (_disk_type != null) {
                sql += "disk_type=";
                sql += ("N'" + _disk_type + "',"); iUpdate++;
            }
            if (_mapping_drive != null) {
                sql += "mapping_drive=";
                sql += ("N'" + _mapping_drive + "',"); iUpdate++;
            }
            if (_total_space != -1) {
                sql += "total_space=";
                sql += (_total_space.ToString() + ","); iUpdate++;
            }
            if (_free_space != -1) {
                sql += "free_space=";
                sql += (_free_space.ToString() + ","); iUpdate++;
            }
            if (_file_system != null) {
                sql += "file_system=";
                sql += ("N'" + _file_system + "',"); iUpdate++;
            }

            if (iUpdate >= 1) {
                sql = sql.Substring(0, sql.Length - 1);
                sql = sql + "  where serial = '" + _serial + "'   ;";
            }
            return sql;
        }

        /// <summary>
        /// 删除数据方法
        /// </summary>
        public virtual int Delete() {
            // Each set field becomes an equality test joined with AND. For example, serial "x"
            // with disk_type "3" gives " And  serial=N'x' And  disk_type=N'3'", and getWhereString
            // then strips the leading And.
            int iCase = 0;
            string sWhere = string.Empty;

            sql = "Delete From logical_disk ";

            if (_serial != null) { sWhere += " And  serial="; sWhere += ("N'" + _serial + "'"); iCase++; }
            if (_computer_guid != null) { sWhere += " And  computer_guid="; sWhere += ("N'" + _computer_guid + "'"); iCase++; }
            if (_disk_type != null) { sWhere += " And  disk_type="; sWhere += ("N'" + _disk_type + "'"); iCase++; }
            if (_mapping_drive != null) { sWhere += " And  mapping_drive="; sWhere += ("N'" + _mapping_drive + "'"); iCase++; }
            if (_total_space != -1) { sWhere += " And  total_space="; sWhere += (_total_space.ToString()); iCase++; }
            if (_free_space != -1) { sWhere += " And  free_space="; sWhere += (_free_space.ToString()); iCase++; }
            if (_file_system != null) { sWhere += " And  file_system="; sWhere += ("N'" + _file_system + "'"); iCase++; }
            //Execute Delete command
            try {
                // When no field is set, the delete is refused with -1 instead of being run without
                // a WHERE clause.
                if (iCase >= 1) {
                    sWhere = getWhereString(sWhere);
                    sql = sql + " where " + sWhere + ";";
                    // The fields are cleared after the WHERE clause is built, so the object is
                    // empty after the call whatever the outcome.
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Delete Logical_disk failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Delete Logical_disk failed ").LogTextError(ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// 取得Delete SQL语句
        /// </summary>
        public virtual string GetDeleteSQL() {
            int iCase = 0;
            string sWhere = string.Empty;
            sql = "Delete From logical_disk ";
            if (_serial != null) { sWhere += " And  serial="; sWhere += ("N'" + _serial + "'"); iCase++; }
            if (_computer_guid != null) { sWhere += " And  computer_guid="; sWhere += ("N'" + _computer_guid + "'"); iCase++; }
            if (_disk_type != null) { sWhere += " And  disk_type="; sWhere += ("N'" + _disk_type + "'"); iCase++; }
            if (_mapping_drive != null) { sWhere += " And  mapping_drive="; sWhere += ("N'" + _mapping_drive + "'"); iCase++; }
            if (_total_space != -1) { sWhere += " And  total_space="; sWhere += (_total_space.ToString()); iCase++; }
            if (_free_space != -1) { sWhere += " And  free_space="; sWhere += (_free_space.ToString()); iCase++; }
            if (_file_system != null) { sWhere += " And  file_system="; sWhere += ("N'" + _file_system + "'"); iCase++; }

            // When no field is set, an empty string is returned instead of a statement, so callers
            // must check for it before executing the result.
            if (iCase >= 1) {
                sWhere = getWhereString(sWhere);
                sql = sql + " where " + sWhere + ";";
            }
            else
                sql = string.Empty;
            return sql;
        }

        /// <summary>
        /// 查询数据方法
        /// </summary>
        public virtual DataTable Search() {
            // The filter comes from the set fields and is built in a local sql, so the public sql
            // field keeps its earlier value.
            int iCase = 0;
            string sWhere = string.Empty;
            string sql = string.Empty;

            if (Condition.Length > 0) {
                sql = "Select " + Condition + " From logical_disk";
            }
            else {
                sql = "Select logical_disk.*  From logical_disk ";
            }
            if (_serial != null) { sWhere += " And  serial="; sWhere += ("N'" + _serial + "'"); iCase++; }
            if (_computer_guid != null) { sWhere += " And  computer_guid="; sWhere += ("N'" + _computer_guid + "'"); iCase++; }
            if (_disk_type != null) { sWhere += " And  disk_type="; sWhere += ("N'" + _disk_type + "'"); iCase++; }
            if (_mapping_drive != null) { sWhere += " And  mapping_drive="; sWhere += ("N'" + _mapping_drive + "'"); iCase++; }
            if (_total_space != -1) { sWhere += " And  total_space="; sWhere += (_total_space.ToString()); iCase++; }
            if (_free_space != -1) { sWhere += " And  free_space="; sWhere += (_free_space.ToString()); iCase++; }
            if (_file_system != null) { sWhere += " And  file_system="; sWhere += ("N'" + _file_system + "'"); iCase++; }

            // Without any set field, the query has no WHERE clause and returns every row.
            if (iCase >= 1) {
                sWhere = getWhereString(sWhere);
                sql += " where " + sWhere + " ";
            }
            if (OrderBy.Length > 0) {
                sql += " order by " + OrderBy;
            }

            try {
                // The filter fields are cleared before the query and filled again only when
                // exactly one row comes back. After an empty or multi-row result, every property
                // reads as empty or 0.
                ClearFields();
                // The adapter is given sdt as the table to load, and the row check and BindRow
                // read sdt afterwards.
                DB.GetDataTable("Logical_disk", sql, sdt);
                if (sdt.Rows.Count == 1) {
                    //赋值到成员变量
                    BindRow(0);
                }
            }
            catch (Exception ex) {
                // A failed query is logged under the same debug and database-type test and then
                // swallowed; sdt is still returned.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Logical_disk failed ").LogTextError(ex);
                }
            }
            return sdt;
        }


        /// <summary>
        /// 为属性赋值
        /// </summary>
        public virtual void BindRow(int i) {
            // i must be a valid row index of sdt, or the row collection throws. The fields are
            // cleared first so that no value from an earlier row survives.
            ClearFields();
            // For a database NULL, the DataRow indexer returns DBNull.Value rather than null, so
            // this test passes. A NULL text column therefore becomes "", which counts as set
            // rather than unset.
            if (sdt.Rows[i]["serial"] != null) {
                _serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
            }
            if (sdt.Rows[i]["computer_guid"] != null) {
                _computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
            }
            if (sdt.Rows[i]["disk_type"] != null) {
                _disk_type = utt.ReplaceInputedString(sdt.Rows[i]["disk_type"].ToString());
            }
            if (sdt.Rows[i]["mapping_drive"] != null) {
                _mapping_drive = utt.ReplaceInputedString(sdt.Rows[i]["mapping_drive"].ToString());
            }
            if (sdt.Rows[i]["total_space"] != null) {
                try {
                    // A NULL, non-numeric or out-of-range value makes Convert.ToInt32 throw; for
                    // example, DBNull gives "" and fails. The field then becomes 0 rather than
                    // staying at the unset -1.
                    _total_space = Convert.ToInt32(sdt.Rows[i]["total_space"].ToString());
                }
                catch (Exception) {
                    _total_space = 0;
                }
            }
            if (sdt.Rows[i]["free_space"] != null) {
                try {
                    _free_space = Convert.ToInt32(sdt.Rows[i]["free_space"].ToString());
                }
                catch (Exception) {
                    _free_space = 0;
                }
            }
            if (sdt.Rows[i]["file_system"] != null) {
                _file_system = utt.ReplaceInputedString(sdt.Rows[i]["file_system"].ToString());
            }
        }

        /// <summary>
        /// 插入或更新记录方法
        /// </summary>
        public virtual int InsertUpdate(string serial) {
            // A null or empty key goes straight to Insert, which generates a GUID and writes the
            // current fields.
            int iRecords = 0;
            if (serial == null || serial.Length == 0)
                return Insert();

            string sql = "";
            // Checks whether the key already exists: the Oracle client provider limits the query
            // with rownum, and other providers use TOP 1. Single quotes in the key are doubled
            // inside the literal.
            if (DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from logical_disk where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from logical_disk where serial = '" + serial.Replace("'", "''") + "' ";
            try {
                // Any failure of the check is swallowed and leaves iRecords at 0, so the call then
                // inserts.
                iRecords = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { };
            // The key with doubled quotes replaces any earlier _serial; for example, "a'b" becomes
            // "a''b". That value then becomes the inserted key, or appears in both the SET list
            // and the WHERE clause of Update.
            _serial = serial.Replace("'", "''");
            // A count above 0 updates the existing row with only the set fields, while 0 inserts
            // every field.
            if (iRecords == 0)
                return Insert();
            else {
                return Update();
            }
        }

        /// <summary>
        /// 取得插入或更新记录时的Insert SQL语句
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial) {
            // This still queries the database to choose between the two statements. It then
            // returns the chosen text without running it and without clearing the fields.
            int iRecords = 0;
            if (serial == null || serial.Length == 0)
                return GetInsertSQL();
            string sql = "";
            if (DB.ProviderName == "System.Data.OracleClient")
                sql = " select COUNT(*) from logical_disk where serial = '" + serial.Replace("'", "''") + "' and rownum <= 1 ";
            else
                sql = " select  TOP 1 COUNT(*) from logical_disk where serial = '" + serial.Replace("'", "''") + "' ";
            try {
                iRecords = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { };
            _serial = serial.Replace("'", "''");
            if (iRecords == 0)
                return GetInsertSQL();
            else {
                return GetUpdateSQL();
            }
        }

        /// <summary>
        /// 清除属性
        /// </summary>
        public virtual void ClearFields() {
            // Restores every unset sentinel: null for the text columns and -1 for the space
            // columns. sdt, Condition, OrderBy and sql are left as they are.
            _serial = null;
            _computer_guid = null;
            _disk_type = null;
            _mapping_drive = null;
            _total_space = -1;
            _free_space = -1;
            _file_system = null;
        }

        public virtual void setKey(string key) {
            // Sets only the key and leaves the other fields as they are; a null key marks serial
            // as unset.
            _serial = (key == null) ? null : utt.ReplaceInputedString(key);
        }

        /// <summary>
        /// The fields are cleared even when no row matches, so -1 comes back with an empty object.
        /// Otherwise the first row whose column text equals value is bound and 0 is returned.
        /// </summary>
        public virtual int BindRow(string columnName, string value) {
            ClearFields();
            int iBind = -1;
            int iRow = 0;
            if (sdt == null)
                return iBind;
            for (iRow = 0; iRow < sdt.Rows.Count; iRow++) {
                // The comparison uses the ToString form, so a NULL cell matches only an empty
                // value. An unknown column name makes the DataRow indexer throw.
                if (sdt.Rows[iRow][columnName].ToString() == value) {
                    BindRow(iRow);
                    iBind = 0;
                    break;
                }
            }
            return iBind;
        }

        /// <summary>
        /// Builds the SET list the same way as Update(). A non-null Where is appended after " where
        /// " as given, with no trailing semicolon; a null Where falls back to matching _serial.
        /// </summary>
        public virtual int Update(string Where) {
            int iUpdate = 0;
            sql = "update logical_disk set ";
            if (_serial != null) {
                sql += "serial=";
                sql += ("N'" + _serial + "',"); iUpdate++;
            }
            if (_computer_guid != null) {
                sql += "computer_guid=";
                sql += ("N'" + _computer_guid + "',"); iUpdate++;
            }
            if (_disk_type != null) {
                sql += "disk_type=";
                sql += ("N'" + _disk_type + "',"); iUpdate++;
            }
            if (_mapping_drive != null) {
                sql += "mapping_drive=";
                sql += ("N'" + _mapping_drive + "',"); iUpdate++;
            }
            if (_total_space != -1) {
                sql += "total_space=";
                sql += (_total_space.ToString() + ","); iUpdate++;
            }
            if (_free_space != -1) {
                sql += "free_space=";
                sql += (_free_space.ToString() + ","); iUpdate++;
            }
            if (_file_system != null) {
                sql += "file_system=";
                sql += ("N'" + _file_system + "',"); iUpdate++;
            }

            if (iUpdate >= 1) {
                sql = sql.Substring(0, sql.Length - 1);
            }
            try {
                if (iUpdate >= 1) {
                    if (Where != null) {
                        sql = sql + " where " + Where;
                    }
                    else {
                        sql = sql + "  where serial = '" + _serial + "' ;";
                    }
                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else {
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Logical_disk failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Logical_disk failed ").LogTextError(ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// Unlike Search, this does not clear the filter fields, so they are still set after the
        /// call.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow) {
            // Key null and Execute 0 remain the result when the query fails or returns fewer than
            // iRow + 1 rows.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;

            int iCase = 0;
            string sWhere = string.Empty;
            string sql = string.Empty;
            sql = "select logical_disk.*  from logical_disk ";
            if (_serial != null) { sWhere += " And  serial="; sWhere += ("N'" + _serial + "'"); iCase++; }
            if (_computer_guid != null) { sWhere += " And  computer_guid="; sWhere += ("N'" + _computer_guid + "'"); iCase++; }
            if (_disk_type != null) { sWhere += " And  disk_type="; sWhere += ("N'" + _disk_type + "'"); iCase++; }
            if (_mapping_drive != null) { sWhere += " And  mapping_drive="; sWhere += ("N'" + _mapping_drive + "'"); iCase++; }
            if (_total_space != -1) { sWhere += " And  total_space="; sWhere += (_total_space.ToString()); iCase++; }
            if (_free_space != -1) { sWhere += " And  free_space="; sWhere += (_free_space.ToString()); iCase++; }
            if (_file_system != null) { sWhere += " And  file_system="; sWhere += ("N'" + _file_system + "'"); iCase++; }

            if (iCase >= 1) {
                sWhere = getWhereString(sWhere);
                sql += " where " + sWhere + " ";
            }
            if (OrderBy.Length > 0) {
                sql += " order by " + OrderBy;
            }

            try {
                DB.GetDataTable("logical_disk", sql, sdt);
                // With 3 rows and iRow 2, Execute becomes 3 and Key takes the columnName value of
                // the third row. With iRow 3, they stay at 0 and null. A NULL cell gives Key "".
                if (sdt.Rows.Count >= iRow + 1) {
                    _result.Execute = sdt.Rows.Count;
                    if (sdt.Rows[iRow][columnName] != null) {
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                    }
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Count Logical_disk failed ").LogTextError(ex);
                }
            }
            return _result;

        }

        /// <summary>
        /// An empty column name returns 0 without a query. Where is always appended after " where
        /// ", so it has to carry the filter.
        /// </summary>
        public virtual int Sum(string columnName, string Where) {
            int iSumValue = 0;
            if (columnName == null || columnName.Length == 0)
                return 0;
            string sql = " select sum(" + columnName + ") from logical_disk where " + Where;
            try {
                // A NULL sum, as over no matching rows, makes Convert.ToInt32 throw on DBNull. The
                // exception is caught, so 0 is returned, and a total beyond the int range also
                // ends as 0.
                iSumValue = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { };
            return iSumValue;
        }

        /// <summary>
        /// A null or empty Where returns 0 without querying, so this method cannot count the whole
        /// table.
        /// </summary>
        public virtual int RecordCount(string Where) {
            int iRecords = 0;
            if (Where == null || Where.Length == 0)
                return 0;
            string sql = " select count(*) from logical_disk where " + Where;
            try {
                iRecords = Convert.ToInt32(DB.ExecuteScalar(sql));
            }
            catch (Exception) { };
            return iRecords;
        }

        /// <summary>
        /// Conditions is used as the whole SET text and Where as the whole filter. An empty
        /// Conditions gives -1 without a query, and the fields are cleared before running even
        /// though the statement does not use them.
        /// </summary>
        public virtual int Update(string Conditions, string Where) {
            int iUpdate = 0;
            try {
                if (Conditions != "") {
                    sql = "update logical_disk set " + Conditions + " where " + Where;
                    ClearFields();
                    iUpdate = DB.ExecuteNonQuery(sql);
                }
                else {
                    iUpdate = -1;
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Logical_disk failed ").LogTextError(ex);
                }
                iUpdate = -1;
            }
            return iUpdate;
        }

        /// <summary>
        /// Uses the caller's Where instead of the fields and keeps the statement in the public sql
        /// field; an empty Where returns every row. As in Search(), the fields are cleared and a
        /// one-row result is bound.
        /// </summary>
        public virtual DataTable Search(string Where) {
            if (Condition.Length > 0) {
                sql = "select " + Condition + " from logical_disk";
            }
            else {
                sql = "select logical_disk.*  from logical_disk ";
            }
            if (Where != "") {
                sql = sql + " where " + Where + " ";
            }
            if (OrderBy.Length > 0) {
                sql = sql + " order by " + OrderBy;
            }
            try {
                ClearFields();
                DB.GetDataTable("logical_disk", sql, sdt);
                if (sdt.Rows.Count == 1) {
                    //赋值到成员变量
                    BindRow(0);
                }
            }
            catch (Exception ex) {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.SmartProductDBMySql) {
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Logical_disk failed ").LogTextError(ex);
                }
            }
            return sdt;
        }

        /// <summary>
        /// 取得表结构
        /// </summary>
        public virtual DataTable NewTable() {
            // The column names match those read by BindRow and used in the statements. The two
            // space columns are Int32 and the rest are String.
            DataTable dtEmpty = new DataTable();
            DataColumn dc1 = new DataColumn("serial");
            dc1.DataType = System.Type.GetType("System.String");
            dtEmpty.Columns.Add(dc1);
            DataColumn dc2 = new DataColumn("computer_guid");
            dc2.DataType = System.Type.GetType("System.String");
            dtEmpty.Columns.Add(dc2);
            DataColumn dc3 = new DataColumn("disk_type");
            dc3.DataType = System.Type.GetType("System.String");
            dtEmpty.Columns.Add(dc3);
            DataColumn dc4 = new DataColumn("mapping_drive");
            dc4.DataType = System.Type.GetType("System.String");
            dtEmpty.Columns.Add(dc4);
            DataColumn dc5 = new DataColumn("total_space");
            dc5.DataType = System.Type.GetType("System.Int32");
            dtEmpty.Columns.Add(dc5);
            DataColumn dc6 = new DataColumn("free_space");
            dc6.DataType = System.Type.GetType("System.Int32");
            dtEmpty.Columns.Add(dc6);
            DataColumn dc7 = new DataColumn("file_system");
            dc7.DataType = System.Type.GetType("System.String");
            dtEmpty.Columns.Add(dc7);
            return dtEmpty;
        }

        /// <summary>
        /// Removes "And" only in the range before the first '=', which covers the leading " And  "
        /// of the first test. For example, " And  serial=N'x' And  disk_type=N'3'" becomes "
        /// serial=N'x' And  disk_type=N'3'". Callers pass text only when at least one test exists,
        /// so an '=' is present.
        /// </summary>
        private string getWhereString(string Where) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }

    }

}
