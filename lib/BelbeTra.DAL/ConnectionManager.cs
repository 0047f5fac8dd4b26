using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using BelbeTraLibrary.Enums;
using BelbeTraSystem.Data;

namespace BelbeTra.DAL
{
    /// <summary>
    /// Commands on the host's database: the connection string named "BelbeTra" in the host's
    /// config file, with its providerName. In MySQL mode every statement is translated from T-SQL.
    /// </summary>
    public partial class ConnectionManager
    {
        public const string ConnectionName = "BelbeTra";

        private static ConnectionStringSettings Settings
        {
            get
            {
                ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[ConnectionName];
                if (settings == null)
                {
                    throw new ConfigurationErrorsException("connection string '" + ConnectionName + "' is missing from the config file");
                }
                return settings;
            }
        }

        public static string ConnectionString
        {
            get { return Settings.ConnectionString; }
        }

        public static string ProviderNameString
        {
            get { return Settings.ProviderName; }
        }

        public static DBProvider ProviderName
        {
            get { return ProviderOf(ProviderNameString); }
        }

        public static DBProvider ProviderOf(string providerName)
        {
            switch (providerName)
            {
                case "MySql.Data.MySqlClient": return DBProvider.MySql;
                case "System.Data.OracleClient": return DBProvider.Oracle;
                case "Npgsql": return DBProvider.PostgreSQL;
                case "System.Data.SQLite": return DBProvider.SQLite;
                case "System.Data.OleDb": return DBProvider.OleDB;
                default: return DBProvider.SqlServer;
            }
        }

