using System;
using System.Collections.Generic;
using System.Linq;
using BelbeTra.Entity.Model;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Policies: save, name check, copy, delete, the default policy, file-encrypt password, apply.
    /// </summary>
    public class PolicyTests
    {
        internal static string NewPolicy(string name, string isDefault = "N")
        {
            policy p = policy.Createpolicy(Db.NewKey());
            p.CheckDefaultValue();
            p.policy_name = name;
            p.is_offline_policy = "N";
            p.is_default = isDefault;
            p.is_customize_policy = "N";
            p.deny_external = "Y";
            p.enable_device_deny = "Y";
            var watermark = new BelbeTra.Entity.policy_src_watermark { policy_key = p.serial, enable = "N" };
            var backup = new BelbeTra.Entity.policy_web_upload_backup { policy_key = p.serial, enable = "N" };
            var result = SQL.getDAL().ExecuteNoneQuery(policyService.create().GetInsertUpdatePSql(p, watermark, backup));
            Assert.False(result.Error, result.Value);
            return p.serial;
        }

        internal static string ComputerSerial()
        {
            string guid = Db.Computer("cpu", "os", "sp", 0);
            return SQL.getDAL().GetRecord(string.Format("select serial from belbetra where computer_guid='{0}'", guid)).Single();
        }

        [Fact]
        public void SavedPolicyIsFoundByNameCopiedAndDeleted()
        {
            string name = "Policy " + Db.NewKey().Substring(0, 6);
            string key = NewPolicy(name);
            policyService service = policyService.create();

            Assert.True(service.isPolicyNameExist(name, string.Empty, "N"));
            Assert.False(service.isPolicyNameExist(name, key, "N"));
            Assert.Equal("Y", service.GetPloicyBySerialForEntity(key).Single().deny_external);

            var copy = service.Copy_policy(key);
            Assert.False(copy.Error, copy.Value);
            var copies = SQL.getDAL().GetRecord(string.Format("select serial from policy where policy_name like '{0}%' and serial <> '{1}'", name, key));
            Assert.Single(copies);

            var deleted = service.delete_policy(new List<string> { key });
            Assert.False(deleted.Error, deleted.Value);
            Assert.Empty(service.GetPloicyBySerialForEntity(key));
        }

        [Fact]
        public void FileEncryptPasswordIsStoredEncryptedAndReadBack()
        {
            string key = NewPolicy("Encrypt " + Db.NewKey().Substring(0, 6));
            policyService service = policyService.create();
            var result = service.insert_file_encrypt_pwd("s3cret", Db.NewKey(), new List<string> { key });
            Assert.False(result.Error, result.Value);
            Assert.NotEqual("s3cret", service.getPolicyFileEncryptPwd(key, false));
            Assert.Equal("s3cret", service.getPolicyFileEncryptPwd(key));
        }

        [Fact]
        public void DefaultPolicyKeyIsTheDefaultPolicy()
        {
            Db.Run("update policy set is_default='N'");
            string key = NewPolicy("Default " + Db.NewKey().Substring(0, 6), "Y");
            Assert.Equal(key, policyService.create().GetDefaultPolicyKey("N"));
        }
    
        [Fact]
        public void PolicyAppliedToComputerIsStoredWithItsHistory()
        {
            string key = NewPolicy("Apply " + Db.NewKey().Substring(0, 6));
            string computer = ComputerSerial();
            var service = policy_applyService.create();
            service.lng = new BelbeTraLibrary.Languages();
            var data = new Dictionary<string, BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApplyInfo>
            {
                { computer, new BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApplyInfo { item_type = "0", policy_key = key } },
            };
            string error;
            var result = service.Policy_Apply_Save(data, out error, "N", new List<BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply>());
            Assert.False(result.Error, result.Value);
            Assert.Equal(new List<string> { key }, SQL.getDAL().GetRecord(string.Format("select policy_key from policy_apply where item_key='{0}'", computer)));
            Assert.Contains("Apply", SQL.getDAL().GetRecord(string.Format("select policy_apply_memo from policy_apply_history where item_key='{0}'", computer)).Single());
        }
    
        [Fact]
        public void BlockDefaultsAreReadFromThePolicy()
        {
            string key = NewPolicy("Blocks " + Db.NewKey().Substring(0, 6));
            var multi = PolicyApplyMulti.create();
            Assert.Equal("Y", multi.getDefaultMonitorControl(key).enable_device_deny);
            Assert.Equal("N", multi.getDefaultMonitorControl(key).enable_appdeny);
            Assert.Equal("Y", multi.getDefaultDeviceDeny(key).deny_external);
            Assert.Empty(multi.getDefaultDeviceDeny(key).deny_usb_devicesLst);
            Assert.Equal(string.Empty, multi.getDefaultUrlDeny(key).url_key);
        }

        [Fact]
        public void DeviceDenyBlockListsTheChosenDevicesWithTheirDetails()
        {
            string key = NewPolicy("Devices " + Db.NewKey().Substring(0, 6));
            string usb1 = Db.NewKey(), usb2 = Db.NewKey(), portable = Db.NewKey();
            Db.Run(string.Format("insert into usb_device(serial,name,usbid) values('{0}','Stick A','VID_1'),('{1}','Stick B','VID_2')", usb1, usb2));
            Db.Run(string.Format("insert into policy_usb_devices(policy_key,usb_key,read_only) values('{0}','{1}','Y'),('{0}','{2}','N')", key, usb1, usb2));
            Db.Run(string.Format("insert into invdevwhite(serial,name,hardwareid,mfg) values('{0}','Phone','USB-VID_9','Maker')", portable));
            Db.Run(string.Format("insert into policy_portable_devices(serial,policy_key,portable_devices_key) values('{0}','{1}','{2}')", Db.NewKey(), key, portable));

            var deny = PolicyApplyMulti.create().getDefaultDeviceDeny(key);
            Assert.Equal(new[] { "Stick A:Y", "Stick B:N" }, deny.deny_usb_devicesLst.Select(d => d.name + ":" + d.read_only));
            var phone = deny.portable_devicesLst.Single();
            Assert.Equal(new[] { "Phone", "USB-VID_9", "Maker" }, new[] { phone.name, phone.hardwareid, phone.mfg });
        }

        [Fact]
        public void PriorityIsReplacedPerItemAndDeleted()
        {
            string computer = ComputerSerial(), first = Db.NewKey(), second = Db.NewKey();
            var service = policy_priorityService.create();
            Assert.False(service.Insert("0", "N", new List<string> { computer }, new List<string> { first }).Error);
            Assert.False(service.Insert("0", "N", new List<string> { computer }, new List<string> { second }).Error);
            Assert.Equal(second, service.GetPloicyFKDataBySerialForEntity(computer, "N", "0").Single().priority_item_key);
            Assert.False(service.Delete("0", "N", new List<string> { computer }).Error);
            Assert.Empty(service.GetPloicyFKDataBySerialForEntity(computer, "N", "0"));
        }

        [Fact]
        public void ComputersForPolicyApplyShowTheirPolicy()
        {
            string org = Db.Org("Apply org"), user = Db.User("applier", org);
            Db.Grant(user, org, "");
            string computer = ComputerSerial();
            string key = NewPolicy("Shown " + Db.NewKey().Substring(0, 6));
            var apply = policy_applyService.create();
            apply.lng = new BelbeTraLibrary.Languages();
            Assert.False(apply.CustomizePolicyApply(key, computer, 0, "N").Error);
            var computers = belbetraService.create(new BelbeTraLibrary.Languages()).getComputerListForPolicyApply("N", user);
            Assert.Equal(key, computers.Single(c => c.item_key == computer).policy_key);
        }
    
        [Fact]
        public void SavedPolicyKeepsItsDevicesUrlsAndDefaultFlag()
        {
            Db.Run("update policy set is_default='N'");
            string other = NewPolicy("Old default " + Db.NewKey().Substring(0, 6), "Y");
            string key = NewPolicy("Saved " + Db.NewKey().Substring(0, 6));
            policyService service = policyService.create();
            policy stored = service.GetPloicyBySerialForEntity(key).Single();
            policy changed = service.GetPloicyBySerialForEntity(key).Single();
            string usb1 = Db.NewKey(), usb2 = Db.NewKey(), url = Db.NewKey();
            changed.deny_usb_devices = usb1 + "," + usb2;
            changed.url_key = url;
            changed.is_default = "Y";
            // Key lists longer than one key, and the computers the policy is applied to.
            changed.ssid_key = Db.NewKey() + "," + Db.NewKey();
            changed.whitelist_key = string.Join(",", Enumerable.Range(0, 8).Select(i => Db.NewKey()));
            var usb = new List<BelbeTra.Entity.PolicyEntities.UsbDevicesClass> { new BelbeTra.Entity.PolicyEntities.UsbDevicesClass { serial = usb2, read_only = "Y" } };
            var watermark = new BelbeTra.Entity.PolicyEntities.PolicyScrWaterMarkSettings { psw = new BelbeTra.Entity.policy_src_watermark { policy_key = key }, LstPolicyScrWaterMarkApp = new List<BelbeTra.Entity.scr_watermark_app>() };
            var backup = new BelbeTra.Entity.PolicyEntities.PolicyWebUploadBackupSettings { pwub = new BelbeTra.Entity.policy_web_upload_backup { policy_key = key }, LstPolicyWebUploadBackupWhiteList = new List<BelbeTra.Entity.web_upload_backup_whitelist>() };
            var result = service.Save_policy(stored, changed, new List<BelbeTra.Entity.policy_audit_files_detail1>(), usb, new System.Data.DataTable(), "PC-ONE,PC-TWO",
                new System.Data.DataTable(), null, null, new Dictionary<string, BelbeTra.Entity.policy_deny_im_transfer>(),
                new List<BelbeTra.Entity.PolicyEntities.application_inheritance_group1>(), new List<string>(), null, null, watermark,
                new List<BelbeTra.Entity.water_mark_exception>(), new List<BelbeTra.Entity.vpn>(), backup);
            Assert.False(result.Error, result.Value);

            var devices = new policy_usb_devicesService().GetPloicyUsbDeviceBySerialForEntity(key);
            Assert.Equal("N", devices.Single(d => d.usb_key == usb1).read_only);
            Assert.Equal("Y", devices.Single(d => d.usb_key == usb2).read_only);
            Assert.Equal(url, new policy_urlService().GetPloicyItemsBySerialForEntity(key).Single().url_key);
            Assert.Equal(changed.ssid_key, service.GetPloicyBySerialForEntity(key).Single().ssid_key);
            Assert.Equal(8, SQL.getDAL().GetRecord(string.Format("select whitelist_key from policy_web_upload_whitelist where policy_key='{0}'", key)).Count);
            Assert.Equal("PC-ONE,PC-TWO", SQL.getDAL().GetRecord(string.Format("select apply_computer from policy where serial='{0}'", key)).Single());
            Assert.Equal(key, service.GetDefaultPolicyKey("N"));
            Assert.Equal("N", service.GetPloicyBySerialForEntity(other).Single().is_default);
        }
    
        [Fact]
        public void ApplyQueueTakesUnassignedItemsAndClearsStaleApplies()
        {
            string computer = ComputerSerial(), assigned = ComputerSerial(), key = NewPolicy("Queue " + Db.NewKey().Substring(0, 6));
            string gone = Db.NewKey();
            Db.Run(string.Format("insert into policy_apply(policy_apply_key,policy_key,deny_setting_type,item_key,is_offline_policy) values('{0}','{1}',0,'{2}','N'),('{3}','{1}',0,'{4}','N')",
                Db.NewKey(), key, assigned, Db.NewKey(), gone));
            policyService service = policyService.create();
            var result = SQL.getDAL().ExecuteNoneQuery(new List<DataAccessLayer.ParameterPrepareSql> { service.SetClearPolicyApplyErrorData(), service.InsertPolicyApplyChange("N") });
            Assert.False(result.Error, result.Value);
            var queued = SQL.getDAL().GetRecord("select item_key from policy_apply_change where item_type=0");
            Assert.Contains(computer, queued);
            Assert.DoesNotContain(assigned, queued);
            Assert.Empty(SQL.getDAL().GetRecord(string.Format("select item_key from policy_apply where item_key='{0}'", gone)));
        }

        [Fact]
        public void PolicyListsLeaveOutCustomizedPoliciesAndActivePcsCarryTheirOrg()
        {
            string name = "Listed " + Db.NewKey().Substring(0, 6);
            string key = NewPolicy(name);
            Db.Run(string.Format("update policy set is_customize_policy='Y' where serial='{0}'", NewPolicy("Custom " + Db.NewKey().Substring(0, 6))));
            policyService service = policyService.create();
            var listed = service.GetPolicyWithoutCustomizePolicy("N");
            Assert.Contains(listed, p => p.serial == key);
            Assert.DoesNotContain(listed, p => p.is_customize_policy == "Y");

            string org = Db.Org("PC org " + Db.NewKey().Substring(0, 4)), computer = ComputerSerial();
            Db.Run(string.Format("update belbetra set organization_key='{0}' where serial='{1}'", org, computer));
            var pcs = service.GetAllBelbetraForProcess();
            Assert.Equal(org, service.GetBelbetraInfo(pcs, computer, "0").org_key);
            Assert.Equal(string.Empty, service.GetBelbetraInfo(pcs, computer, "1").org_key);
        }
    
        [Fact]
        public void GatewaysAndKeyListsOfAPolicyAreReadForTheSettingsPage()
        {
            string key = NewPolicy("Gateways " + Db.NewKey().Substring(0, 6));
            Db.Run(string.Format("insert into policy_gateway(serial,policy_key,mac,[desc],gateway_key) values('{0}','{1}','10.0.0.1','office','{2}')", Db.NewKey(), key, Db.NewKey()));
            var gateways = policyService.create().get_Gateway_sql(key);
            Assert.Equal("10.0.0.1", gateways.Rows.Cast<System.Data.DataRow>().Single()["gatewayIP"]);
            Assert.Equal("N'a',N'b''c'", policyService.create().StringItemToSqlItem("a,,b'c"));
            Assert.Equal("''", policyService.create().StringItemToSqlItem(""));
            Assert.EndsWith("] admin \r\n", policyService.GetPolicyModifyHistory("admin"));
        }
    }
}
