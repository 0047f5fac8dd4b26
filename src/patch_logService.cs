/*
 * Finds patch_log rows whose chosen column contains a keyword, optionally only those with
 * unpatched items, newest audit first, and returns them as a DataTable through the inherited
 * connection.
 */
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class patch_logService : BaseService
    {
        /// <summary>
        /// Allows one bare identifier or one table-qualified name such as patch_log.user_name,
        /// because the column is placed directly into the SQL text.
        /// </summary>
        private static readonly Regex ColumnPattern = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");

        public patch_logService()
            : base()
        { 
        }

        public DataTable GetPatchLog(string column, string keyWord, string flag, string orgAuth)
        {
            // A null or non-matching column returns an empty table without querying.
            if (column == null || !ColumnPattern.IsMatch(column))
            {
                return new DataTable();
            }
            string sql = string.Format("select patch_log_key,computer_guid,organization,user_name, computername, unpatch_qty, audit_date, audit_time from patch_log where {0} like @keyWord {1} ",  column,orgAuth);
            if (flag == "1")
            {
                sql += " and patch_log.unpatch_qty > 0 ";
            }
            sql += "order by (audit_date+audit_time) desc ";
            SqlCommand cmd = new SqlCommand(sql);
            // The % wrapping gives a contains match; a null keyword formats to %%, which matches
            // every non-null value.
            cmd.Parameters.AddWithValue("@keyWord", string.Format("%{0}%", keyWord));

            return conn.GetDataTable(cmd);
        }
    }
}
