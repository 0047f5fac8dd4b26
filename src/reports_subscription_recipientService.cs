/*
 * Loads the recipients of a report subscription, each with the user's email, from a join of
 * reports_subscription_recipient and users. On MySQL the binary UUID columns are converted to text
 * in SQL and parsed back to Guid in C#. SQL Server returns Guid values directly.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace BelbeTra.BLL
{
    public class reports_subscription_recipientService : BaseService
    {
        public static reports_subscription_recipientService create()
        {
            return new reports_subscription_recipientService();
        }

        private string SqlText(string value)
        {
            if (value == null) return null;
            string escaped = value.Replace("'", "''");
            return isMySQL ? escaped.Replace("\\", "\\\\") : escaped;
        }

        public List<reports_subscription_recipient> Load(string serial) {
            DataAccessLayer dal = GetDAL();
            var serial_map = isMySQL ? "BIN_TO_UUID(rsr.serial) AS serial" : "rsr.serial";
            var subscription_key_map = isMySQL ? "BIN_TO_UUID(rsr.subscription_key) AS subscription_key" : "rsr.subscription_key";


            // The SELECT clause with both key columns is built here and enters the query below as
            // placeholder {3}.
            var presql = string.Format("SELECT {0}", serial_map);
            presql = string.Format("{0},{1}", presql, subscription_key_map);

            // The serial argument is matched against rsr.subscription_key, not rsr.serial, so
            // every recipient of one subscription is returned. The inner join drops recipients
            // whose users_key has no users row.
            string sql = string.Format(@"{3},rsr.users_key,u.email
  FROM reports_subscription_recipient rsr
INNER JOIN users u
ON rsr.users_key=u.users_key
WHERE 1=1 {2} ", serial_map,subscription_key_map, isMySQL ? string.Format("AND rsr.subscription_key=UUID_TO_BIN('{0}')", SqlText(serial)) : string.Format("AND rsr.subscription_key='{0}'", SqlText(serial)),presql);
            
            return     dal.getTable(sql).AsEnumerable().Select(i => new reports_subscription_recipient()
            {
                serial = isMySQL? System.Guid.Parse(i.Field<string>("serial")):i.Field<System.Guid>("serial"),
                subscription_key = isMySQL ? System.Guid.Parse(i.Field<string>("subscription_key")) : i.Field<System.Guid>("subscription_key"),
                email = i.Field<string>("email"),
                users_key = i.Field<string>("users_key"),
            }).ToList();


        }



    }
}
