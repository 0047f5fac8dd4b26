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
    /// The item lists that policies choose from: extensions, NICs, USB devices, watermark
    /// applications and exceptions, upload white lists and application groups.
    /// </summary>
    public class PolicyItemListsTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void Application_extensions_are_added_checked_edited_and_deleted()
        {
            var service = new application_extensionService();
            string word = ".x" + Db.NewKey().Substring(0, 6);
            Assert.False(service.IsApExtensionExist(word, ""));
            Assert.Equal(1, service.Add(word).iValue);
            string key = service.GetApExtension().Rows.Cast<DataRow>().Single(r => r["key_word"].ToString() == word)["application_extension_key"].ToString();
            Assert.True(service.IsApExtensionExist(word, ""));
            Assert.False(service.IsApExtensionExist(word, key));
            Assert.Equal(1, service.Edit(key, word + "2").iValue);
            Assert.Equal(word + "2", service.GetApExtensionByKey(key).Rows[0]["key_word"]);
            Assert.Equal(1, service.Del(key).iValue);
            Assert.Empty(service.GetApExtensionByKey(key).Rows);
        }

        [Fact]
        public void Nic_white_list_keeps_devices_unique_and_marks_the_chosen()
        {
            nic_white_listService service = nic_white_listService.create();
            string name = "NIC " + Db.NewKey().Substring(0, 6);
            Assert.False(service.Insert_device(new nic_white_list { type = 0, name = name, id = "PCI\\VEN_8086", description = "lan", mac = "AA-BB" }).Error);
            nic_white_list device = service.get_nic_device().Single(d => d.name == name);
            Assert.Equal("PCI\\VEN_8086", device.id);
            Assert.False(service.Is_device_Exist(name, "PCI\\VEN_8086", "AA-BB", device.serial));
            Assert.True(service.Is_device_Exist(name, "PCI\\VEN_8086", "AA-BB", Guid.NewGuid().ToString()));
            device.description = "wifi";
            Assert.False(service.Update_device(device).Error);
            DataRow row = service.GetNicWhite(device.serial, "").Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == device.serial);
            Assert.Equal(new object[] { "Y", "wifi" }, new[] { row["selected"], row["description"] });
            Assert.DoesNotContain(device.serial, Column(service.GetNicWhite("", device.serial), "serial"));
            Assert.False(service.Delete_device("N'" + device.serial + "',not-a-key").Error);
            Assert.DoesNotContain(service.get_nic_device(), d => d.name == name);
        }

        [Fact]
        public void Usb_devices_are_kept_unique_and_chosen_by_name_or_key()
        {
            usb_deviceService service = usb_deviceService.create();
            string name = "Disk " + Db.NewKey().Substring(0, 6), id = "USB\\VID_0951&PID_1666";
            Assert.False(service.Insert_usb_device(name, id, "stick").Error);
            string key = Column(service.GetUsbDevice(), "serial")[Array.IndexOf(Column(service.GetUsbDevice(), "name"), name)];
            Assert.False(service.Is_usb_device_Exist(name, id, key));
            Assert.True(service.Is_usb_device_Exist(name, id, ""));
            Assert.True(service.IsUsbDeviceExist(name, id, ""));
            Assert.False(service.IsUsbDeviceExist(name, id, key));
            Assert.False(service.Update_usb_device(name, id, "stick 2", key).Error);
            Assert.Equal(1, service.UpdateUsbDevice(new usb_device { Name = name + "!", UsbId = id, Serial = new Guid(key) }));
            Assert.Equal("Y", service.get_usb_device("x," + name + "!").Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == key)["selected"]);
            DataRow byKey = service.get_usb_ID(key, "").Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == key);
            Assert.Equal(new object[] { "Y", id, "stick 2" }, new[] { byKey["selected"], byKey["usbid"], byKey["description"] });
            Assert.Contains(key, Column(service.get_usb_device(), "serial"));
            Assert.False(service.Delete_usb_device("'" + key + "'").Error);
            Assert.False(service.Insert_usb_device(name, id, "again").Error);
            string again = Column(service.GetUsbDevice(), "serial")[Array.IndexOf(Column(service.GetUsbDevice(), "name"), name)];
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.DeleteUsbDevice(again, tran));
                tran.Commit();
            }
            Assert.DoesNotContain(name, Column(service.GetUsbDevice(), "name"));
        }

        [Fact]
        public void Watermark_exceptions_and_applications()
        {
            var exceptions = water_mark_exceptionService.create();
            string printer = Db.NewKey();
            var byPrinter = new water_mark_exception { serial = Guid.NewGuid().ToString(), exception_type = "0", printer_name = "HP " + printer.Substring(0, 6), printer_model = "M1", process_name = "" };
            var byProcess = new water_mark_exception { serial = Guid.NewGuid().ToString(), exception_type = "1", printer_name = "", printer_model = "", process_name = "word-" + printer.Substring(0, 6) + ".exe" };
            Assert.False(exceptions.Insert(byPrinter).Error);
            Assert.False(exceptions.Insert(byProcess).Error);
            var same = new water_mark_exception { serial = Guid.NewGuid().ToString(), exception_type = "0", printer_name = byPrinter.printer_name, printer_model = "M1" };
            Assert.Single(exceptions.GetAllList_Exclude(same));
            Assert.Empty(exceptions.GetAllList_Exclude(byPrinter));
            byProcess.process_name += "x";
            Assert.False(exceptions.Update(byProcess).Error);
            Assert.Equal(byProcess.process_name, exceptions.GetAllList().Single(e => e.serial == byProcess.serial).process_name);
            DataRow row = exceptions.GetWaterMarkException(byPrinter.serial, byProcess.serial).Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == byPrinter.serial);
            Assert.Equal("Y", row["selected"]);
            Assert.DoesNotContain(byProcess.serial, Column(exceptions.GetWaterMarkException("", byProcess.serial), "serial"));
            Assert.False(exceptions.Delete(new List<water_mark_exception> { byPrinter, byProcess }).Error);
            Assert.DoesNotContain(exceptions.GetAllList(), e => e.serial == byPrinter.serial);

            var apps = scr_watermark_appService.create();
            string process = "cad-" + printer.Substring(0, 6) + ".exe";
            Assert.False(apps.InsertApplication(new scr_watermark_app { serial = Guid.NewGuid().ToString(), category = "CAD", process = process, memo = null }).Error);
            scr_watermark_app app = apps.GetAllList().Single(a => a.process == process);
            Assert.True(apps.IsProcessExist(process));
            Assert.False(apps.IsProcessExist(process, app.serial));
            app.memo = "drawings";
            Assert.False(apps.UpdateApplication(app).Error);
            Assert.Equal("drawings", apps.GetAllList().Single(a => a.serial == app.serial).memo);
            Assert.Contains("CAD", Column(apps.getApp(), "category"));
            Assert.Equal(">=", scr_watermark_appService.SelectIndexToVersionOperation(4));
            Assert.Equal(4, scr_watermark_appService.VersionOperationToSelectIndex(">="));
            Assert.Equal(0, scr_watermark_appService.VersionOperationToSelectIndex("?"));
            Assert.False(apps.DeleteApplication(new List<string> { app.serial }).Error);
            Assert.False(apps.IsProcessExist(process));
        }

        [Fact]
        public void Upload_white_lists_refuse_repeated_titles()
        {
            webuploadwhitelistService upload = webuploadwhitelistService.create();
            string title = "Portal " + Db.NewKey().Substring(0, 6);
            Assert.True(upload.Check_title_exist(title, "https://p.example"));
            Assert.False(upload.insert_data(title, "https://p.example", "m").Error);
            Assert.False(upload.Check_title_exist(title, "https://p.example"));
            string key = upload.Get_whitelist().Rows.Cast<DataRow>().Single(r => r["title"].ToString() == title)["serial"].ToString();
            Assert.True(upload.Check_title_exist(title, "https://p.example", key));
            Assert.False(upload.update_data(key, title, "https://q.example", "m2").Error);
            Assert.Equal("https://q.example", upload.Get_whitelist().Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == key)["url"]);
            Assert.False(upload.Delete_item(key).Error);
            Assert.True(upload.Check_title_exist(title, "https://q.example"));

            webuploadbackupwhitelistService backup = webuploadbackupwhitelistService.create();
            Assert.False(backup.insert_data(title, "https://b.example", "").Error);
            web_upload_backup_whitelist item = backup.Get_whitelist().Single(w => w.title == title);
            Assert.False(backup.Check_title_exist(title, "https://b.example"));
            Assert.True(backup.Check_title_exist(title, "https://b.example", item.serial));
            Assert.False(backup.update_data(item.serial, title + "!", "https://b.example", "x").Error);
            Assert.Equal(title + "!", backup.Get_whitelist().Single(w => w.serial == item.serial).title);
            Assert.False(backup.Delete_item(new List<string> { item.serial }).Error);
            Assert.DoesNotContain(backup.Get_whitelist(), w => w.serial == item.serial);
        }

        [Fact]
        public void Application_groups_form_a_tree_of_members()
        {
            var groups = new application_inheritance_groupService();
            var app = Guid.NewGuid().ToString();
            Guid parent = Guid.NewGuid(), child = Guid.NewGuid();
            Assert.False(groups.Insert(new application_inheritance_group1 { serial = parent, name = "Office", description = "d", parent_key = Guid.Empty, lstApp = new List<application1> { new application1 { application_key = app } } }).Error);
            Assert.False(groups.Insert(new application_inheritance_group1 { serial = child, name = "Word", description = "", parent_key = parent, lstApp = new List<application1>() }).Error);
            application_inheritance_group1 top = groups.GetAllList().Single(g => g.serial == parent);
            Assert.Equal(Guid.Empty, top.parent_key);
            Assert.Equal(parent, groups.GetAllList(new List<string> { child.ToString() }).Single().parent_key);
            var members = new application_inheritance_detailService().GetAllList(new List<Guid> { parent });
            Assert.Equal(new Guid(app), members.Single().app_key);

            string other = Guid.NewGuid().ToString();
            Assert.False(groups.Update(new application_inheritance_group1 { serial = parent, name = "Office 365", description = "d", parent_key = Guid.Empty, lstApp = new List<application1> { new application1 { application_key = other } } }).Error);
            Assert.Equal(new Guid(other), new application_inheritance_detailService().GetAllList(new List<Guid> { parent }).Single().app_key);
            Assert.Equal("Office 365", groups.GetAllList().Single(g => g.serial == parent).name);

            Guid merged = Guid.NewGuid();
            Assert.False(groups.Insert(new application_inheritance_group1 { serial = merged, name = "Suite", description = "", parent_key = Guid.Empty, lstApp = new List<application1>() }).Error);
            Assert.False(groups.Delete(parent, merged, new List<Guid> { child }).Error);
            Assert.Equal(merged, groups.GetAllList().Single(g => g.serial == child).parent_key);
            Assert.Empty(new application_inheritance_detailService().GetAllList(new List<Guid> { parent }));
            Assert.False(groups.Delete(new List<Guid> { child, merged }).Error);
            Assert.DoesNotContain(groups.GetAllList(), g => g.serial == child || g.serial == merged);
        }
    }
}
