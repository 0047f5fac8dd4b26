using System.Collections.Generic;
using System.Text;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.PolicyEntities;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The policy change log: each line shows old and new, marked only where something changed.
    /// </summary>
    public class PolicyLogTests
    {
        private static AppForSelect App(string key, string selected, string deny, string title = "")
        {
            return new AppForSelect { application_key = key, selected = selected, always_deny = deny, execute_file_name = key + ".exe", window_title = title };
        }

        private static UrlForSelect Url(string key, string selected, string deny)
        {
            return new UrlForSelect { url_key = key, selected = selected, always_deny = deny, url = "http://" + key, url_title = "" };
        }

        [Fact]
        public void PropertyLinesAreMarkedOnlyWhenTheValueChanged()
        {
            var log = new StringBuilder();
            policyService.SetPolicyPropertyLog(log, new policy { deny_cd = "N" }, new policy { deny_cd = "Y" }, "deny_cd", "N", "CD");
            policyService.SetPolicyPropertyLog(log, new policy(), new policy { deny_floppy = "N" }, "deny_floppy", "N", "Floppy");
            Assert.Equal(policyService.symbol + "CD:[N]=>[Y]\r\nFloppy:[N]=>[N]\r\n", log.ToString());
            Assert.Equal(string.Empty, policyService.getSymbol("a", "a"));
            Assert.Equal(policyService.symbol, policyService.getSymbol("a", "b"));
        }

        [Fact]
        public void ListDiffsCompareSetsAndFlags()
        {
            var usb = new List<UsbDevicesClass> { new UsbDevicesClass { serial = "U1", read_only = "N" } };
            Assert.Equal(string.Empty, policyService.UsbLstDiff(usb, new List<UsbDevicesClass> { new UsbDevicesClass { serial = "U1", read_only = "N" } }));
            Assert.Equal(policyService.symbol, policyService.UsbLstDiff(usb, new List<UsbDevicesClass> { new UsbDevicesClass { serial = "U1", read_only = "Y" } }));
            Assert.Equal(string.Empty, policyService.PortableLstDiff(new List<invdevwhite> { new invdevwhite { serial = "a" }, new invdevwhite { serial = "b" } },
                new List<invdevwhite> { new invdevwhite { serial = "b" }, new invdevwhite { serial = "a" } }));
            Assert.Equal(policyService.symbol, policyService.DenyAppLstDiff(new List<AppForSelect> { App("a", "Y", "N") }, new List<AppForSelect> { App("a", "Y", "Y") }));
            Assert.Equal(string.Empty, policyService.DenyUrlLstDiff(new List<UrlForSelect> { Url("a", "Y", "N"), Url("b", "N", "N") }, new List<UrlForSelect> { Url("a", "Y", "N") }));
        }

        [Fact]
        public void ListLogsShowOldAndNewEntries()
        {
            var log = new StringBuilder();
            policyService.LogAppDenyList(log, new List<AppForSelect> { App("a", "Y", "N", "Main") }, new List<AppForSelect> { App("a", "Y", "N", "Main"), App("b", "Y", "Y") },
                new List<application_inheritance_group1>(), new List<application_inheritance_group1>(), "Programs", "Always", "Groups");
            Assert.StartsWith(policyService.symbol + "Programs:[\r\na.exe(Main)\r\nAlways:\r\n\r\n]=>[\r\na.exe(Main),\r\nb.exe\r\nAlways:\r\nb.exe\r\n]", log.ToString());
            Assert.Contains("\r\nGroups:[\r\n\r\n]=>[\r\n\r\n]", log.ToString());

            log.Clear();
            policyService.LogUrlDeny(log, new List<UrlForSelect> { Url("a", "Y", "N") }, new List<UrlForSelect> { Url("a", "Y", "N") }, "Urls", "Always");
            Assert.DoesNotContain(policyService.symbol, log.ToString());
            Assert.Contains("http://a", log.ToString());
        }
    }
}
