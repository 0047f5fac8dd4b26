/*
 * Keeps the exception_url list of keys and addresses. It offers lookups by key or by exact URL,
 * single-row insert and update, and a delete that removes keys one at a time inside the caller's
 * transaction.
 */
using System.Data;
using BelbeTra.Entity;
using System.Data.SqlClient;
using BelbeTra.DAL;
using BelbeTra.Common;
using System.Collections.Generic;

namespace BelbeTra.BLL
{
    public class exception_urlService : BaseService
    {
        public exception_urlService()
        {

        }

        public DataTable GetExceptionUrl()
        {
            string sql = "";
            sql = "SELECT exception_url.exception_url_key, exception_url.url FROM exception_url ";
            return conn.GetDataTable(sql);
        }

        public DataTable GetExceptionUrlByKey(string exceptionUrlKey)
        {
            SqlCommand cmd = new SqlCommand("SELECT exception_url.exception_url_key, exception_url.url FROM exception_url where exception_url.exception_url_key =@exceptionUrlKey");

            cmd.AddParameter("@exceptionUrlKey", exceptionUrlKey);

            return conn.GetDataTable(cmd);



        }

        /// <summary>
        /// Matches the whole url value exactly, so an empty table means no row has that address.
        /// </summary>
        public DataTable GetExceptionUrlByUrl(string exceptionUrl)
        {
            SqlCommand cmd = new SqlCommand("SELECT exception_url.exception_url_key, exception_url.url FROM exception_url where exception_url.url =@exceptionUrl");

            cmd.AddParameter("@exceptionUrl", exceptionUrl);

            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// Changes only the url of the row with the given key, and returns the count from
        /// conn.ExcuteSQL.
        /// </summary>
        public int Update(exception_url url)
        {
            SqlCommand cmd = new SqlCommand("update  exception_url set exception_url.url=@url where exception_url_key=@exceptionUrlKey");

            cmd.AddParameter("@url", url.Url);

            cmd.AddParameter("@exceptionUrlKey", url.ExceptionUrlKey);

            return conn.ExcuteSQL(cmd);


        }

        public int Insert(exception_url url)
        {
            SqlCommand cmd = new SqlCommand("insert into  exception_url (exception_url_key,exception_url.url) values (@exceptionUrlKey,@url)");

            cmd.AddParameter("@exceptionUrlKey", url.ExceptionUrlKey);
            cmd.AddParameter("@url", url.Url);

            return conn.ExcuteSQL(cmd);

        }

        /// <summary>
        /// Each object's ToString() is used as a key, and a new command is run for each key. The
        /// return value is the sum of the counts reported for each delete, so an empty list returns
        /// 0 without touching the database.
        /// </summary>
        public int Delete(List<object> key, Trans transact)
        {
            string sql = "";
            sql = "delete exception_url where exception_url_key=@exceptionUrlKey ";

            SqlCommand cmd = null;
            int count = 0;
            foreach (object o in key)
            {
                cmd = new SqlCommand(sql);
                string exceptionUrlKey = o.ToString();

                cmd.AddParameter("@exceptionUrlKey", exceptionUrlKey);
                count += conn.ExecuteNonQuery(cmd, transact);

            }
            return count;

        }
    }
}
