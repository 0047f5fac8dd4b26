using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelbeTra.DAL;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTraSystem.Data
{
    /// <summary>
    /// Hands out the data access layer for the host's configured database.
    /// </summary>
    public static class SQL
    {
        public static DataAccessLayer getDAL()
        {
            return create(ConnectionManager.ProviderNameString);
        }

        public static DataAccessLayer create(string providerName)
        {
            return DataAccessLayer.create(providerName);
        }
    }

    /// <summary>
    /// Runs SQL on one database: tables, mapped items, and batches of prepared statements whose
    /// parameters come from SSMS template placeholders such as &lt;name, nvarchar(255),&gt;.
    /// In MySQL mode every statement is first translated from T-SQL.
    /// </summary>
    public partial class DataAccessLayer
    {
        /// <summary>
        /// One statement and the parameter values of each of its executions: one row of
        /// ParametersRows (in the order of ParametersWithTypeAndSize), or one list of ParametersWithAll.
        /// </summary>
        public class ParameterPrepareSql
        {
            public string sql;
            public List<DbParameter> ParametersWithTypeAndSize;
            public List<List<object>> ParametersRows;
            public List<List<DbParameter>> ParametersWithAll;

            /// <summary>
            /// Whether a Guid.Empty value of a row is sent as NULL.
            /// </summary>
            public bool bEmptyGuidParameter2DBNull = true;
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("RollingFile");

        /// <summary>
        /// A template placeholder: &lt;name, type[(size)], [default]&gt;.
        /// </summary>
        private static readonly Regex Placeholder = new Regex(@"<\s*(?<name>[A-Za-z_][A-Za-z0-9_]*)\s*,\s*(?<type>[A-Za-z]+)\s*(\(\s*(?<size>[A-Za-z0-9]+)\s*(,\s*\d+\s*)?\))?\s*,[^<>,]*>");

        /// <summary>
        /// Anything that starts like a placeholder: a name and a comma inside angle brackets.
        /// </summary>
        private static readonly Regex PlaceholderLike = new Regex(@"<\s*[A-Za-z_][A-Za-z0-9_]*\s*,[^<>]*>");

        /// <summary>
        /// The data access layer of the host's database, with the given provider.
        /// </summary>
        public static DataAccessLayer create(string providerName)
        {
            return new DataAccessLayer(providerName, ConnectionManager.ConnectionString);
        }

        /// <summary>
        /// The data access layer of the database that the connection string names.
        /// </summary>
        public static DataAccessLayer create(string providerName, string connectionString)
        {
            return new DataAccessLayer(providerName, connectionString);
        }

        public DataAccessLayer(string providerName, string connectionString)
        {
            ProviderName = providerName;
            ConnectionString = connectionString;
            ProcessBrackets = true;
        }

        public string ProviderName { get; private set; }
        public string ConnectionString { get; private set; }

        /// <summary>
        /// Whether the MySQL translation turns [name] into `name`.
        /// </summary>
        public bool ProcessBrackets { get; set; }

        public bool isMySQL
        {
            get { return ProviderName == "MySql.Data.MySqlClient"; }
        }

        private DbProviderFactory Factory
        {
            get { return ConnectionManager.GetFactory(ProviderName); }
        }

        private DbConnection OpenConnection()
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The statement in this database's dialect; with onlyWhenMySQL false it is translated whatever the database.
        /// </summary>
        public string ConverToMySQL(string sql, bool onlyWhenMySQL)
        {
            return onlyWhenMySQL && !isMySQL ? sql : TSqlToMySql(sql, ProcessBrackets);
        }

        private string Dialect(string sql)
        {
            return ConverToMySQL(sql, true);
        }

        private DbCommand NewCommand(DbConnection connection, string sql, IEnumerable<DbParameter> parameters)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = Dialect(sql);
            if (CommandTimeout > 0)
            {
                cmd.CommandTimeout = CommandTimeout;
            }
            if (parameters != null)
            {
                foreach (DbParameter parameter in parameters)
                {
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }

        public DataTable getTable(string sql)
        {
            return getTable(sql, (List<DbParameter>)null);
        }

        public DataTable getTable(string sql, params object[] parameters)
        {
            return getTable(sql, parameters.Cast<DbParameter>().ToList());
        }

        public DataTable getTable(string sql, List<DbParameter> parameters)
        {
            DataTable table = new DataTable();
            Fill(table, sql, parameters);
            return table;
        }

        /// <summary>
        /// The rows of the query; a failure gives an empty table and its message in errMsg.
        /// </summary>
        public DataTable getTable(string sql, ref string errMsg)
        {
            DataTable table = new DataTable();
            try
            {
                Fill(table, sql, null);
            }
            catch (DbException ex)
            {
                errMsg = ex.Message;
            }
            return table;
        }

        /// <summary>
        /// Fills a typed table of the DataSet with the rows of the query.
        /// </summary>
        public T getTable<T>(string sql) where T : DataTable, new()
        {
            T table = new T();
            Fill(table, sql, null);
            return table;
        }

        private void Fill(DataTable table, string sql, List<DbParameter> parameters)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand cmd = NewCommand(connection, sql, parameters))
            {
                DbDataAdapter adapter = Factory.CreateDataAdapter();
                adapter.SelectCommand = cmd;
                adapter.Fill(table);
            }
        }

        /// <summary>
        /// The rows of the query as items whose public properties take the columns of the same name.
        /// </summary>
        public List<T> getItems<T>(string sql) where T : new()
        {
            return getItems<T>(sql, null);
        }

        public List<T> getItems<T>(string sql, List<DbParameter> parameters) where T : new()
        {
            DataTable table = getTable(sql, parameters);
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            List<T> items = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (PropertyInfo property in properties)
                {
                    DataColumn column = table.Columns[property.Name];
                    if (column != null && property.CanWrite && !row.IsNull(column))
                    {
                        property.SetValue(item, ToType(row[column], property.PropertyType), null);
                    }
                }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The value converted to the type (or the type a nullable type wraps).
        /// </summary>
        public static object ToType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target == typeof(string))
            {
                return value.ToString();
            }
            if (target == typeof(Guid))
            {
                return value is byte[] ? new Guid((byte[])value) : Guid.Parse(value.ToString());
            }
            if (target == typeof(bool) && value is string)
            {
                return value.ToString() == "1" || value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            if (target.IsEnum)
            {
                return global::System.Enum.ToObject(target, Convert.ToInt32(value));
            }
            if (target == typeof(DateTime) && value is string)
            {
                // The database keeps moments as yyyyMMddHHmmss (or yyyyMMdd) text.
                return BelbeTraLibrary.Commons.Convert.ToDateTime((string)value);
            }
            return Convert.ChangeType(value, target);
        }

        /// <summary>
        /// The seconds a statement may run; 0 keeps the provider's default.
        /// </summary>
        public int CommandTimeout { get; set; }

        /// <summary>
        /// The first column of the first row as text; no row gives an empty string.
        /// </summary>
        public string ExecuteScalar_String(string sql)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand cmd = NewCommand(connection, sql, null))
            {
                return BelbeTraLibrary.Commons.Convert.ConvertObjToString(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// The first column of the first row as text in Value; a failure comes back as Error with its message.
        /// </summary>
        public Result ExecuteResultScalar_String(string sql)
        {
            Result result = new Result { Error = false, Value = string.Empty };
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbCommand cmd = NewCommand(connection, sql, null))
                {
                    result.Value = BelbeTraLibrary.Commons.Convert.ConvertObjToString(cmd.ExecuteScalar());
                }
            }
            catch (DbException ex)
            {
                result.Error = true;
                result.Value = ex.Message;
            }
            return result;
        }

        public int ExecuteScalar_Int(string sql)
        {
            return ExecuteScalar_Int(sql, null);
        }

        /// <summary>
        /// The first column of the first row as a number; no row or NULL gives 0.
        /// </summary>
        public int ExecuteScalar_Int(string sql, List<DbParameter> parameters)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand cmd = NewCommand(connection, sql, parameters))
            {
                object value = cmd.ExecuteScalar();
                return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
            }
        }

        public Result ExecuteNoneQuery(string sql, bool isTransaction = true, bool spaceLine = false)
        {
            return ExecuteNoneQuery(new List<ParameterPrepareSql> { new ParameterPrepareSql { sql = sql } }, isTransaction, spaceLine);
        }

        /// <summary>
        /// Runs every statement, once per parameter row or parameter list (once when it has none),
        /// in one transaction when isTransaction is set; spaceLine puts the statement on one line.
        /// Value is the count of rows changed, or the error message with Error set.
        /// </summary>
        public Result ExecuteNoneQuery(List<ParameterPrepareSql> lstSql, bool isTransaction = true, bool spaceLine = false)
        {
            Result result = new Result { Error = false, Value = string.Empty };
            int changed = 0;
            using (DbConnection connection = OpenConnection())
            {
                DbTransaction transaction = isTransaction ? connection.BeginTransaction() : null;
                try
                {
                    // An item that holds no statement runs nothing.
                    foreach (ParameterPrepareSql item in lstSql.Where(i => !string.IsNullOrWhiteSpace(i.sql)))
                    {
                        string sql = spaceLine ? item.sql.Replace("\r\n", " ").Replace('\n', ' ') : item.sql;
                        foreach (List<DbParameter> parameters in ParameterSets(item))
                        {
                            using (DbCommand cmd = NewCommand(connection, sql, parameters))
                            {
                                cmd.Transaction = transaction;
                                changed += cmd.ExecuteNonQuery();
                                cmd.Parameters.Clear();
                            }
                        }
                    }
                    if (transaction != null)
                    {
                        transaction.Commit();
                    }
                    result.Value = changed.ToString();
                }
                catch (Exception ex) when (ex is DbException || ex is ArgumentException || ex is FormatException || ex is InvalidCastException)
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                    log.Error(ex.Message, ex);
                    result.Error = true;
                    result.Value = ex.Message;
                }
            }
            return result;
        }

        private IEnumerable<List<DbParameter>> ParameterSets(ParameterPrepareSql item)
        {
            if (item.ParametersRows != null && item.ParametersRows.Count > 0)
            {
                List<DbParameter> templates = item.ParametersWithTypeAndSize ?? new List<DbParameter>();
                foreach (List<object> row in item.ParametersRows)
                {
                    if (row.Count != templates.Count)
                    {
                        throw new ArgumentException(string.Format("{0} values given for {1} parameters", row.Count, templates.Count));
                    }
                    yield return templates.Select((t, i) => WithValue(t, row[i], item.bEmptyGuidParameter2DBNull)).ToList();
                }
            }
            else if (item.ParametersWithAll != null && item.ParametersWithAll.Count > 0)
            {
                foreach (List<DbParameter> parameters in item.ParametersWithAll)
                {
                    yield return parameters;
                }
            }
            else
            {
                yield return null;
            }
        }

        private DbParameter WithValue(DbParameter template, object value, bool emptyGuidToNull)
        {
            if (emptyGuidToNull && value is Guid && (Guid)value == Guid.Empty)
            {
                value = null;
            }
            DbParameter parameter = Factory.CreateParameter();
            parameter.ParameterName = template.ParameterName;
            parameter.DbType = template.DbType;
            parameter.Size = template.Size;
            if (value != null && template.DbType == DbType.Guid && !(value is Guid))
            {
                value = Guid.Parse(value.ToString());
            }
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// The template with each placeholder &lt;name, type,&gt; replaced by the parameter @name.
        /// </summary>
        public string getNewCMD(string template)
        {
            CheckPlaceholders(template);
            return Placeholder.Replace(template, m => "@" + m.Groups["name"].Value);
        }

        /// <summary>
        /// As getParameterInfoFromSQLCmd(template); keyParameters marks the uniqueidentifier
        /// placeholders as keys, which this schema keeps as text on MySQL as on SQL Server, so they
        /// take their values as Guids either way.
        /// </summary>
        public List<DbParameter> getParameterInfoFromSQLCmd(string template, bool keyParameters)
        {
            return getParameterInfoFromSQLCmd(template);
        }

        /// <summary>
        /// One parameter (name, type and size, no value) for each distinct placeholder name, in the
        /// order of first appearance.
        /// </summary>
        public List<DbParameter> getParameterInfoFromSQLCmd(string template)
        {
            CheckPlaceholders(template);
            List<DbParameter> parameters = new List<DbParameter>();
            foreach (Match m in Placeholder.Matches(template))
            {
                string name = "@" + m.Groups["name"].Value;
                if (parameters.Any(p => p.ParameterName == name))
                {
                    continue;
                }
                DbParameter parameter = Factory.CreateParameter();
                parameter.ParameterName = name;
                parameter.DbType = DbTypeOf(m.Groups["type"].Value, name);
                int size;
                if (int.TryParse(m.Groups["size"].Value, out size) && parameter.DbType == DbType.String)
                {
                    parameter.Size = size;
                }
                parameters.Add(parameter);
            }
            return parameters;
        }

        private static void CheckPlaceholders(string template)
        {
            foreach (Match m in PlaceholderLike.Matches(template))
            {
                if (!Placeholder.Match(m.Value).Success || Placeholder.Match(m.Value).Length != m.Length)
                {
                    throw new FormatException("malformed parameter placeholder " + m.Value);
                }
            }
        }

        private static DbType DbTypeOf(string sqlType, string name)
        {
            switch (sqlType.ToLowerInvariant())
            {
                case "uniqueidentifier": return DbType.Guid;
                case "nvarchar":
                case "varchar":
                case "nchar":
                case "char":
                case "ntext":
                case "text": return DbType.String;
                case "int": return DbType.Int32;
                case "bigint": return DbType.Int64;
                case "smallint": return DbType.Int16;
                case "tinyint": return DbType.Byte;
                case "bit": return DbType.Boolean;
                case "decimal":
                case "numeric":
                case "money": return DbType.Decimal;
                case "float": return DbType.Double;
                case "real": return DbType.Single;
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                case "date": return DbType.DateTime;
                case "varbinary":
                case "binary":
                case "image": return DbType.Binary;
                default: throw new FormatException(string.Format("unknown type {0} of parameter {1}", sqlType, name));
            }
        }

        public DbParameter CreateParameter()
        {
            return Factory.CreateParameter();
        }

        public DbParameter CreateParameter(string name, object value)
        {
            DbParameter parameter = Factory.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        public DbParameter CreateParameter(string name, int size, object value)
        {
            DbParameter parameter = CreateParameter(name, value);
            parameter.DbType = DbType.String;
            parameter.Size = size;
            return parameter;
        }

        public DbParameter CreateParameter(string name, DbType dbType, int size, object value)
        {
            DbParameter parameter = CreateParameter(name, value);
            parameter.DbType = dbType;
            parameter.Size = size;
            return parameter;
        }

        /// <summary>
        /// As CreateParameter(name, dbType, size, value); key marks a key parameter, whose Guid
        /// value the schema keeps as text on MySQL as on SQL Server.
        /// </summary>
        public DbParameter CreateParameter(string name, DbType dbType, int size, object value, bool key)
        {
            return CreateParameter(name, dbType, size, value);
        }

        /// <summary>
        /// The first column of every row as text.
        /// </summary>
        public List<string> GetRecord(string sql)
        {
            return getTable(sql).AsEnumerable().Select(r => BelbeTraLibrary.Commons.Convert.ConvertObjToString(r[0])).ToList();
        }

        #region key expressions for SQL Server (uniqueidentifier) and MySQL (UUID_TO_BIN / BIN_TO_UUID)
        /// <summary>
        /// The expression of a new key.
        /// </summary>
        public static string SerialByDBType(bool isMySQL)
        {
            return isMySQL ? "UUID_TO_BIN(UUID())" : "NEWID()";
        }

        /// <summary>
        /// The literal of a key given as text.
        /// </summary>
        public static string StrToGuid(bool isMySQL, string key)
        {
            string escaped = (key ?? string.Empty).Replace("'", "''");
            return isMySQL ? string.Format("UUID_TO_BIN('{0}')", escaped) : string.Format("'{0}'", escaped);
        }

        public static List<string> StrToGuidList(bool isMySQL, List<string> keys)
        {
            return keys.Select(k => StrToGuid(isMySQL, k)).ToList();
        }

        /// <summary>
        /// The literals of the keys of a comma separated list; an empty list gives none.
        /// </summary>
        public static List<string> StrToGuidList(bool isMySQL, string keys)
        {
            return StrToGuidList(isMySQL, (keys ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList());
        }

        /// <summary>
        /// The key as the MySQL key columns hold it: its text.
        /// </summary>
        public static string Guid2MySQLGuid(Guid key)
        {
            return key.ToString();
        }

        /// <summary>
        /// The key column read as text, under the alias when one is given.
        /// </summary>
        public static string GuidToStr(bool isMySQL, string field, string alias = null)
        {
            string expression = isMySQL ? string.Format("BIN_TO_UUID({0})", field) : string.Format("CONVERT(nvarchar(36), {0})", field);
            return string.IsNullOrEmpty(alias) ? expression : expression + " as " + alias;
        }
        #endregion
    }
}
