using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using BelbeTra.BLL.DAO;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    public class GatewayTests
    {
        /// <summary>
        /// Every table gateway but Portable, which holds one row's fields and does no database work.
        /// </summary>
        public static IEnumerable<object[]> Gateways()
        {
            return typeof(Cdrom).Assembly.GetTypes()
                .Where(t => t.Namespace == "BelbeTra.BLL.DAO" && t.IsClass && typeof(global::IData).IsAssignableFrom(t) && t != typeof(Portable))
                .OrderBy(t => t.Name)
                .Select(t => new object[] { t.Name });
        }

        private static global::IData New(Type type)
        {
            bool withLanguages = type.GetConstructors()[0].GetParameters().Length == 2;
            return (global::IData)Activator.CreateInstance(type, withLanguages ? new object[] { Db.Adapter(), new BelbeTraLibrary.Languages() } : new object[] { Db.Adapter() });
        }

        private static PropertyInfo Property(Type type, string column)
        {
            PropertyInfo property = type.GetProperty(column);
            return property != null && property.CanWrite && (property.PropertyType == typeof(string) || property.PropertyType == typeof(int)) ? property : null;
        }

        /// <summary>
        /// A gateway with its key and every column it can set filled in.
        /// </summary>
        private static global::IData Filled(Type type, string[] columns, string key, string tag)
        {
            global::IData row = New(type);
            foreach (string column in columns)
            {
                PropertyInfo property = Property(type, column);
                if (property != null)
                {
                    property.SetValue(row, property.PropertyType == typeof(int) ? (object)7 : column == columns[0] ? key : tag + "-" + column);
                }
            }
            return row;
        }

        private static global::IData Keyed(Type type, string keyColumn, string key)
        {
            global::IData row = New(type);
            Property(type, keyColumn).SetValue(row, key);
            return row;
        }

        [Theory]
        [MemberData(nameof(Gateways))]
        public void Gateway_round_trip(string name)
        {
            Type type = typeof(Cdrom).Assembly.GetType("BelbeTra.BLL.DAO." + name);
            DataTable layout = (DataTable)type.GetMethod("NewTable").Invoke(New(type), null);
            string[] columns = layout.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            string keyColumn = columns[0];
            string valueColumn = columns.Skip(1).First(c => Property(type, c) != null);
            bool text = Property(type, valueColumn).PropertyType == typeof(string);
            object first = text ? "first-" + valueColumn : (object)7, changedValue = text ? "changed" : (object)9;
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();

            Assert.Equal(1, Filled(type, columns, a, "first").Insert());
            Assert.Equal(1, Filled(type, columns, b, "second").Insert());

            global::IData found = Keyed(type, keyColumn, a);
            DataTable rows = (DataTable)type.GetMethod("Search", Type.EmptyTypes).Invoke(found, null);
            Assert.Single(rows.Rows);
            Assert.Equal(first, Property(type, valueColumn).GetValue(found));

            global::IData changed = Keyed(type, keyColumn, a);
            Property(type, valueColumn).SetValue(changed, changedValue);
            Assert.Equal(1, changed.Update());
            DataTable afterUpdate = (DataTable)type.GetMethod("Search", new[] { typeof(string) }).Invoke(New(type), new object[] { keyColumn + "='" + a + "'" });
            Assert.Equal(changedValue.ToString(), afterUpdate.Rows[0][valueColumn].ToString());

            string both = string.Format("{0} in ('{1}','{2}')", keyColumn, a, b);
            Assert.Equal(2, New(type).RecordCount(both));
            BelbeTra.BLL.DAO.Result count = Keyed(type, keyColumn, b).ResultCount(keyColumn, 0);
            Assert.Equal(1, count.Execute);
            Assert.Equal(b, count.Key);

            Assert.Equal(1, Keyed(type, keyColumn, a).Delete());
            Assert.Equal(1, New(type).RecordCount(both));
        }

        [Fact]
        public void Update_statement_runs_and_changes_the_row()
        {
            string key = Guid.NewGuid().ToString();
            Assert.Equal(1, new Cdrom(Db.Adapter()) { serial = key, computer_guid = key, cdrom_name = "first" }.Insert());
            var result = SQL.getDAL().ExecuteNoneQuery(new Cdrom(Db.Adapter()) { serial = key, cdrom_name = "changed" }.GetUpdateSQL());
            Assert.False(result.Error, result.Value);
            Assert.Equal("changed", SQL.getDAL().GetRecord(string.Format("select cdrom_name from cdrom where serial='{0}'", key)).Single());
        }

        [Fact]
        public void System_change_search_forgets_the_computer_of_the_last_search()
        {
            string tag = Guid.NewGuid().ToString();
            Assert.Equal(1, new System_change(Db.Adapter()) { belbetra_serial = "a-" + tag, change_type = tag }.Insert());
            var change = new System_change(Db.Adapter()) { belbetra_serial = "b-" + tag };
            Assert.Empty(change.Search().Rows);
            change.change_type = tag;
            Assert.Single(change.Search().Rows);
            Assert.Empty(new System_change(Db.Adapter()) { computer_guid = "b-" + tag }.Search().Rows);
        }

        [Fact]
        public void Patch_and_print_log_inserts_store_the_serial()
        {
            string key = Guid.NewGuid().ToString();
            Assert.Equal(1, new Patch_log(Db.Adapter()) { patch_log_key = key, belbetra_serial = "pc-" + key }.Insert());
            Assert.Equal(1, new Print_log(Db.Adapter(), new BelbeTraLibrary.Languages()) { print_log_key = key, belbetra_serial = "pc-" + key }.Insert());
            Assert.Equal(1, new Print_log_history(Db.Adapter(), new BelbeTraLibrary.Languages()) { print_log_history_key = key, belbetra_serial = "pc-" + key }.Insert());
            foreach (string table in new[] { "patch_log", "print_log", "print_log_history" })
            {
                Assert.Equal("pc-" + key, SQL.getDAL().GetRecord(string.Format("select belbetra_serial from {0} where {0}_key='{1}'", table, key)).Single());
            }
        }
    }
}
