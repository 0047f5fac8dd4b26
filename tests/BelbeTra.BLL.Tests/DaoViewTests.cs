using System;
using System.Collections;
using System.Data;
using System.Linq;
using BelbeTra.BLL.DAO;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using Xunit;
using DaoSecurityBase = BelbeTra.BLL.DAO.SecurityBase;

namespace BelbeTra.BLL.Tests
{
    public class DaoViewTests
    {
        private static readonly DBAdapter A = Db.Adapter();

        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(v => v).ToArray();
        }

        [Fact]
        public void Rights_condition_limits_a_user_to_the_organizations_of_his_groups()
        {
            string seen = Db.Org("Seen"), hidden = Db.Org("Hidden");
            string user = Db.User("rights", seen), stranger = Db.User("stranger", seen), wide = Db.User("wide", seen);
            Db.Grant(user, seen);
            Db.Grant(wide, seen, "");

            Assert.Equal("", DaoSecurityBase.getBindOrganizationSQLCondition("administrator_user_key", true, "t", "org_key", A));
            Assert.Equal(" and 1<>1", DaoSecurityBase.getBindOrganizationSQLCondition(stranger, false, "t", "org_key", A));
            string sql = "select org_key from organization_group t" + DaoSecurityBase.getBindOrganizationSQLCondition(user, true, "t", "org_key", A);
            Assert.Equal(new[] { seen }, Column(A.GetDataTable(sql), "org_key"));
            Assert.DoesNotContain(hidden, Column(A.GetDataTable(sql), "org_key"));

            Assert.Equal(new[] { seen }, DaoSecurityBase.getSecurityOrgKeys(user, A).Cast<string>());
            Assert.Equal(new[] { "", seen }, DaoSecurityBase.getSecurityOrgKeys(wide, A).Cast<string>().Distinct().OrderBy(k => k));
            Assert.Contains(hidden, DaoSecurityBase.getSecurityOrgKeys("administrator_user_key", A).Cast<string>());
            // The second form also lets through rows that have no organization.
            Assert.Contains("IS NULL", DaoSecurityBase.getBindOrganizationSQLCondition1(wide, false, "t", "org_key", A));
        }

        [Fact]
        public void Patch_log_search_keeps_to_the_users_organizations()
        {
            string seen = Db.Org("PatchSeen"), hidden = Db.Org("PatchHidden");
            string user = Db.User("patcher", seen);
            Db.Grant(user, seen);
            string pc = "PATCH-" + Db.NewKey().Substring(0, 6);
            foreach (var (org, qty) in new[] { (seen, 0), (seen, 3), (hidden, 5) })
            {
                Assert.Equal(1, new Patch_log(A) { patch_log_key = Db.NewKey(), computername = pc, org_key = org, unpatch_qty = qty, os_type = 1 }.Insert());
            }
            PatchLogView view = new PatchLogView(A);
            Assert.Equal(2, view.Search("computername", pc, user, false).Rows.Count);
            Assert.Equal(new[] { "3" }, Column(new PatchLogView(A).Search("computername", pc, user, true), "unpatch_qty"));
            Assert.Equal(3, new PatchLogView(A).Search("computername;--", pc, "administrator_user_key", false).Rows.Count);
        }

        [Fact]
        public void Asset_check_list_shows_open_checks_with_their_difference()
        {
            string name = "Check " + Db.NewKey().Substring(0, 6);
            Assert.Equal(1, new Asset_check_main(A) { asset_check_main_key = Db.NewKey(), asset_check_name = name, asset_check_date = "20240105093000", asset_total_quantity = 10, asset_check_quantity = 4, isdelete = 0 }.Insert());
            Assert.Equal(1, new Asset_check_main(A) { asset_check_main_key = Db.NewKey(), asset_check_name = name, asset_check_date = "20240106", asset_total_quantity = 1, asset_check_quantity = 1, isdelete = 1 }.Insert());

            DataRow row = new AssetCheckListView(A).Search().Rows.Cast<DataRow>().Single(r => r["asset_check_name"].ToString() == name);
            Assert.Equal("20240105", row["asset_check_date"].ToString());
            Assert.Equal("6", row["asset_check_differential"].ToString());
            Assert.Single(new AssetCheckListView(A).Search("asset_check_name", name).Rows);
        }

