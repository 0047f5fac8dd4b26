using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Violation and unusual-event logs (search, filter, move to history, delete) and the daily
    /// statistics with their details.
    /// </summary>
    public class ViolationLogTests
    {
        private delegate void KeysJob(string keys, out string errMsg);

        private const string Admin = "administrator_user_key";
        private static readonly DateTime Day = new DateTime(2031, 5, 6);
        private static readonly BelbeTraLibrary.Languages Lng = new BelbeTraLibrary.Languages();

        private static string Serial(string computerGuid)
        {
            return SQL.getDAL().GetRecord(string.Format("select serial from belbetra where computer_guid='{0}'", computerGuid)).Single();
        }

        /// <summary>
        /// An event of the log ("violation" or "unusual") on the computer, with its detail row; its key.
        /// </summary>
        private static string Event(string log, string serial, string org, DateTime when, string detail, params (string, object)[] details)
        {
            string key = Db.NewKey();
            var row = new List<(string, object)> { (log + "_log_key", key), ("belbetra_serial", serial), ("computer_guid", Db.NewKey()), ("computer_name", "PC-V"),
                ("loginid", "login"), ("ip", "10.0.0.9"), ("userid", "uid"), ("organization_name", "Org"), ("custodian", "Cus"), ("custodian_org", "CusOrg"),
                ("policy_name", "Pol"), (log + "_datetime", when.ToString("yyyyMMddHHmmss")), (log + "_type", "Type") };
            if (log == "unusual") row.Add(("organization_key", org));
            Db.Insert(log + "_log", row.ToArray());
            Db.Insert(detail, new[] { (log + "_log_key", (object)key) }.Concat(details).ToArray());
            return key;
        }

        private static string Key(object item)
        {
            return item is violation_log v ? v.violation_log_key : ((unusual_log)item).unusual_log_key;
        }

        /// <summary>
        /// Two events searched and filtered; one moved to history, found and filtered there and
        /// deleted from it; the other deleted from the live log.
        /// </summary>
        private static void Flow<T, H>(string log, string detail, string column, Func<DateTime, DateTime, long, long, List<T>> search,
            Func<string, List<T>, List<T>, List<T>> filter, KeysJob transfer, KeysJob delete,
            Func<DateTime, DateTime, long, long, List<H>> searchHistory, Func<string, List<H>, List<H>, List<H>> filterHistory, KeysJob deleteHistory) where T : class where H : class
        {
            string serial = Serial(Db.Computer("cpu", "os", "sp", 0)), word = "W" + Db.NewKey().Substring(0, 8);
            string first = Event(log, serial, "", Day.AddHours(9), detail, (column, word));
            string second = Event(log, serial, "", Day.AddHours(10), detail, (column, "other"));
            Func<IEnumerable<object>, IEnumerable<string>> mine = rows => rows.Select(Key).Where(k => k == first || k == second).OrderBy(k => k == second);

            List<T> live = search(Day, Day.AddDays(1).AddSeconds(-1), 1, 100000).Where(r => Key(r) == first || Key(r) == second).ToList();
            Assert.Equal(new[] { first, second }, mine(live.Cast<object>()));
            var shown = new List<T>();
            Assert.Equal(new[] { first }, filter(word.ToLower(), live, shown).Select(Key));
            Assert.Equal(new[] { first }, shown.Select(Key));
            Assert.Equal(2, filter("2031/05/06", live, null).Count);
            Assert.Equal(new[] { second }, filter("10:00:00", live, null).Select(Key));

            string error;
            transfer("'" + first + "'", out error);
            Assert.Equal(string.Empty, error);
            Assert.Equal(new[] { second }, mine(search(Day, Day.AddDays(1), 1, 100000).Cast<object>()));
            List<H> moved = searchHistory(Day, Day.AddDays(1), 1, 100000).Where(r => Key(r) == first).ToList();
            Assert.Equal(word, typeof(H).GetProperty(column).GetValue(moved.Single()));
            Assert.Single(filterHistory(word, moved, null));

            deleteHistory("'" + first + "'", out error);
            Assert.Equal(string.Empty, error);
            Assert.DoesNotContain(first, searchHistory(Day, Day.AddDays(1), 1, 100000).Select(Key));
            delete("'" + second + "'", out error);
            Assert.Equal(string.Empty, error);
            Assert.Empty(mine(search(Day, Day.AddDays(1), 1, 100000).Cast<object>()));
        }

        [Theory]
        [InlineData("violation_log_device")]
        [InlineData("violation_log_software")]
        [InlineData("violation_log_url")]
        [InlineData("unusual_log_device")]
        [InlineData("unusual_log_interfer")]
        [InlineData("unusual_log_watermark")]
        public void Logged_events_are_searched_filtered_moved_to_history_and_deleted(string kind)
        {
            var sgo = new security_group_organizationService();
            switch (kind)
            {
                case "violation_log_device":
                    { var l = new violation_log_deviceService(); var h = new violation_log_devicehistoryService();
                      Flow<violation_log_device, violation_log_device_history>("violation", kind, "id", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog); }
                    break;
                case "violation_log_software":
                    { var l = new violation_log_softwareService(); var h = new violation_log_softwarehistoryService();
                      Flow<violation_log_software, violation_log_software_history>("violation", kind, "path", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog); }
                    break;
                case "violation_log_url":
                    { var l = new violation_log_urlService(); var h = new violation_log_urlhistoryService();
                      Flow<violation_log_url, violation_log_url_history>("violation", kind, "browser_version", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog);
                      // A row already in a history table fails the move, and the live rows stay.
                      string key = Event("violation", Serial(Db.Computer("cpu", "os", "sp", 0)), "", Day, kind, ("url_address", "u")), error;
                      Db.Insert("violation_log_url_history", ("violation_log_key", key), ("url_address", "u"));
                      l.TransferLog("'" + key + "'", out error);
                      Assert.NotEqual(string.Empty, error);
                      Assert.Contains(key, l.Search(Day, Day.AddDays(1), 1, 100000, Admin, Lng).Select(v => v.violation_log_key)); }
                    break;
                case "unusual_log_device":
                    { var l = new unusual_log_deviceService(); var h = new unusual_log_devicehistoryService();
                      Flow<unusual_log_device, unusual_log_device_history>("unusual", kind, "deviceid", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog); }
                    break;
                case "unusual_log_interfer":
                    { var l = new unusual_log_interferService(); var h = new unusual_log_interferhistoryService();
                      Flow<unusual_log_interfer, unusual_log_interfer_history>("unusual", kind, "levels", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog); }
                    break;
                default:
                    { var l = new unusual_log_watermarkService(); var h = new unusual_log_watermarkhistoryService();
                      Flow<unusual_log_watermark, unusual_log_watermark_history>("unusual", kind, "filename", (b, e, s, n) => l.Search(b, e, s, n, Admin, Lng), l.FilterData, l.TransferLog, l.DeleteLog, (b, e, s, n) => h.Search(b, e, s, n, Admin, sgo, Lng), h.FilterData, h.DeleteLog); }
                    break;
            }
        }

        [Fact]
        public void Search_shows_a_page_of_the_organizations_the_user_sees()
        {
            string org = Db.Org("Seen"), user = Db.User("auditor", org);
            Db.Grant(user, org);
            string seenPc = Db.Computer("cpu", "os", "sp", 0), hiddenPc = Db.Computer("cpu", "os", "sp", 0);
            Db.Run(string.Format("update belbetra set organization_key='{0}' where computer_guid='{1}'", org, seenPc));
            DateTime day = Day.AddDays(new Random().Next(1, 3000));
            var keys = new[] { Serial(seenPc), Serial(seenPc), Serial(hiddenPc) }.Select((s, i) => Event("violation", s, "", day.AddMinutes(i), "violation_log_url", ("url_address", "u"))).ToList();
            var service = new violation_log_urlService();
            Assert.Equal(keys.Take(2).OrderBy(k => k), service.Search(day, day.AddDays(1), 1, 100, user, Lng).Select(v => v.violation_log_key).OrderBy(k => k));
            Assert.Equal(2, service.Search(day, day.AddDays(1), 2, 3, Admin, Lng).Count);
            Assert.Empty(service.Search(day, day.AddDays(1), 1, 100, "", Lng));

            // Unusual events are filtered by the organization stored with the event.
            string serial = Serial(hiddenPc);
            string seen = Event("unusual", serial, org, day, "unusual_log_watermark", ("filename", "a.doc"));
            Event("unusual", serial, Db.NewKey(), day, "unusual_log_watermark", ("filename", "b.doc"));
            Assert.Equal(new[] { seen }, new unusual_log_watermarkService().Search(day, day.AddDays(1), 1, 100, user, Lng).Select(u => u.unusual_log_key));
        }

        [Fact]
        public void Select_items_named_the_TSql_way_are_named_with_AS()
        {
            Assert.Equal("SELECT a, CASE k WHEN '1' THEN N'x' ELSE '' END AS status_name, (SELECT COUNT(*) AS n FROM u) AS c FROM t",
                DataAccessLayer.TSqlToMySql("SELECT a, status_name = CASE k WHEN '1' THEN N'x' ELSE '' END, c = (SELECT n = COUNT(*) FROM u) FROM t", true));
            foreach (string sql in new[] { "SELECT a = 1 AS same FROM t WHERE b = 2", "UPDATE t SET a = 1", "SELECT @v = 1", "SELECT 'a = b' FROM t" })
                Assert.Equal(sql, DataAccessLayer.TSqlToMySql(sql, true));
        }

        [Fact]
        public void A_key_list_that_breaks_the_statement_comes_back_as_the_error()
        {
            string error;
            new violation_log_deviceService().DeleteLog("'unclosed", out error);
            Assert.NotEmpty(error);
            new unusual_log_interferhistoryService().DeleteLog("not-a-guid", out error);
            Assert.NotEmpty(error);
        }

        private static string Range(DateTime day)
        {
            return day.ToString("yyyyMMdd") + day.ToString("yyyyMMdd");
        }

        public static IEnumerable<object[]> Summaries()
        {
            var jobs = new Dictionary<string, Func<string, DataTable>>
            {
                { "statics_appusage", new statics_AppusageServices().getAppusageData }, { "statics_consolelog", new statics_ConsolelogServices().getConsolelogData },
                { "statics_fileaudit", new statics_FileauditServices().getFileauditData }, { "statics_imlog", new statics_ImlogServices().getImlogData },
                { "statics_patchlog", new statics_PatchlogServices().getPatchlogData }, { "statics_printlog", new statics_PrintlogServices().getPrintlogData },
                { "statics_software_change", new statics_SoftwareChangeServices().getSoftwareChangeData }, { "statics_system_change", new statics_SystemChangeServices().getSystemChangeData },
                { "statics_url", new statics_UrlServices().getUrlData }, { "statics_warranty", new statics_WarrantyServices().getWarrantyData },
            };
            return jobs.Select(j => new object[] { j.Key, j.Value });
        }

        [Theory]
        [MemberData(nameof(Summaries))]
        public void Daily_statistics_of_the_range_are_read_with_their_day(string table, Func<string, DataTable> summary)
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000));
            Db.Insert(table, ("audit_date", day.ToString("yyyyMMdd")));
            Db.Insert(table, ("audit_date", day.AddDays(1).ToString("yyyyMMdd")));
            DataRow row = summary(Range(day)).Rows.Cast<DataRow>().Single();
            Assert.Equal(day.ToString("MM/dd"), row["faudit_date"]);
            if (table == "statics_software_change") Assert.True(row.Table.Columns.Contains("SOFTWARE_CHANGE_TYPE_ADD"));
        }

        /// <summary>
        /// A row of the log table with a new key; its key.
        /// </summary>
        private static string Row(string table, params (string, object)[] values)
        {
            string key = Db.NewKey();
            Db.Insert(table, new[] { (table == "imlog" || table == "appusage" ? "serial" : table + "_key", (object)key) }.Concat(values).ToArray());
            return key;
        }

        /// <summary>
        /// The detail holds the one row, with its key and the columns' values.
        /// </summary>
        private static void Shows(DataTable detail, string key, params (string column, object value)[] columns)
        {
            DataRow row = detail.Rows.Cast<DataRow>().Single();
            Assert.Contains(key, row.ItemArray);
            Assert.Equal(columns.Select(c => c.value), columns.Select(c => row[c.column]));
        }

        [Fact]
        public void Statistics_details_show_the_logs_of_the_range_formatted()
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000)).AddHours(13).AddMinutes(5).AddSeconds(9), next = day.AddDays(1);
            string range = Range(day), date = day.ToString("yyyy/MM/dd"), time = day.ToString("HH:mm:ss");
            Func<DateTime, string> stamp = at => at.ToString("yyyyMMddHHmmss"), ymd = at => at.ToString("yyyyMMdd"), hms = at => at.ToString("HHmmss");

            string key = Row("print_log", ("print_time", stamp(day)));
            Row("print_log", ("print_time", stamp(next)));
            Shows(new statics_PrintlogServices().getPrintlogDetailData(range), key, ("faudit_date", date), ("faudit_time", time));

            key = Row("url_audit", ("audit_date", ymd(day)), ("audit_time", hms(day)));
            Row("url_audit", ("audit_date", ymd(next)), ("audit_time", hms(day)));
            Shows(new statics_UrlServices().getUrlDetailData(range), key, ("faudit_date", date), ("faudit_time", time));

            var patches = new statics_PatchlogServices();
            key = Row("patch_log", ("audit_date", ymd(day)), ("audit_time", hms(day)));
            Row("patch_log", ("audit_date", ymd(next)), ("audit_time", hms(day)));
            Shows(patches.getPatchlogDetailData(range), key, ("faudit_date", date), ("faudit_time", time));
            Row("patch_log_detail", ("patch_log_key", key), ("patch_name", "KB1"));
            Shows(patches.getPatchlogDetailItem(key), key, ("patch_name", "KB1"));
            Shows(patches.getPatchlogDetailItem(new List<string> { key, "other" }), key, ("patch_name", "KB1"));

            var im = new statics_ImlogServices();
            key = Row("imlog", ("starttime", stamp(day)), ("endtime", stamp(day.AddMinutes(1))), ("records", "it's me"));
            Row("imlog", ("starttime", stamp(next)), ("endtime", stamp(next)));
            Shows(im.getImlogDetailData(range), key, ("fstarttime", date + " " + time));
            Assert.Equal("it's me", im.GetRecordsByItemKey(key));
            Assert.Equal("", im.GetRecordsByItemKey("none"));
        }

        [Fact]
        public void Statistics_details_by_series_show_only_the_chosen_series()
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000));
            string range = Range(day), date = day.ToString("yyyyMMdd");

            string key = Row("files_audit_log", ("affect_date", date), ("affect_time", "080000"), ("audit_action", "Create"));
            Row("files_audit_log", ("affect_date", date), ("affect_time", "080000"), ("audit_action", "Rename"));
            Shows(new statics_FileauditServices().getFileauditDetailData(range, new[] { "auditadd", "auditdel" }), key, ("faffect_time", "08:00:00"));

            key = Row("system_change", ("audit_date", date), ("audit_time", "080000"), ("change_type", "CPU"));
            Row("system_change", ("audit_date", date), ("audit_time", "080000"), ("change_type", "USB ADD"));
            Shows(new statics_SystemChangeServices().getSystemChangeDetailData(range, new[] { "cpu", "memory" }), key, ("faudit_date", day.ToString("yyyy/MM/dd")));

            key = Row("software_change", ("change_date", date), ("change_time", "080000"), ("change_type", "SOFTWARE_CHANGE_TYPE_ADD"));
            Row("software_change", ("change_date", date), ("change_time", "080000"), ("change_type", "SOFTWARE_CHANGE_TYPE_REMOVE"));
            var names = new Dictionary<string, string> { { "SOFTWARE_CHANGE_TYPE_ADD", "Added" }, { "SOFTWARE_CHANGE_TYPE_REMOVE", "Removed" } };
            Shows(new statics_SoftwareChangeServices().getSoftwareChangeDetailData(range, new[] { "software_change_type_add" }, names), key, ("fchange_type", "Added"));
        }

        [Fact]
        public void Console_log_details_name_the_change_and_the_operation()
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000));
            string type = manage_changeService.CONSOLE_LOG_CHANGE_TYPE_AP_LIST, operate = manage_changeService.CONSOLE_LOG_CHANGE_TYPE_COMMON_DELETE;
            string key = Row("manage_change", ("login_id", "op"), ("change_type", type), ("operate", operate), ("inventory_change_date", day.ToString("yyyyMMdd")), ("manage_change_time", "235958"));
            var names = new BelbeTra.Common.ConsoleOperate().ConsoleOperateItems.ToDictionary(i => i.ItemKey, i => "[" + i.ItemKey + "]");
            var service = new statics_ConsolelogServices();
            Shows(service.getConsolelogDetailData(Range(day), names), key, ("fauditdate", day.ToString("yyyy/MM/dd")), ("faudittime", "23:59:58"), ("fchange_type", "[" + type + "]"), ("foperate", "[" + operate + "]"));
            Shows(service.getConsolelogDetailDataByKey(key, names), key, ("login_id", "op"));
        }

        [Fact]
        public void App_usage_detail_names_each_computer_once_a_day_with_its_organization()
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000));
            string org = Db.Org("Users of apps"), guid = Db.Computer("cpu", "os", "sp", 0), serial = Serial(guid);
            Db.Run(string.Format("update belbetra set organization_key='{0}' where computer_guid='{1}'", org, guid));
            foreach (string time in new[] { "090000", "100000" })
                Row("appusage", ("belbetra_serial", serial), ("uses_date", day.ToString("yyyyMMdd") + time));
            Shows(new statics_AppusageServices().getAppusageDetailData(Range(day)), guid, ("faudit_date", day.ToString("yyyy/MM/dd")), ("org_name", "Users of apps"));
        }

        [Fact]
        public void Warranty_detail_shows_assets_whose_warranty_ends_in_the_range()
        {
            DateTime day = new DateTime(2100, 1, 1).AddDays(new Random().Next(0, 300000));
            string org = Db.Org("Keepers"), user = Db.User("keeper", org), pc = Serial(Db.Computer("cpu", "os", "sp", 0)), type = Db.NewKey();
            Db.Insert("product_type", ("product_type_key", type), ("product_type_name", "Laptop"));
            string asset = Db.NewKey(), other = Db.NewKey();
            Db.Insert("assets", ("asset_key", asset), ("equipment_name", "Book"), ("equipment_type_key", type), ("custodian_userkey", user), ("belbetra_serial", pc),
                ("warranty", day.ToString("yyyyMMdd")), ("status_key", "ASSET_STATUS_IDLE"));
            Db.Insert("computer_relation", ("asset_key", asset), ("belbetra_serial", pc));
            Db.Insert("assets", ("asset_key", other), ("custodian_orgkey", org), ("warranty", day.ToString("yyyyMMdd")), ("status_key", "custom"));
            Db.Insert("assets", ("asset_key", Db.NewKey()), ("warranty", day.AddDays(1).ToString("yyyyMMdd")));

            var rows = new statics_WarrantyServices().getWarrantyDetailData(Range(day)).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { asset, other }.OrderBy(k => k), rows.Select(r => r["asset_key"].ToString()).OrderBy(k => k));
            DataRow row = rows.Single(r => r["asset_key"].ToString() == asset);
            string computer = SQL.getDAL().GetRecord(string.Format("select computername from belbetra where serial='{0}'", pc)).Single();
            Assert.Equal(new object[] { "Laptop", day.ToString("yyyy/MM/dd"), "Keepers", "Keepers", computer, computer, "閒置" },
                new[] { row["product_type_name"], row["fwarranty"], row["org_name"], row["disaplay_name"], row["relatedComputer"], row["attachedComputer"], row["status_name"] });
            row = rows.Single(r => r["asset_key"].ToString() == other);
            Assert.Equal(new object[] { "Keepers", "", "" }, new[] { row["org_name"], row["disaplay_name"], row["status_name"] });
        }
    }
}
