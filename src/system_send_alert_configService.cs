/*
 * Stores and loads per-alert notification settings in system_send_alert_config.
 * save_system_send_alert_config_data rewrites an alert's rows from DataTables as one SQL batch
 * inside a transaction. Search maps each table row to an entity by matching column names to
 * property names. Save compares an edited list with a loaded one, inserting missing keys and
 * updating changed ones with parameterized commands in the caller's transaction. Search and Save
 * log their elapsed time under ITConsole.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace BelbeTra.BLL
{
    public class system_send_alert_configService : BaseService
    {
        /// <summary>
        /// 儲存時，若system_send_alert_config表中已存在systemAlertKey的值就先刪除，然後新增資料
        /// </summary>
        public int save_system_send_alert_config_data(DataTable dtsystem_alert, DataTable dtsystem_send_alert_config,
            bool isSystemAlertKeyExist, Trans tran)
        {
            string strSQL = string.Empty;

            // dtsystem_alert.Rows[0] supplies both the key to delete and alert_type, so
            // dtsystem_alert needs at least one row whenever the delete runs or any config row
            // exists.
            if (isSystemAlertKeyExist)
            {
                strSQL += string.Format("delete from system_send_alert_config where system_alert_key=N'{0}'; ",
                    dtsystem_alert.Rows[0]["system_alert_key"].ToString().Replace("'", "''"));
            }

            // Each config row adds one insert to the same batch. email_type and msn_type go in
            // unquoted, so they must hold numeric text. When alert_type is "4" or "6", both time
            // columns are stored as /24/ instead of the row's own values.
            foreach (var row in dtsystem_send_alert_config.Rows)
            {
                //mantis 110211, 把時間固定為1次/天
                strSQL += string.Format(
                    "insert into system_send_alert_config(system_alert_key,email_enable,email_type,email_subject,email_time,msn_enable,msn_type,msn_time) values(N'{0}',N'{1}',{2},N'{3}',N'{4}',N'{5}',{6},N'{7}'); "
                    ,
                    ((DataRow)row)["system_alert_key"].ToString().Replace("'", "''"),
                    ((DataRow)row)["email_enable"].ToString().Replace("'", "''"),
                    ((DataRow)row)["email_type"].ToString(),
                    ((DataRow)row)["email_subject"].ToString().Replace("'", "''"),
                    (dtsystem_alert.Rows[0]["alert_type"].ToString() != "4" && dtsystem_alert.Rows[0]["alert_type"].ToString() != "6" ? ((DataRow)row)["email_time"].ToString().Replace("'", "''") : "/24/"),
                    ((DataRow)row)["msn_enable"].ToString().Replace("'", "''"),
                    ((DataRow)row)["msn_type"].ToString(),
                    (dtsystem_alert.Rows[0]["alert_type"].ToString() != "4" && dtsystem_alert.Rows[0]["alert_type"].ToString() != "6" ? ((DataRow)row)["msn_time"].ToString().Replace("'", "''") : "/24/")
                    );
            }

            // The delete and all inserts run as one batch in tran. With the flag false and no
            // config rows, the batch text is empty.
            return conn.ExecuteNonQuery(strSQL, tran);
        }

        /// <summary>
        /// 建立 System_Send_Alert_Config 的 SQL statment ( 支援中 : SQL server; Mysql )。
        /// 
        /// 修改理由 : SqlCommand ( 無法支援 Mysql )。
        /// </summary>
        public List<system_send_alert_config> Search(Languages mLng)
        {
            List<system_send_alert_config> mList = new List<system_send_alert_config>();

            DateTime mBegin = DateTime.Now;


            string strSQL = string.Format(@"
SELECT system_alert_key, email_enable, email_type, email_subject, email_time, msn_enable, msn_type, msn_time, sms_enable, sms_log_enable, sms_analysis_only, sms_type, sms_time, line_enable
 FROM system_send_alert_config");

            DbDataReader mDR = null;
            using (var mCMD = conn.GetSqlStringCommond(strSQL))
            {
                mDR = conn.ExecuteReader(mCMD);

                try
                {
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] fields = typeof(system_send_alert_config).GetProperties();

                    // search and map all column names
                    for (int i = 0; i < mDR.FieldCount; i++)
                    {
                        string mFieldName = mDR.GetName(i);
                        Array.ForEach(fields, p =>
                        {
                            if (p.Name.Equals(mFieldName))
                            {
                                // Array.ForEach runs synchronously, so the captured i is still the
                                // ordinal of the current column when it is added.
                                mDict.Add(p.Name, i);
                            }
                        });
                    }

                    while (mDR.Read())
                    {
                        system_send_alert_config mData = new system_send_alert_config();

                        Array.ForEach(fields, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object mValue = null;
                                mValue = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, mValue);
                            }
                            else if ("mLng".Equals(p.Name) && mLng != null)
                            {
                                // A property named mLng that is not a selected column receives the
                                // Languages object passed in, when one is given.
                                Utility.SetPropertyInfoValue(p, mData, mLng);
                            }
                        });
                        mList.Add(mData);
                    }
                }
                finally
                {
                    // The reader is closed even when mapping throws. ExecuteReader itself runs
                    // before the try.
                    mDR.Close();
                }
            }

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), mBegin);
            return mList;
        }

        /// <summary>
        /// System_Send_Alert_Config 存檔
        /// </summary>
        public Result Save(List<system_send_alert_config> System_Send_Alert_ConfigList, List<system_send_alert_config> System_Send_Alert_ConfigEditList, Trans mTrans)
        {
            DateTime mBegin = DateTime.Now;

            Result mResult = new Result();
            mResult.Error = false;
            mResult.Value = string.Empty;

            PropertyInfo[] mPropertyInfos = typeof(system_send_alert_config).GetProperties();

            try
            {
                // Each edited item is matched to the loaded list by system_alert_key. Loaded items
                // with no edited counterpart are left untouched, and every loaded item needs a
                // non-null key because Equals is called on it.
                foreach (var mItem in System_Send_Alert_ConfigEditList)
                {
                    var Q_1 = System_Send_Alert_ConfigList.FirstOrDefault(p => p.system_alert_key.Equals(mItem.system_alert_key));

                    string tmpsql = string.Empty;

                    #region 新增資料
                    // With no loaded match, every public property of the entity becomes a column
                    // name and a same-named @parameter, so the properties must line up with the
                    // table's columns.
                    if (Q_1 == null)
                    {
                        tmpsql += "INSERT INTO system_send_alert_config (";
                        Array.ForEach(mPropertyInfos, p =>
                        {
                            tmpsql += string.Format(" {0},", p.Name);
                        });
                        tmpsql = tmpsql.TrimEnd(',');
                        tmpsql += ") VALUES (";
                        Array.ForEach(mPropertyInfos, p =>
                        {
                            tmpsql += string.Format(" @{0},", p.Name);
                        });
                        tmpsql = tmpsql.TrimEnd(',');
                        tmpsql += ")";

                        DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);
                        Array.ForEach(mPropertyInfos, p =>
                        {
                            conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mItem, null));
                        });

                        // iValue accumulates affected rows across all inserts and updates of this
                        // call.
                        mResult.iValue += conn.ExecuteNonQuery(mCMD, mTrans);
                    }
                    #endregion
                    #region 修改資料
                    else if (!Q_1.EqualClass(mItem))
                    {
                        // This branch is reached only when EqualClass reports a difference, so
                        // unchanged items run no statement. Every property, the key included, is
                        // set, and the row is located by the item's key.
                        tmpsql += "UPDATE system_send_alert_config";
                        tmpsql += " SET";
                        Array.ForEach(mPropertyInfos, p =>
                        {
                            tmpsql += string.Format(" {0}=@{0},", p.Name);

                        });
                        tmpsql = tmpsql.TrimEnd(',');
                        tmpsql += " WHERE system_alert_key=@system_alert_key";

                        DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);
                        Array.ForEach(mPropertyInfos, p =>
                        {
                            conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mItem, null));
                        });

                        mResult.iValue += conn.ExecuteNonQuery(mCMD, mTrans);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // On any failure, the message goes into Value and is logged. The whole transaction
                // is rolled back, which also undoes statements already run for earlier items, so
                // Error must be checked before mTrans is used further.
                mResult.Error = true;
                mResult.Value = ex.Message;

                Diagnostics.WriteLine("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), ex.Message);

                mTrans.RollBack();
            }

            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName, System.Reflection.MethodBase.GetCurrentMethod().Name), mBegin);

            return mResult;
        }
    }
}
