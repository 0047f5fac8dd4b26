using System;
using System.Collections.Generic;
using System.Data;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    public class SqlTranslationTests
    {
        private static string My(string sql)
        {
            return DataAccessLayer.TSqlToMySql(sql, true);
        }

        [Theory]
        [InlineData("select [desc] from t", "select `desc` from t")]
        [InlineData("select top 1 a from t order by a", "select a from t order by a LIMIT 1")]
        [InlineData("SELECT DISTINCT TOP (5) a FROM t;", "SELECT DISTINCT a FROM t LIMIT 5;")]
        [InlineData("select x from t where k=(select top 1 k from u order by k desc) and y=1", "select x from t where k=(select k from u order by k desc LIMIT 1) and y=1")]
        [InlineData("select ISNULL(a,0), ISNULL(b), ISNULL(f(c,d),N'x') from t", "select IFNULL(a,0), ISNULL(b), IFNULL(f(c,d),N'x') from t")]
        [InlineData("insert into t values(NEWID(), GETDATE(), GETUTCDATE())", "insert into t values(UUID(), NOW(), UTC_TIMESTAMP())")]
        [InlineData("select LEN(name) from dbo.t WITH (NOLOCK) where DATEDIFF(day, a, GETDATE()) > 7", "select CHAR_LENGTH(name) from t  where TIMESTAMPDIFF(DAY, a, NOW()) > 7")]
        [InlineData("select DATEADD(mm, -1, d), DATEDIFF(a, b) from t", "select TIMESTAMPADD(MONTH, -1, d), DATEDIFF(a, b) from t")]
        [InlineData("insert into t values(1) insert into t values(2)", "insert into t values(1); insert into t values(2)")]
        [InlineData("select SCOPE_IDENTITY()", "select LAST_INSERT_ID()")]
        [InlineData("select domain_name +''+login+'('+f(a, b)+')' d, n like '%'+@k+'%' from t", "select CONCAT(domain_name, '', login, '(', f(a, b), ')') d, n like CONCAT('%', @k, '%') from t")]
        [InlineData("select (a.date + N'-' + ISNULL(b,'')) x", "select (CONCAT(a.date, N'-', IFNULL(b,''))) x")]
        [InlineData("select convert(datetime,d) as f ,* from manage_change where 1=1", "select CAST(d AS DATETIME) as f ,manage_change.* from manage_change where 1=1")]
        [InlineData("select a, CONVERT(nvarchar(36), k) k, * from (select 1) t inner join u on 1=1", "select a, CAST(k AS CHAR(36)) k, t.* from (select 1) t inner join u on 1=1")]
        [InlineData(@"select CAST(s AS NVARCHAR) + '\' + o, CAST(k AS nvarchar(max)), substring(s, 1, DATALENGTH(s)) from t", @"select CONCAT(CAST(s AS CHAR), '\\', o), CAST(k AS CHAR), substring(s, 1, LENGTH(s)) from t")]
        [InlineData(@"select 'C:\Temp\new', N'USB\VID', 'C:\\Escaped', '\', '\\srv\a' from t", @"select 'C:\\Temp\\new', N'USB\\VID', 'C:\\Escaped', '\\', '\\\\srv\\a' from t")]
        [InlineData("select substring (url, 0, 50) + '...', SUBSTRING(a, 2, 3) from url", "select CONCAT(SUBSTRING(url, 1, (50) - 1), '...'), SUBSTRING(a, 2, 3) from url")]
        [InlineData("delete exception_url where k=1; DELETE t", "delete FROM exception_url where k=1; DELETE FROM t")]
        public void Translates_tsql(string tsql, string mysql)
        {
            Assert.Equal(mysql, My(tsql));
        }

        [Theory]
        [InlineData("select 'top 1 [x] ISNULL(a,b)', `top` from t -- GETDATE()\n")]
        [InlineData(@"select a from t where b = 'it''s [x]' and c = 'a\\''s [y]' limit 1")]
        [InlineData("/* NEWID() */ select IFNULL(a,0) from t on duplicate key update a=1")]
        [InlineData("update t set a=(b) where c in (1)")]
        [InlineData("select * from t where CONVERT(a, CHAR) = '1' and b * 2 > 1")]
        [InlineData(@"select 'a''s', '\\', CONCAT(x, '\\', y) from t where p like 'C:\\%'")]
        [InlineData("select a + 1, case when x then 'a' end + 'b', (a + b) from t")]
        [InlineData("DELETE FROM t WHERE a=1; delete a from t a join u on u.k=a.k")]
        public void Leaves_mysql_and_literals_alone(string sql)
        {
            Assert.Equal(sql, My(sql));
        }

        [Fact]
        public void Brackets_stay_when_asked()
        {
            Assert.Equal("select [a] from t LIMIT 1", DataAccessLayer.TSqlToMySql("select top 1 [a] from t", false));
            DataAccessLayer dal = SQL.getDAL();
            dal.ProcessBrackets = false;
            Assert.Equal("select [a] from t", dal.ConverToMySQL("select [a] from t", true));
        }

        private const string Template = @"INSERT INTO t (a, b, c) VALUES (<a, uniqueidentifier,>, <b, nvarchar(255),>, <c, decimal(5,3),>) WHERE x <> 1 AND a = <a, uniqueidentifier,>";

        [Fact]
        public void Template_placeholders_become_parameters()
        {
            DataAccessLayer dal = SQL.getDAL();
            Assert.Equal("INSERT INTO t (a, b, c) VALUES (@a, @b, @c) WHERE x <> 1 AND a = @a", dal.getNewCMD(Template));
            var parameters = dal.getParameterInfoFromSQLCmd(Template);
            Assert.Equal(new[] { "@a", "@b", "@c" }, parameters.ConvertAll(p => p.ParameterName));
            Assert.Equal(new[] { DbType.Guid, DbType.String, DbType.Decimal }, parameters.ConvertAll(p => p.DbType).ToArray());
            Assert.Equal(255, parameters[1].Size);
            Assert.Empty(dal.getParameterInfoFromSQLCmd("select 1 where 2 < 3 and 4 > 1"));
        }

        [Theory]
        [InlineData("values (<a, nvarchar(255)>)")]
        [InlineData("values (<a, money2,>)")]
        [InlineData("values (<a,,>)")]
        public void Malformed_placeholders_are_refused(string template)
        {
            DataAccessLayer dal = SQL.getDAL();
            Assert.Throws<FormatException>(() => dal.getParameterInfoFromSQLCmd(template));
            Assert.Throws<FormatException>(() => dal.getNewCMD(template));
        }

        [Fact]
        public void A_failing_batch_is_rolled_back_and_reported()
        {
            DataAccessLayer dal = SQL.getDAL();
            string template = "INSERT INTO ssid (serial, ssid) VALUES (<serial, uniqueidentifier,>, <ssid, nvarchar(255),>)";
            Guid key = Guid.NewGuid();
            var good = new DataAccessLayer.ParameterPrepareSql
            {
                sql = dal.getNewCMD(template),
                ParametersWithTypeAndSize = dal.getParameterInfoFromSQLCmd(template),
                ParametersRows = new List<List<object>> { new List<object> { key, "rolled back" } },
            };
            var bad = new DataAccessLayer.ParameterPrepareSql { sql = "insert into no_such_table values (1)" };
            var result = dal.ExecuteNoneQuery(new List<DataAccessLayer.ParameterPrepareSql> { good, bad }, true, true);
            Assert.True(result.Error);
            Assert.Equal(0, dal.ExecuteScalar_Int("select count(*) from ssid where serial = '" + key + "'"));

            good.ParametersRows = new List<List<object>> { new List<object> { key } };
            Assert.True(dal.ExecuteNoneQuery(new List<DataAccessLayer.ParameterPrepareSql> { good }).Error);
        }
    }
}
