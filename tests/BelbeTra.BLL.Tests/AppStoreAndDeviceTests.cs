using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.BLL.DAO;
using BelbeTra.Entity;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The app store (apps, groups, shelves), Intel ME and vPro settings, and file-encrypt passwords.
    /// </summary>
    public class AppStoreAndDeviceTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        private static int PendingChanges(string itemKey)
        {
            return Db.Adapter().GetDataTable("select serial from policy_apply_change where item_key='" + itemKey + "'").Rows.Count;
        }

        /// <summary>
        /// A computer through the belbetra gateway, in the organization; its serial.
        /// </summary>
        private static string Computer(string org)
        {
            string name = "AS-" + Db.NewKey().Substring(0, 6);
            Assert.Equal(1, new Belbetra(Db.Adapter()) { computername = name, organization_key = org, isdelete = 0, recorddisable = "N" }.Insert());
            return Db.Adapter().ExecuteScalar_String("select serial from belbetra where computername='" + name + "'");
        }

        [Fact]
        public void Apps_groups_and_shelves_are_kept_and_their_computers_marked_for_sending()
        {
            string app = "Editor " + Db.NewKey().Substring(0, 6);
            app_store_listsService lists = app_store_listsService.create();
            Assert.False(lists.Insert(new app_store_lists { category = "Office", app = app, app_version = "1.0", app_size = 12, company = "C", description = "d", source_fullpath = @"\\srv\apps\e.msi", account = "", pwd = "", domain = "", permission_type = 0, md5 = "m", is_company_customize = "N", is_description_customize = "N" }).Error);
            app_store_lists item = lists.GetAllList().Single(a => a.app == app);
            Assert.Equal(@"\\srv\apps\e.msi", item.source_fullpath);
            Assert.False(lists.Is_App_Exist(app, item.serial));
            Assert.True(lists.Is_App_Exist(app, Db.NewKey()));
            Assert.Contains("Office", lists.GetAllCategoryList().Select(c => c.category));
            Assert.False(lists.Update_Category("Tools", new List<string> { item.serial }).Error);
            Assert.False(lists.Update_Permission(new app_store_lists { permission_type = 1, account = "svc", pwd = "p", domain = "corp" }, new List<string> { item.serial }).Error);
            app_store_lists changed = lists.GetAllList().Single(a => a.serial == item.serial);
            Assert.Equal(new object[] { "Tools", 1, "svc" }, new object[] { changed.category, changed.permission_type, changed.account });

            app_store_groupService groups = app_store_groupService.create();
            string groupName = "Group " + Db.NewKey().Substring(0, 6);
            Assert.False(groups.Insert(new app_store_group { name = groupName, memo = "" }, new List<app_store_lists> { item }).Error);
            app_store_group group = groups.GetAllList().Single(g => g.name == groupName);
            Assert.True(groups.IsExist(groupName));
            Assert.False(groups.IsExist(groupName, group.serial));
            Assert.False(groups.Is_device_Exist(groupName, group.serial));
            Assert.Equal("Y", groups.GetVirtualAllowSelectSoftware(group.serial).Single(a => a.serial == item.serial).selected);

            app_store_on_shelfService shelves = app_store_on_shelfService.create();
            string org = Db.Org("Shelf");
            string pc = Computer(org), other = Computer(org);
            string shelfName = "Shelf " + Db.NewKey().Substring(0, 6);
            var apply = new List<app_store_on_shelf_apply> { new app_store_on_shelf_apply { item_key = pc, deny_setting_type = "0" } };
            Assert.False(shelves.Insert(new app_store_on_shelf { name = shelfName, memo = "" }, new List<app_store_group> { group }, apply, new List<string> { pc }).Error);
            Assert.Equal(1, PendingChanges(pc));
            app_store_on_shelf shelf = shelves.GetAllList().Single(s => s.name == shelfName);
            Assert.True(shelves.IsExist(shelfName));
            Assert.False(shelves.IsExist(shelfName, shelf.serial));
            Assert.Equal("Y", shelves.GetAppStoreGroupForSelect(shelf.serial).Single(g => g.serial == group.serial).selected);
            DataTable computers = shelves.getPCListAndEventComputer("administrator_user_key", shelf.serial);
            Assert.Equal("Y", computers.Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == pc)["selected"]);
            Assert.Equal("N", computers.Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == other)["selected"]);
            Assert.Contains(pc, Column(shelves.getPCList("administrator_user_key"), "serial"));
            Assert.Contains(org, Column(shelves.getOrgData("Unassigned"), "org_key"));
            Assert.Equal(2, shelves.GetSmartSerials(new List<string> { org }).Count);

            // Changing an app marks the computers of every shelf that holds it.
            item.description = "new";
            Assert.False(lists.Update_device(item).Error);
            Assert.Equal(2, PendingChanges(pc));
            Assert.False(groups.Update(new app_store_group { serial = group.serial, name = groupName, memo = "m" }, new List<app_store_lists> { item }).Error);
            Assert.Equal(3, PendingChanges(pc));

            apply.Add(new app_store_on_shelf_apply { item_key = other, deny_setting_type = "0" });
            Assert.False(shelves.Update(new app_store_on_shelf { serial = shelf.serial, name = shelfName, memo = "x" }, new List<app_store_group> { group }, apply, new List<string> { pc, other }).Error);
            Assert.Equal(1, PendingChanges(other));
            Assert.False(shelves.Delete(new List<string> { shelf.serial }).Error);
            Assert.Equal(2, PendingChanges(other));
            Assert.DoesNotContain(shelves.GetAllList(), s => s.serial == shelf.serial);
            Assert.False(groups.Delete(new List<string> { group.serial }).Error);
            Assert.False(lists.Delete_App(new List<string> { item.serial }).Error);
            Assert.DoesNotContain(lists.GetAllList(), a => a.serial == item.serial);
        }

        [Fact]
        public void Intel_me_profiles_and_vpro_logins()
        {
            intel_me_provisionService profiles = intel_me_provisionService.create();
            string key = Guid.NewGuid().ToString();
            Assert.False(profiles.Insert(new intel_me_provision { serial = key, profile_base64 = "AAAA", pwd_encoded = "x", md5 = "m", profile_fullname = @"C:\me\p.xml", userid = "admin" }).Error);
            intel_me_provision profile = profiles.GetAllList().Single(p => p.serial == key);
            Assert.Equal(@"C:\me\p.xml", profile.profile_fullname);
            Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), profile.modify_date.Substring(0, 10));

            string pc = Computer(Db.Org("vPro"));
            var details = intel_me_provision_detailService.create();
            Assert.False(details.Insert(new intel_me_provision_detail { provision_key = key, belbetra_serial = pc, send_status = "1", send_msg = "sent" }).Error);
            intel_me_provision_detail sent = details.GetAllList(key).Single();
            Assert.Equal("sent", sent.send_msg);
            Assert.False(string.IsNullOrEmpty(sent.computername));

            intel_vpro_configService vpro = intel_vpro_configService.create();
            Db.Run(string.Format("insert into intel_vpro_config(belbetra_serial,login_id,login_password) values('{0}','',''),('{1}','','')", pc, "other-" + pc));
            Assert.False(vpro.Update("amt", "secret", new List<string> { pc }).Error);
            Assert.Equal("amt", Db.Adapter().ExecuteScalar_String("select login_id from intel_vpro_config where belbetra_serial='" + pc + "'"));
            Assert.Equal("", Db.Adapter().ExecuteScalar_String("select login_id from intel_vpro_config where belbetra_serial='other-" + pc + "'"));
            string app = "Agent " + key.Substring(0, 6);
            Assert.False(vpro.Insert(new app_store_lists { category = "AMT", app = app, app_version = "", app_size = 0, company = "", description = "", source_fullpath = "", account = "", pwd = "", domain = "", permission_type = 0, md5 = "", is_company_customize = "N", is_description_customize = "N" }).Error);
            app_store_lists item = vpro.GetAllList().Single(a => a.app == app);
            Assert.False(vpro.Is_device_Exist(app, item.serial));
            item.app_version = "2";
            Assert.False(vpro.Update_device(item).Error);
            Assert.Contains("AMT", vpro.GetAllCategoryList().Select(c => c.category));
            Assert.False(vpro.Delete_device(new List<string> { item.serial }).Error);
            Assert.DoesNotContain(vpro.GetAllList(), a => a.serial == item.serial);
        }

        [Fact]
        public void File_encrypt_passwords_are_found_decrypted_and_filtered()
        {
            string org = Db.Org("Crypt"), pc = "ENC-" + Db.NewKey().Substring(0, 6);
            string today = DateTime.Today.ToString("yyyyMMdd");
            string secret = BelbeTraSystem.Security.Cryptography.VCtomEncrypt("p@ss", "YOUR_DECRYPTION_KEY", false);
            Db.Run(string.Format("insert into file_encrypt_pwd(file_encrypt_pwd_key,org_key,organization_name,computer_name,loginid,encrypt_type,pwd,create_date,create_time,custodian,custodian_org) values('{0}','{1}','Crypt','{2}','','1','{3}','{4}','101500','Ann','')", Db.NewKey(), org, pc, secret, today));
            Db.Run(string.Format("insert into file_encrypt_pwd(file_encrypt_pwd_key,org_key,organization_name,computer_name,loginid,encrypt_type,pwd,create_date,create_time) values('{0}','','','{1}','u','2','{2}','{3}','101500')", Db.NewKey(), pc, secret, today));
            var service = new file_encrypt_pwdService();
            List<file_encrypt_pwd> found = service.Search(DateTime.Today, DateTime.Today.AddDays(1), 1, 100, "administrator_user_key", new security_group_organizationService(), new BelbeTraLibrary.Languages())
                .Where(p => p.computer_name == pc).ToList();
            file_encrypt_pwd only = found.Single();
            Assert.Equal(new[] { "p@ss", pc, "Crypt" }, new[] { only.pwd, only.loginid, only.organization_name });
            Assert.Equal("未歸屬組織", only.custodian_org);
            Assert.Single(service.FilterData("ann", found, null));
            Assert.Empty(service.FilterData("nobody", found, new List<file_encrypt_pwd>()));
        }
    }
}
