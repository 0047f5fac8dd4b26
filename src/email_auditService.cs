/*
 * Queries and removes email_audit rows through the conn object inherited from BaseService. Search
 * selects the key and message columns for records whose received_date falls within whole days
 * between two dates and hands back an open reader. Delete removes a set of records by key inside
 * the transaction it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelbeTra.Entity;
using BelbeTra.DAL;
using System.Data.Common;
using System.Data;
using BelbeTraLibrary.Commons;
using System.Globalization;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public class email_auditService: BaseService
    {
        /// <summary>
        /// Selects email_audit_key and the message columns for records whose received_date lies
        /// between the start of BDateTime's day and the end of EDateTime's day. mUserKey is not
        /// read here.
        /// </summary>
        public DbDataReader Search(DateTime BDateTime, DateTime EDateTime, String mUserKey)
        {
            string MAINTABLE = "email_audit";
            string[] COLUMNS = new string[] { "received_date", "email_from", "email_tos", "email_ccs", "email_bccs", "email_subject", "email_content" };
            string QUERYBY = "received_date";
            DateTime before = DateTime.Now;

            string ls_sql = "";

            ls_sql += "SELECT";
            ls_sql += " " + MAINTABLE + "_key,";
            ls_sql += " " + String.Join(", ", COLUMNS);
            ls_sql += " FROM " + MAINTABLE;
            // received_date is compared as text. The begin date becomes its yyyyMMdd digits
            // followed by 000000 and the end date its digits followed by 235959, so both whole
            // days are included. Empty or null values are excluded first.
            ls_sql += " WHERE " + QUERYBY + " <> '' AND " + QUERYBY + " IS NOT NULL AND " + QUERYBY + " BETWEEN '" + BDateTime.ToString("yyyyMMdd" + "000000", CultureInfo.InvariantCulture) + "' AND '" + EDateTime.ToString("yyyyMMdd" + "235959", CultureInfo.InvariantCulture) + "'";

            DbCommand dbCommand = conn.GetSqlStringCommond(ls_sql);
            // The reader is returned open; closing it is left to the caller.
            DbDataReader dr = (DbDataReader)conn.ExecuteReader(dbCommand);
            // Passes the start time and this method's full name to the timing trace under the
            // ITConsole label.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name, before, false);
            return dr;
        }

        /// <summary>
        /// Deletes the records with the given keys as part of mTRANS.
        /// </summary>
        public Result Delete(System.Collections.Generic.List<System.Guid> email_audit_keys, Trans mTRANS)
        {
            // WHERE 1=0 gives the OR chain a neutral start, so an empty key list deletes nothing.
            // Two keys produce ... OR email_audit_key=@email_audit_key0 OR
            // email_audit_key=@email_audit_key1.
            String prepare_sql = "DELETE FROM email_audit WHERE 1=0";
            for (int i = 0; i < email_audit_keys.Count; i++)
            {
                prepare_sql += " OR email_audit_key=@email_audit_key" + i;
            }

            DbCommand dbCommand = conn.GetSqlStringCommond(prepare_sql);
            // Parameter names must match the ones appended above, index for index.
            for (int i = 0; i < email_audit_keys.Count; i++)
            {
                conn.AddInParameter(dbCommand, "@email_audit_key" + i, DbType.Object, email_audit_keys[i]);
            }
            Result result = conn.ExcuteSQLWithResult(dbCommand, mTRANS);
            return result;
        }
    }
}
