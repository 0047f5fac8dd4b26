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
    }
}
