using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraSystem.Enum;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The lists kept by the console: branch IDs, events, excepted folders and URLs, ignored
    /// computers, allowed inventory devices and key words.
    /// </summary>
    public class SettingsListsTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(v => v).ToArray();
        }

        [Fact]
        public void Branch_ids_are_added_checked_changed_and_deleted()
        {
            var service = new branch_controledServices();
            string id = "BR-" + Db.NewKey().Substring(0, 6);
            Assert.False(service.BranchIDExist(id));
            Assert.Equal(1, service.InsertBranchID(id).iValue);
            Assert.True(service.BranchIDExist(id));
            string key = service.getBranchControled().Rows.Cast<DataRow>().Single(r => r["branchid"].ToString() == id)["serial"].ToString();
            Assert.False(service.BranchIDExist(id, key));
            Assert.False(service.UpdateBranchID(id + "-2", key).Error);
            Assert.Equal(id + "-2", service.getBranchControled(key).Rows[0]["branchid"]);
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Delete(key, tran).iValue);
                tran.Commit();
            }
            Assert.Empty(service.getBranchControled(key).Rows);
        }

        [Fact]
        public void Events_are_saved_counted_listed_and_deleted_with_their_rows()
        {
            var settings = new event_settingService();
            string key = Db.NewKey(), name = "Backup " + key.Substring(0, 6);
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, settings.Insert(new event_setting { EventSettingKey = key, EventName = name, Enable = "Y", EventType = "2", FileTransBackupType = 1, Monday = "Y", Time1 = "0800" }, tran));
                tran.Commit();
            }
            Assert.Equal(1, settings.GetCountByEvent(name));
            Assert.Contains(key, Column(settings.GetEventSetting(), "event_setting_key"));
            DataRow row = settings.GetEventSetting(key).Rows[0];
            Assert.Equal("Y", row["monday"]);
            Assert.Equal("N", row["tuesday"]);
            Assert.Equal(0, Convert.ToInt32(row["command_type"]));

            Db.Run(string.Format("insert into event_audit_criteria(event_setting_key,type) values('{0}',2),('{0}',1)", key));
            Db.Run(string.Format("insert into event_computer(event_setting_key) values('{0}')", key));
            Db.Run(string.Format("insert into event_queue(event_setting_key) values('{0}')", key));
            Assert.Equal(new[] { "1", "2" }, event_audit_criteriaService.instance.GetEventAuditCriteriaStructure(key).Rows.Cast<DataRow>().Select(r => r["type"].ToString()));
            Assert.Empty(event_audit_criteriaService.instance.GetEventAuditCriteriaStructure().Rows);
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, new event_computerService().Delete(key, tran));
                Assert.Equal(1, new event_queueService().Delete(key, tran));
                Assert.Equal(1, settings.Delete(key + "','" + Db.NewKey(), tran));
                tran.Commit();
            }
            Assert.Equal(0, settings.GetCountByEvent(name));
        }

        [Fact]
        public void Exception_folders_are_kept_and_saved_in_batches()
        {
            exception_folderService service = exception_folderService.create();
            string key = Db.NewKey(), path = @"C:\Temp\" + key.Substring(0, 6);
            Assert.Equal(1, service.Insert_exception_folder(new exception_folder { ExceptionFolderKey = key, ExceptionType = 1, ExceptionItemType = 2, FolderPath = path }));
            Assert.True(service.IsExceptionFolderExist(path));
            Assert.Equal(1, service.Update_exception_folder(new exception_folder { ExceptionFolderKey = key, ExceptionType = 3, ExceptionItemType = 2, FolderPath = path + "x" }));
            Assert.Equal("3", service.Get_exception_folder(key).Rows[0]["exception_type"].ToString());
            Assert.Contains(key, Column(service.GetExcFolder(), "exception_folder_key"));
            Assert.Contains(service.Get_exception_folder().Rows.Cast<DataRow>(), r => r["exception_folder_key"].ToString() == key && r["selected"].ToString() == "N");

            DataTable batch = service.Get_exception_folder_structure();
            string added = Db.NewKey();
            batch.Rows.Add(added, 1, 1, @"D:\Data", "Y", "N", "N", "Y", "N");
            Assert.False(service.save_exception_folder(functionType.Insert, batch).Error);
            batch.Rows[0]["action_read"] = "Y";
            Assert.False(service.save_exception_folder(functionType.Update, batch).Error);
            Assert.Equal("Y", service.Get_exception_folder(added).Rows[0]["action_read"]);

            Assert.False(service.Delete_exception_folder(key + "','" + added).Error);
            Assert.False(service.IsExceptionFolderExist(path + "x"));
        }

        [Fact]
        public void Exception_urls_are_added_found_changed_and_deleted()
        {
            var service = new exception_urlService();
            string key = Db.NewKey(), url = "http://" + key.Substring(0, 6) + ".example";
            Assert.Equal(1, service.Insert(new exception_url { ExceptionUrlKey = key, Url = url }));
            Assert.Equal(key, service.GetExceptionUrlByUrl(url).Rows[0]["exception_url_key"]);
            Assert.Equal(1, service.Update(new exception_url { ExceptionUrlKey = key, Url = url + "/x" }));
            Assert.Equal(url + "/x", service.GetExceptionUrlByKey(key).Rows[0]["url"]);
            Assert.Contains(key, Column(service.GetExceptionUrl(), "exception_url_key"));
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Delete(new List<object> { key }, tran));
                tran.Commit();
            }
            Assert.Empty(service.GetExceptionUrlByKey(key).Rows);
        }

        [Fact]
        public void Ignore_list_adds_computers_once_and_removes_them()
        {
            var service = new ignorelistService();
            string pc = "IGN-" + Db.NewKey().Substring(0, 6), other = pc + "-B";
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Insert(new ignorelist { ComputerName = pc, IgnoreMemo = "lab" }, tran));
                Assert.Equal(1, service.InsertIngorelist(new List<ignorelist> { new ignorelist { ComputerName = other, IgnoreMemo = "x" } }, tran));
                tran.Commit();
            }
            using (Trans tran = new Trans())
            {
                Assert.Equal(0, service.InsertIngorelistComputer(new List<ignorelist> { new ignorelist { ComputerName = pc, IgnoreMemo = "again" } }, tran));
                Assert.Equal(1, service.Update(new ignorelist { ComputerName = pc, IgnoreMemo = "test lab" }, tran));
                tran.Commit();
            }
            Assert.Equal("test lab", service.GetIgnoreListByComputerName(pc).Rows[0]["ignore_memo"]);
            Assert.Contains(pc, Column(service.GetIgnoreList(), "computername"));
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.Delete(pc, "test lab", tran));
                Assert.Equal(1, service.Delete(new List<string[]> { new[] { other } }, tran));
                tran.Commit();
            }
            Assert.Empty(service.GetIgnoreListByComputerName(pc).Rows);
            Assert.Empty(service.GetIgnoreListByComputerName(other).Rows);
        }

        [Fact]
        public void Inventory_device_white_list_refuses_duplicates()
        {
            invdevwhiteService service = invdevwhiteService.create();
            string name = "Scanner " + Db.NewKey().Substring(0, 6);
            var device = new invdevwhiteService.invdevwhitedata { Name = name, Desc = "d", HardwareID = "USB\\VID_1", MFG = "m", Memo = "" };
            Assert.True(service.CheckInsertItemExist(name, "USB\\VID_1"));
            Assert.False(service.InsertItem(device).Error);
            Assert.False(service.CheckInsertItemExist(name, "USB\\VID_1"));
            string key = service.GetInvdevWhite().Rows.Cast<DataRow>().Single(r => r["name"].ToString() == name)["serial"].ToString();
            Assert.True(service.CheckUpdateItemExist(name, "USB\\VID_1", key));
            device.Memo = "moved";
            Assert.False(service.UpdateItem(device, key).Error);
            DataRow selected = service.GetInvdevWhite(key, "").Rows.Cast<DataRow>().Single(r => r["serial"].ToString() == key);
            Assert.Equal(new[] { "Y", "moved", "USB\\VID_1" }, new[] { selected["selected"], selected["memo"], selected["hardwareid"] });
            Assert.DoesNotContain(key, Column(service.GetInvdevWhite("", key), "serial"));
            Assert.False(service.DeleteItem(key).Error);
            Assert.True(service.CheckInsertItemExist(name, "USB\\VID_1"));
        }

        [Fact]
        public void Key_words_are_unique_and_marked_when_chosen()
        {
            var service = new key_wordService();
            string word = "secret-" + Db.NewKey().Substring(0, 6);
            Assert.False(service.IsKeyWordExist(word));
            Assert.Equal(1, service.InsertKey(word));
            string key = service.GetKeyWord().Rows.Cast<DataRow>().Single(r => r["key_word"].ToString() == word)["autono"].ToString();
            Assert.True(service.IsKeyWordExist(word));
            Assert.False(service.IsKeyWordExist(word, key));
            Assert.Equal(1, service.Update(word + "!", key));
            Assert.Equal("Y", service.GetKeyWord(key + "','x").Rows.Cast<DataRow>().Single(r => r["autono"].ToString() == key)["selected"]);
            Assert.Equal(1, service.delete(new List<string> { key }));
            Assert.Equal(0, service.delete(new List<string>()));
            Assert.False(service.IsKeyWordExist(word + "!"));
        }
    }
}
