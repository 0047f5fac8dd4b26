using System;
using System.Data;
using BelbeTra.BLL;
using BelbeTraSystem.Data;
using Xunit;

// The tests share one database, and some jobs replace whole tables.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Rows that no service of this layer writes (the agents do), put in with BaseService.GetInsertSql.
    /// </summary>
    internal static class Db
    {
        public static void Insert(string table, params (string column, object value)[] values)
        {
            DataTable dt = new DataTable(table);
            DataRow row = dt.NewRow();
            foreach (var (column, value) in values)
            {
                dt.Columns.Add(column, value.GetType());
            }
            dt.Rows.Add(row);
            foreach (var (column, value) in values)
            {
                row[column] = value;
            }
            BelbeTraLibrary.Commons.Result result = SQL.getDAL().ExecuteNoneQuery(BaseService.GetInsertSql(row));
            Assert.False(result.Error, result.Value);
        }

        /// <summary>
        /// A computer as the agents report it, through the belbetra gateway.
        /// </summary>
        public static string Computer(string cpu, string os, string servicePack, int isdelete)
        {
            var computer = new BelbeTra.BLL.DAO.Belbetra(Adapter())
            {
                computername = "PC-" + NewKey().Substring(0, 8), cpu_processor = cpu, os = os, os_servicepack = servicePack,
                isdelete = isdelete, recorddisable = "N", cpu_count = 1, cpu_speed = 2400,
            };
            Assert.Equal(1, computer.Insert());
            return computer.result.Key;
        }

        public static DBAdapter Adapter()
        {
            return new DBAdapter(BelbeTra.DAL.ConnectionManager.ProviderNameString, BelbeTra.DAL.ConnectionManager.ConnectionString);
        }

        public static void Run(string sql)
        {
            var result = SQL.getDAL().ExecuteNoneQuery(sql);
            Assert.False(result.Error, result.Value);
        }

        public static string NewKey()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
