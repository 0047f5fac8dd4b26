using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelbeTra.DAL;
using BelbeTra.Entity;
using Xunit;

namespace BelbeTra.BLL.Tests
{
    /// <summary>
    /// The organization tree: add, edit, move, rename and delete organizations, their lists and report lists.
    /// </summary>
    public class OrganizationTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void Organization_tree_is_built_edited_moved_and_deleted()
        {
            organization_groupService service = organization_groupService.create();
            string head = Db.NewKey(), branch = Db.NewKey(), name = "Corp " + head.Substring(0, 6);
            Assert.False(service.AddOrg(new organization_group { org_key = head, up_org_key = "", org_name = name, org_desc = "top", isdelete = 0 }).Error);
            Assert.Equal(1, service.AddOrg(new organization_group { org_key = branch, up_org_key = head, org_name = "Sales", serial_name = name, org_pathkey = head, isdelete = 0 }).iValue);
            Assert.Equal(name + "\\Sales", service.getOrgName(branch).Value);
            Assert.Equal(new[] { branch }, Column(service.GetSubOrgList(head), "org_key"));

            // Adding an organization of the same name under the same parent brings the old one back.
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, service.DelOrg(branch, tran).iValue);
                tran.Commit();
            }
            Assert.DoesNotContain(branch, Column(service.GetOrgKey(), "org_key"));
            Assert.False(service.AddOrg(new organization_group { org_key = Db.NewKey(), up_org_key = head, org_name = "Sales", org_desc = "back", serial_name = name, isdelete = 0 }).Error);
            Assert.Contains(branch, Column(service.GetOrgKey(), "org_key"));

            Assert.Equal(1, service.EditOrg(new organization_group { org_key = branch, up_org_key = head, org_name = "Sales EU", org_desc = "d", serial_name = name, org_pathkey = head, isdelete = 0 }).iValue);
            List<organization_group> list = service.GetOrgList("administrator_user_key");
            organization_group found = list.Single(o => o.org_key == branch);
            Assert.Equal(name + "\\Sales EU", found.fullname);
            Assert.True(new organization_groupCompare().Equals(found, list.Single(o => o.org_key == branch)));
            Assert.Contains(branch, Column(service.GetOrgDataTable("administrator_user_key"), "org_key"));
            Assert.Contains(branch, Column(service.GetOrgDataReaderUseByADExport(false), "org_key"));

            string other = Db.Org("Other " + head.Substring(0, 6));
            Assert.Equal(1, service.UpdateOrgNodeDrag(branch, other, "Other " + head.Substring(0, 6), other).iValue);
            var renamed = service.UpdSubOrgSerialName(branch, "Renamed", other);
            Assert.Equal("Renamed\\Sales EU", renamed.Value);
            Assert.Equal(new[] { "Renamed\\Sales EU", other }, (string[])renamed.obj);

            service.UpdateOrganizationTree();
            Assert.Equal("Other " + head.Substring(0, 6) + "\\Sales EU", service.getOrgName(branch).Value);
            Assert.Equal("N'a''b',N'c'", service.DataRowsToSqlItem(new DataTable { Columns = { "k" }, Rows = { { "a'b" }, { "c" } } }.Rows, "k"));
        }

        [Fact]
        public void Organization_lists_follow_rights_and_groups()
        {
            organization_groupService service = organization_groupService.create();
            string seen = Db.Org("ListSeen"), hidden = Db.Org("ListHidden"), user = Db.User("lister", seen);
            Db.Grant(user, seen);
            Assert.Equal(new[] { seen }, service.GetOrgList(user).Select(o => o.org_key).Intersect(new[] { seen, hidden }));
            Assert.Contains(hidden, Column(service.GetAllOrganizationGroup(), "org_key"));
            // A department with a NULL delete flag is hidden as well.
            string unflagged = Db.Org("ListUnflagged");
            Db.Run(string.Format("update organization_group set isdelete=NULL where org_key='{0}'", unflagged));
            Assert.DoesNotContain(unflagged, service.GetOrgList(user).Select(o => o.org_key));

            string group = Db.NewKey();
            Db.Run(string.Format("insert into security_group_organization(security_group_key,organization_key) values('{0}','{1}'),('{0}','')", group, seen));
            DataTable groups = service.GetOrgGroups("Unassigned", group);
            Assert.Equal("Y", groups.Rows.Cast<DataRow>().Single(r => r["org_key"].ToString() == seen)["selected"]);
            Assert.Equal("Y", groups.Rows.Cast<DataRow>().Single(r => r["org_key"].ToString() == "UnAssigned")["selected"]);
            Assert.Equal("N", groups.Rows.Cast<DataRow>().Single(r => r["org_key"].ToString() == hidden)["selected"]);
            Assert.Equal(new[] { seen, "UnAssigned" }, Column(service.GetOrgData(group), "organization_key").OrderBy(k => k == "UnAssigned"));
        }

        [Fact]
        public void Organization_report_lists_name_the_organizations_in_use()
        {
            organization_groupService service = organization_groupService.create();
            string head = Db.Org("RptHead"), org = Db.Org("RptBranch", head, "RptHead"), deleted = Db.Org("RptGone", head, "RptHead");
            Assert.Equal(1, new BelbeTra.BLL.DAO.Belbetra(Db.Adapter()) { computername = "RPT-" + org.Substring(0, 6), organization_key = org, isdelete = 0, recorddisable = "N" }.Insert());
            Assert.Equal(1, new BelbeTra.BLL.DAO.Belbetra(Db.Adapter()) { computername = "RPT-X" + org.Substring(0, 6), organization_key = deleted, isdelete = 1, recorddisable = "N" }.Insert());
            Db.Run(string.Format("insert into assets(asset_key,asset_id,custodian_orgkey) values('{0}','A1','{1}')", Db.NewKey(), org));

            Assert.Contains(service.GetAllOrganizationGroupForRptIAD011().Rows.Cast<DataRow>(), r => r["org_key"].ToString() == org && r["org_name"].ToString() == "RptHead\\RptBranch");
            Assert.Contains("unassigned", Column(service.GetAllOrganizationGroupForRptIAD059(), "itemKey"));
            Assert.Contains(service.GetAllOrganizationGroupForRptIAD003().Rows.Cast<DataRow>(), r => r["organization_key"].ToString() == org && r["the_name"].ToString() == "RptHead\\RptBranch");
            foreach (DataTable used in new[] { service.GetAllOrganizationGroupForRptCID003(), service.GetAllOrganizationGroupForRptCID030(), service.GetAllOrganizationGroupForRptCID028() })
            {
                Assert.Contains(used.Rows.Cast<DataRow>(), r => r["organization_key"].ToString() == org && r["the_name"].ToString() == "RptHead\\RptBranch");
                Assert.DoesNotContain(deleted, Column(used, "organization_key"));
            }
            Assert.Contains(deleted, Column(service.GetAllOrganizationGroupForRptCID011(), "organization_key"));
            Assert.Contains(service.GetAllOrganizationGroupForRptCID024().Rows.Cast<DataRow>(), r => r["organization_key"].ToString() == org && r["org_name"].ToString() == "RptHead\\RptBranch");
        }
    }
}
