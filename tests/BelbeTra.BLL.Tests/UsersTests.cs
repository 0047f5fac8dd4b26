using System.Data;
using System.Linq;
using System.Net;
using BelbeTra.DAL;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// Users: add, update, delete, login checks, lookups, lists for export, policy apply, priorities and report subscriptions.
    /// </summary>
    public class UsersTests
    {
        private static usersService Service()
        {
            return usersService.create(new BelbeTraLibrary.Languages());
        }

        /// <summary>
        /// Users made as the console makes them: rows of the users schema through InsertUser.
        /// </summary>
        private static DataTable NewUsers(string org, params string[] logins)
        {
            DataTable table = Service().getUserTableSchema();
            foreach (string login in logins)
            {
                DataRow row = table.NewRow();
                row["users_key"] = Db.NewKey();
                row["system_login_id"] = row["domain_login_id"] = login;
                row["disaplay_name"] = "Name " + login;
                row["email"] = login + "@corp.local";
                row["domain_name"] = "corp.local";
                row["login_password"] = "pw-" + login;
                row["status"] = "Y";
                row["org_key"] = org;
                row["belbetra_technician_checked"] = "Y";
                table.Rows.Add(row);
            }
            var result = Service().InsertUser(table);
            Assert.False(result.Error, result.Value);
            return table;
        }

        private static string Login()
        {
            return "u" + Db.NewKey().Substring(0, 8);
        }

        private static void Delete(string keys)
        {
            using (Trans tran = new Trans())
            {
                Assert.Equal(keys.Split(',').Length, Service().Delete_Users(keys, tran));
                tran.Commit();
            }
        }

        [Fact]
        public void User_is_inserted_read_updated_and_deleted()
        {
            usersService service = Service();
            string login = Login();
            DataTable users = NewUsers(Db.Org("UsersOrg"), login);
            string key = users.Rows[0]["users_key"].ToString();
            Assert.Contains("login_password", service.getUserTableSchema().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("Name " + login, service.getUsersData(key).Rows[0]["disaplay_name"]);
            Assert.Equal(new object[] { "corp.local", login, login }, service.getUsersDataByUserKey(key).Rows[0].ItemArray);

            users.Rows[0]["disaplay_name"] = "Renamed";
            users.Rows[0]["login_password"] = "changed";
            Assert.False(service.UpdateUser(users, true).Error);
            Assert.Equal("Renamed", service.getUsersData(key).Rows[0]["disaplay_name"]);
            Assert.Equal(0, service.GetUserAccountStatus(login, "pw-" + login));
            Assert.False(service.UpdateUser(users, false).Error);
            Assert.Equal(0, service.GetUserAccountStatus(login, "changed"));
            users.Rows[0]["login_password"] = "it's mine";
            Assert.False(service.UpdateUser(users, false).Error);
            Assert.Equal(0, service.GetUserAccountStatus(login, "it's mine"));

            Delete("'" + key + "'");
            Assert.Equal(1, service.getUsersData(key).Rows[0]["isdelete"]);
            Assert.Equal(2, service.GetUserAccountStatus(login, "changed"));
        }

        [Fact]
        public void Login_checks_find_the_account()
        {
            usersService service = Service();
            string login = Login();
            string key = NewUsers("", login).Rows[0]["users_key"].ToString();
            Assert.Equal(key, service.getUsersData(login, "pw-" + login).Rows.Cast<DataRow>().Single()["users_key"]);
            Assert.Empty(service.getUsersData(login, "wrong").Rows);
            Assert.Empty(service.getUsersData("other\\" + login, "pw-" + login).Rows);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { service.GetUserAccountStatus(login.ToUpper(), "pw-" + login), service.GetUserAccountStatus(login, "wrong"), service.GetUserAccountStatus("nobody", "x") });
            Assert.Equal(1, service.getUsersDataByConsoleLoginID(login, "corp.local"));
            Assert.Equal(0, service.getUsersDataByConsoleLoginID(login, "other"));
            var found = service.getUsersDataByDomainLoginID(login, "corp").Single();
            Assert.Equal(new[] { key, "Y", login }, new[] { found.users_key, found.belbetra_technician_checked, found.system_login_id });
            Assert.Empty(service.getUsersDataByDomainLoginID(login, "other"));
        }

        [Fact]
        public void User_lists_leave_out_deleted_users_and_follow_rights()
        {
            usersService service = Service();
            string org = Db.Org("ListOrg"), kept = Login(), gone = Login();
            DataTable users = NewUsers(org, kept, gone);
            string keptKey = users.Rows[0]["users_key"].ToString(), goneKey = users.Rows[1]["users_key"].ToString();
            Delete(goneKey);

            DataTable export = service.GetUserDataReaderUseByADExport();
            Assert.Contains(goneKey, export.Rows.Cast<DataRow>().Select(r => r["users_key"]));
            Assert.DoesNotContain(goneKey, service.GetUserDataReaderUseByADExport(false).Rows.Cast<DataRow>().Select(r => r["users_key"]));
            var listed = service.GetUserList(export).Single(u => u.users_key == goneKey);
            Assert.Equal(new[] { gone + "@corp.local", org, "1", "N" }, new[] { listed.email, listed.org_key, listed.isdelete, listed.vip_checked });

            var priority = service.GetUserList().Where(u => u.users_key == keptKey || u.users_key == goneKey).ToList();
            Assert.Equal(new[] { "N", keptKey, "ListOrg" }, new[] { priority.Single().selected, priority.Single().users_key, priority.Single().org_name });

            string viewer = Db.User("viewer", org);
            Db.Grant(viewer, org);
            Assert.Equal(new[] { keptKey }, service.getTechUsersData(viewer).Rows.Cast<DataRow>().Select(r => r["users_key"].ToString()).Intersect(new[] { keptKey, goneKey }));
            Assert.Empty(service.getTechUsersData("").Rows);
        }

        [Fact]
        public void Users_for_policy_apply_show_their_policy()
        {
            string org = Db.Org("PolicyOrg"), login = Login();
            string user = NewUsers(org, login).Rows[0]["users_key"].ToString(), unassigned = NewUsers("", Login()).Rows[0]["users_key"].ToString();
            string policy = PolicyTests.NewPolicy("User policy " + login);
            var apply = policy_applyService.create();
            apply.lng = new BelbeTraLibrary.Languages();
            Assert.False(apply.CustomizePolicyApply(policy, user, 1, "N").Error);
            var list = Service().getUsersListForPolicyApply("N");
            var item = list.Single(u => u.item_key == user);
            Assert.Equal(new[] { policy, "Name " + login, org }, new[] { item.policy_key, item.item_name, item.up_org_key });
            Assert.Equal(new[] { "UnAssigned", null }, new[] { list.Single(u => u.item_key == unassigned).up_org_key, list.Single(u => u.item_key == unassigned).policy_key });
        }

        [Fact]
        public void Users_bound_to_assets_are_named()
        {
            DataTable users = NewUsers("", Login(), Login());
            string bound = users.Rows[0]["users_key"].ToString(), free = users.Rows[1]["users_key"].ToString();
            Db.Insert("assets", ("asset_key", Db.NewKey()), ("asset_id", "A-1"), ("custodian_userkey", bound));
            string[] keys = { bound, free, null }, names = { "Bound", "Free", "None" };
            Assert.Equal(new[] { "Bound" }, Service().isUserBindAssetExceptScrap(keys, names));
            Assert.Equal(new[] { bound + "||Bound" }, Service().isUserBindAssetExceptScrap_Return_KeyAndName(keys, names));
        }

        [Fact]
        public void Report_subscription_lists_mark_the_recipients()
        {
            string org = Db.Org("SubOrg");
            DataTable users = NewUsers(org, Login(), Login());
            string recipient = users.Rows[0]["users_key"].ToString(), other = users.Rows[1]["users_key"].ToString(), subscription = Db.NewKey();
            Db.Run(string.Format("insert into reports_subscription_recipient(serial,subscription_key,users_key) values(UUID_TO_BIN('{0}'),UUID_TO_BIN('{1}'),'{2}')", Db.NewKey(), subscription, recipient));
            string auth = SecurityBase.org_auth("administrator_user_key", false, "u", "org_key");

            var all = Service().getUsers(auth, subscription).Where(u => u.users_key == recipient || u.users_key == other).ToDictionary(u => u.users_key);
            Assert.Equal(new[] { "Y", "N" }, new[] { all[recipient].selected, all[other].selected });
            Assert.Equal("SubOrg", all[recipient].fullname);
            Assert.All(Service().getUsers(auth, ""), u => Assert.Equal("N", u.selected));
            var picked = Service().getUsers1(auth, subscription).Single();
            Assert.Equal(new[] { recipient, "Y", users.Rows[0]["email"].ToString() }, new[] { picked.users_key, picked.selected, picked.email });
            Assert.Empty(Service().getUsers1(SecurityBase.org_auth("", false, "u", "org_key"), subscription));
        }

        [Fact]
        public void Current_user_is_this_machine()
        {
            usersService.LoginAccount account = usersService.GetCurrentUserInfo();
            Assert.Equal(Dns.GetHostName(), account.NetBIOS);
            Assert.StartsWith(account.NetBIOS, account.FQDN);
            Assert.True(usersService.IsLocalLogin());
        }
    }
}
