/*
 * Maintains the web upload backup whitelist table: it lists rows, checks for duplicate title and
 * url pairs, and inserts, updates and deletes rows keyed by serial. Keys go through
 * DataAccessLayer helpers that take the isMySQL flag, so the SQL text written for serials depends
 * on the database type. Title, url and memo are trimmed and sent as parameters on insert and
 * update. The duplicate checks are separate calls; nothing here runs them before insert or update.
 * Each method gets its own data access object and returns its result directly.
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
    using System.Linq;

    public class webuploadbackupwhitelistService : BaseService
    {
        #region 建構子
        /// <summary>
        /// 新增物件
        /// </summary>
        /// <returns>BLL函式</returns>
        public static webuploadbackupwhitelistService create()
        {
            return new webuploadbackupwhitelistService();
        }
        /// <summary>
        /// 建構子
        /// </summary>
        private webuploadbackupwhitelistService()
        {
        }
        #endregion

        /// <summary>
        /// 刪除項目
        /// </summary>
        /// <param name="keys">選擇的key清單</param>
        /// <returns>成功或失敗與訊息</returns>
        public Result Delete_item(List<string> keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            // Each key is converted by StrToGuidList for the current database type, and the
            // results are joined with commas inside IN.
            string sql = string.Format(
            @"
DELETE 
  FROM web_upload_backup_whitelist 
 WHERE serial IN ({0}); ", string.Join(",", DataAccessLayer.StrToGuidList(isMySQL,keys)));

            //刪除指定的項目清單
            Result rs = dal.ExecuteNoneQuery(sql);

            // The Result from ExecuteNoneQuery is returned unchanged to the caller.
            return rs;
        }
        /// <summary>
        /// 取得白名單
        /// </summary>
        /// <returns>白名單清單</returns>
        public List<web_upload_backup_whitelist> Get_whitelist()
        {
            DataAccessLayer dal = SQL.getDAL();
            // GuidToStr builds the select expression for serial, aliased serial. The projection
            // below reads it with Field<string>, so that expression has to yield a string column.
            var selected = DataAccessLayer.GuidToStr(isMySQL,"serial", "serial");
            // selected is the constant 'N' for every row. The title filter is commented out inside
            // the SQL, so rows with empty titles are listed too.
            string sql = string.Format(
                   @"
  SELECT N'N' as selected, {0}, title ,url,memo
    FROM web_upload_backup_whitelist
 --  WHERE title <> ''
ORDER BY title;", selected);

            var mDT = dal.getTable(sql);
            // NULL columns become empty strings (selected becomes 'N'). ToList below runs the
            // projection before returning.
            var mData = mDT.AsEnumerable()
                           .Select(mDR => new web_upload_backup_whitelist()
                           {
                              selected = mDR.IsNull("selected") ? "N" : mDR.Field<string>("selected"),
                               serial = mDR.IsNull("serial") ? string.Empty : mDR.Field<string>("serial"),
                               title = mDR.IsNull("title") ? string.Empty : mDR.Field<string>("title"),
                               url = mDR.IsNull("url") ? string.Empty : mDR.Field<string>("url"),
                               memo = mDR.IsNull("memo") ? string.Empty : mDR.Field<string>("memo")
                           });
            return mData.ToList();
        }

        /// <summary>
        /// 檢查標題與網址是否使用過
        /// </summary>
        /// <param name="title">標題</param>
        /// <param name="url">網址</param>
        /// <returns>true or false</returns>
        public bool Check_title_exist(string title, string url)
        {
            // Returns true when no row has both this trimmed title and url, so true means the pair
            // is free. The match needs both values together, so the same title with a different
            // url still counts as free.
            bool result = false;
            string sql = string.Format(
               @"
SELECT count(*) 
  FROM web_upload_backup_whitelist
 WHERE title = N'{0}' and url = N'{1}';", title.Trim().ReplaceInputedString(), url.Trim().ReplaceInputedString());

            DataTable dt = SQL.getDAL().getTable(sql);
            int count = 0;
            try
            {
                // count(*) always yields one row. If reading it throws, the error is logged, count
                // stays 0 and the method returns true.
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
            // This overload skips the row whose serial is key. An update can therefore keep its
            // own title and url without counting itself as a duplicate.
            bool result = false;
            var dal = SQL.getDAL();
            // The key is converted for the database type and written straight into the SQL, not
            // passed as a parameter.
            var newKey = DataAccessLayer.StrToGuid(isMySQL, key);
            string sql = string.Format(
                @"
SELECT count(*)
  FROM web_upload_backup_whitelist
 WHERE serial <> {0} 
       AND title = N'{1}' and url = N'{2}';", newKey , title.Trim().ReplaceInputedString(), url.Trim().ReplaceInputedString());

            DataTable dt = dal.getTable(sql);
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
        public Result insert_data(string title, string url, string memo)
        {
            DataAccessLayer dal = SQL.getDAL();
            //新增serial
            var sqlSerial = DataAccessLayer.SerialByDBType(dal.isMySQL);
            //新增白名單設定
            string sql = string.Format(@"
INSERT 
  INTO web_upload_backup_whitelist (serial,title,url,memo)
VALUES ({0}, @title, @url,@memo); ", sqlSerial);

            // One ParameterPrepareSql carries one parameter set. ExecuteNoneQuery takes a list of
            // them, so the single statement is wrapped in a list. A null title, url or memo throws
            // on Trim.
            DataAccessLayer.ParameterPrepareSql mData = new DataAccessLayer.ParameterPrepareSql();
            mData.sql = sql;
            mData.ParametersWithAll = new List<List<DbParameter>>();
            mData.ParametersWithAll.Add(new List<DbParameter>()
            {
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
            // Only the key is placed in the SQL text, after StrToGuid. The edited fields are
            // parameters.
            string newKey = DataAccessLayer.StrToGuid(isMySQL, key);
            //修改白名單設定
            string sql = string.Format(
                @"
UPDATE web_upload_backup_whitelist
   SET title = @title,url = @url,memo=@memo
 WHERE serial = {0};",newKey);


            DataAccessLayer.ParameterPrepareSql mData = new DataAccessLayer.ParameterPrepareSql();
            mData.sql = sql;
            mData.ParametersWithAll = new List<List<DbParameter>>();
            mData.ParametersWithAll.Add(new List<DbParameter>()
            {
                dal.CreateParameter("@title", title.Trim()),
                dal.CreateParameter("@url", url.Trim()),
                dal.CreateParameter("@memo", memo.Trim())
            });

            List<DataAccessLayer.ParameterPrepareSql> mDatas = new List<DataAccessLayer.ParameterPrepareSql>();
            mDatas.Add(mData);

            return dal.ExecuteNoneQuery(mDatas);
        }


    }
}