        /// <summary>
        /// The database (catalog) that the connection string names.
        /// </summary>
        public static string DBName
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                object name;
                if (builder.TryGetValue("database", out name) || builder.TryGetValue("initial catalog", out name))
                {
                    return name.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// " TOP 1 " on SQL Server, for right after SELECT; empty elsewhere.
        /// </summary>
        public static string MSSQLTOP1
        {
            get { return ProviderName == DBProvider.SqlServer ? " TOP 1 " : string.Empty; }
        }

        /// <summary>
        /// " LIMIT 1 " on MySQL, for the end of the statement; empty elsewhere.
        /// </summary>
        public static string MYSQLTOP1
        {
            get { return ProviderName == DBProvider.MySql ? " LIMIT 1 " : string.Empty; }
        }

        /// <summary>
        /// The statement in the dialect of the configured database.
        /// </summary>
        public static string TransSQL(string sql)
        {
            return ProviderName == DBProvider.MySql ? DataAccessLayer.TSqlToMySql(sql, true) : sql;
        }

        public static DbProviderFactory GetFactory(string providerName)
        {
            if (ProviderOf(providerName) == DBProvider.MySql)
            {
                return MySql.Data.MySqlClient.MySqlClientFactory.Instance;
            }
            return DbProviderFactories.GetFactory(providerName);
        }

        public static DbConnection CreateConnection()
        {
            DbConnection connection = GetFactory(ProviderNameString).CreateConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        public string ConverToMySQL(string sql, bool onlyWhenMySQL)
        {
            return onlyWhenMySQL ? TransSQL(sql) : DataAccessLayer.TSqlToMySql(sql, true);
        }

        public DbCommand GetSqlStringCommond(string sql)
        {
            DbCommand cmd = GetFactory(ProviderNameString).CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            return cmd;
        }

        public void AddInParameter(DbCommand cmd, string parameterName, DbType dbType, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = parameterName;
            if (dbType != DbType.Object)
            {
                // Object: the provider takes the type of the value, as SQL Server's does.
                parameter.DbType = dbType;
            }
            parameter.Value = PlainValue(value);
            parameter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// The command as the configured provider's command: one made for another provider (such
        /// as a SqlCommand on MySQL) is copied with its text and parameter values.
        /// </summary>
        private static DbCommand ForProvider(DbCommand cmd)
        {
            DbProviderFactory factory = GetFactory(ProviderNameString);
            DbCommand run = factory.CreateCommand();
            if (cmd.GetType() == run.GetType())
            {
                return cmd;
            }
            run.CommandText = cmd.CommandText;
            run.CommandType = cmd.CommandType;
            foreach (DbParameter parameter in cmd.Parameters)
            {
                DbParameter copy = run.CreateParameter();
                copy.ParameterName = parameter.ParameterName;
                copy.Value = PlainValue(parameter.Value);
                run.Parameters.Add(copy);
            }
            return run;
        }

        /// <summary>
        /// The value as any provider takes it: SqlGuid, SqlString, SqlDateTime... as their plain
        /// value, their null and null as NULL.
        /// </summary>
        private static object PlainValue(object value)
        {
            System.Data.SqlTypes.INullable sqlValue = value as System.Data.SqlTypes.INullable;
            if (sqlValue != null)
            {
                return sqlValue.IsNull ? DBNull.Value : sqlValue.GetType().GetProperty("Value").GetValue(sqlValue, null);
            }
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// Gives the command a connection (the transaction's, else a new open one) and its
        /// text in the database's dialect; returns true when the caller must close the connection.
        /// </summary>
        private static bool Prepare(DbCommand cmd, Trans tran)
        {
            cmd.CommandText = TransSQL(cmd.CommandText);
            if (tran != null)
            {
                cmd.Connection = tran.DbConnection;
                cmd.Transaction = tran.DbTrans;
                return false;
            }
            if (cmd.Connection == null)
            {
                cmd.Connection = CreateConnection();
            }
            if (cmd.Connection.State == ConnectionState.Open)
            {
                return false;
            }
            cmd.Connection.Open();
            return true;
        }

        private static T Run<T>(DbCommand command, Trans tran, Func<DbCommand, T> action)
        {
            DbCommand cmd = ForProvider(command);
            bool close = Prepare(cmd, tran);
            try
            {
                return action(cmd);
            }
            finally
            {
                if (close)
                {
                    cmd.Connection.Close();
                }
            }
        }

        public DbDataReader ExecuteReader(DbCommand command)
        {
            DbCommand cmd = ForProvider(command);
            bool close = Prepare(cmd, null);
            return cmd.ExecuteReader(close ? CommandBehavior.CloseConnection : CommandBehavior.Default);
        }

        public int ExecuteNonQuery(DbCommand cmd)
        {
            return ExecuteNonQuery(cmd, null);
        }

        public int ExecuteNonQuery(DbCommand cmd, Trans tran)
        {
            return Run(cmd, tran, c => c.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(GetSqlStringCommond(sql), null);
        }

        public int ExecuteNonQuery(string sql, Trans tran)
        {
            return ExecuteNonQuery(GetSqlStringCommond(sql), tran);
        }

        /// <summary>
        /// The first column of the first row; a whole number that MySQL gives as BIGINT (a count)
        /// comes back as an int when it fits, as SQL Server gives it.
        /// </summary>
        public object ExecuteScalar(DbCommand cmd)
        {
            object value = Run(cmd, null, c => c.ExecuteScalar());
            return value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue ? (object)(int)(long)value : value;
        }

        public object GetScalar(DbCommand cmd)
        {
            return ExecuteScalar(cmd);
        }

        public object GetScalar(string sql)
        {
            return ExecuteScalar(GetSqlStringCommond(sql));
        }

        public DataTable ExecuteDataTable(DbCommand cmd)
        {
            return Run(cmd, null, c =>
            {
                DataTable table = new DataTable();
                DbDataAdapter adapter = GetFactory(ProviderNameString).CreateDataAdapter();
                adapter.SelectCommand = c;
                adapter.Fill(table);
                return table;
            });
        }

        public DataTable GetDataTable(DbCommand cmd)
        {
            return ExecuteDataTable(cmd);
        }

        public DataTable GetDataTable(string sql)
        {
            return ExecuteDataTable(GetSqlStringCommond(sql));
        }

        /// <summary>
        /// The rows of the query as items whose public properties take the columns of the same name.
        /// </summary>
        public List<T> GetDataReader<T>(string sql) where T : new()
        {
            return new DataAccessLayer(ProviderNameString, ConnectionString).getItems<T>(sql);
        }

        public int ExcuteSQL(DbCommand cmd)
        {
            return ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Runs the statement: iValue is the count of rows changed and Value stays empty; a failure
        /// comes back as Error with its message in Value instead of an exception (callers take
        /// Value as their error message).
        /// </summary>
        public BelbeTraLibrary.Commons.Result ExcuteSQLWithResult(DbCommand cmd, Trans tran = null)
        {
            BelbeTraLibrary.Commons.Result result = new BelbeTraLibrary.Commons.Result { Error = false, Value = string.Empty };
            try
            {
                result.iValue = ExecuteNonQuery(cmd, tran);
            }
            catch (DbException ex)
            {
                result.Error = true;
                result.Value = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// As ExcuteSQLWithResult(cmd); with inTransaction the statement runs in a transaction of
        /// its own, rolled back when it fails.
        /// </summary>
        public BelbeTraLibrary.Commons.Result ExcuteSQLWithResult(DbCommand cmd, bool inTransaction)
        {
            if (!inTransaction)
            {
                return ExcuteSQLWithResult(cmd);
            }
            using (Trans tran = new Trans())
            {
                BelbeTraLibrary.Commons.Result result = ExcuteSQLWithResult(cmd, tran);
                if (result.Error)
                {
                    tran.RollBack();
                }
                else
                {
                    tran.Commit();
                }
                return result;
            }
        }

        public BelbeTraLibrary.Commons.Result ExcuteSQLWithResult(string sql, Trans tran = null)
        {
            return ExcuteSQLWithResult(GetSqlStringCommond(sql), tran);
        }
    }
}
