using System.Collections.Generic;
using System.Linq;
using BelbeTra.BLL.Business;
using BelbeTra.Entity.PolicyEntities.PolicyApply;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Which items a policy reaches, the re-assignment queue, inherited policies in the tree,
    /// computer flows on belbetra, applying to users and organizations, and the block objects.
    /// </summary>
    public class PolicyApplyChangeTests
    {
        private static void Execute(List<DataAccessLayer.ParameterPrepareSql> ps)
        {
            var result = SQL.getDAL().ExecuteNoneQuery(ps);
            Assert.False(result.Error, result.Value);
        }

        private static List<string> Rows(string sql, params object[] args)
        {
            return SQL.getDAL().GetRecord(string.Format(sql, args));
        }

        private static PolicyApply Node(string key, int type, string up, string policyKey = null, string name = "", string path = "")
        {
            return new PolicyApply { item_key = key, item_type = type, up_org_key = up, policy_key = policyKey, policy_name = name, org_pathkey = path };
        }

        [Fact]
        public void AppliedItemsAreRelatedToThePolicyUntilDeleted()
        {
            string key = PolicyTests.NewPolicy("Related " + Db.NewKey().Substring(0, 6));
            string computer = PolicyTests.ComputerSerial(), uncovered = PolicyTests.ComputerSerial();
            var apply = policy_applyService.create();
            Execute(apply.GetInsertPPS(computer, key, "0", "N"));
            var change = policy_apply_changeService.create();

            Assert.Equal(new[] { computer }, change.GetPolicyRelatedItemKey(key, DenySettingType.app));
            Assert.Empty(change.GetPolicyRelatedItemKey(key, DenySettingType.userapp));
            var withDefault = change.GetDefaultPolicyRelatedItemKey(key, "N", DenySettingType.app);
            Assert.Contains(computer, withDefault);
            Assert.Contains(uncovered, withDefault);

            Db.Run(apply.GetDeleteSql(computer, "N"));
            Assert.Empty(change.GetPolicyRelatedItemKey(key, DenySettingType.app));
        }

        [Fact]
        public void ChangedItemsAreQueuedOnceEach()
        {
            string first = Db.NewKey(), second = Db.NewKey();
            var change = policy_apply_changeService.create();
            Execute(change.getResetPolicyApplyChangePS(new List<string> { first }, DenySettingType.Computer));
            Assert.Empty(change.getResetPolicyApplyChangePS(new List<string> { first }, DenySettingType.Computer));

            var result = change.ReAssignmentPolicyApplyChange(new List<string> { first, second }, DenySettingType.userapp);
            Assert.False(result.Error, result.Value);
            Assert.Equal(new List<string> { "0" }, Rows("select item_type from policy_apply_change where item_key='{0}'", first));
            Assert.Equal(new List<string> { "1" }, Rows("select item_type from policy_apply_change where item_key='{0}'", second));

            string key = PolicyTests.NewPolicy("Reapply " + Db.NewKey().Substring(0, 6)), computer = PolicyTests.ComputerSerial();
            Execute(policy_applyService.create().GetInsertPPS(computer, key, "0", "N"));
            Assert.False(policy_applyService.create().reApplyPolicy(new List<string> { key }).Error);
            Assert.Single(Rows("select serial from policy_apply_change where item_key='{0}'", computer));
        }

        [Fact]
        public void TreeNodesInheritTheNearestPolicyAbove()
        {
            var tree = new List<PolicyApply>
            {
                Node("A", 2, "", "kA", "PA"), Node("B", 2, "A"), Node("c", 0, "B"), Node("E", 2, ""), Node("e", 0, "E"),
            };
            TranInheritPolicyOperation.instance.TranInheritPolicy(tree, "Default", "N", new List<string>(), true);
            Assert.Equal(new[] { "PA", "PA", "PA", "Default*", "Default*" }, tree.Select(n => n.policy_name));

            var flat = new List<PolicyApply> { Node("x", 0, "A", "k", "Own"), Node("y", 0, "A") };
            TranInheritPolicyOperation.instance.TranInheritPolicy(flat, "Default", "Y", new List<string>(), false);
            Assert.Equal(new[] { "Own", "Default*" }, flat.Select(n => n.policy_name));

            tree = new List<PolicyApply> { Node("A", 2, "", "kA", "PA"), Node("B", 2, "A"), Node("c", 0, "B") };
            Assert.Equal("kA", TranInheritPolicyOperation.instance.TranInheritPolicy(tree, "c", new Dictionary<string, PolicyApplyInfo>()));
            Assert.Equal("PA", tree[2].policy_name);
            Assert.Equal(string.Empty, TranInheritPolicyOperation.instance.TranInheritPolicy(tree, "nobody", new Dictionary<string, PolicyApplyInfo>()));

            // Parent and grandparent are both being changed: the walk passes over both to A.
            tree = new List<PolicyApply> { Node("A", 2, "", "kA", "PA"), Node("B", 2, "A", "kB", "PB"), Node("C", 2, "B", "kC", "PC"), Node("d", 0, "C") };
            var changed = new Dictionary<string, PolicyApplyInfo> { { "B", new PolicyApplyInfo() }, { "C", new PolicyApplyInfo() } };
            Assert.Equal("kA", TranInheritPolicyOperation.instance.TranInheritPolicy(tree, "d", changed));
            Assert.Equal("PA", tree[3].policy_name);
        }

        [Fact]
        public void OrganizationsWithTheirOwnPolicyBelowAreLeftOut()
        {
            var tree = new List<PolicyApply>
            {
                Node("A", 2, ""), Node("B", 2, "A", "k1", path: "A"), Node("D", 2, "B", "k2", path: "A,B"), Node("C", 2, "", "k3"),
            };
            Assert.Equal(new List<string> { "C", "A" }, policy_apply_changeService.create().GetOrgKeyNoPolicyBlowCurrentOrg(tree, "A"));

            // Items without a policy of their own in an organization the policy is applied to inherit it.
            string org = Db.Org("Inherit org"), key = PolicyTests.NewPolicy("Inherit " + Db.NewKey().Substring(0, 6));
            string computer = PolicyTests.ComputerSerial();
            Db.Run(string.Format("update belbetra set organization_key='{0}' where serial='{1}'", org, computer));
            Execute(policy_applyService.create().GetInsertPPS(org, key, "2", "N"));
            var change = policy_apply_changeService.create();
            change.mLng = new BelbeTraLibrary.Languages();
            Assert.Equal(new List<string> { computer }, change.GetOrgInheritComputerGuid(key, "N", DenySettingType.Computer));
        }

        [Fact]
        public void ComputersAreBoundConfirmedIgnoredAndDeleted()
        {
            string org = Db.Org("Flow org"), user = Db.User("keeper", org);
            string first = PolicyTests.ComputerSerial(), second = PolicyTests.ComputerSerial();
            string name = Rows("select computername from belbetra where serial='{0}'", second).Single();
            var service = belbetraService.create(new BelbeTraLibrary.Languages());

            string type = Db.NewKey();
            Db.Insert("product_type", ("product_type_key", type), ("product_type_name", "Notebook"));
            Db.Insert("assets", ("asset_key", Db.NewKey()), ("asset_id", "A-1"), ("equipment_type_key", type), ("belbetra_serial", first));
            var bound = service.IsComputerBindAsset(first + "','" + second);
            Assert.Equal("Notebook", bound.Rows.Cast<System.Data.DataRow>().Single()["product_type_name"]);

            Db.Run(string.Format("update belbetra set userkey='{0}' where serial='{1}'", user, first));
            Assert.False(service.UpdateBelbeTraOrgByUserKey(org, user).Error);
            Assert.Equal("keeper", service.GetComputerList().Single(c => c.serial == first).custodian);
            Assert.Equal(1, service.UpdateByDeleteUserKey(new[] { user }, null));
            Assert.Equal(new List<string> { "" }, Rows("select organization_key from belbetra where serial='{0}'", first));

            Assert.False(service.SavePolicyApplySwitch(new List<string> { first }, "Y").Error);
            Assert.Equal(new List<string> { "Y" }, Rows("select policy_apply_switch from belbetra where serial='{0}'", first));

            int count = service.GetBelbeTraCount();
            Assert.Equal(2, service.WaitConfirmComputerSetting(first + "','" + second, WaitConfirmStatus.Y, null).iValue);
            Assert.Equal(count - 2, service.GetBelbeTraCount());
            Assert.False(service.WaitConfirmComputerSetting(first + "','" + second, WaitConfirmStatus.N, null).Error);

            using (var tran = new BelbeTra.DAL.Trans())
            {
                Assert.False(service.delComputerFlow(first, tran).Error);
                Assert.False(service.IgnorListComputerSetting(second, new[] { name }, tran).Error);
                tran.Commit();
            }
            Assert.Equal(count - 2, service.GetBelbeTraCount());
            Assert.DoesNotContain(service.GetComputerList(), c => c.serial == first || c.serial == second);
            Assert.Single(Rows("select computername from ignorelist where computername='{0}'", name));
        }

        [Fact]
        public void PolicyIsAppliedToUsersAndOrganizations()
        {
            string key = PolicyTests.NewPolicy("People " + Db.NewKey().Substring(0, 6));
            string org = Db.Org("People org"), user = Db.User("member", org);
            var service = policy_applyService.create();
            service.lng = new BelbeTraLibrary.Languages();
            var data = new Dictionary<string, PolicyApplyInfo>
            {
                { user, new PolicyApplyInfo { item_type = "2", policy_key = key } },
                { org, new PolicyApplyInfo { item_type = "1", policy_key = key } },
            };
            string error;
            var result = service.Policy_Apply_Save(data, out error, "N", new List<PolicyApply>());
            Assert.False(result.Error, result.Value);
            Assert.Equal(new List<string> { "2" }, Rows("select deny_setting_type from policy_apply where item_key='{0}' and policy_key='{1}'", user, key));
            Assert.Equal(new List<string> { "1" }, Rows("select deny_setting_type from policy_apply where item_key='{0}' and policy_key='{1}'", org, key));
            Assert.Single(Rows("select item_key from policy_apply_change where item_key='{0}'", org));
            Assert.Single(Rows("select policy_apply_memo from policy_apply_history where item_key='{0}'", user));
        }

        [Fact]
        public void ReApplyGivesUnappliedComputersThePolicyPassword()
        {
            string key = PolicyTests.NewPolicy("Reapply pwd " + Db.NewKey().Substring(0, 6));
            Assert.False(policyService.create().insert_file_encrypt_pwd("pw", Db.NewKey(), new List<string> { key }).Error);
            string computer = PolicyTests.ComputerSerial();
            var service = policy_applyService.create();
            Assert.True(service.reApplyPolicDefaultNonDefaultByComputer(Policy_Setting_Type.new_policy, key, "admin").Error);

            service.lng = new BelbeTraLibrary.Languages();
            var result = service.reApplyPolicDefaultNonDefaultByComputer(Policy_Setting_Type.new_policy, key, "admin");
            Assert.False(result.Error, result.Value);
            string pwd = Rows("select pwd from file_encrypt_pwd where main_key='{0}'", computer).Single();
            // Kept under the policy's key, these rows would break the password search (another key) of other tests.
            Db.Run(string.Format("delete from file_encrypt_pwd where encrypt_type=0 and pwd='{0}'", pwd));
            result = service.reApplyPolicDefaultNonDefaultByComputer(Policy_Setting_Type.default_policy, string.Empty, "admin");
            Assert.False(result.Error, result.Value);
        }

        [Fact]
        public void BlockObjectsAreReadFromThePolicyRow()
        {
            string key = PolicyTests.NewPolicy("Objects " + Db.NewKey().Substring(0, 6));
            Db.Run(string.Format(@"update policy set software_deny_mode=1, capture_range_time=5, capture_image_quality=60, power_saving_idle_time=180,
 file_encrypt_days=7, water_print_enable='Y', water_mark_alpha=50, is_gateway_enable='Y', gateways='10.0.0.1', is_firewall_enable='Y',
 whitelist_key='w1' where serial='{0}'", key));
            var multi = PolicyApplyMulti.create();
            Assert.Equal(1, multi.getDefaultAppDeny(key).software_deny_mode);
            Assert.Equal(5, multi.getDefaultScreenCapture(key).capture_range_time);
            Assert.Equal(60, multi.getDefaultScreenCapture(key).capture_image_quality);
            Assert.Equal(3, multi.getDefaultEnergySaving(key).power_saving_idle_time);
            Assert.Equal(7, multi.getDefaultFileEncrypt(key).file_encrypt_days);
            Assert.Equal(50, multi.getWatermarkObj(key).water_mark_alpha);
            Assert.StartsWith("loadWaterPrintResult||{", multi.getDefaultWaterPrint(key));
            Assert.Equal("10.0.0.1", multi.getGatewayObj(key).gateways);
            Assert.Equal("Y", multi.getFirewallObj(key).is_firewall_enable);
            Assert.Equal("w1", multi.getWebWhiteListObj(key).whitelist_key);

            string missing = Db.NewKey();
            Assert.Equal(10, multi.getDefaultScreenCapture(missing).capture_range_time);
            Assert.Equal("Hibernate", multi.getDefaultEnergySaving(missing).power_saving_mode);
            Assert.Equal("N", multi.getGatewayObj(missing).is_gateway_enable);
        }

        [Fact]
        public void GatewaySsidsAreTheOnesListedOnThePolicy()
        {
            string key = PolicyTests.NewPolicy("Ssid " + Db.NewKey().Substring(0, 6));
            string listed = Db.NewKey(), other = Db.NewKey();
            foreach (var (ssid, name) in new[] { (listed, "office"), (other, "guest") })
            {
                Db.Run(string.Format("insert into ssid(serial,ssid,mac) values('{0}','{1}','00:11')", ssid, name));
                Db.Run(string.Format("insert into policy_ssid(serial,policy_key,ssid_key) values('{0}','{1}','{2}')", Db.NewKey(), key, ssid));
            }
            Db.Run(string.Format("update policy set ssid_key='{0}' where serial='{1}'", listed, key));
            var rows = PolicyApplyMulti.create().get_Gateway_SSID_sql(key);
            Assert.Equal("office", rows.Rows.Cast<System.Data.DataRow>().Single()["ssid"]);
        }
    }
}
