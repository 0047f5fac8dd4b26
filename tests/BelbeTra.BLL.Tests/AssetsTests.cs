using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTra.Entity.Lifecycle;
using BelbeTraLibrary;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Assets, statuses, life cycle, products, agent installs, anti-theft, software, PC detail, CPE export, dashboard.
    /// </summary>
    public class AssetsTests
    {
        private const string Admin = "administrator_user_key";
        private static readonly Languages Lng = new Languages();
        private static string Today { get { return DateTime.Now.ToString("yyyyMMdd"); } }
        private static string K() { return Db.NewKey().Substring(0, 8); }
        private static DataTable Table(string sql, params object[] args) { return SQL.getDAL().getTable(string.Format(sql, args)); }
        private static IEnumerable<DataRow> Rows(DataTable t) { return t.Rows.Cast<DataRow>(); }
        private static bool Has(DataTable t, string column, string value) { return Rows(t).Any(r => r[column].ToString() == value); }
        private static void Row(string table, params (string, object)[] values) { Db.Insert(table, values.Prepend(("serial", Db.NewKey())).ToArray()); }
        private static void Sw(string serial, string name, string publisher = "", string version = "") { Row("software", ("belbetra_serial", serial), ("software", name), ("publisher", publisher), ("version", version)); }

        private static string Viewer(string name, string org)
        {
            string user = Db.User(name, org);
            Db.Grant(user, org);
            return user;
        }

        private static string[] Pc(string org, string user, string sets = "")
        {
            string guid = Db.Computer("cpu", "os", "sp", 0);
            Db.Run(string.Format("update belbetra set organization_key='{0}', userkey='{1}'{2} where computer_guid='{3}'", org, user, sets, guid));
            return Table("select serial, computername from belbetra where computer_guid='{0}'", guid).Rows[0].ItemArray.Select(v => v.ToString()).ToArray();
        }

        private static string Type(string name)
        {
            var type = new product_type { ProductTypeKey = Db.NewKey(), ProductTypeName = name, Description = "d" };
            Assert.Equal(1, new product_typeService().Insert(type));
            return type.ProductTypeKey;
        }

        private static assets Asset(string name, string org, string type, string status = "ASSET_STATUS_INUSE")
        {
            var asset = new assets { asset_key = Db.NewKey(), equipment_name = name, asset_id = "ID-" + name, equipment_type_key = type, custodian_orgkey = org, status_key = status, price = 1200.5m, purchase_order_no = "PO-" + name };
            Assert.Equal(1, new assetsService().Insert(asset));
            return asset;
        }

        [Fact]
        public void Asset_is_added_counted_updated_given_a_keeper_and_deleted()
        {
            var service = new assetsService();
            string k = K(), org = Db.Org("Org " + k), user = Db.User("keeper" + k, org), type = Type("T" + k);
            assets asset = Asset("EQ" + k, org, type);
            DataRow row = service.GetAssetByKey(asset.asset_key).Rows[0];
            Assert.Equal(new object[] { "EQ" + k, 1200.5m, "Org " + k }, new[] { row["equipment_name"], row["price"], row["org_name"] });
            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { service.GetCount("EQ" + k, type, ""), service.GetCount("EQ" + k, type, asset.asset_key),
                service.GetlifeCyleMainAssetIDExist(asset.asset_id, ""), service.GetlifeCyleMainAssetIDExist(asset.asset_id, asset.asset_key) });
            asset.memo = "moved";
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Update(asset, tran));
                var change = new assets_status_change { AssetsStatusChangeKey = Db.NewKey(), AssetKey = asset.asset_key, StatusKey = "ASSET_STATUS_SCRAPPED", StatusChangeDate = Today };
                Assert.Equal(1, new assets_status_changeService().Insert(change, tran));
                tran.Commit();
            }
            Assert.Equal("報廢", new assets_status_changeService().GetAssetsStatusChange(asset.asset_key, new AssetStatus(Lng)).Rows[0]["asset_status"]);
            Assert.Equal(1, service.ModifyKey(org, user, asset.asset_key));
            row = service.GetAssetByKey(asset.asset_key).Rows[0];
            Assert.Equal(new object[] { "moved", "keeper" + k, org }, new[] { row["memo"], row["disaplay_name"], row["org_key"] });
            Assert.Contains("EQ" + k, service.GetColumnDistinct("equipment_name"));
            Assert.Empty(service.GetColumnDistinct("no_such_column"));

            Assert.Equal(1, service.Delete(asset.asset_key));
            Assert.Equal(0, service.GetAssetByKey(asset.asset_key).Rows.Count);
            var numbers = new DataTable();
            numbers.Columns.Add("assetnumber");
            numbers.Rows.Add("N1");
            numbers.Rows.Add("N2");
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, service.Insert(asset, numbers, tran));
                System.Data.Common.DbTransaction open = tran.DbTrans;
                open.Commit();
                service.ReleaseTransaction(ref open);
                Assert.Null(open);
            }
            Assert.Equal(2, service.GetCount("EQ" + k, type, ""));
        }

        [Fact]
        public void Asset_of_a_computer_follows_it_and_is_released_and_detached()
        {
            var service = new assetsService();
            string k = K(), org = Db.Org("Org " + k), user = Db.User("u" + k, org), other = Db.User("o" + k, Db.Org("Other " + k));
            string[] pc = Pc(org, user, ", ip='10.0.0.9', mac='AA-BB', asset='TAG" + k + "'");
            assets asset = Asset("PCA" + k, "", Type("T" + k));
            asset.belbetra_serial = pc[0];
            Db.Run(string.Format("update assets set belbetra_serial='{0}' where asset_key='{1}'", pc[0], asset.asset_key));
            Db.Insert("computer_relation", ("asset_key", asset.asset_key), ("belbetra_serial", pc[0]));

            Assert.False(SQL.getDAL().ExecuteNoneQuery(service.AddAssetUpdateSQL(pc[0])).Error);
            DataRow row = service.GetAssetsBySerial(pc[0]).Rows[0];
            Assert.Equal(new object[] { "10.0.0.9", "AA-BB", user, org, "TAG" + k, pc[1] }, new[] { row["ip_address"], row["mac"], row["custodian_userkey"], row["custodian_orgkey"], row["asset_id"], row["computername"] });
            Db.Run(string.Format("update belbetra set ip='10.0.0.10' where serial='{0}'", pc[0]));
            Assert.False(new LifecycleMainService().UpdateAssetsSyncRelatedComputer(asset.asset_key).Error);
            Assert.Equal("10.0.0.10", service.GetAssetsBySerial(pc[0]).Rows[0]["ip_address"]);

            asset.custodian_userkey = other;
            asset.asset_id = "NEW" + k;
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.AssetUpdateBelbeTra(asset, new List<string> { pc[0] }, tran));
                tran.Commit();
            }
            Assert.Equal(new object[] { other, "NEW" + k }, Table("select userkey, asset from belbetra where serial='{0}'", pc[0]).Rows[0].ItemArray);
            Assert.False(Has(service.GetAssetsList("PCA" + k, ""), "asset_key", asset.asset_key));
            Assert.False(service.ReleasedAsset(pc[0], "", null, true).Error);
            Assert.Equal("", Table("select asset from belbetra where serial='{0}'", pc[0]).Rows[0][0]);
            Assert.Equal(0, service.GetAssetsBySerial(pc[0]).Rows.Count);
            Db.Insert("computer_relation", ("asset_key", asset.asset_key), ("belbetra_serial", pc[0]));
            Assert.False(service.UnAttachComputer(new List<string> { asset.asset_key }).Error);
            Assert.True(Has(service.GetAssetsList("PCA" + k, ""), "asset_key", asset.asset_key));
        }

        [Theory]
        [InlineData("GetAllAssetsForRptBDI009", "e_name", "{0}( ID-{0} )")]
        [InlineData("GetAssetCheckMainForRptIAD012", "asset_check_name", "Check {0}")]
        [InlineData("GetAssetEquipmentNameForRptIAD028", "equipment_name", "{0}")]
        [InlineData("GetAssetPurchaseOrderForRptIAD001", "purchase_order_no", "PO-{0}")]
        [InlineData("GetAssetUsersForRptIAD031", "the_name", "Org {0}")]
        [InlineData("GetAssetCheckMainForRptIAD055", "AID", "ID-{0}\\{0}")]
        [InlineData("GetAssetCheckMainForRptIAD044", "Product", "{0}")]
        [InlineData("GetAllAssetsForRptIAS005", "product_type_name", "T{0}")]
        [InlineData("GetAssetCheckMainForRptIAD010", "product_type_name", "T{0}")]
        [InlineData("GetAssetsType", "product_type_name", "T{0}")]
        public void Asset_report_lists_show_the_asset(string method, string column, string expected)
        {
            string k = K();
            assets asset = Asset(k, "", Type("T" + k));
            new assetsService().ModifyKey("", Db.User("u" + k, Db.Org("Org " + k)), asset.asset_key);
            Db.Insert("asset_check_main", ("asset_check_main_key", Db.NewKey()), ("asset_check_name", "Check " + k), ("isdelete", 0));
            Assert.True(Has((DataTable)typeof(assetsService).GetMethod(method).Invoke(new assetsService(), null), column, string.Format(expected, k)));
        }

        [Fact]
        public void Assets_for_a_stock_check_are_those_the_user_sees_with_status_names()
        {
            string k = K(), org = Db.Org("Org " + k), user = Viewer("u" + k, org), type = Type("T" + k);
            Asset("Mine" + k, org, type);
            Asset("Theirs" + k, Db.Org("Other " + k), type);
            DataTable table = new assetsService().GetAssetCheckCreateAssetData(user, Lng, "product_name LIKE '%" + k + "'");
            Assert.Equal(typeof(bool), table.Columns["selected"].DataType);
            DataRow row = Rows(table).Single();
            Assert.Equal(new object[] { false, "Mine" + k, "使用中", "Org " + k }, new[] { row["selected"], row["product_name"], row["status_name"], row["org_name"] });
        }

        [Fact]
        public void Life_cycle_list_names_statuses_types_and_computers_in_the_users_scope_and_statuses_are_kept()
        {
            var service = new LifecycleMainService();
            string k = K(), org = Db.Org("Org " + k), user = Viewer("u" + k, org), stranger = Viewer("s" + k, Db.Org("S" + k));
            Assert.False(service.InsertStatus("Status " + k).Error);
            string status = Rows(service.GetProductStatus()).Single(r => r["descript"].ToString() == "Status " + k)["status_key"].ToString();
            string[] pc = Pc(org, user);
            assets first = Asset("LC" + k + "-1", org, Type("NETWORKDEVICE"), status), second = Asset("LC" + k + "-2", "", Type("T" + k), "ASSET_STATUS_IDLE");
            Db.Run(string.Format("update assets set belbetra_serial='{0}' where asset_key='{1}'", pc[0], first.asset_key));
            Db.Insert("computer_relation", ("asset_key", first.asset_key), ("belbetra_serial", pc[0]));
            new assetsService().ModifyKey("", user, second.asset_key);

            List<LifecycleMain> list = service.GetlifeCyleMainNew("equipment_name", "LC" + k, 1, user, Lng, null).OrderBy(a => a.equipment_name).ToList();
            Assert.Equal(new[] { "Status " + k, "Network device", pc[1] }, new[] { list[0].asset_status, list[0].product_type_name, list[0].computername });
            Assert.Equal(new[] { "閒置", org, "u" + k }, new[] { list[1].asset_status, list[1].org_key, list[1].disaplay_name });
            Assert.Empty(service.GetlifeCyleMainNew("equipment_name", "LC" + k + "-2", 0, stranger, Lng, null));
            Assert.Equal(pc[1], ((List<LifecycleMain>)service.GetlifeCyleMainNew(first.asset_key, user, Lng, null).obj).Single().attachComputer);

            Assert.Equal(new[] { false, true, true }, new[] { service.CheckStatusExist("Status " + k, ""), service.CheckStatusExist("Status " + k, status), service.CheckStatusExist("New " + k, "") });
            Assert.False(service.UpdateStatus("New " + k, status).Error);
            Assert.False(service.CheckStatusExist("New " + k, ""));
            Assert.Equal(new List<string> { "ID-LC" + k + "-1" }, service.isStatusBindAssets(status));
            Assert.Equal(1, service.SaveLifeCycle(string.Format("update assets set memo='x' where asset_key='{0}'", first.asset_key)).iValue);
            Assert.False(service.DeleteStatus(status).Error);
            Assert.False(Has(service.GetProductStatus(), "status_key", status));
        }

        [Fact]
        public void Status_key_with_a_quote_is_checked_and_deleted()
        {
            var service = new LifecycleMainService();
            string k = K(), status = "it's " + k;
            Db.Insert("product_status", ("status_key", status), ("descript", "Quoted " + k));
            Asset("Q" + k, "", Type("T" + k), status);
            Assert.Equal(new List<string> { "ID-Q" + k }, service.isStatusBindAssets(status));
            Assert.False(service.DeleteStatus(status).Error);
            Assert.False(Has(service.GetProductStatus(), "status_key", status));
        }

        [Fact]
        public void Computers_are_mapped_to_users_by_domain_login_once()
        {
            string k = K(), org = Db.Org("Org " + k), user = Db.User("u" + k, org), other = Db.User("o" + k, org);
            Db.Run(string.Format("update users set domain_login_id='jd{0}', domain_name='CORP' where users_key='{1}'", k, user));
            string[] pc = Pc("", "", string.Format(", userid='JD{0}', nt_domain='corp'", k));
            Assert.True(mappingService.DeviceMappingUser(false, false, false) > 0);
            Assert.Equal(new object[] { user, org }, Table("select userkey, organization_key from belbetra where serial='{0}'", pc[0]).Rows[0].ItemArray);
            Db.Run(string.Format("update users set domain_login_id='jd{0}', domain_name='CORP.LOCAL' where users_key='{1}'", k, other));
            mappingService.DeviceMappingUser(true, false, true);
            Assert.Equal(user, Table("select userkey from belbetra where serial='{0}'", pc[0]).Rows[0][0]);
        }

        [Fact]
        public void Product_types_are_added_found_renamed_and_deleted_softly()
        {
            var service = new product_typeService();
            string k = K(), key = Type("T" + k);
            Db.Insert("product", ("product_key", Db.NewKey()), ("product_name", "P" + k), ("product_type_key", key), ("isdelete", 0));
            Assert.True(Has(service.GetProductTypes(), "product_type_key", key));
            Assert.Equal(1, service.GetCount("", "T" + k));
            Assert.Equal(1, service.Update(new product_type { ProductTypeKey = key, ProductTypeName = "R" + k, Description = "x" }));
            Assert.Equal("R" + k, service.GetProductTypeByKey(key).Rows[0]["product_type_name"]);
            Assert.Equal("R" + k, Rows(new productService().GetProduct(key + "','" + Db.NewKey())).Single()[0]);
            Assert.Equal(1, service.Delete(key));
            Assert.Equal(0, service.GetProductTypeByKey(key).Rows.Count);
            string snmp = service.GetSNMPTypeKey();
            Assert.Equal(snmp, service.GetSNMPTypeKey());
            Assert.Equal("NETWORKDEVICE", service.GetProductTypeByKey(snmp).Rows[0]["product_type_name"]);
        }

        [Fact]
        public void Agent_install_list_is_kept_with_module_names_history_and_soft_delete()
        {
            var service = agentinstallSerivce.create();
            string k = K();
            var item = new agentinstall { serial = Db.NewKey(), itsetup_name = "Setup " + k, agentsource = "src", installpath = @"\\srv\share", installpath_internet = "ftp://user:pw@host/x", module = "A01,A04-01", memo = "m", is_default = "Y" };
            Assert.False(service.InsertAgentInstallList(item).Error);
            Assert.True(service.IsAgentInstallListExist(new agentinstall { serial = Db.NewKey(), itsetup_name = " Setup " + k + " " }));
            Assert.False(service.IsAgentInstallListExist(item));
            item.memo = "changed";
            Assert.False(service.UpdateAgentInstallList(item).Error);
            Assert.False(service.WriteModifyHistory(item, "admin").Error);
            Assert.False(service.ResetDefaultInstallList().Error);
            agentinstall stored = service.GetList_AgentInstallList(Lng).Single(a => a.serial == item.serial);
            Assert.Equal(new[] { "Asset management module,Communication and storage devices", "ftp://host/x", @"\\srv\share", "changed", "N" },
                new[] { stored.module_lng, stored.installpath_internet_, stored.installpath, stored.memo, stored.is_default });
            Assert.Contains("admin", stored.modify_history);
            Assert.False(service.DeleteAgentInstallList(item.serial).Error);
            Assert.DoesNotContain(service.GetList_AgentInstallList(Lng), a => a.serial == item.serial);
        }

        [Fact]
        public void Lost_computer_is_listed_with_its_latest_report_set_mapped_and_deleted()
        {
            var service = new antitheftService();
            string error, serial = Db.NewKey(), logKey = Db.NewKey();
            var lost = new antitheft { antitheft_key = Db.NewKey(), belbetra_serial = serial, computername = "Lost", isdelete = "0", enable_at = "Y", lost_reason = "theft" };
            Assert.Equal(1, service.AddATList(lost, out error));
            foreach (string time in new[] { "20240102000000", "20240101000000" })
            {
                Db.Insert("antitheft_log", ("antitheft_log_key", time == "20240102000000" ? logKey : Db.NewKey()), ("antitheft_key", lost.antitheft_key), ("belbetra_serial", serial), ("audit_datetime", time));
            }
            lost.lost_memo = "left in taxi";
            Assert.Equal(1, service.UpdateATList(lost, out error));
            lost.trace_freq = "5";
            lost.cmd = "lock";
            Assert.Equal(1, service.UpdateATSetByRow(lost, out error));
            Assert.Equal(0, service.UpdateATSetByRow(new antitheft { antitheft_key = lost.antitheft_key, belbetra_serial = "other" }, out error));
            antitheft listed = service.QueryATList(Admin, null, Lng).Single(a => a.antitheft_key == lost.antitheft_key);
            Assert.Equal(new[] { "20240102000000", "left in taxi", "5", "lock" }, new[] { listed.audit_datetime, listed.lost_memo, listed.trace_freq, listed.cmd });
            Assert.Equal(1, service.UpdateMapDataByRow(new antitheft_log { antitheft_log_key = logKey, belbetra_serial = serial, latitude = "25.03", _mapdata = "map" }, out error));
            antitheft_log log = service.QueryATLList(lost, Admin, null, Lng).Single(l => l.antitheft_log_key == logKey);
            Assert.Equal(new[] { "25.03", "map" }, new[] { log.latitude, log._mapdata });
            lost.isdelete = "1";
            Assert.Equal(1, service.DelATListByRow(lost, out error));
            Assert.DoesNotContain(service.QueryATList(Admin, null, Lng), a => a.antitheft_key == lost.antitheft_key);
        }

        [Theory]
        [InlineData("GetSoftwareForRptCID007", "software")]
        [InlineData("GetSoftwareForRptCIS005", "software")]
        [InlineData("GetSoftwareForRptCID030", "software")]
        [InlineData("GetSoftwareForRptCID006", "software")]
        [InlineData("GetSoftwareForRptCID032", "Software_key")]
        [InlineData("GetSoftwareForRptIAS004", "software_name")]
        [InlineData("GetVirtualAllowSelectSoftware", "software")]
        public void Software_report_lists_show_installed_software(string method, string column)
        {
            string k = K();
            Sw(Pc(Db.Org("Org " + k), "")[0], "SW " + k);
            Db.Insert("virtual_software", ("virtual_software_key", Db.NewKey()), ("virtual_software_name", "SW " + k), ("isdelete", 0));
            var service = new softwareService();
            DataTable table = method == "GetVirtualAllowSelectSoftware" ? service.GetVirtualAllowSelectSoftware("Y") : (DataTable)typeof(softwareService).GetMethod(method).Invoke(service, null);
            Assert.True(Has(table, column, "SW " + k));
        }

        [Fact]
        public void Software_is_counted_per_group_and_listed_per_computer()
        {
            string k = K(), org = Db.Org("Org " + k), user = Viewer("u" + k, org), group = Db.NewKey(), name = "O'Neil " + k;
            string[] pc = Pc(org, user);
            Sw(pc[0], name, "", "1.0");
            Sw(pc[0], "Free " + k);
            var service = new softwareService();
            Assert.Equal(new[] { "Free " + k }, Rows(service.GetSoftWares(k, name)).Select(r => r[0].ToString()));
            Db.Insert("virtual_software", ("virtual_software_key", group), ("virtual_software_name", "Group " + k), ("isdelete", 0));
            Db.Insert("virtual_software_mapping", ("virtual_software_key", group), ("software_name", name));
            Assert.Empty(service.GetSoftWares(k, "Free " + k).Rows);
            Assert.Equal(name, datacenterService.create().GetSoftWare(group).Rows[0]["software_name"]);

            DataRow count = Rows(service.GetSoftWareCount(SecurityBase.getBindOrganizationSQLCondition1(user, false, "d"))).Single(r => r["software"].ToString() == name);
            Assert.Equal(new object[] { "Group " + k, 1, 1 }, new[] { count["virtual_software_name"], Convert.ToInt32(count["mapping_count"]), Convert.ToInt32(count["cnt"]) });
            DataRow detail = Rows(service.GetSoftWareDeail(SecurityBase.getBindOrganizationSQLCondition1(user, false), name)).Single();
            Assert.Equal(new object[] { pc[1], "u" + k, "1.0" }, new[] { detail["computer_name"], detail["user_name"], detail["version"] });
        }

        [Theory]
        [InlineData("LoadPhysicalDisk", "physical_disk", "disk_name")]
        [InlineData("LoadNics", "tcpips", "nic")]
        [InlineData("LoadBluetooths", "bluetooths", "bluetooth_name")]
        [InlineData("Loadinfrareds", "infrareds", "infrared_name")]
        [InlineData("LoadAntivirus", "software", "software")]
        [InlineData("LoadMonitors", "monitor", "monitor_name")]
        [InlineData("LoadRecently", "recentlylog", "filename")]
        [InlineData("LoadHotfix", "hotfix", "hotfix")]
        public void Pc_detail_tree_lists_the_computers_parts(string method, string table, string column)
        {
            string serial = Db.NewKey(), k = K();
            foreach (string[] part in new[] { new[] { "second", "10" }, new[] { "first", "9" } })
            {
                var values = new List<(string, object)> { ("serial", Db.NewKey()), ("belbetra_serial", serial), (column, part[0] + " " + k) };
                values.AddRange(table == "software" ? new (string, object)[] { ("is_antivirus", "Y"), ("antivirus_sort", part[1]) } : new (string, object)[0]);
                Db.Insert(table, values.ToArray());
            }
            var rows = Rows((DataTable)typeof(pclistdetail_treeService).GetMethod(method).Invoke(new pclistdetail_treeService(), new object[] { serial })).Select(r => r[column].ToString()).ToList();
            // Antivirus programs come in the number order of their sort (9 before 10), monitors by name.
            Assert.Equal(new[] { "first " + k, "second " + k }, method == "LoadAntivirus" || method == "LoadMonitors" ? rows : rows.OrderBy(r => r).ToList());
        }

        [Fact]
        public void Pc_detail_reads_the_computer_its_user_and_organization()
        {
            string k = K(), org = Db.Org("Org " + k), user = Db.User("u" + k, org);
            string[] pc = Pc(org, user, ", hosttype='2'");
            var service = new pclistdetail_treeService();
            Assert.Equal("2", service.initSecurityData(pc[0]).Rows[0]["hosttype"]);
            Row("physical_disk", ("belbetra_serial", pc[0]));
            Assert.Equal("N", service.LoadPhysicalDisk(pc[0]).Rows[0]["is_system_disk1"]);
            BelbeTraSystem.Struct.User found = service.getUser(user);
            Assert.Equal(new[] { org, "E-u" + k, "u" + k }, new[] { found.organizaionKey, found.employee_id, found.userName });
            Assert.Equal("Org " + k, service.getOrg(org).organizationName);
            Assert.Null(service.getOrg(Db.NewKey()).organizaionKey);
        }

        [Fact]
        public void Cpe_dictionary_names_installed_software_and_the_export_is_listed()
        {
            var service = new cpeexportService();
            string k = K(), org = Db.Org("Org " + k), user = Viewer("u" + k, org), pc = Pc(org, user)[0];
            Sw(pc, "Tool" + k, "Acme" + k, "2.0");
            Sw(pc, "Other Appx" + k, "X", "1");
            service.truncateCPEDictionary();
            Assert.Equal(2, service.InsertCPEDataToDB(string.Format("('{0}','Tool{1} 2.0','cpe:2.3:a:acme:tool:2.0','a','acme{1}','tool','2.0','*','','','','','',''),('{2}','Other App','cpe:o','a','o','other_app{1}','','','','','','','',''),", Db.NewKey(), k, Db.NewKey())));
            Assert.Equal(1, service.InsertCPEDataToDB1(string.Format("insert into cpe_vendor_mapping(serial,belbetra_vendor,cpe_vendor) values('{0}','Acme{1}','acme{1}')", Db.NewKey(), k)));

            // Matched by vendor and title; the other program has no exact match, and a close name counts only when asked (Y) at 60 %.
            DataTable named = service.getCPEData(user, null, 1, "1.2", "Org", "N,80,0");
            Assert.Equal(new[] { "N/A", "cpe:2.3:a:acme:tool:2.0" }, Rows(named).OrderBy(r => r["product"]).Select(r => r["cpe23"].ToString()));
            DataTable guessed = service.getCPEData1(user, null, 1, "1.2", "Org", "Y,60,0");
            Assert.Equal(new[] { "Other App", "Tool" + k + " 2.0" }, Rows(guessed).Select(r => r["cpetitle"].ToString()).OrderBy(t => t));
            Assert.Equal(2, service.getBelbeTraSoftwareData(user, null, 1, "1.2", "Org").Rows.Count);

            Assert.False(service.saveExportResult(named, 0, 7, 1, "me").Error);
            Assert.Equal(new[] { "1.2", "me" }, new cpeexportlistService().getAssetsExportList().Where(e => e.cpe_product == "Tool" + k).Select(e => new[] { e.cpe_oid, e.author }).Single());
            Assert.Equal(2, Rows(new cpeexportlistService().getExportList()).Count(r => r["author"].ToString() == "me" && r["asset_type"].ToString() == "7"));
        }

        [Fact]
        public void Cpe_settings_and_windows_update_ids_are_read()
        {
            var service = new cpeexportService();
            Assert.Equal(1, service.saveDataSetting("oid1||Org name||key1"));
            var setting = service.getCPEDataSetting();
            Assert.Equal(new object[] { "oid1", "Org name", "key1" }, new[] { setting["oid"], setting["oname"], setting["api_key"] });
            Assert.Equal(0.6, cpeexportService.getSimilarity("Other Appx", "other_app"), 3);

            string k = K(), org = Db.Org("Org " + k), user = Viewer("u" + k, org), pc = Pc(org, user)[0];
            foreach (string hotfix in new[] { "Security Update for Windows (KB5001234)", "Update (KBX)" })
            {
                Row("hotfix", ("belbetra_serial", pc), ("hotfix", hotfix), ("product", "Microsoft Windows"));
            }
            DataTable kb = service.getKBIDData(user, null, 1, "oid1", "Org name");
            Assert.Equal("KB5001234", Rows(kb).Single()["kbid"]);
            Assert.False(service.saveExportResult(kb, 1, 8, 1, "kb" + k).Error);
            Assert.Equal("KB5001234", new cpeexportlistService().getKBIDExportList().Single(e => e.author == "kb" + k).kbid);
        }

        /// <summary>A user who sees one organization with one computer and all its agents report: key, user, serial, name.</summary>
        private static string[] Dashboard()
        {
            string k = K(), org = Db.Org("Dash " + k), user = Viewer("d" + k, org), now = DateTime.Now.ToString("yyyyMMddHHmmss"), violation = Db.NewKey();
            string[] pc = Pc(org, user, string.Format(", hosttype='1', os='OS {0}', first_write_date='{1}080000', shutdownorreboottime='{1}090000'", k, Today));
            Sw(pc[0], "SW " + k, "", "1.0");
            Row("hotfix", ("belbetra_serial", pc[0]), ("hotfix", "KB " + k));
            Row("tasklist_log", ("belbetra_serial", pc[0]), ("process", "P " + k), ("audit_datetime", now.Substring(0, 10) + "3000"));
            Row("appusage", ("computer_name", pc[1]), ("organization_key", org), ("process", "APP " + k), ("uses_date", Today + "1200"), ("isgreensoftware", "N"));
            Db.Insert("violation_log", ("violation_log_key", violation), ("belbetra_serial", pc[0]), ("violation_type", "url"), ("violation_datetime", now), ("computer_name", pc[1]));
            Db.Insert("violation_log_url", ("violation_log_key", violation), ("url_address", "http://x"));
            Row("power_status_log", ("belbetra_serial", pc[0]), ("computer_name", pc[1]), ("status", "3"), ("status_datetime", Today + "080000"), ("org_key", org));
            Db.Insert("system_change", ("system_change_key", Db.NewKey()), ("computer_name", pc[1]), ("change_type", "USB ADD"), ("audit_date", Today), ("org_key", org));
            Db.Insert("intel_vpro_config", ("belbetra_serial", pc[0]), ("is_vpro", "Y"));
            Db.Insert("ignorelist", ("computername", "IG" + k));
            Pc(org, "", string.Format(", computername='IG{0}', isdelete=1", k));
            assets asset = Asset("EQ" + k, org, Type("T" + k), "ASSET_STATUS_SCRAPPED");
            Db.Run(string.Format("update assets set warranty='{0}', maintenance_due_date='{1}' where asset_key='{2}'", DateTime.Now.AddDays(3).ToString("yyyyMMdd"), DateTime.Now.AddDays(-1).ToString("yyyyMMdd"), asset.asset_key));
            return new[] { k, user, pc[0], pc[1] };
        }

        /// <summary>
        /// Getcc{widget} gives the label a count of 1; GetData_{widget} (or GetData_Warranty_MDD) of the label's drill-down value lists the item.
        /// Arguments go by parameter: a list takes the chart value, "cc" the widget, the dashboard setting nothing, any other text the drill-down value.
        /// </summary>
        [Theory]
        [InlineData("Hosttype", "PC", "PC")]
        [InlineData("PCList", "Computer List", "Computer List")]
        [InlineData("PCList", "Ignore List", "Ignore List", "IG{0}")]
        [InlineData("OS", "OS {0}", "OS {0}")]
        [InlineData("MDD", "Expired", "Expired", "EQ{0}")]
        [InlineData("Warranty", "Expires within 7 days", "Expires within 7 days", "EQ{0}")]
        [InlineData("AssetsStatus", "報廢", "報廢", "EQ{0}")]
        [InlineData("SoftwareStatistics", "SW {0}", "SW {0}||Installed")]
        [InlineData("HotfixStatistics", "KB {0}", "KB {0}||Updated")]
        [InlineData("AppUsageStatistics", "APP {0}", "APP {0}")]
        [InlineData("SoftwareVersionStatistics", "SW {0}-1.0", "SW {0}-1.0", "{1}", "SW {0}")]
        [InlineData("TaskListStatistics", "P {0}", "P {0}")]
        [InlineData("ViolationTimesMonthlyStatistics", "Website Browsing Violation", "Website Browsing Violation")]
        [InlineData("AgentInstallDateStatistics", "Today", "Today")]
        [InlineData("USBUsageStatistics", "{1}", "{1}")]
        [InlineData("PowerStatusShutdown", "Today", "Today")]
        [InlineData("PowerStatusLogin", "Today", "Today")]
        [InlineData("IntelvProMachine", "vPro", "vPro")]
        public void Dashboard_widget_counts_the_users_computer_and_lists_it_behind_its_label(string widget, string label, string drill, string expected = "{1}", string chartValue = null)
        {
            string[] w = Dashboard();
            Func<string, string> f = s => string.Format(s, w[0], w[3]);
            Func<string, string, DataTable> call = (name, value) =>
            {
                var method = typeof(datacenterService).GetMethod(name);
                return (DataTable)method.Invoke(datacenterService.create(), method.GetParameters().Select(p => p.ParameterType == typeof(Languages) ? Lng
                    : p.ParameterType == typeof(List<string>) ? new List<string> { value } : p.Name == "userkey" ? w[1] : p.Name == "cc" ? "cc" + widget
                    : p.Name == "sUSBUsageOfDashboard" ? "" : (object)value).ToArray());
            };
            DataTable chart = call("Getcc" + widget, f(chartValue ?? label));
            DataTable data = call(widget == "MDD" || widget == "Warranty" ? "GetData_Warranty_MDD" : "GetData_" + widget, f(drill));
            Assert.Equal(1, Convert.ToInt32(Rows(chart).Single(r => r.ItemArray.Contains(f(label)))[chart.Columns.Count - 1]));
            Assert.Contains(Rows(data), r => r.ItemArray.Contains(f(expected)));
        }

        [Fact]
        public void Licence_light_counts_installs_the_user_may_see()
        {
            string[] w = Dashboard();
            string other = Viewer("o" + w[0], Db.Org("O" + w[0])), group = Db.NewKey();
            Db.Insert("virtual_software", ("virtual_software_key", group), ("virtual_software_name", "Group " + w[0]), ("isdelete", 0), ("softwareLicense_count", 0));
            Db.Insert("virtual_software_mapping", ("virtual_software_key", group), ("software_name", "SW " + w[0]));
            var dc = datacenterService.create();
            Assert.True(Has(dc.GetccSoftware(w[1], Lng), "Light", "Licences insufficient"));
            Assert.Equal(1, Convert.ToInt32(Rows(dc.GetData_Software("Licences insufficient", w[1], Lng)).Single(r => r["serial"].ToString() == group)["install_count"]));
            Assert.Equal(0, Convert.ToInt32(Rows(dc.GetData_Software("Licences sufficient", other, Lng)).Single(r => r["serial"].ToString() == group)["install_count"]));
        }

        [Fact]
        public void Usb_mode_is_counted_per_computer_policy_or_per_user()
        {
            string[] w = Dashboard();
            string policy = PolicyTests.NewPolicy("USB " + w[0]);
            Db.Run(string.Format("insert into policy_apply(policy_apply_key,policy_key,deny_setting_type,item_key,is_offline_policy) values('{0}','{1}',0,'{2}','N')", Db.NewKey(), policy, w[2]));
            var dc = datacenterService.create();
            Assert.False(deny_settingService.create().Save(0).Error);
            Assert.Equal(1, Convert.ToInt32(Rows(dc.GetccPolicyUSBMode(w[1], Lng)).Single(r => r["usb_status_lng"].ToString() == "Deny")["cnt"]));
            Assert.Equal("USB " + w[0], Rows(dc.GetData_PolicyUSBMode("Deny", w[1], Lng)).Single(r => r["computername"].ToString() == w[3])["policy_name"]);
            Assert.False(deny_settingService.create().Save(1).Error);
            Assert.True(Has(dc.GetccPolicyUSBMode(w[1], Lng), "usb_status_lng", "Enabled"));
            Assert.True(Has(dc.GetData_PolicyUSBMode("Enabled", w[1], Lng), "displayname", "d" + w[0]));
        }

        [Fact]
        public void Alerts_are_split_by_type_and_the_task_list_setting_is_kept()
        {
            string k = K();
            Row("itmonitor_log", ("hostname", "H" + k), ("audit_type", "1"), ("audit_datetime", "20240101120000"), ("audit_data", "Spooler,Print Spooler,Stopped"));
            Row("itmonitor_log", ("hostname", "H" + k), ("audit_type", "2"), ("audit_datetime", "20240101120000"), ("audit_data", "8080"));
            var dc = datacenterService.create();
            DataRow service = Rows(dc.GetData_AlertList("1", Admin, Lng)).Single(r => r["hostname"].ToString() == "H" + k);
            Assert.Equal(new object[] { "20240101", "Spooler", "Print Spooler", "Stopped" }, new[] { service["audit_date"], service["audit_data_displayname"], service["audit_data_servicename"], service["audit_data_status"] });
            Assert.True(Has(dc.GetData_AlertList("2", Admin, Lng), "audit_data_port", "8080"));
            dc.updateParameterValue("ITConsole_Dashboard_TaskList", "a.exe,b's.exe");
            Assert.Equal("a.exe,b's.exe", dc.getTaskListParameter());
        }

        [Theory]
        [InlineData("SELECT CAST(0 as bit) AS selected", "SELECT CAST(0 as UNSIGNED) AS selected")]
        [InlineData("select LEFT(h, CHARINDEX('(KB',h)) from t where h REGEXP 'KB[:digit:][[:digit:]][^a]'", "select LEFT(h, LOCATE('(KB',h)) from t where h REGEXP 'KB[[:digit:]][[:digit:]][^a]'")]
        [InlineData("update t set a=N'x' from t where k in ('1'); update u set b=1 from u inner join t on 1=1", "update t set a=N'x'  where k in ('1'); update u set b=1 from u inner join t on 1=1")]
        [InlineData("select v.name AS pc, -- v.x,\n v.ip from v union all select h.name AS pc, h.ip from h order by name desc, ip", "select v.name AS pc, -- v.x,\n v.ip from v union all select h.name AS pc, h.ip from h order by pc desc , ip")]
        public void Translator_takes_union_order_aliases_bit_casts_charindex_posix_classes_and_update_from(string tsql, string mysql)
        {
            Assert.Equal(mysql, DataAccessLayer.TSqlToMySql(tsql, true));
        }
    
        [Fact]
        public void AssetCheckIsStartedItsItemsCheckedAndDeleted()
        {
            string main = Db.NewKey(), name = "Check " + K();
            var mains = new BelbeTra.BLL.DAO.DataSet1.asset_check_mainDataTable();
            var m = (BelbeTra.BLL.DAO.DataSet1.asset_check_mainRow)mains.NewRow();
            m.asset_check_main_key = main; m.asset_check_name = name; m.asset_check_date = "20261201"; m.asset_total_quantity = 2; m.asset_check_quantity = 0;
            m.asset_finish_date = ""; m.asset_checked = "N"; m.isdelete = 0;
            mains.Rows.Add(m);
            var checks = asset_check_mainService.create();
            Assert.False(checks.insert_asset_check_main(mains).Error);
            Assert.True(checks.IsAssetCheckMainExist(main));

            var details = new BelbeTra.BLL.DAO.DataSet1.asset_check_detailDataTable();
            foreach (string audited in new[] { "Y", "N" })
            {
                var d = (BelbeTra.BLL.DAO.DataSet1.asset_check_detailRow)details.NewRow();
                foreach (DataColumn c in details.Columns) { d[c] = c.DataType == typeof(string) ? (object)"" : 0; }
                d.asset_check_detail_key = Db.NewKey(); d.asset_check_main_key = main; d.isaudit = audited; d.check_date = audited == "Y" ? "20261202" : "";
                details.Rows.Add(d);
            }
            var service = assetCheckServices.create();
            Assert.False(service.insert_asset_check_detail(details).Error);
            Assert.Equal(new[] { "N", "Y" }, Rows(service.GetAssetCheckDetail(main)).Select(r => r["selected"].ToString()).OrderBy(x => x));
            Assert.Equal("2026/12/01", service.GetData(main).Rows[0]["asset_check_date"]);
            var listed = Rows(service.GetData()).Single(r => r["asset_check_main_key"].ToString() == main);
            Assert.Equal("2 1", listed["asset_total_quantity"] + " " + listed["asset_check_quantity"]);

            Assert.False(service.Delete(new List<string> { main }).Error);
            Assert.Empty(Rows(service.GetData()).Where(r => r["asset_check_main_key"].ToString() == main));
            Assert.False(checks.delete_asset_check_main(main).Error);

            string k = K();
            assets counted = Asset("Counted" + k, Db.Org("Org " + k), Type("T" + k), "ASSET_STATUS_IDLE");
            DataRow item = Rows(service.GetAssetCheckCreateAssetData("")).Single(r => r["product_serial"].ToString() == counted.asset_key);
            Assert.Equal(new object[] { "Counted" + k, Lng.getString("ASSET_STATUS_IDLE"), "Org " + k }, new[] { item["product_name"], item["status_name"], item["org_name"] });
        }
    }
}
