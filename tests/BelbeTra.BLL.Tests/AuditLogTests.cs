using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using BelbeTra.DAL;
using BelbeTra.Entity;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The audit logs the agents write and their history tables: listing, search by date and
    /// organization rights, filtering, deleting and moving rows to the history.
    /// </summary>
    public class AuditLogTests
    {
        private static readonly string Day = DateTime.Today.ToString("yyyyMMdd");
        private static readonly DateTime From = DateTime.Today, To = DateTime.Today.AddDays(1).AddSeconds(-1);
        private static readonly BelbeTraLibrary.Languages Lng = new BelbeTraLibrary.Languages();
        private static readonly security_group_organizationService Sgo = new security_group_organizationService();
        private const string Admin = "administrator_user_key";

        private static string NewTag()
        {
            return "Tag" + Db.NewKey().Substring(0, 8);
        }

        private static string Table(string service)
        {
            string name = service.Split(':')[0].Replace("Service", "");
            return name == "netflow_log_All" ? (service.EndsWith(":SearchHis") ? "netflowlog_history" : "netflowlog")
                : name == "patch_log_All" ? "patch_log" : name == "unshutdown_audit_log" ? "log_unshutdown_computer" : name;
        }

        private static string KeyProperty(string service)
        {
            string table = Table(service);
            return table.StartsWith("netflowlog") ? table + "_key"
                : new[] { "appusage", "web_upload", "log_unshutdown", "imlog" }.Any(table.StartsWith) ? "serial" : table + "_key";
        }

        /// <summary>
        /// One row of the service's log for the organization, its custodian and computer name the tag; its key.
        /// </summary>
        private static string Seed(string service, string org, string tag)
        {
            string key = Db.NewKey(), table = Table(service), t14 = Day + "120000";
            bool serial = KeyProperty(service) == "serial" || table.StartsWith("netflowlog");
            var values = new List<(string, object)> {
                (serial ? "serial" : table + "_key", key), (table.StartsWith("appusage") || table.StartsWith("web_upload") ? "organization_key" : "org_key", org),
                ("custodian", tag), (table == "log_unshutdown_computer" || table == "patch_log" ? "computername" : "computer_name", tag) };
            string extra = table.StartsWith("appusage") ? "process=p.exe;uses_date=@T;isgreensoftware=Y" : table.StartsWith("netflowlog") ? "start_datetime=@T"
                : table.StartsWith("print_log") ? "print_time=@T;total_pages=3;printer_name=HP" : table == "log_unshutdown_computer" ? "belbetra_serial=pc1;smartping_datetime=@T"
                : table.StartsWith("software") ? "change_date=@D;change_time=120000;change_type=SOFTWARE_CHANGE_TYPE_ADD" : table.StartsWith("web_upload") ? @"audit_date=@T000;filepath=C:\up\plan.docx"
                : table.StartsWith("files_audit") ? "affect_date=@D;affect_time=120000;affect_file=a.txt;audit_action=auditadd"
                : table.StartsWith("imlog") ? "starttime=@T;endtime=@D120030;title=@G;records=hello @G\r\nbye;loginid=ann;belbetra_serial=pc1;imname=QQ2012"
                : "audit_date=@D;audit_time=120000;" + (table.StartsWith("system_audit") ? "ip_address=1.2.3.4" : table == "patch_log" ? "os_type=1" : "change_type=CPU");
            values.AddRange(extra.Split(';').Select(v => (v.Split('=')[0], (object)v.Split('=')[1].Replace("@T", t14).Replace("@D", Day).Replace("@G", tag))));
            Db.Insert(table, values.ToArray());
            if (table.StartsWith("netflowlog")) Db.Insert("netflowlog_detail", ("serial", Db.NewKey()), ("netflowlog_key", key), ("nic", "eth0"), ("flow_in", 5L));
            if (table == "patch_log") Db.Insert("patch_log_detail", ("patch_log_detail_key", Db.NewKey()), ("patch_log_key", key), ("patch_name", "KB1"));
            return key;
        }

        /// <summary>
        /// A row in an organization the new user may see and one in another; the first one's key.
        /// </summary>
        private static string SeedSeenAndHidden(string service, string tag, out string user)
        {
            string seen = Db.Org("Seen");
            user = Db.User("auditor", seen);
            Db.Grant(user, seen);
            Seed(service, Db.Org("Hidden"), tag);
            return Seed(service, seen, tag);
        }

        private static object Service(string service)
        {
            return Activator.CreateInstance(typeof(BaseService).Assembly.GetType("BelbeTra.BLL." + service.Split(':')[0]));
        }

        /// <summary>
        /// Calls the method with the values a host hands it: today as the range, rows 1 to 100000,
        /// the user, keys and strings by their parameter names.
        /// </summary>
        private static object Call(object service, MethodInfo method, string user, string key = null, string tag = null, string column = "computer_name")
        {
            object[] args = method.GetParameters().Select(p =>
                p.ParameterType == typeof(DateTime) ? (object)(p.Position == 0 ? From : To)
                : p.ParameterType == typeof(long) ? (object)(p.Name.StartsWith("star") ? 1L : 100000L)
                : p.ParameterType == typeof(security_group_organizationService) ? Sgo
                : p.ParameterType == typeof(BelbeTraLibrary.Languages) ? Lng
                : p.ParameterType == typeof(IList<object>) ? new List<object> { key }
                : p.ParameterType == typeof(string[]) ? new[] { "Removed", "Added" }
                : p.ParameterType == typeof(string) ? (object)(p.Name == "mUserKey" ? user : p.Name == "column" || p.Name == "columns" ? column
                    : p.Name == "keyWord" ? tag : p.Name == "orgAuth" || p.Name == "strOrgAuth" ? SecurityBase.org_auth(user, false, "", "org_key") : key ?? "")
                : null).ToArray();
            return method.Invoke(service, args);
        }

        private static IList Search(string service, string user)
        {
            string name = service.Contains(":") ? service.Split(':')[1] : "Search";
            object s = Service(service);
            return (IList)Call(s, s.GetType().GetMethods().Single(m => m.Name == name && m.ReturnType.IsGenericType && m.GetParameters().Length > 4), user);
        }

        private static List<object> Tagged(IEnumerable rows, string tag)
        {
            return rows.Cast<object>().Where(r => (string)r.GetType().GetProperty("custodian").GetValue(r) == tag).ToList();
        }

        private static string Key(object row, string service)
        {
            return row.GetType().GetProperty(KeyProperty(service)).GetValue(row).ToString();
        }

        [Theory]
        [InlineData("select substring (r, 0, charindex(char(13)+char(10), r)) as s from t", "select SUBSTRING(r, 1, (LOCATE(CONCAT(char(13), char(10)), r)) - 1) as s from t")]
        [InlineData("select charindex('a', b, 2), NCHAR(9) + x, CAST(y AS CHAR(3)) from t", "select LOCATE('a', b, 2), CONCAT(NCHAR(9), x), CAST(y AS CHAR(3)) from t")]
        [InlineData("order by (l.audit_date+audit_time) desc, total_pages + flow_in, audit_date + 1", "order by (CONCAT(l.audit_date, audit_time)) desc, total_pages + flow_in, audit_date + 1")]
        public void Translates_the_tsql_of_the_logs(string tsql, string mysql)
        {
            Assert.Equal(mysql, BelbeTraSystem.Data.DataAccessLayer.TSqlToMySql(tsql, true));
        }

        [Fact]
        public void Logs_are_listed_newest_first_across_days()
        {
            string tag = NewTag(), older = Db.NewKey(), newer = Db.NewKey();
            Db.Insert("url_audit", ("url_audit_key", older), ("computer_name", tag), ("audit_date", DateTime.Today.AddDays(-1).ToString("yyyyMMdd")), ("audit_time", "235959"));
            Db.Insert("url_audit", ("url_audit_key", newer), ("computer_name", tag), ("audit_date", Day), ("audit_time", "000001"));
            var rows = new url_auditService().GetUrlAudits("computer_name", tag, "").Rows.Cast<DataRow>();
            Assert.Equal(new[] { newer, older }, rows.Select(r => r["url_audit_key"].ToString()));
        }

        public static IEnumerable<object[]> Listed()
        {
            return new[] { "url_auditService", "url_audit_historyService", "system_audit_logService", "system_audit_log_historyService", "system_changeService",
                "system_change_historyService", "software_changeService", "software_change_historyService", "print_logService", "print_log_historyService",
                "files_audit_logService", "files_audit_log_historyService", "unshutdown_audit_logService", "imlogService", "imlog_historyService" }.Select(s => new object[] { s });
        }

        [Theory]
        [MemberData(nameof(Listed))]
        public void Logs_are_listed_by_keyword_read_by_key_and_deleted(string service)
        {
            string tag = NewTag(), user, key = SeedSeenAndHidden(service, tag, out user);
            object s = Service(service);
            MethodInfo list = s.GetType().GetMethods().SingleOrDefault(m => m.Name.StartsWith("Get") && m.ReturnType == typeof(DataTable) && m.GetParameters().Length >= 3);
            MethodInfo one = s.GetType().GetMethods().SingleOrDefault(m => m.Name.StartsWith("Get") && m.ReturnType.Name.StartsWith("IList"));
            MethodInfo delete = s.GetType().GetMethods().Single(m => m.Name == "Delete");

            string column = service.StartsWith("unshutdown") ? "computername" : "computer_name";
            if (list != null)
            {
                DataRow row = ((DataTable)Call(s, list, user, null, tag.Substring(2), column)).Rows.Cast<DataRow>().Single();
                Assert.Equal(key, row[0].ToString());
                if (service.StartsWith("software")) Assert.Equal("Added", row["change_type"]);
                if (service.StartsWith("imlog")) Assert.Equal("hello " + tag, row["records_sub"]);
            }
            if (one != null)
            {
                Assert.Equal(key, Key(((IEnumerable)Call(s, one, user, key)).Cast<object>().Single(), service));
            }
            Assert.Equal(1, Call(s, delete, user, key));
            if (list != null) Assert.Empty(((DataTable)Call(s, list, user, null, tag, column)).Rows);
            Assert.Single(Tagged(Search(service, Admin), tag));
        }

        /// <summary>
        /// The value of each row the test passes, read to the end and closed.
        /// </summary>
        private static List<string> Read(DbDataReader rows, Func<DbDataReader, bool> test, Func<DbDataReader, object> value)
        {
            var values = new List<string>();
            using (rows)
                while (rows.Read()) if (test(rows)) values.Add(value(rows).ToString());
            return values;
        }

        private static int Count(string table, string column, string key)
        {
            var dal = BelbeTraSystem.Data.SQL.getDAL();
            return dal.ExecuteScalar_Int("select count(*) from " + table + " where " + column + " = @k", new List<DbParameter> { dal.CreateParameter("@k", key) });
        }

        private static int Run(object service, string method, string keys)
        {
            object[] args = { keys, null };
            int count = (int)service.GetType().GetMethod(method, new[] { typeof(string), typeof(string).MakeByRefType() }).Invoke(service, args);
            Assert.Equal("", args[1]);
            return count;
        }

        [Theory]
        [InlineData("files_audit_logService", "Transfor_file_change", "Deletefiles_audit_log", "files_audit_log_historyService", "Deletefiles_audit_log_history")]
        [InlineData("system_audit_logService", "Transfor_sysem_audit_log", "Deletesysem_audit_log", "system_audit_log_historyService", "Deletesysem_audit_log_history")]
        [InlineData("system_changeService", "Transfor_system_change", "DeleteSystem_changes", "system_change_historyService", "DeleteSystem_change_history")]
        [InlineData("web_upload_backup_logService", "Transfer", "Delete", "web_upload_backup_log_historyService", "Delete")]
        public void Rows_move_to_the_history_and_are_deleted(string service, string transfer, string delete, string historyService, string historyDelete)
        {
            string tag = NewTag(), org = Db.Org("Moved");
            string moved = Seed(service, org, tag), kept = Seed(service, org, tag);
            object live = Service(service), history = Service(historyService);

            Assert.Equal(2, Run(live, transfer, moved));
            Assert.Equal(kept, Key(Tagged(Search(service, Admin), tag).Single(), service));
            object row = Tagged(Search(historyService, Admin), tag).Single();
            Assert.Equal(moved, Key(row, historyService));
            if (service.StartsWith("web")) Assert.Equal("docx", ((web_upload_backup_log_history)row).fileextension);
            if (service.StartsWith("files")) Assert.Equal("Create", ((files_audit_log_history)row).audit_action_lng);

            Assert.Equal(1, Run(history, historyDelete, moved));
            Assert.Equal(1, Run(live, delete, kept));
            Assert.Empty(Tagged(Search(service, Admin), tag));
            Assert.Empty(Tagged(Search(historyService, Admin), tag));
        }

        [Fact]
        public void Network_flows_move_to_the_history_and_headers_without_detail_are_deleted()
        {
            string tag = NewTag(), org = Db.Org("Flows");
            string moved = Seed("netflow_log_AllService", org, tag), bare = Db.NewKey(), error;
            Db.Insert("netflowlog", ("serial", bare), ("custodian", tag), ("start_datetime", Day + "120000"));
            var service = new netflow_log_AllService();

            Assert.Equal(2, service.LogTransfor("'" + moved + "'", out error));
            Assert.Equal("", error);
            netflow_log_All flow = Tagged(service.SearchHis(From, To, 1, 100, Admin, Sgo, Lng), tag).Cast<netflow_log_All>().Single();
            Assert.Equal(new object[] { moved, "eth0", 5L }, new object[] { flow.netflowlog_history_key, flow.nic, flow.flow_in });
            using (Trans tran = new Trans())
            {
                Assert.True(service.DelLog(bare, tran).iValue >= 1);
                Assert.Equal(1, service.DelLogDetail(flow.netflowlog_history_detail_key, tran).iValue);
                Assert.True(service.DelLogHis(moved, tran).iValue >= 1);
                tran.Commit();
            }
            Assert.Equal(0, Count("netflowlog", "serial", bare) + Count("netflowlog_history", "serial", moved) + Count("netflowlog_detail", "netflowlog_key", moved));
        }

        [Fact]
        public void Program_names_and_their_windows_are_listed()
        {
            string process = "P" + Db.NewKey().Substring(0, 8) + ".exe";
            Db.Insert("appusage", ("serial", Db.NewKey()), ("process", process), ("windowcaption", "Editor"), ("description", "Text"), ("uses_date", Day + "120000"));
            var usage = new appusageService();
            var history = new appusage_historyService();
            Assert.Contains(process, usage.GetProcessForListCID024().Rows.Cast<DataRow>().Select(r => r["process"]));
            Assert.Contains(process, history.GetProcessForListCID024().Rows.Cast<DataRow>().Select(r => r["process"]));
            Assert.Equal("Editor", usage.GetAppusageList("none.exe','" + process, null).Single().windowcaption);
            Assert.Equal("Text", history.GetAppusageList(process, null).Single().description);
            Assert.Empty(history.GetAppusageList(null, null));
        }

        [Fact]
        public void Audited_mails_and_their_attachments_are_searched_and_deleted()
        {
            string tag = NewTag();
            Guid mail = Guid.NewGuid();
            Db.Insert("email_audit", ("email_audit_key", mail.ToString()), ("received_date", Day + "093000"), ("email_from", "a@b.c"), ("email_subject", tag));
            Db.Insert("email_audit_attach", ("email_audit_attach_key", Db.NewKey()), ("email_audit_key", mail.ToString()), ("attach_name", "a.pdf"), ("attach_file", "%PDF"));
            var mails = new email_auditService();
            var attachments = new email_audit_attachService();
            Assert.Equal(new[] { mail.ToString() }, Read(mails.Search(From, To, Admin), r => r["email_subject"].ToString() == tag, r => r["email_audit_key"]));
            Assert.Equal(new[] { "a.pdf:%PDF" }, Read(attachments.Search(mail, Admin), r => true, r => r["attach_name"] + ":" + System.Text.Encoding.ASCII.GetString((byte[])r["attach_file"])));
            using (Trans tran = new Trans())
            {
                Assert.Equal(0, mails.Delete(new List<Guid>(), tran).iValue);
                Assert.Equal(1, attachments.Delete(new List<Guid> { mail, Guid.NewGuid() }, tran).iValue);
                Assert.Equal(1, mails.Delete(new List<Guid> { mail }, tran).iValue);
                tran.Commit();
            }
        }

        [Fact]
        public void Conversations_are_searched_by_word_read_moved_to_the_history_and_deleted()
        {
            string tag = NewTag(), org = Db.Org("Chats"), key = Seed("imlogService", org, tag), other = Db.NewKey();
            Db.Insert("imlog", ("serial", other), ("org_key", org), ("custodian", tag), ("starttime", Day + "130000"), ("endtime", Day + "130010"), ("title", tag), ("records", "hi"), ("loginid", "bob"), ("belbetra_serial", "pc2"), ("imname", "Skype"));
            var live = new imlogService();
            Assert.Equal("hello " + tag + "\r\nbye", live.GetRecordsBySerial(key));
            List<imlog> found = Tagged(live.Search(From, To, "nothing, " + tag.ToLower(), 1, 100, Admin, Sgo, Lng), tag).Cast<imlog>().ToList();
            Assert.Equal(new object[] { "QQ", 30L, Day + "120000" }, new object[] { found.Single().imname, found[0].TIMEDIFF, found[0].CHATDATE });
            Assert.Same(found, live.FilterData("x", found, null));
            Assert.Equal(new[] { key }, Tagged(live.Search_pivot(From, To, tag, 1, 100, Admin, Sgo, Lng), tag).Select(r => ((imlog)r).serial));
            Assert.Equal(new[] { "ann/30" }, Read(live.Search(From, To, tag, Admin, Sgo, Lng), r => r["custodian"].ToString() == tag, r => r["loginid"] + "/" + r["TIMEDIFF"]));
            Assert.Equal(new[] { "QQ2012" }, Read(live.SearchIMDetail(From, To, "pc1", "ann", tag, Admin, Sgo, Lng), r => true, r => r["imname"]));

            Assert.Equal(2, live.Transfor_IMlog(From, To, "pc1", "ann", tag));
            var history = new imlog_historyService();
            Assert.Equal("", history.GetRecordsBySerial(other));
            List<imlog_history> moved = Tagged(history.Search(From, To, tag, 1, 100, Admin, Sgo, Lng), tag).Cast<imlog_history>().ToList();
            Assert.Equal("pc1", moved.Single().belbetra_serial);
            Assert.Same(moved, history.FilterData("x", moved, null));
            Assert.Equal(new[] { "hello " + tag + "\r\nbye" }, Read(history.SearchIMDetail(From, To, "pc1", "ann", tag, Admin, Sgo, Lng), r => true, r => r["records"]));
            Assert.Equal(1, history.DeleteIMLog_history(From, To, "pc1','pc9", "ann','x", tag + "','y"));
            Db.Insert("imlog", ("serial", key), ("starttime", Day + "120000"), ("title", tag), ("loginid", "ann"), ("belbetra_serial", "pc1"));
            Assert.Equal(2, live.DeleteIMLog(From, To, "pc1','pc2", "ann','bob", tag + "','" + tag));
            Assert.Equal(0, Count("imlog", "custodian", tag) + Count("imlog_history", "custodian", tag));
        }

        [Fact]
        public void Agent_setups_and_removals_are_searched_with_their_files()
        {
            string tag = NewTag(), t14 = Day + "120000";
            Db.Insert("agent_itremove", ("serial", Db.NewKey()), ("computername", tag), ("auditdate", t14));
            DataRow removed = new itremoveService().Search(From, To).Select("computername = '" + tag + "'").Single();
            Assert.Equal(new[] { Day, "120000" }, new[] { removed["audit_date"], removed["audit_time"] });
            var urls = new List<url_audit> { new url_audit { computer_name = tag }, new url_audit { url_title = "other" } };
            Assert.Single(new itremoveService().FilterData(tag.ToLower(), urls, null));

            Db.Insert("agent_filelist", ("serial", Db.NewKey()), ("filename", tag + ".msi"));
            Db.Insert("agent_column_index", ("fileid", "f" + tag), ("module", "A01"), ("filename", tag + ".dll"));
            Assert.Single(new itsetupService().getAgentColumnIndex().Select("filename = '" + tag + ".dll'"));
            foreach (string suffix in new[] { "", "_history" })
            {
                string setup = Db.NewKey();
                Db.Insert("agent_itsetup" + suffix, ("serial", Db.NewKey()), ("computername", tag), ("auditdate", t14), ("fileinfo", "x"), ("new_version", "2.0"));
                Db.Insert("agent_itsetup" + suffix, ("serial", setup), ("computername", tag), ("auditdate", t14), ("itsetup_name", "Agent " + tag));
                Db.Insert("agent_itsetup_fileinfo" + suffix, ("serial", Db.NewKey()), ("agent_itsetup_key", setup), ("module", "A04-01"), ("finfo", "setup.exe"));
                object service = Service("itsetup" + suffix + "Service");
                Func<string, object[], object> call = (name, args) => service.GetType().GetMethod(name).Invoke(service, args);
                Assert.Equal("2.0", ((DataTable)call("Search", new object[] { From, To })).Select("computername = '" + tag + "'").Single()["new_version"]);
                Assert.Single(((DataTable)call("getFileList", null)).Select("filename = '" + tag + ".msi'"));
                IList setups = (IList)Call(service, service.GetType().GetMethod("SearchWithFileColumns"), Admin);
                object found = Assert.Single((IList)call("FilterData", new object[] { "agent " + tag.ToLower(), setups, null }));
                Assert.Equal(new[] { setup, "setup.exe", "" }, new[] { "serial", "module_a04_01", "f1001" }.Select(p => found.GetType().GetProperty(p).GetValue(found)));
                // Pages follow the audit time: the earlier row comes first, whatever its key.
                DateTime at = new DateTime(2001, 1, 1).AddSeconds(new Random().Next(300000000));
                Db.Insert("agent_itsetup" + suffix, ("serial", "z" + setup), ("computername", tag), ("auditdate", at.ToString("yyyyMMddHHmmss")));
                Db.Insert("agent_itsetup" + suffix, ("serial", "a" + setup), ("computername", tag), ("auditdate", at.AddSeconds(1).ToString("yyyyMMddHHmmss")));
                IList first = (IList)service.GetType().GetMethod("SearchWithFileColumns").Invoke(service, new object[] { at, at.AddSeconds(1), 1L, 1L, Admin, "", Sgo, Lng });
                Assert.Equal("z" + setup, first[0].GetType().GetProperty("serial").GetValue(first[0]));
            }
        }

        [Fact]
        public void Patch_logs_are_listed_with_their_patches()
        {
            string tag = NewTag(), key = Seed("patch_log_AllService", Db.Org("Patched"), tag);
            Db.Run(string.Format("update patch_log set unpatch_qty = 2 where patch_log_key = '{0}'", key));
            var logs = new patch_logService();
            Assert.Equal(key, logs.GetPatchLog("computername", tag, "1", "").Rows.Cast<DataRow>().Single()["patch_log_key"]);
            Assert.Empty(logs.GetPatchLog("computername", tag, "1", " and unpatch_qty > 2").Rows);
            Assert.Empty(logs.GetPatchLog("computername;", tag, "", "").Rows);
            DataRow patch = new patch_log_detailService().GetPatchLogDetail(key).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "KB1", 2 }, new[] { patch["patch_name"], patch["unpatch_qty"] });
        }

        [Fact]
        public void Printers_are_listed_with_their_departments()
        {
            string printer = "Printer " + Db.NewKey().Substring(0, 8), org = Db.Org("Print room");
            Db.Insert("print_log", ("print_log_key", Db.NewKey()), ("printer_name", printer), ("org_key", org));
            Db.Insert("print_log", ("print_log_key", Db.NewKey()), ("printer_name", printer), ("org_key", ""));
            var rows = new print_logService().GetAllOrganizationGroupForRptIAD058().Rows.Cast<DataRow>().Where(r => r["itemKey"].ToString() == printer)
                .Select(r => r["org_key"] + "=" + r["org_name"]).OrderBy(r => r).ToList();
            Assert.Equal(new[] { org + "=Print room", "unassigned=未歸屬部門" }.OrderBy(r => r), rows);
        }

        [Fact]
        public void Recent_documents_are_searched_with_their_computer_and_deleted()
        {
            string tag = NewTag(), key = Db.NewKey(), error;
            var dal = BelbeTraSystem.Data.SQL.getDAL();
            DataRow computer = dal.getTable("select serial, computername from belbetra where computer_guid = @k", dal.CreateParameter("@k", Db.Computer("cpu", "Windows 10", "", 0))).Rows[0];
            string other = Db.Org("Other"), stranger = Db.User("docs", other);
            Db.Grant(stranger, other);
            Db.Insert("recentlylog_history", ("serial", key), ("belbetra_serial", computer["serial"].ToString()), ("org_key", Db.Org("Docs")), ("custodian", tag), ("filename", "plan.docx"), ("filetime", Day + "120000"));
            var service = new recentdoc_log_historyAllService();
            Assert.Empty(service.FilterData(tag, service.Search(From, To, 1, 100000, stranger, Sgo, Lng), null));
            List<recentdoc_log_history_All> found = service.Search(From, To, 1, 100000, Admin, Sgo, Lng);
            recentdoc_log_history_All doc = Assert.Single(service.FilterData(tag, found, null));
            Assert.Equal(new[] { key, computer["computername"].ToString(), "未歸屬組織" }, new[] { doc.recentdoc_log_history_key, doc.computername, doc.organization_name });
            Assert.Equal(1, service.DelLog("'" + key + "', ", out error));
            Assert.Equal("", error);
        }

        [Fact]
        public void System_changes_are_written_to_the_history()
        {
            string tag = NewTag(), key = Db.NewKey();
            var history = new system_change_historyService();
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, history.Insert(new List<system_change_history> { new system_change_history { system_change_history_key = key, computer_name = tag, change_type = "Memory", audit_date = Day, audit_time = "120000", is_sent = "N" } }, tran));
                tran.Commit();
            }
            Assert.Equal("Memory", history.GetSystemChangeHistorys("computer_name", tag, "").Rows[0]["change_type"]);
        }

        public static IEnumerable<object[]> Searched()
        {
            return new[] { "appusageService", "appusage_historyService", "netflow_log_AllService", "netflow_log_AllService:SearchHis", "patch_log_AllService",
                "print_logService", "print_log_historyService", "software_changeService", "software_change_historyService", "system_audit_logService",
                "system_audit_log_historyService", "system_changeService", "system_change_historyService", "unshutdown_audit_logService", "url_auditService",
                "url_audit_historyService", "web_upload_backup_logService", "web_upload_backup_log_historyService", "files_audit_logService",
                "files_audit_log_historyService" }.Select(s => new object[] { s });
        }

        [Theory]
        [MemberData(nameof(Searched))]
        public void Logs_are_searched_by_date_and_organization_rights_and_filtered(string service)
        {
            string tag = NewTag(), user, key = SeedSeenAndHidden(service, tag, out user);

            IList found = Search(service, user);
            Assert.Equal(key, Key(Tagged(found, tag).Single(), service));
            Assert.Equal(2, Tagged(Search(service, Admin), tag).Count);

            object s = Service(service);
            MethodInfo filter = s.GetType().GetMethod("FilterData");
            IList into = (IList)Activator.CreateInstance(filter.GetParameters()[2].ParameterType);
            Assert.Single((IList)filter.Invoke(s, new object[] { tag.ToLower(), found, into }));
            Assert.Equal(key, Key(into[0], service));
            Assert.Same(found, filter.Invoke(s, new object[] { "", found, null }));

            // The paged search is closed to hosts (Obsolete as an error) but runs here; two of them
            // read another table (appusage, files_audit_log) and the history flows have none.
            MethodInfo paged = service.EndsWith(":SearchHis") ? null : s.GetType().GetMethod("SearchBySQLPageList");
            var pages = paged == null ? null : Tagged((IList)Call(s, paged, user), tag);
            if (pages != null && !service.StartsWith("appusage_history") && !service.StartsWith("unshutdown")) Assert.Equal(key, Key(pages.Single(), service));

            // The older reader searches give the same rows to the user.
            foreach (MethodInfo reader in s.GetType().GetMethods().Where(m => m.Name == "Search" && m.ReturnType == typeof(DbDataReader)))
            {
                Assert.Equal(new[] { key }, Read((DbDataReader)Call(s, reader, user), r => r["custodian"].ToString() == tag, r => r[0]));
            }

            // The files audit searches take a search condition, which narrows the rows.
            if (service.StartsWith("files_audit_log")) Assert.Empty(Tagged((IList)Call(s, s.GetType().GetMethods().Single(m => m.Name == "Search" && m.ReturnType.IsGenericType), Admin, " AND custodian <> '" + tag + "'"), tag));
        }
    }
}
