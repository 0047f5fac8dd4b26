/*
 * Maintains the web upload whitelist table: it lists rows, checks for duplicate title and url
 * pairs, and inserts, updates and deletes rows keyed by serial. Serials are handled as plain
 * strings: they are quoted into the SQL text for delete and the duplicate check, and passed as
 * parameters for insert and update. New serials are GUID strings made in C#. Each method gets its
 * own data access object and returns the query result or the database Result directly.
 */
namespace BelbeTra.BLL
{
    using BelbeTra.Entity;
    using BelbeTraSystem.System;
    using BelbeTra.DAL;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using BelbeTraSystem.Struct;
    using Result = BelbeTraSystem.Struct.Result;
    using BelbeTraSystem.Data;
    using BelbeTraSystem;
    using BelbeTraSystem.Utility;
    using BelbeTraLibrary.Commons;
    using Convert = System.Convert;
    using BelbeTraSystem.Log;

    public class webuploadwhitelistService : BaseService
    {
        #region 建構子
        /// <summary>
        /// 新增物件
        /// </summary>
        /// <returns>BLL函式</returns>
        public static webuploadwhitelistService create()
        {
            return new webuploadwhitelistService();
        }
        /// <summary>
        /// 建構子
        /// </summary>
        private webuploadwhitelistService()
        {
        }
        #endregion

        /// <summary>
        /// 刪除項目
        /// </summary>
        /// <param name="keys">選擇的key清單</param>
        /// <returns>成功或失敗與訊息</returns>
        public Result Delete_item(string keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            // keys is split on the three-character separator quote-comma-quote and then rejoined
            // after quotes are doubled. For example, "A','B" deletes A and B, while a plain "A,B"
            // stays one key. A null keys gives IN ('').
            string sql = string.Format(
            @"
DELETE 
  FROM web_upload_whitelist 
 WHERE serial IN ('{0}'); ", string.Join("','", Array.ConvertAll((keys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None), k => k.Replace("'", "''"))));

            //刪除指定的項目清單
            Result rs = dal.ExecuteNoneQuery(sql);

            return rs;
        }

        /// <summary>
        /// 取得白名單
        /// </summary>
        /// <returns>data table</returns>
        public DataTable Get_whitelist()
        {
            DataAccessLayer dal = SQL.getDAL();

            // Unlike the backup table, serial is selected as stored, with no conversion for the
            // database type.
            string sql = string.Format(
                   @"
  SELECT N'N' as selected, serial, title ,url,memo
    FROM web_upload_whitelist
 --  WHERE title <> ''
ORDER BY title;");
            DataTable WL_DT = dal.getTable(sql);
            // selected is a constant column. Clearing ReadOnly lets callers tick rows in the
            // returned table.
            WL_DT.Columns["selected"].ReadOnly = false;

            return WL_DT;
        }

        /// <summary>
        /// 檢查標題與網址是否使用過
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="url">網址</param>
        /// <returns>true or false</returns>
        public bool Check_title_exist(string title, string url)
        {
            // Returns true when no row has this trimmed title and url together, so true means the
            // pair is unused.
            bool result = false;
            string sql = string.Format(
               @"
SELECT count(*) 
  FROM web_upload_whitelist
 WHERE title = N'{0}' and url = N'{1}';", title.Trim().ReplaceInputedString(), url.Trim().ReplaceInputedString());

            DataTable dt = SQL.getDAL().getTable(sql);
            int count = 0;
            try
            {
                // If reading the count throws, the error is logged, count stays 0 and the method
                // reports the pair as free.
                count = Convert.ToInt32(dt.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                Text.ITCWriteLog(string.Format("Error[99795] btnModify_Click Fail. Msg:{0}", ex.Message));
            }
            if (count == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 檢查標題與網址是否使用過
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="url">網址</param>
        /// <param name="key">排除的key值</param>
        /// <returns>true or false</returns>
        public bool Check_title_exist(string title, string url, string key)
        {
            bool result = false;
            // The key is quoted as N'..' with its quotes doubled. A null key becomes empty, so
            // only a row with an empty serial would be excluded.
            string sql = string.Format(
                @"
SELECT count(*)
  FROM web_upload_whitelist
 WHERE serial <> N'{0}' 
       AND title = N'{1}' and url = N'{2}';", (key ?? string.Empty).Replace("'", "''"), title.Trim().ReplaceInputedString(), url.Trim().ReplaceInputedString());

            DataTable dt = SQL.getDAL().getTable(sql);
            int count = 0;
            try
            {
                count = Convert.ToInt32(dt.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                Text.ITCWriteLog(string.Format("Error[99795] btnModify_Click Fail. Msg:{0}", ex.Message));
            }
            if (count == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 新增白名單
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="url">網址</param>
        /// <param name="memo">說明</param>
        /// <returns>成功或失敗與訊息</returns>
        public Result insert_data(string title,string url, string memo)
        {
            DataAccessLayer dal = SQL.getDAL();

            //新增白名單設定
            string sql = string.Format(@"
INSERT 
  INTO web_upload_whitelist (serial,title,url,memo)
VALUES (@serial, @title, @url,@memo); ");
            DataAccessLayer.ParameterPrepareSql mData = new DataAccessLayer.ParameterPrepareSql();
            mData.sql = sql;
            mData.ParametersWithAll = new List<List<DbParameter>>();
            mData.ParametersWithAll.Add(new List<DbParameter>()
            {
                dal.CreateParameter("@serial", Guid.NewGuid().ToString()),
                dal.CreateParameter("@title", title.Trim()),
                dal.CreateParameter("@url", url.Trim()),
                dal.CreateParameter("@memo", memo.Trim())
            });

            List<DataAccessLayer.ParameterPrepareSql> mDatas = new List<DataAccessLayer.ParameterPrepareSql>();
            mDatas.Add(mData);

            return dal.ExecuteNoneQuery(mDatas);
        }

        /// <summary>
        /// 修改白名單
        /// </summary>
        /// <param name="key">key值</param>
        /// <param name="title">標題</param>
        /// <param name="url">網址</param>
        /// <param name="memo">說明</param>
        /// <returns>成功或失敗與訊息</returns>
        public Result update_data(string key, string title, string url, string memo)
        {
            DataAccessLayer dal = SQL.getDAL();

            //修改白名單設定
            string sql = string.Format(
                @"
UPDATE web_upload_whitelist
   SET title = @title,url = @url,memo=@memo
 WHERE serial = @serial;");

            DataAccessLayer.ParameterPrepareSql mData = new DataAccessLayer.ParameterPrepareSql();
            mData.sql = sql;
            mData.ParametersWithAll = new List<List<DbParameter>>();
            mData.ParametersWithAll.Add(new List<DbParameter>()
            {
                dal.CreateParameter("@serial", key), 
                dal.CreateParameter("@title", title.Trim()),
                dal.CreateParameter("@url", url.Trim()),
                dal.CreateParameter("@memo", memo.Trim())
            });
            List<DataAccessLayer.ParameterPrepareSql> mDatas = new List<DataAccessLayer.ParameterPrepareSql>();
            mDatas.Add(mData);
            // The single statement is wrapped in a list because ExecuteNoneQuery takes a batch of
            // prepared statements.
            return dal.ExecuteNoneQuery(mDatas);
        }


    }
}
