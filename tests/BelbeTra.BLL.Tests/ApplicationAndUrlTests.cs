using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTra.Entity.PolicyEntities;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Applications and URLs that policies deny or allow, with the selection lists of policy settings.
    /// </summary>
    public class ApplicationAndUrlTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void Applications_are_kept_and_chosen_for_policies()
        {
            applicationService service = applicationService.create();
            string exe = "tool-" + Db.NewKey().Substring(0, 6) + ".exe", key = Db.NewKey();
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Insert(new application { application_key = key, application_name = "Tool", execute_file_name = exe, window_title = "T", description = "it's" }, tran));
                tran.Commit();
            }
            Assert.Equal(1, service.GetApplicationByProcess(exe));
            Assert.Equal("it's", service.GetAppListByKey(key).Rows[0]["description"]);
            Assert.True(service.IsApplicationExist("Tool", exe, "", ""));
            Assert.False(service.IsApplicationExist("Tool", exe, "", key));
            Assert.Equal(1, service.UpdateAppList(new application { application_key = key, application_name = "Tool 2", execute_file_name = exe, window_title = "T", description = "d" }));
            Assert.Equal("Tool 2", service.GetAppListByKey(key).Rows[0]["application_name"]);
            string second = Db.NewKey();
            Assert.False(service.Insert1(new ApplicationClass { application_key = second, application_name = "Viewer", execute_file_name = "v" + exe, window_title = "", description = "" }).Error);
            Assert.False(service.UpdateAppList1(new ApplicationClass { application_key = second, application_name = "Viewer 2", execute_file_name = "v" + exe, window_title = "", description = "" }).Error);

            Assert.Equal("true", service.GetApplicationByKey("'" + key + "'").Rows.Cast<DataRow>().Single(r => r["application_key"].ToString() == key)["SEL"]);
            Assert.Contains("Viewer 2", Column(service.GetApplicationName(), "application_name"));
            Assert.Contains(key, Column(service.GetApplications(), "application_key"));
            Assert.Equal("Y", service.get_application1(key).Rows.Cast<DataRow>().Single(r => r["application_key"].ToString() == key)["selected"]);
            Assert.Equal(new[] { key, second }.OrderBy(k => k), Column(service.get_applicationList(key + "," + second), "application_key").OrderBy(k => k));
            Assert.Equal(new[] { key }, Column(service.get_applicationList(new List<Guid> { new Guid(key) }), "application_key"));
            DataTable choice = service.get_application_for_deny_software_group(key, second);
            List<AppForSelect> apps = service.AppDT2List(choice);
            Assert.Equal("Y", apps.Single(a => a.application_key == key).selected);
            Assert.Equal("Y", apps.Single(a => a.application_key == second).always_deny);
            Assert.Equal(new List<string> { key }, service.KeepSoftwareSelection(apps));
            Assert.Equal(new List<string> { second }, service.KeepUrlAlwaysdenySelection(apps));
            apps.ForEach(a => { a.selected = "N"; a.always_deny = "N"; });
            service.SetListSoftwareSelection(new List<string> { second }, apps);
            service.SetListUrlAlwaysdenySelection(new List<string> { key }, apps);
            Assert.Equal(new List<string> { second }, service.KeepSoftwareSelection(apps));

            string policy = Db.NewKey();
            Db.Run(string.Format("insert into policy_deny_app(serial,policy_key,app_key,type,always_deny) values('{0}','{1}','{2}',0,'N'),('{3}','{1}','{4}',0,'Y')", Db.NewKey(), policy, key, Db.NewKey(), second));
            List<AppForSelect> denied = service.get_application_list_for_deny_software_group(policy);
            Assert.Equal(new[] { "Y", "N" }, new[] { denied.Single(a => a.application_key == key).selected, denied.Single(a => a.application_key == key).always_deny });
            Assert.Equal("Y", denied.Single(a => a.application_key == second).always_deny);
            Assert.Equal("Y", service.GetDenyPrintBlack(key, second).Rows.Cast<DataRow>().Single(r => r["application_key"].ToString() == key)["selected"]);
            Assert.DoesNotContain(second, Column(service.GetDenyPrintBlack(key, second), "application_key"));

            Assert.False(service.InsertApplication(new application { application_name = "Versioned", execute_file_name = "x" + exe, window_title = "", description = "", alert_message = "", publisher = "P", versionfilter = "1.2.0.0", version_criteria = ">=" }).Error);
            application versioned = service.GetAllList().Single(a => a.execute_file_name == "x" + exe);
            versioned.alert_message = "blocked";
            Assert.False(service.UpdateApplication(versioned).Error);
            Assert.Equal("blocked", service.GetAllList().Single(a => a.application_key == versioned.application_key).alert_message);
            Assert.Contains("Versioned", Column(service.getApp(), "application_name"));
            Assert.Equal("1.2.0", applicationService.GetInputVersion(" 1.2.0 "));
            Assert.Equal("", applicationService.GetInputVersion(" "));
            Assert.Equal("!=", applicationService.SelectIndexToVersionOperation(2));
            Assert.Equal(6, applicationService.VersionOperationToSelectIndex("<="));

            using (Trans tran = new Trans())
            {
                Assert.Equal(0, service.DeleteApplication(key + "','" + second + "','" + versioned.application_key, tran));
                tran.Commit();
            }
            Assert.Equal(0, service.GetApplicationByProcess(exe));
        }

        [Fact]
        public void Urls_are_kept_and_chosen_for_policies()
        {
            var service = new urlService();
            string key = Db.NewKey(), other = Db.NewKey(), site = "Site " + key.Substring(0, 6);
            Assert.Equal(1, service.Insert(new url { UrlKey = key, WebSiteName = site, Url = "http://a.example/" + new string('x', 60), UrlTitle = "A", UrlDescription = "d" }));
            Assert.Equal(1, service.Insert(new List<url> { new url { UrlKey = other, WebSiteName = site, Url = "http://b.example", UrlTitle = "B", UrlDescription = "" } }));
            Assert.True(service.IsUrlDuplicated(Db.NewKey(), "http://b.example", "B"));
            Assert.False(service.IsUrlDuplicated(other, "http://b.example", "B"));
            Assert.Equal(1, service.UpdateUrlList(new url { UrlKey = other, WebSiteName = site, Url = "http://b.example", UrlTitle = "B2", UrlDescription = "" }));
            Assert.Equal("B2", service.GetUrlListByUrlKey(other).Rows[0]["url_title"]);
            Assert.Equal(1, service.UpdateUrlException(new List<string> { other }, "Y"));
            Assert.Contains(site, Column(service.GetUrl(), "web_site_name"));
            DataRow listed = service.GetUrlList().Rows.Cast<DataRow>().Single(r => r["url_key"].ToString() == key);
            Assert.Equal("http://a.example/" + new string('x', 32) + "...", listed["url_sub"]);

            List<UrlForSelect> chosen = service.GetListUrlByKey(key, other);
            Assert.Equal("Y", chosen.Single(u => u.url_key == key).selected);
            Assert.Equal("Y", chosen.Single(u => u.url_key == other).always_deny);
            Assert.Equal(site + "(http://b.example)", chosen.Single(u => u.url_key == other).name);
            Assert.Equal(chosen.Select(u => u.url_key + u.selected + u.always_deny), service.get_url_list_for_PolicySetting(key, other).Select(u => u.url_key + u.selected + u.always_deny));
            Assert.Equal(new List<string> { key }, service.KeepUrlSelection(chosen));
            Assert.Equal(new List<string> { other }, service.KeepUrlAlwaysdenySelection(chosen));
            chosen.ForEach(u => { u.selected = "N"; u.always_deny = "N"; });
            service.SetListUrlSelection(new List<string> { other }, chosen);
            service.SetListUrlAlwaysdenySelection(new List<string> { key }, chosen);
            Assert.Equal(new List<string> { other }, service.KeepUrlSelection(chosen));
            Assert.Equal(new List<string> { key }, service.KeepUrlAlwaysdenySelection(chosen));

            string third = Db.NewKey();
            Assert.False(service.Insert1(new UrlClass { url_key = third, web_site_name = site, url = "http://c.example", url_title = "C", url_description = "" }).Error);
            Assert.False(service.UpdateUrlList1(new UrlClass { url_key = third, web_site_name = site, url = "http://c.example", url_title = "C2", url_description = "" }).Error);
            Assert.Equal("C2", service.GetUrlByKey(third, "").Rows.Cast<DataRow>().Single(r => r["url_key"].ToString() == third)["url_title"]);
            Assert.Equal(1, service.DeleteUrlList(third).iValue);
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, service.DeleteUrlList(key + "," + other, tran));
                tran.Commit();
            }
            Assert.Empty(service.GetUrlListByUrlKey(key).Rows);
        }
    }
}
