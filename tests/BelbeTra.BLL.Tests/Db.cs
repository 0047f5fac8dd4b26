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
