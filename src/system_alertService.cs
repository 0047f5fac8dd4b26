/*
 * Reads and writes system alert definitions in the system_alert table, together with their send
 * settings and the organizations that receive them. The DataTable methods serve screens that list
 * alerts and bind organizations to an alert. save_system_alert_data writes a batch from a
 * DataTable inside a caller-supplied transaction. The two Search overloads map reader columns onto
 * Entity.system_alert properties by name using reflection. Save compares an edited list against a
 * source list, inserts or updates only what differs, and then copies the edited values back into
 * the source list.
 */
using System;
using System.Data;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary;
using System.Linq;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System.Data.SqlClient;
using System.Reflection;
using System.Collections.Generic;
using System.Data.Common;
namespace BelbeTra.BLL
{
    public class system_alertService : BaseService
    {
        public system_alertService()
        {
        }

        public DataTable get_system_alert_All()
        {
            SqlCommand sqlcmd1 = new SqlCommand();
            // The inner join keeps only alerts that have a row in system_send_alert_config; an
            // alert without one is left out.
            sqlcmd1.CommandText = @"select a.system_alert_key, a.alert_type,a.alert_item,a.freespace
,a.keywords,a.other_recipient,b.email_enable,b.msn_enable,b.email_type,b.email_time
,b.email_subject
from system_alert a inner
join system_send_alert_config b on a.system_alert_key=b.system_alert_key ";

            return conn.GetDataTable(sqlcmd1);
        }
        /// <summary>
        ///     取得可綁關係的組織
        /// </summary>
        public DataTable get_system_alert_OrgData(string orgAuth, string system_alert_key, string users_key, string unassigned)
        {   //2011/8/9添加規則警示的拆分單位
            // Returns all non-deleted organizations plus one extra row keyed 'unassigned' whose
            // name is the @unassigned parameter. Each row is flagged with selected = 'Y' when it
            // is already a receiver for this alert and user.
            string strSql = string.Empty;
            // A receiver row with an empty org_key is read as 'unassigned', so it matches the
            // extra row. orgAuth is appended as raw SQL after the derived table table1 and before
            // ORDER BY. The extra row has an empty pathkey.
            strSql = "select case when org_key in (select case when org_key='' then N'unassigned' else org_key end as org_key from system_alert_recevers " +
                     "                         where system_alert_key = @system_alert_key and users_key=@users_key) " +
                     "                         then 'Y' else 'N' end as selected, " +
                     "       org_key, org_name,up_org_key from (select org_key, org_name, up_org_key " +
                     "                                                  ,isdelete, substring(org_pathkey, 1, datalength(org_pathkey)) as pathkey " +
                     "                                             from organization_group where ISNULL(isdelete,0) = 0 " +
                     "                                           union select N'unassigned', @unassigned, N'',0, '') table1 " + orgAuth +
                     " order by pathkey; ";
            SqlCommand sqlcmd = new SqlCommand(strSql);
            sqlcmd.Parameters.AddWithValue("@system_alert_key", system_alert_key ?? string.Empty);
            sqlcmd.Parameters.AddWithValue("@users_key", users_key ?? string.Empty);
            sqlcmd.Parameters.AddWithValue("@unassigned", unassigned ?? string.Empty);

            DataTable dt = conn.GetDataTable(sqlcmd);
            // Setting org_key as the primary key lets callers find a row with Rows.Find(org_key).
            // Because selected comes from a computed column, it is made writable here so callers
            // can toggle it.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["org_key"] };
            dt.Columns["selected"].ReadOnly = false;

            return dt;

        }

