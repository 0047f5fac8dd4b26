using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraSystem.Data;
using Xunit;
using AppType = BelbeTra.BLL.policy_deny_appService.policy_deny_app_type;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Deny settings and their XML, and the item rows a policy holds: audited folders, denied
    /// applications, IM and print denials, firewall rules, gateways and NIC white lists.
    /// </summary>
    public class PolicyItemServicesATests
    {
        private static string[] Lines(string text)
        {
            return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void Run(List<DataAccessLayer.ParameterPrepareSql> ps)
        {
            var result = SQL.getDAL().ExecuteNoneQuery(ps);
            Assert.False(result.Error, result.Value);
        }

        [Fact]
        public void Deny_xml_lists_urls_usb_devices_and_applications()
        {
            DenySettingEncoder encoder = DenySettingEncoder.instance;
            string a = Db.NewKey(), b = Db.NewKey(), c = Db.NewKey();
            Assert.Equal(1, new urlService().Insert(new List<url>
            {
                new url { UrlKey = a, WebSiteName = "s", Url = "http://enc-a.example/?x=1&y=2", UrlTitle = "A", UrlDescription = "" },
                new url { UrlKey = b, WebSiteName = "s", Url = "http://enc-b.example", UrlTitle = "B", UrlDescription = "" },
                new url { UrlKey = c, WebSiteName = "s", Url = "http://enc-c.example", UrlTitle = "<C>", UrlDescription = "" },
            }));
            Assert.Equal("<urls version='1.0'><url><http>http://enc-a.example/?x=1&amp;y=2</http><title>A</title><alwaysDeny>N</alwaysDeny></url>"
                + "<url><http>http://enc-b.example</http><title>B</title><alwaysDeny>Y</alwaysDeny></url>"
                + "<url><http>http://enc-c.example</http><title>&lt;C&gt;</title><alwaysDeny>Y</alwaysDeny></url></urls>",
                encoder.GetUrlDenyXML(a + "," + b, b + "," + c));

            usb_deviceService usb = usb_deviceService.create();
            string disk = "Disk " + a.Substring(0, 6);
            Assert.False(usb.Insert_usb_device(disk, "USB\\VID_0951", "stick").Error);
            string usbKey = usb.GetUsbDevice().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == disk)["serial"].ToString();
            Assert.Equal("<usbs version='1.0'><usb><id>USB\\VID_0951</id><name>" + disk + "</name><readonly>N</readonly></usb></usbs>", encoder.GetUsbDenyXML(usbKey));
            Assert.Equal("<usbs version='1.0'><usb><id>V&amp;P</id><name>it&apos;s</name><readonly>Y</readonly></usb></usbs>",
                encoder.GetUsbDenyXML(new List<UsbDevicesClass> { new UsbDevicesClass { usbid = "V&P", name = "it's", read_only = "Y" } }));

            Assert.False(applicationService.create().Insert1(new ApplicationClass { application_key = a, application_name = "Tool", execute_file_name = "tool.exe", window_title = "T", description = "\"d\"" }).Error);
            Assert.Equal("<apps version='1.0'><app><proc>tool.exe</proc><title>T</title><desc>&quot;d&quot;</desc></app></apps>", encoder.GetAppDenyXML(a + "," + Db.NewKey()));
        }

        [Fact]
        public void Deny_setting_is_saved_as_one_row()
        {
            deny_settingService service = deny_settingService.create();
            Assert.False(service.Save(1).Error);
            Assert.Equal(new[] { 1, 1 }, new[] { service.GetCount(), service.GetDenySetting2() });
            Assert.False(service.Save(7).Error);
            Assert.Equal(new[] { 1, 0 }, new[] { service.GetCount(), service.GetDenySetting2() });
        }

        [Fact]
        public void Audited_folders_are_saved_read_copied_encoded_and_deleted()
        {
            const string label = "FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM5";
            var service = new policy_audit_files_detailService { lng = new BelbeTraLibrary.Languages() };
            policy p = policy.Createpolicy(Db.NewKey());
            var ps = new List<DataAccessLayer.ParameterPrepareSql>();
            service.SetPolicy_audit_files_detail_PPS(new List<policy_audit_files_detail1>
            {
                new policy_audit_files_detail1 { scan_path = @"C:\Data", include_sub_folder = "Y", scan_conditions = "*.doc,*.xls", audit_action_add = "Y", audit_action_rename = "Y", audit_action_read1 = "Y", enable_data_backup = "" },
                new policy_audit_files_detail1 { scan_path = "%WINDIR%", audit_action_read1 = "N", enable_data_backup = "Y" },
            }, p, ps);
            Run(ps);
            List<policy_audit_files_detail1> items = service.GetPloicyItemsBySerialForEntity(p.serial).OrderByDescending(i => i.scan_path).ToList();
            Assert.Equal(new[] { "YN", "NY" }, items.Select(i => i.audit_action_read1 + i.enable_data_backup));
            Assert.Equal(new BelbeTraLibrary.Languages().getString(label), items[1].scan_path1);

            DataTable table = service.GetPolicyAuditFilesDetailByKey(p.serial);
            Assert.Equal(new object[] { 2, false }, new object[] { table.Rows.Count, table.Columns["audit_action_read1"].ReadOnly });

            string folder = @"C:\Skip\" + p.serial.Substring(0, 6);
            exception_folderService.create().Insert_exception_folder(new exception_folder { ExceptionFolderKey = Db.NewKey(), ExceptionType = 1, ExceptionItemType = 2, FolderPath = folder });
            string text = DenySettingEncoder.instance.GetFileAuditStr(table.Select("scan_path='C:\\Data'").CopyToDataTable());
            Assert.StartsWith("{ITProfileApply}File Log Rule, Count,1||File Log Rule, Name0, _policy_customized ||File Log Rule, Action0, Create<<Rename<<||"
                + @"File Log Rule, Rule0 , C:\Data&Y&*.doc<<C:\Data&Y&*.xls<<<<||", text);
            Assert.Contains(", " + folder + "||", text);

            string copy = Db.NewKey(), other = Db.NewKey();
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, service.Insert(p.serial, copy, tran));
                tran.Commit();
            }
            Assert.Equal(new[] { "YN", "NY" }, service.GetPloicyItemsBySerialForEntity(copy).OrderByDescending(i => i.scan_path).Select(i => i.audit_action_read1 + i.enable_data_backup));
            foreach (DataRow row in table.Rows)
            {
                row["serial"] = DBNull.Value;
                row["policy_key"] = other;
            }
            Assert.Equal(2, service.InsertAuditDetail(table, null));
            Assert.Equal(2, service.GetPloicyItemsBySerialForEntity(other).Count);
            Assert.Equal(2, service.DeleteAuditDetail(other, "", null));
            Assert.Equal(1, service.DeleteAuditDetail("", service.GetPolicyAuditFilesDetailByKey(copy).Rows[0]["serial"].ToString(), null));
            using (Trans tran = new Trans())
            {
                Assert.Equal(3, service.Delete(p.serial + "','" + copy, tran));
                tran.Commit();
            }
            Assert.Empty(service.GetPloicyItemsBySerialForEntity(p.serial));
        }

        [Fact]
        public void Denied_applications_and_groups_are_replaced_read_and_copied()
        {
            policy_deny_appService service = policy_deny_appService.create();
            policy p = policy.Createpolicy(Db.NewKey());
            p.application_key = "app1,,app2";
            Guid group = Guid.NewGuid();
            var ps = new List<DataAccessLayer.ParameterPrepareSql>();
            service.SetPolicy_deny_app_PPS(p, ps, new List<string> { "app3" });
            service.SetPolicy_deny_app_PPS(p, ps, new List<application_inheritance_group1> { new application_inheritance_group1 { serial = group } });
            service.SetDenyApp(ps, new List<List<object>> { new List<object> { Guid.NewGuid(), p.serial, "app4", 0, "Y" } });
            Run(ps);
            Assert.Equal(new[] { "app1N", "app2N", "app3Y", "app4Y" }, service.GetAllList(p.serial, AppType.app).Select(a => a.app_key + a.always_deny).OrderBy(s => s));
            Assert.Equal(group.ToString(), service.GetAllList(p.serial, AppType.group).Single().app_key);

            ps.Clear();
            service.SetPolicy_deny_app_PPS(p, ps, new List<string>());
            Run(ps);
            Assert.Equal(3, service.GetAllList(p.serial, AppType.all).Count);

            string copy = Db.NewKey();
            using (Trans tran = new Trans())
            {
                Assert.Equal(3, service.Insert(p.serial, copy, tran));
                tran.Commit();
            }
            Assert.Equal(3, service.GetPloicyItemsBySerialForEntity(copy).Count);
        }

        [Fact]
        public void Print_denials_are_inserted_read_and_deleted_by_their_sql()
        {
            policy_deny_print_appService service = policy_deny_print_appService.create();
            string first = Db.NewKey(), second = Db.NewKey(), app = Db.NewKey();
            Db.Run(service.GetInsertSQL(first, app));
            Db.Run(service.GetInsertSQL(second, app));
            var both = new List<string> { first, second };
            Assert.Equal(both.Select(k => k + app).OrderBy(k => k), service.GetPloicyFKDataBySerialForEntity(both).Select(d => d.policy_key + d.app_key).OrderBy(k => k));
            Db.Run(service.GetDeleteSQL(new List<string> { first }));
            Assert.Equal(second, service.GetPloicyFKDataBySerialForEntity(both).Single().policy_key);
        }

        [Fact]
        public void Im_transfer_denials_and_nic_white_lists_are_read_by_policy()
        {
            string policyKey = Db.NewKey(), serial = Db.NewKey(), nic = Db.NewKey();
            Db.Insert("policy_deny_im_transfer", ("serial", serial), ("policy_key", policyKey), ("im_name", "LINE"), ("deny_mode", "1"));
            policy_deny_im_transfer im = policy_deny_im_transferService.create().GetPloicyItemsBySerialForEntity(policyKey).Single();
            Assert.Equal(serial + "LINE1", im.serial + im.im_name + im.deny_mode);

            Db.Insert("policy_nic_white_list", ("serial", Db.NewKey()), ("policy_key", policyKey), ("whitelist_key", nic));
            Assert.Equal(nic, policy_nic_white_listService.create().GetPloicyFKDataBySerialForEntity(policyKey).Single().whitelist_key);
        }

        [Fact]
        public void Firewall_rules_are_marked_for_the_policy_and_logged()
        {
            var used = new firewall_rules { serial = Guid.NewGuid(), name = "web", grouping = "g", local_ports = "80" };
            var other = new firewall_rules { serial = Guid.NewGuid(), name = "ssh", grouping = "" };
            Assert.False(firewall_rulesService.create().Insert(new List<Ifirewall_rules> { used, other }).Error);
            string policyKey = Db.NewKey();
            Db.Insert("policy_firewall_rules", ("serial", Db.NewKey()), ("policy_key", policyKey), ("firewall_rules_key", used.serial.ToString()));
            policy_firewall_rulesService service = policy_firewall_rulesService.create();
            List<policy_firewall_rules> rules = service.GetPloicyItemsBySerialForEntity(policyKey);
            policy_firewall_rules chosen = rules.Single(r => r.serial == used.serial), left = rules.Single(r => r.serial == other.serial);
            Assert.Equal(new[] { "Y", "80", "N" }, new[] { chosen.selected, chosen.local_ports, left.selected });
            Assert.Equal(new[] { "web(g)", "ssh" }, Lines(service.GetFirewallLogFLst(new List<policy_firewall_rules> { chosen, left })));

            Assert.Equal(new[] { "tap0(lab)", "tun0" }, Lines(service.GetVPNLogFLst(new List<vpn> { new vpn { adapter = "tap0", desc = "lab" }, new vpn { adapter = "tun0", desc = "" } })));
            var ssids = new DataTable();
            ssids.Columns.AddRange(new[] { new DataColumn("ssid"), new DataColumn("mac"), new DataColumn("desc") });
            ssids.Rows.Add("office", "00:11", "HQ");
            ssids.Rows.Add("guest", "", "");
            Assert.Equal(new[] { "office:00:11(HQ)", "guest" }, Lines(service.GetSSIDLogFLst(ssids.Select())));
        }

        [Fact]
        public void Gateways_are_chosen_for_a_policy_and_logged()
        {
            gateway a = new gateway { serial = Db.NewKey(), mac = "aa-" + Db.NewKey().Substring(0, 4), desc = "hq" };
            gateway b = new gateway { serial = Db.NewKey(), mac = "bb-" + Db.NewKey().Substring(0, 4), desc = "" };
            Assert.False(gatewayService.create().Insert(new List<Igateway> { a, b }).Error);
            policy_gatewayService service = policy_gatewayService.create();
            DataTable table = service.get_gateway_for_deny_gateway_group(a.serial + "','" + Db.NewKey());
            Assert.Equal("Y", table.Select("serial='" + a.serial + "'").Single()["selected"]);
            Assert.Equal("N", table.Select("serial='" + b.serial + "'").Single()["selected"]);
            string[] log = Lines(policy_firewall_rulesService.create().GetGatewayLogFLst(table.Select(string.Format("serial in ('{0}','{1}')", a.serial, b.serial), "mac")));
            Assert.Equal(new[] { a.mac + "(hq)", b.mac }, log);

            string policyKey = Db.NewKey();
            Db.Insert("policy_gateway", ("serial", Db.NewKey()), ("policy_key", policyKey), ("mac", a.mac), ("gateway_key", a.serial));
            policy_gateway linked = service.GetPloicyItemsBySerialForEntity(policyKey).Single();
            Assert.Equal(a.serial + a.mac, linked.gateway_key + linked.mac);
        }
    }
}
