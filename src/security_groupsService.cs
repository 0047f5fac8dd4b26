/*
 * Lists, looks up, inserts, updates and soft-deletes security_groups rows. It also replaces a
 * user's group memberships and copies a group together with its controls and organization links.
 * Instances come only from create(), as the constructor is private. Delete sets isdelete to 1
 * instead of removing rows, and several reads skip such rows. SaveSecurityGroupFromUserKey and
 * Copy build one multi-statement batch of SQL text and run it with a single SQL.getDAL() call,
 * returning a Result.
 */
using System;
using System.Data;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTra.Common;
using BelbeTra.DAL;
using System.Collections.Generic;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using Result = BelbeTraSystem.Struct.Result;
using System.Text;
using System.Linq;
namespace BelbeTra.BLL
{
    public class security_groupsService : BaseService
    {
        public static security_groupsService create()
        {
            return new security_groupsService();
        }

        private security_groupsService() { }

        /// <summary>
        /// 取得群組資料集
        /// </summary>
        /// <returns>群組資料集</returns>
        public DataTable GetsecurityGroups()
        {
            string sql = "";
            // ISNULL(isdelete,0) = 0 counts a null isdelete as not deleted.
            sql = "select security_group_key, security_group_name, group_enable,security_description from security_groups where ISNULL(isdelete,0) = 0 ";
            return conn.GetDataTable(sql);
        }

