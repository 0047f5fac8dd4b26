/*
 * Reads and writes rows of the system_alert_recevers table through the inherited conn, where each
 * row links an alert key to an org key and a user key. The schema method returns an empty table
 * with the four columns that callers can fill. save_system_alert_recevers_data can first delete
 * the selected users' rows for one alert and then inserts each row it is given. Search maps query
 * columns onto entity properties by name, reporting an empty org_key as 'unassigned', and Save
 * turns that value back into an empty string when it writes. Both save methods run inside the
 * caller's transaction, and only Save rolls it back, reporting the failure through Result instead
 * of throwing.
 */
using BelbeTra.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using BelbeTra.DAL;
using Newtonsoft.Json.Linq;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary;

namespace BelbeTra.BLL
{
    public class system_alert_receversService : BaseService
    {
        public system_alert_receversService()
        {
            
        }

        public DataTable get_system_alert_recevers_TableSchema()
        {
            // The condition 0=1 never matches, so the query returns the column layout with no
            // rows.
            string strSQL = "select system_alert_recevers.system_alert_recevers_key, system_alert_recevers.system_alert_key,system_alert_recevers.org_key,system_alert_recevers.users_key " +
                " from system_alert_recevers where (0=1); ";

            return conn.GetDataTable(strSQL);
        }

        /// <summary>
        /// Returns the deleted rows plus the inserted rows. The delete reads the key from the first
        /// row of dtsystem_alert, so that table needs at least one row. dtTechian needs selected
        /// and users_key columns. Inserts read columns by position 0 to 3, so
        /// dtsystem_alert_recevers must follow the order given by
        /// get_system_alert_recevers_TableSchema.
        /// </summary>
        public int save_system_alert_recevers_data(DataTable dtsystem_alert, DataTable dtTechian, DataTable dtsystem_alert_recevers, bool isSystemAlertKeyExist, Trans tran)
        {
            string sSQL = string.Empty;
            int iRtn = 0;
            if (isSystemAlertKeyExist)
            {
                string sTemp = string.Empty;
                List<string> mUserKeys = new List<string>();

                foreach (DataRow item in dtTechian.Select("selected='Y'"))
                {
                    // Placeholder names follow the list count, so two selected rows give
                    // "@users_key0,@users_key1," before the trailing comma is trimmed.
                    sTemp += "@users_key" + mUserKeys.Count + ",";
                    mUserKeys.Add(item["users_key"].ToString());
                }
                if (sTemp.Length > 0)
                {
                    sTemp = sTemp.TrimEnd(',');
                }
                else
                {
                    // With no selected users, the clause becomes IN (''), which keeps the SQL
                    // valid and matches only rows whose users_key is an empty string.
                    sTemp = "''";
                }

                sSQL = string.Format("delete from system_alert_recevers where system_alert_key=@system_alert_key and users_key in ({0}); ", sTemp);
                var cmdDelete = conn.GetSqlStringCommond(sSQL);
                conn.AddInParameter(cmdDelete, "@system_alert_key", DbType.String, dtsystem_alert.Rows[0]["system_alert_key"].ToString());
                for (int n = 0; n < mUserKeys.Count; n++)
                {
                    conn.AddInParameter(cmdDelete, "@users_key" + n, DbType.String, mUserKeys[n]);
                }
                iRtn += conn.ExecuteNonQuery(cmdDelete, tran);
            }
            foreach (DataRow dr in dtsystem_alert_recevers.Rows)
            {
                sSQL = "insert into system_alert_recevers(system_alert_recevers_key,system_alert_key,org_key,users_key) values(@system_alert_recevers_key,@system_alert_key,@org_key,@users_key); ";
                var cmdInsert = conn.GetSqlStringCommond(sSQL);
                conn.AddInParameter(cmdInsert, "@system_alert_recevers_key", DbType.String, dr.ItemArray[0].ToString());
                conn.AddInParameter(cmdInsert, "@system_alert_key", DbType.String, dr.ItemArray[1].ToString());
                conn.AddInParameter(cmdInsert, "@org_key", DbType.String, dr.ItemArray[2].ToString());
                conn.AddInParameter(cmdInsert, "@users_key", DbType.String, dr.ItemArray[3].ToString());
                iRtn += conn.ExecuteNonQuery(cmdInsert, tran);
            }
            return iRtn;
        }

