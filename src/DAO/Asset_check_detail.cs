/*
 * Maps rows of the asset_check_detail table to one object whose private fields serve both as the
 * record to write and as the filter to search by. Callers set properties, then call Insert,
 * Update, Delete or a Search overload. Insert writes every column, while Update, Delete and the
 * field-driven searches use only the fields that are not at their unset marker (null for strings,
 * -1 for the two ints). Each method builds SQL text by concatenation and runs it through the
 * DBAdapter given to the constructor. Query results land in the shared DataTable sdt, and a
 * single-row result is copied back into the fields by BindRow. Most executing methods call
 * ClearFields once their text is built; the Get...SQL methods only return text and leave the
 * fields set.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Utility;

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Business object for the asset_check_detail table
	/// </summary>
	public class Asset_check_detail : IData
	{
        /// <summary>
        /// Adapter supplied by the constructor. Every statement built here runs through it, its
        /// DebugMode and SmartProductDBType decide whether failures are logged, and its
        /// ProviderName picks the dialect of the existence query in InsertUpdate.
        /// </summary>
        private DBAdapter DB;
		/// <summary>
		/// Public value 37, equal to the number of columns this class maps: 27 named columns plus
		/// user_field1 to user_field10.
		/// </summary>
		public int Count = 37;
        /// <summary>
        /// Helper whose ReplaceInputedString is applied to every string on the way in, both in the
        /// property setters and when BindRow copies cells from sdt.
        /// </summary>
        private Utility utt = new Utility();
        /// <summary>
        /// Shared result table, created empty by NewTable in the constructor. Search, Search(Where)
        /// and ResultCount fill it, and BindRow, recordCount and data read it. Each query passes
        /// this same instance to DB.GetDataTable rather than getting a new table back.
        /// </summary>
        private DataTable sdt;

		/// <summary>
		/// SQL command
		/// </summary>
		public string sql = string.Empty;

		/// <summary>
		/// Sorting
		/// </summary>
		public string OrderBy = string.Empty;

		/// <summary>
		/// Select column list
		/// </summary>
		public string Condition = string.Empty;

		/// <summary>
		/// Outcome of the last Insert, GetInsertSQL or ResultCount. Key holds the record key or the
		/// looked-up cell, and Execute holds the affected-row or row count. Update and Delete
		/// return their count directly and leave this object alone, so it can still hold the value
		/// from an earlier call.
		/// </summary>
		public Result _result;

		#region Field

		/// <summary>
		/// String backing fields use null to mean not set. Update skips them, Delete and the
		/// searches leave them out of the WHERE clause, and Insert writes them as an empty N''
		/// literal, because a null string concatenates as empty. An empty string is a real value
		/// and does take part in those statements.
		/// </summary>
		private string _asset_check_detail_key;
		private string _asset_check_main_key;
		/// <summary>
		/// The int fields use -1 to mean not set, as null does for the strings. Insert still writes
		/// a literal -1 for them, because it concatenates the field rather than the property.
		/// </summary>
		private int _purchase_type = -1;
		private string _item_key;
		private int _physical_type = -1;
		private string _physical_key;
		private string _product_type_name;
		private string _product_name;
		private string _asset_type_name;
		private string _asset_number;
		private string _organization_name;
		private string _org_key;
		private string _org_full_name;
		private string _userid;
		private string _instock_date;
		private string _check_user;
		private string _check_date;
		private string _memo;
		private string _isaudit;
		private string _audit_user;
		private string _audit_date;
		private string _audit_user_key;
		private string _product_model;
		private string _product_serial;
		private string _product_status;
		private string _ip_address;
		private string _location;
		private string _user_field1;
		private string _user_field2;
		private string _user_field3;
		private string _user_field4;
		private string _user_field5;
		private string _user_field6;
		private string _user_field7;
		private string _user_field8;
		private string _user_field9;
		private string _user_field10;

		#endregion

		#region Constructor

        /// <summary>
        /// The adapter is stored as given; nothing here checks it for null or opens it.
        /// </summary>
        public Asset_check_detail(DBAdapter db)
		{
            this.DB = db;
            // sdt starts as an empty table with the typed columns, so recordCount is 0 and data
            // returns a table with the full schema before any search has run.
            sdt = NewTable();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Each string property follows one pattern. The getter turns the null marker into "", so
		/// it cannot tell unset from empty. The setter ignores null, so a property cannot be put
		/// back to unset through it; ClearFields, or setKey for the key, does that. Non-null values
		/// are stored after passing through utt.ReplaceInputedString.
		/// </summary>
		public virtual string asset_check_detail_key
		{
			get { if (this._asset_check_detail_key != null) {return this._asset_check_detail_key;} else {return "";}}
			set { if (value != null){ this._asset_check_detail_key = utt.ReplaceInputedString(value);}}
		}
		public virtual string asset_check_main_key
		{
			get { if (this._asset_check_main_key != null) {return this._asset_check_main_key;} else {return "";}}
			set { if (value != null){ this._asset_check_main_key = utt.ReplaceInputedString(value);}}
		}
		/// <summary>
		/// The int properties mirror that pattern with -1. The getter reports 0 for unset, so unset
		/// and a stored 0 look the same. The setter stores any value as given, so assigning -1
		/// makes the field unset again, and assigning 0 makes it part of Update, Delete and the
		/// search filters.
		/// </summary>
		public virtual int purchase_type
		{
			get { if (this._purchase_type != -1){return this._purchase_type;} else {return 0;}}
			set { this._purchase_type = value;}
		}
		public virtual string item_key
		{
			get { if (this._item_key != null) {return this._item_key;} else {return "";}}
			set { if (value != null){ this._item_key = utt.ReplaceInputedString(value);}}
		}
		public virtual int physical_type
		{
			get { if (this._physical_type != -1){return this._physical_type;} else {return 0;}}
			set { this._physical_type = value;}
		}
		public virtual string physical_key
		{
			get { if (this._physical_key != null) {return this._physical_key;} else {return "";}}
			set { if (value != null){ this._physical_key = utt.ReplaceInputedString(value);}}
		}
		public virtual string product_type_name
		{
			get { if (this._product_type_name != null) {return this._product_type_name;} else {return "";}}
			set { if (value != null){ this._product_type_name = utt.ReplaceInputedString(value);}}
		}
		public virtual string product_name
		{
			get { if (this._product_name != null) {return this._product_name;} else {return "";}}
			set { if (value != null){ this._product_name = utt.ReplaceInputedString(value);}}
		}
		public virtual string asset_type_name
		{
			get { if (this._asset_type_name != null) {return this._asset_type_name;} else {return "";}}
			set { if (value != null){ this._asset_type_name = utt.ReplaceInputedString(value);}}
		}
		public virtual string asset_number
		{
			get { if (this._asset_number != null) {return this._asset_number;} else {return "";}}
			set { if (value != null){ this._asset_number = utt.ReplaceInputedString(value);}}
		}
		public virtual string organization_name
		{
			get { if (this._organization_name != null) {return this._organization_name;} else {return "";}}
			set { if (value != null){ this._organization_name = utt.ReplaceInputedString(value);}}
		}
		public virtual string org_key
		{
			get { if (this._org_key != null) {return this._org_key;} else {return "";}}
			set { if (value != null){ this._org_key = utt.ReplaceInputedString(value);}}
		}
		public virtual string org_full_name
		{
			get { if (this._org_full_name != null) {return this._org_full_name;} else {return "";}}
			set { if (value != null){ this._org_full_name = utt.ReplaceInputedString(value);}}
		}
		public virtual string userid
		{
			get { if (this._userid != null) {return this._userid;} else {return "";}}
			set { if (value != null){ this._userid = utt.ReplaceInputedString(value);}}
		}
		public virtual string instock_date
		{
			get { if (this._instock_date != null) {return this._instock_date;} else {return "";}}
			set { if (value != null){ this._instock_date = utt.ReplaceInputedString(value);}}
		}
		public virtual string check_user
		{
			get { if (this._check_user != null) {return this._check_user;} else {return "";}}
			set { if (value != null){ this._check_user = utt.ReplaceInputedString(value);}}
		}
		public virtual string check_date
		{
			get { if (this._check_date != null) {return this._check_date;} else {return "";}}
			set { if (value != null){ this._check_date = utt.ReplaceInputedString(value);}}
		}
		public virtual string memo
		{
			get { if (this._memo != null) {return this._memo;} else {return "";}}
			set { if (value != null){ this._memo = utt.ReplaceInputedString(value);}}
		}
		public virtual string isaudit
		{
			get { if (this._isaudit != null) {return this._isaudit;} else {return "";}}
			set { if (value != null){ this._isaudit = utt.ReplaceInputedString(value);}}
		}
		public virtual string audit_user
		{
			get { if (this._audit_user != null) {return this._audit_user;} else {return "";}}
			set { if (value != null){ this._audit_user = utt.ReplaceInputedString(value);}}
		}
		public virtual string audit_date
		{
			get { if (this._audit_date != null) {return this._audit_date;} else {return "";}}
			set { if (value != null){ this._audit_date = utt.ReplaceInputedString(value);}}
		}
		public virtual string audit_user_key
		{
			get { if (this._audit_user_key != null) {return this._audit_user_key;} else {return "";}}
			set { if (value != null){ this._audit_user_key = utt.ReplaceInputedString(value);}}
		}
		public virtual string product_model
		{
			get { if (this._product_model != null) {return this._product_model;} else {return "";}}
			set { if (value != null){ this._product_model = utt.ReplaceInputedString(value);}}
		}
		public virtual string product_serial
		{
			get { if (this._product_serial != null) {return this._product_serial;} else {return "";}}
			set { if (value != null){ this._product_serial = utt.ReplaceInputedString(value);}}
		}
		public virtual string product_status
		{
			get { if (this._product_status != null) {return this._product_status;} else {return "";}}
			set { if (value != null){ this._product_status = utt.ReplaceInputedString(value);}}
		}
		public virtual string ip_address
		{
			get { if (this._ip_address != null) {return this._ip_address;} else {return "";}}
			set { if (value != null){ this._ip_address = utt.ReplaceInputedString(value);}}
		}
		public virtual string location
		{
			get { if (this._location != null) {return this._location;} else {return "";}}
			set { if (value != null){ this._location = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field1
		{
			get { if (this._user_field1 != null) {return this._user_field1;} else {return "";}}
			set { if (value != null){ this._user_field1 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field2
		{
			get { if (this._user_field2 != null) {return this._user_field2;} else {return "";}}
			set { if (value != null){ this._user_field2 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field3
		{
			get { if (this._user_field3 != null) {return this._user_field3;} else {return "";}}
			set { if (value != null){ this._user_field3 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field4
		{
			get { if (this._user_field4 != null) {return this._user_field4;} else {return "";}}
			set { if (value != null){ this._user_field4 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field5
		{
			get { if (this._user_field5 != null) {return this._user_field5;} else {return "";}}
			set { if (value != null){ this._user_field5 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field6
		{
			get { if (this._user_field6 != null) {return this._user_field6;} else {return "";}}
			set { if (value != null){ this._user_field6 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field7
		{
			get { if (this._user_field7 != null) {return this._user_field7;} else {return "";}}
			set { if (value != null){ this._user_field7 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field8
		{
			get { if (this._user_field8 != null) {return this._user_field8;} else {return "";}}
			set { if (value != null){ this._user_field8 = utt.ReplaceInputedString(value);}}
		}
		public virtual string user_field9
		{
			get { if (this._user_field9 != null) {return this._user_field9;} else {return "";}}
			set { if (value != null){ this._user_field9 = utt.ReplaceInputedString(value);}}
		}
        public virtual string user_field10
		{
			get { if (this._user_field10 != null) {return this._user_field10;} else {return "";}}
			set { if (value != null){ this._user_field10 = utt.ReplaceInputedString(value);}}
		}

        /// <summary>
        /// Counts the rows currently in sdt after the last fill; it does not query the database.
        /// </summary>
        public virtual int recordCount
        {
            get { if (sdt != null) { return sdt.Rows.Count; } else { return 0; } }
        }

        /// <summary>
        /// Business data
        /// </summary>
        public virtual DataTable data
        {
            // Returns the shared sdt itself, not a copy, so edits a caller makes to the table are
            // what BindRow and BindRow(columnName, value) later read.
            get
            {
                if (sdt != null)
                {
                    return sdt;
                }
                else
                {
                    // sdt is set in the constructor and never reassigned in this class. This
                    // fallback therefore builds a fresh empty table on each read and does not
                    // store it.
                    return NewTable();
                }
            }
        }

        /// <summary>
        /// Data adapter (DBAdapter's instance object )
        /// </summary>
        public virtual DBAdapter DBAdapter
        {
            // Exposes the constructor's adapter so callers can run further statements through the
            // same instance.
            get { return this.DB;}
        }

        public virtual Result result
	    {
	        // Read-only view of _result; see that field for which methods set it.
	        get { return this._result; }
	    }

		#endregion

		#region Public Method

		/// <summary>
		/// Inserts one row holding every column, including unset ones, and returns the adapter's
		/// ExecuteNonQuery count, or -1 if anything throws.
		/// </summary>
		public virtual int Insert()
        { 

			// A null or empty key is replaced by Guid.NewGuid().ToString(), the 36-character
			// hyphenated form. A key supplied by the caller is kept as is.
			if (this._asset_check_detail_key == null || this._asset_check_detail_key == "")
			{
				this._asset_check_detail_key = System.Guid.NewGuid().ToString();
			}

			// The key is recorded in _result before the statement runs. After a failed insert,
			// result.Key still shows the key that was tried while result.Execute is -1.
			_result = new Result();
			_result.Key = this._asset_check_detail_key;

            // Values are inlined in column order. Strings are wrapped in N'...' and the two ints
            // are written bare. Example: with only key k1 and memo m set, the list starts
            // (N'k1',N'',-1,N'',-1,N'', … and memo gets N'm', because null strings concatenate as
            // empty and unset ints stay -1.
            sql = "insert into asset_check_detail (asset_check_detail_key,asset_check_main_key,purchase_type,item_key,physical_type,physical_key,product_type_name,product_name,asset_type_name,asset_number,organization_name,org_key,org_full_name,userid,instock_date,check_user,check_date,memo,isaudit,audit_user,audit_date,audit_user_key,product_model,product_serial,product_status,ip_address,location,user_field1,user_field2,user_field3,user_field4,user_field5,user_field6,user_field7,user_field8,user_field9,user_field10) values (N'" + this._asset_check_detail_key + "',N'" + this._asset_check_main_key + "'," + this._purchase_type.ToString() + ",N'" + this._item_key + "'," + this._physical_type.ToString() + ",N'" + this._physical_key + "',N'" + this._product_type_name + "',N'" + this._product_name + "',N'" + this._asset_type_name + "',N'" + this._asset_number + "',N'" + this._organization_name + "',N'" + this._org_key + "',N'" + this._org_full_name + "',N'" + this._userid + "',N'" + this._instock_date + "',N'" + this._check_user + "',N'" + this._check_date + "',N'" + this._memo + "',N'" + this._isaudit + "',N'" + this._audit_user + "',N'" + this._audit_date + "',N'" + this._audit_user_key + "',N'" + this._product_model + "',N'" + this._product_serial + "',N'" + this._product_status + "',N'" + this._ip_address + "',N'" + this._location + "',N'" + this._user_field1 + "',N'" + this._user_field2 + "',N'" + this._user_field3 + "',N'" + this._user_field4 + "',N'" + this._user_field5 + "',N'" + this._user_field6 + "',N'" + this._user_field7 + "',N'" + this._user_field8 + "',N'" + this._user_field9 + "',N'" + this._user_field10 + "');";

		    try
		    {
		        // The fields are cleared before the statement runs. The SQL text is already
		        // complete, so this only resets the object for its next use, but on failure the
		        // entered values are lost as well.
		        ClearFields();
                // The adapter's return value is stored in result.Execute and also returned to the
                // caller.
                this._result.Execute = DB.ExecuteNonQuery(this.sql);
				return this._result.Execute;
			}
			catch(System.Exception ex)
			{
                // Logging happens only when the adapter is in debug mode and its
                // SmartProductDBType is not WEBOneClick. In every case the exception is swallowed
                // and turned into -1.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Insert Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }
				this._result.Execute = -1;
				return this._result.Execute;
			}
		}

        /// <summary>
        /// Get Insert sql 
        /// </summary>
        public virtual string GetInsertSQL()
		{
			// Same key handling and statement as Insert, but nothing is executed and ClearFields
			// is not called, so the fields, including a newly generated key, keep their values
			// after the text is returned.
			if (this._asset_check_detail_key == null || this._asset_check_detail_key == "")
			{
				this._asset_check_detail_key = System.Guid.NewGuid().ToString();
			}

			_result = new Result();
			_result.Key = this._asset_check_detail_key;

            sql = "insert into asset_check_detail (asset_check_detail_key,asset_check_main_key,purchase_type,item_key,physical_type,physical_key,product_type_name,product_name,asset_type_name,asset_number,organization_name,org_key,org_full_name,userid,instock_date,check_user,check_date,memo,isaudit,audit_user,audit_date,audit_user_key,product_model,product_serial,product_status,ip_address,location,user_field1,user_field2,user_field3,user_field4,user_field5,user_field6,user_field7,user_field8,user_field9,user_field10) values (N'" + this._asset_check_detail_key + "',N'" + this._asset_check_main_key + "'," + this._purchase_type.ToString() + ",N'" + this._item_key + "'," + this._physical_type.ToString() + ",N'" + this._physical_key + "',N'" + this._product_type_name + "',N'" + this._product_name + "',N'" + this._asset_type_name + "',N'" + this._asset_number + "',N'" + this._organization_name + "',N'" + this._org_key + "',N'" + this._org_full_name + "',N'" + this._userid + "',N'" + this._instock_date + "',N'" + this._check_user + "',N'" + this._check_date + "',N'" + this._memo + "',N'" + this._isaudit + "',N'" + this._audit_user + "',N'" + this._audit_date + "',N'" + this._audit_user_key + "',N'" + this._product_model + "',N'" + this._product_serial + "',N'" + this._product_status + "',N'" + this._ip_address + "',N'" + this._location + "',N'" + this._user_field1 + "',N'" + this._user_field2 + "',N'" + this._user_field3 + "',N'" + this._user_field4 + "',N'" + this._user_field5 + "',N'" + this._user_field6 + "',N'" + this._user_field7 + "',N'" + this._user_field8 + "',N'" + this._user_field9 + "',N'" + this._user_field10 + "');";

			// The returned text is also left in the public sql field.
			return sql;
		}

		/// <summary>
		/// Updates the row whose key equals _asset_check_detail_key, setting every column whose
		/// field is not at its unset marker. Returns the ExecuteNonQuery count, or -1 when no field
		/// is set or the call throws.
		/// </summary>
		public virtual int Update()
        { 

			// Num counts the SET assignments appended. It decides whether a trailing comma must be
			// cut and whether there is anything to run.
			int Num = 0;

            sql = "Update asset_check_detail set ";


            // When present, the key itself is also written into the SET list, assigned the same
            // value the WHERE clause matches on.
            if (this._asset_check_detail_key != null)
			{
                this.sql += "asset_check_detail_key=";
                this.sql += "N'" + this._asset_check_detail_key + "',";
				Num++;
			}

            if (this._asset_check_main_key != null)
			{
                this.sql += "asset_check_main_key=";
                this.sql += "N'" + this._asset_check_main_key + "',";
				Num++;
			}

            // Int columns are compared against -1 and written without quotes or the N prefix.
            if (this._purchase_type != -1)
			{
                this.sql += "purchase_type=";
                this.sql += "" + this._purchase_type.ToString() + ",";
				Num++;
			}

            if (this._item_key != null)
			{
                this.sql += "item_key=";
                this.sql += "N'" + this._item_key + "',";
				Num++;
			}

            if (this._physical_type != -1)
			{
                this.sql += "physical_type=";
                this.sql += "" + this._physical_type.ToString() + ",";
				Num++;
			}

            if (this._physical_key != null)
			{
                this.sql += "physical_key=";
                this.sql += "N'" + this._physical_key + "',";
				Num++;
			}

            if (this._product_type_name != null)
			{
                this.sql += "product_type_name=";
                this.sql += "N'" + this._product_type_name + "',";
				Num++;
			}

            if (this._product_name != null)
			{
                this.sql += "product_name=";
                this.sql += "N'" + this._product_name + "',";
				Num++;
			}

            if (this._asset_type_name != null)
			{
                this.sql += "asset_type_name=";
                this.sql += "N'" + this._asset_type_name + "',";
				Num++;
			}

            if (this._asset_number != null)
			{
                this.sql += "asset_number=";
                this.sql += "N'" + this._asset_number + "',";
				Num++;
			}

            if (this._organization_name != null)
			{
                this.sql += "organization_name=";
                this.sql += "N'" + this._organization_name + "',";
				Num++;
			}

            if (this._org_key != null)
			{
                this.sql += "org_key=";
                this.sql += "N'" + this._org_key + "',";
				Num++;
			}

            if (this._org_full_name != null)
			{
                this.sql += "org_full_name=";
                this.sql += "N'" + this._org_full_name + "',";
				Num++;
			}

            if (this._userid != null)
			{
                this.sql += "userid=";
                this.sql += "N'" + this._userid + "',";
				Num++;
			}

            if (this._instock_date != null)
			{
                this.sql += "instock_date=";
                this.sql += "N'" + this._instock_date + "',";
				Num++;
			}

            if (this._check_user != null)
			{
                this.sql += "check_user=";
                this.sql += "N'" + this._check_user + "',";
				Num++;
			}

            if (this._check_date != null)
			{
                this.sql += "check_date=";
                this.sql += "N'" + this._check_date + "',";
				Num++;
			}

            if (this._memo != null)
			{
                this.sql += "memo=";
                this.sql += "N'" + this._memo + "',";
				Num++;
			}

            if (this._isaudit != null)
			{
                this.sql += "isaudit=";
                this.sql += "N'" + this._isaudit + "',";
				Num++;
			}

            if (this._audit_user != null)
			{
                this.sql += "audit_user=";
                this.sql += "N'" + this._audit_user + "',";
				Num++;
			}

            if (this._audit_date != null)
			{
                this.sql += "audit_date=";
                this.sql += "N'" + this._audit_date + "',";
				Num++;
			}

            if (this._audit_user_key != null)
			{
                this.sql += "audit_user_key=";
                this.sql += "N'" + this._audit_user_key + "',";
				Num++;
			}

            if (this._product_model != null)
			{
                this.sql += "product_model=";
                this.sql += "N'" + this._product_model + "',";
				Num++;
			}

            if (this._product_serial != null)
			{
                this.sql += "product_serial=";
                this.sql += "N'" + this._product_serial + "',";
				Num++;
			}

            if (this._product_status != null)
			{
                this.sql += "product_status=";
                this.sql += "N'" + this._product_status + "',";
				Num++;
			}

            if (this._ip_address != null)
			{
                this.sql += "ip_address=";
                this.sql += "N'" + this._ip_address + "',";
				Num++;
			}

            if (this._location != null)
			{
                this.sql += "location=";
                this.sql += "N'" + this._location + "',";
				Num++;
			}

            if (this._user_field1 != null)
			{
                this.sql += "user_field1=";
                this.sql += "N'" + this._user_field1 + "',";
				Num++;
			}

            if (this._user_field2 != null)
			{
                this.sql += "user_field2=";
                this.sql += "N'" + this._user_field2 + "',";
				Num++;
			}

            if (this._user_field3 != null)
			{
                this.sql += "user_field3=";
                this.sql += "N'" + this._user_field3 + "',";
				Num++;
			}

            if (this._user_field4 != null)
			{
                this.sql += "user_field4=";
                this.sql += "N'" + this._user_field4 + "',";
				Num++;
			}

            if (this._user_field5 != null)
			{
                this.sql += "user_field5=";
                this.sql += "N'" + this._user_field5 + "',";
				Num++;
			}

            if (this._user_field6 != null)
			{
                this.sql += "user_field6=";
                this.sql += "N'" + this._user_field6 + "',";
				Num++;
			}

            if (this._user_field7 != null)
			{
                this.sql += "user_field7=";
                this.sql += "N'" + this._user_field7 + "',";
				Num++;
			}

            if (this._user_field8 != null)
			{
                this.sql += "user_field8=";
                this.sql += "N'" + this._user_field8 + "',";
				Num++;
			}

            if (this._user_field9 != null)
			{
                this.sql += "user_field9=";
                this.sql += "N'" + this._user_field9 + "',";
				Num++;
			}
            if (this._user_field10 != null)
			{
                this.sql += "user_field10=";
                this.sql += "N'" + this._user_field10 + "',";
				Num++;
			}

			// Each assignment ends in a comma, so the last character is dropped. Example: "set
			// purchase_type=2,memo=N'm'," becomes "set purchase_type=2,memo=N'm'".
			if (Num >= 1)
			{
				sql = sql.Substring(0, sql.Length - 1);

			}

			try
			{
				if (Num >= 1)
				{
                    // The WHERE value is quoted without the N prefix. A null key concatenates as
                    // empty, giving asset_check_detail_key = ''. Example full text: Update
                    // asset_check_detail set asset_check_detail_key=N'k1',memo=N'm'  where
                    // asset_check_detail_key = 'k1' ;
                    this.sql += "  where asset_check_detail_key = '" + this._asset_check_detail_key + "' ;";
		            // ClearFields has to follow the WHERE append, since it nulls the key that the
		            // clause reads.
		            ClearFields();
                    return DB.ExecuteNonQuery(this.sql);
				}
				else
				{
                    // With no field set there is no statement to run. The method logs without an
                    // exception object, under the usual debug condition, and returns -1 without
                    // touching the database.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Update Asset_check_detail failed ");
                        objExec.LogTextError();
                    }

                    return -1;
				}
			}
			catch(System.Exception ex)
			{
                // Exceptions from the adapter are logged under the same debug condition as Insert
                // and reported as -1.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Update Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }
				return -1;
			}
		}

		/// <summary>
		/// Get Update sql str
		/// </summary>
		public virtual string GetUpdateSQL()
		{
			// Builds the same SET list and WHERE clause as Update but returns the text instead of
			// running it, and keeps the fields set.
			int Num = 0;

            sql = "Update asset_check_detail set ";


            if (this._asset_check_detail_key != null)
			{
                this.sql += "asset_check_detail_key=";
                this.sql += "N'" + this._asset_check_detail_key + "',";
				Num++;
			}

            if (this._asset_check_main_key != null)
			{
                this.sql += "asset_check_main_key=";
                this.sql += "N'" + this._asset_check_main_key + "',";
				Num++;
			}

            if (this._purchase_type != -1)
			{
                this.sql += "purchase_type=";
                this.sql += "" + this._purchase_type.ToString() + ",";
				Num++;
			}

            if (this._item_key != null)
			{
                this.sql += "item_key=";
                this.sql += "N'" + this._item_key + "',";
				Num++;
			}

            if (this._physical_type != -1)
			{
                this.sql += "physical_type=";
                this.sql += "" + this._physical_type.ToString() + ",";
				Num++;
			}

            if (this._physical_key != null)
			{
                this.sql += "physical_key=";
                this.sql += "N'" + this._physical_key + "',";
				Num++;
			}

            if (this._product_type_name != null)
			{
                this.sql += "product_type_name=";
                this.sql += "N'" + this._product_type_name + "',";
				Num++;
			}

            if (this._product_name != null)
			{
                this.sql += "product_name=";
                this.sql += "N'" + this._product_name + "',";
				Num++;
			}

            if (this._asset_type_name != null)
			{
                this.sql += "asset_type_name=";
                this.sql += "N'" + this._asset_type_name + "',";
				Num++;
			}

            if (this._asset_number != null)
			{
                this.sql += "asset_number=";
                this.sql += "N'" + this._asset_number + "',";
				Num++;
			}

            if (this._organization_name != null)
			{
                this.sql += "organization_name=";
                this.sql += "N'" + this._organization_name + "',";
				Num++;
			}

            if (this._org_key != null)
			{
                this.sql += "org_key=";
                this.sql += "N'" + this._org_key + "',";
				Num++;
			}

            if (this._org_full_name != null)
			{
                this.sql += "org_full_name=";
                this.sql += "N'" + this._org_full_name + "',";
				Num++;
			}

            if (this._userid != null)
			{
                this.sql += "userid=";
                this.sql += "N'" + this._userid + "',";
				Num++;
			}

            if (this._instock_date != null)
			{
                this.sql += "instock_date=";
                this.sql += "N'" + this._instock_date + "',";
				Num++;
			}

            if (this._check_user != null)
			{
                this.sql += "check_user=";
                this.sql += "N'" + this._check_user + "',";
				Num++;
			}

            if (this._check_date != null)
			{
                this.sql += "check_date=";
                this.sql += "N'" + this._check_date + "',";
				Num++;
			}

            if (this._memo != null)
			{
                this.sql += "memo=";
                this.sql += "N'" + this._memo + "',";
				Num++;
			}

            if (this._isaudit != null)
			{
                this.sql += "isaudit=";
                this.sql += "N'" + this._isaudit + "',";
				Num++;
			}

            if (this._audit_user != null)
			{
                this.sql += "audit_user=";
                this.sql += "N'" + this._audit_user + "',";
				Num++;
			}

            if (this._audit_date != null)
			{
                this.sql += "audit_date=";
                this.sql += "N'" + this._audit_date + "',";
				Num++;
			}

            if (this._audit_user_key != null)
			{
                this.sql += "audit_user_key=";
                this.sql += "N'" + this._audit_user_key + "',";
				Num++;
			}

            if (this._product_model != null)
			{
                this.sql += "product_model=";
                this.sql += "N'" + this._product_model + "',";
				Num++;
			}

            if (this._product_serial != null)
			{
                this.sql += "product_serial=";
                this.sql += "N'" + this._product_serial + "',";
				Num++;
			}

            if (this._product_status != null)
			{
                this.sql += "product_status=";
                this.sql += "N'" + this._product_status + "',";
				Num++;
			}

            if (this._ip_address != null)
			{
                this.sql += "ip_address=";
                this.sql += "N'" + this._ip_address + "',";
				Num++;
			}

            if (this._location != null)
			{
                this.sql += "location=";
                this.sql += "N'" + this._location + "',";
				Num++;
			}

            if (this._user_field1 != null)
			{
                this.sql += "user_field1=";
                this.sql += "N'" + this._user_field1 + "',";
				Num++;
			}

            if (this._user_field2 != null)
			{
                this.sql += "user_field2=";
                this.sql += "N'" + this._user_field2 + "',";
				Num++;
			}

            if (this._user_field3 != null)
			{
                this.sql += "user_field3=";
                this.sql += "N'" + this._user_field3 + "',";
				Num++;
			}

            if (this._user_field4 != null)
			{
                this.sql += "user_field4=";
                this.sql += "N'" + this._user_field4 + "',";
				Num++;
			}

            if (this._user_field5 != null)
			{
                this.sql += "user_field5=";
                this.sql += "N'" + this._user_field5 + "',";
				Num++;
			}

            if (this._user_field6 != null)
			{
                this.sql += "user_field6=";
                this.sql += "N'" + this._user_field6 + "',";
				Num++;
			}

            if (this._user_field7 != null)
			{
                this.sql += "user_field7=";
                this.sql += "N'" + this._user_field7 + "',";
				Num++;
			}

            if (this._user_field8 != null)
			{
                this.sql += "user_field8=";
                this.sql += "N'" + this._user_field8 + "',";
				Num++;
			}

            if (this._user_field9 != null)
			{
                this.sql += "user_field9=";
                this.sql += "N'" + this._user_field9 + "',";
				Num++;
			}
            if (this._user_field10 != null)
			{
                this.sql += "user_field10=";
                this.sql += "N'" + this._user_field10 + "',";
				Num++;
			}

			// When no field is set, the returned text is just "Update asset_check_detail set "
			// with no assignments and no WHERE clause.
			if (Num >= 1)
			{
                sql = sql.Substring(0, sql.Length - 1);
                // The WHERE clause uses the current key, quoted without N and followed by spaces
                // and a semicolon.
                this.sql += "  where asset_check_detail_key = '" + this._asset_check_detail_key + "'   ;";
            }
            // Unlike Update, this returns without running anything, never logs, and never returns
            // -1.
            return sql;
		}

		/// <summary>
		/// Deletes every row that matches all set fields combined with AND, so the filter can be
		/// wider or narrower than the key alone. Returns the ExecuteNonQuery count, or -1 when no
		/// field is set or the call throws.
		/// </summary>
		public virtual int Delete()
        { 

			int Num = 0;
			// Cons collects each condition in the form " And  column=value". getWhereString later
			// removes the leading And.
			string Cons = string.Empty;

            // The table name is fixed; rows are chosen only through the WHERE clause built below.
            sql = "Delete From asset_check_detail ";

            // Same unset markers as Update: null strings and -1 ints add no condition. Example:
            // with only org_key o1 and purchase_type 2 set, Cons becomes " And  purchase_type=2
            // And  org_key=N'o1'", following column order rather than the order the properties
            // were set.
            if (this._asset_check_detail_key != null)
			{
                Cons += " And  asset_check_detail_key=";
                Cons += "N'" + this._asset_check_detail_key + "'";
				Num++;
			}

            if (this._asset_check_main_key != null)
			{
                Cons += " And  asset_check_main_key=";
                Cons += "N'" + this._asset_check_main_key + "'";
				Num++;
			}
            if (this._purchase_type != -1)
			{
                Cons += " And  purchase_type=";
                Cons += "" + this._purchase_type.ToString() ;
				Num++;
			}

            if (this._item_key != null)
			{
                Cons += " And  item_key=";
                Cons += "N'" + this._item_key + "'";
				Num++;
			}
            if (this._physical_type != -1)
			{
                Cons += " And  physical_type=";
                Cons += "" + this._physical_type.ToString() ;
				Num++;
			}

            if (this._physical_key != null)
			{
                Cons += " And  physical_key=";
                Cons += "N'" + this._physical_key + "'";
				Num++;
			}

            if (this._product_type_name != null)
			{
                Cons += " And  product_type_name=";
                Cons += "N'" + this._product_type_name + "'";
				Num++;
			}

            if (this._product_name != null)
			{
                Cons += " And  product_name=";
                Cons += "N'" + this._product_name + "'";
				Num++;
			}

            if (this._asset_type_name != null)
			{
                Cons += " And  asset_type_name=";
                Cons += "N'" + this._asset_type_name + "'";
				Num++;
			}

            if (this._asset_number != null)
			{
                Cons += " And  asset_number=";
                Cons += "N'" + this._asset_number + "'";
				Num++;
			}

            if (this._organization_name != null)
			{
                Cons += " And  organization_name=";
                Cons += "N'" + this._organization_name + "'";
				Num++;
			}

            if (this._org_key != null)
			{
                Cons += " And  org_key=";
                Cons += "N'" + this._org_key + "'";
				Num++;
			}

            if (this._org_full_name != null)
			{
                Cons += " And  org_full_name=";
                Cons += "N'" + this._org_full_name + "'";
				Num++;
			}

            if (this._userid != null)
			{
                Cons += " And  userid=";
                Cons += "N'" + this._userid + "'";
				Num++;
			}

            if (this._instock_date != null)
			{
                Cons += " And  instock_date=";
                Cons += "N'" + this._instock_date + "'";
				Num++;
			}

            if (this._check_user != null)
			{
                Cons += " And  check_user=";
                Cons += "N'" + this._check_user + "'";
				Num++;
			}

            if (this._check_date != null)
			{
                Cons += " And  check_date=";
                Cons += "N'" + this._check_date + "'";
				Num++;
			}

            if (this._memo != null)
			{
                Cons += " And  memo=";
                Cons += "N'" + this._memo + "'";
				Num++;
			}

            if (this._isaudit != null)
			{
                Cons += " And  isaudit=";
                Cons += "N'" + this._isaudit + "'";
				Num++;
			}

            if (this._audit_user != null)
			{
                Cons += " And  audit_user=";
                Cons += "N'" + this._audit_user + "'";
				Num++;
			}

            if (this._audit_date != null)
			{
                Cons += " And  audit_date=";
                Cons += "N'" + this._audit_date + "'";
				Num++;
			}

            if (this._audit_user_key != null)
			{
                Cons += " And  audit_user_key=";
                Cons += "N'" + this._audit_user_key + "'";
				Num++;
			}

            if (this._product_model != null)
			{
                Cons += " And  product_model=";
                Cons += "N'" + this._product_model + "'";
				Num++;
			}

            if (this._product_serial != null)
			{
                Cons += " And  product_serial=";
                Cons += "N'" + this._product_serial + "'";
				Num++;
			}

            if (this._product_status != null)
			{
                Cons += " And  product_status=";
                Cons += "N'" + this._product_status + "'";
				Num++;
			}

            if (this._ip_address != null)
			{
                Cons += " And  ip_address=";
                Cons += "N'" + this._ip_address + "'";
				Num++;
			}

            if (this._location != null)
			{
                Cons += " And  location=";
                Cons += "N'" + this._location + "'";
				Num++;
			}

            if (this._user_field1 != null)
			{
                Cons += " And  user_field1=";
                Cons += "N'" + this._user_field1 + "'";
				Num++;
			}

            if (this._user_field2 != null)
			{
                Cons += " And  user_field2=";
                Cons += "N'" + this._user_field2 + "'";
				Num++;
			}

            if (this._user_field3 != null)
			{
                Cons += " And  user_field3=";
                Cons += "N'" + this._user_field3 + "'";
				Num++;
			}

            if (this._user_field4 != null)
			{
                Cons += " And  user_field4=";
                Cons += "N'" + this._user_field4 + "'";
				Num++;
			}

            if (this._user_field5 != null)
			{
                Cons += " And  user_field5=";
                Cons += "N'" + this._user_field5 + "'";
				Num++;
			}

            if (this._user_field6 != null)
			{
                Cons += " And  user_field6=";
                Cons += "N'" + this._user_field6 + "'";
				Num++;
			}

            if (this._user_field7 != null)
			{
                Cons += " And  user_field7=";
                Cons += "N'" + this._user_field7 + "'";
				Num++;
			}

            if (this._user_field8 != null)
			{
                Cons += " And  user_field8=";
                Cons += "N'" + this._user_field8 + "'";
				Num++;
			}

            if (this._user_field9 != null)
			{
                Cons += " And  user_field9=";
                Cons += "N'" + this._user_field9 + "'";
				Num++;
			}
            if (this._user_field10 != null)
			{
                Cons += " And  user_field10=";
                Cons += "N'" + this._user_field10 + "'";
				Num++;
			}
			try
			{
				// With no field set, no statement is run, so a bare call never sends a DELETE
				// without a WHERE clause.
				if (Num >= 1)
				{

                    // getWhereString strips the first And. Example: " And  purchase_type=2 And
                    // org_key=N'o1'" becomes "   purchase_type=2 And  org_key=N'o1'".
                    Cons = getWhereString(Cons);

                    sql += " where " + Cons + ";";
		            // The fields are cleared after the text is complete and before it runs, as in
		            // Insert.
		            ClearFields();
                    return DB.ExecuteNonQuery(this.sql);
				}
				else
				{
                    // The empty case is logged without an exception object and returns -1, the
                    // same value as a database failure.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Delete Asset_check_detail failed ");
                        objExec.LogTextError();
                    }
                    return -1;
				}
			}
			catch(System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Delete Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }
				return -1;
			}
		}

		/// <summary>
		/// delete sql
		/// </summary>
		public virtual string GetDeleteSQL()
		{
			// Builds the same AND filter as Delete without running it and keeps the fields set.
			int Num = 0;
			string Cons = string.Empty;

            sql = "Delete From asset_check_detail ";

            if (this._asset_check_detail_key != null)
			{
                Cons += " And  asset_check_detail_key=";
                Cons += "N'" + this._asset_check_detail_key + "'";
				Num++;
			}

            if (this._asset_check_main_key != null)
			{
                Cons += " And  asset_check_main_key=";
                Cons += "N'" + this._asset_check_main_key + "'";
				Num++;
			}
            if (this._purchase_type != -1)
			{
                Cons += " And  purchase_type=";
                Cons += "" + this._purchase_type.ToString() ;
				Num++;
			}

            if (this._item_key != null)
			{
                Cons += " And  item_key=";
                Cons += "N'" + this._item_key + "'";
				Num++;
			}
            if (this._physical_type != -1)
			{
                Cons += " And  physical_type=";
                Cons += "" + this._physical_type.ToString() ;
				Num++;
			}

            if (this._physical_key != null)
			{
                Cons += " And  physical_key=";
                Cons += "N'" + this._physical_key + "'";
				Num++;
			}

            if (this._product_type_name != null)
			{
                Cons += " And  product_type_name=";
                Cons += "N'" + this._product_type_name + "'";
				Num++;
			}

            if (this._product_name != null)
			{
                Cons += " And  product_name=";
                Cons += "N'" + this._product_name + "'";
				Num++;
			}

            if (this._asset_type_name != null)
			{
                Cons += " And  asset_type_name=";
                Cons += "N'" + this._asset_type_name + "'";
				Num++;
			}

            if (this._asset_number != null)
			{
                Cons += " And  asset_number=";
                Cons += "N'" + this._asset_number + "'";
				Num++;
			}

            if (this._organization_name != null)
			{
                Cons += " And  organization_name=";
                Cons += "N'" + this._organization_name + "'";
				Num++;
			}

            if (this._org_key != null)
			{
                Cons += " And  org_key=";
                Cons += "N'" + this._org_key + "'";
				Num++;
			}

            if (this._org_full_name != null)
			{
                Cons += " And  org_full_name=";
                Cons += "N'" + this._org_full_name + "'";
				Num++;
			}

            if (this._userid != null)
			{
                Cons += " And  userid=";
                Cons += "N'" + this._userid + "'";
				Num++;
			}

            if (this._instock_date != null)
			{
                Cons += " And  instock_date=";
                Cons += "N'" + this._instock_date + "'";
				Num++;
			}

            if (this._check_user != null)
			{
                Cons += " And  check_user=";
                Cons += "N'" + this._check_user + "'";
				Num++;
			}

            if (this._check_date != null)
			{
                Cons += " And  check_date=";
                Cons += "N'" + this._check_date + "'";
				Num++;
			}

            if (this._memo != null)
			{
                Cons += " And  memo=";
                Cons += "N'" + this._memo + "'";
				Num++;
			}

            if (this._isaudit != null)
			{
                Cons += " And  isaudit=";
                Cons += "N'" + this._isaudit + "'";
				Num++;
			}

            if (this._audit_user != null)
			{
                Cons += " And  audit_user=";
                Cons += "N'" + this._audit_user + "'";
				Num++;
			}

            if (this._audit_date != null)
			{
                Cons += " And  audit_date=";
                Cons += "N'" + this._audit_date + "'";
				Num++;
			}

            if (this._audit_user_key != null)
			{
                Cons += " And  audit_user_key=";
                Cons += "N'" + this._audit_user_key + "'";
				Num++;
			}

            if (this._product_model != null)
			{
                Cons += " And  product_model=";
                Cons += "N'" + this._product_model + "'";
				Num++;
			}

            if (this._product_serial != null)
			{
                Cons += " And  product_serial=";
                Cons += "N'" + this._product_serial + "'";
				Num++;
			}

            if (this._product_status != null)
			{
                Cons += " And  product_status=";
                Cons += "N'" + this._product_status + "'";
				Num++;
			}

            if (this._ip_address != null)
			{
                Cons += " And  ip_address=";
                Cons += "N'" + this._ip_address + "'";
				Num++;
			}

            if (this._location != null)
			{
                Cons += " And  location=";
                Cons += "N'" + this._location + "'";
				Num++;
			}

            if (this._user_field1 != null)
			{
                Cons += " And  user_field1=";
                Cons += "N'" + this._user_field1 + "'";
				Num++;
			}

            if (this._user_field2 != null)
			{
                Cons += " And  user_field2=";
                Cons += "N'" + this._user_field2 + "'";
				Num++;
			}

            if (this._user_field3 != null)
			{
                Cons += " And  user_field3=";
                Cons += "N'" + this._user_field3 + "'";
				Num++;
			}

            if (this._user_field4 != null)
			{
                Cons += " And  user_field4=";
                Cons += "N'" + this._user_field4 + "'";
				Num++;
			}

            if (this._user_field5 != null)
			{
                Cons += " And  user_field5=";
                Cons += "N'" + this._user_field5 + "'";
				Num++;
			}

            if (this._user_field6 != null)
			{
                Cons += " And  user_field6=";
                Cons += "N'" + this._user_field6 + "'";
				Num++;
			}

            if (this._user_field7 != null)
			{
                Cons += " And  user_field7=";
                Cons += "N'" + this._user_field7 + "'";
				Num++;
			}

            if (this._user_field8 != null)
			{
                Cons += " And  user_field8=";
                Cons += "N'" + this._user_field8 + "'";
				Num++;
			}

            if (this._user_field9 != null)
			{
                Cons += " And  user_field9=";
                Cons += "N'" + this._user_field9 + "'";
				Num++;
			}
            if (this._user_field10 != null)
			{
                Cons += " And  user_field10=";
                Cons += "N'" + this._user_field10 + "'";
				Num++;
			}
			
			// With at least one condition the WHERE clause is appended. Otherwise the method
			// returns "" rather than an unfiltered DELETE.
			if (Num >= 1)
			{
                Cons = getWhereString(Cons);
                sql += " where " + Cons + ";";
            }
			else
				sql = string.Empty;
            // The result is either a complete DELETE ending in a semicolon or an empty string.
            return sql;
		}

		/// <summary>
		/// query by the fields that are set
		/// </summary>
        public virtual DataTable Search()
		{

			// Selects the rows that match every set field into sdt, projected by Condition and
			// sorted by OrderBy when they are non-empty. A single match is also bound into the
			// fields. The SQL is built in the local SQL, so the public sql field is left
			// untouched.
			int Num = 0;
			string Cons = string.Empty;
            string SQL = string.Empty;
			// Condition is placed verbatim between Select and From, so it must be a valid column
			// list. An empty Condition selects asset_check_detail.*.
			if (this.Condition.Length > 0)
			{
                SQL = "Select " + Condition + " From asset_check_detail";
			}
			else
			{
                SQL = "Select asset_check_detail.*  From asset_check_detail ";
			}


            // Each set field adds one equality condition. Strings are compared as N'...' literals,
            // so only exact values match, with no wildcard handling.
            if (this._asset_check_detail_key != null)
			{
                Cons += " And  asset_check_detail_key=";
                Cons += "N'" + this._asset_check_detail_key + "'";
				Num++;
			}

            if (this._asset_check_main_key != null)
			{
                Cons += " And  asset_check_main_key=";
                Cons += "N'" + this._asset_check_main_key + "'";
				Num++;
			}
            if (this._purchase_type != -1)
			{
                Cons += " And  purchase_type=";
                Cons += "" + this._purchase_type.ToString() ;
				Num++;
			}

            if (this._item_key != null)
			{
                Cons += " And  item_key=";
                Cons += "N'" + this._item_key + "'";
				Num++;
			}
            if (this._physical_type != -1)
			{
                Cons += " And  physical_type=";
                Cons += "" + this._physical_type.ToString() ;
				Num++;
			}

            if (this._physical_key != null)
			{
                Cons += " And  physical_key=";
                Cons += "N'" + this._physical_key + "'";
				Num++;
			}

            if (this._product_type_name != null)
			{
                Cons += " And  product_type_name=";
                Cons += "N'" + this._product_type_name + "'";
				Num++;
			}

            if (this._product_name != null)
			{
                Cons += " And  product_name=";
                Cons += "N'" + this._product_name + "'";
				Num++;
			}

            if (this._asset_type_name != null)
			{
                Cons += " And  asset_type_name=";
                Cons += "N'" + this._asset_type_name + "'";
				Num++;
			}

            if (this._asset_number != null)
			{
                Cons += " And  asset_number=";
                Cons += "N'" + this._asset_number + "'";
				Num++;
			}

            if (this._organization_name != null)
			{
                Cons += " And  organization_name=";
                Cons += "N'" + this._organization_name + "'";
				Num++;
			}

            if (this._org_key != null)
			{
                Cons += " And  org_key=";
                Cons += "N'" + this._org_key + "'";
				Num++;
			}

            if (this._org_full_name != null)
			{
                Cons += " And  org_full_name=";
                Cons += "N'" + this._org_full_name + "'";
				Num++;
			}

            if (this._userid != null)
			{
                Cons += " And  userid=";
                Cons += "N'" + this._userid + "'";
				Num++;
			}

            if (this._instock_date != null)
			{
                Cons += " And  instock_date=";
                Cons += "N'" + this._instock_date + "'";
				Num++;
			}

            if (this._check_user != null)
			{
                Cons += " And  check_user=";
                Cons += "N'" + this._check_user + "'";
				Num++;
			}

            if (this._check_date != null)
			{
                Cons += " And  check_date=";
                Cons += "N'" + this._check_date + "'";
				Num++;
			}

            if (this._memo != null)
			{
                Cons += " And  memo=";
                Cons += "N'" + this._memo + "'";
				Num++;
			}

            if (this._isaudit != null)
			{
                Cons += " And  isaudit=";
                Cons += "N'" + this._isaudit + "'";
				Num++;
			}

            if (this._audit_user != null)
			{
                Cons += " And  audit_user=";
                Cons += "N'" + this._audit_user + "'";
				Num++;
			}

            if (this._audit_date != null)
			{
                Cons += " And  audit_date=";
                Cons += "N'" + this._audit_date + "'";
				Num++;
			}

            if (this._audit_user_key != null)
			{
                Cons += " And  audit_user_key=";
                Cons += "N'" + this._audit_user_key + "'";
				Num++;
			}

            if (this._product_model != null)
			{
                Cons += " And  product_model=";
                Cons += "N'" + this._product_model + "'";
				Num++;
			}

            if (this._product_serial != null)
			{
                Cons += " And  product_serial=";
                Cons += "N'" + this._product_serial + "'";
				Num++;
			}

            if (this._product_status != null)
			{
                Cons += " And  product_status=";
                Cons += "N'" + this._product_status + "'";
				Num++;
			}

            if (this._ip_address != null)
			{
                Cons += " And  ip_address=";
                Cons += "N'" + this._ip_address + "'";
				Num++;
			}

            if (this._location != null)
			{
                Cons += " And  location=";
                Cons += "N'" + this._location + "'";
				Num++;
			}

            if (this._user_field1 != null)
			{
                Cons += " And  user_field1=";
                Cons += "N'" + this._user_field1 + "'";
				Num++;
			}

            if (this._user_field2 != null)
			{
                Cons += " And  user_field2=";
                Cons += "N'" + this._user_field2 + "'";
				Num++;
			}

            if (this._user_field3 != null)
			{
                Cons += " And  user_field3=";
                Cons += "N'" + this._user_field3 + "'";
				Num++;
			}

            if (this._user_field4 != null)
			{
                Cons += " And  user_field4=";
                Cons += "N'" + this._user_field4 + "'";
				Num++;
			}

            if (this._user_field5 != null)
			{
                Cons += " And  user_field5=";
                Cons += "N'" + this._user_field5 + "'";
				Num++;
			}

            if (this._user_field6 != null)
			{
                Cons += " And  user_field6=";
                Cons += "N'" + this._user_field6 + "'";
				Num++;
			}

            if (this._user_field7 != null)
			{
                Cons += " And  user_field7=";
                Cons += "N'" + this._user_field7 + "'";
				Num++;
			}

            if (this._user_field8 != null)
			{
                Cons += " And  user_field8=";
                Cons += "N'" + this._user_field8 + "'";
				Num++;
			}

            if (this._user_field9 != null)
			{
                Cons += " And  user_field9=";
                Cons += "N'" + this._user_field9 + "'";
				Num++;
			}
            if (this._user_field10 != null)
			{
                Cons += " And  user_field10=";
                Cons += "N'" + this._user_field10 + "'";
				Num++;
			}

			// With no field set the query has no WHERE clause and reads the whole table.
			if (Num >= 1)
			{
                Cons = getWhereString(Cons);
                SQL += " where " + Cons + " ";
            }

			// OrderBy is appended verbatim after order by. ClearFields does not reset it, so it
			// also applies to later searches on this object.
			if (this.OrderBy.Length > 0)
			{
                SQL += " order by " + OrderBy;
            }

			try
			{
                // The filter fields are cleared before the query runs. Afterwards they hold either
                // nothing or the bound single row, never the filter that was used.
                ClearFields();
                // The adapter fills the shared sdt instance under the name Asset_check_detail; no
                // new table is returned here.
                DB.GetDataTable("Asset_check_detail", SQL, sdt);
				// Only an exact single-row result is bound. With zero or several rows the fields
				// stay cleared and callers read sdt instead.
				if(sdt.Rows.Count == 1)
				{
					// BindRow(0) clears the fields again and copies that row, passing each string
					// cell through ReplaceInputedString.
					BindRow(0);
				}
			}
            catch (System.Exception ex)
			{
                // A failed query is logged under the usual debug condition and otherwise ignored,
                // and sdt is still returned with whatever it holds.
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Search Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }

			}
            // Returns the same sdt instance the data property exposes, not a separate copy.
            return sdt;
		}

        /// <summary>
		/// bind data line
		/// </summary>
        public virtual void BindRow(int i)
		{
            // Overwrites all fields from row i of sdt. i must lie within 0 to Rows.Count-1;
            // otherwise the row indexer throws, and this method does not catch it.
            ClearFields();

                // DataRow returns DBNull.Value rather than null for an empty cell, so this test
                // passes for it and ToString yields "". A database NULL therefore binds as an
                // empty string, which later Update, Delete and search calls treat as a set value.
                if (sdt.Rows[i]["asset_check_detail_key"] != null)
				{
                    _asset_check_detail_key = utt.ReplaceInputedString(sdt.Rows[i]["asset_check_detail_key"].ToString());
				}

                if (sdt.Rows[i]["asset_check_main_key"] != null)
				{
                    _asset_check_main_key = utt.ReplaceInputedString(sdt.Rows[i]["asset_check_main_key"].ToString());
				}
                // The int columns are parsed from the cell's text, so the same code handles typed
                // and text cells.
                if (sdt.Rows[i]["purchase_type"] != null)
				{
					try
					{
                        // Replace drops ".00" before parsing. Example: a cell reading 3.00 becomes
                        // "3" and binds 3. A cell reading 3.50 is left as is, and a DBNull cell
                        // gives "". In both cases Convert.ToInt32 throws and the catch binds 0.
                        _purchase_type = Convert.ToInt32(sdt.Rows[i]["purchase_type"].ToString().Replace(".00", ""));
					}
                    catch (Exception)
					{
						// Binding 0 rather than -1 means the column counts as set afterwards and
						// joins the next filter or update.
						_purchase_type = 0;
					}
                }

                if (sdt.Rows[i]["item_key"] != null)
				{
                    _item_key = utt.ReplaceInputedString(sdt.Rows[i]["item_key"].ToString());
				}
                if (sdt.Rows[i]["physical_type"] != null)
				{
					try
					{
                        _physical_type = Convert.ToInt32(sdt.Rows[i]["physical_type"].ToString().Replace(".00", ""));
					}
                    catch (Exception)
					{
						_physical_type = 0;
					}
                }

                if (sdt.Rows[i]["physical_key"] != null)
				{
                    _physical_key = utt.ReplaceInputedString(sdt.Rows[i]["physical_key"].ToString());
				}

                if (sdt.Rows[i]["product_type_name"] != null)
				{
                    _product_type_name = utt.ReplaceInputedString(sdt.Rows[i]["product_type_name"].ToString());
				}

                if (sdt.Rows[i]["product_name"] != null)
				{
                    _product_name = utt.ReplaceInputedString(sdt.Rows[i]["product_name"].ToString());
				}

                if (sdt.Rows[i]["asset_type_name"] != null)
				{
                    _asset_type_name = utt.ReplaceInputedString(sdt.Rows[i]["asset_type_name"].ToString());
				}

                if (sdt.Rows[i]["asset_number"] != null)
				{
                    _asset_number = utt.ReplaceInputedString(sdt.Rows[i]["asset_number"].ToString());
				}

                if (sdt.Rows[i]["organization_name"] != null)
				{
                    _organization_name = utt.ReplaceInputedString(sdt.Rows[i]["organization_name"].ToString());
				}

                if (sdt.Rows[i]["org_key"] != null)
				{
                    _org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
				}

                if (sdt.Rows[i]["org_full_name"] != null)
				{
                    _org_full_name = utt.ReplaceInputedString(sdt.Rows[i]["org_full_name"].ToString());
				}

                if (sdt.Rows[i]["userid"] != null)
				{
                    _userid = utt.ReplaceInputedString(sdt.Rows[i]["userid"].ToString());
				}

                if (sdt.Rows[i]["instock_date"] != null)
				{
                    _instock_date = utt.ReplaceInputedString(sdt.Rows[i]["instock_date"].ToString());
				}

                if (sdt.Rows[i]["check_user"] != null)
				{
                    _check_user = utt.ReplaceInputedString(sdt.Rows[i]["check_user"].ToString());
				}

                if (sdt.Rows[i]["check_date"] != null)
				{
                    _check_date = utt.ReplaceInputedString(sdt.Rows[i]["check_date"].ToString());
				}

                if (sdt.Rows[i]["memo"] != null)
				{
                    _memo = utt.ReplaceInputedString(sdt.Rows[i]["memo"].ToString());
				}

                if (sdt.Rows[i]["isaudit"] != null)
				{
                    _isaudit = utt.ReplaceInputedString(sdt.Rows[i]["isaudit"].ToString());
				}

                if (sdt.Rows[i]["audit_user"] != null)
				{
                    _audit_user = utt.ReplaceInputedString(sdt.Rows[i]["audit_user"].ToString());
				}

                if (sdt.Rows[i]["audit_date"] != null)
				{
                    _audit_date = utt.ReplaceInputedString(sdt.Rows[i]["audit_date"].ToString());
				}

                if (sdt.Rows[i]["audit_user_key"] != null)
				{
                    _audit_user_key = utt.ReplaceInputedString(sdt.Rows[i]["audit_user_key"].ToString());
				}

                if (sdt.Rows[i]["product_model"] != null)
				{
                    _product_model = utt.ReplaceInputedString(sdt.Rows[i]["product_model"].ToString());
				}

                if (sdt.Rows[i]["product_serial"] != null)
				{
                    _product_serial = utt.ReplaceInputedString(sdt.Rows[i]["product_serial"].ToString());
				}

                if (sdt.Rows[i]["product_status"] != null)
				{
                    _product_status = utt.ReplaceInputedString(sdt.Rows[i]["product_status"].ToString());
				}

                if (sdt.Rows[i]["ip_address"] != null)
				{
                    _ip_address = utt.ReplaceInputedString(sdt.Rows[i]["ip_address"].ToString());
				}

                if (sdt.Rows[i]["location"] != null)
				{
                    _location = utt.ReplaceInputedString(sdt.Rows[i]["location"].ToString());
				}

                if (sdt.Rows[i]["user_field1"] != null)
				{
                    _user_field1 = utt.ReplaceInputedString(sdt.Rows[i]["user_field1"].ToString());
				}

                if (sdt.Rows[i]["user_field2"] != null)
				{
                    _user_field2 = utt.ReplaceInputedString(sdt.Rows[i]["user_field2"].ToString());
				}

                if (sdt.Rows[i]["user_field3"] != null)
				{
                    _user_field3 = utt.ReplaceInputedString(sdt.Rows[i]["user_field3"].ToString());
				}

                if (sdt.Rows[i]["user_field4"] != null)
				{
                    _user_field4 = utt.ReplaceInputedString(sdt.Rows[i]["user_field4"].ToString());
				}

                if (sdt.Rows[i]["user_field5"] != null)
				{
                    _user_field5 = utt.ReplaceInputedString(sdt.Rows[i]["user_field5"].ToString());
				}

                if (sdt.Rows[i]["user_field6"] != null)
				{
                    _user_field6 = utt.ReplaceInputedString(sdt.Rows[i]["user_field6"].ToString());
				}

                if (sdt.Rows[i]["user_field7"] != null)
				{
                    _user_field7 = utt.ReplaceInputedString(sdt.Rows[i]["user_field7"].ToString());
				}

                if (sdt.Rows[i]["user_field8"] != null)
				{
                    _user_field8 = utt.ReplaceInputedString(sdt.Rows[i]["user_field8"].ToString());
				}

                if (sdt.Rows[i]["user_field9"] != null)
				{
                    _user_field9 = utt.ReplaceInputedString(sdt.Rows[i]["user_field9"].ToString());
				}
                if (sdt.Rows[i]["user_field10"] != null)
				{
                    _user_field10 = utt.ReplaceInputedString(sdt.Rows[i]["user_field10"].ToString());
				}
		}

		/// <summary>
		/// Insert or Update
		/// </summary>
		public virtual int InsertUpdate(string asset_check_detail_key)
		{
			// Upserts by key. An empty key always inserts under a new GUID. Otherwise the database
			// is asked whether the key exists, and Insert or Update runs on that answer. Returns
			// whatever that method returns.
			int retValu = 0;

			// A null or empty key skips the existence query entirely.
			if (asset_check_detail_key == null || asset_check_detail_key.Length == 0)
			{
				return this.Insert();
			}

			string cmdText = "";
			// ProviderName picks the dialect: Oracle limits with rownum and any other provider
			// uses TOP 1. Both return a count, and only zero versus non-zero matters below.
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				// Single quotes in the key are doubled before it is placed in the literal.
				// Example: a'b becomes 'a''b'.
				cmdText = " select COUNT(*) from asset_check_detail where asset_check_detail_key = '" + asset_check_detail_key.Replace("'", "''") + "' and rownum <= 1 ";
			}
			else
			{
				cmdText = " select  TOP 1 COUNT(*) from asset_check_detail where asset_check_detail_key = '" + asset_check_detail_key.Replace("'", "''") + "' ";
			}

			try
			{
				// Any failure of the existence query leaves retValu at 0, so a failing check falls
				// through to Insert.
				retValu = System.Convert.ToInt32(DB.ExecuteScalar(cmdText));
			}
			catch (System.Exception)
			{
			}

			// The field receives the quote-doubled form, which Insert and Update then embed
			// between their own quotes. After an insert, result.Key therefore shows the doubled
			// form.
			this._asset_check_detail_key = asset_check_detail_key.Replace("'", "''");
			// The other fields must already be set by the caller; this method only fills in the
			// key.
			if (retValu == 0)
			{
				return this.Insert();
			}
			else
			{
				return this.Update();
			}
		}
		/// <summary>
		/// Makes the same decision as InsertUpdate but returns GetInsertSQL or GetUpdateSQL text
		/// instead of executing it. The existence query still runs against the database.
		/// </summary>
		public virtual string GetInsertUpdateSql (string asset_check_detail_key)
		{
			int retValu = 0;
            

			// An empty key returns insert text with a newly generated GUID key.
			if (asset_check_detail_key == null || asset_check_detail_key.Length == 0)
			{
				return this.GetInsertSQL ();
			}
            string cmdText = "";
			// Same dialect choice and quote doubling as InsertUpdate. A failing count again
			// defaults to 0 and produces insert text.
			if (DB.ProviderName == "System.Data.OracleClient")
			{
				cmdText = " select COUNT(*) from asset_check_detail where asset_check_detail_key = '" + asset_check_detail_key.Replace("'", "''") + "' and rownum <= 1 ";
			}
			else
			{
				cmdText = " select  TOP 1 COUNT(*) from asset_check_detail where asset_check_detail_key = '" + asset_check_detail_key.Replace("'", "''") + "' ";
			}

			try
			{
				retValu = System.Convert.ToInt32 (DB.ExecuteScalar (cmdText));
			}
			catch (System.Exception)
			{
			}

			this._asset_check_detail_key = asset_check_detail_key.Replace("'", "''");
			if (retValu == 0)
			{
                // This local sql shadows the field of the same name; GetInsertSQL has already
                // stored the same text in the field.
                string sql = this.GetInsertSQL();
				return sql;
			}
			else
			{
				// GetUpdateSQL keeps the fields set, so the object still holds its values after
				// the text is returned.
				string sql = this.GetUpdateSQL ();
				return sql;
			}
		}

		/// <summary>
		/// Resets every mapped field to its unset marker. Condition, OrderBy, sql, sdt and _result
		/// are left as they are.
		/// </summary>
		public virtual void ClearFields()	
		{
			_asset_check_detail_key = null;
			_asset_check_main_key = null;
			// The ints go back to -1 rather than 0, because 0 is a real value that Update and the
			// searches would include.
			_purchase_type  = -1;
			_item_key = null;
			_physical_type  = -1;
			_physical_key = null;
			_product_type_name = null;
			_product_name = null;
			_asset_type_name = null;
			_asset_number = null;
			_organization_name = null;
			_org_key = null;
			_org_full_name = null;
			_userid = null;
			_instock_date = null;
			_check_user = null;
			_check_date = null;
			_memo = null;
			_isaudit = null;
			_audit_user = null;
			_audit_date = null;
			_audit_user_key = null;
			_product_model = null;
			_product_serial = null;
			_product_status = null;
			_ip_address = null;
			_location = null;
			_user_field1 = null;
			_user_field2 = null;
			_user_field3 = null;
			_user_field4 = null;
			_user_field5 = null;
			_user_field6 = null;
			_user_field7 = null;
			_user_field8 = null;
			_user_field9 = null;
			_user_field10 = null;
        }

        /// <summary>
        /// Unlike the asset_check_detail_key setter, this accepts null and uses it to make the key
        /// unset again.
        /// </summary>
        public virtual void setKey(string key)
        {
            this._asset_check_detail_key = (key == null) ? null : utt.ReplaceInputedString(key);
        }

		/// <summary>
		/// methods for single Table by columns and value
		/// </summary>
		/// <param name="columnName">key column name</param>
		/// <param name="value">key value</param>
		/// <returns>message execution result</returns>
		public virtual int BindRow(string columnName, string value)
		{
		    // Finds the first row in sdt whose columnName cell, as text, equals value, binds it
		    // and returns 0; returns -1 when there is no match. The fields are cleared first, so a
		    // miss leaves them all unset.
		    ClearFields();
		    int Num = -1;
            int iRow = 0;

			if (sdt == null)
			{
				return Num;
			}

            for (iRow = 0; iRow < sdt.Rows.Count; iRow++)
			{
                // The comparison is an ordinal, case-sensitive string equality on the cell's
                // ToString form. A DBNull cell matches value "", and an int column matches its
                // decimal text such as "2". An unknown columnName throws from the row indexer.
                if (sdt.Rows[iRow][columnName].ToString() == value)
				{
					// The int overload binds the match. It clears the fields again before copying,
					// which has no further effect here.
					this.BindRow(iRow);
					Num = 0;

					break;

                }
            }
            return Num;

        }

        /// <summary>
        /// Builds the same SET list as Update(). The row filter comes from Where when it is
        /// non-null; a null Where falls back to matching the current key.
        /// </summary>
        public virtual int Update(string Where)
        {
            int Num = 0;

            sql = "update asset_check_detail set ";

            // The key is included in SET when present, as in Update().
            if (this._asset_check_detail_key != null)
            {
                this.sql += "asset_check_detail_key=";
                this.sql += "N'" + this._asset_check_detail_key + "',";
                Num++;
            }

            if (this._asset_check_main_key != null)
            {
                this.sql += "asset_check_main_key=";
                this.sql += "N'" + this._asset_check_main_key + "',";
                Num++;
            }

            if (this._purchase_type != -1)
            {
                this.sql += "purchase_type=";
                this.sql += "" + this._purchase_type.ToString() + ",";
                Num++;
            }

            if (this._item_key != null)
            {
                this.sql += "item_key=";
                this.sql += "N'" + this._item_key + "',";
                Num++;
            }

            if (this._physical_type != -1)
            {
                this.sql += "physical_type=";
                this.sql += "" + this._physical_type.ToString() + ",";
                Num++;
            }

            if (this._physical_key != null)
            {
                this.sql += "physical_key=";
                this.sql += "N'" + this._physical_key + "',";
                Num++;
            }

            if (this._product_type_name != null)
            {
                this.sql += "product_type_name=";
                this.sql += "N'" + this._product_type_name + "',";
                Num++;
            }

            if (this._product_name != null)
            {
                this.sql += "product_name=";
                this.sql += "N'" + this._product_name + "',";
                Num++;
            }

            if (this._asset_type_name != null)
            {
                this.sql += "asset_type_name=";
                this.sql += "N'" + this._asset_type_name + "',";
                Num++;
            }

            if (this._asset_number != null)
            {
                this.sql += "asset_number=";
                this.sql += "N'" + this._asset_number + "',";
                Num++;
            }

            if (this._organization_name != null)
            {
                this.sql += "organization_name=";
                this.sql += "N'" + this._organization_name + "',";
                Num++;
            }

            if (this._org_key != null)
            {
                this.sql += "org_key=";
                this.sql += "N'" + this._org_key + "',";
                Num++;
            }

            if (this._org_full_name != null)
            {
                this.sql += "org_full_name=";
                this.sql += "N'" + this._org_full_name + "',";
                Num++;
            }

            if (this._userid != null)
            {
                this.sql += "userid=";
                this.sql += "N'" + this._userid + "',";
                Num++;
            }

            if (this._instock_date != null)
            {
                this.sql += "instock_date=";
                this.sql += "N'" + this._instock_date + "',";
                Num++;
            }

            if (this._check_user != null)
            {
                this.sql += "check_user=";
                this.sql += "N'" + this._check_user + "',";
                Num++;
            }

            if (this._check_date != null)
            {
                this.sql += "check_date=";
                this.sql += "N'" + this._check_date + "',";
                Num++;
            }

            if (this._memo != null)
            {
                this.sql += "memo=";
                this.sql += "N'" + this._memo + "',";
                Num++;
            }

            if (this._isaudit != null)
            {
                this.sql += "isaudit=";
                this.sql += "N'" + this._isaudit + "',";
                Num++;
            }

            if (this._audit_user != null)
            {
                this.sql += "audit_user=";
                this.sql += "N'" + this._audit_user + "',";
                Num++;
            }

            if (this._audit_date != null)
            {
                this.sql += "audit_date=";
                this.sql += "N'" + this._audit_date + "',";
                Num++;
            }

            if (this._audit_user_key != null)
            {
                this.sql += "audit_user_key=";
                this.sql += "N'" + this._audit_user_key + "',";
                Num++;
            }

            if (this._product_model != null)
            {
                this.sql += "product_model=";
                this.sql += "N'" + this._product_model + "',";
                Num++;
            }

            if (this._product_serial != null)
            {
                this.sql += "product_serial=";
                this.sql += "N'" + this._product_serial + "',";
                Num++;
            }

            if (this._product_status != null)
            {
                this.sql += "product_status=";
                this.sql += "N'" + this._product_status + "',";
                Num++;
            }

            if (this._ip_address != null)
            {
                this.sql += "ip_address=";
                this.sql += "N'" + this._ip_address + "',";
                Num++;
            }

            if (this._location != null)
            {
                this.sql += "location=";
                this.sql += "N'" + this._location + "',";
                Num++;
            }

            if (this._user_field1 != null)
            {
                this.sql += "user_field1=";
                this.sql += "N'" + this._user_field1 + "',";
                Num++;
            }

            if (this._user_field2 != null)
            {
                this.sql += "user_field2=";
                this.sql += "N'" + this._user_field2 + "',";
                Num++;
            }

            if (this._user_field3 != null)
            {
                this.sql += "user_field3=";
                this.sql += "N'" + this._user_field3 + "',";
                Num++;
            }

            if (this._user_field4 != null)
            {
                this.sql += "user_field4=";
                this.sql += "N'" + this._user_field4 + "',";
                Num++;
            }

            if (this._user_field5 != null)
            {
                this.sql += "user_field5=";
                this.sql += "N'" + this._user_field5 + "',";
                Num++;
            }

            if (this._user_field6 != null)
            {
                this.sql += "user_field6=";
                this.sql += "N'" + this._user_field6 + "',";
                Num++;
            }

            if (this._user_field7 != null)
            {
                this.sql += "user_field7=";
                this.sql += "N'" + this._user_field7 + "',";
                Num++;
            }

            if (this._user_field8 != null)
            {
                this.sql += "user_field8=";
                this.sql += "N'" + this._user_field8 + "',";
                Num++;
            }

            if (this._user_field9 != null)
            {
                this.sql += "user_field9=";
                this.sql += "N'" + this._user_field9 + "',";
                Num++;
            }
            if (this._user_field10 != null)
            {
                this.sql += "user_field10=";
                this.sql += "N'" + this._user_field10 + "',";
                Num++;
            }

            // The trailing comma is removed as in Update().
            if (Num >= 1)
            {
                sql = sql.Substring(0, sql.Length - 1);

            }

            try
            {
                if (Num >= 1)
                {
					if (Where != null)
					{
                    	// Where is appended verbatim after where, with no semicolon, so it may
                    	// match any number of rows. Example: Where "org_key = N'o1'" updates every
                    	// row with that org_key.
                    	this.sql += " where " + Where;
					}
					else
					{
						// The fallback clause is the same as Update()'s, including the
						// empty-string match when the key is null.
						this.sql += "  where asset_check_detail_key = '" + this._asset_check_detail_key + "' ;";
					}
                    
                    // The fields are cleared only after the Where text and the key have been used.
                    ClearFields();
                    return DB.ExecuteNonQuery(this.sql);
                }
                else
                {
                    // With no set field the method returns -1 and logs, even when Where is
                    // supplied.
                    if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                    {
                        BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Update Asset_check_detail failed ");
                        objExec.LogTextError();
                    }

                    return -1;
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Update Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }
                return -1;
            }
        }

        /// <summary>
        /// execute sql and returns Result
        /// </summary>
        /// <param name="columnName">key column name</param>
		/// <param name="iRow">row index</param>
		/// <returns>Result</returns>
        public virtual Result ResultCount(string columnName, int iRow)
        {
            // Runs the same field-driven SELECT as Search() and reports how many rows came back
            // plus one cell value. It neither binds nor clears the fields, so they keep acting as
            // the filter for later calls.
            _result = new Result();
			// These are the values reported when row iRow does not exist or the query fails: Key
			// null and Execute 0.
			_result.Key = null;
            _result.Execute = 0;

            int Num = 0;
            string Cons = string.Empty;
            string SQL = string.Empty;

            // Always selects asset_check_detail.*, so Condition is ignored here. OrderBy is still
            // applied, and it decides which row sits at index iRow.
            SQL = "select asset_check_detail.*  from asset_check_detail ";


            if (this._asset_check_detail_key != null)
            {
                Cons += " And  asset_check_detail_key=";
                Cons += "N'" + this._asset_check_detail_key + "'";
                Num++;
            }

            if (this._asset_check_main_key != null)
            {
                Cons += " And  asset_check_main_key=";
                Cons += "N'" + this._asset_check_main_key + "'";
                Num++;
            }
            if (this._purchase_type != -1)
            {
                Cons += " And  purchase_type=";
                Cons += "" + this._purchase_type.ToString();
                Num++;
            }

            if (this._item_key != null)
            {
                Cons += " And  item_key=";
                Cons += "N'" + this._item_key + "'";
                Num++;
            }
            if (this._physical_type != -1)
            {
                Cons += " And  physical_type=";
                Cons += "" + this._physical_type.ToString();
                Num++;
            }

            if (this._physical_key != null)
            {
                Cons += " And  physical_key=";
                Cons += "N'" + this._physical_key + "'";
                Num++;
            }

            if (this._product_type_name != null)
            {
                Cons += " And  product_type_name=";
                Cons += "N'" + this._product_type_name + "'";
                Num++;
            }

            if (this._product_name != null)
            {
                Cons += " And  product_name=";
                Cons += "N'" + this._product_name + "'";
                Num++;
            }

            if (this._asset_type_name != null)
            {
                Cons += " And  asset_type_name=";
                Cons += "N'" + this._asset_type_name + "'";
                Num++;
            }

            if (this._asset_number != null)
            {
                Cons += " And  asset_number=";
                Cons += "N'" + this._asset_number + "'";
                Num++;
            }

            if (this._organization_name != null)
            {
                Cons += " And  organization_name=";
                Cons += "N'" + this._organization_name + "'";
                Num++;
            }

            if (this._org_key != null)
            {
                Cons += " And  org_key=";
                Cons += "N'" + this._org_key + "'";
                Num++;
            }

            if (this._org_full_name != null)
            {
                Cons += " And  org_full_name=";
                Cons += "N'" + this._org_full_name + "'";
                Num++;
            }

            if (this._userid != null)
            {
                Cons += " And  userid=";
                Cons += "N'" + this._userid + "'";
                Num++;
            }

            if (this._instock_date != null)
            {
                Cons += " And  instock_date=";
                Cons += "N'" + this._instock_date + "'";
                Num++;
            }

            if (this._check_user != null)
            {
                Cons += " And  check_user=";
                Cons += "N'" + this._check_user + "'";
                Num++;
            }

            if (this._check_date != null)
            {
                Cons += " And  check_date=";
                Cons += "N'" + this._check_date + "'";
                Num++;
            }

            if (this._memo != null)
            {
                Cons += " And  memo=";
                Cons += "N'" + this._memo + "'";
                Num++;
            }

            if (this._isaudit != null)
            {
                Cons += " And  isaudit=";
                Cons += "N'" + this._isaudit + "'";
                Num++;
            }

            if (this._audit_user != null)
            {
                Cons += " And  audit_user=";
                Cons += "N'" + this._audit_user + "'";
                Num++;
            }

            if (this._audit_date != null)
            {
                Cons += " And  audit_date=";
                Cons += "N'" + this._audit_date + "'";
                Num++;
            }

            if (this._audit_user_key != null)
            {
                Cons += " And  audit_user_key=";
                Cons += "N'" + this._audit_user_key + "'";
                Num++;
            }

            if (this._product_model != null)
            {
                Cons += " And  product_model=";
                Cons += "N'" + this._product_model + "'";
                Num++;
            }

            if (this._product_serial != null)
            {
                Cons += " And  product_serial=";
                Cons += "N'" + this._product_serial + "'";
                Num++;
            }

            if (this._product_status != null)
            {
                Cons += " And  product_status=";
                Cons += "N'" + this._product_status + "'";
                Num++;
            }

            if (this._ip_address != null)
            {
                Cons += " And  ip_address=";
                Cons += "N'" + this._ip_address + "'";
                Num++;
            }

            if (this._location != null)
            {
                Cons += " And  location=";
                Cons += "N'" + this._location + "'";
                Num++;
            }

            if (this._user_field1 != null)
            {
                Cons += " And  user_field1=";
                Cons += "N'" + this._user_field1 + "'";
                Num++;
            }

            if (this._user_field2 != null)
            {
                Cons += " And  user_field2=";
                Cons += "N'" + this._user_field2 + "'";
                Num++;
            }

            if (this._user_field3 != null)
            {
                Cons += " And  user_field3=";
                Cons += "N'" + this._user_field3 + "'";
                Num++;
            }

            if (this._user_field4 != null)
            {
                Cons += " And  user_field4=";
                Cons += "N'" + this._user_field4 + "'";
                Num++;
            }

            if (this._user_field5 != null)
            {
                Cons += " And  user_field5=";
                Cons += "N'" + this._user_field5 + "'";
                Num++;
            }

            if (this._user_field6 != null)
            {
                Cons += " And  user_field6=";
                Cons += "N'" + this._user_field6 + "'";
                Num++;
            }

            if (this._user_field7 != null)
            {
                Cons += " And  user_field7=";
                Cons += "N'" + this._user_field7 + "'";
                Num++;
            }

            if (this._user_field8 != null)
            {
                Cons += " And  user_field8=";
                Cons += "N'" + this._user_field8 + "'";
                Num++;
            }

            if (this._user_field9 != null)
            {
                Cons += " And  user_field9=";
                Cons += "N'" + this._user_field9 + "'";
                Num++;
            }
            if (this._user_field10 != null)
            {
                Cons += " And  user_field10=";
                Cons += "N'" + this._user_field10 + "'";
                Num++;
            }

            // As in Search(), no set field means no WHERE clause, and the whole table is read.
            if (Num >= 1)
            {
                Cons = getWhereString(Cons);
                SQL += " where " + Cons + " ";
            }

            if (this.OrderBy.Length > 0)
            {
                SQL += " order by " + OrderBy;
            }

            try
            {
                // Fills the shared sdt, so recordCount and data afterwards reflect this query.
                DB.GetDataTable("asset_check_detail", SQL, sdt);
                // Execute is set only when the table has a row at iRow. Example: with 3 rows, iRow
                // 2 gives Execute 3 and Key from the third row, while iRow 3 leaves Execute 0 and
                // Key null.
                if (sdt.Rows.Count >= (iRow + 1))
                {
                    _result.Execute = sdt.Rows.Count;
                    // A DBNull cell passes this test and gives Key "", not null.
                    if (sdt.Rows[iRow][columnName] != null)
                    {
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Count Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }

            }
            // The same object is stored in _result, so the result property shows it afterwards.
            return _result;
        }

		/// <summary>
		/// sum
		/// </summary>
		public virtual int Sum (string columnName, string Where)
		{
			// Returns SUM(columnName) over the rows matching Where, converted to int. Returns 0
			// when columnName is empty or when anything fails.
			int retValu = 0;

			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}

			// columnName and Where are inserted verbatim. A Where is needed here, because the text
			// always contains where.
			string cmdText = " select sum(" + columnName + ") from asset_check_detail where " + Where;

		    try
		    {
				// Convert.ToInt32 rounds a non-integer sum to the nearest integer, choosing the
				// even one at .5, so 7.5 gives 8 and 6.5 gives 6. It throws for DBNull, which SUM
				// returns when no rows match; that exception is swallowed and yields 0.
				retValu = System.Convert.ToInt32(DB.ExecuteScalar(cmdText));
		    }
		    catch (System.Exception)
		    {
		    }

			return retValu;
		}

		/// <summary>
		/// query the number of records
		/// </summary>
		public virtual int RecordCount (string Where)
		{
			int retValu = 0;
			// Counts the rows matching Where. An empty or null Where returns 0 without querying,
			// so a bare call cannot count the whole table, while a Where such as 1=1 does.
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}

			// Where is inserted verbatim after where.
			string cmdText = " select count(*) from asset_check_detail where " + Where;

            try
            {
				// Query failures are swallowed and reported as 0, which looks the same as no
				// matches.
				retValu = System.Convert.ToInt32(DB.ExecuteScalar(cmdText));
            }
            catch (System.Exception)
            {
            }

            return retValu;
        }

		/// <summary>
		/// Excute update
		/// </summary>
		/// <param name="Conditions">update value</param>
		/// <param name="Where">condition</param>
		/// <returns>Return the number of execution</returns>
		public virtual int Update (string Conditions, string Where)
		{
			// Runs a raw UPDATE with caller-written SET and WHERE text. The mapped fields play no
			// part in the statement, but they are cleared anyway when it runs.
			int retValu = 0;

		    try
			{
			  // Only an empty Conditions string is rejected. Where is appended as given.
			  if(Conditions != "")
			  {
                // Example: Conditions "memo=N'x'" and Where "org_key=N'o1'" give: update
                // asset_check_detail set memo=N'x' where org_key=N'o1'.
                sql = "update asset_check_detail set " + Conditions + " where " + Where;
			    ClearFields();
                retValu = DB.ExecuteNonQuery(this.sql);
			  }
			  else
			  {
				  // An empty Conditions returns -1 without touching the database and without
				  // clearing the fields.
				  retValu = -1;
			  }
			}
            catch (System.Exception ex)
			{
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Update Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }

				// Failures are logged under the usual debug condition and reported as -1. The
				// fields were already cleared before the statement ran.
				retValu = -1;
			}

            return retValu;

		}

		/// <summary>
		/// query by condition
		/// </summary>
        public virtual DataTable Search (string Where)
		{
            // Selects with a caller-written WHERE and honours Condition and OrderBy as Search()
            // does. The mapped fields take no part in the filter but are cleared, and a single-row
            // result is bound into them.
            if (Condition.Length > 0)
            {
                sql = "select " + Condition + " from asset_check_detail";
            }
            else
            {
                sql = "select asset_check_detail.*  from asset_check_detail ";
            }

            // An empty Where selects the whole table.
            if (Where != "")
            {
                sql += " where " + Where + " ";
            }

            if (this.OrderBy.Length > 0)
            {
                sql += " order by " + OrderBy;
            }

            try
            {
                ClearFields();
                // Unlike Search(), the text is kept in the public sql field, and the table name is
                // passed in lower case.
                DB.GetDataTable("asset_check_detail", sql, sdt);
                // As in Search(), exactly one row is bound; any other count leaves the fields
                // cleared.
                if (sdt.Rows.Count == 1)
                {
                    BindRow(0);
                }
            }
            catch (System.Exception ex)
            {
                if (DB.DebugMode && DB.SmartProductDBType != BelbeTraSystem.Enum.SmartProductDBType.WEBOneClick)
                {
                    BelbeTraSystem.ExecuteSQLCommandException objExec = new ExecuteSQLCommandException(" Search Asset_check_detail failed ");
                    objExec.LogTextError(ex);
                }

            }
            return sdt;

		}

        /// <summary>
        /// Builds the empty schema used for sdt: one column per mapped field, System.Int32 for
        /// purchase_type and physical_type and System.String for all the rest, the date columns
        /// included.
        /// </summary>
        public virtual DataTable NewTable()
        {
            DataTable dt = new DataTable();

            DataColumn asset_check_detail_key = new DataColumn("asset_check_detail_key");																						
			asset_check_detail_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(asset_check_detail_key);

            DataColumn asset_check_main_key = new DataColumn("asset_check_main_key");																						
			asset_check_main_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(asset_check_main_key);

            DataColumn purchase_type = new DataColumn("purchase_type");																						
			// The Int32 type here matches the int fields and the integer parsing that BindRow does
			// for these two columns.
			purchase_type.DataType = System.Type.GetType("System.Int32");
            dt.Columns.Add(purchase_type);

            DataColumn item_key = new DataColumn("item_key");																						
			item_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(item_key);

            DataColumn physical_type = new DataColumn("physical_type");																						
			physical_type.DataType = System.Type.GetType("System.Int32");
            dt.Columns.Add(physical_type);

            DataColumn physical_key = new DataColumn("physical_key");																						
			physical_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(physical_key);

            DataColumn product_type_name = new DataColumn("product_type_name");																						
			product_type_name.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(product_type_name);

            DataColumn product_name = new DataColumn("product_name");																						
			product_name.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(product_name);

            DataColumn asset_type_name = new DataColumn("asset_type_name");																						
			asset_type_name.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(asset_type_name);

            DataColumn asset_number = new DataColumn("asset_number");																						
			asset_number.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(asset_number);

            DataColumn organization_name = new DataColumn("organization_name");																						
			organization_name.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(organization_name);

            DataColumn org_key = new DataColumn("org_key");																						
			org_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(org_key);

            DataColumn org_full_name = new DataColumn("org_full_name");																						
			org_full_name.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(org_full_name);

            DataColumn userid = new DataColumn("userid");																						
			userid.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(userid);

            DataColumn instock_date = new DataColumn("instock_date");																						
			instock_date.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(instock_date);

            DataColumn check_user = new DataColumn("check_user");																						
			check_user.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(check_user);

            DataColumn check_date = new DataColumn("check_date");																						
			check_date.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(check_date);

            DataColumn memo = new DataColumn("memo");																						
			memo.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(memo);

            DataColumn isaudit = new DataColumn("isaudit");																						
			isaudit.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(isaudit);

            DataColumn audit_user = new DataColumn("audit_user");																						
			audit_user.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(audit_user);

            DataColumn audit_date = new DataColumn("audit_date");																						
			audit_date.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(audit_date);

            DataColumn audit_user_key = new DataColumn("audit_user_key");																						
			audit_user_key.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(audit_user_key);

            DataColumn product_model = new DataColumn("product_model");																						
			product_model.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(product_model);

            DataColumn product_serial = new DataColumn("product_serial");																						
			product_serial.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(product_serial);

            DataColumn product_status = new DataColumn("product_status");																						
			product_status.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(product_status);

            DataColumn ip_address = new DataColumn("ip_address");																						
			ip_address.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(ip_address);

            DataColumn location = new DataColumn("location");																						
			location.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(location);

            DataColumn user_field1 = new DataColumn("user_field1");																						
			user_field1.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field1);

            DataColumn user_field2 = new DataColumn("user_field2");																						
			user_field2.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field2);

            DataColumn user_field3 = new DataColumn("user_field3");																						
			user_field3.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field3);

            DataColumn user_field4 = new DataColumn("user_field4");																						
			user_field4.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field4);

            DataColumn user_field5 = new DataColumn("user_field5");																						
			user_field5.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field5);

            DataColumn user_field6 = new DataColumn("user_field6");																						
			user_field6.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field6);

            DataColumn user_field7 = new DataColumn("user_field7");																						
			user_field7.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field7);

            DataColumn user_field8 = new DataColumn("user_field8");																						
			user_field8.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field8);

            DataColumn user_field9 = new DataColumn("user_field9");																						
			user_field9.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field9);

            DataColumn user_field10 = new DataColumn("user_field10");																						
			user_field10.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(user_field10);

            // Each call returns a new table, which the data getter's fallback relies on.
            return dt;
        }

        #region getWhereString
        /// <summary>
        /// Turns the " And  a=x And  b=y" list built by Delete, GetDeleteSQL, Search() and
        /// ResultCount into a valid condition by removing the leading And.
        /// </summary>
        private string getWhereString(string Where)
        {
            StringBuilder ssql = new StringBuilder(Where);
            // The replace is limited to the text before the first '=', so only the And ahead of
            // the first column name goes, and an And inside a later value is kept. Callers pass
            // only non-empty lists, so IndexOf always finds an '=' and the count is never -1,
            // which StringBuilder.Replace would reject.
            return ssql.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
        #endregion

		#endregion

	}
}
