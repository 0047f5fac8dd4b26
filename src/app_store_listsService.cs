/*
 * Reads and writes the app_store_lists table through the data access layer returned by
 * SQL.getDAL(), and picks MySQL or other SQL text by da.isMySQL. On MySQL, serials are handled as
 * binary UUIDs. They are converted with UUID_TO_BIN or BIN_TO_UUID, or through the DataAccessLayer
 * helpers, whenever they are written, compared or read. Reads return entity lists with NULL
 * columns replaced by defaults, and writes return the Result of ExecuteNoneQuery. After a
 * successful edit or delete of apps, InsertPolicyApplyChange queues a policy_apply_change row for
 * every item that receives those apps through on-shelf groups.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTra.BLL
{
	/// <summary>
	/// Instances come only from create(), because the constructor is private.
	/// </summary>
	public class app_store_listsService : BaseService
	{
        public static app_store_listsService create()
        {
            return new app_store_listsService();
        } 

        private app_store_listsService()
        {

        }

        public List<app_store_lists> GetAllList()
        {
            List<app_store_lists> lstresult = new List<app_store_lists>();
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Empty;
            // GuidToStr gives the serial column as text under the alias serial for the current
            // database, so Field<string>("serial") below can read it on either database.
            string sqlSerialName = DataAccessLayer.GuidToStr(da.isMySQL, "serial", "serial");
            sql = $@"
select  {sqlSerialName},category,app,app_version,app_size,company,is_company_customize,description,is_description_customize
,source_fullpath,account,pwd,domain,permission_type,md5
from app_store_lists
order by app; ";
            // The query text passes through ConnectionManager.TransSQL before it runs, as in
            // GetAllCategoryList; the insert, update and delete methods in this class skip that
            // step.
            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
            DataTable dt = da.getTable(sql);
            // Each row becomes one entity. NULL text columns become empty strings, NULL app_size
            // and permission_type become 0, and NULL customize flags become "N", so none of the
            // mapped fields comes back null.
            lstresult = (from r in dt.AsEnumerable()
                         select new app_store_lists
                         {
                             serial = (r.IsNull("serial") ? string.Empty : r.Field<string>("serial")),
                             category = (r.IsNull("category") ? string.Empty : r.Field<string>("category")),
                             app = (r.IsNull("app") ? string.Empty : r.Field<string>("app")),
                             app_version = (r.IsNull("app_version") ? string.Empty : r.Field<string>("app_version")),
                             app_size = (r.IsNull("app_size") ? 0 : r.Field<int>("app_size")),
                             description = (r.IsNull("description") ? string.Empty : r.Field<string>("description")),
                             is_description_customize= (r.IsNull("is_description_customize") ? "N": r.Field<string>("is_description_customize")),
                             company = (r.IsNull("company") ? string.Empty : r.Field<string>("company")),
                             is_company_customize= (r.IsNull("is_company_customize") ? "N" : r.Field<string>("is_company_customize")),
                             source_fullpath = (r.IsNull("source_fullpath") ? string.Empty : r.Field<string>("source_fullpath")),
                             account = (r.IsNull("account") ? string.Empty : r.Field<string>("account")),
                             pwd = (r.IsNull("pwd") ? string.Empty : r.Field<string>("pwd")),
                             domain = (r.IsNull("domain") ? string.Empty : r.Field<string>("domain")),
                             permission_type = (r.IsNull("permission_type") ? 0 : r.Field<int>("permission_type")),
                             md5 = (r.IsNull("md5") ? string.Empty : r.Field<string>("md5")),
                         }).ToList();
            return lstresult;
        }

        public List<app_store_lists> GetAllCategoryList()
        {
            List<app_store_lists> lstresult = new List<app_store_lists>();
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Empty;
            // DISTINCT returns one sorted row per category. A NULL category comes back as an empty
            // string, and every other field of the returned entities keeps its default.
            sql = $@"select distinct category from app_store_lists order by category; ";
            sql = BelbeTra.DAL.ConnectionManager.TransSQL(sql);
            DataTable dt = da.getTable(sql);
            lstresult = (from r in dt.AsEnumerable()
                         select new app_store_lists
                         {
                             category = (r.IsNull("category") ? string.Empty : r.Field<string>("category"))
                         }).ToList();
            return lstresult;
        }

        /// <summary>
        /// The database generates the serial: UUID_TO_BIN(uuid()) on MySQL, newid() otherwise. Each
        /// text value goes through ReplaceInputedString into an N'' literal, while app_size and
        /// permission_type are written as bare numbers. No policy change is queued for a new app.
        /// </summary>
        public Result Insert(app_store_lists nwl )
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string serial= da.isMySQL? "UUID_TO_BIN(uuid())" : "newid()";
			string insert_sql = $@"insert into app_store_lists(serial,category,app,app_version,app_size,company,description
,source_fullpath,account,pwd,domain,permission_type,md5,is_company_customize,is_description_customize) values({serial},N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.category)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.app)}'
,N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.app_version)}',{nwl.app_size},N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.company)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.description)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.source_fullpath)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.account)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.pwd)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.domain)}',{nwl.permission_type},N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.md5)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.is_company_customize)}',N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.is_description_customize)}');";
            return da.ExecuteNoneQuery(insert_sql, false ,false);
		}

        public Result Update_device(app_store_lists nwl)
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            // The key is embedded with its single quotes doubled. On MySQL it is wrapped in
            // UUID_TO_BIN so that it matches the binary serial column.
            string guidserial= string.Format(da.isMySQL? "UUID_TO_BIN(N'{0}')" : "N'{0}'",nwl.serial?.Replace("'", "''"));
            string sql = $@"update app_store_lists set category=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.category)}',app=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.app)}',app_version=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.app_version)}',app_size={nwl.app_size}
,company=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.company)}',description=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.description)}',source_fullpath=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.source_fullpath)}',account=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.account)}',pwd=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.pwd)}',domain=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.domain)}',permission_type={nwl.permission_type},md5=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.md5)}'
,is_company_customize=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.is_company_customize)}',is_description_customize=N'{BelbeTraSystem.Utility.Functions.ReplaceInputedString(nwl.is_description_customize)}'
where serial={guidserial};";
            var r = da.ExecuteNoneQuery(sql, false, false);
            // The policy change is queued only after the update succeeds. If queuing fails, the
            // error is only logged, and the caller still gets the update's own Result.
            if (!r.Error)
            {
                List<string> lstappkey = new List<string>() { nwl.serial };
                Result raddchange = InsertPolicyApplyChange(lstappkey);
                if (raddchange.Error)
                {
                    log.ErrorFormat("[Update_device]InsertPolicyApplyChange fail. msg:{0}", raddchange.Value);
                }
            }
            return r;
		}

        /// <summary>
        /// Sets the same category on every app whose key is in LstKey, with each key turned into a
        /// serial literal by StrToGuid. Unlike Update_device, this method queues no policy change.
        /// </summary>
        public Result Update_Category(string category, List<string> LstKey)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            List<string> Lstgkey = new List<string>();
            foreach (var item in LstKey)
            {
                string strkey = DataAccessLayer.StrToGuid(da.isMySQL, item);
                Lstgkey.Add(strkey);
            }
            string sql = $@"UPDATE app_store_lists SET category=N'{category?.Replace("'", "''")}' WHERE serial IN ({string.Join(",", Lstgkey)});";
            return da.ExecuteNoneQuery(sql);
        }

        /// <summary>
        /// Only permission_type, account, pwd and domain are taken from nwl, and all listed apps
        /// get the same four values. The values are sent as database parameters in a single batch
        /// entry, while the keys still go into the IN list as StrToGuid literals.
        /// </summary>
        public Result Update_Permission(app_store_lists nwl, List<string> LstKey)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            List<string> Lstgkey = new List<string>();
            foreach (var item in LstKey)
            {
                string strkey = DataAccessLayer.StrToGuid(da.isMySQL, item);
                Lstgkey.Add(strkey);
            }
            string sql = $@"UPDATE app_store_lists SET permission_type=@permission_type,account=@account,pwd=@pwd,domain=@domain
WHERE serial IN ({string.Join(",", Lstgkey)});";
            var pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sql;
            pps.ParametersWithAll = new List<List<System.Data.Common.DbParameter>>() { new List<System.Data.Common.DbParameter>() {  da.CreateParameter("@permission_type", nwl.permission_type),  da.CreateParameter("@account", nwl.account),  da.CreateParameter("@pwd", nwl.pwd),  da.CreateParameter("@domain", nwl.domain) } };

            var lstpps = new List<DataAccessLayer.ParameterPrepareSql>();
            lstpps.Add(pps);
            return da.ExecuteNoneQuery(lstpps, false, false);
        }

        /// <summary>
        /// Returns true when a row other than the one keyed by s_key already has this app name.
        /// Example: if only key K holds app "Viewer", Is_App_Exist("Viewer", K) is false, and any
        /// other key gives true.
        /// </summary>
        public bool Is_App_Exist(string app, string s_key)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string guids_key = string.Format(da.isMySQL ? "UUID_TO_BIN(N'{0}')" : "N'{0}'", s_key?.Replace("'", "''"));
            string strsql = $@"SELECT SERIAL FROM app_store_lists WHERE serial<>{guids_key} AND app=N'{app?.Replace("'", "''")}'  ;";
            return da.getTable(strsql).Rows.Count > 0;
        }

        public Result Delete_App(List<string> LstAppKey)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            // On MySQL the binary serial is turned into text with BIN_TO_UUID so it can be
            // compared with the quoted key strings.
            string sqlSerial = da.isMySQL ? "BIN_TO_UUID(serial)" : "serial";
            string strdelrel = string.Empty;
            // Each key has its single quotes doubled before joining. Example: keys a and b give in
            // ('a','b').
            strdelrel = $@"delete from app_store_lists where {sqlSerial} in ('{string.Join("','", LstAppKey.Select(k => k?.Replace("'", "''")))}');";
            Result r = da.ExecuteNoneQuery(strdelrel, true, true);
            if (!r.Error)
            {
                // The same key list is passed on only after a successful delete, and a failure
                // there is only logged.
                Result raddchange = InsertPolicyApplyChange(LstAppKey);
                if (raddchange.Error)
                {
                    log.ErrorFormat("[Delete_device]InsertPolicyApplyChange fail. msg:{0}", raddchange.Value);
                }
            }
            return r;
        }

        /// <summary>
        /// Inserts one policy_apply_change row, with item_type 0 and a new serial, for each
        /// distinct item_key whose on-shelf entry is joined through app_store_on_shelf_group to a
        /// group in app_store_group_detail holding any of the given apps. Example: apps A and B are
        /// both in group G, and G is on shelf S, which is applied to items X and Y. This gives two
        /// rows, X and Y, because DISTINCT drops the repeats caused by matching both apps.
        /// </summary>
        public Result InsertPolicyApplyChange(List<string> LstAppKey)
        {
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string serial = da.isMySQL ? "uuid()" : "newid()";
            // With an empty alias, GuidToStr gives the group detail's app key as text for
            // comparison with the quoted keys.
            string sqlGuidAsgdak = DataAccessLayer.GuidToStr(da.isMySQL, "asgd.app_store_lists_key", "");
            string strSql = $@"
INSERT INTO policy_apply_change(serial,item_type,item_key) 
SELECT {serial},0,t1.item_key FROM
(
    SELECT DISTINCT asosa.item_key 
    FROM app_store_on_shelf_apply asosa
    INNER JOIN app_store_on_shelf_group asosg ON asosa.app_store_on_shelf_key=asosg.app_store_on_shelf_key
    INNER JOIN app_store_group_detail asgd ON asgd.app_store_group_key=asosg.app_store_group_key
    WHERE {sqlGuidAsgdak} IN ('{string.Join("','", LstAppKey.Select(k => k?.Replace("'", "''"))) }')
)t1
";
            return da.ExecuteNoneQuery(strSql);
        }
    }
}
