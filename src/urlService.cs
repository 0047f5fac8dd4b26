/*
 * Maintains the url table of web addresses and builds the selectable URL lists used for policy
 * settings. Inserts, updates and single-key reads run parameterized SqlCommand objects on the
 * inherited conn. Deletes, duplicate checks and list queries paste values quoted by EscapeSql into
 * SQL text. get_url_for_PolicySetting and GetUrlByKey return tables whose selection flags are
 * writable, and UrlDT2Lst turns such a table into UrlForSelect items. The Keep… and Set… methods
 * then read or mark those flags by url_key on the in-memory list, so a caller can save a selection
 * and restore it after reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeTra.Entity;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Common;
using BelbeTraLibrary.Commons;
using Convert = System.Convert;
using BelbeTra.DAL;



using BelbeTra.Entity.PolicyEntities;
using System.Data.Common;
using System.Security.Permissions;

namespace BelbeTra.BLL
{
    public class urlService : BaseService
    {
        public urlService()
        {

        }

        /// <summary>
        /// 將字串中的單引號轉義，以便放入SQL字串常值
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Single quotes are doubled so the value stays inside a quoted literal; null becomes
            // an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }


        /// <summary>
        /// 批量插入20170831
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Insert(IList<url> list)
        {
            // Runs one INSERT per entity as a separate command. IsFlag keeps only the value
            // returned by the last ExcuteSQL, and an empty list returns 0 without touching the
            // database.
            int IsFlag = 0;
            string sql = @"insert into url(url_key,web_site_name,url,url_title,url_description) values(@urlKey,@webSiteName,
                        @url,@urlTitle,@urlDesc)";
            SqlCommand cmd = null;
            foreach (var entity in list)
            {
                cmd = new SqlCommand(sql);
                cmd.AddParameter("@urlKey", entity.UrlKey);
                cmd.AddParameter("@webSiteName", entity.WebSiteName);
                cmd.AddParameter("@url", entity.Url);
                cmd.AddParameter("@urlTitle", entity.UrlTitle);
                cmd.AddParameter("@urlDesc", entity.UrlDescription);
                IsFlag = conn.ExcuteSQL(cmd);
            }

            return IsFlag;
        }

        /// <summary>
        /// 单个插入20170831
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public int Insert(url list)
        {

            string sql = @"insert into url(url_key,web_site_name,url,url_title,url_description) values(@urlKey,@webSiteName,
                        @url,@urlTitle,@urlDesc)";
            SqlCommand cmd = null;
            cmd = new SqlCommand(sql);
            cmd.AddParameter("@urlKey", list.UrlKey);
            cmd.AddParameter("@webSiteName", list.WebSiteName);
            cmd.AddParameter("@url", list.Url);
            cmd.AddParameter("@urlTitle", list.UrlTitle);
            cmd.AddParameter("@urlDesc", list.UrlDescription);


            return conn.ExcuteSQL(cmd);
        }

        /// <summary>
        /// 添加URL列表
        /// </summary>
        /// <param name="list">要添加的一个URL实体</param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result Insert1(UrlClass list)
        {
            // Same INSERT, mapped from UrlClass's snake_case fields, returning the library Result
            // instead of an int.
            string sql = @"insert into url(url_key,web_site_name,url,url_title,url_description) values(@urlKey,@webSiteName,
                        @url,@urlTitle,@urlDesc)";
            SqlCommand cmd = null;
            cmd = new SqlCommand(sql);
            cmd.AddParameter("@urlKey", list.url_key);
            cmd.AddParameter("@webSiteName", list.web_site_name);
            cmd.AddParameter("@url", list.url);
            cmd.AddParameter("@urlTitle", list.url_title);
            cmd.AddParameter("@urlDesc", list.url_description);


            return conn.ExcuteSQLWithResult(cmd);
        }



        /// <summary>
        /// 得到URL的下拉列表，为了搜索
        /// </summary>
        /// <returns></returns>
        public DataTable GetUrl()
        {
            // Returns one row per distinct web_site_name.
            string sql = @"select distinct web_site_name from url";
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// 获取URL列表
        /// </summary>
        /// <returns>URL列表</returns>
        public DataTable GetUrlList()
        {
            // Each column is returned twice, in full and shortened for display. A url over 50
            // characters or a url_title over 30 is cut with substring starting at 0, which in SQL
            // Server yields one character fewer than the length argument, and '...' is appended.
            // url_description is measured with datalength, a byte count, not len.
            string sql = @"select url_key,web_site_name, case when len(url) > 50 then substring (url, 0, 50) + '...' else url end as url_sub ,url, case when len(url_title) > 30 then substring (url_title, 0, 30) + '...' else url_title end as url_title_sub ,url_title, case when datalength(url_description)>30 then substring(url_description, 0, 30)+'...' else url_description end as url_description_sub,url_description  from url ";
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// 删除URL列表20180816
        /// </summary>
        /// <param name="urlkeys">要删除的URL列表</param>
        /// <returns></returns>
        public int DeleteUrlList(string urlkeys, BelbeTra.DAL.Trans tran)
        {
            // Accepts keys separated by either "," or "','", escapes each piece and rejoins them
            // with "','" inside the outer quotes, so "a,b'c" becomes in ('a','b''c'). Pieces are
            // not trimmed, and a null or empty input gives in (''). The statement runs inside the
            // caller's transaction.
            string keyList = string.Join("','", (urlkeys ?? string.Empty)
                .Split(new[] { "','", "," }, StringSplitOptions.None)
                .Select(k => EscapeSql(k)));
            string sql = string.Format(@"delete from url where url_key in ('{0}') ", keyList);

            return conn.ExecuteNonQuery(sql, tran);
        }

        /// <summary>
        /// 删除URL列表20171206
        /// </summary>
        /// <param name="urlkeys">要删除的URL列表</param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result DeleteUrlList(string urlkeys)
        {
            // Escapes the whole string first and then turns each comma into "','", so "a,b"
            // becomes in ('a','b'). This overload expects plain comma separators and runs without
            // a caller transaction.
            string sql = string.Format(@"delete from url where url_key in ('{0}') ", EscapeSql(urlkeys).Replace(",", "','"));
            return conn.ExcuteSQLWithResult(sql);
        }

        /// <summary>
        /// 获取URL列表
        /// </summary>
        /// <param name="urlKey">URL唯一主键</param>
        /// <returns></returns>
        public DataTable GetUrlListByUrlKey(string urlKey)
        {
            // Parameterized lookup of one key; the table is empty when no row has it.
            SqlCommand cmd = new SqlCommand(@"select url_key,web_site_name, url, url_title, url_description from url where url_key=@urlKey");

            cmd.AddParameter("@urlKey", urlKey);
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// 检查URL地址与名称的重复性,更新时，则要除去当前的url_key
        /// </summary>
        /// <param name="IEAddress">URL网址</param>
        /// <param name="IEcaption">网址名称</param>
        /// <returns>重复返回真，不重复返回否，默认false</returns>
        public bool IsUrlDuplicated(string url_key, string IEAddress, string IEcaption)
        {
            string sql = string.Empty;
            // A URL counts as duplicated only when both address and title match a row with a
            // different key. An edited row therefore never collides with itself.
            sql = string.Format(@"select  url_key,web_site_name, url, url_title, url_description 
                        from url where url=N'{0}' and url_title=N'{1}' and url_key<>N'{2}' ", EscapeSql(IEAddress), EscapeSql(IEcaption), EscapeSql(url_key));

            DataTable dt = new DataTable();
            dt = conn.GetDataTable(sql);
            if (dt.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// 保存要更新的URL列表
        /// </summary>
        /// <param name="list">要更新的URL实体对象</param>
        /// <returns></returns>
        public int UpdateUrlList(url list)
        {

            // url_key is only used to find the row and is never changed; the return value is
            // whatever ExcuteSQL reports.
            string sql1 = @"update  url set web_site_name=@webSiteName,url=@url,url_title=@urlTitle,url_description=@urlDesc where url_key=@urlKey  ";
            SqlCommand cmd = null;
            cmd = new SqlCommand(sql1);
            cmd.AddParameter("@webSiteName", list.WebSiteName);
            cmd.AddParameter("@url", list.Url);
            cmd.AddParameter("@urlTitle", list.UrlTitle);
            cmd.AddParameter("@urlDesc", list.UrlDescription);
            cmd.AddParameter("@urlKey", list.UrlKey);
            return conn.ExcuteSQL(cmd);
        }

        /// <summary>
        /// 修改允许访问状态20181229
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="YN"></param>
        /// <returns></returns>
        public int UpdateUrlException(List<string> keys, string YN)
        {
            SqlCommand cmd = new SqlCommand();
            // Sets is_exception to YN on every listed key. The keys are escaped and joined with
            // "','", so an empty list gives in ('') and a null list throws from Select.
            cmd.CommandText = string.Format("update url set is_exception='{0}' where url_key in ('{1}')", EscapeSql(YN), string.Join("','", keys.Select(k => EscapeSql(k))));
            return conn.ExcuteSQL(cmd);
        }

        /// <summary>
        /// 保存要更新的URL列表
        /// </summary>
        /// <param name="list">要更新的URL实体对象</param>
        /// <returns></returns>
        public BelbeTraLibrary.Commons.Result UpdateUrlList1(UrlClass list)
        {
            // Same update as UpdateUrlList, reading UrlClass fields and returning the library
            // Result.
            string sql1 = @"update  url set web_site_name=@webSiteName,url=@url,url_title=@urlTitle,url_description=@urlDesc where url_key=@urlKey  ";
            SqlCommand cmd = null;
            cmd = new SqlCommand(sql1);
            cmd.AddParameter("@webSiteName", list.web_site_name);
            cmd.AddParameter("@url", list.url);
            cmd.AddParameter("@urlTitle", list.url_title);
            cmd.AddParameter("@urlDesc", list.url_description);
            cmd.AddParameter("@urlKey", list.url_key);
            return conn.ExcuteSQLWithResult(cmd);
        }


        /// <summary>
        /// 取得要設定個股的URL列表/包括個股主鍵/允許與不允許an
        /// </summary>
        /// <param name="urlKey"></param>
        /// <param name="urlAlwaysDenyKey"></param>
        /// <returns></returns>
        public List<UrlForSelect> GetListUrlByKey(string urlKey,string urlAlwaysDenyKey)
        {
            List<UrlForSelect> _list = new List<UrlForSelect>();


            // The query comes from the provider-specific SQL builder, and UrlDT2Lst maps the
            // resulting table.
            DataTable dt = GetUrlByKey(urlKey,urlAlwaysDenyKey);
            return UrlDT2Lst(dt);
        }

        /// <summary>
        /// 取得要設定個股的URL列表/包括個股主鍵/允許與不允許an
        /// </summary>
        /// <param name="urlKey"></param>
        /// <param name="urlAlwaysDenyKey"></param>
        /// <returns></returns>
        public DataTable GetUrlByKey(string urlKey,string urlAlwaysDenyKey)
        {
            string sql = string.Empty;

            // The builder is chosen by the configured provider name, and the table is read through
            // a data-access object from SQL.getDAL() rather than conn.
            sql = SQL.create(ConnectionManager.ProviderNameString).GetUrlByKey(urlKey, urlAlwaysDenyKey);
            DataTable dt = SQL.getDAL().getTable(sql);
            // ReadOnly is cleared on each flag column that is present, so callers can change those
            // cells in the returned table; a missing column is skipped.
            if (dt.Columns.Contains("alwaysDeny"))
            {
                dt.Columns["alwaysDeny"].ReadOnly = false;
            }
            if (dt.Columns.Contains("selected"))
            {
                dt.Columns["selected"].ReadOnly = false;
            }
            return dt;
        }

        /// <summary>
        /// 將url &details  select 內容 放到list中
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private List<UrlForSelect> UrlDT2Lst(DataTable dt)
        {
            List<UrlForSelect> _list = new List<UrlForSelect>();

            // Null flags become "N", a null deny_url_type becomes 0, and other nulls become empty
            // strings. Every named column must exist in dt, since IsNull and Field throw for an
            // unknown name. deny_url_type is read as Int64 and narrowed when the column is 64-bit,
            // and otherwise as int, because Field<int> throws on an Int64 column.
            return dt.AsEnumerable().Select(i =>
              new UrlForSelect()
              {
                  selected = i.IsNull("selected") ? "N" : i.Field<string>("selected"),
                  always_deny = i.IsNull("always_deny") ? "N" : i.Field<string>("always_deny"),
                  deny_url_type = i.IsNull("deny_url_type") ? 0 : (dt.Columns["deny_url_type"].DataType.Name.Equals("Int64") ? Convert.ToInt32(i.Field<Int64>("deny_url_type")) : i.Field<int>("deny_url_type")),
                  url_key = i.IsNull("url_key") ? string.Empty : i.Field<string>("url_key"),//此为主键
                  web_site_name = i.IsNull("web_site_name") ? string.Empty : i.Field<string>("web_site_name"),//此为网站名称
                  url = i.IsNull("url") ? string.Empty : i.Field<string>("url"),//此为网址
                  name = i.IsNull("name") ? string.Empty : i.Field<string>("name"),//此为名称
                  url_title = i.IsNull("url_title") ? string.Empty : i.Field<string>("url_title"),//标题
                  allow_time = i.IsNull("allow_time") ? string.Empty : i.Field<string>("allow_time"),//允许可访问时间
                  url_description = i.IsNull("url_description") ? string.Empty : i.Field<string>("url_description")//描述
              }).ToList();

        }
        /// <summary>
        /// 20200429 也是要加入拒绝连线类型
        /// 取得IEURL列表
        /// </summary>
        /// <param name="urlKeys"></param>
        /// <param name="urlAlwaysDenyKeys"></param>
        /// <returns>IEURL列表, 20170907</returns>
        public List<UrlForSelect> get_url_list_for_PolicySetting(string urlKeys,string urlAlwaysDenyKeys)
        {
            // The query computes the selection flags itself, so the list comes back with selected
            // and always_deny already set.
            List<UrlForSelect> _list= new List<UrlForSelect>();
            DataTable dt = get_url_for_PolicySetting(urlKeys,urlAlwaysDenyKeys);
            return UrlDT2Lst(dt);
        }
        public DataTable get_url_for_PolicySetting(string urlKeys, string urlAlwaysDenyKeys)
        {
            string sql = string.Empty;
            // Each comma in the escaped key lists becomes "','", so urlKeys "k1,k2" yields in
            // ('k1','k2') and only those rows get selected = 'Y'; an empty list yields in ('').
            // deny_url_type is fixed at 0 and allow_time at an empty string. Only the name
            // concatenation differs between providers: + for SQL Server, CONCAT for MySQL, both
            // giving "site(address)".
            switch (ConnectionManager.ProviderNameString)//20210111
            {
                case "System.Data.SqlClient":
                    sql = string.Format(@"select case when url.url_key in ('{0}') then N'Y' else N'N' end
as selected,case when url.url_key in ('{1}') then N'Y' else N'N' end
as always_deny,0 as deny_url_type, url_key,web_site_name,url
, web_site_name+N'('+url+N')' as name,url_title,N'' as allow_time,url_description
from url ; ", EscapeSql(urlKeys).Replace(",", "','"), EscapeSql(urlAlwaysDenyKeys).Replace(",", "','")
                    );
                    break;
                case "MySql.Data.MySqlClient":
                    sql = string.Format(@"select case when url.url_key in ('{0}') then N'Y' else N'N' end
as selected,case when url.url_key in ('{1}') then N'Y' else N'N' end
as always_deny,0 as deny_url_type, url_key,web_site_name,url
,concat( web_site_name,N'(',url,N')' ) as name,url_title,N'' as allow_time,url_description
from url ; ", EscapeSql(urlKeys).Replace(",", "','"), EscapeSql(urlAlwaysDenyKeys).Replace(",", "','")
                                      );
                    break;
            }




            DbCommand cmd = conn.GetSqlStringCommond(sql);
            DataTable dt = conn.ExecuteDataTable(cmd);
            // Both flag columns are always in this query's result and are made writable so callers
            // can toggle them in the returned table.
            dt.Columns["selected"].ReadOnly = false;
            dt.Columns["always_deny"].ReadOnly = false;
            return dt;
        }



        /// <summary>
        /// 抓出有被选择的列,20170907
        /// </summary>
        /// <param name="UrlDataSource"></param>
        /// <returns></returns>
        public List<string> KeepUrlSelection(object UrlDataSource)
        {
            // Returns the url_key of each item whose selected flag is "Y". Anything other than a
            // List<UrlForSelect>, null included, gives an empty list. selected must be non-null,
            // which UrlDT2Lst ensures.
            List<string> _list = new List<string>();
            if (UrlDataSource is List<UrlForSelect>)
            {
                foreach (UrlForSelect i in (UrlDataSource as List<UrlForSelect>).Where(i => i.selected.Equals("Y")).ToList())
                {
                    _list.Add(i.url_key);
                }
            }
            return _list;
        }

        /// <summary>
        /// 指定哪些列要被选择 20170907
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="dt"></param>
        public void SetListUrlSelection(List<string> keys, List<UrlForSelect> dt)
        {
            // For each key, only the first item with that url_key is marked "Y". Unknown keys are
            // skipped, and items already marked are never reset to "N", so an exact selection
            // needs a freshly loaded list.
            foreach (string key in keys)
            {
                var _search = dt.Where(i => i.url_key.Equals(key)).ToList();
                if (_search.Count > 0)
                {
                    _search[0].selected = "Y";
                }
            }
        }


        /// <summary>
        /// 抓出有被选择的列,20170907
        /// </summary>
        /// <param name="UrlDataSource"></param>
        /// <returns></returns>
        public List<string> KeepUrlAlwaysdenySelection(object UrlDataSource)
        {
            // Same collection rule as KeepUrlSelection, applied to the always_deny flag.
            List<string> _list = new List<string>();
            if (UrlDataSource is List<UrlForSelect>)
            {
                foreach (UrlForSelect i in (UrlDataSource as List<UrlForSelect>).Where(i => i.always_deny.Equals("Y")).ToList())
                {
                    if(i.always_deny.Equals("Y"))
                    { 
                        _list.Add(i.url_key);
                    }
                }
            }
            return _list;
        }

        /// <summary>
        /// 指定哪些列要被选择 20170907
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="dt"></param>
        public void SetListUrlAlwaysdenySelection(List<string> keys, List<UrlForSelect> dt)
        {
            // Same marking rule as SetListUrlSelection, applied to always_deny.
            foreach (string key in keys)
            {
                var _search = dt.Where(i => i.url_key.Equals(key)).ToList();
                if (_search.Count > 0)
                {
                    _search[0].always_deny = "Y";
                }
            }
        }




    }
}
