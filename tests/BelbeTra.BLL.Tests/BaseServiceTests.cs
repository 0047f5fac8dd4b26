using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using BelbeTra.DAL;
using BelbeTraLibrary.Enums;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    public class BaseServiceTests
    {
        [Fact]
        public void Column_checks_read_the_catalogue()
        {
            BaseService service = new BaseService();
            Assert.True(service.haveColumnInTable("ssid", "mac"));
            Assert.False(service.haveColumnInTable("ssid", "nope"));
            Assert.False(service.haveColumnInTable("x' OR '1'='1", "mac"));

            CommonService common = new CommonService();
            Assert.True(common.HaveColumnInTable("gateway", "desc"));
            Assert.False(common.HaveColumnInTable("gateway", "nope"));
            Assert.True(common.IsOrgKeyInManageChange());
        }

        [Fact]
        public void Product_check_needs_every_table_of_the_product()
        {
            using (var connection = new MySql.Data.MySqlClient.MySqlConnection(ConnectionManager.ConnectionString))
            {
                connection.Open();
                Assert.True(BaseService.IsSmartProductDBType(DBProvider.MySql, connection, new List<ProductType> { ProductType.BelbeTraC }));
                Assert.False(BaseService.IsSmartProductDBType(DBProvider.MySql, connection, new List<ProductType> { ProductType.BelbeTraC, ProductType.SmartHelpdesk }));
                Assert.False(BaseService.IsSmartProductDBType(DBProvider.Oracle, connection, new List<ProductType> { ProductType.BelbeTraC }));
            }
        }

        [Fact]
        public void Key_expressions_follow_the_provider()
        {
            BaseService service = new BaseService();
            Assert.True(service.isMySQL);
            Assert.Equal("BIN_TO_UUID(asset_key) as asset_key", service.SerialByDBType("asset_key"));
            Guid key = Guid.NewGuid();
            Assert.Equal("UUID_TO_BIN('" + key + "')", service.SerialValByDBType(key));
            Assert.Equal("UUID_TO_BIN('a'),UUID_TO_BIN('b')", service.SerialValByDBType(new List<string> { "a", "b" }));
            Assert.True(service.GetDAL().isMySQL);
        }

        [Fact]
        public void Insert_and_update_sql_from_a_row_run_on_the_database()
        {
            DataTable table = new DataTable("ssid");
            table.Columns.Add("serial", typeof(Guid));
            table.Columns.Add("ssid", typeof(string));
            table.Columns.Add("mac", typeof(string));
            table.Columns.Add("seen", typeof(DateTime));
            DataRow row = table.NewRow();
            Guid key = Guid.NewGuid();
            row["serial"] = key;
            row["ssid"] = "it's";
            row["mac"] = DBNull.Value;
            table.Rows.Add(row);
            Db.Run(BaseService.GetInsertSql(row));
            row["ssid"] = "renamed";
            table.Columns["seen"].SetOrdinal(1);
            Db.Run(BaseService.GetUpdateSql(row, "where serial='" + key + "'"));
            Assert.Contains(ssidService.create().GetAllList(), s => s.Serial == key && s.SSID == "renamed" && s.MAC == "");
            Assert.Equal(string.Empty, BaseService.GetInsertSql(null));
        }

        [Fact]
        public void Lists_become_sql_items()
        {
            BaseService service = new BaseService();
            Assert.Equal("N'a''b',N'c'", service.ArrayListToSqlItem(new ArrayList { "a'b", "c" }));
            Assert.Equal("''", service.ArrayListToSqlItem(new ArrayList()));
            Assert.Equal("N'a',N' b',N'c\\\\d'", service.StringItemToSqlItemNoTrim("a,, b,c\\d"));
            Assert.Equal("N''", service.StringItemToSqlItemNoTrim(","));

            DataTable table = new DataTable();
            table.Columns.Add("k");
            table.Rows.Add("x");
            table.Rows.Add("y,");
            Assert.Equal("x,y", new CommonService().DataViewToStringItem(table.DefaultView, "k"));
            Assert.Equal("it''s", SqlLiteral.Escape("it's"));
            Assert.Null(SqlLiteral.Escape(null));
        }
    }
}