        [Fact]
        public void Screen_capture_view_lists_the_chosen_computers()
        {
            string org = Db.Org("Capture");
            string user = Db.User("Capturer", org);
            string pc = "CAP-" + Db.NewKey().Substring(0, 6);
            var computer = new Belbetra(A) { computername = pc, organization_key = org, userkey = user, ip = "10.0.0.9", audit_date = "2024010512304500", isdelete = 0, recorddisable = "N" };
            Assert.Equal(1, computer.Insert());

            DataRow row = new ScreeCaptureView(A).getData(pc + ",OTHER-PC", "administrator_user_key").Rows.Cast<DataRow>().Single();
            Assert.Equal("Capture", row["fullname"]);
            Assert.Equal("Capturer", row["disaplay_name"]);
            Assert.Equal("20240105", row["audit_date1"]);
            Assert.Equal("12304500", row["audit_time1"]);
        }

        [Fact]
        public void Software_statistics_count_installs_and_list_their_computers()
        {
            string name = "Editor " + Db.NewKey().Substring(0, 6);
            string shown = Computer("SW-A"), other = Computer("SW-B"), ignored = Computer("SW-IGNORED");
            Assert.Equal(1, new Ignorelist(A) { computername = ignored.Split('|')[1], ignore_memo = "lab" }.Insert());
            foreach (string pc in new[] { shown, other, ignored })
            {
                Db.Run(string.Format("insert into software(serial,software,version,installdate,belbetra_serial) values('{0}','{1}','1.0','20240131','{2}')", Db.NewKey(), name, pc.Split('|')[0]));
            }
            var sgo = new security_group_organizationService();
            DataRow count = new SoftwareStatisticsView(A).SoftWareInstallList("administrator_user_key", sgo).Rows.Cast<DataRow>().Single(r => r["software"].ToString() == name);
            Assert.Equal("2", count["cnt"].ToString());

            DataTable computers = new SoftwareStatisticsView(A).SoftWareComputerInstallList(name, "administrator_user_key", sgo, new BelbeTraLibrary.Languages());
            Assert.Equal(new[] { shown.Split('|')[1], other.Split('|')[1] }, Column(computers, "computer_name"));
            Assert.Equal("2024/01/31", computers.Rows[0]["installdate"]);
        }

        /// <summary>
        /// A computer through the belbetra gateway: its serial and name, joined by '|'.
        /// </summary>
        private static string Computer(string prefix)
        {
            string name = prefix + "-" + Db.NewKey().Substring(0, 6);
            Assert.Equal(1, new Belbetra(A) { computername = name, isdelete = 0, recorddisable = "N" }.Insert());
            return A.ExecuteScalar_String("select serial from belbetra where computername='" + name + "'") + "|" + name;
        }

        [Fact]
        public void Asset_search_finds_assets_by_number_computer_and_rights()
        {
            string org = Db.Org("Assets"), other = Db.Org("Elsewhere");
            string user = Db.User("Keeper", org), viewer = Db.User("AssetViewer", org);
            Db.Grant(viewer, org);
            string type = Db.NewKey(), product = Db.NewKey(), asset = Db.NewKey(), assign = Db.NewKey();
            string number = "S-" + Db.NewKey().Substring(0, 6);
            Assert.Equal(1, new Product_type(A) { product_type_key = type, product_type_name = "Desktop", isdelete = 0 }.Insert());
            Db.Run(string.Format("insert into product(product_key,product_name,product_type_key) values('{0}','M920','{1}')", product, type));
            Db.Run(string.Format("insert into asset(asset_key,assetnumber,product_key,assign_key,isscrap,isdelete) values('{0}','{1}','{2}','{3}','N',0)", asset, number, product, assign));
            Db.Run(string.Format("insert into assign(assign_key,asset_key,organization_key,users_key) values('{0}','{1}','{2}','{3}')", assign, asset, org, user));

            AssetSearchView view = new AssetSearchView(A) { assetnumber = number };
            Assert.Single(view.Search().Rows);
            Assert.Equal(new[] { "M920", "Desktop", "Keeper", "Assets" }, new[] { view.product_name, view.product_type_name, view.user_name, view.org_name });
            view.ClearFields();
            Assert.Equal("", view.product_name);

            string registered = Db.NewKey(), hidden = Db.NewKey(), serial = Db.NewKey();
            Db.Run(string.Format("insert into assets(asset_key,asset_id,equipment_name,equipment_type_key,custodian_orgkey,custodian_userkey) values('{0}','R-1','Printer','{1}','','{2}')", registered, type, user));
            Db.Run(string.Format("insert into assets(asset_key,asset_id,equipment_name,custodian_orgkey) values('{0}','R-2','Phone','{1}')", hidden, other));
            Db.Run(string.Format("insert into computer_relation(asset_key,belbetra_serial) values('{0}','{1}')", registered, serial));
            AssetSearchView byComputer = new AssetSearchView(A);
            Assert.Single(byComputer.SearchAssign(serial).Rows);
            Assert.Equal(new[] { "Printer", "Assets", org }, new[] { byComputer.product_name, byComputer.org_name, byComputer.organization_key });

            string[] visible = Column(new AssetSearchView(A).SearchByLoginUser(viewer), "asset_key");
            Assert.Contains(registered, visible);
            Assert.DoesNotContain(hidden, visible);
        }

