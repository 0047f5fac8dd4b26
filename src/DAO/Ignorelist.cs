/*
 * Maps rows of the ignorelist table, keyed by computername with a memo column, onto an object
 * whose two nullable fields serve both as values to write and as filters to match. Setters, setKey
 * and BindRow fill the fields. Insert, Update, Delete and Search turn each non-null field into SET
 * or WHERE text built by string concatenation and run it through the shared DBAdapter, while the
 * Get…SQL variants return the same text without running it. Search and ResultCount load rows into
 * the cached table sdt, which recordCount, data and both BindRow overloads read. Most executing
 * methods call ClearFields after building their SQL, so fields must be set again before each call.
 */
using System;
using System.Data;
using System.Text;
using BelbeTraSystem.Enum;
using BelbeTraSystem.Data;
using BelbeTraSystem;

namespace BelbeTra.BLL.DAO
{
	public class Ignorelist : IData
	{

		#region Public Variant
		/// <summary>
		/// SQL string
		/// </summary>
		public string sql=string.Empty;
		/// <summary>
		/// Order column
		/// </summary>
		public string OrderBy=string.Empty;
		/// <summary>
		/// SELECT Condition
		/// </summary>
		public string Condition = string.Empty;
		/// <summary>
		/// DataTable fields counts
		/// </summary>
		public int Count ;
		#endregion

		#region Private Variant
		private DBAdapter DB;	
		/// <summary>
		/// Cached result table, created empty by the constructor and refilled by Search and
		/// ResultCount.
		/// </summary>
		private DataTable sdt;
		private Utility utt = new Utility();
		/// <summary>
		/// Replaced by Insert, GetInsertSQL and ResultCount; the Update and Delete methods leave it
		/// as it was.
		/// </summary>
		public Result _result;
		/// <summary>
		/// Null means unset: such a field is left out of SET and WHERE lists, while an empty string
		/// is still written or matched.
		/// </summary>
		private String _computername;
		private String _ignore_memo;

		#endregion

		#region Public Methods

		//CONSTRUCTOR
		public Ignorelist(DBAdapter db)
		{
			Count = 2 ;
			DB = db;			
			// Giving sdt its two string columns at once lets recordCount, data and BindRow work
			// before any search.
			sdt = NewTable() ;
		}

		#region  Get and Set Property
		
		/// <summary>
		/// Computer name
		/// </summary>
		public virtual String computername
		{
			//Get Property
			get{
				// A null field reads as an empty string, so the property cannot tell unset from
				// empty.
				if(_computername != null){
					return _computername;
				}else{
					return "";
				}
			}
			//Set Property
			set{
				// A null assignment is ignored; only ClearFields or setKey(null) returns the field
				// to null.
				if(value != null){
					_computername = utt.ReplaceInputedString(value);
				}
			}
		}
		/// <summary>
		/// 忽略说明
		/// </summary>
		public virtual String ignore_memo
		{
			//Get Property
			get{
				if(_ignore_memo != null){
					return _ignore_memo;
				}else{
					return "";
				}
			}
			//Set Property
			set{
				if(value != null){
					_ignore_memo = utt.ReplaceInputedString(value);
				}
			}
		}
		#endregion

		#region For IData

		/// <summary>
		/// DataTable row count
		/// </summary>
		public virtual int recordCount
		{
			get{
				// Counts rows cached by the last Search or ResultCount, not rows in the database;
				// RecordCount(string) queries the database instead.
				if(sdt != null ){
					return sdt.Rows.Count;
				}else{
					return 0;
				}
			}
		}

		/// <summary>
		/// DataTable
		/// </summary>
		public virtual DataTable data
		{
			get{
				if(sdt != null ){ return sdt;}
				else return NewTable();
			}
		}

		/// <summary>
		/// DBAdapter class
		/// </summary>
		public virtual DBAdapter DBAdapter
		{
			get{
				return DB;
			}
		}

		/// <summary>
		/// Result class
		/// </summary>
		public virtual Result result
		{
			get{
				return _result;
			}
		}

