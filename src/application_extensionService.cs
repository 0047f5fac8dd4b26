/*
 * Maintains the application_extension table of keyword rows: it reads all rows or one by key,
 * checks for a duplicate keyword, and adds, edits and bulk-deletes rows. Del and both
 * entity-taking Add and Edit overloads share one pattern. They start a Result with Error false,
 * run the command on the inherited conn and store its return value in iValue. On any exception
 * they set Error and copy the message into Value instead of throwing. The string overloads of Add
 * and Edit only build an entity and delegate.
 */
using System;
using System.Linq;
using BelbeTra.DAL;
using System.Data;
using System.Data.SqlClient;
using BelbeTra.Common;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
namespace BelbeTra.BLL
{
    public class application_extensionService : BaseService
    {
        public application_extensionService() { }
        public DataTable GetApExtension()
        {
            DataTable dtRecord = conn.GetDataTable(@"select application_extension.application_extension_key,application_extension.key_word from application_extension ");
            return dtRecord;
        }
        /// <summary>
        /// 根据application_extension_key行部分获取application_extension
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public DataTable GetApExtensionByKey(string strKey)
        {
            SqlCommand sqlCmd = new SqlCommand(@"select application_extension_key,key_word from application_extension where application_extension_key=@strKey");
            sqlCmd.AddParameter("@strKey", strKey);
            DataTable dtRecord = conn.GetDataTable(sqlCmd);
            return dtRecord;
        }

        /// <summary>
        /// 根据输入的部分判断是否有相同数据
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="s_key"></param>
        /// <returns>
        ///  true 存在
        ///  false 不存在
        /// </returns>
        public bool IsApExtensionExist(string keyword, string s_key)
        {
            string strSQL = string.Empty;
            // A non-empty s_key excludes that row, so a keyword being edited does not match
            // itself; an empty s_key searches all rows. keyword must be non-null, because Replace
            // is called on it directly.
            if (s_key != "")
            {
                strSQL = string.Format(@"select  application_extension_key,key_word 
                        from application_extension where application_extension_key<>N'{0}' and  key_word=N'{1}' ", s_key?.Replace("'", "''"), keyword.Replace("'", "''"));
            }
            else
            {
                strSQL = string.Format(@"select application_extension_key,key_word from application_extension where key_word='{0}' ", keyword.Replace("'", "''"));
            }
            DataTable dtRecord = conn.GetDataTable(strSQL);
            if (dtRecord.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// keys must be joined by the ',' separator without outer quotes; QuoteKeyList doubles any
        /// other quote before the keys go into IN ('...').
        /// </summary>
        public BelbeTraLibrary.Commons.Result Del(string keys)
        {
            Result rt = new Result();
            rt.Error = false; rt.Value = string.Empty;
            try
            {
                string strSQL = string.Format("DELETE FROM application_extension WHERE application_extension_key IN ('{0}') ", QuoteKeyList(keys));
                DbCommand dbSqlStringCommond = conn.GetSqlStringCommond(strSQL);
                rt.iValue = conn.ExecuteNonQuery(dbSqlStringCommond);
            }
            catch (Exception e)
            {
                rt.Error = true;
                rt.Value = e.Message;
            }
            return rt;
        }

        /// <summary>
        /// Same splitting and quote doubling as in applicationService: a','b'c becomes a','b''c,
        /// and null becomes an empty string.
        /// </summary>
        private static string QuoteKeyList(string keys)
        {
            return string.Join("','", (keys ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None).Select(k => k.Replace("'", "''")));
        }

        /// <summary>
        /// Creates a fresh GUID key for every call, so duplicate keywords are not prevented here;
        /// IsApExtensionExist provides that test.
        /// </summary>
        public BelbeTraLibrary.Commons.Result Add(string mKeyWord)
        {
            application_extension mObj = new application_extension();
            mObj.ApplicationExtensionKey = Guid.NewGuid().ToString();
            mObj.KeyWord = mKeyWord;
            return this.Add(mObj);
        }

        public BelbeTraLibrary.Commons.Result Add(application_extension mObj)
        {
            Result rt = new Result();
            rt.Error = false; rt.Value = string.Empty;
            try
            {
                string strSQL = @"INSERT INTO application_extension (application_extension_key, key_word) VALUES (@application_extension_key, @key_word)";
                DbCommand dbSqlStringCommond = conn.GetSqlStringCommond(strSQL);
                conn.AddInParameter(dbSqlStringCommond, "@application_extension_key", DbType.Object, mObj.ApplicationExtensionKey);
                conn.AddInParameter(dbSqlStringCommond, "@key_word", DbType.Object, mObj.KeyWord);
                rt.iValue = conn.ExecuteNonQuery(dbSqlStringCommond);
            }
            catch (Exception e)
            {
                rt.Error = true;
                rt.Value = e.Message;
            }
            return rt;
        }
        public BelbeTraLibrary.Commons.Result Edit(string mApplicationExtensionKey, string mKeyWord)
        {
            application_extension mObj = new application_extension();
            mObj.ApplicationExtensionKey = mApplicationExtensionKey;
            mObj.KeyWord = mKeyWord;
            return this.Edit(mObj);
        }
        public BelbeTraLibrary.Commons.Result Edit(application_extension mObj)
        {
            Result rt = new Result();
            rt.Error = false; rt.Value = string.Empty;
            try
            {
                // Changes only key_word on the row with the given key; the key itself stays as it
                // is.
                string strSQL = @"UPDATE application_extension SET key_word=@key_word WHERE application_extension_key=@application_extension_key";
                DbCommand dbSqlStringCommond = conn.GetSqlStringCommond(strSQL);
                conn.AddInParameter(dbSqlStringCommond, "@application_extension_key", DbType.Object, mObj.ApplicationExtensionKey);
                conn.AddInParameter(dbSqlStringCommond, "@key_word", DbType.Object, mObj.KeyWord);
                rt.iValue = conn.ExecuteNonQuery(dbSqlStringCommond);
            }
            catch (Exception e)
            {
                rt.Error = true;
                rt.Value = e.Message;
            }
            return rt;
        }
    }
}
