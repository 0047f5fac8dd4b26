/*
 * Reads removal audit rows from the agent_itremove table for a time window, and filters audit
 * lists by keyword. Search formats both bounds as fourteen-character timestamps, passes them as
 * SQL parameters to the inherited conn, and returns the rows as a DataTable. FilterData narrows a
 * url_audit list by keyword and can copy the result into a list the caller supplies.
 */
using System;
using System.Data.SqlClient;
using BelbeTra.Entity;
using System.Linq;
using System.Globalization;
using System.Data;
using BelbeTraLibrary.ExtensionMethods;
using System.Collections.Generic;

namespace BelbeTra.BLL
{
    public class itremoveService : BaseService
    {
        #region "Constructors"
        public itremoveService()
        {
        }
       
        #endregion

        /// <summary>
        /// Search the specified BDateTime and EDateTime.
        /// </summary>
        /// <param name="BDateTime">B date time.</param>
        /// <param name="EDateTime">E date time.</param>
        public DataTable Search(DateTime BDateTime , DateTime EDateTime)
        {
            string str_ssql = string.Empty;
            // auditdate is compared as text, and BETWEEN orders correctly because the
            // yyyyMMddHHmmss layout sorts chronologically. SUBSTRING splits it into the first 8
            // characters (date) and the next 6 (time). Rows with an empty or null auditdate are
            // left out.
            str_ssql = @"
SELECT serial, belbetra_serial, computer_guid, computername, loginid, 
       ip, pwd, auditdate, SUBSTRING(auditdate, 1, 8) AS audit_date , SUBSTRING(auditdate, 9, 6) AS audit_time
  FROM agent_itremove
 WHERE (auditdate <> '' AND auditdate IS NOT NULL) AND auditdate BETWEEN @BDateTime AND @EDateTime; ";
            SqlCommand mSqlCommand = new SqlCommand(str_ssql);
            // Invariant culture keeps the digits and calendar fixed whatever the server locale is.
            // BETWEEN makes both bounds inclusive.
            mSqlCommand.Parameters.AddWithValue("@BDateTime", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            mSqlCommand.Parameters.AddWithValue("@EDateTime", EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            return conn.GetDataTable(mSqlCommand);
        }

        /// <summary>
        /// Filters the data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="mKeyWord">M key word.</param>
        /// <param name="source">Source.</param>
        /// <param name="destination">Destination.</param>
        public List<url_audit> FilterData(string mKeyWord, List<url_audit> source, List<url_audit> destination)
        {
            // With a null or empty keyword nothing is filtered, and the method returns the source
            // instance itself, not a copy.
            var mResultList = source;
            if (!string.IsNullOrEmpty(mKeyWord))
            {
                lock (mResultList)
                {
                    // An item matches when any one of these eight fields contains the keyword,
                    // ignoring case.
                    mResultList = source.Where(pv => pv.computer_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.userid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.organization_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.custodian.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.custodian_org.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.url_address.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                               || pv.url_title.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)).ToList();
                }
            }
            if (destination != null)
            {
                lock (destination)
                {
                    // Clearing first makes destination hold exactly this result instead of adding
                    // to earlier contents.
                    destination.Clear();
                    destination.AddRange(mResultList);
                }
            }
            return mResultList;
        }
    }
}
