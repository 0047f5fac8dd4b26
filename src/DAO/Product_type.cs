/*
 * Maps the product_type table to one reusable object. Six column properties hold a pending row,
 * and the insert, update, delete and search methods turn whichever of them are set into SQL text
 * that runs through the DBAdapter given to the constructor. A string field that is null, or an int
 * field that is -1, counts as unset and is left out of update lists and where clauses. Each
 * executing method builds its statement, calls ClearFields and only then runs it, so the
 * properties must be set again before every call. Search results land in one shared DataTable, and
 * a single-row result is copied back into the properties. The Get...SQL methods build the same
 * statement text without running it or clearing the fields.
 */
using System;

using BelbeTraLibrary;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using System.Data;


namespace BelbeTra.BLL.DAO
{   
	/// <summary>
	/// Product_type DAO Class	
	/// </summary>
	
	public class Product_type : IData
	{

        /// <summary>
        /// Adapter that runs every statement; it is also read for DebugMode, the database type used
        /// to decide on logging, and the provider name.
        /// </summary>
        private DBAdapter DB;
        public int Count;

        /// <summary>
        /// Shared result table, created by NewTable in the constructor and handed to
        /// DB.GetDataTable by each search, so recordCount, data and both BindRow forms read
        /// whatever the latest search left in it.
        /// </summary>
        private DataTable sdt;
        /// <summary>
        /// Replaced by Insert, GetInsertSQL and ResultCount; holds the key used and the execute or
        /// row count.
        /// </summary>
        public Result _result;

        Utility utt = new Utility();
        /// <summary>
        /// Holds the last statement built by Insert, the Update and Delete methods, their Get...SQL
        /// forms and Search(Where); Search() and ResultCount build theirs in locals and leave it
        /// unchanged.
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// Raw text placed after order by in both Search forms and in ResultCount; ClearFields
        /// doesn't reset it, so it stays in force for later searches.
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// When non-empty, used as the select column list in both Search forms rather than as a
        /// filter; ResultCount ignores it. Like OrderBy, it persists across calls.
        /// </summary>
        public string Condition = string.Empty;


