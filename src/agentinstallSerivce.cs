/*
 * Reads, adds, edits, soft-deletes and checks rows of the agentinstall table through a data-access
 * object taken once per instance from SQL.getDAL(). Every statement is built as SQL text, with
 * values quoted by EscapeSql or ToSqlInList. GetList_AgentInstallList wraps
 * GetDataTable_AgentInstallList and maps each row to an agentinstall entity, turning nulls into
 * empty strings and module codes into localized labels. Deletion only flags and renames rows, so
 * the read query filters on isdelete = '0'. DeleteAgentInstallList and WriteModifyHistory choose
 * SQL Server or MySQL string concatenation from the provider name.
 */
using BelbeTraLibrary.Commons;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Agent安裝程式設定Service
    /// </summary>
    public class agentinstallSerivce : BaseService
    {
        /// <summary>
        /// 返回一个实例
        /// </summary>
        public static agentinstallSerivce create()
        {
            // The constructor is private, so this factory is the only way to get an instance; each
            // call returns a new one with its own data-access object.
            return new agentinstallSerivce();
        }

        /// <summary>
        /// 数据库连接对象
        /// </summary>
        BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();

        /// <summary>
        /// 构造函数,设计为不可实例
        /// </summary>
        private agentinstallSerivce()
        { }

        /// <summary>
        /// 將字串中的單引號轉義，以便放入SQL字串常值
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside a quoted literal; null becomes an
            // empty string, so callers store '' rather than NULL.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 將逗號分隔的鍵值清單轉成SQL IN 清單
        /// </summary>
        private static string ToSqlInList(string keys)
        {
            // Each comma-separated key is trimmed, a leading N and the outer single quotes are
            // stripped, and the key is then escaped and requoted as N'…'. For "a, N'b',c'd" the
            // result is N'a',N'b',N'c''d'. An empty or null input yields N'', so the IN list is
            // never empty.
            return string.Join(",", (keys ?? string.Empty).Split(',')
                .Select(k => k.Trim())
                .Select(k => k.StartsWith("N'") ? k.Substring(1) : k)
                .Select(k => "N'" + EscapeSql(k.Trim('\'')) + "'"));
        }

        #region 讀取  10.34
        /// <summary>
        /// 讀取Agent安裝程式設定資料
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataTable_AgentInstallList()
        {
            // Soft-deleted rows (isdelete '1') are left out; module_lng comes back empty here and
            // is filled in by GetList_AgentInstallList.
            string sql = @"
  SELECT serial, itsetup_name, agentsource, installpath, installpath_internet, module, '' AS module_lng, memo, is_default, isdelete, modify_history
    FROM agentinstall
   WHERE isdelete = '0'
ORDER BY itsetup_name; ";

            return da.getTable(sql);
        }



        /// <summary>
        /// 將 agent 程式設定資料 轉換成 本專用管理程序之類別
        /// </summary>
        /// <param name="mLng"></param>
        /// <returns></returns>
        public List<BelbeTra.Entity.agentinstall> GetList_AgentInstallList(BelbeTraLibrary.Languages mLng)
        {
            // Each row becomes one entity, with every null column read as an empty string.
            // module_lng replaces the codes in module with labels from mLng, falling back to the
            // built-in text. The longer A04-xx codes are replaced before plain A04, so
            // "A01,A04-02" becomes two labels instead of the A04 label followed by "-02".
            DataTable dt = GetDataTable_AgentInstallList();
            BelbeTra.Entity.agentinstall sm = new Entity.agentinstall();
            sm.mLng = mLng;
            List<BelbeTra.Entity.agentinstall> lst = new List<Entity.agentinstall>();

            // installpath_internet_ copies installpath_internet but cuts a span when '@' sits at
            // index 6 or later: Remove(6, at - 5) drops the characters from index 6 through the
            // '@'. For "abcdefgh@xyz" the '@' is at 8, so three characters go and "abcdefxyz"
            // remains. With no '@' (index -1), or one before index 6, the text is kept.
            return dt.AsEnumerable().Select(i => new BelbeTra.Entity.agentinstall()
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                itsetup_name = i.IsNull("itsetup_name") ? string.Empty : i.Field<string>("itsetup_name"),
                agentsource = i.IsNull("agentsource") ? string.Empty : i.Field<string>("agentsource"),
                installpath = i.IsNull("installpath") ? string.Empty : i.Field<string>("installpath"),
                installpath_internet = i.IsNull("installpath_internet") || (i.Field<string>("installpath_internet") == string.Empty) ? string.Empty : i.Field<string>("installpath_internet"),
                installpath_internet_ = i.IsNull("installpath_internet") || (i.Field<string>("installpath_internet") == string.Empty) ? string.Empty : (i.Field<string>("installpath_internet").IndexOf('@') < 6 ? i.Field<string>("installpath_internet") : i.Field<string>("installpath_internet").Remove(6, i.Field<string>("installpath_internet").IndexOf('@') - 5)),
                module = i.IsNull("module") ? string.Empty : i.Field<string>("module"),


               //將Agent模組代碼轉換成對應語系
               module_lng = i.IsNull("module") ? string.Empty : i.Field<string>("module")
                                  .Replace("A07", mLng.getString("AGENTCOLUMNINDEX_A07", "遠端遙控模組"))
                                  .Replace("A06", mLng.getString("AGENTCOLUMNINDEX_A06", "事件管理模組"))
                                          .Replace("A04-11", mLng.getString("AGENTCOLUMNINDEX_A04_11", "防火牆管理功能"))
                                          .Replace("A04-31", mLng.getString("AGENTCOLUMNINDEX_A04_31", "IM管理功能"))
                                          .Replace("A04-10", mLng.getString("AGENTCOLUMNINDEX_A04_10", "檔案加解密功能"))
                                          .Replace("A04-09", mLng.getString("AGENTCOLUMNINDEX_A04_09", "印表管理功能"))
                                          .Replace("A04-08", mLng.getString("AGENTCOLUMNINDEX_A04_08", "螢幕側錄功能"))
                                          .Replace("A04-05", mLng.getString("AGENTCOLUMNINDEX_A04_05", "網路控管監測功能"))
                                          .Replace("A04-04", mLng.getString("AGENTCOLUMNINDEX_A04_04", "上網管理功能"))
                                          .Replace("A04-03", mLng.getString("AGENTCOLUMNINDEX_A04_03", "軟體操作功能"))
                                      .Replace("A04-02", mLng.getString("AGENTCOLUMNINDEX_A04_02", "檔案操作功能"))
                                      .Replace("A04-01", mLng.getString("AGENTCOLUMNINDEX_A04_01", "通訊/儲存裝置功能"))
                                  .Replace("A04", mLng.getString("AGENTCOLUMNINDEX_A04", "資訊安全模組"))
                                  .Replace("A01", mLng.getString("AGENTCOLUMNINDEX_A01", "資產管理模組"))
                ,
                memo = i.IsNull("memo") ? string.Empty : i.Field<string>("memo"),
                is_default = i.IsNull("is_default") ? string.Empty : i.Field<string>("is_default"),
                isdelete = i.IsNull("isdelete") ? string.Empty : i.Field<string>("isdelete"),
                modify_history = i.IsNull("modify_history") ? string.Empty : i.Field<string>("modify_history"),
            }).ToList();
        }

        #endregion

        #region 更新

        /// <summary>
        /// 刪除 Agent安裝程式設定資料
        /// </summary>
        /// <param name="s_key">serial 清單</param>
        public BelbeTraSystem.Struct.Result DeleteAgentInstallList(string s_key)
        {
            string sql_concat = string.Empty;
            // Rows are flagged instead of removed, and '_Del' plus a 14-digit yyyyMMddHHmmss
            // timestamp is appended to the name. A deleted row therefore no longer matches its old
            // name in IsAgentInstallListExist, which does not filter on isdelete.
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sql_concat = string.Format("itsetup_name + '_Del{0}'", DateTime.Now.ToString("yyyyMMddHHmmss")); break;
                case "MySql.Data.MySqlClient":
                    sql_concat = string.Format("CONCAT(itsetup_name, '_Del{0}')", DateTime.Now.ToString("yyyyMMddHHmmss")); break;
            }

            //更新主檔
            string sql = string.Format(@"
UPDATE agentinstall 
   SET itsetup_name = {1}, isdelete = '1'
 WHERE serial IN ({0}); ", ToSqlInList(s_key.ToString()), sql_concat);


            // s_key is a comma-separated serial list turned into N'…' literals by ToSqlInList; a
            // null s_key throws on ToString before that.
            return da.ExecuteNoneQuery(sql, true, true);
        }

        /// <summary>
        /// 新增 Agent安裝程式設定資料
        /// </summary>
        /// <param name="ai"></param>
        public BelbeTraSystem.Struct.Result InsertAgentInstallList(BelbeTra.Entity.agentinstall ai)
        {
            // Each value is escaped and wrapped as an N'' literal, and null fields are stored as
            // empty strings. isdelete always starts at '0', and modify_history is left for
            // WriteModifyHistory.
            string sql = string.Format(@"
INSERT INTO agentinstall ( serial, itsetup_name, agentsource, installpath, installpath_internet, module, memo, is_default, isdelete)
     VALUES ( N'{0}', N'{1}', N'{2}', N'{3}', N'{4}', N'{5}', N'{6}', N'{7}', '0' ); ", EscapeSql(ai.serial), EscapeSql(ai.itsetup_name), EscapeSql(ai.agentsource), EscapeSql(ai.installpath), EscapeSql(ai.installpath_internet), EscapeSql(ai.module), EscapeSql(ai.memo), EscapeSql(ai.is_default));

            return da.ExecuteNoneQuery(sql, false, true);
        }

        /// <summary>
        /// 更新 Agent安裝程式資料設定
        /// </summary>
        /// <param name="ai"></param>
        public BelbeTraSystem.Struct.Result UpdateAgentInstallList(BelbeTra.Entity.agentinstall ai)
        {
            // The row is found by serial, which is not changed; is_default, isdelete and
            // modify_history are not touched here.
            string sql = string.Format(@"
UPDATE agentinstall 
   SET itsetup_name = N'{1}', agentsource = N'{2}', installpath = N'{3}', installpath_internet = N'{4}', module = N'{5}', memo = N'{6}'
where serial = N'{0}'; ", EscapeSql(ai.serial), EscapeSql(ai.itsetup_name), EscapeSql(ai.agentsource), EscapeSql(ai.installpath), EscapeSql(ai.installpath_internet), EscapeSql(ai.module), EscapeSql(ai.memo));

            return da.ExecuteNoneQuery(sql, true, true);
        }

        /// <summary>
        /// 紀錄變更說明
        /// </summary>
        /// <param name="ai"></param>
        /// <param name="LoginUserID"></param>
        public BelbeTraSystem.Struct.Result WriteModifyHistory(BelbeTra.Entity.agentinstall ai, string LoginUserID)
        {
            // Appends one "[yyyy/MM/dd HH:mm:ss] userId" entry ending in a real CR LF, since the
            // format string is not verbatim. A null history is treated as empty so the first entry
            // is not lost to NULL concatenation.
            string sql_concat = string.Empty;
            switch (da.ProviderName)
            {
                case "System.Data.SqlClient":
                    sql_concat = string.Format("ISNULL(modify_history, '') + N'[{0}] {1} \r\n'", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), EscapeSql(LoginUserID)); break;
                case "MySql.Data.MySqlClient":
                    sql_concat = string.Format("CONCAT( IFNULL(modify_history, ''), N'[{0}] {1} \r\n')", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), EscapeSql(LoginUserID)); break;
            }
            string sql = string.Format(@"
UPDATE agentinstall 
   SET modify_history = {1}
where serial = N'{0}'; ", EscapeSql(ai.serial), sql_concat);

            return da.ExecuteNoneQuery(sql, false, true);
        }
        #endregion
        #region 檢查
        #region 確認是否已存在
        /// <summary>
        /// 確認 Agent安裝程式設定資料是否已存在
        /// </summary>
        /// <param name="ai"></param>
        public bool IsAgentInstallListExist(BelbeTra.Entity.agentinstall ai)
        {
            // Looks for another row with the same trimmed name, excluding the row's own serial so
            // that re-saving an edited record does not match itself. Deleted rows count as well.
            // itsetup_name must not be null, since Trim is called on it.
            string sql = string.Format(@"
SELECT serial
  FROM agentinstall
 WHERE serial <> N'{0}' 
       AND ISNULL(itsetup_name, '') = N'{1}'; ", EscapeSql(ai.serial), ai.itsetup_name.Trim().Replace("'", "''"));

            return (da.getTable(sql).Rows.Count > 0);
        }
        #endregion

        #endregion

        #region 是否為預設勾選
        /// <summary>
        /// 重設所有是否為預設勾選
        /// </summary>
        public BelbeTraSystem.Struct.Result ResetDefaultInstallList()
        {
            // With no WHERE clause, this sets is_default to 'N' on every row, deleted ones
            // included.
            string sql = string.Format(@"
UPDATE agentinstall 
   SET is_default = 'N'; ");

            return da.ExecuteNoneQuery(sql, false, true);
        }
        #endregion
    }
}