        [Fact]
        public void Base_reads_products_organizations_and_users_and_copies_history()
        {
            Base b = new Base(A);
            string parent = Db.Org("Head"), org = Db.Org("Branch", parent, "Head");
            string user = Db.User("Owner", org);
            string type = Db.NewKey(), product = Db.NewKey(), asset = Db.NewKey(), assign = Db.NewKey(), status = Db.NewKey();
            string number = "A-" + Db.NewKey().Substring(0, 6);
            Assert.Equal(1, new Product_type(A) { product_type_key = type, product_type_name = "Laptop", isdelete = 0 }.Insert());
            Db.Run(string.Format("insert into product(product_key,product_name,product_type_key) values('{0}','T480','{1}')", product, type));
            Db.Run(string.Format("insert into asset(asset_key,assetnumber,product_key,assign_key,isscrap,is_back_to_factory,isdelete) values('{0}','{1}','{2}','{3}','N','N',0)", asset, number, product, assign));
            Db.Run(string.Format("insert into assign(assign_key,asset_key,organization_key,users_key,owner_key,assign_status_key) values('{0}','{1}','{2}','{3}','{3}','{4}')", assign, asset, org, user, status));
            Db.Run(string.Format("insert into assign_status(assign_status_key,assign_status_type,item_key,loan_user) values('{0}',3,'{1}','Lender')", status, asset));

            BelbeTraSystem.Struct.Product found = b.getProduct(number, searchType.AssetNumber);
            Assert.Equal(asset, found.itemKey);
            Assert.Equal("T480", found.productName);
            Assert.Equal("Laptop", found.productTypeName);
            Assert.Equal(3, (int)found.assignStatus_Type);
            BelbeTraSystem.Struct.Product byKey = b.getProduct("0", asset, "Software");
            Assert.Equal(org, byKey.org_key);
            Assert.Equal("Branch", byKey.org_name);
            Assert.Equal("Owner", byKey.owner_name);

            Assert.Equal(1, b.CopyAssignToHistory("assign_key='" + assign + "'"));
            Assert.Equal(1, b.CopyAssignStatusHistory("assign_status_key='" + status + "'", asset, status, (AssignStatusType)3));
            ArrayList history = b.getSingleRowValue("select assign_status_type, loan_user, product_name, users_key from assign_status_history where assign_status_key='" + status + "'");
            Assert.Equal(new object[] { "3", "Lender", "T480", user }, history.ToArray());
            Assert.True(b.haveData("select assign_key from assign_history where assign_key='" + assign + "'"));
            Assert.False(b.haveData("select assign_key from assign_history where assign_key='none'"));
            Assert.Equal(-1, b.Copy("select 1", "no_such_table"));

            Assert.Equal("Branch", b.getOrganization(org).organizationName);
            Assert.Equal("Head\\Branch", b.getOrganization(org).organizationFullName);
            Assert.Equal("Head\\Branch", b.getOrganizationFullName(org));
            Assert.Equal("Owner", b.getUserOrg(user).userName);
            Assert.Equal("E-Owner", b.getUserOrg(user).employee_id);
            Assert.Equal("Head\\Branch", b.getUserOrg(user).organizationFullName);
            Assert.Equal("2024/01/31 12:30:45", b.getDataTable("select " + b.getSQLDateString("'20240131'") + " as d, " + b.getSQLTimeString("'123045'") + " as t").Rows.Cast<DataRow>().Select(r => r["d"] + " " + r["t"]).Single());
            Assert.Equal("Owner", b.getUserFullName(user));
            Assert.Equal("Head\\Branch", b.getDataTable("select fullname from vorg where org_key='" + org + "'").Rows[0][0]);
            Assert.Contains(b.getUsersData().Rows.Cast<DataRow>(), r => r["users_key"].ToString() == user && r["org_full_name"].ToString() == "Head\\Branch");
            Assert.Contains(b.readData("select org_key, org_name from organization_group"), r => r[0].ToString() == org);

            string viewer = Db.User("Viewer", parent);
            Db.Grant(viewer, parent);
            Assert.Equal(new[] { viewer }, Column(b.getAllUsersBindOrgRightData(viewer), "users_key"));
            Assert.Equal(new[] { parent }, Column(b.getOrganiztionsDataByUser(viewer), "org_key"));
            Assert.Contains(b.getOrganiztionsData().Rows.Cast<DataRow>(), r => r["org_key"].ToString() == org);
        }
    }
}
