using System.Data;
using System.Data.Common;
using BelbeTra.DAL;
using BelbeTraSystem.Enum;

namespace BelbeTraSystem.Data
{
    /// <summary>
    /// Database access for the table gateways, on one provider and connection string. In MySQL
    /// mode every statement is translated from T-SQL first.
    /// </summary>
    public class DBAdapter
    {
        public DBAdapter(string providerName, string connectionString)
        {
            ProviderName = providerName;
            ConnectionString = connectionString;
            DebugMode = "Y".Equals(new BelbeTraSystem.System.Config().getApplicationConfigSection("DebugMode"));
            SmartProductDBType = SmartProductDBType.None;
        }

        public string ProviderName { get; set; }
        public string ConnectionString { get; set; }

        /// <summary>
        /// Whether failures are written to the log (appSetting DebugMode = Y).
        /// </summary>
        public bool DebugMode { get; set; }
        public SmartProductDBType SmartProductDBType { get; set; }

        private DbCommand Command(DbConnection connection, string sql)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = ProviderName == "MySql.Data.MySqlClient" ? DataAccessLayer.TSqlToMySql(sql, true) : sql;
            return cmd;
        }

        private DbConnection Open()
        {
            DbConnection connection = ConnectionManager.GetFactory(ProviderName).CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            return connection;
        }

        public int ExecuteNonQuery(string sql)
        {
            using (DbConnection connection = Open())
            {
                return Command(connection, sql).ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (DbConnection connection = Open())
            {
                return Command(connection, sql).ExecuteScalar();
            }
        }

        /// <summary>
        /// The first column of the first row as text; no row or NULL gives an empty string.
        /// </summary>
        public string ExecuteScalar_String(string sql)
        {
            return BelbeTraLibrary.Commons.Convert.ConvertObjToString(ExecuteScalar(sql));
        }

        public DataTable GetDataTable(string sql)
        {
            DataTable table = new DataTable();
            GetDataTable("Table", sql, table);
            return table;
        }

        /// <summary>
        /// The rows of the query; closing the reader closes its connection.
        /// </summary>
        public DbDataReader ExecuteReader(string sql)
        {
            return Command(Open(), sql).ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Fills the table with the rows of the query.
        /// </summary>
        public void GetDataTable(string tableName, string sql, DataTable table)
        {
            using (DbConnection connection = Open())
            {
                DbDataAdapter adapter = ConnectionManager.GetFactory(ProviderName).CreateDataAdapter();
                adapter.SelectCommand = Command(connection, sql);
                table.TableName = tableName;
                adapter.Fill(table);
            }
        }
    }
}