        /// <summary>
        ///     系統警示
        /// </summary>
        public int save_system_alert_data(DataTable dtsystem_alert, bool isSystemAlertKeyExist, Trans tran)
        {
            // Builds one batched command holding one INSERT or UPDATE per row, chosen for the
            // whole table by isSystemAlertKeyExist. It returns the row count that
            // conn.ExecuteNonQuery reports for the batch. The command starts empty and gets its
            // text at the end, once every statement and parameter has been added.
            string strSql = string.Empty;
            DbCommand mCMD = conn.GetSqlStringCommond(strSql);
            int iRow = 0;

            foreach (DataRow dr in dtsystem_alert.Rows)
            {
                if (!isSystemAlertKeyExist)
                {
                    // The keywords column is written only when the DataTable has that column, both
                    // in the SQL and in the parameter added below.
                    if (dtsystem_alert.Columns.Contains("keywords"))
                    {//add 規則警示新增標題關鍵字
                        strSql += string.Format(@"insert into system_alert(system_alert_key,alert_type,alert_item,freespace,keywords) values(@system_alert_key{0},@alert_type{0},@alert_item{0},@freespace{0},@keywords{0}); ",
                            iRow);
                    }
                    else
                    {
                        strSql += string.Format(@"insert into system_alert(system_alert_key,alert_type,alert_item,freespace) values(@system_alert_key{0},@alert_type{0},@alert_item{0},@freespace{0}); ",
                            iRow);
                    }
                }
                else
                {
                    if (dtsystem_alert.Columns.Contains("keywords"))
                    {//add 規則警示修改標題關鍵字
                        strSql += string.Format(@"update system_alert set alert_type=@alert_type{0},alert_item=@alert_item{0},freespace=@freespace{0},keywords=@keywords{0} where system_alert_key=@system_alert_key{0}; ",
                            iRow);
                    }
                    else
                    {
                        strSql += string.Format(@"update system_alert set alert_type=@alert_type{0},alert_item=@alert_item{0},freespace=@freespace{0} where system_alert_key=@system_alert_key{0}; ",
                            iRow);
                    }
                }
                // Parameter names carry the row index so each statement in the batch binds its own
                // values. For example, row 0 uses @system_alert_key0 and row 1 uses
                // @system_alert_key1. All values are sent as strings.
                conn.AddInParameter(mCMD, "@system_alert_key" + iRow, DbType.String, dr["system_alert_key"].ToString());
                conn.AddInParameter(mCMD, "@alert_type" + iRow, DbType.String, dr["alert_type"].ToString());
                conn.AddInParameter(mCMD, "@alert_item" + iRow, DbType.String, dr["alert_item"].ToString());
                conn.AddInParameter(mCMD, "@freespace" + iRow, DbType.String, dr["freespace"].ToString());
                if (dtsystem_alert.Columns.Contains("keywords"))
                {
                    conn.AddInParameter(mCMD, "@keywords" + iRow, DbType.String, dr["keywords"].ToString());
                }
                iRow++;
            }
            mCMD.CommandText = strSql;
            return conn.ExecuteNonQuery(mCMD, tran);
        }
        #region 2012.02.29
        /// <summary>
        /// Loads every alert ordered by alert_type and then key, and returns one
        /// Entity.system_alert per row.
        /// </summary>
        public List<BelbeTra.Entity.system_alert> Search(BelbeTraLibrary.Languages mLng)
        {
            List<BelbeTra.Entity.system_alert> result = new List<BelbeTra.Entity.system_alert>();
            Dictionary<string, int> mDict;
            DateTime dtStart = DateTime.Now;

            string sql = string.Format(@"
  SELECT system_alert_key, alert_type, alert_item, freespace, keywords, other_recipient
    FROM system_alert
ORDER BY alert_type, system_alert_key; ");
            DbDataReader mDR = null;

            using (DbCommand mCMD = this.conn.GetSqlStringCommond(sql))
            {
                mDR = this.conn.ExecuteReader(mCMD);
                try
                {
                    mDict = new Dictionary<string, int>();
                    // The loop maps each column name to its ordinal when a public property has
                    // exactly that name, compared case-sensitively. Columns without a matching
                    // property are ignored.
                    PropertyInfo[] props = typeof(Entity.system_alert).GetProperties();
                    for (int I = 0; I < mDR.FieldCount; I++)
                    {
                        string mFieldName = mDR.GetName(I);
                        Array.ForEach<PropertyInfo>(props, p =>
                        {
                            if (p.Name.Equals(mFieldName))
                            {
                                mDict.Add(p.Name, I);
                            }
                        });
                    }
                    while (mDR.Read())
                    {
                        Entity.system_alert mData = new Entity.system_alert();
                        // Only mapped properties are filled from the row. A property named mLng
                        // gets the caller's language object, and only when that object is not
                        // null.
                        Array.ForEach<PropertyInfo>(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object obj = null;
                                obj = mDR.GetValue(mDict[p.Name]);
                                BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, obj);
                            }
                            else if ("mLng".Equals(p.Name))
                            {
                                if (mLng != null)
                                {
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mLng);
                                }
                            }
                        });
                        result.Add(mData);
                    }
                }
                finally
                {
                    // The reader is closed in finally so it is released even when mapping a row
                    // throws.
                    mDR.Close();
                }
            }

            // Records the time elapsed since dtStart under this class and method name.
            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole", 
                string.Format("{0}.{1}", 
                MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name), 
                dtStart, 
                false);
            return result;
        }

        /// <summary>
        /// Works like the parameterless Search, but the where string is appended as raw SQL right
        /// after FROM system_alert. It can carry WHERE and ORDER BY clauses, and with an empty
        /// string no order is requested.
        /// </summary>
        public List<BelbeTra.Entity.system_alert> Search(BelbeTraLibrary.Languages mLng,
            string where)
        {
            List<BelbeTra.Entity.system_alert> result = new List<BelbeTra.Entity.system_alert>();
            Dictionary<string, int> mDict;
            DateTime dtStart = DateTime.Now;

            string sql = string.Format(@"
SELECT system_alert_key, alert_type, alert_item, freespace, keywords, other_recipient
 FROM system_alert {0}",
where);
            DbDataReader mDR = null;

            using (DbCommand mCMD = this.conn.GetSqlStringCommond(sql))
            {
                mDR = this.conn.ExecuteReader(mCMD);
                try
                {
                    mDict = new Dictionary<string, int>();
                    PropertyInfo[] props = typeof(Entity.system_alert).GetProperties();
                    for (int I = 0; I < mDR.FieldCount; I++)
                    {
                        string mFieldName = mDR.GetName(I);
                        Array.ForEach<PropertyInfo>(props, p =>
                        {
                            if (p.Name.Equals(mFieldName))
                            {
                                mDict.Add(p.Name, I);
                            }
                        });
                    }
                    while (mDR.Read())
                    {
                        Entity.system_alert mData = new Entity.system_alert();
                        Array.ForEach<PropertyInfo>(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object obj = null;
                                obj = mDR.GetValue(mDict[p.Name]);
                                BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, obj);
                            }
                            else if ("mLng".Equals(p.Name))
                            {
                                if (mLng != null)
                                {
                                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, mData, mLng);
                                }
                            }
                        });
                        result.Add(mData);
                    }
                }
                finally
                {
                    mDR.Close();
                }
            }

            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole",
                string.Format("{0}.{1}",
                MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name),
                dtStart,
                false);
            return result;
        }

        /// <summary>
        /// For each edited alert, finds the source alert with the same system_alert_key. It inserts
        /// the edited alert when none exists and updates it when EqualClass reports a difference.
        /// Every public property of Entity.system_alert becomes a column and parameter.
        /// result.iValue sums the affected rows. The transaction is not committed here.
        /// </summary>
        public BelbeTraLibrary.Commons.Result Save(
            List<BelbeTra.Entity.system_alert> System_AlertList,
            List<BelbeTra.Entity.system_alert> System_AlertEditList,
            Trans mTrans)
        {
            DateTime dtStart = DateTime.Now;
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result()
            {
                Error = false,
                Value = string.Empty
            };
            PropertyInfo[] props = typeof(Entity.system_alert).GetProperties();

            try
            {
                foreach (var mItem in System_AlertEditList)
                {
                    // A source item whose system_alert_key is null throws here, and the catch
                    // block below handles it.
                    var soureItem = System_AlertList.FirstOrDefault(p => p.system_alert_key.Equals(mItem.system_alert_key));
                    string tmpsql = string.Empty;

                    if (null == soureItem)// Insert
                    {
                        // Column and parameter lists are built from the same property array, so
                        // they line up. A class with properties A and B gives INSERT INTO
                        // system_alert ( A, B) VALUES ( @A, @B).
                        tmpsql += "INSERT INTO system_alert (";
                        Array.ForEach<PropertyInfo>(
                            props,
                            p => { tmpsql += string.Format(" {0},", p.Name); }
                        );
                        tmpsql = tmpsql.TrimEnd(',');

                        tmpsql += ") VALUES (";
                        Array.ForEach<PropertyInfo>(
                            props,
                            p => { tmpsql += string.Format(" @{0},", p.Name); }
                        );
                        tmpsql = tmpsql.TrimEnd(',');
                        tmpsql += ")";

                        DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);

                        Array.ForEach<PropertyInfo>(
                            props,
                            p => { conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mItem, null)); }
                        );

                        result.iValue += conn.ExecuteNonQuery(mCMD, mTrans);
                        // The new empty item is added to System_AlertList and then filled from
                        // mItem by the copy step after the branches. Later edits with this key are
                        // then matched as existing.
                        soureItem = new Entity.system_alert();
                        System_AlertList.Add(soureItem);
                    }
                    else if (!soureItem.EqualClass<Entity.system_alert>(mItem))// Update
                    {
                        // The SET list includes every property, system_alert_key among them, and
                        // the WHERE clause matches that same key value.
                        tmpsql += "UPDATE system_alert";
                        tmpsql += " SET";
                        Array.ForEach<PropertyInfo>(
                            props,
                            p => { tmpsql += string.Format(" {0}=@{0},", p.Name); }
                        );
                        tmpsql = tmpsql.TrimEnd(',');
                        tmpsql += " WHERE system_alert_key=@system_alert_key";

                        DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);

                        Array.ForEach<PropertyInfo>(
                            props,
                            p => { conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mItem, null)); }
                        );

                        // After either branch, and also when nothing differed, all property values
                        // are copied from the edited item into the source item, so
                        // System_AlertList reflects what was saved.
                        result.iValue += conn.ExecuteNonQuery(mCMD, mTrans);
                    }

                    // SetValue
                    Array.ForEach<PropertyInfo>(
                        props,
                        p => { p.SetValue(soureItem, p.GetValue(mItem, null), null); }
                    );
                }// foreach (var mItem in System_AlertEditList)

            }
            catch (Exception ex)
            {
                // On any failure, the error message is returned in result.Value and logged, and
                // the caller's transaction is rolled back. Items copied into System_AlertList
                // before the failure keep their copied values.
                result.Error = true;
                result.Value = ex.Message;
                BelbeTraLibrary.Diagnostics.WriteLine("ITConsole",
                    string.Format("{0}.{1}",
                    MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name),
                    ex.Message
                    );
                mTrans.RollBack();
            }

            BelbeTraLibrary.Diagnostics.TraceTime("ITConsole",
                string.Format("{0}.{1}",
                MethodInfo.GetCurrentMethod().DeclaringType.FullName, MethodInfo.GetCurrentMethod().Name),
                dtStart,
                false);
            return result;
        }
        #endregion
    }
}