		/// <summary>
		/// Insert 
		/// </summary>
		/// <returns>0 : Success , -1 : Failed</returns>
		public virtual int Insert()
		{
			// An empty or unset key is replaced by a new GUID string, so the inserted row always
			// carries a computername.
			if(_computername == null || _computername == "" ){
				_computername = System.Guid.NewGuid().ToString() ;
			}

			_result = new Result();
			// Key exposes the key actually inserted, including a generated GUID.
			_result.Key = _computername;

			// An unset memo concatenates as an empty string, so the row receives N'' rather than
			// NULL.
			sql = "insert into ignorelist (computername,ignore_memo) " + 
				"values (N'"+_computername+"',N'"+_ignore_memo+"');";

			try{
				// The SQL text is already built, so clearing here leaves the fields empty whether
				// the statement succeeds or throws.
				ClearFields();
				_result.Execute  = DB.ExecuteNonQuery(sql);
				return _result.Execute;
			}
			catch(Exception e){
				// Failures are logged only in debug mode with a known database type; otherwise the
				// -1 result is the only signal.
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Insert Ignorelist failed ").LogTextError(e) ;
				}
				_result.Execute = -1;
				return _result.Execute;
			}
		}

		/// <summary>
		/// 取得Insert 的 SQL string，此 SQL string 會被附加至 HostTask 物件的 SQL string 之中（如果 HostTask 物件有設定）
		/// </summary>
		/// <returns></returns>
		public virtual string GetInsertSQL(){
			// Same key handling and statement text as Insert, but nothing runs and the fields stay
			// set, so the caller can combine this text with other statements.
			if(_computername == null || _computername == "" ){
				_computername = System.Guid.NewGuid().ToString() ;
			}

			_result = new Result();
			_result.Key = _computername;

			sql = "insert into ignorelist (computername,ignore_memo) " + 
				"values (N'"+_computername+"',N'"+_ignore_memo+"');";

			return sql ;
		}
		
		//Update
		/// <summary>
		/// Update
		/// </summary>
		/// <returns>0 : Success , -1 : Failed </returns>
		public virtual int Update()
		{
			// flag counts the fields placed in the SET list; zero means there is nothing to
			// update.
			int flag = 0 ;

			sql = "Update ignorelist set ";
			// computername is both written here and matched in the WHERE clause, so it is set to
			// its own value and only the memo actually changes.
			if(_computername != null){
				sql +="computername=";
				sql = sql + "N'"+_computername+"'," ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				sql +="ignore_memo=";
				sql = sql + "N'"+_ignore_memo+"'," ;
				flag ++ ;
			}
			if(flag >= 1 ){
				// Drops the trailing comma left by the last assignment.
				sql = sql.Substring(0,sql.Length-1);
			}
			try
			{
				if(flag >= 1 ){
					// Example: computername "pc1" and memo "x" give Update ignorelist set
					// computername=N'pc1',ignore_memo=N'x'  where computername = 'pc1' ;
					sql = sql + "  where computername = '"+_computername+"' ;";
                    // Clearing comes after the WHERE clause has read _computername.
                    ClearFields();
					return DB.ExecuteNonQuery(sql) ;
				}else{
					// With no field set, -1 is returned without touching the database.
					if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
						new ExecuteSQLCommandException(" Update Ignorelist failed ").LogTextError() ;
					}
					
					return -1;

				}
			}
			catch (Exception e)
			{
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Update Ignorelist failed ").LogTextError(e) ;
				}
				