        /// <summary>
        /// Returns every receiver row for one alert key, or an empty list when none match.
        /// </summary>
        public List<system_alert_recevers> Search(string system_alert_key, Languages mLng)
        {
            Dictionary<string, int> mDict;
            List<system_alert_recevers> mData = new List<system_alert_recevers>();

            DateTime mStartTime = DateTime.Now;
            // isnull turns a null org_key into an empty one, and both cases come back as
            // 'unassigned'.
            string tmpsql = string.Format(@"
SELECT 	system_alert_key, system_alert_recevers_key, users_key, case when isnull(org_key,'')='' 
then 'unassigned' else org_key end as org_key
 FROM system_alert_recevers
 WHERE system_alert_key = @system_alert_key");
            DbDataReader mDR = null;
            using (var cmd = conn.GetSqlStringCommond(tmpsql))
            {
                conn.AddInParameter(cmd, "@system_alert_key", DbType.String, system_alert_key);
                mDR = conn.ExecuteReader(cmd);
                try
                {
                    // Maps each column name to its ordinal, but only for columns that have a
                    // property with exactly the same case-sensitive name. Other columns are
                    // ignored.
                    mDict = new Dictionary<string, int>();
                    PropertyInfo[] properties = typeof(system_alert_recevers).GetProperties();
                    for (int i = 0; i < mDR.FieldCount; i++)
                    {
                        string mFieldName = mDR.GetName(i);
                        Array.ForEach(properties, p =>
                        {
                            if (p.Name.Equals(mFieldName))
                            {
                                mDict.Add(p.Name, i);
                            }
                        });
                    }
                    while (mDR.Read())
                    {
                        system_alert_recevers mItem = new system_alert_recevers();
                        // Properties with no matching column keep their default values, except a
                        // property named mLng, which receives the passed language when it is not
                        // null.
                        Array.ForEach(properties, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object v = null;
                                v = mDR.GetValue(mDict[p.Name]);
                                BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mItem, v);
                            }
                            else if ("mLng".Equals(p.Name) && mLng != null)
                            {
                                BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mItem, mLng);
                            }
                        });
                        mData.Add(mItem);
                    }
                }
                finally
                {
                    // Closing the reader here frees it even if mapping a row throws; the using
                    // block then disposes the command.
                    mDR.Close();
                }
            }
            // Records the elapsed time under "ITConsole", labelled with the full type name and
            // method name.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), mStartTime);
            return mData;
        }

        /// <summary>
        /// Replaces the receivers of every alert in the edit list by deleting all of their rows and
        /// then inserting the given list.
        /// </summary>
        public BelbeTraLibrary.Commons.Result Save(List<system_alert> System_AlertEditList, List<system_alert_recevers> System_Alert_ReceversList, Trans mTrans)
        {
            DateTime mStartTime = DateTime.Now;
            BelbeTraLibrary.Commons.Result _Result = new BelbeTraLibrary.Commons.Result { Error = false, Value = string.Empty };
            PropertyInfo[] properties = typeof(system_alert_recevers).GetProperties();
            try
            {
                // Each distinct alert key gets one numbered parameter. A null key is sent as an
                // empty string.
                List<string> system_alert_key = System_AlertEditList.Select(i => i.system_alert_key).Distinct().ToList();
                List<string> keyParams = new List<string>();
                for (int n = 0; n < system_alert_key.Count; n++)
                {
                    keyParams.Add("@system_alert_key" + n);
                }
                string tmpsql = string.Empty;
                tmpsql += "DELETE from system_alert_recevers";
                // An empty edit list produces IN (''), so the delete only removes rows with an
                // empty key.
                tmpsql += string.Format(" WHERE system_alert_key IN ({0})", keyParams.Count > 0 ? string.Join(", ", keyParams) : "''");
                var cmd0 = conn.GetSqlStringCommond(tmpsql);
                for (int n = 0; n < system_alert_key.Count; n++)
                {
                    conn.AddInParameter(cmd0, keyParams[n], DbType.String, system_alert_key[n] ?? string.Empty);
                }
                _Result.iValue = conn.ExecuteNonQuery(cmd0, mTrans);
                // Grouping on all four fields drops exact duplicates, so two identical entries
                // insert a single row.
                foreach (var mItem in System_Alert_ReceversList.GroupBy(i => new { i.org_key, i.system_alert_key, i.system_alert_recevers_key, i.users_key }).Select(r => r.FirstOrDefault()).ToList())
                {
                    // The column list and the parameter names come from every public property of
                    // system_alert_recevers, so each property needs a column of the same name or
                    // the insert fails.
                    tmpsql = "INSERT INTO system_alert_recevers (";
                    Array.ForEach(properties, p =>
                    {
                        tmpsql += string.Format(" {0},", p.Name);
                    });
                    tmpsql = tmpsql.TrimEnd(',');
                    tmpsql += ") VALUES (";
                    Array.ForEach(properties, p =>
                    {
                        tmpsql += string.Format(" @{0},", p.Name);
                    });
                    tmpsql = tmpsql.TrimEnd(',');
                    tmpsql += ")";
                    var cmd = conn.GetSqlStringCommond(tmpsql);
                    Array.ForEach(properties, p =>
                    {
                        // Turns the 'unassigned' placeholder produced by Search back into an empty
                        // org_key before writing.
                        if (p.Name == "org_key" && p.GetValue(mItem).ToString() == "unassigned")
                        {
                            conn.AddInParameter(cmd, string.Format("@{0}", p.Name), DbType.Object, string.Empty);
                        }
                        else
                        {
                            conn.AddInParameter(cmd, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mItem));
                        }
                    });
                    // iValue accumulates the delete count plus one count per insert.
                    _Result.iValue = _Result.iValue + conn.ExecuteNonQuery(cmd, mTrans);
                }
            }
            catch (Exception ex)
            {
                // Errors are not rethrown. The message goes into Value and the log, the
                // transaction is rolled back, and callers must check Error.
                _Result.Error = true;
                _Result.Value = ex.Message;
                BelbeTraLibrary.Diagnostics.WriteLine("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), ex.Message);
                mTrans.RollBack();
            }
            // The timing is traced on both the success path and the failure path.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), mStartTime);
            return _Result;
        }
    }
}
