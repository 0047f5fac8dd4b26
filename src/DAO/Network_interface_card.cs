/*
 * Maps rows of the network_interface_card table to an object whose three string fields act both as
 * values to write and as filters to match, where a null field means "not set". Callers set
 * properties, then call Insert, Update, Delete or Search. Each of these joins the non-null fields
 * into SQL text, passes it to the DBAdapter, and clears the fields, so the properties must be set
 * again before the next call. Search results are kept in the shared table sdt, and BindRow copies
 * a row back into the fields. The Get...SQL methods build the same statements without running
 * them.
 */
using System;
using System.Data;
using System.Text;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Utility;
using BelbeTraSystem.Security;
using BelbeTraSystem.Enum;
using Microsoft.Win32;
namespace BelbeTra.BLL.DAO {
public class Network_interface_card : IData
{
		private DBAdapter DB;
		/// <summary>
		/// Equals the number of columns that NewTable defines; no method shown here reads it.
		/// </summary>
		public int Count = 3;
		/// <summary>
		/// Holds the last result set. The constructor creates it, Search and ResultCount fill it,
		/// the data setter can replace it, and BindRow reads from it.
		/// </summary>
		private DataTable sdt;
		/// <summary>
		/// Insert and ResultCount assign a new Result here. The other methods leave the previous
		/// one in place.
		/// </summary>
		public  Result _result ;
		private  Utility utt = new Utility();
		/// <summary>
		/// Holds the last statement built by the write methods and by Search(string); Search() uses
		/// a local string and leaves this field unchanged.
		/// </summary>
		public string sql = string.Empty;
		/// <summary>
		/// Added as raw text after "order by" in both Search overloads and ResultCount whenever it
		/// is non-empty. No method resets it.
		/// </summary>
		public string OrderBy = string.Empty;
		/// <summary>
		/// Used as the select list by both Search overloads; when empty, all columns are selected.
		/// ResultCount ignores it.
		/// </summary>
		public string Condition =string.Empty;

		public Network_interface_card(DBAdapter db)
		{
			this.DB = db;
			// Starts with an empty three-column table, so recordCount is 0 and Search has a table
			// to fill.
			this.sdt=NewTable();
		}
		
		#region Field

		private  string _serial;
		/// <summary>
		/// The getter turns an unset (null) field into "", so a caller cannot tell "unset" from
		/// "empty" through the property. The setter ignores null, so only ClearFields or
		/// setKey(null) can unset serial.
		/// </summary>
		public virtual string serial {
			get { 
				if (_serial != null) { 
					return _serial; 
				} else {
					return "" ;
				}
			} 
			set { 
				if (value != null) { 
					_serial = utt.ReplaceInputedString(value);
				}
			} 
		}
		private  string _computer_guid;
		/// <summary>
		/// Follows the same null rules as serial: null means unset and is skipped by the filters in
		/// Update, Delete and Search.
		/// </summary>
		public virtual string computer_guid {
			get { 
				if (_computer_guid != null) { 
					return _computer_guid; 
				} else {
					return "" ;
				}
			} 
			set { 
				if (value != null) { 
					_computer_guid = utt.ReplaceInputedString(value);
				}
			} 
		}
		private  string _network_interface_card_name;
		/// <summary>
		/// Follows the same null rules as serial. The setter stores the value after passing it
		/// through ReplaceInputedString.
		/// </summary>
		public virtual string network_interface_card_name {
			get { 
				if (_network_interface_card_name != null) { 
					return _network_interface_card_name; 
				} else {
					return "" ;
				}
			} 
			set { 
				if (value != null) { 
					_network_interface_card_name = utt.ReplaceInputedString(value);
				}
			} 
		}
		#endregion

