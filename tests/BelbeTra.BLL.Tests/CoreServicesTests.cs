using System;
using System.Collections.Generic;
using System.Linq;
using BelbeTra.Entity;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    public class CoreServicesTests
    {
        [Fact]
        public void Ssid_insert_list_update_import_delete()
        {
            ssidService service = (ssidService)ssidService.create();
            ssid a = new ssid { Serial = Guid.NewGuid(), SSID = "office", MAC = "00:11", desc = "O'Brien's" };
            ssid b = new ssid { Serial = Guid.NewGuid(), SSID = "guest", MAC = "00:22", desc = "" };
            Assert.False(service.Insert(new List<Issid> { a, b }).Error);
            Assert.Equal("O'Brien's", service.GetAllList().Single(s => s.Serial == a.Serial).desc);

            a.SSID = "office-2";
            Assert.False(service.Update(a).Error);
            Assert.Equal("office-2", service.GetAllList().Single(s => s.Serial == a.Serial).SSID);

            ssid c = new ssid { Serial = Guid.NewGuid(), SSID = "lab", MAC = "00:33", desc = "x" };
            Assert.False(service.Import(new List<Issid> { b, c }).Error);
            Assert.Equal(new[] { "guest", "lab" }, service.GetAllList().Select(s => s.SSID).OrderBy(s => s));

            Assert.False(service.Delete(new List<string> { b.Serial.ToString() }).Error);
            Assert.Equal(new[] { c.Serial }, service.GetAllList().Select(s => s.Serial));
        }

        [Fact]
        public void Gateway_insert_update_import_delete()
        {
            IgatewayService service = gatewayService.create();
            service.Delete();
            gateway a = new gateway { serial = Db.NewKey(), mac = "aa", desc = "first" };
            gateway b = new gateway { serial = Db.NewKey(), mac = "bb", desc = "second" };
            Assert.False(service.Insert(a).Error);
            Assert.False(service.Insert(new List<Igateway> { b }).Error);
            a.mac = "a2";
            Assert.False(service.Update(a).Error);
            Assert.Equal(new[] { "a2", "bb" }, service.GetAllList().Select(g => g.mac).OrderBy(m => m));

            string policyLink = Db.NewKey();
            Db.Run(string.Format("insert into policy_gateway(serial,policy_key,gateway_key) values('{0}','{1}','{2}')", policyLink, Db.NewKey(), a.serial));
            Assert.False(service.Import(new List<Igateway> { b }).Error);
            Assert.Equal(new[] { b.serial }, service.GetAllList().Select(g => g.serial));
            Assert.Equal(0, BelbeTraSystem.Data.SQL.getDAL().ExecuteScalar_Int("select count(*) from policy_gateway where serial='" + policyLink + "'"));

            Assert.False(service.Delete(new List<string> { b.serial }).Error);
            Assert.Empty(service.GetAllList());
        }

        [Fact]
        public void Vpn_insert_update_import_delete_leaves_gateways_alone()
        {
            vpnService service = vpnService.create();
            gateway kept = new gateway { serial = Db.NewKey(), mac = "kept", desc = "" };
            gatewayService.create().Insert(kept);
            service.Delete();
            vpn a = new vpn { serial = Db.NewKey(), adapter = "tap0", desc = "a" };
            vpn b = new vpn { serial = Db.NewKey(), adapter = "tun0", desc = "b" };
            Assert.False(service.Insert(a).Error);
            Assert.False(service.Insert(new List<vpn> { b }).Error);
            b.adapter = "tun1";
            Assert.False(service.Update(b).Error);
            Assert.Equal(new[] { "tap0", "tun1" }, service.GetAllList().Select(v => v.adapter).OrderBy(x => x));

            Assert.False(service.Import(new List<vpn> { a }).Error);
            Assert.Equal(new[] { a.serial }, service.GetAllList().Select(v => v.serial));
            Assert.False(service.Delete(new List<string> { a.serial }).Error);
            Assert.Empty(service.GetAllList());

            service.Insert(b);
            Assert.False(service.Delete().Error);
            Assert.Empty(service.GetAllList());
            Assert.Contains(gatewayService.create().GetAllList(), g => g.serial == kept.serial);
        }

        [Fact]
        public void Firewall_rules_insert_update_delete()
        {
            firewall_rulesService service = firewall_rulesService.create();
            firewall_rules rule = Rule("web", "80");
            Assert.False(service.Insert(rule).Error);
            Ifirewall_rules read = service.GetAllList().Single(r => r.serial == rule.serial);
            Assert.Equal("80", read.local_ports);
            Assert.Equal("domain  public", read.profile);

            rule.local_ports = "8080";
            Assert.False(service.Update(rule).Error);
            Assert.Equal("8080", service.GetAllList().Single(r => r.serial == rule.serial).local_ports);

            // Several rules go out as one T-SQL batch of INSERTs without separators.
            firewall_rules second = Rule("ssh", "22"), third = Rule("dns", "53");
            Assert.False(service.Insert(new List<Ifirewall_rules> { second, third }).Error);

            Assert.False(service.Delete(new List<string> { rule.serial.ToString(), second.serial.ToString(), third.serial.ToString() }).Error);
            Assert.DoesNotContain(service.GetAllList(), r => r.serial == rule.serial || r.serial == third.serial);
        }

        private static firewall_rules Rule(string name, string port)
        {
            return new firewall_rules
            {
                serial = Guid.NewGuid(), name = name, grouping = "g", protocol = "TCP", local_ports = port, remote_ports = "",
                local_addresses = "", remote_addresses = "", direction = "In", action = "Allow",
                profile_domain = "Y", profile_private = "N", profile_public = "Y", interface_types = "ALL", is_template = "N",
            };
        }

        [Fact]
        public void Cpu_performance_reload_score_and_maintain()
        {
            Icpu_performanceService service = cpu_performanceService.create();
            service.Delete();
            string model = "Intel(R) Core(TM) i5 CPU 650 " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Db.Computer(model, "Windows 10", "SP1", 0);
            Db.Computer("Retired CPU", "Windows 10", "SP1", 1);

            Assert.False(service.ReloadCpuFromBelbetra().Error);
            Assert.False(service.ReloadCpuFromBelbetra().Error);
            Icpu_performance imported = service.GetAllList().Single(c => c.cpu_processor == model);
            Assert.Equal("s", imported.from_belbetra);
            Assert.Equal(-1m, imported.weighted);
            Assert.DoesNotContain(service.GetAllList(), c => c.cpu_processor == "Retired CPU");

            // A weight entered by hand for the cleaned-up model name is copied onto the imported row.
            Db.Insert("cpu_performance", ("serial", Db.NewKey()), ("cpu_processor", model.Replace("(R)", "").Replace("(TM)", "").Replace("CPU ", "")), ("status", 0), ("from_belbetra", 0));
            Db.Run("update cpu_performance set weighted = 1.5 where from_belbetra = 0");
            Assert.False(service.CpuAutoScore().Error);
            Assert.Equal(1.5m, service.GetAllList().Single(c => c.serial == imported.serial).weighted);

            cpu_performance added = new cpu_performance { serial = Guid.NewGuid(), cpu_processor = "AMD 'X'", weighted = 2.25m };
            Assert.False(service.Insert(new List<Icpu_performance> { added }).Error);
            added.weighted = null;
            added.status = 1;
            Assert.False(service.Update(added).Error);
            Assert.Equal(-1m, service.GetAllList().Single(c => c.serial == added.serial).weighted);
            Assert.False(service.Delete(new List<string> { added.serial.ToString() }).Error);
            Assert.DoesNotContain(service.GetAllList(), c => c.serial == added.serial);
        }

        [Fact]
        public void Software_version_control_reload_and_set_versions()
        {
            Isoftware_version_control service = software_version_control.create();
            string os = "Windows " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Db.Computer("Intel Core i3", os, "SP1", 0);
            Db.Computer("Intel Core i3", os + " B", "SP9", 0);
            string av = "Antivirus " + Guid.NewGuid().ToString("N").Substring(0, 6);
            Db.Insert("software", ("serial", Db.NewKey()), ("software", av), ("version", "9.1"), ("is_antivirus", "Y"));

            Assert.False(service.ReloadOSFromBelbetra().Error);
            Assert.False(service.ReloadOSFromBelbetra().Error);
            Assert.False(service.ReloadAntivirusFromSoftware().Error);
            BelbeTra.Entity.Isoftware_version_control osRow = service.GetAllList("0").Single(s => s.item == os);
            Assert.Null(osRow.version);
            Assert.Contains(service.GetAllList("1"), s => s.item == av);

            Assert.False(service.ServicePackAutoSet().Error);
            Assert.Equal("SP1", service.GetAllList("0").Single(s => s.item == os).version);
            Assert.Null(service.GetAllList("1").Single(s => s.item == av).version);

            osRow.version = "SP2";
            Assert.False(service.Update(osRow).Error);
            Assert.Equal("SP2", service.GetAllList("0").Single(s => s.item == os).version);
            Assert.False(service.SetServicePack(new List<string> { osRow.serial.ToString() }, "SP3").Error);
            Assert.Equal("SP3", service.GetAllList("0").Single(s => s.item == os).version);

            Assert.Contains(service.GetDiscAllSP(), i => i.os == os && i.os_servicepack == "SP1");
            Assert.Contains(service.GetDiscAllAntivirus(), i => i.software == av && i.version == "9.1");
        }
    }
}
