/*
 * Provides a base for service classes. Each instance gets a logger and a connection manager, and
 * helpers shape SQL text for the configured database, either SQL Server or MySQL. Guid keys are
 * written as quoted strings on SQL Server and wrapped with UUID_TO_BIN or BIN_TO_UUID on MySQL.
 * String values are escaped per provider before they go inside quotes. Static helpers check
 * whether a database holds the tables of given products and build INSERT or UPDATE text from a
 * DataRow. Instance helpers test whether a column exists and turn lists into comma-separated SQL
 * literals for IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Reflection;
using System.Collections;

using BelbeTraSystem.Data;
using BelbeTra.DAL;
using BelbeTraLibrary.Enums;

namespace BelbeTra.BLL
{
    public partial class BaseService
    {
        #region protected readonly - ITService 基类内部构成
        /// <summary>
        /// Obtained by name in the constructor, so every instance writes to the logger named
        /// "RollingFile".
        /// </summary>
        protected log4net.ILog log;
        /// <summary>
        /// A new connection manager is made per service object; haveColumnInTable and derived
        /// services run their commands through it.
        /// </summary>
        protected ConnectionManager conn;
        /// <summary>
        /// The enum value is copied from ConnectionManager.ProviderName when the instance is built,
        /// so an existing instance does not see a later change to that static value.
        /// </summary>
        protected BelbeTraLibrary.Enums.DBProvider ProviderType = ConnectionManager.ProviderName;
        #endregion

        #region protected - ITService 基类内部构成 
        /// <summary>
        /// Field initializers, including ProviderType, run before this body. The logger and
        /// connection manager are ready for derived constructors once it finishes.
        /// </summary>
        public BaseService() {
            log = log4net.LogManager.GetLogger("RollingFile");
            conn = new ConnectionManager();
        }

        /// <summary>
        /// 获取数据库资源访问操作的类
        /// </summary>
        /// <returns></returns>
        public virtual BelbeTraSystem.Data.DataAccessLayer GetDAL() {
            return SQL.getDAL();
        }
        /// <summary>
        /// 判断是否是MySQL数据库
        /// </summary>
        public virtual bool isMySQL
        {
            // Compares the ADO.NET provider invariant name as a string. Any other name, SQL
            // Server's included, yields false, so every helper below falls back to SQL Server
            // syntax.
            get { return ConnectionManager.ProviderNameString == "MySql.Data.MySqlClient"; }
        }


        /// <summary>
        /// 返回整类型的字段根据数据库类型SQL字符
        /// 1、SQLServer ---- 原样返回字段
        /// 2、MySQL ---- BIN_TO_UUID(),返回转成字符字符
        /// </summary>
        /// <param name="field">整型字段</param>
        /// <returns>返回根据数据库类型SQL字符</returns>
        public string SerialByDBType(string field)
        {
            // For field asset_key on MySQL this yields "BIN_TO_UUID(asset_key) as asset_key",
            // which keeps the column name in the result set. Because of the alias, the MySQL form
            // fits only in a select list; on SQL Server the field is returned unchanged.
            return isMySQL ? string.Format("BIN_TO_UUID({0}) as {0}", field) : field;
        }

        /// <summary>
        /// 返回整类型的字段根据数据库类型SQL字符
        /// 1、SQLServer
        /// 2、MySQL
        /// </summary>
        /// <param name="serial">整型字段值</param>
        /// <returns>返回根据数据库类型SQL字符</returns>
        public string SerialValByDBType(Guid serial)
        {
            // The Guid is written in its hyphenated 36-character ToString form. It becomes a
            // quoted literal on SQL Server and the argument of UUID_TO_BIN on MySQL.
            return !isMySQL ? string.Format("'{0}'", serial.ToString()): string.Format("UUID_TO_BIN('{0}')", serial.ToString());
        }

        public string SerialValByDBType(List<string> serials)
        {
            // For ["a","b"] this gives 'a','b' on SQL Server and UUID_TO_BIN('a'),UUID_TO_BIN('b')
            // on MySQL. An empty list gives '' or UUID_TO_BIN('').
            return !isMySQL ? string.Format("'{0}'", string.Join("','", serials)) : string.Format("UUID_TO_BIN('{0}')", string.Join("'),UUID_TO_BIN('", serials));
        }

        /// <summary>
        /// 政策日志-政策应用状态变更
        /// </summary>
        public string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY { get { return "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY"; } }

        /// <summary>
        /// 政策日志-政策应用状态变更-政策应用保存(政策保存,更新基准值)
        /// </summary>
        public string CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_SAVE { get { return "CONSOLE_LOG_CHANGE_TYPE_POLICY_APPLY_SAVE"; } }

        /// <summary>
        /// 转义SQL字符串常量中的字符
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>可放入引号中的值</returns>
        protected string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            // Doubling single quotes works for both providers. MySQL also treats backslash as an
            // escape inside quoted strings, so it is doubled there too: O'Re\x becomes O''Re\\x on
            // MySQL and O''Re\x on SQL Server.
            string res = value.Replace("'", "''");
            return isMySQL ? res.Replace("\\", "\\\\") : res;
        }
        #endregion

        #region public - ITService 基类内部构成 
        /// <summary>
        /// 判断当前数据库是否是BelbeTraC或者Smarthelpdesk
        /// </summary>
        /// <param name="mProviderType">数据库类型</param>
        /// <param name="mConn">BelbeTra数据库连接[泛型]</param>
        /// <param name="mProductTypeList">产品类型泛型类</param>
        /// <returns></returns>
        public static bool IsSmartProductDBType(DBProvider mProviderType, DbConnection mConn, List<ProductType> mProductTypeList)
        {
            // Stays false unless every required table name is read before the reader ends. An
            // exception also leaves it false.
            bool res = false;
            string sql = string.Empty;
            // Each script first switches to the connection's current database, which is inserted
            // through {0} from mConn.Database. Both scripts then list tables with the name in the
            // first column.
            switch (mProviderType)
            {
                case DBProvider.SqlServer:
                    sql = @"
USE [{0}];
SELECT name
FROM sysobjects
WHERE xtype = 'U';
";
                    break;
                case DBProvider.MySql:
                    sql = @"
USE `{0}`;
SHOW TABLES;
";
                    break;
                default: 
                    break;
            }
            using (DbCommand cmdCheck = mConn.CreateCommand())
            {
                cmdCheck.CommandType = CommandType.Text;
                cmdCheck.CommandText = string.Format(sql, mConn.Database);
                // The method is static and has no instance conn, so a separate ConnectionManager
                // executes the command that was built on mConn.
                ConnectionManager conn = new ConnectionManager();
                DbDataReader rdr = null;
                try
                {
                    rdr = conn.ExecuteReader(cmdCheck);

                    // Names are matched with the dictionary's default case-sensitive ordinal
                    // comparer, so a table name that comes back with different casing does not
                    // count.
                    List<string> belbetratable = new List<string>() { "assets", "belbetra" };
                    List<string> helpdesktable = new List<string>() { "helpdesk_main", "belbetra" };
                    Dictionary<string, string> chktable = new Dictionary<string, string>();

                    // The required table set is the union for all requested products; shared names
                    // such as belbetra are added once.
                    mProductTypeList.ForEach(p =>
                    {
                        // Product types other than these two add nothing. If nothing is added, the
                        // set stays empty and the loop below returns true once it has read at
                        // least one row.
                        switch (p)
                        {
                            case ProductType.BelbeTraC:
                                belbetratable.ForEach(m => { if (!chktable.ContainsKey(m)) { chktable.Add(m, m); } });
                                break;
                            case ProductType.SmartHelpdesk:
                                helpdesktable.ForEach(m => { if (!chktable.ContainsKey(m)) { chktable.Add(m, m); } });
                                break;
                        }
                    });

                    // Each row removes its name from the set, and the loop stops as soon as the
                    // set is empty. For BelbeTraC both assets and belbetra must appear, in any
                    // order.
                    while (rdr.Read())
                    {
                        string tableName = BelbeTraLibrary.Commons.Convert.ConvertObjToString(rdr.GetValue(0));
                        if (chktable.ContainsKey(tableName))
                        {
                            chktable.Remove(tableName);
                        }

                        if (chktable.Count.Equals(0))
                        {
                            res = true; break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is written to the diagnostics log under the method's full name and
                    // is not rethrown, so the caller sees false.
                    BelbeTraLibrary.Diagnostics.WriteLine("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), 
                        ex.Message);
                }
                finally
                {
                    if (rdr != null)
                    {
                        // Cancel is called before Close because the loop may have stopped early
                        // with rows still unread.
                        cmdCheck.Cancel();
                        rdr.Close();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 判断当前数据库表是否含有某列
        /// </summary>
        /// <param name="tbName">表名</param>
        /// <param name="colName">列名</param>
        /// <returns></returns>
        public bool haveColumnInTable(string tbName, string colName)
        {
            // Only the SQL Server and MySQL invariant names build a query. The SQL Server form
            // joins syscolumns to user tables (xtype 'U') by name; the MySQL form limits
            // information_schema to ConnectionManager.DBName.
            bool res = false;
            string strsql = string.Empty;
            switch (ConnectionManager.ProviderNameString)
            {
                case "System.Data.SqlClient":
                    strsql = string.Format(@"
SELECT COUNT(syscol.id) AS cnt
FROM syscolumns AS syscol
INNER JOIN sysobjects AS sysobj ON sysobj.id = syscol.id AND sysobj.xtype = 'U' AND sysobj.name = '{0}'
WHERE syscol.name = '{1}'
", EscapeSqlValue(tbName), EscapeSqlValue(colName));
                    break;
                case "MySql.Data.MySqlClient":
                    strsql = string.Format(@"
SELECT COUNT(*) AS cnt
FROM information_schema.COLUMNS
WHERE table_schema = '{0}' AND table_name = '{1}' AND column_name = '{2}'
", EscapeSqlValue(ConnectionManager.DBName), EscapeSqlValue(tbName), EscapeSqlValue(colName));
                    break;
                default: break;
            }
           
            DbCommand cmd = conn.GetSqlStringCommond(strsql);
            object cntObj = conn.ExecuteScalar(cmd);
            // True only when the scalar converts to the string "1". A null scalar or any other
            // count leaves false, so a count of 0 gives false.
            if (cntObj != null) { res = ("1").Equals(BelbeTraLibrary.Commons.Convert.ConvertObjToString(cntObj)); }
            return res;
        }
  
        #region 根据DataRow 获得Insert Update语句
        /// <summary>
        /// 根据DataRow获得表的Insert SQL
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string GetInsertSql(DataRow dr)
        {
            // A null row gives an empty string.
            string sql = string.Empty;
            //1.用Switch判断是否为支持的类型的值，如果不支持则停止
            //2.如果支持，则创建SQL语服并赋值
            if (dr != null)
            { 
                StringBuilder strAll = new StringBuilder();

                StringBuilder strFields = new StringBuilder();
                StringBuilder strValues = new StringBuilder();

                foreach (DataColumn dc in dr.Table.Columns)
                {
                    
                    // Only Guid, String, Int32 and Int64 columns are listed with their values.
                    switch (dc.DataType.ToString())
                    { 
                        case "System.Guid":
                        case "System.String":
                            if (!dr.IsNull(dc.ColumnName))
                            {
                                // String and Guid values become N'...' Unicode literals with
                                // quotes doubled, so O'Neil becomes N'O''Neil'. DBNull becomes
                                // NULL.
                                strValues.AppendFormat("N'{0}'", dr[dc.ColumnName].ToString().Replace("'", "''"));
                            }
                            else
                            {
                                strValues.AppendFormat("NULL");
                            }
                            break;
                        case "System.Int32":
                        case "System.Int64":
                            // Null integer columns are written as 0, not NULL.
                            strValues.AppendFormat("{0}", dr.IsNull(dc.ColumnName) ? 0 : dr[dc.ColumnName]);
                            break;
                        // Other types are left out of the statement, with no comma of their own.
                        default: continue;
                    }
                    strFields.AppendFormat("{0}", dc.ColumnName);

                    // The comma is decided by ordinal; one left before skipped last columns is
                    // trimmed below.
                    if (dc.Ordinal != (dr.Table.Columns.Count - 1))
                    {
                        strFields.Append(",");
                        strValues.Append(",");
                    }
                }

                // Table T with columns Id (Guid), Name (String) and Created (DateTime) gives
                // Insert into T(Id,Name) values(N'...',N'...');. The comma added after Name is
                // trimmed, and the table name is used unquoted.
                strAll.AppendFormat("Insert into {0}({1}) values({2});", dr.Table.TableName, strFields.ToString().TrimEnd(','), strValues.ToString().TrimEnd(','));
                sql = strAll.ToString();
            }

            return sql;
        }
        /// <summary>
        /// 根据DataRow获得下存Update SQL
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string GetUpdateSql(DataRow dr, string where)
        {
            // The where argument is appended as is after the SET list, so it must include its own
            // WHERE keyword. An empty string produces an update with no filter.
            string sql = string.Empty;
            //1.用Switch判断是否为支持的类型的值，如果不支持则停止
            //2.如果支持，则创建SQL语服并赋值
            if (dr != null)
            { 
                StringBuilder strAll = new StringBuilder();
                StringBuilder strUpdate = new StringBuilder();
                
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    switch (dc.DataType.ToString())
                    { 
                        case "System.Guid":
                        case "System.String":
                            if (!dr.IsNull(dc.ColumnName))
                            {
                                // Every supported column of the row becomes name=N'value' with
                                // quotes doubled, or name=NULL, including any key column.
                                strUpdate.AppendFormat("{0}=N'{1}'", dc.ColumnName, dr[dc.ColumnName].ToString().Replace("'", "''"));
                            }
                            else
                            {
                                strUpdate.AppendFormat("{0}=NULL", dc.ColumnName);
                            }
                            break;
                        case "System.Int32":
                        case "System.Int64":
                            // Null integer columns are set to 0.
                            strUpdate.AppendFormat("{0}={1}", dc.ColumnName, dr.IsNull(dc.ColumnName) ? 0 : dr[dc.ColumnName]);
                            break;
                        // Other types are left out of the statement, with no comma of their own.
                        default: continue;
                    }

                    if (dc.Ordinal != (dr.Table.Columns.Count - 1))
                    {
                        strUpdate.Append(",");
                    }
                }

                // Trailing commas left by skipped last columns are trimmed before the where text
                // is added.
                strAll.AppendFormat("update {0} set {1} {2};", dr.Table.TableName, strUpdate.ToString().TrimEnd(','), where);
                sql = strAll.ToString();
            }

            return sql;
        }
        #endregion

        #region ArrayList、字符串及其他类型相互转换
        /// <summary>
        /// ArrayList类型转换SQL条件可用字符
        /// </summary>
        /// <param name="al"></param>
        /// <returns></returns>
        public string ArrayListToSqlItem(ArrayList al)
        {
            string res = string.Empty;
            // The foreach casts each element to string, so any element of another type throws
            // InvalidCastException.
            foreach (string item in al)
            {
                // Each value passes through Validate.getDBString and is wrapped as N'...', so
                // [a,b] gives N'a',N'b'.
                res += "N'" + BelbeTraSystem.System.Validate.getDBString(item) + "',";
            }
            if (res.Length > 0)
            {
                res = res.TrimEnd(new char[] { ',' });
            }
            else
            {
                // An empty list gives '' so that a surrounding IN (...) still holds one item.
                res = "''";
            }
            return res;
        }

        /// <summary>
        /// 字符类型转换SQL条件可用字符_去掉结果尾部的逗号
        /// </summary>
        /// <param name="stringItems"></param>
        /// <returns></returns>
        public string StringItemToSqlItemNoTrim(string stringItems)
        {
            // Splits on commas and drops empty entries without trimming, so "a,,b " yields a and
            // "b " with its trailing space. A null argument throws on Split.
            string[] ActionIds = stringItems.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            string res = string.Empty;
            foreach (string item in ActionIds)
            {
                res += "N'" + EscapeSqlValue(item) + "',";
            }
            if (res.Length > 0)
            {
                res = res.TrimEnd(new char[] { ',' });
            }
            else
            {
                // When no items remain the result is N'' rather than an empty string; the input
                // "," gives N''.
                res = "N''";
            }
            return res;
        }
        #endregion
        
        #endregion
    }
}
