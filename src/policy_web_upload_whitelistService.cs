/*
 * Reads the links between policies and web upload whitelist entries for display and logging. The
 * queries join the link table policy_web_upload_whitelist to web_upload_whitelist in three ways:
 * for a set of policy keys, for one key, or as the full whitelist with a per-policy selected flag.
 * Single quotes in the inputs are doubled before the values are written into the SQL text. Two
 * helpers build a quoted IN list and a newline-joined list of titles. The service keeps no state
 * of its own, and each query gets its own data access object.
 */
namespace BelbeTra.BLL
{
    using BelbeTra.DAL;
    using BelbeTra.Entity;
    using BelbeTraSystem.Data;
    using BelbeTraSystem.Log;
    using BelbeTraSystem.System;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Text;
    using System.Linq;

    public class policy_web_upload_whitelistService : BaseService
    {
        /// <summary>
        /// 新增物件
        /// </summary>
        /// <returns>BLL函式</returns>
        public static policy_web_upload_whitelistService create()
        {
            return new policy_web_upload_whitelistService();
        }



        /// <summary>
        /// 透過多個階層政策key清單，查詢對應的WebWhiteList(實際的URL值)
        /// </summary>
        /// <returns></returns>
        public List<policy_web_upload_whitelist> GetAllpolicy_WebWhiteListForProcess(List<string> allPolicyKeys)
        {
            // The keys are joined into one quoted list, so ["A","B'C"] gives IN ('A','B''C'). Null
            // entries become empty strings, and an empty list gives IN (''). A null list throws
            // from Select. The constant profile and selected columns fill entity fields. The link
            // row's serial is aliased Serial next to the whitelist's own serial.
            string sql1 = string.Format(
@"
SELECT wuw.serial,'' AS profile,'N' AS selected, wuw.title,pwuw.serial AS Serial,pwuw.policy_key
FROM web_upload_whitelist wuw 
INNER JOIN policy_web_upload_whitelist pwuw ON wuw.serial=pwuw.whitelist_key
WHERE policy_key IN ('{0}')", string.Join("','", allPolicyKeys.Select(k => (k ?? string.Empty).Replace("'", "''"))));
            sql1 = DAL.ConnectionManager.TransSQL(sql1);
            // ExecuteStoreQuery maps the result columns to policy_web_upload_whitelist properties
            // by name. ToList reads every row before returning.
            var userData = BelbeTraEntitiesBILLContext.BelbeTraEntities.ExecuteStoreQuery<policy_web_upload_whitelist>(sql1);
            return userData.ToList();
        }

        /// <summary>
        /// 透過policyKey取得白名單設定(有別於全部白名單的 selected)
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        public DataTable GetPloicyWhiteListByPolicyKey(string policy_key)
        {
            // The inner join returns only whitelist entries linked to this policy. The table
            // carries two serial columns, one from the link row and one from the whitelist row.
            string sql = string.Format(
@"
    SELECT pwuw.serial, pwuw.policy_key, pwuw.whitelist_key, wuw.serial, wuw.title
      FROM policy_web_upload_whitelist pwuw
INNER JOIN web_upload_whitelist wuw ON wuw.serial = pwuw.whitelist_key
     WHERE policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"));


            DataAccessLayer mCom = SQL.getDAL();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            DataTable mDt = mCom.getTable(sql);
            sw.Stop();
            // The elapsed time is logged in seconds here.
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalSeconds);
            return mDt;
        }
        /// <summary>
        /// 透過policyKey取得白名單設定(有別於全部白名單的 selected)
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        public List<policy_web_upload_whitelist> GetPloicyWhiteListByPolicyKey1(string policy_key)
        {
            DataAccessLayer mCom = SQL.getDAL();
            // The left join keeps every whitelist entry. Because the policy_key test sits in the
            // ON clause and not in WHERE, entries not linked to this policy still appear with a
            // NULL link serial. selected is 'Y' only where a link row exists.
            string sql = string.Format(
@"SELECT wuw.serial,wuw.title,wuw.url,wuw.memo,pww.serial AS Serial,
CASE WHEN pww.serial IS NOT NULL THEN N'Y' ELSE NULL END selected
FROM web_upload_whitelist wuw
LEFT JOIN policy_web_upload_whitelist pww
ON wuw.serial=pww.whitelist_key AND pww.policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"));
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // serial is read without a null check. NULL title, url and memo become empty strings,
            // and a NULL selected becomes 'N'. Every row gets the requested policy_key, including
            // entries that are not linked.
            var list = mCom.getTable(sql).AsEnumerable()
                .Select(i => new policy_web_upload_whitelist
                {
                    serial = i.Field<string>("serial"),
                    title = i.IsNull("title") ? string.Empty : i.Field<string>("title"),
                    url = i.IsNull("url") ? string.Empty : i.Field<string>("url"),
                    memo = i.IsNull("memo") ? string.Empty : i.Field<string>("memo"),
                    selected = i.IsNull("selected") ? "N" : i.Field<string>("selected"),
                    policy_key = policy_key
                }).ToList();
            sw.Stop();
            // This overload logs milliseconds, while the DataTable overload logs seconds.
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(sw.Elapsed.TotalMilliseconds);
            return list;
        }

        /// <summary>
        /// 取得白名單資料
        /// </summary>
        /// <param name="whitelist_key"></param>
        /// <returns></returns>
        public DataTable get_WhiteList_Data(string whitelist_key)
        {
            // whitelist_key is a comma-separated list of serials, turned into N'..' items by
            // StringItemToSqlItemNoTrim.
            string tableData = StringItemToSqlItemNoTrim(whitelist_key);
            string sql = string.Empty;
            // Returns every whitelist entry with a non-empty title, sorted by title. An entry is
            // 'Y' when its serial is among the given keys and 'N' otherwise.
            sql = string.Format(
@"
  SELECT CASE WHEN serial IN (SELECT serial FROM web_upload_whitelist WHERE serial IN ({0}))
		   		  THEN N'Y' ELSE N'N' END AS selected,
	     serial, title
    FROM web_upload_whitelist
   WHERE title IS NOT NULL AND title <> N''
ORDER BY title; ", tableData);

            DataAccessLayer dal = SQL.getDAL();

            DataTable dt = dal.getTable(sql);
            // Clearing ReadOnly lets callers change selected values in the returned table.
            dt.Columns["selected"].ReadOnly = false;

            return dt;
        }

        /// <summary>
        /// 依serial取得白名單資料
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public DataTable GetPloicyWhiteListBySerial(string serial)
        {
            // Quotes are doubled first, then each comma becomes quote-comma-quote, so "A,B"
            // becomes A','B and the wrapping quotes give IN ('A','B'). A null serial throws here.
            serial = serial.Replace("'", "''").Replace(",", "','");

            string sql = string.Empty;
            sql = string.Format(
@"
  SELECT serial, title
    FROM web_upload_whitelist
   WHERE serial IN ('{0}')
ORDER BY title; ", serial);

            // Runs through the inherited conn member instead of SQL.getDAL().
            DataTable dt = conn.GetDataTable(sql);

            return dt;
        }

        /// <summary>
        /// Splits on commas, drops empty pieces, doubles quotes and wraps each piece in N'..'
        /// without trimming. For example, "a, b,,c" gives N'a',N' b',N'c'. When no pieces remain it
        /// returns '', so IN ('') is still valid syntax.
        /// </summary>
        public string StringItemToSqlItemNoTrim(string stringItems)
        {
            string[] tableNames = stringItems.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string sqlNames = string.Empty;
            foreach (string name in tableNames)
            {
                sqlNames = sqlNames + "N'" + name.Replace("'", "''") + "'" + ",";
            }
            if (sqlNames.Length > 0)
            {
                sqlNames = sqlNames.TrimEnd(new char[] { ',' });
            }
            else
            {
                sqlNames = "''";
            }
            return sqlNames;
        }

        /// <summary>
        /// Appends each title followed by CRLF, including after the last title. An empty list gives
        /// an empty string.
        /// </summary>
        public string GetWebWhiteListLogFLst(List<policy_web_upload_whitelist> rowsGateWayOri)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var mItem in rowsGateWayOri)
            {
                sb.AppendFormat("{0}\r\n", mItem.title);
            }
            return sb.ToString();
        }


    }
}
