using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.BLL.DAO;
using BelbeTra.BLL.DAO.Report;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using Xunit;
using DataSet1 = BelbeTra.BLL.DAO.DataSet1;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Report center, report subscriptions, the temple report view and virtual software groups with
    /// their mappings, licences and pre-assignments.
    /// </summary>
    public class ReportTests
    {
        private static readonly BelbeTraLibrary.Languages Lng = new BelbeTraLibrary.Languages();

        private static void InTran(Func<Trans, int> work, int expected = 1)
        {
            using (Trans tran = new Trans())
            {
                Assert.Equal(expected, work(tran));
                tran.Commit();
            }
        }

        private static List<object> Col(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column]).ToList();
        }

        private static string NewGroup(string name, int count, params string[] software)
        {
            string key = Db.NewKey();
            InTran(t => virtual_softwareService.create().Insert(new virtual_software { VirtualSoftwareKey = key, VirtualSoftwareName = name, IsAudit = "Y", AuthorizeType = "ShareSoftware", SoftwareLicenseCount = count }, t));
            InTran(t => virtual_software_mappingService.create().Insert(software.Select(s => new virtual_software_mapping { VirtualSoftwareKey = key, SoftwareName = s }).ToList(), t), software.Length);
            return key;
        }

        [Fact]
        public void Report_list_names_files_and_subscriptable_reports()
        {
            string key = Db.NewKey(), other = Db.NewKey();
            Assert.Equal(1, new Reports(Db.Adapter()) { reports_key = key, reports_file = "n018.fr3", reports_category = "Assets", reports_description = "Stock" }.Insert());
            Assert.Equal(1, new Reports(Db.Adapter()) { reports_key = other, reports_file = "n019.fr3" }.Insert());
            Db.Run(string.Format("update reports set is_subscriptable='Y' where reports_key='{0}'", key));
            var center = new ReportCenter();
            DataRow row = center.GetReportList().Rows.Cast<DataRow>().Single(r => (string)r["reports_key"] == key);
            Assert.Equal(new object[] { "n018", "n018.fr3", "n018.frx", "~/Report/frx/n018.png" }, new[] { row["reports_id"], row["reports_file_fr3"], row["reports_file_frx"], row["reports_preview"] });
            var sgo = new security_group_organizationService();
            Assert.Equal(string.Empty, center.Search("administrator_user_key", sgo, Lng).Single(r => r.reports_key == other).reports_category);
            var subscriptable = center.Search("administrator_user_key", sgo, Lng, true);
            Assert.Equal("Stock", subscriptable.Single(r => r.reports_key == key).reports_description);
            Assert.DoesNotContain(subscriptable, r => r.reports_key == other);
        }

        [Fact]
        public void Asset_report_view_reads_status_and_history_by_rights()
        {
            string org = Db.Org("Temple"), user = Db.User("temple", org), product = Db.NewKey(), asset = Db.NewKey(), assign = Db.NewKey(), number = "A-" + asset;
            Db.Grant(user, org);
            Db.Insert("product_type", ("product_type_key", product), ("product_type_name", "Laptop"));
            Db.Insert("product", ("product_key", product), ("product_name", "ThinkPad"), ("product_type_key", product));
            Db.Insert("asset", ("asset_key", asset), ("assetnumber", number), ("assign_key", assign));
            Db.Insert("assign", ("assign_key", assign), ("asset_key", asset), ("organization_key", org));
            foreach (int status in new[] { 13, 21 })
            {
                Db.Insert("assign_status", ("assign_status_key", Db.NewKey()), ("assign_status_type", status), ("item_key", asset), ("product_key", product), ("assetnumber", number), ("write_date_time", "20240105120000"));
            }
            Db.Insert("assign_status_history_detail", ("item_key", asset), ("product_key", product), ("assetnumber", number), ("write_date_time", "20240106000000"),
                ("assign_status_no", 5), ("scrap_reason", 0), ("loan_user_org_name", "Borrowers"));
            Func<string, string, AssignStatusType, string, DataTable> now = (u, text, type, list) => new Sylalix_Temple_ReportView(Db.Adapter()).getAssetData(u, "20240101", "20240201", text, type, list);
            Func<string, DataTable> history = list => new Sylalix_Temple_ReportView(Db.Adapter()).getAssetHistoryData(user, "20240101", "20240201", number, AssignStatusType.庫存, list);

            DataTable loans = now(user, "", AssignStatusType.借用, "");
            Assert.Equal(new object[] { 13, "Laptop" }, new[] { loans.Rows.Cast<DataRow>().Single()["assign_status_type"], loans.Rows[0]["product_type_name"] });
            Assert.Equal(new object[] { 21 }, Col(now(user, "laptop", AssignStatusType.借用, "21, x"), "assign_status_type"));
            Assert.Empty(now(Db.User("nobody", ""), "", AssignStatusType.報廢, "").Rows);
            Assert.Equal(new object[] { "Borrowers" }, Col(history("1, 5, 11, 15"), "org2"));
            Assert.Empty(history("5|1").Rows);
            Assert.Empty(new Sylalix_Temple_ReportView(Db.Adapter()).getAssetHistoryData(Db.User("outsider", ""), "20240101", "20240201", number, AssignStatusType.庫存, "1, 5, 11, 15").Rows);
        }

        [Fact]
        public void Subscription_is_inserted_loaded_saved_and_deleted()
        {
            string reportKey = Db.NewKey(), name = "Sub " + reportKey.Substring(0, 8), first = Db.User("first", ""), second = Db.User("second", "");
            Db.Run(string.Format("update users set email='f@corp.local' where users_key='{0}'", first));
            Assert.Equal(1, new Reports(Db.Adapter()) { reports_key = reportKey, reports_file = "s.fr3", reports_description = "Weekly stock" }.Insert());
            Guid serial = Guid.NewGuid();
            string id = serial.ToString();
            var parameterService = reports_subscription_parametersService.create();
            var recipients = reports_subscription_recipientService.create();
            var rs = new reports_subscription
            {
                serial = serial, subscription_name = name, report_format = "pdf", start_date = "2024/01/01", is_disabled = "N", subscript_type = "1", memo = "", d_type = "1", d_intval_d = 2,
                subscription_report = new reports_subscription_report { serial = Guid.NewGuid(), report_name = "s", report_frx_sha1 = "a", report_xml_sha1 = "b", report_frxbase_sha1 = "c", report_frx_base64 = "QQ==", reports_key = reportKey },
                lstSubscriptParameters = parameterService.TranParameters(new Dictionary<string, object> { { "top", 10 }, { "title", "It's" } }), lstRecipient = new List<reports_subscription_recipient> { new reports_subscription_recipient { subscription_key = serial, users_key = first } },
            };
            var service = reports_subscriptionService.create();
            Assert.False(service.Insert(rs).Error);
            Assert.True(service.subscription_nameExist(name + " ", id, false));
            Assert.False(service.subscription_nameExist(name, id, true));

            reports_subscription loaded = service.Load(id).Single();
            Assert.Equal(new object[] { name, "1", 2, "Weekly stock", rs.subscription_report.serial }, new object[] { loaded.subscription_name, loaded.d_type, loaded.d_intval_d, loaded.reports_description, loaded.subscription_report_key });
            Assert.Contains(service.Load(null), s => s.serial == serial);
            var stored = parameterService.Load(id).ToDictionary(p => p.name);
            Assert.Equal(new[] { "10", "System.Int32", "It's", "System.String" }, new[] { stored["top"].value, stored["top"].type, stored["title"].value, stored["title"].type });
            Assert.Equal("f@corp.local", recipients.Load(id).Single().email);
            Assert.Equal(new[] { "s", "QQ==", "Weekly stock" }, reports_subscription_reportService.create().Load(rs.subscription_report.serial.ToString()).Select(r => new[] { r.report_name, r.report_frx_base64, r.reports_description }).Single());

            // Saved again as monthly to the other user: the same report definition (by its hashes) is kept.
            Guid report = rs.subscription_report.serial;
            rs.subscription_report.serial = Guid.NewGuid();
            rs.subscript_type = "3"; rs.m_months = "1,7"; rs.m_type = "1"; rs.m_days = "15"; rs.m_weeks = 2; rs.m_weekday = "1";
            rs.lstRecipient[0].users_key = second;
            Assert.False(service.Save(rs).Error);
            loaded = service.Load(id).Single();
            Assert.Equal(new object[] { "3", "1,7", 2, report, report }, new object[] { loaded.subscript_type, loaded.m_months, loaded.m_weeks, loaded.subscription_report_key, rs.subscription_report.serial });
            Assert.Equal(second, recipients.Load(id).Single().users_key);

            Assert.False(service.Delete(new List<string> { id }).Error);
            Assert.Empty(service.Load(id));
            Assert.Empty(parameterService.Load(id));
            Assert.Empty(reports_subscription_reportService.create().Load(report.ToString()));
        }

        [Fact]
        public void Virtual_software_group_is_inserted_listed_updated_and_deleted()
        {
            var vs = virtual_softwareService.create();
            string name = "VS " + Db.NewKey().Substring(0, 8), key = NewGroup(name, -1), part = Db.NewKey();
            Assert.True(vs.isvirtual_softwareNameExist(name));
            Assert.Single(vs.GetVirtualSoftwareByName(name, "").Rows);
            Assert.Empty(vs.GetVirtualSoftwareByName(name, key).Rows);
            DataRow row = vs.GetVirtualSoftware("virtual_software_name", name, new BelbeTra.Common.Language()).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Shareware", "Unlimited" }, new[] { row["authorize_type"], row["softwareLicense_count"] });
            Assert.Contains("ShareSoftware", Col(vs.GetAuthorizeType(), "authorize_type"));
            foreach (DataTable list in new[] { vs.GetVirtualGroup(), vs.get_virtual_software(), vs.GetVirtualSoftwareGroupComboItem(), vs.GetVirtualGroupForRptIAD054(), vs.GetVirtualGroupForRptIAD026(), vs.GetVirtualGroupForRptIAD008() })
            {
                Assert.Contains(key, Col(list, "virtual_software_key"));
            }

            var changed = new virtual_software { VirtualSoftwareKey = key, VirtualSoftwareName = name, IsAudit = "N", AuthorizeType = "RDSoftware", SoftwareLicenseCount = 3, UserField10 = "u10" };
            InTran(t => vs.Update(changed, t));
            Assert.Equal(new object[] { "N", 3, "u10" }, vs.GetVirtualSoftwareByKey(key).Rows.Cast<DataRow>().Select(r => new[] { r["is_audit"], r["softwareLicense_count"], r["user_field10"] }).Single());
            Assert.DoesNotContain(key, Col(vs.GetVirtualGroupForRptIAD054(), "virtual_software_key"));
            InTran(t => vs.InsertPart(new virtual_software { VirtualSoftwareKey = part, VirtualSoftwareName = name + "b", IsAudit = "Y" }, t));
            Assert.Contains(part, Col(vs.GetVirtualSoftwareGroupComboItem(), "virtual_software_key"));

            InTran(t => vs.Delete(key + "','" + part, t), 2);
            Assert.Empty(Col(vs.GetVirtualGroup(), "virtual_software_key").Intersect(new[] { key, part }));
        }

        [Fact]
        public void Virtual_software_groups_are_saved_from_typed_tables_with_their_mappings()
        {
            var vs = virtual_softwareService.create();
            var map = virtual_software_mappingService.create();
            string key = Db.NewKey(), name = "Typed " + key.Substring(0, 8), app = "App " + key, other = "Other " + key;
            var vsoft = new DataSet1.virtual_softwareDataTable();
            var group = (DataSet1.virtual_softwareRow)vsoft.NewRow();
            group.virtual_software_key = key; group.virtual_software_name = name; group.is_audit = "Y"; group.isdelete = 0; group.authorize_type = "FreeSoftware";
            vsoft.Rows.Add(group);
            var vmap = new DataSet1.virtual_software_mappingDataTable();
            vmap.Rows.Add(key, app);
            Assert.False(vs.insertVirtualSoftAndMappings(vsoft, vmap).Error);
            Assert.Equal(0, vs.GetVirtualSoftware("virtual_software_key", key).Single().softwareLicense_count);
            Assert.Contains(app, Col(map.IsSoftwareAlreadyInVirtualGroup(), "software_name"));
            Assert.Contains(map.getSoftwareMapping(), m => m.software_name == app && m.virtual_software_key == key);
            Assert.Contains(key, Col(vs.GetVirSoftwareForRptCID032(), "Software_key"));

            group.softwareLicense_count = 5; group.memo = "saved";
            vmap.Clear();
            vmap.Rows.Add(key, other);
            Assert.False(vs.SaveVirtualSoftwareGroup(vsoft, vmap).Error);
            Assert.Equal(new object[] { other }, Col(map.GetSoftWare(key), "software_name"));
            Assert.False(vs.SaveMultiVirtualSoftwareGroup("is_audit='N'", new List<string> { key }).Error);
            DataSet1.virtual_softwareRow listed = vs.GetVirtualSoftware(Lng).Single(r => r.virtual_software_key == key);
            Assert.Equal(new object[] { "Not audited", "Free software", "5", "saved" }, new[] { listed["is_auditing"], listed.authorize_type, listed["softwareLicense_count1"], listed.memo });

            // Software names move between groups, by name and as lists.
            string moved = NewGroup("Moved " + key.Substring(0, 8), 0);
            Assert.False(vs.Assign_virtual_software(new ArrayList { other, app }, moved).Error);
            Assert.Equal(new[] { app, other }, Col(map.GetSoftWare(moved), "software_name").OrderBy(n => n).ToArray());
            InTran(t => map.updateVirtualSoftWare(app + ",New " + key, key, t), 2);
            InTran(t => map.Insert(new virtual_software_mapping { VirtualSoftwareKey = key, SoftwareName = "Third" }, t));
            Assert.Equal(3, map.GetSoftWare(key).Rows.Count);
            InTran(t => map.Delete(moved, t));
            Assert.Equal(3, map.Delete(key));

            Assert.False(vs.DeleteVirtualSoftwareGroup(new List<string> { key }).Error);
            Assert.Empty(vs.GetVirtualSoftware("virtual_software_key", key));
        }

        [Fact]
        public void Licences_are_given_counted_listed_and_revoked()
        {
            var vs = virtual_softwareService.create();
            var lic = virtual_software_licenseService.create();
            string app = "Licensed " + Db.NewKey(), key = NewGroup("Lic " + app.Substring(9, 8), 0, app);
            string guid = Db.Computer("cpu", "os", "sp", 0), serial = SQL.getDAL().GetRecord(string.Format("select serial from belbetra where computer_guid='{0}'", guid)).Single();
            Db.Insert("software", ("serial", Db.NewKey()), ("software", app), ("belbetra_serial", serial), ("productkey", "PK-1"));
            Func<string, object> installs = user => vs.GetVirtualGroupSummary(user, Lng).Rows.Cast<DataRow>().Single(r => (string)r["virtual_software_key"] == key)["install_count"];
            Assert.Equal(new[] { 1, 0 }, new[] { Convert.ToInt32(installs("")), Convert.ToInt32(installs(Db.User("nobody", ""))) });
            Assert.Equal(1, Convert.ToInt32(vs.GetNumberOfMissingValue(key, "").Rows[0]["numberOfMissing"]));

            Assert.False(vs.AuthorizedDistribution(key, guid, serial, key, "N").Error);
            Assert.False(vs.SetEmbedded(key, serial, key, "Y").Error);
            int count;
            Assert.Equal(new[] { -2, 1 }, new[] { vs.IsLicenseCountCorrect(key, 0, out count), count });
            Assert.Equal(new[] { 0, -2 }, new[] { lic.IsLicenseCountCorrect(key, 1), lic.IsLicenseCountCorrect(key, 0) });
            Assert.False(lic.GetIsVirtualGroupLicenseEnough(key));
            string err;
            DataRow installed = vs.GetInstalledComputers(key, "Lic", "", out err).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "1", "1", serial }, new[] { installed["authorized"], installed["embedded"], installed["belbetra_serial"] });
            Assert.Equal(new object[] { "PK-1", "1" }, vs.GetInstallStatics(key, "", out err).Rows.Cast<DataRow>().Select(r => new[] { r["productkey"], r["authorized"] }).Single());

            var pre = virtual_software_preassignService.create();
            string preSerial = Db.NewKey(), host = "VM-" + preSerial.Substring(0, 8);
            InTran(t => pre.Insert(new List<virtual_software_preassign> { new virtual_software_preassign { Serial = preSerial, ComputerName = host, VirtualSoftwareKey = key, Memo = "kept" } }, t));
            Assert.Equal(new[] { 1, 1 }, new[] { pre.IsComputerNameExist(host), pre.isComputerNameExist(" " + host + " ") });
            DataTable used = vs.GetLicenseUsed(key, "", Lng, out err);
            Assert.Equal(new[] { "No|Yes|Yes", "Yes|No|kept" }, used.Rows.Cast<DataRow>().Select(r => r["preassign"] + "|" + r["embedded_license"] + "|" + (r["preassign"].Equals("Yes") ? r["preassign_memo"] : r["SoftwareInGroup"])).OrderBy(v => v).ToArray());
            Assert.Equal(2, Convert.ToInt32(vs.GetLicenseUsedValue(key, "").Rows[0]["LicenseUsed"]));

            string licence = (string)used.Rows.Cast<DataRow>().Single(r => r["preassign"].Equals("No"))["serial"];
            // The entity tables and the DAO tables each have their overload.
            var vsl = new BelbeTra.Entity.DataSet1.virtual_software_licenseDataTable();
            vsl.Rows.Add(licence, guid, key, key, "Y", serial, "f1");
            Assert.False(lic.SaveVirtualSoftwareLicense(vsl, new BelbeTra.Entity.DataSet1.virtual_software_preassignDataTable()).Error);
            var vsp = new DataSet1.virtual_software_preassignDataTable();
            vsp.Rows.Add(preSerial, host, key, "kept", "p1");
            Assert.False(lic.SaveVirtualSoftwareLicense(new DataSet1.virtual_software_licenseDataTable(), vsp).Error);
            Assert.Equal("f1", lic.getVirtualSoftLicense(licence, "No").Rows[0]["userfield1"]);
            Assert.Equal("p1", lic.getVirtualSoftLicense(preSerial, "Yes").Rows[0]["userfield1"]);

            Assert.False(vs.SaveMultiVirtualSoftwareGroup("softwareLicense_count=2", new List<string> { key }).Error);
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, vs.ReleaseLicense(serial, tran).iValue);
                tran.Commit();
            }
            Assert.Equal(1, vs.GetVirtualSoftware("virtual_software_key", key).Single().softwareLicense_count);
            Assert.False(vs.CancellationOfauthorization(new List<virtual_softwareService.RevokeItem> { new virtual_softwareService.RevokeItem { serial = licence, preassign = "No" } }).Error);
            Assert.Empty(lic.getVirtualSoftLicense(licence, "No").Rows);
            Assert.Equal(1, lic.CancellationOfauthorization(new List<RevokeItem> { new RevokeItem { serial = preSerial, preassign = "Yes" } }).iValue);
            Assert.Equal(0, pre.IsComputerNameExist(host));
        }

        [Fact]
        public void Count_of_the_groups_of_a_derived_table_that_looks_outside_is_made_without_it()
        {
            Assert.Equal("select (SELECT COUNT(DISTINCT CASE WHEN m.k IS NOT NULL THEN CONCAT(IFNULL(CONCAT('=', s.p), '~'), CHAR(9), IFNULL(CONCAT('=', m.k), '~')) END) n FROM s join m on m.k = a.k) x from a",
                DataAccessLayer.TSqlToMySql("select (select count(c) n from (select s.p, m.k c from s join m on m.k = a.k group by s.p, m.k) t) x from a", true));
            string own = "select (select count(c) from (select s.p, m.k c from s join m on m.k = s.k group by s.p, m.k) t) x from a";
            Assert.Equal(own, DataAccessLayer.TSqlToMySql(own, true));
        }
    }
}