        /// <summary>
        /// Null means unset: the getter then returns "" but Update, Delete and the searches skip
        /// the column.
        /// </summary>
        private string _product_type_key = null;
        public virtual string product_type_key
        {
            set
            {
                // A null value is ignored, so this setter can't unset the key; setKey(null) or
                // ClearFields can.
                if (value != null)
                {

                    _product_type_key = utt.ReplaceInputedString(value);
                }
            }
            get
            {
                if (_product_type_key != null)
                {
                    return _product_type_key;
                }
                return "";
            }
        }
        private string _product_type_name = null;
        public virtual string product_type_name
        {
            set
            {
                if (value != null)
                {

                    _product_type_name = utt.ReplaceInputedString(value);
                }
            }
            get
            {
                if (_product_type_name != null)
                {
                    return _product_type_name;
                }
                return "";
            }
        }
        private string _description = null;
        public virtual string description
        {
            set
            {
                if (value != null)
                {

                    _description = utt.ReplaceInputedString(value);
                }
            }
            get
            {
                if (_description != null)
                {
                    return _description;
                }
                return "";
            }
        }
        /// <summary>
        /// The value -1 marks the field unset, and the getter then reports 0. Assigning -1 through
        /// the setter stores it unchanged, which marks the field unset again.
        /// </summary>
        private int _isdelete = -1;
        public virtual int isdelete
        {
            set
            {
                _isdelete = value;
            }
            get
            {
                if (_isdelete != -1)
                {
                    return _isdelete;
                }
                return 0;
            }
        }
        /// <summary>
        /// Same -1 unset convention as isdelete.
        /// </summary>
        private int _private_impact_assessment = -1;
        public virtual int private_impact_assessment
        {
            set
            {
                _private_impact_assessment = value;
            }
            get
            {
                if (_private_impact_assessment != -1)
                {
                    return _private_impact_assessment;
                }
                return 0;
            }
        }
        /// <summary>
        /// Same -1 unset convention as isdelete.
        /// </summary>
        private int _risk_assessment = -1;
        public virtual int risk_assessment
        {
            set
            {
                _risk_assessment = value;
            }
            get
            {
                if (_risk_assessment != -1)
                {
                    return _risk_assessment;
                }
                return 0;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public Product_type(DBAdapter db)
        {
            Count = 6;
            DB = db;
            // The table starts empty with NewTable's columns, so recordCount is 0 until a search
            // runs.
            sdt = NewTable();

        }

        /// <summary>
        /// Return Records Count 
        /// </summary>
        public virtual int recordCount
        {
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
        /// Return DataTable Values
        /// </summary>
        public virtual DataTable data
        {
            get
            {
                if (sdt != null)
                {
                    return sdt;
                }
                // The fallback is a fresh empty table that is not stored in sdt.
                return NewTable();
            }
        }
        /// <summary>
        /// Return DBAccess Instance
        /// </summary>
        public virtual DBAdapter DBAdapter
        {
            get
            {
                return DB;
            }
        }
        /// <summary>
        /// Return Result Values
        /// </summary>
        public virtual Result result
        {
            get
            {
                return _result;
            }
        }
        /// <summary>
        /// Insert One Row to the Product_type
        /// </summary>
        /// <returns>the number of affected rows, or -1 on failure.</returns>
        public virtual int Insert()
        {
            // An unset or empty key gets a new GUID, which is also returned through result.Key so
            // the caller learns the key of the inserted row.
            if (_product_type_key == null || _product_type_key == "")
            {
                _product_type_key = System.Guid.NewGuid().ToString();
            }
            _result = new Result();
            _result.Key = _product_type_key;

            sql = "insert into product_type ";
            sql += "(product_type_key,product_type_name,description,isdelete,private_impact_assessment,risk_assessment) ";
            sql += "values ";
            sql += "(";
               // Unset string fields are null and concatenate as nothing, so they are written as
               // N'' rather than NULL.
               sql += "N'"+_product_type_key+"',";
                 sql += "N'" + _product_type_name + "',";
                 sql += "N'" + _description + "',";
                // isdelete is read through its getter, so an unset value is written as 0. The two
                // assessment values come from their backing fields, so an unset one is written as
                // -1.
                sql+=  isdelete.ToString() + "," + _private_impact_assessment.ToString() + "," + _risk_assessment.ToString() + "";
            sql += ");";

            try
            {

                // Fields are cleared before the statement runs, so they are reset even when
                // execution throws; the key stays available in _result.Key.
                ClearFields();
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception e)
            {
                // Logging happens only in debug mode and not on the SmartTraining database; either
                // way the caller gets -1.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Insert Product_type failed ").LogTextError(e);
                }
                _result.Execute = -1;
                return _result.Execute;
            }

        }

        /// <summary>
        /// Builds the same text as Insert without running it or clearing fields. A generated GUID
        /// stays in _product_type_key, so a later Insert on this object reuses it, and _result is
        /// replaced just as Insert does.
        /// </summary>
        public virtual string GetInsertSQL()
        {
            if (_product_type_key == null || _product_type_key == "")
            {
                _product_type_key = System.Guid.NewGuid().ToString();
            }
            _result = new Result();
            _result.Key = _product_type_key;

            sql = "insert into product_type ";
            sql += "(product_type_key,product_type_name,description,isdelete,private_impact_assessment,risk_assessment) ";
            sql += "values ";
            sql += "(";
               sql += "N'"+_product_type_key+"',";
                 sql += "N'" + _product_type_name + "',";
                 sql += "N'" + _description + "',";
                sql+=  isdelete.ToString() + "," + _private_impact_assessment.ToString() + "," + _risk_assessment.ToString() + "";
            sql += ");";

            return sql;

        }
        /// <summary>
        /// Update Product_type
        /// </summary>
        /// <returns>if Successful return 1</returns>

        public virtual int Update()
        {
            // cntc counts the columns added to the set list; zero means there is nothing to
            // update.
            int cntc = 0;
            sql = "Update product_type set ";

            // When the key is set it is written into the set list too, so the row selected by the
            // where clause gets its own key written back.
            if (_product_type_key != null)
            {
                sql += "product_type_key=";
                sql += "N'" + _product_type_key + "',";
                cntc++;
            }
            if (_product_type_name != null)
            {
                sql += "product_type_name=";
                sql += "N'" + _product_type_name + "',";
                cntc++;
            }
            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                cntc++;
            }
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += (_isdelete).ToString() + ",";
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                sql += "private_impact_assessment=";
                sql += (_private_impact_assessment).ToString() + ",";
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                sql += "risk_assessment=";
                sql += (_risk_assessment).ToString() + ",";
                cntc++;
            }
            if (cntc >= 1)
            {
                // Drops the comma left by the last assignment, e.g. "set
                // product_type_name=N'A',isdelete=1," becomes "set
                // product_type_name=N'A',isdelete=1".
                sql = sql.Substring(0, sql.Length - 1);
            }
            try
            {
                if (cntc >= 1)
                {
                    // The row is chosen by _product_type_key, quoted without the N prefix; an
                    // unset key concatenates as nothing, giving where product_type_key = ''.
                    sql = sql + "  where product_type_key = '" + _product_type_key + "' ;";

                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no field set, nothing is sent to the database and the fields are not
                    // cleared.
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                    {
                        new ExecuteSQLCommandException(" Update Product_type failed ").LogTextError();
                    }
                    return -1;
                }

            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Update Product_type failed ").LogTextError(exp);
                }
                return -1;
            }

        }

