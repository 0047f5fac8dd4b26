/*
 * Maintains app store shelves, each stored as a named row in app_store_on_shelf, with the groups
 * placed on it in app_store_on_shelf_group and the devices it applies to in
 * app_store_on_shelf_apply. Lookup methods feed selection screens. They return organizations,
 * filtered computers, and groups or devices flagged Y when already attached to a shelf. Insert,
 * Update and Delete each send one multi-statement batch and, on success, call
 * InsertPolicyApplyChange so each affected device gets a policy_apply_change row. Every method
 * opens its own DataAccessLayer and branches on isMySQL for GUID and id syntax.
 */
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using BelbeTraSystem.Utility;
using BelbeTra.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace BelbeTra.BLL
{
    public class app_store_on_shelfService : BaseService
    {
        /// <summary>
        /// The constructor is private, so create() is the only way to get an instance.
        /// </summary>
        public static app_store_on_shelfService create()
        {
            return new app_store_on_shelfService();
        }

        private app_store_on_shelfService()
        {
        }

        /// <summary>
        /// Runs the same name check against app_store_on_shelf. It returns true when the trimmed
        /// name is taken and ignores the row whose serial is given. serial must not be null.
        /// </summary>
        public bool IsExist(string AppGrpName, string serial = "")
        {
            DataAccessLayer dal = SQL.getDAL();
            string sSerial = serial.Equals(string.Empty) ? string.Empty : string.Format("AND serial<>{0}", DataAccessLayer.StrToGuid(dal.isMySQL, serial));
            string sql = string.Format("select count(*) from app_store_on_shelf where 1=1 {0} AND name=N'{1}'", sSerial, AppGrpName.Trim().Replace("'", "''"));
            if (dal.ExecuteScalar_Int(sql) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns every organization not marked deleted, ordered by its full org_pathkey value,
        /// with selected set to N. The four columns are made writable, or added when the query did
        /// not return them, so callers can edit selected and the extra row below can be filled. The
        /// appended row has the key UnAssigned and takes the caller's label as its name; it is
        /// always the last row.
        /// </summary>
        public DataTable getOrgData(string unassigned)
        {
            DataAccessLayer dal = SQL.getDAL();
            string sqlString = string.Empty;
            sqlString = @"
  SELECT 'N' AS selected, org_key, up_org_key, org_name 
    FROM organization_group 
   WHERE ((isdelete IS NULL) OR (isdelete = 0)) 
ORDER BY SUBSTRING(org_pathkey, 1, DATALENGTH(org_pathkey)); ";
            DataTable dtOrg = dal.getTable(sqlString);
            if (dtOrg.Columns.Contains("org_name"))
            {
                dtOrg.Columns["org_name"].ReadOnly = false;
            }
            else
            {
                dtOrg.Columns.Add("org_name");
            }

            if (dtOrg.Columns.Contains("org_key"))
            {
                dtOrg.Columns["org_key"].ReadOnly = false;
            }
            else
            {
                dtOrg.Columns.Add("org_key");
            }

            if (dtOrg.Columns.Contains("up_org_key"))
            {
                dtOrg.Columns["up_org_key"].ReadOnly = false;
            }
            else
            {
                dtOrg.Columns.Add("up_org_key");
            }

            if (dtOrg.Columns.Contains("selected"))
            {
                dtOrg.Columns["selected"].ReadOnly = false;
            }
            else
            {
                dtOrg.Columns.Add("selected");
            }

            DataRow drUnAssignedOrgEntity = dtOrg.NewRow();
            drUnAssignedOrgEntity["selected"] = "N";
            drUnAssignedOrgEntity["org_key"] = "UnAssigned";
            drUnAssignedOrgEntity["up_org_key"] = "";//UnAssdinged的上级归属机构为空
            drUnAssignedOrgEntity["org_name"] = unassigned;
            dtOrg.Rows.Add(drUnAssignedOrgEntity);
            return dtOrg;
        }

        /// <summary>
        /// Lists computers that are neither deleted nor disabled, narrowed by the organization
        /// condition SecurityBase builds for users_key. selected is preset to N and made writable.
        /// The organization name and user display name come from per-row subqueries on vorg and
        /// users.
        /// </summary>
        public DataTable getPCList(string users_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            string bindOrg = SecurityBase.getBindOrganizationSQLCondition1(users_key, false, "null", "organization_key", new security_group_organizationService());
            StringBuilder sqlString = new StringBuilder();
            sqlString.AppendFormat(@"SELECT 'N' AS selected, computer_guid, serial, userid, computername, 
                     os, ip, (select fullname from vorg where vorg.org_key=belbetra.organization_key) as org_name,
                     organization_key,( select disaplay_name from users where users.users_key=belbetra.userkey and  isdelete=0 ) AS username, location, etc, version 
,user_field1,user_field2,user_field3,user_field4,user_field5,user_field6,user_field7,user_field8
,user_field9,user_field10,user_field11,user_field12
                     FROM 
                    belbetra where isnull(isdelete,0)=0 and isnull(recorddisable,'N')=N'N' {0};", bindOrg);

            DataTable dtComputer = dal.getTable(sqlString.ToString());
            if (dtComputer.Columns.Contains("selected"))
            {
                dtComputer.Columns["selected"].ReadOnly = false;
            }
            return dtComputer;
        }

        /// <summary>
        /// Uses the same computer filter, but sets selected to Y for computers that already have an
        /// apply row for this shelf and also returns that row's serial. On MySQL the binary
        /// item_key goes through BIN_TO_UUID so it can be compared with belbetra.serial as text.
        /// org_name is the user's full name whenever a user key is set, the organization's full
        /// name when only an organization key is set, and empty otherwise.
        /// </summary>
        public DataTable getPCListAndEventComputer(string users_key,string app_store_on_shelf_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            string bindOrg = SecurityBase.getBindOrganizationSQLCondition1(users_key, false, "null", "organization_key", new security_group_organizationService());
            string appShelfKey = DataAccessLayer.StrToGuid(dal.isMySQL, app_store_on_shelf_key);
            string serial_guid_sql = dal.isMySQL ? "BIN_TO_UUID(asoa.item_key)" : "asoa.item_key";
            StringBuilder sqlString = new StringBuilder();
            sqlString.AppendFormat(@"

SELECT computer_guid,belbetra.serial, userid, computername, 
os, ip, 
CASE WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') <> '' THEN vusers_data.fullname
                               WHEN ISNULL(belbetra.organization_key, '') = '' AND ISNULL(belbetra.userkey, '') <> '' THEN vusers_data.fullname
                               WHEN ISNULL(belbetra.organization_key, '') <> '' AND ISNULL(belbetra.userkey, '') = '' THEN vorg.fullname
                               ELSE '' END AS org_name
                        , vusers_data.disaplay_name AS username,
location, etc , version,  
default_execute_path
,belbetra.user_field1,belbetra.user_field2,belbetra.user_field3,belbetra.user_field4,belbetra.user_field5,user_field6,user_field7,user_field8
,user_field9,user_field10,user_field11,user_field12 ,
case when  asoa.serial is not null THEN 'Y' ELSE 'N' END AS selected,asoa.serial
FROM belbetra
LEFT OUTER JOIN vorg ON belbetra.organization_key = vorg.org_key AND vorg.isdelete = '0'
LEFT OUTER JOIN vusers_data ON belbetra.userkey = vusers_data.users_key
LEFT JOIN (select serial,item_key,deny_setting_type from app_store_on_shelf_apply where app_store_on_shelf_key={0} ) asoa 
 ON {2}=belbetra.serial
WHERE ISNULL( belbetra.isdelete,0)=0 AND belbetra.recorddisable=N'N' {1};", appShelfKey, bindOrg, serial_guid_sql);

            DataTable dtComputer = dal.getTable(sqlString.ToString());
            // selected always comes from the query, so it is indexed directly and unlocked so the
            // caller can toggle it.
            dtComputer.Columns["selected"].ReadOnly = false;
            return dtComputer;
        }

        /// <summary>
        /// Lists every group and flags it selected Y when it is already placed on the given shelf,
        /// N otherwise. serial is returned as text.
        /// </summary>
        public List<app_store_group> GetAppStoreGroupForSelect(string AppStoreOnShelfKey)
        {
            string sqlString = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            string appStoreOnShelfKey = DataAccessLayer.StrToGuid(dal.isMySQL, AppStoreOnShelfKey);
            string serial_sql = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
  
            sqlString = string.Format(@"
SELECT 
CASE WHEN t1.app_store_group_key IS NULL THEN N'N' ELSE N'Y' END AS selected,
{0},name,memo
  FROM app_store_group asl 
  LEFT JOIN
(
  SELECT app_store_group_key FROM app_store_on_shelf_group WHERE app_store_on_shelf_key={1}
)t1 ON asl.serial=t1.app_store_group_key

", serial_sql, appStoreOnShelfKey);
            DataTable dtLibs = dal.getTable(sqlString);
            List<app_store_group> lstGetAppStoreGroup = new List<app_store_group>();
            return dtLibs.AsEnumerable().Select(i => new app_store_group
            {
                selected= i.IsNull("selected") ? "Y" : i.Field<string>("selected"),
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                name = i.IsNull("name") ? string.Empty : i.Field<string>("name"),
                memo = i.IsNull("memo") ? string.Empty : i.Field<string>("memo"),
            }).ToList();
        }

        /// <summary>
        /// Returns all shelves ordered by name, with serial as text.
        /// </summary>
        public List<app_store_on_shelf> GetAllList()
        {
            List<app_store_on_shelf> lstGetAppStoreGroup = new List<app_store_on_shelf>();
            DataAccessLayer dal = SQL.getDAL();
            string sqlString = string.Empty;
            string serial_sql = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            sqlString = string.Format(@"select  {0},name,memo from app_store_on_shelf order by name; ", serial_sql);
            DataTable dt = dal.getTable(sqlString);
            return dt.AsEnumerable().Select(i => new app_store_on_shelf
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                name = i.IsNull("name") ? string.Empty : i.Field<string>("name"),
                memo = i.IsNull("memo") ? string.Empty : i.Field<string>("memo"),
            }).ToList();
        }

        /// <summary>
        /// Returns the serial and computername rows of computers in any of the given organizations.
        /// Quotes inside keys are doubled, so keys a and b give IN ('a','b').
        /// </summary>
        public List<DataRow> GetSmartSerials(List<string> lstOrgKey)
        {
            List<DataRow> lstBelbetra = new List<DataRow>();
            DataAccessLayer dal = SQL.getDAL();
            string sqlString = $"select serial,computername from belbetra where organization_key in ('{string.Join("','", lstOrgKey.Select(k => k?.Replace("'", "''")))}');";
            DataTable dt = dal.getTable(sqlString);
            foreach (DataRow dr in dt.Rows)
            {
                lstBelbetra.Add(dr);
            }
            return lstBelbetra;
        }

        /// <summary>
        /// Creates a shelf under a new GUID, links the chosen groups and writes one apply row per
        /// target, all in one batch. lstAllItemKey, not the apply list, decides which devices are
        /// notified after a successful insert. A failed notification is only logged.
        /// </summary>
        public Result Insert(app_store_on_shelf nwl, List<app_store_group> lstApp_store_group, List<app_store_on_shelf_apply> lstApp_store_on_shelf_apply, List<string> lstAllItemKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            string pk = Guid.NewGuid().ToString();
            string serial = DataAccessLayer.StrToGuid(dal.isMySQL, pk);
            StringBuilder sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("insert into app_store_on_shelf(serial,name,memo) values({0},N'{1}',N'{2}');", serial
                , Functions.ReplaceInputedString(nwl.name),Functions.ReplaceInputedString(nwl.memo));

            foreach (app_store_group asg in lstApp_store_group)
            {
                string a_apsg_key = DataAccessLayer.StrToGuid(dal.isMySQL, asg.serial);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_on_shelf_group
                (serial,app_store_on_shelf_key,app_store_group_key) VALUES ({0},{1},{2});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , a_apsg_key
                     );
            }

            foreach (app_store_on_shelf_apply applyEntity in lstApp_store_on_shelf_apply)
            {
                // This variable holds the target item_key in database GUID form. deny_setting_type
                // goes into the statement as its formatted value.
                string app_store_group_key = DataAccessLayer.StrToGuid(dal.isMySQL, applyEntity.item_key);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_on_shelf_apply
                (serial,app_store_on_shelf_key,deny_setting_type,item_key) VALUES ({0},{1},{2},{3});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , applyEntity.deny_setting_type
                     , app_store_group_key
                     );
            }


            Result r_insert = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), false, false);
            if (r_insert.Error == false)
            {
                Result r = InsertPolicyApplyChange(lstAllItemKey);
                if (r.Error)
                {
                    log.ErrorFormat("[Insert]InsertPolicyApplyChange fail. msg:{0}", r.Value);
                }
            }
            return r_insert;
        }

        /// <summary>
        /// Inserts one policy_apply_change row per key, with item_type 0 and a database-generated
        /// id. A single parameterized statement is paired with one parameter set per key, and all
        /// are sent in one call. Keys go in as string parameters without StrToGuid, and duplicates
        /// in the list are not removed here. An empty list produces no parameter sets.
        /// </summary>
        public Result InsertPolicyApplyChange(List<string> LstItemKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            string newId = dal.isMySQL ? "uuid()" : "newid()";
            string sql = $@"
INSERT INTO policy_apply_change(serial,item_type,item_key) values( {newId},0,@item_key)
";
            DataAccessLayer.ParameterPrepareSql pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = sql;
            pps.ParametersWithAll = new List<List<DbParameter>>();
            foreach(string item_key in LstItemKey)
                {
                pps.ParametersWithAll.Add(new List<DbParameter>() { dal.CreateParameter("@item_key", item_key) });
            }
            List<DataAccessLayer.ParameterPrepareSql> lst_pps = new List<DataAccessLayer.ParameterPrepareSql>();
            lst_pps.Add(pps);
            return dal.ExecuteNoneQuery(lst_pps, true);

        }

        /// <summary>
        /// Overwrites name and memo, then replaces both the group links and the apply rows with the
        /// given lists, so entries left out are removed. Devices in lstAllItemKey are notified only
        /// when the batch succeeds.
        /// </summary>
        public Result Update(app_store_on_shelf nwl, List<app_store_group> LstAppOnShelfGroup, List<app_store_on_shelf_apply> lstAppOnShelfApply, List<string> lstAllItemKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            string serial = DataAccessLayer.StrToGuid(dal.isMySQL, nwl.serial);
            StringBuilder sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("update app_store_on_shelf set name=N'{1}',memo=N'{2}' where serial={0};", serial, Functions.ReplaceInputedString(nwl.name), Functions.ReplaceInputedString(nwl.memo));

            sqlStringBuilder.AppendFormat("delete from app_store_on_shelf_group where app_store_on_shelf_key={0};", serial);
            foreach (app_store_group asg in LstAppOnShelfGroup)
            {
                string a_apsg_key = DataAccessLayer.StrToGuid(dal.isMySQL, asg.serial);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_on_shelf_group
                (serial,app_store_on_shelf_key,app_store_group_key) VALUES ({0},{1},{2});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , a_apsg_key
                     );
            }

            sqlStringBuilder.AppendFormat("delete from app_store_on_shelf_apply where app_store_on_shelf_key={0};",serial);
            foreach (app_store_on_shelf_apply applyEntity in lstAppOnShelfApply)
            {
                string app_store_group_key = DataAccessLayer.StrToGuid(dal.isMySQL, applyEntity.item_key);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_on_shelf_apply
                (serial,app_store_on_shelf_key,deny_setting_type,item_key) VALUES ({0},{1},{2},{3});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , applyEntity.deny_setting_type
                     , app_store_group_key
                     );
            }

            Result r_update = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), false, false);
            if (r_update.Error == false)
            {
                Result r = InsertPolicyApplyChange(lstAllItemKey);
                if (r.Error)
                {
                    log.ErrorFormat("[Update]InsertPolicyApplyChange fail. msg:{0}", r.Value);
                }
            }
            return r_update;
        }

        /// <summary>
        /// Looks up names in app_store_group. It returns true when a group other than s_key already
        /// has this name. On MySQL the key is wrapped in UUID_TO_BIN, and a null name or key
        /// formats as empty.
        /// </summary>
        public bool Is_device_Exist(string name, string s_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            string serial = string.Format(dal.isMySQL ? "UUID_TO_BIN(N'{0}')" : "N'{0}'", s_key?.Replace("'", "''"));
            string sql = string.Format("SELECT SERIAL FROM app_store_group WHERE serial<>{0} AND name=N'{1}'  ;", serial, name?.Replace("'", "''"));
            DataTable dt = dal.getTable(sql);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the given shelves, their group links and their apply rows in one batch, then
        /// notifies the devices those apply rows pointed to.
        /// </summary>
        public Result Delete(List<string> s_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<string> result_key = new List<string>();
            foreach (string item in s_key)
            {
                result_key.Add(DataAccessLayer.StrToGuid(dal.isMySQL, item));
            }

            string item_key = DataAccessLayer.GuidToStr(dal.isMySQL, "item_key", "item_key");
            StringBuilder sqlStringBuilder = new StringBuilder();
            // The targeted item keys must be read before the batch runs, because the batch deletes
            // the apply rows they come from. They are returned as text through GuidToStr.
            List<string> LstItemKey = dal.GetRecord($"select {item_key} from app_store_on_shelf_apply where app_store_on_shelf_key in ({string.Join(",", result_key)});");
            sqlStringBuilder.AppendFormat("delete from app_store_on_shelf_group where app_store_on_shelf_key in ({0});", string.Join(",", result_key));
            sqlStringBuilder.AppendFormat("delete from app_store_on_shelf_apply where app_store_on_shelf_key in ({0});", string.Join(",", result_key));
            // The shelf row itself is removed last, after the rows that refer to it.
            sqlStringBuilder.AppendFormat("delete from app_store_on_shelf where serial in ({0});", string.Join(",", result_key));


            Result r = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), true, true);

            // Notification runs only when the batch succeeds. A failure there is logged and does
            // not change the returned result.
            if (r.Error == false)
            {
                Result r2 = InsertPolicyApplyChange(LstItemKey);
                if (r2.Error)
                {
                    log.ErrorFormat("[Delete]InsertPolicyApplyChange fail. msg:{0}", r2.Value);
                }
            }
            return r;
        }
    }
}