				return -1;
			}
		}

		/// <summary>
		/// 取得Update 的 SQL string，此 SQL string 會被附加至 HostTask 物件的 SQL string 之中（如果 HostTask 物件有設定）
		/// </summary>
		/// <returns></returns>
		public virtual string GetUpdateSQL(){
			int flag = 0 ;

			sql = "Update ignorelist set ";
			if(_computername != null){
				sql +="computername=";
				sql = sql + "N'"+_computername+"'," ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				sql +="ignore_memo=";
				sql = sql + "N'"+_ignore_memo+"'," ;
				flag ++ ;
			}

			// Unlike Update, the fields stay set and the text is only returned.
			if(flag >= 1 ){
				sql = sql.Substring(0,sql.Length-1);
				sql = sql + "  where computername = '"+_computername+"'   ;";
			}

			return sql ;

		}

		/// <summary>
		/// Delete
		/// </summary>
		/// <returns>0 : Success , -1 : Failed </returns>
		public virtual int Delete()
		{			
			// Each non-null field adds an equality test, so with both set a row must match both
			// the key and the memo.
			int flag = 0 ;
			string Where = string.Empty;

			sql = "Delete From ignorelist ";
			if(_computername != null){
				Where += " And  computername=";
				Where = Where + "N'"+_computername+"'" ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				Where += " And  ignore_memo=";
				Where = Where + "N'"+_ignore_memo+"'" ;
				flag ++ ;
			}
			try
			{
				if(flag>=1){
					// Strips the leading And connector so the clause starts with the first test.
					Where = getWhereString(Where);
					sql = sql + " where "+Where + ";";
                    ClearFields();
					return DB.ExecuteNonQuery(sql);
				}else{
					// With no field set, no statement runs and -1 is returned, so an unfiltered
					// delete never reaches the database.
					if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
						new ExecuteSQLCommandException(" Delete Ignorelist failed ").LogTextError() ;
					}
					return -1;

				}
			}
			catch (Exception e)
			{
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Delete Ignorelist failed ").LogTextError(e) ;
				}
				return -1;
			}
		}

		/// <summary>
		/// 取得Delete 的 SQL string，此 SQL string 會被附加至 HostTask 物件的 SQL string 之中（如果 HostTask 物件有設定）
		/// </summary>
		/// <returns></returns>
		public virtual string GetDeleteSQL(){			
			int flag = 0 ;
			string Where = string.Empty;

			sql = "Delete From ignorelist ";
			if(_computername != null){
				Where += " And  computername=";
				Where = Where + "N'"+_computername+"'" ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				Where += " And  ignore_memo=";
				Where = Where + "N'"+_ignore_memo+"'" ;
				flag ++ ;
			}

			if(flag >= 1 ){

				Where = getWhereString(Where);

				sql = sql + " where "+Where + ";";
			}else{
				// With no filter the result is an empty string rather than an unconditional
				// delete.
				sql = string.Empty;
			}

			return sql ;
		}

		/// <summary>
		/// search
		/// </summary>
		/// <returns></returns>
		public virtual DataTable Search()
		{
			int flag = 0;			
			string Where = String.Empty;
			string sql = String.Empty;

			if(Condition.Length > 0 )
			{
				sql = "Select "+Condition+" From ignorelist";
			}else{
				sql = "Select ignorelist.*  "+
					"From ignorelist "; 
			}
			// Non-null fields become exact-match filters joined by And, in the same form Delete
			// uses.
			if(_computername != null){
				Where += " And  computername=";
				Where = Where + "N'"+_computername+"'" ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				Where += " And  ignore_memo=";
				Where = Where + "N'"+_ignore_memo+"'" ;
				flag ++ ;
			}
			if(flag >= 1 ){

				Where = getWhereString(Where);

				sql = sql + " where "+Where + " ";
			}

			if(OrderBy.Length > 0 ){
				sql = sql + " order by "+OrderBy;
			}

			try{
                // Fields are cleared after the WHERE text has been built from them and before the
                // query runs.
                ClearFields();
				DB.GetDataTable("Ignorelist" , sql , sdt);

				// Exactly one row is bound back into the fields; zero or several rows leave them
				// cleared.
				if(sdt.Rows.Count == 1 ){
					BindRow(0);
				}

			}
			catch(Exception e){
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Search Ignorelist failed ").LogTextError(e) ;
				}
			}
			// Returned even after a failure, with whatever the cached table then holds.
			return sdt;
		}

		/// <summary>
		/// bind row data into fields
		/// </summary>
		/// <param name="i">DataTable Index</param>
		public virtual void BindRow(int i)
		{
            // Clearing first stops values from a previously bound row from surviving.
            ClearFields();

            // A database NULL arrives as DBNull rather than null, so this test passes and DBNull's
            // ToString yields an empty string.
            if (sdt.Rows[i]["computername"] != null)
            {
                _computername = utt.ReplaceInputedString(sdt.Rows[i]["computername"].ToString());
            }
            if (sdt.Rows[i]["ignore_memo"] != null)
            {
                _ignore_memo = utt.ReplaceInputedString(sdt.Rows[i]["ignore_memo"].ToString());
            }
		}

		/// <summary>
		/// Insert or Update
		/// </summary>
		/// <param name="computername">Insert or Update by computername</param>
		/// <returns>0 ok -1 failed</returns>
		public virtual  int InsertUpdate(string computername)
		{
			int cnt = 0;

			// A null or empty argument goes straight to Insert, which uses whatever _computername
			// already holds or generates a GUID.
			if(computername==null || computername.Length == 0){
				return Insert();
			}

			// Single quotes are doubled for the lookup literal, and that doubled form is also what
			// the field holds for the following statement.
			string safeName = computername.Replace("'", "''");
			string sql = "";
			// The row-limiting clause differs by provider: rownum for the Oracle client, TOP 1
			// otherwise; the count is only compared against zero.
			if(DB.ProviderName == "System.Data.OracleClient"){
				sql = " select COUNT(*) from ignorelist " +
					  " where computername = '"+safeName+"' and rownum <= 1 "; 
			}else{
				sql = " select  TOP 1 COUNT(*) from ignorelist " +
					" where computername = '"+safeName+"' "; 
			}

			try{
				cnt = Convert.ToInt32(DB.ExecuteScalar(sql));
			}catch(Exception e){
				// A failed lookup is swallowed and leaves cnt at 0, so the row is then inserted.
				e.ToString();
			}

			if(cnt == 0){
				_computername = safeName;
				return Insert();
			}else{
				_computername = safeName;
				return Update();
			}
		}

		/// <summary>
		/// 取得InsertUpdate 的 SQL string，此 SQL string 會被附加至 HostTask 物件的 SQL string 之中（如果 HostTask 物件有設定）
		/// </summary>
		/// <param name="computername">computername</param>
		/// <returns></returns>
		public virtual  string GetInsertUpdateSql(string computername)
		{
			// Runs the same existence query as InsertUpdate against the database, then returns
			// insert or update text instead of executing it.
			int cnt = 0;

			if(computername==null || computername.Length == 0 ){
				return GetInsertSQL();
			}

			string safeName = computername.Replace("'", "''");
			string sql ="";
			if(DB.ProviderName == "System.Data.OracleClient"){
				sql = " select COUNT(*) from ignorelist " +
					" where computername = '"+safeName+"' and rownum <= 1 "; 
			}else{
				sql = " select  TOP 1 COUNT(*) from ignorelist " +
					" where computername = '"+safeName+"' "; 
			}

			try{
				 cnt = Convert.ToInt32(DB.ExecuteScalar(sql));
			}catch(Exception e){
				e.ToString();
			}

			if(cnt == 0){
				_computername = safeName;
				return GetInsertSQL();
			}else{

				_computername = safeName;
				return GetUpdateSQL();
			}
		}
		#endregion
		/// <summary>
		/// Clear variants 
		/// </summary>
		public virtual void ClearFields(){

			// Null is the unset state that every SQL builder skips.
			_computername = null;
			_ignore_memo = null;
		}

		/// <summary>
		/// set key value
		/// </summary>
		/// <param name="key">key</param>
		public virtual void setKey( string key ){
			// Unlike the property setter, a null key is accepted here and clears the field.
			_computername = (key == null) ? null : utt.ReplaceInputedString(key);
		}

		/// <summary>
		/// 從 DataTable 的某個 Column 搜尋某個值，若有搜尋到就Bind 該筆資料
		/// </summary>
		/// <param name="columnName">Column Name</param>
		/// <param name="value">搜尋值</param>
		/// <returns>0 : Success , -1 : Failed </returns>
		public virtual int BindRow(string columnName,string value){
		
			// The fields are cleared even when no row matches.
			ClearFields();
				
			int result = -1;
			if(sdt == null) return result ;

			for(int i = 0;i<sdt.Rows.Count;i++){
				// Values compare by their ToString text; the first matching row is bound and the
				// scan stops.
				if(sdt.Rows[i][columnName].ToString() == value){
					BindRow(i);
					result = 0;
					break;
				}
			}

			return result ;
		}

		/// <summary>
		/// Update
		/// </summary>
		/// <param name="Where"> Where Conditions </param>
		/// <returns>0 : Success , -1 : Failed </returns>
		public virtual int Update(string Where){

			// Builds the same SET list as Update(); a non-null Where replaces the key match and is
			// appended without a trailing semicolon.
			int flag = 0 ;

			sql = "update ignorelist set ";
			if(_computername != null){
				sql +="computername=";
				sql = sql + "N'"+_computername+"'," ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				sql +="ignore_memo=";
				sql = sql + "N'"+_ignore_memo+"'," ;
				flag ++ ;
			}
			if(flag >= 1 ){
				sql = sql.Substring(0,sql.Length-1);
			}
			try
			{
				if(flag >= 1 ){
					if(Where != null ){ sql = sql + " where " + Where ;
					}else{
						sql = sql + "  where computername = '"+_computername+"' ;";
					}
                    ClearFields();
					return DB.ExecuteNonQuery(sql) ;
				}else{
					if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
						new ExecuteSQLCommandException(" Update Ignorelist failed ").LogTextError() ;
					}
					
					return -1;
				}
			}
			catch (Exception e)
			{
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Update Ignorelist failed ").LogTextError(e) ;
				}
				
				return -1;
			}
		}

		/// <summary>
		/// 計算行數，並將Pointer 移至傳遞進來的numberRow
		/// </summary>
		/// <param name="columnName">欲知value 之 Column Name</param>
		/// <param name="iRow">欲移至第幾行</param>
		/// <returns> Result 物件 </returns>
		public virtual Result ResultCount(string columnName,int iRow){
			// Key stays null and Execute stays 0 if the query fails or returns fewer than iRow+1
			// rows.
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;

			int flag = 0;			
			string Where = String.Empty;
			string sql = String.Empty;

			// Unlike Search, the select list is always ignorelist.* and the fields are not
			// cleared, so the same filter stays set for the next call.
			sql = "select ignorelist.*  "+
				"from ignorelist "; 
			if(_computername != null){
				Where += " And  computername=";
				Where = Where + "N'"+_computername+"'" ;
				flag ++ ;
			}
			if(_ignore_memo != null){
				Where += " And  ignore_memo=";
				Where = Where + "N'"+_ignore_memo+"'" ;
				flag ++ ;
			}
			if(flag >= 1 ){

				Where = getWhereString(Where);

				sql = sql + " where "+Where + " ";
			}

			if(OrderBy.Length > 0 ){
				sql = sql + " order by "+OrderBy;
			}

			try{
				DB.GetDataTable("ignorelist" , sql , sdt);

				// Example: three rows with iRow 2 give Execute 3 and Key from the third row; iRow
				// 3 leaves Execute at 0.
				if(sdt.Rows.Count >= (iRow+1) ){
					this._result.Execute  = sdt.Rows.Count;
					if(sdt.Rows[iRow][columnName] != null ){
						this._result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}

			}
			catch(Exception e){
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Count Ignorelist failed ").LogTextError(e) ;
				}
			}
			return _result;
		}

		/// <summary>
		/// Sum
		/// </summary>
		/// <param name="columnName">欲Sum 之 Column Name</param>
		/// <param name="Where"> Where Conditions </param>
		/// <returns>Sum Value</returns>
		public virtual int Sum(string columnName , string Where ){

			int result = 0;

			// An empty or null column name returns 0 without a query.
			if(columnName == null || columnName.Length == 0 ){
				return 0 ;
			}

			// The text always ends with "where" followed by Where, so a condition must be
			// supplied.
			string sql = " select sum("+columnName+") from ignorelist where "+ Where ;

			try{
				result = Convert.ToInt32(DB.ExecuteScalar(sql));			
			}catch(Exception e){
				// Any failure, including a scalar that cannot convert to an int, is swallowed and
				// 0 is returned.
				e.ToString();
			}

			return result;
		}

		/// <summary>
		/// 計算特定條件下的筆數
		/// </summary>
		/// <param name="Where"> Where Conditions </param>
		/// <returns>Counts</returns>
		public virtual int RecordCount(string Where ){
				
			int result = 0;

			// Without a condition, 0 is returned and nothing is counted.
			if(Where == null || Where.Length == 0 ){
				return 0 ;
			}

			string sql = " select count(*) from ignorelist where "+ Where ;

			try{
				result = Convert.ToInt32(DB.ExecuteScalar(sql));			
			}catch(Exception e){
				e.ToString();
			}

			return result;
		}

		/// <summary>
		/// Update
		/// </summary>
		/// <param name="Conditions"> Conditions </param>
		/// <param name="Where"> Where Conditions </param>
		/// <returns>0 : Success , -1 : Failed </returns>
		public virtual int Update(string Conditions,string Where){
			
			int result = 0;

			try
			{
				// Conditions is a raw SET list and Where a raw filter, both inserted as given; an
				// empty Conditions yields -1 without a query.
				if(Conditions != ""){
					sql =  "update ignorelist set "+Conditions+" where "+Where;
                    ClearFields();
					result = DB.ExecuteNonQuery(sql);			
				}else{
					result = -1;
				}
			}
			catch (Exception e)
			{
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Update Ignorelist failed ").LogTextError(e) ;
				}
				result = -1 ;
			}
			
			return result;
		}

		/// <summary>
		/// search
		/// </summary>
		/// <param name="Where"> Where Conditions </param>
		/// <returns>DataTable</returns>
		public virtual DataTable Search(string Where)
		{
			if(Condition.Length > 0 )
			{
				sql = "select "+Condition+" from ignorelist";
			}else{
				sql = "select ignorelist.*  "+
					"from ignorelist "; 
			}
			// An empty Where selects every row; the current fields take no part in this filter but
			// are still cleared.
			if(Where != ""){
				sql = sql + " where "+Where + " ";
			}

			if(OrderBy.Length > 0 ){
				sql = sql + " order by "+OrderBy;
			}

			try{
                ClearFields();
				DB.GetDataTable("ignorelist" , sql , sdt);

				// As in Search(), a single result row is bound back into the fields.
				if(sdt.Rows.Count == 1 ){
					BindRow(0);
				}

			}
			catch(Exception e){
				if( DB.DebugMode && (DB.SmartProductDBType != SmartProductDBType.Unknown )){
					new ExecuteSQLCommandException(" Search Ignorelist failed ").LogTextError(e) ;
				}
			}
			return sdt;
		}
		/// <summary>
		/// NewTable
		/// </summary>
		/// <returns></returns>
		public virtual DataTable NewTable()
		{		
			// Builds the two-column string schema used for the initial cache and as the fallback
			// of data.
			DataTable table = new DataTable();		
			DataColumn t_computername  = new DataColumn("computername");
			t_computername.DataType = typeof(String);
			table.Columns.Add(t_computername);

			DataColumn t_ignore_memo  = new DataColumn("ignore_memo");
			t_ignore_memo.DataType = typeof(String);
			table.Columns.Add(t_ignore_memo);

			return table;
		}
		#endregion

		#region Private Methods
		
		/// <summary>
		/// 回傳正確Delete & Select SQL Where 字串
		/// </summary>
		/// <param name ="Where"> Where condition </param>
		/// <returns></returns>
		private string getWhereString(string Where)
		{
			// Removes each "And" found between index 0 and the first "=", which strips the leading
			// connector from the first clause. Example: " And  computername=N'pc1' And
			// ignore_memo=N'x'" becomes "   computername=N'pc1' And  ignore_memo=N'x'", since the
			// later And lies past that range and stays.
			StringBuilder sb  = new StringBuilder(Where);
			return sb.Replace("And" , "",0 , Where.IndexOf("=") ).ToString();
			
		}
		#endregion
	}
}
