/*
 * Reads and removes the attachment rows of email_audit records, matched by their email_audit_key,
 * through the inherited conn object. Search returns an open reader over one record's attachments.
 * Delete removes the attachments of several records within a given transaction.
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

namespace BelbeTra.BLL
{
    public class email_audit_attachService: BaseService
    {
        /// <summary>
        /// Lists the key, parent key, file name and file content of every attachment tied to
        /// email_audit_key; mUserKey is not read. The key is bound as a parameter rather than
        /// spliced into the text.
        /// </summary>
        public DbDataReader Search(Guid email_audit_key, String mUserKey)
        {
            string MAINTABLE = "email_audit_attach";
            string[] COLUMNS = new string[] { "email_audit_key", "attach_name", "attach_file" };
            string QUERYBY = "email_audit_key";
            DateTime before = DateTime.Now;

            string ls_sql = "";

            ls_sql += "SELECT";
            ls_sql += " " + MAINTABLE + "_key,";
            ls_sql += " " + String.Join(", ", COLUMNS);
            ls_sql += " FROM " + MAINTABLE;
            ls_sql += " WHERE " + QUERYBY + " <> '' AND " + QUERYBY + " IS NOT NULL AND " + QUERYBY + " = @" + QUERYBY;

            DbCommand dbCommand = conn.GetSqlStringCommond(ls_sql);
            conn.AddInParameter(dbCommand, "@" + QUERYBY, DbType.Object, email_audit_key);
            // The reader stays open for the caller, who must close it.
            DbDataReader dr = (DbDataReader)conn.ExecuteReader(dbCommand);
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name, before, false);
            return dr;
        }

        /// <summary>
        /// Removes attachments by parent key, so every attachment of each listed email_audit record
        /// is deleted rather than single attachments.
        /// </summary>
        public Result Delete(System.Collections.Generic.List<System.Guid> email_audit_keys, Trans mTRANS)
        {
            // Starting from 1=0 means an empty list matches no rows; each key adds OR
            // email_audit_key=@email_audit_keyN, where N is its index.
            String prepare_sql = "DELETE FROM email_audit_attach WHERE 1=0";
            for (int i = 0; i < email_audit_keys.Count; i++)
            {
                prepare_sql += " OR email_audit_key=@email_audit_key" + i;
            }

            DbCommand dbCommand = conn.GetSqlStringCommond(prepare_sql);
            for (int i = 0; i < email_audit_keys.Count; i++)
            {
                // Binds key i to @email_audit_key followed by i, matching the names built above.
                conn.AddInParameter(dbCommand, "@email_audit_key" + i, DbType.Object, email_audit_keys[i]);
            }
            Result result = conn.ExcuteSQLWithResult(dbCommand, mTRANS);
            return result;
        }
    }
}
