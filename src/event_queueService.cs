/*
 * Deletes event_queue rows by event setting key, using the caller's transaction and one bound
 * parameter per key.
 */
using System;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTra.DAL;
using BelbeTra.Common;

namespace BelbeTra.BLL
{
    public class event_queueService : BaseService
    {
        public event_queueService()
        {
        }

        public int Delete(string eventKey, Trans tran)
        {
            // Splitting on "','" means "a','b" yields the keys a and b. A null or empty input
            // still yields one empty key, so the IN list is never empty.
            string[] keys = (eventKey ?? string.Empty).Split(new string[] { "','" }, StringSplitOptions.None);
            string[] names = new string[keys.Length];
            SqlCommand command = new SqlCommand();
            for (int i = 0; i < keys.Length; i++)
            {
                names[i] = "@key" + i;
                command.AddParameter(names[i], keys[i]);
            }
            command.CommandText = string.Format("delete from event_queue where event_setting_key in({0})", string.Join(",", names));
            return conn.ExecuteNonQuery(command, tran);
        }
    }
}