        /// <summary>
        /// 依群組名稱取得群組資料集
        /// </summary>
        /// <param name="groupName">群組名稱</param>
        /// <returns>群組資料集</returns>
        public DataTable GetGroups(string groupName)
        {
            // Exact-name match among live groups; an empty table means no live group uses the
            // name.
            SqlCommand cmd = new SqlCommand(@"select * from security_groups where security_group_name = @groupName 
and ISNULL(isdelete,0) = 0 ");
            cmd.AddParameter("@groupName", groupName);

            return conn.GetDataTable(cmd);

        }

        /// <summary>
        /// 依群組名稱及原群組名稱取得群組資料集
        /// </summary>
        /// <param name="oldgroupname">原群組名稱</param>
        /// <param name="groupName">群組名稱</param>
        /// <returns>群組資料集</returns>
        public DataTable GetGroups(string groupName, string oldgroupname)
        {

            // Rows named oldgroupname are excluded, so keeping a group's current name finds no
            // conflict.
            SqlCommand cmd = new SqlCommand("select * from security_groups where security_group_name = @groupName " +
                                            " and security_group_name <> @oldgroupname and ISNULL(isdelete,0) = 0 ");
            cmd.AddParameter("@groupName", groupName);
            cmd.AddParameter("@oldgroupname", oldgroupname);

            return conn.GetDataTable(cmd);


        }

        public DataTable GetGroupByKey(string groupkey)
        {
            SqlCommand cmd = new SqlCommand(@"select * from security_groups where security_group_key = @security_group_key and ISNULL(isdelete,0) = 0 ");
            cmd.AddParameter("@security_group_key", groupkey);
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// The caller supplies the key. isdelete is not set by this insert.
        /// </summary>
        public int Insert(security_groups group)
        {
            SqlCommand cmd = new SqlCommand(@"insert into security_groups (security_group_key, security_group_name
, security_description, group_enable,new_org_assigned) values (@security_group_key, @security_group_name
, @security_description, @group_enable,@new_org_assigned) ");
            cmd.AddParameter("@security_group_key", group.Security_Group_Key);
            cmd.AddParameter("@security_group_name", group.Security_Group_Name);
            cmd.AddParameter("@security_description", group.Security_Description);
            cmd.AddParameter("@group_enable", group.Group_Enable);
            cmd.AddParameter("@new_org_assigned", group.new_org_assigned);
            return conn.ExcuteSQL(cmd);
        }

        /// <summary>
        /// group_enable is not changed by this update.
        /// </summary>
        public int Update(security_groups group)
        {
            SqlCommand cmd = new SqlCommand(@"update security_groups set security_group_name = @security_group_name
, security_description = @security_description,new_org_assigned=@new_org_assigned
where security_group_key = @security_group_key ");
            cmd.AddParameter("@security_group_name", group.Security_Group_Name);
            cmd.AddParameter("@security_description", group.Security_Description);
            cmd.AddParameter("@security_group_key", group.Security_Group_Key);
            cmd.AddParameter("@new_org_assigned", group.new_org_assigned);
            return conn.ExcuteSQL(cmd);
        }

        public DataTable GetGroupMemberByKey(string groupkey)
        {
            // The display name is domain, login and display name joined when domain_name is
            // non-empty, e.g. "DOM" + "u1" + "(U)" gives "DOMu1(U)"; otherwise it is "u1(U)".
            // Joining vorg leaves out users whose org_key has no vorg row.
            SqlCommand cmd = new SqlCommand(@"select users.users_key, case when domain_name is not null and domain_name != ''  then domain_name +''+system_login_id+'('+disaplay_name+')' else system_login_id+'('+disaplay_name+')' end disaplayname, security_groups.security_group_name, users.system_login_id, users.disaplay_name,belbetra_technician_checked,users.org_key  from users,security_groups,security_group_member,vorg " +
@" where security_groups.security_group_key = security_group_member.security_group_key " +
@" and security_group_member.users_key = users.users_key and vorg.org_key = users.org_key and security_groups.security_group_key=@security_group_key ");
            cmd.AddParameter("@security_group_key", groupkey);
            return conn.GetDataTable(cmd);
        }

        /// <summary>
        /// 刪除群組
        /// </summary>
        /// <param name="key">群組key</param>
        /// <param name="transact">交易</param>
        /// <returns>異動筆數</returns>
        public int Delete(List<object> key, Trans transact)
        {
            string sql = "";
            // A soft delete: the row remains with isdelete 1. Each key is converted with ToString
            // and updated within the caller's transaction, and the counts are summed.
            sql = "update security_groups set isdelete = 1 where security_group_key = @security_group_key ";

            SqlCommand command = null;
            string security_group_key;
            int rows = 0;
            foreach (object obj in key)
            {
                command = new SqlCommand(sql);
                security_group_key = obj.ToString();
                command.AddParameter("@security_group_key", security_group_key);
                rows += conn.ExecuteNonQuery(command, transact);
            }
            return rows;
        }

        public DataTable GetUserGroupByUserKey(string userkey, string keyword)
        {
            string sql = "";
            sql = "select security_groups.security_group_key,security_groups.security_group_name from security_groups where ISNULL(security_groups.isdelete,0) = 0  ";
            // A non-empty keyword adds a contains match on the group name. @keyword is bound
            // either way. Only live groups the user is not a member of are returned, ordered by
            // name.
            if (keyword != "")
            {
                sql += "and security_groups.security_group_name like '%'+@keyword+'%' ";
            }
            sql += "and  security_groups.security_group_key not in (select security_group_member.security_group_key from security_group_member inner join security_groups on security_group_member.security_group_key = security_groups.security_group_key where security_group_member.users_key =@userkey) order by security_groups.security_group_name ";
            SqlCommand cmd = new SqlCommand(sql);
            cmd.AddParameter("@userkey", userkey);
            cmd.AddParameter("@keyword", keyword);
            return conn.GetDataTable(cmd);
        }

        public DataTable GetUserJoinGroupByUserKey(string userkey)
        {
            // Live groups the user belongs to.
            SqlCommand cmd = new SqlCommand(@"select security_groups.security_group_key,security_groups.security_group_name " +
@"from security_groups inner join security_group_member " +
@"on security_group_member.security_group_key = security_groups.security_group_key " +
@"where ISNULL(security_groups.isdelete,0) = 0  and security_group_member.users_key =@userkey ");
            cmd.AddParameter("@userkey", userkey);
            return conn.GetDataTable(cmd);
        }

        public Result SaveSecurityGroupFromUserKey(string users_key, List<string> security_group_keys)
        {
            Result r = new Result();
            r.Error = false;
            DataAccessLayer conn = SQL.getDAL();

            StringBuilder sb = new StringBuilder();
            string inSql = string.Empty;
            // The escaped key is reused in every statement of the batch.
            users_key = EscapeSqlValue(users_key);

            // The batch first deletes all the user's memberships and then inserts one per given
            // key, so the list replaces the old memberships rather than merging with them.
            sb.AppendFormat(@"
DELETE 
  FROM security_group_member 
 WHERE users_key ='{0}'; ", users_key);

            foreach (string security_group_key in security_group_keys)
            {
                sb.AppendFormat(@"
INSERT 
  INTO security_group_member (security_group_key, users_key) 
VALUES ('{0}', '{1}'); ", EscapeSqlValue(security_group_key), users_key);

                // inSql gathers quoted keys with a trailing ", ", which is cut off below; an empty
                // list uses '' so the IN list stays valid.
                inSql += string.Format("'{0}', ", EscapeSqlValue(security_group_key));
            }

            // belbetra_technician_checked is set to 'Y' only when at least one group is assigned;
            // it is not reset here when the list is empty.
            if (security_group_keys.Count > 0)
            {
                sb.AppendFormat(@"
UPDATE users 
   SET belbetra_technician_checked='Y' 
 WHERE users_key = '{0}'; ", users_key);
            }

            // This SELECT runs now, before the batch. It finds the user's alert receiver rows
            // whose org_key is linked to one of the new groups.
            string sql = string.Format(@"
  SELECT s.system_alert_recevers_key 
    FROM system_alert_recevers s
   WHERE s.users_key = '{0}'
	     AND s.org_key IN (     SELECT b.organization_key 
								  FROM security_group_member a 
							RIGHT JOIN security_group_organization b ON a.security_group_key = b.security_group_key 
								 WHERE b.security_group_key IN ({1})) ", users_key, (inSql.Length > 0 ? inSql.Substring(0, inSql.Length - 2) : "''"));

            DataTable dtKeys = conn.getTable(sql);
            string[] keys = new string[dtKeys.Rows.Count];
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = dtKeys.Rows[i]["system_alert_recevers_key"].ToString();
            }

            // The batch then deletes the user's alert receivers not in that set. With no matches
            // the list is '', so every row of the user with a non-empty key is removed.
            string inKeys = string.Join("','", keys);
            sb.AppendFormat(@"
DELETE 
  FROM system_alert_recevers
 WHERE system_alert_recevers_key NOT IN ('{0}')
        AND users_key = '{1}'; ", inKeys, users_key);

            // The timeout is set before the whole batch runs in one call, and its Result is
            // returned unchanged.
            conn.CommandTimeout = 2000;
            r = conn.ExecuteNoneQuery(sb.ToString(), true, true);
            return r;
        }

        public DataTable getSecurityGroupNameFromUserKey(string users_key)
        {
            // Only groups with isdelete exactly 0 are listed.
            string sql_str = string.Format(@"
    SELECT a.security_group_key, b.security_group_name 
      FROM security_group_member AS a 
INNER JOIN security_groups AS b ON a.security_group_key = b.security_group_key 
     WHERE (a.users_key = '{0}') 
           AND isdelete=0 ;", EscapeSqlValue(users_key));

            return SQL.getDAL().getTable(sql_str);
        }

        public DataTable getSecurityNotInGroupNameFromUserKey(string users_key)
        {
            // Groups the user is not in, with isdelete 0, ordered by name.
            string sql_str = string.Format(@"
  SELECT security_group_key, security_group_name 
    FROM security_groups 
   WHERE security_group_key NOT IN (    SELECT a.security_group_key 
                                          FROM security_group_member AS a 
                                    INNER JOIN security_groups AS b ON a.security_group_key = b.security_group_key 
                                         WHERE (a.users_key = '{0}')) 
         AND isdelete = 0 
ORDER BY security_group_name; ", EscapeSqlValue(users_key));

            return SQL.getDAL().getTable(sql_str);
        }

        public Result Copy(string GroupKey)
        {
            Result r = new Result() { Error = false, Value = string.Empty };
            var da = SQL.getDAL();

            // The copy gets a new GUID key.
            string security_group_key = Guid.NewGuid().ToString();

            StringBuilder sb = new StringBuilder();
            // Loads every group, including deleted ones, so the name search below also avoids
            // deleted names. Nulls become defaults: isdelete "0" and new_org_assigned "Y".
            var list_security_groups = da.getTable(@"select * from security_groups").AsEnumerable().Select(i =>
            {
                return new security_groups()
                {
                    Security_Group_Key = i.IsNull("security_group_key") ? string.Empty : i.Field<string>("security_group_key"),
                    Security_Group_Name = i.IsNull("security_group_name") ? string.Empty : i.Field<string>("security_group_name"),
                    Group_Enable = i.IsNull("group_enable") ? string.Empty : i.Field<string>("group_enable"),
                    Security_Description = i.IsNull("security_description") ? string.Empty : i.Field<string>("security_description"),
                    IsDelete = i.IsNull("isdelete") ? "0" : i.Field<int>("isdelete").ToString(),
                    new_org_assigned = i.IsNull("new_org_assigned") ? "Y" : i.Field<string>("new_org_assigned")
                };
            }).ToList();

            // GroupKey must exist in security_groups, because src_gp's name is read next.
            var src_gp = list_security_groups.Where(i => i.Security_Group_Key.Equals(GroupKey)).FirstOrDefault();

            string group_name = string.Empty;
            // Tries "<name>-copy0" up to "<name>-copy999" and stops at the first unused one;
            // "Admin" with "Admin-copy0" taken gives "Admin-copy1". If all are taken, the last
            // name tried is used.
            for (int idx = 0; idx < 1000; idx++)
            {
                group_name = string.Format("{0}-copy{1}", src_gp.Security_Group_Name, idx);
                var find_dest_gp = list_security_groups.Where(j => j.Security_Group_Name.Equals(group_name)).FirstOrDefault();
                if (find_dest_gp == null) { break; }
            }

            //群組
            sb.AppendFormat("INSERT INTO security_groups(security_group_key,security_group_name,group_enable,security_description,isdelete\r\n,new_org_assigned) SELECT '{0}',N'{1}','Y',security_description,0,new_org_assigned FROM security_groups where security_group_key='{2}';", security_group_key, EscapeSqlValue(group_name), EscapeSqlValue(GroupKey));

            //控制
            sb.AppendFormat("INSERT INTO security_controls(security_group_key,security_program_key,security_add,security_del,security_edit,\r\nsecurity_view,security_execute) SELECT '{0}',security_program_key,security_add,security_del,security_edit,security_view,security_execute\r\nFROM security_controls WHERE security_group_key='{1}';", security_group_key, EscapeSqlValue(GroupKey));


            //機構
            sb.AppendFormat("INSERT INTO security_group_organization(security_group_key,organization_key) SELECT '{0}',organization_key\r\nFROM security_group_organization WHERE security_group_key='{1}';", security_group_key, EscapeSqlValue(GroupKey));

            // One batch inserts the new group (enabled 'Y', isdelete 0, description and
            // new_org_assigned copied) and then copies the source group's controls and
            // organization links under the new key.
            r = da.ExecuteNoneQuery(sb.ToString());
            // On success Value carries the new group's name.
            if (r.Error == false) { r.Value = group_name; }
            return r;
        }

        private static string EscapeSqlValue(string value)
        {
            // Null becomes empty and single quotes are doubled for quoted SQL literals.
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
