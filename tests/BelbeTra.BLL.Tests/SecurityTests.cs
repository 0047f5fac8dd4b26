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
    /// Security groups, their members, organizations and programs, and the rights conditions built on them.
    /// </summary>
    public class SecurityTests
    {
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(v => v).ToArray();
        }

        [Fact]
        public void Security_groups_are_added_found_copied_and_deleted()
        {
            security_groupsService groups = security_groupsService.create();
            string key = Db.NewKey(), name = "Admins " + key.Substring(0, 6);
            Assert.Equal(1, groups.Insert(new security_groups { Security_Group_Key = key, Security_Group_Name = name, Security_Description = "d", Group_Enable = "Y", new_org_assigned = "N" }));
            Assert.Single(groups.GetGroups(name).Rows);
            Assert.Empty(groups.GetGroups(name, name).Rows);
            Assert.Equal(1, groups.Update(new security_groups { Security_Group_Key = key, Security_Group_Name = name + "!", Security_Description = "x", new_org_assigned = "Y" }));
            Assert.Equal(name + "!", groups.GetGroupByKey(key).Rows[0]["security_group_name"]);
            Assert.Contains(key, Column(groups.GetsecurityGroups(), "security_group_key"));

            string org = Db.Org("Sec");
            string user = Db.User("member", org);
            Assert.Equal(1, new security_group_memberService().Insert(new security_group_member { Security_Group_Key = key, Users_Key = user }));
            Assert.Equal("member", groups.GetGroupMemberByKey(key).Rows[0]["disaplay_name"]);
            Assert.Equal(new[] { key }, Column(groups.GetUserJoinGroupByUserKey(user), "security_group_key"));
            Assert.DoesNotContain(key, Column(groups.GetUserGroupByUserKey(user, ""), "security_group_key"));
            Assert.Equal(new[] { name + "!" }, Column(groups.getSecurityGroupNameFromUserKey(user), "security_group_name"));
            Assert.DoesNotContain(key, Column(groups.getSecurityNotInGroupNameFromUserKey(user), "security_group_key"));

            var copy = groups.Copy(key);
            Assert.False(copy.Error);
            Assert.Equal(name + "!-copy0", copy.Value);
            string other = groups.GetGroups(copy.Value).Rows[0]["security_group_key"].ToString();
            Assert.Contains(other, Column(groups.GetUserGroupByUserKey(user, "copy"), "security_group_key"));

            Assert.False(groups.SaveSecurityGroupFromUserKey(user, new List<string> { other }).Error);
            Assert.Equal(new[] { other }, Column(groups.GetUserJoinGroupByUserKey(user), "security_group_key"));
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, groups.Delete(new List<object> { key, other }, tran));
                tran.Commit();
            }
            Assert.Empty(groups.GetGroupByKey(key).Rows);
        }

        [Fact]
        public void Group_members_rights_and_programs()
        {
            string group = Db.NewKey(), user = Db.User("righter", Db.Org("Rights"));
            security_groupsService.create().Insert(new security_groups { Security_Group_Key = group, Security_Group_Name = "R " + group.Substring(0, 6), Group_Enable = "Y" });
            Db.Run("delete from security_program where security_program_key in ('101','102')");
            Db.Run("insert into security_program(security_program_key,program_name,group_name,sequenc) values('101','PCLIST','ASSET',1),('102','REPORT','ASSET',2)");
            var members = new security_group_memberService();
            Assert.Equal(1, members.Insert(new security_group_member { Security_Group_Key = group, Users_Key = user }));

            var controls = new security_controlsService();
            DataTable functions = new security_programService().getFunctionData(group, "where security_program_key in ('101','102')");
            Assert.Equal(new[] { "101", "101999", "102" }, Column(functions, "security_program_key"));
            functions.Rows.Cast<DataRow>().Single(r => r["program_name"].ToString() == "PCLIST")["security_view"] = "Y";
            Assert.Equal(2, controls.Insert(functions, group));
            Assert.True(controls.isSecurityProgramGroup("101999"));
            Assert.Equal(new[] { "101", "102" }, Column(controls.GetFunctionsInSecurityGroup(group), "security_program_key"));
            Assert.Equal("Y", members.GetRight(user, "PCLIST").Rows[0]["security_view"]);
            Assert.Equal(new[] { "PCLIST", "REPORT" }, Column(members.GetRights(user, ""), "program_name"));
            Assert.Equal(2, controls.Delete(group, "Y", 1));
            using (Trans tran = new Trans())
            {
                Assert.Equal(1, controls.Insert_security_controls(new List<security_controls> {
                    new security_controls { SecurityGroupKey = group, SecurityProgramKey = "102", SecurityAdd = "Y", SecurityDel = "N", SecurityEdit = "N", SecurityView = "Y", SecurityExecute = "N" },
                    new security_controls { SecurityGroupKey = group, SecurityProgramKey = "101999" } }, tran));
                tran.Commit();
            }
            Assert.Equal(new[] { "REPORT" }, Column(members.GetRights(user, ""), "program_name"));
            Assert.Equal(new[] { "PCLIST", "REPORT" }, Column(new security_programService().GetPrograms("where security_program_key in ('101','102')"), "program_name"));
            Assert.Contains("101", Column(new security_programService().Getsecurity_program(), "security_program_key"));

            Assert.Contains(group, Column(members.GetSecurity_Group_Member(), "security_group_key"));
            Assert.Equal(1, members.DeleteByUserKey(user));
            Assert.Empty(members.GetRights(user, "").Rows);
            Assert.Equal(0, members.Delete(group));
        }

        [Fact]
        public void Group_organizations_are_kept_and_read_back()
        {
            var service = new security_group_organizationService();
            string org = Db.Org("Kept"), group = Db.NewKey(), user = Db.User("orguser", org);
            security_groupsService.create().Insert(new security_groups { Security_Group_Key = group, Security_Group_Name = "O " + group.Substring(0, 6), Group_Enable = "Y" });
            new security_group_memberService().Insert(new security_group_member { Security_Group_Key = group, Users_Key = user });
            DataTable chosen = new DataTable();
            chosen.Columns.Add("org_key");
            chosen.Columns.Add("selected");
            chosen.Rows.Add(org, "Y");
            chosen.Rows.Add("UnAssigned", "Y");
            chosen.Rows.Add(Db.NewKey(), "N");
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, service.Insert_security_groups(group, chosen, tran));
                tran.Commit();
            }
            Assert.Equal(new[] { "", org }, Column(service.GetDisOrganizationKey(user), "organization_key"));
            Assert.Single(service.GetOrganizationKey(user).Rows);
            Assert.Equal("", service.GetSecurityGroupOrganization(user).Rows[0]["organization_key"]);
            Assert.Empty(service.GetSecurityGroupOrganization(Db.User("nogroup", org)).Rows);
            using (Trans tran = new Trans())
            {
                Assert.Equal(2, service.Delete_security_groups(group, tran));
                Assert.Equal(1, service.Insert_security_groups(group, new List<security_group_organization> { new security_group_organization { security_group_key = group, organization_key = org } }, tran));
                tran.Commit();
            }
            Assert.Equal(new[] { org }, Column(service.GetDisOrganizationKey(user), "organization_key"));
        }

        [Fact]
        public void Rights_conditions_and_program_lists_of_SecurityBase()
        {
            string seen = Db.Org("AuthSeen"), hidden = Db.Org("AuthHidden");
            string user = Db.User("auth", seen), wide = Db.User("wideauth", seen), none = Db.User("noauth", seen);
            Db.Grant(user, seen);
            Db.Grant(wide, seen, "");

            Assert.Equal(" WHERE (1=1)", SecurityBase.org_auth("administrator_user_key", true, "og", "org_key"));
            Assert.Equal(" AND (1=0)", SecurityBase.org_auth("", false, "og", "org_key"));
            Assert.Equal(" AND ( 1=0)", SecurityBase.org_auth(none, false, "og", "org_key"));
            string sql = "select org_key from organization_group og" + SecurityBase.org_auth(user, true, "og", "org_key");
            Assert.Equal(new[] { seen }, Column(Db.Adapter().GetDataTable(sql), "org_key"));
            Assert.Contains("IS NULL", SecurityBase.org_auth(wide, true, "og", "org_key"));

            var sgo = new security_group_organizationService();
            Assert.Equal("", SecurityBase.getBindOrganizationSQLCondition1("administrator_user_key", false, "og", "org_key", sgo));
            Assert.Equal(" AND (1=0) ", SecurityBase.getBindOrganizationSQLCondition1(none, false, "og", "org_key", sgo));
            sql = "select org_key from organization_group og where 1=1" + SecurityBase.getBindOrganizationSQLCondition1(user, false, "og", "org_key", sgo);
            Assert.Equal(new[] { seen }, Column(Db.Adapter().GetDataTable(sql), "org_key"));
            sql = "select org_key from organization_group og where 1=1" + SecurityBase.getBindOrganizationSQLCondition1(wide, false, "og", "org_key", sgo);
            Assert.Equal(new[] { seen }, Column(Db.Adapter().GetDataTable(sql), "org_key").Intersect(new[] { seen, hidden }));

            Db.Run("delete from security_program where security_program_key in ('1301','1302','1303')");
            Db.Run("insert into security_program(security_program_key,program_name,group_name,sequenc) values('1301','ASSETLIST','ASSET',2),('1302','USERMAPPING','ASSET',1),('1303','WEBUPLOADBACKUPLOG','LOG',3)");
            var security = new SecurityBase();
            Assert.Contains("'USERMAPPING'", security.getRemoveUnusedSecurityProgramSQL());
            Assert.Contains("'WEBUPLOADBACKUPLOG'", security.getRemoveUnusedSecurityProgramSQL());
            string error;
            string[] programs = Column(security.getPrograms(out error), "program_name");
            Assert.Equal("", error);
            Assert.Contains("ASSETLIST", programs);
            Assert.DoesNotContain("USERMAPPING", programs);
            Assert.DoesNotContain("WEBUPLOADBACKUPLOG", programs);
            Assert.Contains("'401',", security.getSrcurity_ProgramSQLCondition(false, "p", false));
        }
    }
}
