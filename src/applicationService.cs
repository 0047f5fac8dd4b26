/*
 * Reads and writes rows of the application table along two data paths: the inherited conn object
 * (parameterized commands, an optional Trans, Result wrappers) and a data-access object from
 * SQL.getDAL(), which the list and policy methods use. Several queries return DataTables whose
 * selected and always_deny columns are 'Y'/'N' strings, computed from key lists or from a left
 * join with policy_deny_app. AppDT2List turns such a table into AppForSelect objects. The
 * Keep…/SetList… pairs read flagged keys from one list and re-mark them on another. The two
 * version-operation helpers translate between list indexes and operator strings in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeTra.DAL;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraSystem.Data;
using System.Data.Common;
using BelbeTraLibrary.Commons;
using BelbeTra.Entity;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Declares no fields of its own; conn and isMySQL come from BaseService, and instances are
    /// obtained only through create() because the constructor is private.
    /// </summary>
    public class applicationService:BaseService
    {
        public static applicationService create()
        {
            return new applicationService();
        }

        private applicationService()
        {
        }

        /// <summary>
        /// Inserts one row inside the caller's transaction, binding every column as a parameter.
        /// The key is taken from the entity as given, unlike InsertApplication, which generates
        /// one. The caller gets whatever conn.ExecuteNonQuery reports.
        /// </summary>
        public int Insert(BelbeTra.Entity.application  list ,Trans tran)
        {
            SqlCommand cmdSql = null;
            cmdSql = new SqlCommand(@"insert into application (application_key,application_name,execute_file_name,
                        window_title,description) values
                        (@application_key,@application_name,@execute_file_name,@window_title,@description)");
             cmdSql.AddParameter ("@application_key", list.application_key);
             cmdSql.AddParameter ("@application_name", list.application_name);
             cmdSql.AddParameter ("@execute_file_name", list.execute_file_name);
             cmdSql.AddParameter ("@window_title", list.window_title);
             cmdSql.AddParameter ("@description", list.description);
            return conn.ExecuteNonQuery(cmdSql, tran);
        }

        /// <summary>
        /// Same insert as Insert, but for an ApplicationClass and with no transaction. The Result
        /// initialised on the next lines is replaced by the one ExcuteSQLWithResult returns, so
        /// Error and Value come from that call.
        /// </summary>
        public BelbeTraLibrary.Commons.Result Insert1(BelbeTra.Entity.PolicyEntities.ApplicationClass list)
        {
            BelbeTraLibrary.Commons.Result rslt = new BelbeTraLibrary.Commons.Result();
            rslt.Error = false; rslt.Value = string.Empty;
            SqlCommand cmdSql = null;
            cmdSql = new SqlCommand(@"insert into application (application_key,application_name,execute_file_name,
                        window_title,description) values
                        (@application_key,@application_name,@execute_file_name,@window_title,@description)");
            cmdSql.AddParameter("@application_key", list.application_key);
            cmdSql.AddParameter("@application_name", list.application_name);
            cmdSql.AddParameter("@execute_file_name", list.execute_file_name);
            cmdSql.AddParameter("@window_title", list.window_title);
            cmdSql.AddParameter("@description", list.description);
            rslt = conn.ExcuteSQLWithResult(cmdSql,false);
            return rslt;
        }

        /// <summary>
        /// 根据进程名查找应用程序
        /// </summary>
        /// <param name="process">进程名</param>
        /// <returns>
        ///  匹配的记录数
        /// </returns>
        public int GetApplicationByProcess(string process)
        {
            SqlCommand sqlCmd = null;
            // Matches execute_file_name exactly; the caller gets the row count, so 0 means no
            // application has that file name.
            sqlCmd = new SqlCommand("select execute_file_name from  application where execute_file_name=@process");
            sqlCmd.AddParameter("@process", process);
            return conn.GetDataTable(sqlCmd).Rows.Count;
        }

        public DataTable GetApplications()
        {
            // The constant N'N' column gives every row a selected flag of 'N', so the table
            // carries the same flag column as the key-driven queries below.
            DataTable dtRecord = conn.GetDataTable(@"select N'N' AS selected, application_key,application_name,execute_file_name,window_title,description from application ");
            return dtRecord;
        }

        /// <summary>
        /// Deletes the listed keys from application and then from dashboard_setting, both under the
        /// same transaction. s_key must hold keys joined by the three characters ',' (quote, comma,
        /// quote), without outer quotes, because the SQL text adds them.
        /// </summary>
        public int DeleteApplication(string s_key, Trans tran)
        {
            string strDelSQL = "";
            int iRet = 0;
            //1.Aplication
            string keyList = QuoteKeyList(s_key);
            strDelSQL = string.Format(@"delete from application where application_key in ('{0}') ", keyList);
            iRet = conn.ExecuteNonQuery(strDelSQL, tran);
            // A -1 from the first delete returns at once and skips the dashboard_setting delete;
            // otherwise the caller receives the count from the second delete only.
            if (iRet == -1)
                return iRet;

            //2.Dashboard
            strDelSQL = string.Format(@"delete from dashboard_setting where dashboard_setting_key in  ('{0}') ", keyList);
            iRet = conn.ExecuteNonQuery(strDelSQL, tran);
            return iRet;
        }

        /// <summary>
        /// Splits on the ',' separator, doubles any single quote left inside each key, and rejoins,
        /// so the result fits between the outer quotes of IN ('...'). Example: a','b'c becomes
        /// a','b''c, giving IN ('a','b''c'). A null input is treated as an empty string.
        /// </summary>
        private static string QuoteKeyList(string keys)
        {
            return string.Join("','", (keys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None).Select(k => k.Replace("'", "''")));
        }

        /// <summary>
        /// 获取applicationName
        /// </summary>
        /// <returns></returns>
        public DataTable GetApplicationName()
        {
            // DISTINCT collapses applications that share a name into one row.
            DataTable dtRecord = conn.GetDataTable(@"select distinct application.application_name from application");
            return dtRecord;
        }
       
        public DataTable GetAppListByKey(string appKey)
        {
            // Returns the rows whose key equals appKey, with the same columns as GetApplications
            // but no selected flag.
            SqlCommand sqlCmd = new SqlCommand(@"select application_key,application_name,execute_file_name,window_title,description from application where application_key=@appKey");
            sqlCmd.AddParameter("@appKey", appKey);
            DataTable dtRecord = conn.GetDataTable(sqlCmd);
            return dtRecord;
        }

        /// <summary>
        /// Updates the row named by application_key outside any transaction and returns ExcuteSQL's
        /// result; the key itself is never changed.
        /// </summary>
        public int UpdateAppList(BelbeTra.Entity.application list)
        {
            SqlCommand sqlCmd = null;
            sqlCmd = new SqlCommand(@"update application set application_name=@appName,execute_file_name=@exeFileName,window_title=@winTitle,description=@appDesc 
where application_key=@appKey  ");
            sqlCmd.AddParameter("@appName", list.application_name);
            sqlCmd.AddParameter("@exeFileName", list.execute_file_name);
            sqlCmd.AddParameter("@winTitle", list.window_title);
            sqlCmd.AddParameter("@appDesc",list.description);
            sqlCmd.AddParameter("@appKey",  list.application_key);
           
            return conn.ExcuteSQL(sqlCmd);
        }

        /// <summary>
        /// Same update as UpdateAppList, but for an ApplicationClass, reporting through the Result
        /// that ExcuteSQLWithResult returns rather than the one initialised above.
        /// </summary>
        public BelbeTraLibrary.Commons.Result UpdateAppList1(BelbeTra.Entity.PolicyEntities.ApplicationClass list)
        {
            BelbeTraLibrary.Commons.Result rslt = new BelbeTraLibrary.Commons.Result();
            rslt.Error = false; rslt.Value = string.Empty;
            SqlCommand sqlCmd = null;
            sqlCmd = new SqlCommand(@"update application set application_name=@appName,execute_file_name=@exeFileName,window_title=@winTitle,description=@appDesc
where application_key=@appKey  ");
            sqlCmd.AddParameter("@appName", list.application_name);
            sqlCmd.AddParameter("@exeFileName", list.execute_file_name);
            sqlCmd.AddParameter("@winTitle", list.window_title);
            sqlCmd.AddParameter("@appDesc", list.description);
            sqlCmd.AddParameter("@appKey", list.application_key);
            rslt = conn.ExcuteSQLWithResult(sqlCmd);
            return rslt;
        }

        /// <summary>
        /// 根据传入参数判断是否有重复数据
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="exeFileName"></param>
        /// <param name="winTitle"></param>
        /// <param name="key"></param>
        /// <returns>
        ///  true:存在相同
        ///  false:不存在
        /// </returns>
        public bool IsApplicationExist(string appName, string exeFileName, string winTitle, string key)
        {
            string strSQL = string.Empty;
            // With an empty key, every row is searched for the same application_name and
            // execute_file_name. With any other key, the row with that key is excluded, so a
            // record being edited does not match itself. Example: editing key K with an unchanged
            // name and file finds only K, which is excluded, so the result is false.
            if (key == "")
            {
                // Quotes are doubled before the values go inside the SQL literals; a null name or
                // file name becomes an empty literal.
                strSQL = string.Format(@" select application_key,application_name,execute_file_name,window_title from application where application_name ='{0}' and execute_file_name ='{1}'  ", appName?.Replace("'", "''"), exeFileName?.Replace("'", "''"));
            }
            else
            {
                strSQL = string.Format(@"select application_key,application_name,execute_file_name,window_title 
                                from application 
                                where application_name ='{0}' and execute_file_name ='{1}' and application_key<>'{2}'", appName?.Replace("'", "''"), exeFileName?.Replace("'", "''"), key?.Replace("'", "''"));
            }
            DataTable dtRecord = conn.GetDataTable(strSQL);
            if (dtRecord.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 通过应用程序key获取列表
        /// </summary>
        /// <param name="appkey"></param>
        /// <returns></returns>
        public DataTable GetApplicationByKey(string appkey)
        {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT");
            // appkey is placed into IN (...) exactly as written, so it must already be a
            // comma-separated list of quoted keys, such as 'k1','k2'. When appkey is null or
            // empty, the SEL column is left out altogether.
            if (!string.IsNullOrEmpty(appkey))
            {
                strSQL.Append(" CASE");
                // SEL holds the strings 'true' or 'false', not the 'Y'/'N' flags the other queries
                // in this class produce.
                strSQL.AppendFormat(" WHEN application_key IN ({0}) THEN 'true'", appkey);
                strSQL.Append(" ELSE 'false'");
                strSQL.Append(" END AS SEL,");
            }
            strSQL.Append(" application_key,");
            strSQL.Append(" application_name,");
            strSQL.Append(" execute_file_name,");
            strSQL.Append(" window_title,");
            strSQL.Append(" description,");
            // allow_time is returned as an empty string for every row.
            strSQL.Append(" N'' AS allow_time");
            strSQL.Append(" FROM application AS a");
            return conn.GetDataTable(strSQL.ToString());
        }

        /// <summary>
        /// Copies each row into an AppForSelect. The table must contain all eleven named columns,
        /// because DataRow.IsNull throws for an unknown column name. The query in
        /// get_application_list_for_deny_software_group supplies every one of them.
        /// </summary>
        public List<AppForSelect> AppDT2List(DataTable dt)
        {
            List<AppForSelect> lstAppForSelect = new List<AppForSelect>();
            var Objs = from i in dt.AsEnumerable()
                       select new AppForSelect
                       {
                           // A NULL flag becomes 'N' and a NULL text column becomes an empty
                           // string, so no property receives a database NULL.
                           selected = i.IsNull("selected") ? "N" : i.Field<string>("selected"),
                           always_deny = i.IsNull("always_deny") ? "N" : i.Field<string>("always_deny"),
                           application_key =i.IsNull("application_key") ? string.Empty : i.Field<string>("application_key"),
                           application_name = i.IsNull("application_name") ? string.Empty : i.Field<string>("application_name"),
                           execute_file_name =i.IsNull("execute_file_name") ? string.Empty : i.Field<string>("execute_file_name"),
                           window_title = i.IsNull("window_title") ? string.Empty : i.Field<string>("window_title"),
                           description = i.IsNull("description") ? string.Empty : i.Field<string>("description"),
                           alert_message=i.IsNull("alert_message") ? string.Empty : i.Field<string>("alert_message"),
                           publisher = i.IsNull("publisher") ? string.Empty : i.Field<string>("publisher"),
                           versionfilter = i.IsNull("versionfilter") ? string.Empty : i.Field<string>("versionfilter"),
                           version_criteria = i.IsNull("version_criteria") ? string.Empty : i.Field<string>("version_criteria")
                       };
            return Objs.ToList();
        } 

        /// <summary>
        /// Flags every application against one policy. The left join finds the policy_deny_app row
        /// for this policy_key and type, with a NULL type counting as 0. A row with always_deny 'N'
        /// gives selected Y and always_deny N. A row with always_deny 'Y' gives selected N and
        /// always_deny Y. No row gives N and N, because the NULL from the join fails both WHEN
        /// tests.
        /// </summary>
        public List<AppForSelect> get_application_list_for_deny_software_group(string policy_key, int type = 0)
        {
            List<AppForSelect> result = new List<AppForSelect>();
            var dal = SQL.getDAL();
            string q = string.Format(@"
select case when pda.always_deny='N' then N'Y' else N'N' end as selected,
case when pda.always_deny='Y' then N'Y' else N'N' end as always_deny,application_key,application_name
,execute_file_name,window_title,description,alert_message,publisher,versionfilter
,version_criteria 
from application a 
left join policy_deny_app pda on pda.app_key=a.application_key and pda.policy_key='{0}' and ISNULL(pda.type,0)={1}
", policy_key?.Replace("'", "''"), type);
            DataTable dt = dal.getTable(q);
            // ReadOnly is cleared on both flag columns so that values can be assigned to them.
            if (dt.Columns.Contains("selected")) { dt.Columns["selected"].ReadOnly = false; }
            if (dt.Columns.Contains("always_deny")) { dt.Columns["always_deny"].ReadOnly = false; }    
            result = AppDT2List(dt);
            return result;
        }

        /// <summary>
        /// 根据传入的selected取应用程序列表信息
        /// </summary>
        /// <param name="applicationKeys"></param>
        /// <returns></returns>
        public DataTable get_application_for_deny_software_group(string applicationKeys,string app_keys_always_deny)
        {
            // Turns a comma-separated key string into a quoted SQL list after doubling quotes:
            // k1,k2 becomes 'k1','k2'. An empty string gives '', and a null argument throws before
            // any SQL is built.
            string p = "'" + applicationKeys.Replace("'", "''").Replace(",", "','") + "'";
            string pd = "'" + app_keys_always_deny.Replace("'", "''").Replace(",", "','") + "'";
            // Here the flags come from the two key lists, not from stored policy rows, so a key
            // listed in both arguments is flagged Y in both columns.
            string sql = string.Format(@"select case when a.application_key in ({0}) then N'Y' else N'N' end as selected,
case when a.application_key in ({1}) then N'Y' else N'N' end as always_deny,application_key,application_name
,execute_file_name,window_title,description,alert_message,publisher,versionfilter
,version_criteria from application a; ", p,pd);
            DbCommand comm = conn.GetSqlStringCommond(sql);
            DataTable dt = conn.ExecuteDataTable(comm);
            if (dt.Columns.Contains("selected")) { dt.Columns["selected"].ReadOnly = false; }
            if (dt.Columns.Contains("always_deny")) { dt.Columns["always_deny"].ReadOnly = false; }
            return dt;
        }

        public DataTable get_application1(string applicationKeys)
        {
            // Lists every application with selected Y for keys in the comma-separated argument,
            // plus an allow_time column that is empty for every row. The quoting works as in
            // get_application_for_deny_software_group.
            string p = "'" + applicationKeys.Replace("'", "''").Replace(",", "','") + "'";
            string sql = string.Empty;
            sql = string.Format(@"SELECT case when application.application_key in ({0}) then N'Y' else N'N' end as selected,application_key,
                        application_name,execute_file_name,window_title,description,N'' as allow_time 
                        FROM application; ",p);
            DataTable dtRecord = conn.GetDataTable(sql);
            dtRecord.Columns["selected"].ReadOnly = false;
            return dtRecord;
        }

        /// <summary>
        /// 传入Keys返回applicationList
        /// </summary>
        /// <param name="applicationKeys"></param>
        /// <returns></returns>
        public DataTable get_applicationList(string applicationKeys)
        {
            // Returns only the applications whose key appears in the comma-separated list, quoted
            // the same way: a,b gives IN ('a','b').
            string p = "'" + applicationKeys.Replace("'", "''").Replace(",", "','") + "'";
            string sql = string.Empty;            
            sql = string.Format(@"SELECT application_key,application_name,execute_file_name,window_title,description
                        FROM application where application_key in ({0}); ", p);
            DataTable dtRecord = conn.GetDataTable(sql);
            return dtRecord;
        }

        /// <summary>
        /// 传入Lstguid返回applicationList
        /// </summary>
        /// <param name="lstguid"></param>
        /// <returns></returns>
        public DataTable get_applicationList(List<Guid> lstguid)
        {
            string applicationKeys = string.Empty;
            // Each GUID is rendered in the form the current database compares: converted by
            // Guid2MySQLGuid when isMySQL is set, otherwise by Guid.ToString(). The comma-joined
            // text is then split into quoted items, so two GUIDs give 'g1','g2', and an empty list
            // gives IN ('').
            if (isMySQL)
            {
                applicationKeys = string.Join(",", lstguid.Select(i => BelbeTraSystem.Data.DataAccessLayer.Guid2MySQLGuid(i)).ToList());
            }
            else
            {
                applicationKeys = string.Join(",", lstguid.Select(i => i.ToString()).ToList());
            }
            string p = "'" + applicationKeys.Replace(",", "','") + "'";
            string sql = string.Empty;
            sql = string.Format(@"SELECT application_key,application_name,execute_file_name,window_title,description
                        FROM application where application_key in ({0}); ", p);
            DataTable dtRecord = conn.GetDataTable(sql);
            return dtRecord;
        }

        /// <summary>
        /// 获取不重复的应用程序名称
        /// </summary>
        /// <returns></returns>
        public DataTable getApp()
        {
            // Same distinct-name query as GetApplicationName, but run through the DAL object from
            // SQL.getDAL() instead of conn.
            var dal = SQL.getDAL();
            return dal.getTable("Select  DISTINCT application_name  From application");
        }

        /// <summary>
        /// 取版本string.Empty 
        /// </summary>
        /// <param name="txtVersion"></param>
        /// <returns>输入除了""文本，都不为空</returns>
        public static string GetInputVersion(string txtVersion)
        {
            string result = string.Empty;
            // Whitespace-only input returns an empty string. Anything else is parsed by
            // System.Version and re-rendered, so 1.02.3 becomes 1.2.3. A single part such as 1, or
            // any non-numeric part, makes the Version constructor throw, and a null argument
            // throws at Trim.
            if (txtVersion.Trim().Equals(string.Empty)) { result = string.Empty; }
            else {
                Version version = new Version(txtVersion);
                result = version.ToString();
            }
            return result;
        }

        /// <summary>
        /// 取base info列表
        /// </summary>
        /// <returns></returns>
        public List<BelbeTra.Entity.application> GetAllList()
        {
            // Loads every application into entities, turning each NULL column into an empty
            // string; no selection flags are included.
            var da = SQL.getDAL();
            var result = new List<BelbeTra.Entity.application>();
            string q = string.Format(@"SELECT ap.application_key,ap.application_name,ap.execute_file_name
,ap.window_title,ap.description,ap.description,ap.alert_message,ap.publisher,ap.versionfilter
,ap.version_criteria
FROM application ap");

            var Objs = from i in da.getTable(q).AsEnumerable()
                       select new BelbeTra.Entity.application
                       {
                           application_key = i.IsNull("application_key") ? string.Empty : i.Field<string>("application_key"),
                           application_name = i.IsNull("application_name") ? string.Empty : i.Field<string>("application_name"),
                           execute_file_name = i.IsNull("execute_file_name") ? string.Empty : i.Field<string>("execute_file_name"),
                           window_title = i.IsNull("window_title") ? string.Empty : i.Field<string>("window_title"),
                           description = i.IsNull("description") ? string.Empty : i.Field<string>("description"),
                           alert_message = i.IsNull("alert_message") ? string.Empty : i.Field<string>("alert_message"),
                           publisher = i.IsNull("publisher") ? string.Empty : i.Field<string>("publisher"),
                           versionfilter = i.IsNull("versionfilter") ? string.Empty : i.Field<string>("versionfilter"),
                           version_criteria = i.IsNull("version_criteria") ? string.Empty : i.Field<string>("version_criteria"),
                       };

            result = Objs.ToList();
            return result;
        }

        /// <summary>
        /// Index to version operation
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string SelectIndexToVersionOperation(int index)
        {
            // Maps a 1-based list index to an operator. > and < carry a trailing space, so every
            // result is two characters long. Any index outside 1 to 6, including 0, gives an empty
            // string.
            string result = string.Empty;
            switch (index)
            {
                case 1:
                    result = "==";
                    break;
                case 2:
                    result = "!=";
                    break;
                case 3:
                    result = "> ";
                    break;
                case 4:
                    result = ">=";
                    break;
                case 5:
                    result = "< ";
                    break;
                case 6:
                    result = "<=";
                    break;
            }
            return result;
        }

        /// <summary>
        ///  Version operation to index
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        public static int VersionOperationToSelectIndex(string vo)
        {
            // Inverse of SelectIndexToVersionOperation: only the exact two-character forms match,
            // so > without its trailing space, or any other text, gives 0.
            int index = 0;
            switch (vo)
            {
                case "==":
                    index = 1;
                    break;
                case "!=":
                    index = 2;
                    break;
                case "> ":
                    index = 3;
                    break;
                case ">=":
                    index = 4;
                    break;
                case "< ":
                    index = 5;
                    break;
                case "<=":
                    index = 6;
                    break;
            }
            return index;
        }

        /// <summary>
        /// 插入应用程序
        /// </summary>
        /// <param name="afe"></param>
        /// <returns></returns>
        public BelbeTraSystem.Struct.Result InsertApplication(BelbeTra.Entity.application afe)
        {
            // Always writes a newly generated GUID as application_key and ignores any key already
            // on the entity. An empty alert_message is stored as SQL NULL, and other text is
            // quoted with doubled single quotes. The name, file name, window title, description
            // and alert_message must be non-null, because Replace or Equals is called on them
            // directly. A null publisher, versionfilter or version_criteria is written as N''.
            var da = SQL.getDAL();
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.AppendFormat(@"insert into application(application_key,application_name,execute_file_name,window_title
,description,alert_message,publisher,versionfilter,version_criteria) 
values(N'{0}',N'{1}',N'{2}',N'{3}',N'{4}',{5},N'{6}',N'{7}',N'{8}');"
                , Guid.NewGuid().ToString()
                , afe.application_name.Replace("'", "''")
                , afe.execute_file_name.Replace("'", "''")
                , afe.window_title.Replace("'", "''")
                , afe.description.Replace("'", "''")
                , afe.alert_message.Equals(string.Empty) ? "null" : string.Format("N'{0}'", afe.alert_message.Replace("'", "''"))
                , afe.publisher?.Replace("'", "''"), afe.versionfilter?.Replace("'", "''")
                , afe.version_criteria?.Replace("'", "''")
                );
            return da.ExecuteNoneQuery(sbSQL.ToString(), true, true);
        }

        /// <summary>
        /// Update 应用程序
        /// </summary>
        /// <param name="afe"></param>
        /// <returns></returns>
        public BelbeTraSystem.Struct.Result UpdateApplication(BelbeTra.Entity.application afe)
        {
            var da = SQL.getDAL();
            StringBuilder sbSQL = new StringBuilder();
            // Placeholder {4} carries the whole alert_message assignment, so an empty message sets
            // the column to NULL. The null rules match InsertApplication, and the row is found by
            // afe.application_key.
            sbSQL.AppendFormat(@"update application set application_name=N'{0}', execute_file_name=N'{1}',window_title=N'{2}'
                    ,description=N'{3}',{4},publisher=N'{5}',versionfilter=N'{6}' ,version_criteria=N'{7}' 
where application_key=N'{8}';"
                , afe.application_name.Replace("'", "''")
                , afe.execute_file_name.Replace("'", "''")
                , afe.window_title.Replace("'", "''")
                , afe.description.Replace("'", "''")
                , afe.alert_message.Equals(string.Empty) ? "alert_message=null" : string.Format("alert_message=N'{0}'", afe.alert_message.Replace("'", "''"))
                , afe.publisher?.Replace("'", "''"), afe.versionfilter?.Replace("'", "''"), afe.version_criteria?.Replace("'", "''")
                ,afe.application_key?.Replace("'", "''")
                );
            return da.ExecuteNoneQuery(sbSQL.ToString(), true, true);
        }

        /// <summary>
        /// keep left selected items
        /// </summary>
        /// <param name="AppDataSource"></param>
        /// <returns></returns>
        public List<string> KeepSoftwareSelection(object AppDataSource)
        {
            List<string> rr = new List<string>();
            // Collects the keys of items whose selected is 'Y'. A source that is not a
            // List<AppForSelect>, including null, yields an empty list.
            if (AppDataSource is List<AppForSelect>)
            {
                var lAll = (AppDataSource as List<AppForSelect>).Where(i => i.selected.Equals("Y")).ToList();
                foreach (var item in lAll)
                {
                    rr.Add(item.application_key);
                }
            }
            return rr;
        }

        /// <summary>
        /// Set left selected items
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="dt"></param>
        public void SetListSoftwareSelection(List<string> keys, List<AppForSelect> dt)
        {
            // Marks the first item carrying each key as selected. Keys that are not present are
            // skipped, and unlisted items keep their current flag, so marks are added but never
            // cleared.
            foreach (var key in keys)
            {
                var v = dt.Where(i => i.application_key.Equals(key)).ToList();
                if (v.Count > 0)
                {
                    v[0].selected = "Y";
                }
            }
        }

        /// <summary>
        /// Keep right selected items
        /// </summary>
        /// <param name="AppDataSource"></param>
        /// <returns></returns>
        public List<string> KeepUrlAlwaysdenySelection(object AppDataSource)
        {
            List<string> rr = new List<string>();
            // Same as KeepSoftwareSelection, but collects the keys of items whose always_deny is
            // 'Y'.
            if (AppDataSource is List<AppForSelect>)
            {
                var lAll = (AppDataSource as List<AppForSelect>).Where(i => i.always_deny.Equals("Y")).ToList();
                foreach (var item in lAll)
                {
                    if (item.always_deny.Equals("Y")) { rr.Add(item.application_key); }
                }
            }
            return rr;
        }

        /// <summary>
        /// Set right selected items
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="dt"></param>
        public void SetListUrlAlwaysdenySelection(List<string> keys, List<AppForSelect> dt)
        {
            // Sets always_deny to 'Y' on the first item matching each key. As with
            // SetListSoftwareSelection, missing keys are ignored and no flag is reset.
            foreach (var key in keys)
            {
                var v = dt.Where(i => i.application_key.Equals(key)).ToList();
                if (v.Count > 0)
                {
                    v[0].always_deny = "Y";
                }
            }
        }

        /// <summary>
        /// 取列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetDenyPrintBlack(string devices, string ExcludeDevices)
        {
            var d = SQL.getDAL();
            // Both arguments go through StringItemToSqlItemNoTrim and into IN lists. Applications
            // whose key is in ExcludeDevices are left out, and of the rest, those in devices get
            // selected Y.
            string sDevices = StringItemToSqlItemNoTrim(devices);
            string sExcludeDevices = StringItemToSqlItemNoTrim(ExcludeDevices);
            string Q = string.Format(@"
SELECT CASE WHEN application_key IN ({0})
THEN N'Y' ELSE N'N' END AS selected,application_key,application_name,execute_file_name,window_title,description
FROM application
WHERE application_key NOT IN ({1}); "
, sDevices, sExcludeDevices);
            DataTable dt = d.getTable(Q);
            if (dt.Columns.Contains("selected")) { dt.Columns["selected"].ReadOnly = false; }
            return dt;
        }

    }
}
