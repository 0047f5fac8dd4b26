using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The console's action log and its history, and the alert rules with their sending and receivers.
    /// </summary>
    public class ConsoleLogAndAlertTests
    {
        [Fact]
        public void Console_actions_are_logged_searched_moved_to_history_and_deleted()
        {
            manage_changeService log = manage_changeService.create();
            string login = "op-" + Db.NewKey().Substring(0, 6);
            string org = Db.Org("Logs");
            new BelbeTra.BLL.DAO.Users(Db.Adapter()) { users_key = Db.NewKey(), disaplay_name = "Op", system_login_id = login, org_key = org, isdelete = 0 }.Insert();
            log.LogConsoleAction(login, "C:\\Temp\\it's.txt", manage_changeService.CONSOLE_LOG_CHANGE_TYPE_AP_LIST, manage_changeService.CONSOLE_LOG_CHANGE_TYPE_COMMON_ADDNEW);
            log.LogConsoleAction(login, "second", manage_changeService.CONSOLE_LOG_CHANGE_TYPE_DENY_SETTING, manage_changeService.CONSOLE_LOG_CHANGE_TYPE_COMMON_DELETE);

            DataTable rows = log.GetManageChanges("login_id", login, "", new BelbeTra.Common.Language());
            Assert.Equal(2, rows.Rows.Count);
            DataRow first = rows.Rows.Cast<DataRow>().Single(r => r["operate"].ToString() == manage_changeService.CONSOLE_LOG_CHANGE_TYPE_COMMON_ADDNEW);
            Assert.Equal("C:\\Temp\\it's.txt", first["computer_guid"]);
            Assert.Equal(org, first["org_key"]);
            Assert.Equal("Application list", first["fchange_type"]);
            string key = first["manage_change_key"].ToString();

            List<manage_change> found = log.Search(DateTime.Today, DateTime.Today, 1, 100, "administrator_user_key", new security_group_organizationService(), new BelbeTraLibrary.Languages())
                .Where(m => m.login_id == login).ToList();
            Assert.Equal(2, found.Count);
            found.ForEach(m => m.operateValue = m.operate);
            Assert.Single(log.FilterData("COMMON_DELETE", found, null));
            Assert.Equal(key, log.GetManageChange(key, null).Single().manage_change_key);
            Assert.Contains(login, log.GetManage_ChangeCID042().Rows.Cast<DataRow>().Select(r => r["login_id"].ToString()));
            Assert.Equal(2, log.GetManage_ChangeTypeCID042(login).Rows.Count);
            Assert.Equal("新增", log.GetManage_ChangeActionCID042(login, manage_changeService.CONSOLE_LOG_CHANGE_TYPE_AP_LIST).Rows[0]["active"]);

            string error;
            Assert.Equal(2, log.Transfor_manage_change(key, out error));
            Assert.Empty(log.GetManageChange(key, null));
            var history = new manage_change_log_historyService();
            Assert.Equal(key, history.GetManageChangeLogHistorys("login_id", login, "", new BelbeTra.Common.Language()).Rows[0]["manage_change_log_history_key"]);
            List<manage_change_log_history> moved = history.Search(DateTime.Today, DateTime.Today, 1, 10, "administrator_user_key", new security_group_organizationService(), null)
                .Where(h => h.login_id == login).ToList();
            Assert.Single(moved);
            Assert.Single(history.FilterData(login.ToUpper(), moved, null));
            Assert.Equal(1, history.Deletemanage_change_log_history(key, out error));
            Assert.Equal(0, history.Delete(new List<object> { key }));

            string other = log.GetManageChanges("login_id", login, "", new BelbeTra.Common.Language()).Rows[0]["manage_change_key"].ToString();
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, log.Delete(new List<object> { other }, tran));
                tran.Commit();
            }
            Assert.Equal(0, log.Deletemanage_change(other, out error));
        }

        [Fact]
        public void Console_log_names_the_change_type_and_operation_in_English()
        {
            manage_changeService log = manage_changeService.create();
            string login = "names-" + Db.NewKey().Substring(0, 6);
            log.LogConsoleAction(login, "", manage_changeService.CONSOLE_LOG_CHANGE_TYPE_AUTH_MGR, manage_changeService.CONSOLE_LOG_CHANGE_TYPE_COMMON_EDIT);
            DataRow row = log.GetManageChanges("login_id", login, "", new BelbeTra.Common.Language()).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Permission management", "Edit" }, new[] { row["fchange_type"], row["foperate"] });
        }

        [Fact]
        public void Change_logs_describe_on_off_and_old_and_new_values()
        {
            manage_changeService log = manage_changeService.create();
            Assert.Equal("ON", log.TransOnOff("Y", "Y", "ON", "OFF"));
            Assert.Equal("OFF", log.TransOnOff("N", "Y", "ON", "OFF"));
            Assert.Equal("", log.TransOnOff("Y", null, "ON", "OFF"));
            Assert.Equal("a -> b" + Environment.NewLine, log.AppendLog("a", "b", "{0} -> {1}"));
            Assert.Equal("", log.AppendLog("a", "a", "{0} -> {1}"));
            Assert.Equal(" -> b" + Environment.NewLine, log.AppendLog(null, "b", "{0} -> {1}"));
        }

        [Fact]
        public void Alert_rules_their_sending_and_receivers_are_saved_and_read()
        {
            string key = Db.NewKey(), org = Db.Org("Alerted"), user = Db.User("tech", org);
            var alerts = new system_alertService();
            var rules = new List<system_alert>();
            using (Trans tran = new Trans())
            {
                var rule = new system_alert { system_alert_key = key, alert_type = "1", alert_item = "disk", freespace = "10", keywords = "", other_recipient = "a@b.c" };
                Assert.False(alerts.Save(rules, new List<system_alert> { rule }, tran).Error);
                Assert.Single(rules);
                var changed = new system_alert { system_alert_key = key, alert_type = "1", alert_item = "disk", freespace = "20", keywords = "", other_recipient = "a@b.c" };
                Assert.Equal(1, alerts.Save(rules, new List<system_alert> { changed }, tran).iValue);
                tran.Commit();
            }
            Assert.Equal("20", alerts.Search(null).Single(a => a.system_alert_key == key).freespace);

            var sending = new system_send_alert_configService();
            var configs = new List<system_send_alert_config>();
            using (Trans tran = new Trans())
            {
                Assert.False(sending.Save(configs, new List<system_send_alert_config> { new system_send_alert_config { system_alert_key = key, email_enable = "Y", email_type = "1", email_subject = "Disk", email_time = "/8/", msn_enable = "N", msn_type = "0" } }, tran).Error);
                tran.Commit();
            }
            Assert.Equal("Disk", sending.Search(null).Single(c => c.system_alert_key == key).email_subject);
            Assert.Equal("Disk", alerts.get_system_alert_All().Rows.Cast<DataRow>().Single(r => r["system_alert_key"].ToString() == key)["email_subject"]);

            var receivers = new system_alert_receversService();
            using (Trans tran = new Trans())
            {
                var list = new List<system_alert_recevers> {
                    new system_alert_recevers { system_alert_recevers_key = Db.NewKey(), system_alert_key = key, org_key = org, users_key = user },
                    new system_alert_recevers { system_alert_recevers_key = Db.NewKey(), system_alert_key = key, org_key = "unassigned", users_key = user } };
                Assert.Equal(2, receivers.Save(new List<system_alert> { new system_alert { system_alert_key = key } }, list, tran).iValue);
                tran.Commit();
            }
            Assert.Equal(new[] { org, "unassigned" }, receivers.Search(key, null).Select(r => r.org_key).OrderBy(k => k == "unassigned").ToArray());
            DataTable orgs = alerts.get_system_alert_OrgData("", key, user, "Unassigned");
            Assert.Equal("Y", orgs.Rows.Find(org)["selected"]);
            Assert.Equal("Y", orgs.Rows.Find("unassigned")["selected"]);

            DataTable schema = receivers.get_system_alert_recevers_TableSchema();
            DataTable rule2 = new DataTable();
            rule2.Columns.Add("system_alert_key");
            rule2.Columns.Add("alert_type");
            rule2.Columns.Add("alert_item");
            rule2.Columns.Add("freespace");
            rule2.Rows.Add(key, "4", "cpu", "0");
            DataTable techs = new DataTable();
            techs.Columns.Add("users_key");
            techs.Columns.Add("selected");
            techs.Rows.Add(user, "Y");
            schema.Rows.Add(Db.NewKey(), key, org, user);
            DataTable config = new DataTable();
            foreach (string c in new[] { "system_alert_key", "email_enable", "email_type", "email_subject", "email_time", "msn_enable", "msn_type", "msn_time" }) config.Columns.Add(c);
            config.Rows.Add(key, "N", "2", "CPU", "/8/", "Y", "1", "/8/");
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, alerts.save_system_alert_data(rule2, true, tran));
                Assert.Equal(3, receivers.save_system_alert_recevers_data(rule2, techs, schema, true, tran));
                Assert.Equal(2, sending.save_system_send_alert_config_data(rule2, config, true, tran));
                tran.Commit();
            }
            Assert.Equal("cpu", alerts.Search(null).Single(a => a.system_alert_key == key).alert_item);
            Assert.Equal("/24/", sending.Search(null).Single(c => c.system_alert_key == key).email_time);
            Assert.Single(receivers.Search(key, null));
        }
    }
}
