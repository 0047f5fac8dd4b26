using System.Collections.Generic;
using System.Linq;
using BelbeTra.BLL.Business;
using BelbeTraSystem.Data;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Saving one customized block of a policy, for the policy itself or for chosen computers.
    /// </summary>
    public class PolicyBlockTests
    {
        private static policy_customize_block Block(string itemKey, string policyKey, policy_customize_block.SaveFrom from,
            policy_customize_block.CustomizeBlockType type)
        {
            var block = new policy_customize_block("0", "N", new Dictionary<string, string> { { itemKey, policyKey } }, type, "admin")
            {
                userKey = Db.NewKey(), lng = new BelbeTraLibrary.Languages(), saveFrom = from,
            };
            return block;
        }

        [Fact]
        public void MonitorControlBlockIsSavedOnThePolicy()
        {
            string key = PolicyTests.NewPolicy("Block " + Db.NewKey().Substring(0, 6));
            var block = Block(key, key, policy_customize_block.SaveFrom.policy, policy_customize_block.CustomizeBlockType.MonitorControl);
            block.pset.ModifyItems["enable_appdeny"] = "Y";
            var result = block.SaveCustomizeBlock();
            Assert.False(result.Error, result.Value);
            Assert.Equal("Y", policyService.create().GetPloicyBySerialForEntity(key).Single().enable_appdeny);
        }

        [Fact]
        public void CustomizedBlockForAComputerMakesItsOwnPolicy()
        {
            string key = PolicyTests.NewPolicy("Base " + Db.NewKey().Substring(0, 6));
            string computer = PolicyTests.ComputerSerial();
            Db.Run(string.Format("update policy set deny_communicate_com='Y', deny_communicate_com_limited='N' where serial='{0}'", key));
            var block = Block(computer, key, policy_customize_block.SaveFrom.policy_apply, policy_customize_block.CustomizeBlockType.MonitorControl);
            block.pset.ModifyItems["enable_capture"] = "Y";
            var result = block.SaveCustomizeBlock();
            Assert.False(result.Error, result.Value);
            string applied = SQL.getDAL().GetRecord(string.Format("select policy_key from policy_apply where item_key='{0}'", computer)).Single();
            Assert.NotEqual(key, applied);
            var own = policyService.create().GetPloicyBySerialForEntity(applied).Single();
            Assert.Equal("Y", own.is_customize_policy);
            Assert.Equal("Y", own.enable_capture);
            Assert.Equal("Y", own.enable_device_deny);
            Assert.Equal("N", own.deny_communicate_com_limited);
        }

        [Fact]
        public void CustomizedBlockForTwoComputersGivesBothTheBaseWatermarkAndUploadBackup()
        {
            string key = PolicyTests.NewPolicy("Base " + Db.NewKey().Substring(0, 6));
            Db.Run(string.Format("update policy_src_watermark set enable='Y', watermark_text='TOPSECRET', font='Arial' where policy_key='{0}'", key));
            Db.Run(string.Format("update policy_web_upload_backup set enable='Y', backup_path='bakpath', available_space_limit=7 where policy_key='{0}'", key));
            string first = PolicyTests.ComputerSerial(), second = PolicyTests.ComputerSerial();
            var block = new policy_customize_block("0", "N", new Dictionary<string, string> { { first, key }, { second, key } },
                policy_customize_block.CustomizeBlockType.MonitorControl, "admin")
            {
                userKey = Db.NewKey(), lng = new BelbeTraLibrary.Languages(), saveFrom = policy_customize_block.SaveFrom.policy_apply,
            };
            block.pset.ModifyItems["enable_capture"] = "Y";
            var result = block.SaveCustomizeBlock();
            Assert.False(result.Error, result.Value);
            foreach (string computer in new[] { first, second })
            {
                string applied = SQL.getDAL().GetRecord(string.Format("select policy_key from policy_apply where item_key='{0}'", computer)).Single();
                var watermark = policy_src_watermarkService.create().GetByPolicyKey(applied).Single();
                var backup = policy_web_upload_backupService.create().GetByPolicyKey(applied).Single();
                Assert.Equal(new object[] { "Y", "TOPSECRET", "Arial", "Y", "bakpath", 7 },
                    new object[] { watermark.enable, watermark.watermark_text, watermark.font, backup.enable, backup.backup_path, backup.available_space_limit });
            }
        }
    }
}
