using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// What a policy holds per item: screen-capture and watermark apps, watermark and upload backup
    /// settings, VPNs, watermark exceptions and the upload white lists.
    /// </summary>
    public class PolicyItemServicesBTests
    {
        private static void Run(List<DataAccessLayer.ParameterPrepareSql> statements)
        {
            var result = SQL.getDAL().ExecuteNoneQuery(statements);
            Assert.False(result.Error, result.Value);
        }

        // A policy customized for the item: the rows that GetDeleteSql removes.
        private static string CustomizedPolicy(string item)
        {
            string key = PolicyTests.NewPolicy("Custom " + Db.NewKey().Substring(0, 6));
            Db.Run(string.Format("update policy set item_key='{0}', is_customize_policy='Y' where serial='{1}'", item, key));
            return key;
        }

        [Fact]
        public void Copies_take_the_items_to_the_new_policy()
        {
            string from = Db.NewKey(), to = Db.NewKey(), app = Db.NewKey(), usb = Db.NewKey();
            Db.Insert("policy_screencapture_app", ("serial", Db.NewKey()), ("policy_key", from), ("app_key", app));
            Db.Insert("policy_usb_devices", ("serial", Db.NewKey()), ("policy_key", from), ("usb_key", usb), ("read_only", "Y"));
            var copies = new Func<string, string, Trans, int>[] { policy_src_watermarkService.create().Insert, policy_src_watermark_appService.create().Insert,
                policy_web_upload_backupService.create().Insert, policy_web_upload_backup_whitelistService.create().Insert };
            string[] targets = copies.Select(c => Db.NewKey()).ToArray();
            var capture = new policy_screencapture_appService();
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, capture.Insert(from, to, tran));
                for (int i = 0; i < copies.Length; i++)
                {
                    Assert.Equal(1, copies[i](from, targets[i], tran));
                }
                tran.Commit();
            }
            Assert.Equal(app, capture.GetPloicyItemsBySerialForEntity(to).Single().app_key);
            foreach (string target in targets)
            {
                var device = new policy_usb_devicesService().GetPloicyUsbDeviceBySerialForEntity(target).Single();
                Assert.Equal(usb + "Y", device.usb_key + device.read_only);
            }
        }

        [Fact]
        public void Screen_watermark_is_inserted_updated_enabled_and_deleted_with_its_customized_policy()
        {
            var service = policy_src_watermarkService.create();
            string item = Db.NewKey(), key = CustomizedPolicy(item), other = Db.NewKey(), empty = Db.NewKey();
            Run(service.GetInsertPPS(other, new policy_src_watermark { enable = "Y", watermark_text = "Top", font = "Arial", font_size = 12, type = "1" }));
            Db.Run(service.GetInsertSql(empty));
            Assert.Equal(new object[] { "Y", "Top", 12 }, service.GetByPolicyKey(other).Select(w => new object[] { w.enable, w.watermark_text, w.font_size }).Single());
            Assert.Equal(0, service.GetByPolicyKey(empty).Single().font_size);

            var update = new policy_src_watermark { enable = "Y", watermark_text = @"It's C:\secret", font = "Arial", font_size = 14, transparency = 50, type = "2" };
            Run(service.GetUpdatePPS(key, update));
            var read = service.GetByPolicyKey(key).Single();
            Assert.Equal(new object[] { update.watermark_text, 14, 50, "2" }, new object[] { read.watermark_text, read.font_size, read.transparency, read.type });
            Run(service.GetEnablePPS(key, null));
            Assert.Equal("N", service.GetByPolicyKey(new List<string> { key, other }).Single(w => w.policy_key == key).enable);

            Db.Run(service.GetDeleteSql(item, "N"));
            Assert.Empty(service.GetByPolicyKey(key));
            Assert.Single(service.GetByPolicyKey(other));
        }

        [Fact]
        public void Watermark_apps_of_a_policy_are_chosen_replaced_and_deleted()
        {
            string process = "cad-" + Db.NewKey().Substring(0, 6) + ".exe";
            Assert.False(scr_watermark_appService.create().InsertApplication(new scr_watermark_app { serial = Db.NewKey(), category = "CAD", process = process }).Error);
            var service = policy_src_watermark_appService.create();
            string item = Db.NewKey(), key = CustomizedPolicy(item);
            List<scr_watermark_app> apps = service.GetByPolicyKey(key);
            Assert.All(apps, a => Assert.Equal("N", a.selected));
            apps.ForEach(a => a.selected = a.process == process ? "Y" : "N");
            Run(service.GetInsertPPS(key, apps));
            Assert.Equal(process, service.GetByPolicyKey(key).Single(a => a.selected == "Y").process);
            Run(service.GetDeletePPS(key));
            Assert.DoesNotContain(service.GetByPolicyKey(key), a => a.selected == "Y");

            Run(service.GetInsertPPS(key, apps));
            Db.Run(service.GetDeleteSql(item, "N"));
            Assert.DoesNotContain(service.GetByPolicyKey(key), a => a.selected == "Y");
        }

        [Fact]
        public void Denied_vpns_of_a_policy_are_linked_listed_and_deleted()
        {
            var adapter = new vpn { serial = Db.NewKey(), adapter = "VPN " + Db.NewKey().Substring(0, 6), desc = "tunnel" };
            Assert.False(vpnService.create().Insert(adapter).Error);
            var service = policy_vpnService.create();
            string key = Db.NewKey();
            Run(service.GetInsertPPS(key, new List<policy_vpn> { new policy_vpn { vpn_key = adapter.serial } }));
            policy_vpn link = service.GetPloicyItemsBySerialForEntity(key).Single();
            Assert.Equal(new[] { key, adapter.serial }, new[] { link.policy_key, link.vpn_key });
            Assert.Equal(link.serial, service.GetAllpolicy_vpnForProcess(new List<string> { key, Db.NewKey() }).Single().serial);
            vpn chosen = service.get_vpn_for_deny_vpn_group(new List<string> { adapter.serial }).Single(v => v.serial == adapter.serial);
            Assert.Equal(new[] { "Y", adapter.adapter, "tunnel" }, new[] { chosen.selected, chosen.adapter, chosen.desc });
            Assert.Equal("N", service.get_vpn_for_deny_vpn_group(new List<string>()).Single(v => v.serial == adapter.serial).selected);
            Run(service.GetDeletePPS(key));
            Assert.Empty(service.GetPloicyItemsBySerialForEntity(key));
        }

        [Fact]
        public void Watermark_exceptions_of_a_policy_are_read_by_key()
        {
            string serial = Db.NewKey(), key = Db.NewKey(), exception = Db.NewKey();
            Db.Insert("policy_water_mark_exception", ("serial", serial), ("policy_key", key), ("water_mark_exception_key", exception));
            var service = policy_water_mark_exceptionService.create();
            policy_water_mark_exception row = service.GetPloicyFKDataBySerialForEntity(key).Single();
            Assert.Equal(new[] { serial, key, exception }, new[] { row.serial, row.policy_key, row.water_mark_exception_key });
            Assert.Equal(exception, service.GetAllpolicy_WaterMarkExceptionListForProcess(new List<string> { Db.NewKey(), key }).Single().water_mark_exception_key);
            Assert.Empty(service.GetAllpolicy_WaterMarkExceptionListForProcess(new List<string>()));
        }

        [Fact]
        public void Web_upload_backup_is_inserted_updated_enabled_and_deleted_with_its_customized_policy()
        {
            var service = policy_web_upload_backupService.create();
            string item = Db.NewKey(), key = CustomizedPolicy(item), other = Db.NewKey(), empty = Db.NewKey();
            var settings = new policy_web_upload_backup { enable = "Y", backup_path = @"\\srv\backup", available_space_limit = 10, account = "admin", password = "pw", domain_name = "corp", whitelist_enable = "Y" };
            Run(service.GetInsertPPS(other, settings));
            Run(service.GetInsertSql(empty));
            var read = service.GetByPolicyKey(other).Single();
            Assert.Equal(new object[] { "Y", settings.backup_path, 10, "pw", "corp" },
                new object[] { read.enable, read.backup_path, read.available_space_limit, read.password, read.domain_name });
            Assert.Null(service.GetByPolicyKey(empty).Single().enable);

            Run(service.GetUpdatePPS(key, settings));
            Assert.Equal(settings.backup_path, service.GetByPolicyKey(key).Single().backup_path);
            Run(service.GetEnablePPS(key, null));
            Assert.Equal("N", service.GetByPolicyKey(new List<string> { key, other }).Single(b => b.policy_key == key).enable);

            Db.Run(service.GetDeleteSql(item, "N"));
            Assert.Empty(service.GetByPolicyKey(key));
            Assert.Single(service.GetByPolicyKey(other));
        }

        [Fact]
        public void Web_upload_backup_white_list_of_a_policy_is_chosen_and_deleted()
        {
            string title = "Backup " + Db.NewKey().Substring(0, 6);
            Assert.False(webuploadbackupwhitelistService.create().insert_data(title, "https://b.example", "m").Error);
            var service = policy_web_upload_backup_whitelistService.create();
            string item = Db.NewKey(), key = CustomizedPolicy(item);
            List<web_upload_backup_whitelist> all = service.GetByPolicyKey(key);
            Assert.All(all, w => Assert.Equal("N", w.selected));
            all.ForEach(w => w.selected = w.title == title ? "Y" : "N");
            Run(service.GetInsertPPS(key, all));
            Assert.Equal(title, service.GetByPolicyKey(key).Single(w => w.selected == "Y").title);
            Assert.Equal(new[] { title, key }, service.GetByPolicyKey(new List<string> { key }).Select(w => new[] { w.title, w.policy_key }).Single());
            Run(service.GetDeletePPS(key));
            Assert.Empty(service.GetByPolicyKey(new List<string> { key }));
            Run(service.GetInsertPPS(key, all));
            Db.Run(service.GetDeleteSql(item, "N"));
            Assert.Empty(service.GetByPolicyKey(new List<string> { key }));
        }

        [Fact]
        public void Web_upload_white_list_of_a_policy_is_read_in_every_form()
        {
            var lists = webuploadwhitelistService.create();
            string title = "Upload " + Db.NewKey().Substring(0, 6), key = Db.NewKey();
            Assert.False(lists.insert_data(title, "https://u.example", "m").Error);
            string entry = lists.Get_whitelist().Rows.Cast<DataRow>().Single(r => r["title"].ToString() == title)["serial"].ToString();
            Db.Insert("policy_web_upload_whitelist", ("serial", Db.NewKey()), ("policy_key", key), ("whitelist_key", entry));
            var service = policy_web_upload_whitelistService.create();

            Assert.Equal(new[] { title, key }, service.GetAllpolicy_WebWhiteListForProcess(new List<string> { key }).Select(w => new[] { w.title, w.policy_key }).Single());
            Assert.Equal(title, service.GetPloicyWhiteListByPolicyKey(key).Rows.Cast<DataRow>().Single()["title"]);
            List<policy_web_upload_whitelist> chosen = service.GetPloicyWhiteListByPolicyKey1(key).Where(w => w.selected == "Y").ToList();
            Assert.Equal(new[] { entry, "https://u.example" }, chosen.Select(w => new[] { w.serial, w.url }).Single());
            Assert.Equal(title + "\r\n", service.GetWebWhiteListLogFLst(chosen));
            Assert.Equal("Y", service.get_WhiteList_Data(entry + ",x").Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == entry)["selected"]);
            Assert.Equal(title, service.GetPloicyWhiteListBySerial(entry + ",x").Rows.Cast<DataRow>().Single()["title"]);
            Assert.Equal("N'a',N'b''c '", service.StringItemToSqlItemNoTrim("a,,b'c "));
            Assert.Equal("''", service.StringItemToSqlItemNoTrim(","));
        }
    }
}