		/// <summary>
		/// Counts the rows left in sdt by the last Search, ResultCount or data assignment.
		/// </summary>
		public virtual int recordCount {
			get {
				if (sdt!=null) {
					return sdt.Rows.Count;
				} else {
					return 0 ;
				}
			}
		}
		/// <summary>
		/// When sdt is null, the getter returns a fresh empty table without storing it. The setter
		/// replaces sdt, and later searches fill the table that was assigned.
		/// </summary>
		public virtual DataTable data {
			get {
				if (sdt!=null) {
					return sdt;
				} else {
					return NewTable();
				}
			}
			set {
				sdt = value;
			}
		}
		public virtual DBAdapter DBAdapter
		{
			get {
				return DB;
			}
		}
		public virtual Result result {
			get {
				return _result ;
			}
		}
		/// <summary>
		/// Gives a missing or empty serial a new GUID string and stores it in result.Key before
		/// running, so the caller can read the generated key.
		/// </summary>
		public virtual int Insert( )
		 {
			if (_serial==null ||_serial==""){ //value is null
				_serial= Guid.NewGuid().ToString() ; //GUID
			}

 
			_result = new Result() ;
			_result.Key = _serial;

 			 sql = "insert into network_interface_card (serial,computer_guid,network_interface_card_name) values ";
			 // A field that was never set is concatenated as null, which C# turns into an empty
			 // string. For example, an unset computer_guid is written as N''.
			 sql += "("+ "N'"+_serial +"'" ;
			 sql += ","+ "N'"+_computer_guid +"'" ;
			 sql += ","+ "N'"+_network_interface_card_name +"'" ;
				 sql += ");";
			 
			try {
				// Clears the fields after the text is built but before it runs, so they are unset
				// even when the execution throws.
				ClearFields();
				_result.Execute = DB.ExecuteNonQuery(sql);
				return _result.Execute ;
			} catch(Exception ex) {
				// Logging happens only in debug mode when the database type is not DOTNET.
				// Otherwise a failure shows only as the -1 return.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Insert Network_interface_card failed ").LogTextError(ex);
				}
				_result.Execute = -1;
				return _result.Execute ;
			}
		
		}
		/// <summary>
		/// Returns the same text as Insert without running it or clearing the fields. Any generated
		/// GUID stays in serial, so a later Insert reuses it.
		/// </summary>
		public virtual string GetInsertSQL() {
			 if (_serial==null ||_serial=="") {
				_serial= Guid.NewGuid().ToString() ; //GUID
			}

			_result = new Result() ;
			_result.Key = _serial;

 			 sql = "insert into network_interface_card (serial,computer_guid,network_interface_card_name) values ";
			 sql += "("+ "N'"+_serial +"'" ;
			 sql += ","+ "N'"+_computer_guid +"'" ;
			 sql += ","+ "N'"+_network_interface_card_name +"'" ;
				 sql += ");";
			 
			return sql;
		}
		/// <summary>
		/// The SET list holds every non-null field, serial included, and the row is matched by
		/// serial. With serial "A" and name "eth0" set, the text is "Update network_interface_card
		/// set serial=N'A',network_interface_card_name=N'eth0'  where serial = 'A' ;".
		/// </summary>
		public virtual int Update()
		 {
			int _columnCount=0;
			sql = "Update network_interface_card set " ;
				if (_serial != null) {
					sql += "serial=" ;
				 	 sql += "N'"+_serial +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_computer_guid != null) {
					sql += "computer_guid=" ;
				 	 sql += "N'"+_computer_guid +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_network_interface_card_name != null) {
					sql += "network_interface_card_name=" ;
				 	 sql += "N'"+_network_interface_card_name +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
			if (_columnCount>=1) {
				// Removes the trailing comma left by the last assignment.
				sql = sql.Substring(0,sql.Length-1);
			}
			try {
				if (_columnCount>=1) {
				sql = sql +"  where serial = '"+_serial+"' ;";
				ClearFields();
				return DB.ExecuteNonQuery(sql);
				} else {
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
						new ExecuteSQLCommandException(" Update Network_interface_card failed ").LogTextError();
					}
					return -1;
				}
			} catch(Exception ex) {
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Update Network_interface_card failed ").LogTextError(ex);
				}
				return -1;
			}
		
		}
		/// <summary>
		/// When no field is set, this returns only "Update network_interface_card set " with no
		/// WHERE clause. It does not clear the fields.
		/// </summary>
		public virtual string GetUpdateSQL() {
			int _columnCount=0;
			sql = "Update network_interface_card set " ;
				if (_serial != null) {
					sql += "serial=" ;
				 	 sql += "N'"+_serial +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_computer_guid != null) {
					sql += "computer_guid=" ;
				 	 sql += "N'"+_computer_guid +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_network_interface_card_name != null) {
					sql += "network_interface_card_name=" ;
				 	 sql += "N'"+_network_interface_card_name +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
			if (_columnCount>=1) {
				sql = sql.Substring(0,sql.Length-1);
				sql = sql +"  where serial = '"+_serial+"'   ;";
			} 
			return sql ;
		}
		/// <summary>
		/// The WHERE clause ANDs together every non-null field. When nothing is set, it returns -1
		/// instead of deleting every row.
		/// </summary>
		public virtual int Delete()
		 {
			int _columnCount=0;
			String LastWhereString=String.Empty;
			sql = "Delete From network_interface_card ";
				if( _serial != null ) {
						LastWhereString+=" And  serial=";
						 LastWhereString += "N'"+_serial +"'";
					_columnCount++;
				}
				if( _computer_guid != null ) {
						LastWhereString+=" And  computer_guid=";
						 LastWhereString += "N'"+_computer_guid +"'";
					_columnCount++;
				}
				if( _network_interface_card_name != null ) {
						LastWhereString+=" And  network_interface_card_name=";
						 LastWhereString += "N'"+_network_interface_card_name +"'";
					_columnCount++;
				}
			try {
				if (_columnCount>=1) {
					// Strips the leading "And" so the clause starts with the first condition.
					LastWhereString= getWhereString( LastWhereString);
					sql = sql +" where "+LastWhereString+";";
					ClearFields();
					return DB.ExecuteNonQuery(sql);
				}else {
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Delete Network_interface_card failed ").LogTextError();
				}
				return -1;
				}
			} catch(Exception ex) {
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Delete Network_interface_card failed ").LogTextError(ex);
				}
				return -1;
			}
		
		}
		/// <summary>
		/// Returns an empty string when no field is set, and otherwise the same statement Delete
		/// would run. The fields are kept.
		/// </summary>
		public virtual string GetDeleteSQL() {
			int _columnCount=0;
			String LastWhereString=String.Empty;
			sql = "Delete From network_interface_card ";
				if( _serial != null ) {
						LastWhereString+=" And  serial=";
						 LastWhereString += "N'"+_serial +"'";
					_columnCount++;
				}
				if( _computer_guid != null ) {
						LastWhereString+=" And  computer_guid=";
						 LastWhereString += "N'"+_computer_guid +"'";
					_columnCount++;
				}
				if( _network_interface_card_name != null ) {
						LastWhereString+=" And  network_interface_card_name=";
						 LastWhereString += "N'"+_network_interface_card_name +"'";
					_columnCount++;
				}
			if (_columnCount>=1) {
				LastWhereString= getWhereString( LastWhereString);
				sql = sql +" where "+LastWhereString+";";
			} else {
				sql = string.Empty;
			}
				return sql ;
		
		}
		/// <summary>
		/// Filters on every non-null field. When exactly one row comes back, it is bound into the
		/// fields; otherwise the fields stay cleared. Exceptions are caught, and sdt is returned
		/// either way.
		/// </summary>
		public virtual DataTable Search()
		{
			int _columnCount=0;
			String LastWhereString=String.Empty;
			String sqlString=String.Empty;
			 if(Condition.Length>0){
				   sqlString = "Select "+ Condition +" From network_interface_card";
			 } else {
				   sqlString = "Select network_interface_card.*  From network_interface_card ";
			 }
				if( _serial != null ) {
						LastWhereString+=" And  serial=";
						 LastWhereString += "N'"+_serial +"'";
					_columnCount++;
				}
				if( _computer_guid != null ) {
						LastWhereString+=" And  computer_guid=";
						 LastWhereString += "N'"+_computer_guid +"'";
					_columnCount++;
				}
				if( _network_interface_card_name != null ) {
						LastWhereString+=" And  network_interface_card_name=";
						 LastWhereString += "N'"+_network_interface_card_name +"'";
					_columnCount++;
				}
			if (_columnCount>=1) {
				LastWhereString= getWhereString( LastWhereString);
				sqlString = sqlString +" where "+LastWhereString+" ";
			} 
			if (OrderBy.Length>0) { 
				sqlString += " order by "+OrderBy;
			} 
			try {
				// Clears the filters before querying, so a search with several or zero results
				// leaves every field unset.
				ClearFields();
				DB.GetDataTable("Network_interface_card", sqlString, sdt);
				if (sdt.Rows.Count==1) { 
					BindRow(0); 
				}
			} catch(Exception ex) {
				if (DB.DebugMode  && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Search Network_interface_card failed ").LogTextError(ex);
				}
			}
			return sdt;
		}
		/// <summary>
		/// Clears the fields, then copies row i through ReplaceInputedString. A database NULL is
		/// DBNull rather than null, so it passes the check and becomes "" (set, not unset). i must
		/// be a valid row index.
		/// </summary>
		public virtual void BindRow(int i){
			ClearFields();
 			if (sdt.Rows[i]["serial"]!=null){
				_serial = utt.ReplaceInputedString(sdt.Rows[i]["serial"].ToString());
			}
 			if (sdt.Rows[i]["computer_guid"]!=null){
				_computer_guid = utt.ReplaceInputedString(sdt.Rows[i]["computer_guid"].ToString());
			}
 			if (sdt.Rows[i]["network_interface_card_name"]!=null){
				_network_interface_card_name = utt.ReplaceInputedString(sdt.Rows[i]["network_interface_card_name"].ToString());
			}
		}
		/// <summary>
		/// A null or empty serial goes straight to Insert and gets a generated GUID. Otherwise the
		/// method counts rows with that serial, using rownum on Oracle and TOP 1 on other
		/// providers. It updates when a row exists and inserts when none does.
		/// </summary>
		public virtual int InsertUpdate(string serial) {
			int _countlineField=0;
			if (serial==null || serial.Length==0) { 
				return Insert();
			}
			serial = utt.ReplaceInputedString(serial);
			string countlinesql =""; 
			if (DB.ProviderName=="System.Data.OracleClient"){
				countlinesql =" select COUNT(*) from network_interface_card where serial = '"+serial+"' and rownum <= 1 ";
			}else{
				countlinesql =" select  TOP 1 COUNT(*) from network_interface_card where serial = '"+serial+"' ";
			}
			try {
				// If the count query fails, the exception is swallowed and the count stays 0, so
				// the Insert path is taken.
				_countlineField = System.Convert.ToInt32(DB.ExecuteScalar(countlinesql));
			}catch(Exception) {
			}
			// Only serial is assigned here. The other fields must have been set through the
			// properties beforehand.
			if (_countlineField== 0 ){
				_serial=serial;
				return Insert();
			} else	{
				_serial=serial;
				return Update();
			}

		}
		/// <summary>
		/// Although it returns text, it still runs the count query against the database to choose
		/// between insert and update.
		/// </summary>
		public virtual string GetInsertUpdateSql(string serial) {
			int _countlineField=0;
			if (serial==null || serial.Length==0) { 
				return GetInsertSQL();
			}
			serial = utt.ReplaceInputedString(serial);
			string countlinesql =""; 
			if (DB.ProviderName=="System.Data.OracleClient"){
				countlinesql =" select COUNT(*) from network_interface_card where serial = '"+serial+"' and rownum <= 1 ";
			}else{
				countlinesql =" select  TOP 1 COUNT(*) from network_interface_card where serial = '"+serial+"' ";
			}
			try {
				_countlineField = System.Convert.ToInt32(DB.ExecuteScalar(countlinesql));
			}catch(Exception) {
			}
			if (_countlineField== 0 ){
				_serial=serial;
				return GetInsertSQL();
			} else	{
				_serial=serial;
				return GetUpdateSQL();
			}

		}
		/// <summary>
		/// Sets every field back to null, the unset state that Update, Delete and Search skip. This
		/// is different from "".
		/// </summary>
		public virtual void ClearFields(){
			 _serial=null ;
			 _computer_guid=null ;
			 _network_interface_card_name=null ;
		}
		/// <summary>
		/// Changes only serial, and null unsets it.
		/// </summary>
		public virtual void setKey(string key){
 			 _serial=(key==null) ? null : utt.ReplaceInputedString(key) ;
		}
		/// <summary>
		/// Clears the fields and scans sdt for the first row whose column text equals value, then
		/// binds that row. Returns 0 when found and -1 when no row matches or sdt is null; on a
		/// miss, all fields stay unset.
		/// </summary>
		public virtual int BindRow(string columnName, string value){
			this.ClearFields();
			int _out =-1;
			int i=0;
			if (sdt == null ) {
				return _out;
			}
			for(i=0;i<sdt.Rows.Count;i++){
   				if (sdt.Rows[i][columnName].ToString()==value){
					BindRow(i);
					_out =0;
					break;
				}
			}			
		return _out;
		}
		/// <summary>
		/// Works like Update() but uses the caller's raw Where text. A null Where falls back to
		/// matching serial, while an empty string still adds " where ".
		/// </summary>
		public virtual int Update(string Where)
		 {
			int _columnCount=0;
			sql = "update network_interface_card set " ;
				if (_serial != null) {
					sql += "serial=" ;
				 	 sql += "N'"+_serial +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_computer_guid != null) {
					sql += "computer_guid=" ;
				 	 sql += "N'"+_computer_guid +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
				if (_network_interface_card_name != null) {
					sql += "network_interface_card_name=" ;
				 	 sql += "N'"+_network_interface_card_name +"'";
				 	 sql +="," ;
					 _columnCount++;
				}
			if (_columnCount>=1) {
				sql = sql.Substring(0,sql.Length-1);
			}
			try {
				if (_columnCount>=1) {
					if (Where!=null) {
						sql = sql +" where "+ Where;
					}else{
						sql = sql +"  where serial = '"+_serial+"' ;";
					}
				ClearFields();
				return DB.ExecuteNonQuery(sql);
				} else {
					if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
						new ExecuteSQLCommandException(" Update Network_interface_card failed ").LogTextError();
					}
					return -1;
				}
			} catch(Exception ex) {
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Update Network_interface_card failed ").LogTextError(ex);
				}
				return -1;
			}
		
		}
		/// <summary>
		/// Runs the filtered select into sdt without clearing the fields. It sets Execute and Key
		/// only when row iRow exists. For example, with 3 rows and iRow 2, 3&gt;=3 holds, so
		/// Execute is 3 and Key is the column's text; with iRow 3, Execute stays 0 and Key stays
		/// null.
		/// </summary>
		public virtual Result ResultCount(string columnName,int iRow)
		{
			_result = new Result();
			_result.Key=null;
			_result.Execute = 0;
			int _columnCount=0;
			String LastWhereString=String.Empty;
			String sqlString=String.Empty;
			 sqlString = "select network_interface_card.*  from network_interface_card ";
				if( _serial != null ) {
						LastWhereString+=" And  serial=";
						 LastWhereString += "N'"+_serial +"'";
					_columnCount++;
				}
				if( _computer_guid != null ) {
						LastWhereString+=" And  computer_guid=";
						 LastWhereString += "N'"+_computer_guid +"'";
					_columnCount++;
				}
				if( _network_interface_card_name != null ) {
						LastWhereString+=" And  network_interface_card_name=";
						 LastWhereString += "N'"+_network_interface_card_name +"'";
					_columnCount++;
				}
			if (_columnCount>=1) {
				LastWhereString= getWhereString( LastWhereString);
				sqlString = sqlString +" where "+LastWhereString+" ";
			} 
			if (OrderBy.Length>0) { 
				sqlString = sqlString + " order by "+OrderBy;
			} 
			try {
				DB.GetDataTable("network_interface_card", sqlString, sdt);
					if (sdt.Rows.Count >=iRow+1) { 
						_result.Execute=sdt.Rows.Count;
					if (sdt.Rows[iRow][columnName]!=null){
						_result.Key=sdt.Rows[iRow][columnName].ToString();
					}
 				}
			} catch(Exception ex) {
				if (DB.DebugMode  && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Count Network_interface_card failed ").LogTextError(ex);
				}
 			}
			return _result;
		}
		/// <summary>
		/// A null or empty columnName returns 0. Where is appended as raw text. A failed query or a
		/// non-numeric result is swallowed and yields 0, and a fractional sum is rounded by
		/// Convert.ToInt32.
		/// </summary>
		public virtual int Sum(string columnName, string Where)
		{
			int _out=0;
			if (columnName == null || columnName.Length == 0 ){
				return 0;
			}
			string countlinesql =" select sum("+columnName+") from network_interface_card where "+ Where;
			try {
				_out = System.Convert.ToInt32(DB.ExecuteScalar( countlinesql ));
			}catch(Exception) {
			}
			return _out;
		}

		/// <summary>
		/// A null or empty Where returns 0 without querying, so this method cannot count the whole
		/// table.
		/// </summary>
		public virtual int RecordCount(string Where)
		{
			int _out=0;
			if ( Where == null || Where.Length == 0 ){
				return 0;
			}
			string countlinesql =" select count(*) from network_interface_card where "+ Where;
			try {
				_out = System.Convert.ToInt32(DB.ExecuteScalar( countlinesql ));
			}catch(Exception) {
			}
			return _out;
		}

		/// <summary>
		/// Takes a raw SET list and raw WHERE text. An empty Conditions returns -1, and the fields
		/// are cleared even though they are not used.
		/// </summary>
		public virtual int Update(string Conditions,string Where) 
		{
			int result=0;
			try {
				if (Conditions!="") {
					sql = "update network_interface_card set " + Conditions+" where "+Where;
					ClearFields();
					result = DB.ExecuteNonQuery(sql);
				}else{
					result = -1;
				}
			} catch(Exception ex) {
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Update Network_interface_card failed ").LogTextError(ex);
				}
				result = -1;
			}
			return result;
		}



		/// <summary>
		/// An empty Where leaves out the WHERE clause; the built text is kept in the sql field. As
		/// in Search(), a single returned row is bound into the fields.
		/// </summary>
		public virtual DataTable Search(string Where)
		{
			if(Condition.Length>0){
				sql = "select "+ Condition +" from network_interface_card";
			}else{
				sql = "select network_interface_card.*  from network_interface_card ";
			}
			if (Where != "") {
				sql = sql +" where "+Where+" ";
			}
			if (OrderBy.Length>0) { 
				sql = sql + " order by "+OrderBy;
			} 
			try {
				this.ClearFields();
				DB.GetDataTable("network_interface_card", sql, sdt);
				if (sdt.Rows.Count==1) { 
					BindRow(0); 
				}
			} catch(Exception ex) {
				if (DB.DebugMode  && DB.SmartProductDBType != SmartProductDBType.DOTNET) {
					new ExecuteSQLCommandException(" Search Network_interface_card failed ").LogTextError(ex);
				}
			}
			return sdt;
		}

		/// <summary>
		/// Builds an empty table with the three mapped columns, all typed as string.
		/// </summary>
		public virtual DataTable NewTable()
		{
			DataTable dt = new DataTable();
			DataColumn dc;
			dc = new DataColumn("serial");
			dc.DataType = typeof(string);
			dt.Columns.Add(dc);
			dc = new DataColumn("computer_guid");
			dc.DataType = typeof(string);
			dt.Columns.Add(dc);
			dc = new DataColumn("network_interface_card_name");
			dc.DataType = typeof(string);
			dt.Columns.Add(dc);
			return dt;
		}
		/// <summary>
		/// Removes "And" only between the start and the first "=". For " And  serial=N'A' And
		/// computer_guid=N'B'", only the leading And goes, giving "   serial=N'A' And
		/// computer_guid=N'B'". The input must contain "=", which holds for every caller shown.
		/// </summary>
		private String getWhereString(String Where){
			StringBuilder stringBuilder = new StringBuilder( Where );
			return stringBuilder.Replace("And","",0,Where.IndexOf("=")).ToString();
		}
	}
}
