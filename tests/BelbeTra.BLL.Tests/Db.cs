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

        /// <summary>
        /// An organization through the organization_group gateway; its key.
        /// </summary>
        public static string Org(string name, string parentKey = "", string parentPath = "")
        {
            string key = NewKey();
            var org = new BelbeTra.BLL.DAO.Organization_group(Adapter())
            {
                org_key = key, org_name = name, up_org_key = parentKey, serial_name = parentPath, org_pathkey = parentKey, isdelete = 0,
            };
            Assert.Equal(1, org.Insert());
            return key;
        }

        /// <summary>
        /// A user of an organization through the users gateway; its key.
        /// </summary>
        public static string User(string name, string orgKey)
        {
            string key = NewKey();
            var user = new BelbeTra.BLL.DAO.Users(Adapter()) { users_key = key, disaplay_name = name, employee_id = "E-" + name, org_key = orgKey, isdelete = 0 };
            Assert.Equal(1, user.Insert());
            return key;
        }

        /// <summary>
        /// Puts the user in a new security group that sees the organizations ("" for the unassigned ones).
        /// </summary>
        public static void Grant(string userKey, params string[] orgKeys)
        {
            string group = NewKey();
            Run(string.Format("insert into security_groups(security_group_key,security_group_name,isdelete) values('{0}','g',0)", group));
            Run(string.Format("insert into security_group_member(security_group_key,users_key) values('{0}','{1}')", group, userKey));
            foreach (string org in orgKeys)
            {
                Run(string.Format("insert into security_group_organization(security_group_key,organization_key) values('{0}','{1}')", group, org));
            }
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