        /// <summary>
        /// Same text as Update, but it is not run and the fields are kept. With no field set it
        /// returns just "Update product_type set " with no where clause, so the result is not a
        /// complete statement.
        /// </summary>
        public virtual string GetUpdateSQL()
        {
            int cntc = 0;
            sql = "Update product_type set ";

            if (_product_type_key != null)
            {
                sql += "product_type_key=";
                sql += "N'" + _product_type_key + "',";
                cntc++;
            }
            if (_product_type_name != null)
            {
                sql += "product_type_name=";
                sql += "N'" + _product_type_name + "',";
                cntc++;
            }
            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                cntc++;
            }
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += (_isdelete).ToString() + ",";
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                sql += "private_impact_assessment=";
                sql += (_private_impact_assessment).ToString() + ",";
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                sql += "risk_assessment=";
                sql += (_risk_assessment).ToString() + ",";
                cntc++;
            }
            if (cntc >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
                sql = sql + "  where product_type_key = '" + _product_type_key + "'   ;";

            }
            return sql;

        }

        /// <summary>
        /// Delete Product_type from a database
        /// </summary>
        /// <returns>if Successful return 1</returns>

        public virtual int Delete()
        {
            // Every set field becomes an equality test joined by And, so only rows equal on all of
            // them are deleted. For example, with the key unset, isdelete 1 and risk_assessment 2,
            // the statement ends where isdelete=1 And risk_assessment=2 once getWhereString strips
            // the leading And.
            int cntc = 0;
            string addString = string.Empty;
            sql = "Delete From product_type ";

            if (_product_type_key != null)
            {
                addString += " And  product_type_key=";

                addString += "N'" + _product_type_key + "'";
                cntc++;
            }
            if (_product_type_name != null)
            {
                addString += " And  product_type_name=";

                addString += "N'" + _product_type_name + "'";
                cntc++;
            }
            if (_description != null)
            {
                addString += " And  description=";

                addString += "N'" + _description + "'";
                cntc++;
            }
            if (_isdelete != -1)
            {
                addString += " And  isdelete=";
                addString += _isdelete.ToString();
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                addString += " And  private_impact_assessment=";
                addString += _private_impact_assessment.ToString();
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                addString += " And  risk_assessment=";
                addString += _risk_assessment.ToString();
                cntc++;
            }
            try
            {
                // Refusing to run with no condition keeps an empty filter from turning into a
                // delete of every row.
                if (cntc >= 1)
                {
                    addString = getWhereString(addString);
                    sql = sql + " where " + addString + ";";

                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                    {
                        new ExecuteSQLCommandException(" Delete Product_type failed ").LogTextError();
                    }
                    return -1;
                }


            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Delete Product_type failed ").LogTextError(exp);
                }
                return -1;
            }


        }

        /// <summary>
        /// Builds Delete's statement without running it or clearing fields; returns an empty string
        /// instead of an unfiltered delete when no field is set.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            int cntc = 0;
            string addString = string.Empty;
            sql = "Delete From product_type ";

            if (_product_type_key != null)
            {
                addString += " And  product_type_key=";

                addString += "N'" + _product_type_key + "'";
                cntc++;
            }
            if (_product_type_name != null)
            {
                addString += " And  product_type_name=";

                addString += "N'" + _product_type_name + "'";
                cntc++;
            }
            if (_description != null)
            {
                addString += " And  description=";

                addString += "N'" + _description + "'";
                cntc++;
            }
            if (_isdelete != -1)
            {
                addString += " And  isdelete=";
                addString += _isdelete.ToString();
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                addString += " And  private_impact_assessment=";
                addString += _private_impact_assessment.ToString();
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                addString += " And  risk_assessment=";
                addString += _risk_assessment.ToString();
                cntc++;
            }
            if (cntc >= 1)
            {
                addString = getWhereString(addString);
                sql = sql + " where " + addString + ";";
            }
            else
                sql = string.Empty;
            return sql;

        }

        /// <summary>
        /// Search Product_type From a database
        /// </summary>
        /// <returns> if Successful return DataTable </returns>

        public virtual DataTable Search()
        {
            int cntc = 0;
            string addString = string.Empty;
            string strSql = string.Empty;

            // Condition replaces the select list, e.g. "product_type_key, product_type_name" gives
            // select product_type_key, product_type_name From product_type.
            if (Condition.Length > 0)
            {
                strSql = "Select " + Condition + " From product_type";
            }
            else
            {
                strSql = "Select product_type.*  From product_type ";
            }
            // Filters are built exactly as in Delete: one equality per set field, joined by And.
            if (_product_type_key != null)
            {
                addString += " And  product_type_key=";

                addString += "N'" + _product_type_key + "'";
                cntc++;
            }
            if (_product_type_name != null)
            {
                addString += " And  product_type_name=";

                addString += "N'" + _product_type_name + "'";
                cntc++;
            }
            if (_description != null)
            {
                addString += " And  description=";

                addString += "N'" + _description + "'";
                cntc++;
            }
            if (_isdelete != -1)
            {
                addString += " And  isdelete=";
                addString += _isdelete.ToString();
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                addString += " And  private_impact_assessment=";
                addString += _private_impact_assessment.ToString();
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                addString += " And  risk_assessment=";
                addString += _risk_assessment.ToString();
                cntc++;
            }
            if (cntc >= 1)
            {
                addString = getWhereString(addString);
                strSql = strSql + " where " + addString + " ";
            }

            if (OrderBy.Length > 0)
            {
                strSql = strSql + " order by " + OrderBy;
            }
            try
            {
                // The filter fields are cleared before querying, so afterwards the properties are
                // empty unless exactly one row came back.
                ClearFields();
                DB.GetDataTable("Product_type", strSql, sdt);

                // A single match is bound into the properties, ready for a follow-up Update or
                // Delete on that row; with zero or several rows they stay cleared and callers read
                // data or use BindRow.
                if (sdt.Rows.Count == 1)
                {
                    BindRow(0);
                }
            }
            catch (Exception exp)
            {
                // Errors are only logged; the method still returns sdt as it stands after the
                // failed call.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Search Product_type failed ").LogTextError(exp);
                }
            }
            return sdt;

        }

        /// <summary>
        /// Bind Row 
        /// </summary>

        public virtual void BindRow(int i)
        {
            // Clears first so no value from an earlier row survives. i must be a valid row index,
            // since an out-of-range index throws from Rows[i] outside any catch.
            ClearFields();


            // The DataRow indexer gives DBNull, not null, for a database null, so this test passes
            // for any existing column; a null then becomes "" through ToString, which counts as
            // set.
            if (sdt.Rows[i]["product_type_key"] != null)
            {
                _product_type_key = utt.ReplaceInputedString(sdt.Rows[i]["product_type_key"].ToString());
            }
            if (sdt.Rows[i]["product_type_name"] != null)
            {
                _product_type_name = utt.ReplaceInputedString(sdt.Rows[i]["product_type_name"].ToString());
            }
            if (sdt.Rows[i]["description"] != null)
            {
                _description = utt.ReplaceInputedString(sdt.Rows[i]["description"].ToString());
            }
            if (sdt.Rows[i]["isdelete"] != null)
            {
                try
                {
                    // Removing ".00" lets decimal text such as "3.00" convert to 3; text that
                    // still isn't an integer, such as "3.50" or the "" from a database null,
                    // throws and the catch stores 0.
                    _isdelete = Convert.ToInt32(sdt.Rows[i]["isdelete"].ToString().Replace(".00", ""));
                }
                catch (Exception exp)
                {
                    // Storing 0 rather than -1 means that, after binding, the field always counts
                    // as set.
                    _isdelete = 0;
                }
            }
            if (sdt.Rows[i]["private_impact_assessment"] != null)
            {
                try
                {
                    _private_impact_assessment = Convert.ToInt32(sdt.Rows[i]["private_impact_assessment"].ToString().Replace(".00", ""));
                }
                catch (Exception exp)
                {
                    _private_impact_assessment = 0;
                }
            }
            if (sdt.Rows[i]["risk_assessment"] != null)
            {
                try
                {
                    _risk_assessment = Convert.ToInt32(sdt.Rows[i]["risk_assessment"].ToString().Replace(".00", ""));
                }
                catch (Exception exp)
                {
                    _risk_assessment = 0;
                }
            }

        }

        /// <summary>
        /// Insert Or Update Product_type to a database
        /// </summary>
        /// <returns> the result of the insert or update </returns>
        public virtual int InsertUpdate(string product_type_key)
        {
            // Chooses insert or update by whether a row with the given key exists, and an empty
            // key inserts with a new GUID. The normalized key is stored only after the lookup,
            // overriding any key set earlier; the other fields must already be set.
            int ipi;
            if (product_type_key == null || product_type_key.Length == 0)
            {
                return Insert();
            }
            string key = utt.ReplaceInputedString(product_type_key);
            string strc = "";
            // Oracle's rownum limit caps the count at 1, while TOP 1 applies only to the single
            // aggregate row; either way 0 means no matching row.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                strc = " select COUNT(*) from product_type where product_type_key = '" + key + "' and rownum <= 1 ";
            }
            else
            {
                strc = " select  TOP 1 COUNT(*) from product_type where product_type_key = '" + key + "' ";
            }

            try
            {

                ipi = Convert.ToInt32(DB.ExecuteScalar(strc));
            }
            catch (Exception exp)
            {

                // A failed lookup counts as no row, so the call falls through to Insert.
                ipi = 0;
            }
            _product_type_key = key;
            if (ipi == 0)
            {
                return Insert();
            }

            // An existing key updates only the fields the caller set, plus the key itself.
            return Update();
        }

        /// <summary>
        /// Makes the same choice as InsertUpdate but returns the chosen statement text; the
        /// existence query still runs against the database.
        /// </summary>
        public virtual string GetInsertUpdateSql(string product_type_key)
        {
            int ipi;
            if (product_type_key == null || product_type_key.Length == 0)
            {
                return GetInsertSQL();
            }
            string key = utt.ReplaceInputedString(product_type_key);
            string strc = "";
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                strc = " select COUNT(*) from product_type where product_type_key = '" + key + "' and rownum <= 1 ";
            }
            else
            {
                strc = " select  TOP 1 COUNT(*) from product_type where product_type_key = '" + key + "' ";
            }

            try
            {

                ipi = Convert.ToInt32(DB.ExecuteScalar(strc));
            }
            catch (Exception exp)
            {

                ipi = 0;
            }
            _product_type_key = key;
            if (ipi == 0)
            {
                return GetInsertSQL();
            }

            return GetUpdateSQL();
        }

        /// <summary>
        /// clear class values
        /// </summary>
        public virtual void ClearFields()
        {
            // Restores the unset markers, null and -1, that every SQL builder tests; OrderBy,
            // Condition, sdt and _result are left as they are.
            _product_type_key = null;
            _product_type_name = null;
            _description = null;
            _isdelete = -1;
            _private_impact_assessment = -1;
            _risk_assessment = -1;

        }

        /// <summary>
        /// Unlike the property setter, passing null here clears the key.
        /// </summary>
        public virtual void setKey(string key)
        {
            _product_type_key = key == null ? null : utt.ReplaceInputedString(key);
        }

        /// <summary>
        /// Binds the first row of sdt whose columnName value, as text, equals value, returning 0 on
        /// a match and -1 otherwise. Fields are cleared even when nothing matches, and a database
        /// null compares as "". columnName must be a column of sdt or the indexer throws.
        /// </summary>
        public virtual int BindRow(string columnName, string value)
        {
            ClearFields();
            int bindok = -1;

            int ipi;
            if (sdt == null)
            {
                return bindok;
            }
            for (ipi = 0; ipi < sdt.Rows.Count; ipi++)
            {
                if (sdt.Rows[ipi][columnName].ToString() == value)
                {
                    BindRow(ipi);
                    bindok = 0;
                    break;
                }
            }
            return bindok;
        }

        /// <summary>
        /// Builds the same set list as Update(), but a non-null Where is appended as given after
        /// where, without a trailing semicolon, so one call changes every row it matches; a null
        /// Where falls back to the key.
        /// </summary>
        public virtual int Update(String Where)
        {
            int cntc = 0;
            sql = "update product_type set ";

            if (_product_type_key != null)
            {
                sql += "product_type_key=";
                sql += "N'" + _product_type_key + "',";
                cntc++;
            }
            if (_product_type_name != null)
            {
                sql += "product_type_name=";
                sql += "N'" + _product_type_name + "',";
                cntc++;
            }
            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                cntc++;
            }
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += (_isdelete).ToString() + ",";
                cntc++;
            }
            if (_private_impact_assessment != -1)
            {
                sql += "private_impact_assessment=";
                sql += (_private_impact_assessment).ToString() + ",";
                cntc++;
            }
            if (_risk_assessment != -1)
            {
                sql += "risk_assessment=";
                sql += (_risk_assessment).ToString() + ",";
                cntc++;
            }
            if (cntc >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);
            }
            try
            {
                if (cntc >= 1)
                {
                    if (Where != null)
                    {
                        sql = sql + " where " + Where;
                    }
                    else
                    {
                        sql = sql + "  where product_type_key = '" + _product_type_key + "' ;";
                    }

                    ClearFields();
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                    {
                        new ExecuteSQLCommandException(" Update Product_type failed ").LogTextError();
                    }
                    return -1;
                }

            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Update Product_type failed ").LogTextError(exp);
                }
                return -1;
            }
        }

        /// <summary>
        /// Searches with the set fields as the filter and reports on row iRow: Execute gets the
        /// total row count and Key gets that row's columnName value as text. With 3 rows and iRow
        /// 2, Execute is 3; with iRow 3, Execute and Key stay 0 and null. Unlike Search, it neither
        /// clears nor binds fields and ignores Condition.
        /// </summary>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;

            int cnt = 0;
            string addString = string.Empty;
            string strSql = string.Empty;

            strSql = "select product_type.*  from product_type ";

            if (_product_type_key != null)
            {
                addString += " And  product_type_key=";

                addString += "N'" + _product_type_key + "'";
                cnt++;
            }
            if (_product_type_name != null)
            {
                addString += " And  product_type_name=";

                addString += "N'" + _product_type_name + "'";
                cnt++;
            }
            if (_description != null)
            {
                addString += " And  description=";

                addString += "N'" + _description + "'";
                cnt++;
            }
            if (_isdelete != -1)
            {
                addString += " And  isdelete=";
                addString += _isdelete.ToString();
                cnt++;
            }
            if (_private_impact_assessment != -1)
            {
                addString += " And  private_impact_assessment=";
                addString += _private_impact_assessment.ToString();
                cnt++;
            }
            if (_risk_assessment != -1)
            {
                addString += " And  risk_assessment=";
                addString += _risk_assessment.ToString();
                cnt++;
            }
            if (cnt >= 1)
            {
                addString = getWhereString(addString);
                strSql = strSql + " where " + addString + " ";
            }
            if (OrderBy.Length > 0)
            {
                strSql = strSql + " order by " + OrderBy;
            }
            try
            {
                DB.GetDataTable("product_type", strSql, sdt);

                if (sdt.Rows.Count >= iRow + 1)
                {
                    _result.Execute = sdt.Rows.Count;
                    // Execute is already set here, so an unknown columnName throws into the catch
                    // and leaves the count with a null Key.
                    if (sdt.Rows[iRow][columnName] != null)
                    {
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                    }
                }

            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Count Product_type failed ").LogTextError(exp);
                }

            }
            return _result;
        }

        /// <summary>
        /// Returns the column total as an int, or 0 for an empty column name or any failure. A sum
        /// over no rows comes back as DBNull, which Convert.ToInt32 rejects, so that case also
        /// gives 0; a fractional total is rounded, e.g. 2.5 becomes 2.
        /// </summary>
        public virtual int Sum(string columnName, String Where)
        {
            int cnt = 0;
            if (columnName == null || columnName.Length == 0)
            {
                return 0;
            }
            string strSql = " select sum(" + columnName + ") from product_type where " + Where;

            try
            {

                cnt = Convert.ToInt32(DB.ExecuteScalar(strSql));
            }
            catch (Exception exp)
            {

                cnt = 0;
            }
            return cnt;
        }
        /// <summary>
        /// Counts rows matching the raw Where text. An empty Where returns 0 without querying
        /// rather than counting the whole table, and any failure also gives 0.
        /// </summary>
        public virtual int RecordCount(String Where)
        {
            int cnt = 0;
            if (Where == null || Where.Length == 0)
            {
                return 0;
            }
            string strSql = " select count(*) from product_type where " + Where;

            try
            {

                cnt = Convert.ToInt32(DB.ExecuteScalar(strSql));
            }
            catch (Exception exp)
            {

                cnt = 0;
            }
            return cnt;
        }

        /// <summary>
        /// Runs a caller-written set list and where clause as given; an empty Conditions returns -1
        /// without logging. Fields are cleared before running even though this overload doesn't
        /// read them.
        /// </summary>
        public virtual int Update(String Conditions, String Where)
        {
            int i;

            try
            {
                if (Conditions != "")
                {
                    sql = "update product_type set " + Conditions + " where " + Where;

                    ClearFields();
                    i = DB.ExecuteNonQuery(sql);
                }
                else
                {
                    i = -1;
                }
            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Update Product_type failed ").LogTextError(exp);
                }
                i = -1;
            }

            return i;
        }

        /// <summary>
        /// Like Search(), but filters with raw Where text instead of the fields; an empty Where
        /// selects every row, and the statement is kept in the public sql field.
        /// </summary>
        public virtual DataTable Search(String Where)
        {
            if (Condition.Length > 0)
            {
                sql = "select " + Condition + " from product_type";
            }
            else
            {
                sql = "select product_type.*  from product_type ";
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
                ClearFields();
                DB.GetDataTable("product_type", sql, sdt);

                // As in Search(), a lone result row is bound into the properties.
                if (sdt.Rows.Count == 1)
                {
                    BindRow(0);
                }
            }
            catch (Exception exp)
            {
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.SmartTraining)
                {
                    new ExecuteSQLCommandException(" Search Product_type failed ").LogTextError(exp);
                }
            }
            return sdt;

        }

        /// <summary>
        /// New DataTable
        /// </summary>
        public virtual DataTable NewTable()
        {
            // Defines four typed columns, with key, name and description as string and isdelete as
            // Int32; it supplies the initial sdt and the data fallback.
            DataTable theDataTable = new DataTable();

            DataColumn theDataColumn;
            theDataColumn = new DataColumn("product_type_key");
            theDataColumn.DataType = typeof(string);
            theDataTable.Columns.Add(theDataColumn);

            theDataColumn = new DataColumn("product_type_name");
            theDataColumn.DataType = typeof(string);
            theDataTable.Columns.Add(theDataColumn);

            theDataColumn = new DataColumn("description");
            theDataColumn.DataType = typeof(string);
            theDataTable.Columns.Add(theDataColumn);

            theDataColumn = new DataColumn("isdelete");
            theDataColumn.DataType = typeof(Int32);
            theDataTable.Columns.Add(theDataColumn);

            return theDataTable;
        }

        /// <summary>
        /// Removes every "And" before the first "=", which in the builders' text is only the
        /// leading one, e.g. " And  isdelete=1 And  risk_assessment=2" becomes "   isdelete=1 And
        /// risk_assessment=2". The match is case-sensitive. Where must contain "=", or IndexOf
        /// returns -1 and Replace throws; callers only pass text holding at least one condition.
        /// </summary>
        private String getWhereString(String Where)
        {

            System.Text.StringBuilder result = new System.Text.StringBuilder(Where);
            return result.Replace("And", "", 0, Where.IndexOf("=")).ToString();

        }
    }
}
