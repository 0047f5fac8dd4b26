/*
 * Maps rows of the software table to fourteen string fields and builds SQL text from whichever of
 * those fields hold a value. A null field means "not set": Update writes only the set columns,
 * while Delete, Search and ResultCount turn each set field into an equality filter joined with
 * And. Search fills one shared DataTable, and BindRow copies a row of that table back into the
 * fields. Insert, the Update overloads, Delete and Search clear the fields before they run, so
 * callers must set the fields again before each operation. The Get…SQL methods build the same text
 * without running it and leave the fields in place.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
    public class Software :IData
    {
        /// <summary>
        /// Adapter that runs every statement and supplies the DebugMode, SmartProductDBType and
        /// ProviderName values the class checks; it is set once in the constructor.
        /// </summary>
        BelbeTraSystem.Data.DBAdapter DB;
        /// <summary>
        /// Holds 14, the number of columns this class maps, matching the fourteen fields and the
        /// fourteen columns NewTable creates.
        /// </summary>
        public int Count;
        /// <summary>
        /// Shared result table: Search, Search(string) and ResultCount fill it, BindRow and
        /// recordCount read it, and the data setter can replace it, including with null.
        /// </summary>
        private System.Data.DataTable sdt;
        /// <summary>
        /// Last result object; Insert, GetInsertSQL and ResultCount replace it, and the Update,
        /// Delete and Search methods leave the previous one untouched.
        /// </summary>
        public Result _result;
        /// <summary>
        /// Every property setter passes its value through this helper before storing it.
        /// </summary>
        private Utility utt = new Utility();

        /// <summary>
        /// Backing fields, one per column; null marks a column as not set and excludes it from the
        /// built statements, while an empty string is still written or matched.
        /// </summary>
        private string _serial;
        private string _computer_guid;
        private string _software;
        private string _version;
        private string _publisher;
        private string _productid;
        private string _helplink;
        private string _helptelephone;
        private string _installdate;
        private string _installlocation;
        private string _regcompany;
        private string _regowner;
        private string _uninstall;
        private string _software_type;
        /// <summary>
        /// Text of the last statement built by Insert, GetInsertSQL, the Update, Delete and Get…SQL
        /// methods and Search(string); Search(), ResultCount, InsertUpdate, Sum and RecordCount
        /// build into a local of the same name and leave this field unchanged.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// Raw text appended after "order by" by both Search overloads and ResultCount; ClearFields
        /// does not reset it, so it stays in effect for later searches until it is set back to
        /// empty.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When not empty, it replaces the select list in both Search overloads, but not in
        /// ResultCount; like OrderBy, it persists across calls.
        /// </summary>
        public string Condition = string.Empty;

        public Software(BelbeTraSystem.Data.DBAdapter db)
        {
            // The fourteen fields start as null, so a new instance has no column set, and sdt
            // starts as an empty table with the fourteen columns rather than null.
            Count = 14;
            DB = db;
            sdt = NewTable();
        }



        /// <summary>
        /// Each column property follows one pattern: the getter turns an unset (null) field into an
        /// empty string, so reading cannot tell unset from empty, and the setter ignores null, so a
        /// property cannot unset a column; only ClearFields or setKey(null) can do that.
        /// </summary>
        public virtual string serial
        {
            get { if (this._serial != null) return this._serial; else return ""; }
            // Non-null values are stored after going through ReplaceInputedString, so the field
            // holds the helper's output rather than the caller's text.
            set { if (value != null) this._serial = utt.ReplaceInputedString(value); }
        }
        public virtual string computer_guid
        {
            get { if (this._computer_guid != null) return this._computer_guid; else return ""; }
            set { if (value != null) this._computer_guid = utt.ReplaceInputedString(value); }
        }
        public virtual string software
        {
            get { if (this._software != null) return this._software; else return ""; }
            set { if (value != null) this._software = utt.ReplaceInputedString(value); }
        }
        public virtual string version
        {
            get { if (this._version != null) return this._version; else return ""; }
            set { if (value != null) this._version = utt.ReplaceInputedString(value); }
        }
        public virtual string publisher
        {
            get { if (this._publisher != null) return this._publisher; else return ""; }
            set { if (value != null) this._publisher = utt.ReplaceInputedString(value); }
        }
        public virtual string productid
        {
            get { if (this._productid != null) return this._productid; else return ""; }
            set { if (value != null) this._productid = utt.ReplaceInputedString(value); }
        }
        public virtual string helplink
        {
            get { if (this._helplink != null) return this._helplink; else return ""; }
            set { if (value != null) this._helplink = utt.ReplaceInputedString(value); }
        }
        public virtual string helptelephone
        {
            get { if (this._helptelephone != null) return this._helptelephone; else return ""; }
            set { if (value != null) this._helptelephone = utt.ReplaceInputedString(value); }
        }
        public virtual string installdate
        {
            get { if (this._installdate != null) return this._installdate; else return ""; }
            set { if (value != null) this._installdate = utt.ReplaceInputedString(value); }
        }
        public virtual string installlocation
        {
            get { if (this._installlocation != null) return this._installlocation; else return ""; }
            set { if (value != null) this._installlocation = utt.ReplaceInputedString(value); }
        }
        public virtual string regcompany
        {
            get { if (this._regcompany != null) return this._regcompany; else return ""; }
            set { if (value != null) this._regcompany = utt.ReplaceInputedString(value); }
        }
        public virtual string regowner
        {
            get { if (this._regowner != null) return this._regowner; else return ""; }
            set { if (value != null) this._regowner = utt.ReplaceInputedString(value); }
        }
        public virtual string uninstall
        {
            get { if (this._uninstall != null) return this._uninstall; else return ""; }
            set { if (value != null) this._uninstall = utt.ReplaceInputedString(value); }
        }
        public virtual string software_type
        {
            get { if (this._software_type != null) return this._software_type; else return ""; }
            set { if (value != null) this._software_type = utt.ReplaceInputedString(value); }
        }
        /// <summary>
        /// Reports zero when the data setter has put null in place of the table; otherwise it is
        /// the number of rows the last search left in it.
        /// </summary>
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
        public virtual System.Data.DataTable data
        {
            get
            {
                // When sdt is null, a fresh empty fourteen-column table is returned but not
                // stored, so each read makes a new one until a table is set again.
                if (sdt != null)
                    return sdt;
                else
                    return this.NewTable();
            }
            set { sdt = value; }
        }
        public virtual BelbeTraSystem.Data.DBAdapter DBAdapter
        {
            get { return DB; }
        }
		
        public virtual Result result
        {
            get { return _result; }
        }

        /// <summary>
        /// Inserts one row with all fourteen columns and returns the adapter's result, or -1 when
        /// the adapter throws; _result.Key receives the serial in both cases.
        /// </summary>
        public virtual int Insert()
        {
            // A missing or empty serial gets a new GUID string, so the row has a key and the
            // caller can read it from result.Key afterwards.
            if (this._serial == null || this._serial == "") this._serial = System.Guid.NewGuid().ToString();
            _result = new Result();
            _result.Key = this._serial;

            // Unset fields concatenate as empty text, so every column receives a value; a field
            // left null is inserted as an empty N'' string rather than NULL.
            sql = "insert into software (" + "serial,computer_guid,software,version,publisher,productid,helplink,helptelephone,installdate,installlocation,regcompany,regowner,uninstall,software_type" + ") values (" +
                "N'" + this._serial + "'," + "N'" + this._computer_guid + "'," + "N'" + this._software + "'," + "N'" + this._version + "'," + "N'" + this._publisher + "'," + "N'" + this._productid + "'," + "N'" + this._helplink + "'," + "N'" + this._helptelephone + "'," + "N'" + this._installdate + "'," + "N'" + this._installlocation + "'," + "N'" + this._regcompany + "'," + "N'" + this._regowner + "'," + "N'" + this._uninstall + "'," + "N'" + this._software_type +
                "');";
            try
            {
                // The fields are cleared after sql has been built but before execution, so they
                // are empty afterwards even when the insert fails; callers wanting to retry must
                // set them again.
                this.ClearFields();
                _result.Execute = this.DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (System.Exception ex)
            {
                // Errors are logged only when the adapter is in debug mode and its
                // SmartProductDBType is not NoProductDB; otherwise the failure shows only as -1.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Insert Software failed ").LogTextError(ex);
                }

                _result.Execute = -1;
                return _result.Execute;
            }
        }
        public virtual string GetInsertSQL()
        {
            // Like Insert, it creates a GUID key when the serial is empty and replaces _result,
            // but it does not clear the fields, so the instance can still be used afterwards.
            if (this._serial == null || this._serial == "") this._serial = System.Guid.NewGuid().ToString();
            _result = new Result();
            _result.Key = this._serial;

            sql = "insert into software (" + "serial,computer_guid,software,version,publisher,productid,helplink,helptelephone,installdate,installlocation,regcompany,regowner,uninstall,software_type" + ") values (" +
                "N'" + this._serial + "'," + "N'" + this._computer_guid + "'," + "N'" + this._software + "'," + "N'" + this._version + "'," + "N'" + this._publisher + "'," + "N'" + this._productid + "'," + "N'" + this._helplink + "'," + "N'" + this._helptelephone + "'," + "N'" + this._installdate + "'," + "N'" + this._installlocation + "'," + "N'" + this._regcompany + "'," + "N'" + this._regowner + "'," + "N'" + this._uninstall + "'," + "N'" + this._software_type +
                "');";
            return sql;
        }
        /// <summary>
        /// Writes each set field into a SET list and targets the row whose serial equals _serial;
        /// with no field set, it logs and returns -1 without querying.
        /// </summary>
        public virtual int Update()
        {
            int i = 0;

            sql = "Update software set ";

            // The serial is in the SET list too, so a set serial is both written and used as the
            // row filter, which leaves the key value itself unchanged.
            if (this._serial != null)
            {
                sql = sql + "serial=";
                sql = sql + "N'" + this._serial + "'" + ",";
                i++;
            }
            if (this._computer_guid != null)
            {
                sql = sql + "computer_guid=";
                sql = sql + "N'" + this._computer_guid + "'" + ",";
                i++;
            }
            if (this._software != null)
            {
                sql = sql + "software=";
                sql = sql + "N'" + this._software + "'" + ",";
                i++;
            }
            if (this._version != null)
            {
                sql = sql + "version=";
                sql = sql + "N'" + this._version + "'" + ",";
                i++;
            }
            if (this._publisher != null)
            {
                sql = sql + "publisher=";
                sql = sql + "N'" + this._publisher + "'" + ",";
                i++;
            }
            if (this._productid != null)
            {
                sql = sql + "productid=";
                sql = sql + "N'" + this._productid + "'" + ",";
                i++;
            }
            if (this._helplink != null)
            {
                sql = sql + "helplink=";
                sql = sql + "N'" + this._helplink + "'" + ",";
                i++;
            }
            if (this._helptelephone != null)
            {
                sql = sql + "helptelephone=";
                sql = sql + "N'" + this._helptelephone + "'" + ",";
                i++;
            }
            if (this._installdate != null)
            {
                sql = sql + "installdate=";
                sql = sql + "N'" + this._installdate + "'" + ",";
                i++;
            }
            if (this._installlocation != null)
            {
                sql = sql + "installlocation=";
                sql = sql + "N'" + this._installlocation + "'" + ",";
                i++;
            }
            if (this._regcompany != null)
            {
                sql = sql + "regcompany=";
                sql = sql + "N'" + this._regcompany + "'" + ",";
                i++;
            }
            if (this._regowner != null)
            {
                sql = sql + "regowner=";
                sql = sql + "N'" + this._regowner + "'" + ",";
                i++;
            }
            if (this._uninstall != null)
            {
                sql = sql + "uninstall=";
                sql = sql + "N'" + this._uninstall + "'" + ",";
                i++;
            }
            if (this._software_type != null)
            {
                sql = sql + "software_type=";
                sql = sql + "N'" + this._software_type + "'" + ",";
                i++;
            }

            if (i >= 1)
            {
                // Drops the trailing comma of the last assignment, e.g. "Update software set
                // version=N'2.0'," becomes "Update software set version=N'2.0'".
                sql = sql.Substring(0, sql.Length - 1);
            }

            try
            {
                if (i >= 1)
                {
                    // The filter is taken from _serial before ClearFields runs, so the key must be
                    // set together with the new values; when _serial is null it concatenates as
                    // empty text.
                    sql = sql + "  where serial = '" + this._serial + "' ;";
                    ClearFields();
                    return this.DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                    {
                        new ExecuteSQLCommandException(" Update Software failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Update Software failed ").LogTextError(ex);
                }
                return -1;
            }
        }
        /// <summary>
        /// Builds the same text Update would run without running it or clearing the fields; when no
        /// field is set it returns just "Update software set " with no where clause.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            int i = 0;

            sql = "Update software set ";

            if (this._serial != null)
            {
                sql = sql + "serial=";
                sql = sql + "N'" + this._serial + "'" + ",";
                i++;
            }
            if (this._computer_guid != null)
            {
                sql = sql + "computer_guid=";
                sql = sql + "N'" + this._computer_guid + "'" + ",";
                i++;
            }
            if (this._software != null)
            {
                sql = sql + "software=";
                sql = sql + "N'" + this._software + "'" + ",";
                i++;
            }
            if (this._version != null)
            {
                sql = sql + "version=";
                sql = sql + "N'" + this._version + "'" + ",";
                i++;
            }
            if (this._publisher != null)
            {
                sql = sql + "publisher=";
                sql = sql + "N'" + this._publisher + "'" + ",";
                i++;
            }
            if (this._productid != null)
            {
                sql = sql + "productid=";
                sql = sql + "N'" + this._productid + "'" + ",";
                i++;
            }
            if (this._helplink != null)
            {
                sql = sql + "helplink=";
                sql = sql + "N'" + this._helplink + "'" + ",";
                i++;
            }
            if (this._helptelephone != null)
            {
                sql = sql + "helptelephone=";
                sql = sql + "N'" + this._helptelephone + "'" + ",";
                i++;
            }
            if (this._installdate != null)
            {
                sql = sql + "installdate=";
                sql = sql + "N'" + this._installdate + "'" + ",";
                i++;
            }
            if (this._installlocation != null)
            {
                sql = sql + "installlocation=";
                sql = sql + "N'" + this._installlocation + "'" + ",";
                i++;
            }
            if (this._regcompany != null)
            {
                sql = sql + "regcompany=";
                sql = sql + "N'" + this._regcompany + "'" + ",";
                i++;
            }
            if (this._regowner != null)
            {
                sql = sql + "regowner=";
                sql = sql + "N'" + this._regowner + "'" + ",";
                i++;
            }
            if (this._uninstall != null)
            {
                sql = sql + "uninstall=";
                sql = sql + "N'" + this._uninstall + "'" + ",";
                i++;
            }
            if (this._software_type != null)
            {
                sql = sql + "software_type=";
                sql = sql + "N'" + this._software_type + "'" + ",";
                i++;
            }

            // The comma is trimmed and the where clause added only when at least one field was
            // set, keeping the text in step with what Update would run.
            if (i >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
                sql = sql + "  where serial = '" + this._serial + "'   ;";
            }
            return sql;
        }

        /// <summary>
        /// Deletes the rows matching every set field, joined with And; when no field is set, it
        /// returns -1 without issuing a statement, so this method cannot delete the whole table.
        /// </summary>
        public virtual int Delete()
        {
            int i = 0;
            string Where = string.Empty;

            sql = "Delete From software ";

            if (this._serial != null)
            {
                // Each condition begins with " And ", so the first one carries a leading And that
                // getWhereString removes before the text is used.
                Where = Where + " And  serial=";
                Where = Where + "N'" + this._serial + "'";
                i++;
            }
            if (this._computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where + "N'" + this._computer_guid + "'";
                i++;
            }
            if (this._software != null)
            {
                Where = Where + " And  software=";
                Where = Where + "N'" + this._software + "'";
                i++;
            }
            if (this._version != null)
            {
                Where = Where + " And  version=";
                Where = Where + "N'" + this._version + "'";
                i++;
            }
            if (this._publisher != null)
            {
                Where = Where + " And  publisher=";
                Where = Where + "N'" + this._publisher + "'";
                i++;
            }
            if (this._productid != null)
            {
                Where = Where + " And  productid=";
                Where = Where + "N'" + this._productid + "'";
                i++;
            }
            if (this._helplink != null)
            {
                Where = Where + " And  helplink=";
                Where = Where + "N'" + this._helplink + "'";
                i++;
            }
            if (this._helptelephone != null)
            {
                Where = Where + " And  helptelephone=";
                Where = Where + "N'" + this._helptelephone + "'";
                i++;
            }
            if (this._installdate != null)
            {
                Where = Where + " And  installdate=";
                Where = Where + "N'" + this._installdate + "'";
                i++;
            }
            if (this._installlocation != null)
            {
                Where = Where + " And  installlocation=";
                Where = Where + "N'" + this._installlocation + "'";
                i++;
            }
            if (this._regcompany != null)
            {
                Where = Where + " And  regcompany=";
                Where = Where + "N'" + this._regcompany + "'";
                i++;
            }
            if (this._regowner != null)
            {
                Where = Where + " And  regowner=";
                Where = Where + "N'" + this._regowner + "'";
                i++;
            }
            if (this._uninstall != null)
            {
                Where = Where + " And  uninstall=";
                Where = Where + "N'" + this._uninstall + "'";
                i++;
            }
            if (this._software_type != null)
            {
                Where = Where + " And  software_type=";
                Where = Where + "N'" + this._software_type + "'";
                i++;
            }


            try
            {
                if (i >= 1)
                {
                    // Example: " And  serial=N'a' And  version=N'b'" becomes "   serial=N'a' And
                    // version=N'b'", which follows "where".
                    Where = this.getWhereString(Where);
                    sql = sql + " where " + Where + ";";
                    this.ClearFields();
                    return this.DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                    {
                        new ExecuteSQLCommandException(" Delete Software failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Delete Software failed ").LogTextError(ex);
                }
                return -1;
            }
        }
        /// <summary>
        /// Builds the Delete text without running it or clearing the fields, and returns an empty
        /// string when no field is set, so callers can check the length before executing.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            int i = 0;
            string Where = string.Empty;

            sql = "Delete From software ";

            if (this._serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where + "N'" + this._serial + "'";
                i++;
            }
            if (this._computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where + "N'" + this._computer_guid + "'";
                i++;
            }
            if (this._software != null)
            {
                Where = Where + " And  software=";
                Where = Where + "N'" + this._software + "'";
                i++;
            }
            if (this._version != null)
            {
                Where = Where + " And  version=";
                Where = Where + "N'" + this._version + "'";
                i++;
            }
            if (this._publisher != null)
            {
                Where = Where + " And  publisher=";
                Where = Where + "N'" + this._publisher + "'";
                i++;
            }
            if (this._productid != null)
            {
                Where = Where + " And  productid=";
                Where = Where + "N'" + this._productid + "'";
                i++;
            }
            if (this._helplink != null)
            {
                Where = Where + " And  helplink=";
                Where = Where + "N'" + this._helplink + "'";
                i++;
            }
            if (this._helptelephone != null)
            {
                Where = Where + " And  helptelephone=";
                Where = Where + "N'" + this._helptelephone + "'";
                i++;
            }
            if (this._installdate != null)
            {
                Where = Where + " And  installdate=";
                Where = Where + "N'" + this._installdate + "'";
                i++;
            }
            if (this._installlocation != null)
            {
                Where = Where + " And  installlocation=";
                Where = Where + "N'" + this._installlocation + "'";
                i++;
            }
            if (this._regcompany != null)
            {
                Where = Where + " And  regcompany=";
                Where = Where + "N'" + this._regcompany + "'";
                i++;
            }
            if (this._regowner != null)
            {
                Where = Where + " And  regowner=";
                Where = Where + "N'" + this._regowner + "'";
                i++;
            }
            if (this._uninstall != null)
            {
                Where = Where + " And  uninstall=";
                Where = Where + "N'" + this._uninstall + "'";
                i++;
            }
            if (this._software_type != null)
            {
                Where = Where + " And  software_type=";
                Where = Where + "N'" + this._software_type + "'";
                i++;
            }

            if (i >= 1)
            {
                Where = this.getWhereString(Where);
                sql = sql + " where " + Where + ";";
            }
            else
                sql = string.Empty;
            return sql;
        }

        /// <summary>
        /// Runs a select filtered by all set fields and returns the shared table; when exactly one
        /// row comes back, its values are loaded into the fields, otherwise the fields are left
        /// cleared.
        /// </summary>
        public virtual System.Data.DataTable Search()
        {
            int i = 0;
            string Where = string.Empty;
            // This local hides the public sql field, so after Search the field still holds the
            // previous statement.
            string sql = string.Empty;

            // Condition, when set, becomes the select list; the filter and BindRow still use the
            // table's column names, so a select list without them breaks binding.
            if (Condition.Length > 0)
            {
                sql = "Select " + Condition + " From software";
            }
            else
            {
                sql = "Select software.*  From software ";
            }

            if (this._serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where + "N'" + this._serial + "'";
                i++;
            }
            if (this._computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where + "N'" + this._computer_guid + "'";
                i++;
            }
            if (this._software != null)
            {
                Where = Where + " And  software=";
                Where = Where + "N'" + this._software + "'";
                i++;
            }
            if (this._version != null)
            {
                Where = Where + " And  version=";
                Where = Where + "N'" + this._version + "'";
                i++;
            }
            if (this._publisher != null)
            {
                Where = Where + " And  publisher=";
                Where = Where + "N'" + this._publisher + "'";
                i++;
            }
            if (this._productid != null)
            {
                Where = Where + " And  productid=";
                Where = Where + "N'" + this._productid + "'";
                i++;
            }
            if (this._helplink != null)
            {
                Where = Where + " And  helplink=";
                Where = Where + "N'" + this._helplink + "'";
                i++;
            }
            if (this._helptelephone != null)
            {
                Where = Where + " And  helptelephone=";
                Where = Where + "N'" + this._helptelephone + "'";
                i++;
            }
            if (this._installdate != null)
            {
                Where = Where + " And  installdate=";
                Where = Where + "N'" + this._installdate + "'";
                i++;
            }
            if (this._installlocation != null)
            {
                Where = Where + " And  installlocation=";
                Where = Where + "N'" + this._installlocation + "'";
                i++;
            }
            if (this._regcompany != null)
            {
                Where = Where + " And  regcompany=";
                Where = Where + "N'" + this._regcompany + "'";
                i++;
            }
            if (this._regowner != null)
            {
                Where = Where + " And  regowner=";
                Where = Where + "N'" + this._regowner + "'";
                i++;
            }
            if (this._uninstall != null)
            {
                Where = Where + " And  uninstall=";
                Where = Where + "N'" + this._uninstall + "'";
                i++;
            }
            if (this._software_type != null)
            {
                Where = Where + " And  software_type=";
                Where = Where + "N'" + this._software_type + "'";
                i++;
            }


            // With no field set there is no where clause, and the whole table is read.
            if (i >= 1)
            {
                Where = this.getWhereString(Where);
                sql = sql + " where " + Where + " ";
            }

            // OrderBy is appended verbatim after the filter.
            if (this.OrderBy.Length > 0)
            {
                sql = sql + " order by " + this.OrderBy;
            }
            try
            {
                // Clearing happens after the filter has been built from the fields and before the
                // query runs, so a search with several or zero rows leaves all fields null.
                this.ClearFields();
                DB.GetDataTable("Software", sql, sdt);

                // BindRow reads columns by name; if Condition left out one of the fourteen, the
                // DataRow indexer throws and the catch below handles it as a failed search.
                if (sdt.Rows.Count == 1) BindRow(0);
            }
            catch (System.Exception ex)
            {
                // A failed query is only logged, under the same debug condition, and the method
                // still returns sdt, so callers cannot tell a failure from an empty result by the
                // return value.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Search Software failed ").LogTextError(ex);
                }
            }

            return sdt;
        }

        /// <summary>
        /// Loads row i of the shared table into the fields through the property setters, so each
        /// value goes through ReplaceInputedString; an out-of-range i throws from the Rows indexer.
        /// </summary>
        public virtual void BindRow(int i)
        {
            this.ClearFields();

            // A database NULL arrives as DBNull.Value, which passes the null check, and
            // DBNull.ToString() gives an empty string, so such a column is set to "" rather than
            // left unset.
            if (sdt.Rows[i]["serial"] != null) { this.serial = sdt.Rows[i]["serial"].ToString(); }
            if (sdt.Rows[i]["computer_guid"] != null) { this.computer_guid = sdt.Rows[i]["computer_guid"].ToString(); }
            if (sdt.Rows[i]["software"] != null) { this.software = sdt.Rows[i]["software"].ToString(); }
            if (sdt.Rows[i]["version"] != null) { this.version = sdt.Rows[i]["version"].ToString(); }
            if (sdt.Rows[i]["publisher"] != null) { this.publisher = sdt.Rows[i]["publisher"].ToString(); }
            if (sdt.Rows[i]["productid"] != null) { this.productid = sdt.Rows[i]["productid"].ToString(); }
            if (sdt.Rows[i]["helplink"] != null) { this.helplink = sdt.Rows[i]["helplink"].ToString(); }
            if (sdt.Rows[i]["helptelephone"] != null) { this.helptelephone = sdt.Rows[i]["helptelephone"].ToString(); }
            if (sdt.Rows[i]["installdate"] != null) { this.installdate = sdt.Rows[i]["installdate"].ToString(); }
            if (sdt.Rows[i]["installlocation"] != null) { this.installlocation = sdt.Rows[i]["installlocation"].ToString(); }
            if (sdt.Rows[i]["regcompany"] != null) { this.regcompany = sdt.Rows[i]["regcompany"].ToString(); }
            if (sdt.Rows[i]["regowner"] != null) { this.regowner = sdt.Rows[i]["regowner"].ToString(); }
            if (sdt.Rows[i]["uninstall"] != null) { this.uninstall = sdt.Rows[i]["uninstall"].ToString(); }
            if (sdt.Rows[i]["software_type"] != null) { this.software_type = sdt.Rows[i]["software_type"].ToString(); }
        }

        /// <summary>
        /// 先判斷 key 值是否存在 不存在則執行 Insert 存在則 Update ，
        /// 因為有可能需要個別修改欄位使用，所有這不合併進 Insert 或 Update 中
        /// </summary>
        /// <param name="serial">key值</param>
        /// <returns></returns>
        public virtual int InsertUpdate(string serial)
        {
            // Any other field the caller set beforehand is kept and used by the Insert or Update
            // this method chooses.
            int i = 0;
            // An empty or null key goes straight to Insert, which then generates a GUID key.
            if (serial == null || serial.Length == 0) return this.Insert();
            // Single quotes are doubled for the lookup, e.g. O'Neil becomes O''Neil, and the
            // doubled form is also what is stored in _serial below.
            serial = serial.Replace("'", "''");

            string sql = "";
            // The Oracle provider gets a rownum limit and other providers get TOP 1; both return
            // one count of the matching rows.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from software where serial = '" + serial + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from software where serial = '" + serial + "' ";
            }
            try
            {
                // A failed lookup is swallowed and leaves i at 0, so an error in the existence
                // check leads to an Insert.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }

            // The key is set directly, bypassing the property setter and its helper, so Insert or
            // Update uses exactly the quote-doubled text.
            this._serial = serial;
            if (i == 0)
            {
                return this.Insert();
            }
            else
            {
                return this.Update();
            }
        }

        /// <summary>
        /// Chooses between the Insert and Update text the same way as InsertUpdate, but returns the
        /// statement instead of running it; the existence check still queries the database.
        /// </summary>
        public virtual string GetInsertUpdateSql(string serial)
        {
            int i = 0;
            if (serial == null || serial.Length == 0)
                return this.GetInsertSQL();
            serial = serial.Replace("'", "''");

            string sql = "";
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                sql = " select COUNT(*) from software where serial = '" + serial + "' and rownum <= 1 ";
            }
            else
            {
                sql = " select  TOP 1 COUNT(*) from software where serial = '" + serial + "' ";
            }
            try
            {
                // As in InsertUpdate, a failing count is ignored and the Insert text is returned.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }

            this._serial = serial;
            if (i == 0)
            {
                return this.GetInsertSQL();
            }
            else
            {
                return this.GetUpdateSQL();
            }
        }

        /// <summary>
        /// Resets the fourteen fields to null, the "not set" state; OrderBy, Condition, sdt and
        /// _result are left unchanged.
        /// </summary>
        public virtual void ClearFields()
        {
            this._serial = null;
            this._computer_guid = null;
            this._software = null;
            this._version = null;
            this._publisher = null;
            this._productid = null;
            this._helplink = null;
            this._helptelephone = null;
            this._installdate = null;
            this._installlocation = null;
            this._regcompany = null;
            this._regowner = null;
            this._uninstall = null;
            this._software_type = null;
        }
        public virtual void setKey(string key)
        {
            // Sets the key directly with quotes doubled, skipping ReplaceInputedString; null
            // unsets the key, which the property setter cannot do.
            this._serial = (key == null) ? null : key.Replace("'", "''");
        }

        /// <summary>
        /// 根據 value 將此列資料填入
        /// </summary>
        /// <param name="value"></param>
        public virtual int BindRow(string columnName, string value)
        {
            // Fields are cleared first, so when no row matches, the method returns -1 with every
            // field null.
            this.ClearFields();
            int rtn = -1;
            if (sdt == null) return rtn;

            for (int i = 0; i < sdt.Rows.Count; i++)
            {
                // Compares each cell's text with value and binds the first match only; a
                // columnName not in the table makes the DataRow indexer throw, which this method
                // does not catch.
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    this.BindRow(i);
                    rtn = 0; break;
                }
            }

            return rtn;
        }
        /// <summary>
        /// Same SET list as Update(), but a non-null Where is used as the filter in place of the
        /// serial, so one call can change many rows.
        /// </summary>
        public virtual int Update(string Where)
        {
            int i = 0;

            sql = "update software set ";

            if (this._serial != null)
            {
                sql = sql + "serial=";
                sql = sql + "N'" + this._serial + "'" + ",";
                i++;
            }
            if (this._computer_guid != null)
            {
                sql = sql + "computer_guid=";
                sql = sql + "N'" + this._computer_guid + "'" + ",";
                i++;
            }
            if (this._software != null)
            {
                sql = sql + "software=";
                sql = sql + "N'" + this._software + "'" + ",";
                i++;
            }
            if (this._version != null)
            {
                sql = sql + "version=";
                sql = sql + "N'" + this._version + "'" + ",";
                i++;
            }
            if (this._publisher != null)
            {
                sql = sql + "publisher=";
                sql = sql + "N'" + this._publisher + "'" + ",";
                i++;
            }
            if (this._productid != null)
            {
                sql = sql + "productid=";
                sql = sql + "N'" + this._productid + "'" + ",";
                i++;
            }
            if (this._helplink != null)
            {
                sql = sql + "helplink=";
                sql = sql + "N'" + this._helplink + "'" + ",";
                i++;
            }
            if (this._helptelephone != null)
            {
                sql = sql + "helptelephone=";
                sql = sql + "N'" + this._helptelephone + "'" + ",";
                i++;
            }
            if (this._installdate != null)
            {
                sql = sql + "installdate=";
                sql = sql + "N'" + this._installdate + "'" + ",";
                i++;
            }
            if (this._installlocation != null)
            {
                sql = sql + "installlocation=";
                sql = sql + "N'" + this._installlocation + "'" + ",";
                i++;
            }
            if (this._regcompany != null)
            {
                sql = sql + "regcompany=";
                sql = sql + "N'" + this._regcompany + "'" + ",";
                i++;
            }
            if (this._regowner != null)
            {
                sql = sql + "regowner=";
                sql = sql + "N'" + this._regowner + "'" + ",";
                i++;
            }
            if (this._uninstall != null)
            {
                sql = sql + "uninstall=";
                sql = sql + "N'" + this._uninstall + "'" + ",";
                i++;
            }
            if (this._software_type != null)
            {
                sql = sql + "software_type=";
                sql = sql + "N'" + this._software_type + "'" + ",";
                i++;
            }

            if (i >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }
            try
            {
                if (i >= 1)
                {
                    // Any non-null Where, including an empty string, is appended verbatim after
                    // "where"; only null falls back to the serial filter.
                    if (Where != null)
                    {
                        sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql = sql + "  where serial = '" + this._serial + "' ;";
                    }
                    // As in the other writers, fields are cleared after the text is built and
                    // before it runs, so they are empty whether or not the update succeeds.
                    this.ClearFields();
                    return this.DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                    {
                        new ExecuteSQLCommandException(" Update Software failed ").LogTextError();
                    }
                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Update Software failed ").LogTextError(ex);
                }
                return -1;
            }
        }
        /// <summary>
        /// Runs the same field-based select as Search, then reports in _result the total row count
        /// and the text of columnName in row iRow, leaving Execute 0 and Key null when that row
        /// does not exist.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            int i = 0;
            string Where = string.Empty;
            string sql = string.Empty;
            // Condition is not used here, so every column is selected; OrderBy still decides which
            // row iRow points to.
            sql = "select software.*  from software ";

            if (this._serial != null)
            {
                Where = Where + " And  serial=";
                Where = Where + "N'" + this._serial + "'";
                i++;
            }
            if (this._computer_guid != null)
            {
                Where = Where + " And  computer_guid=";
                Where = Where + "N'" + this._computer_guid + "'";
                i++;
            }
            if (this._software != null)
            {
                Where = Where + " And  software=";
                Where = Where + "N'" + this._software + "'";
                i++;
            }
            if (this._version != null)
            {
                Where = Where + " And  version=";
                Where = Where + "N'" + this._version + "'";
                i++;
            }
            if (this._publisher != null)
            {
                Where = Where + " And  publisher=";
                Where = Where + "N'" + this._publisher + "'";
                i++;
            }
            if (this._productid != null)
            {
                Where = Where + " And  productid=";
                Where = Where + "N'" + this._productid + "'";
                i++;
            }
            if (this._helplink != null)
            {
                Where = Where + " And  helplink=";
                Where = Where + "N'" + this._helplink + "'";
                i++;
            }
            if (this._helptelephone != null)
            {
                Where = Where + " And  helptelephone=";
                Where = Where + "N'" + this._helptelephone + "'";
                i++;
            }
            if (this._installdate != null)
            {
                Where = Where + " And  installdate=";
                Where = Where + "N'" + this._installdate + "'";
                i++;
            }
            if (this._installlocation != null)
            {
                Where = Where + " And  installlocation=";
                Where = Where + "N'" + this._installlocation + "'";
                i++;
            }
            if (this._regcompany != null)
            {
                Where = Where + " And  regcompany=";
                Where = Where + "N'" + this._regcompany + "'";
                i++;
            }
            if (this._regowner != null)
            {
                Where = Where + " And  regowner=";
                Where = Where + "N'" + this._regowner + "'";
                i++;
            }
            if (this._uninstall != null)
            {
                Where = Where + " And  uninstall=";
                Where = Where + "N'" + this._uninstall + "'";
                i++;
            }
            if (this._software_type != null)
            {
                Where = Where + " And  software_type=";
                Where = Where + "N'" + this._software_type + "'";
                i++;
            }


            if (i >= 1)
            {
                Where = this.getWhereString(Where);
                sql = sql + " where " + Where + " ";
            }

            if (this.OrderBy.Length > 0)
            {
                sql = sql + " order by " + this.OrderBy;
            }
            try
            {
                // Unlike Search, no ClearFields call happens here, so the filter fields stay set
                // and the next operation reuses them unless the caller clears them.
                DB.GetDataTable("software", sql, this.sdt);

                // Example: with 3 rows, iRow 2 passes (3 >= 3) and reads the third row; iRow 3
                // fails and Execute stays 0. A negative iRow passes the check, then throws from
                // the Rows indexer and is logged by the catch.
                if (sdt.Rows.Count >= iRow + 1)
                {
                    _result.Execute = sdt.Rows.Count;
                    // A missing columnName throws from the DataRow indexer; the catch logs it,
                    // while Execute may already hold the row count.
                    if (sdt.Rows[iRow][columnName] != null)
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Count Software failed ").LogTextError(ex);
                }
            }
            return _result;
        }
        /// <summary>
        /// Returns the integer sum of columnName over the rows matching the raw Where text, or 0
        /// when the column name is empty; Where is appended as given and must not be empty.
        /// </summary>
        public virtual int Sum(string columnName, string Where)
        {
            int i = 0;
            if (columnName == null || columnName.Length == 0) return 0;
            string sql = " select sum(" + columnName + ") from software where " + Where;
            try
            {
                // Any exception is swallowed and leaves 0, so a failure, an empty match and a true
                // zero sum look the same; with no matching rows SUM yields NULL, and
                // Convert.ToInt32 on DBNull throws, which also ends as 0.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }
            return i;
        }
        public virtual int RecordCount(string Where)
        {
            int i = 0;
            // An empty or null Where returns 0 without querying, so this method cannot count the
            // whole table.
            if (Where == null || Where.Length == 0) return 0;
            string sql = " select count(*) from software where " + Where;
            try
            {
                // As in Sum, errors are swallowed and reported as 0.
                i = Convert.ToInt32(this.DB.ExecuteScalar(sql));
            }
            catch (Exception)
            {
            }
            return i;
        }

        /// <summary>
        /// 用很慘的方式，因為 Update 裡面會先 ClearFields，與原來值所差異
        /// </summary>
        /// <param name="Conditions"></param>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual int Update(string Conditions, string Where)
        {
            int i = 0;
            try
            {
                // Conditions is a raw SET list, e.g. "version=N'2.0'"; an empty string returns -1
                // without querying, and the fields are ignored apart from being cleared.
                if (Conditions != "")
                {
                    sql = "update software set " + Conditions + " where " + Where;
                    this.ClearFields();
                    i = this.DB.ExecuteNonQuery(sql);
                }
                else
                {
                    i = -1;
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Update Software failed ").LogTextError(ex);
                }
                i = -1;
            }
            return i;
        }
        /// <summary>
        /// Same as Search() but with a caller-supplied raw filter in place of the field-based one,
        /// so only the select list and OrderBy come from the instance.
        /// </summary>
        public virtual System.Data.DataTable Search(string Where)
        {
            // This overload writes the public sql field, unlike Search().
            if (this.Condition.Length > 0)
            {
                sql = "select " + this.Condition + " from software";
            }
            else
            {
                sql = "select software.*  from software ";
            }
            // An empty string skips the where clause and reads the whole table.
            if (Where != "")
            {
                sql = sql + " where " + Where + " ";
            }

            if (this.OrderBy.Length > 0)
            {
                sql = sql + " order by " + this.OrderBy;
            }
            try
            {
                // The fields play no part in the filter here; clearing them means a result of
                // several rows or none leaves them all null, and one row is bound as in Search().
                this.ClearFields();
                DB.GetDataTable("software", sql, sdt);

                if (sdt.Rows.Count == 1) BindRow(0);
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.NoProductDB)
                {
                    new ExecuteSQLCommandException(" Search Software failed ").LogTextError(ex);
                }
            }
            return sdt;
        }


        /// <summary>
        /// Creates an empty table with the fourteen columns, all typed as string, in the same order
        /// as the fields; it serves as the initial sdt and as the data getter's fallback.
        /// </summary>
        public virtual System.Data.DataTable NewTable()
        {
            System.Data.DataTable tb = new System.Data.DataTable();
            System.Data.DataColumn col = new System.Data.DataColumn("serial");
            // Type.GetType("System.String") resolves to the same type as typeof(string).
            col.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col);
            System.Data.DataColumn col2 = new System.Data.DataColumn("computer_guid");
            col2.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col2);
            System.Data.DataColumn col3 = new System.Data.DataColumn("software");
            col3.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col3);
            System.Data.DataColumn col4 = new System.Data.DataColumn("version");
            col4.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col4);
            System.Data.DataColumn col5 = new System.Data.DataColumn("publisher");
            col5.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col5);
            System.Data.DataColumn col6 = new System.Data.DataColumn("productid");
            col6.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col6);
            System.Data.DataColumn col7 = new System.Data.DataColumn("helplink");
            col7.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col7);
            System.Data.DataColumn col8 = new System.Data.DataColumn("helptelephone");
            col8.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col8);
            System.Data.DataColumn col9 = new System.Data.DataColumn("installdate");
            col9.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col9);
            System.Data.DataColumn col10 = new System.Data.DataColumn("installlocation");
            col10.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col10);
            System.Data.DataColumn col11 = new System.Data.DataColumn("regcompany");
            col11.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col11);
            System.Data.DataColumn col12 = new System.Data.DataColumn("regowner");
            col12.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col12);
            System.Data.DataColumn col13 = new System.Data.DataColumn("uninstall");
            col13.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col13);
            System.Data.DataColumn col14 = new System.Data.DataColumn("software_type");
            col14.DataType = System.Type.GetType("System.String");
            tb.Columns.Add(col14);
            return tb;
        }

        /// <summary>
        /// 建立Where過濾語法
        /// </summary>
        /// <param name="Where">過濾語法</param>
        /// <returns>過濾語法</returns>
        private string getWhereString(string Where)
        {
            StringBuilder sb = new StringBuilder(Where);
            // StringBuilder.Replace only searches the first IndexOf("=") characters, so only the
            // leading And before the first column name is removed. Example: in " And  serial=N'x'
            // And  version=N'y'" the first "=" is at index 12, so characters 0–11 are searched and
            // the later And stays.
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
    }
}
