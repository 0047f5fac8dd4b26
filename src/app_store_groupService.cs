/*
 * Maintains application store groups: a named row in app_store_group plus link rows in
 * app_store_group_detail that point at app_store_lists entries. Every method opens its own
 * DataAccessLayer through SQL.getDAL() and checks isMySQL to decide how GUID keys are written and
 * read, through StrToGuid, GuidToStr or a raw UUID_TO_BIN. Insert and Update each build one
 * multi-statement batch and run it with a single ExecuteNoneQuery call. After a successful Update
 * or Delete, InsertPolicyApplyChange queues a policy_apply_change row for each device reached
 * through the shelves that use the affected groups.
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
    public class app_store_groupService : BaseService
    {
        /// <summary>
        /// The constructor is private, so create() is the only way to get an instance, and each
        /// call returns a new one with no shared state.
        /// </summary>
        public static app_store_groupService create()
        {
            return new app_store_groupService();
        }

        private app_store_groupService()
        {
        }

        /// <summary>
        /// Returns true when a group with the trimmed name already exists. With the default empty
        /// serial every row counts. Passing a serial leaves that row out, so a record being edited
        /// does not clash with its own name. serial must not be null, because Equals is called on
        /// it. Single quotes in the name are doubled, so O'Neil is matched as N'O''Neil'.
        /// </summary>
        public bool IsExist(string AppGrpName, string serial="")
        {
            DataAccessLayer dal = SQL.getDAL();
            string sSerial = serial.Equals(string.Empty) ? string.Empty : string.Format("AND serial<>{0}", DataAccessLayer.StrToGuid(dal.isMySQL, serial));
            string sql = string.Format( "select count(*) from app_store_group where 1=1 {0} AND name=N'{1}'", sSerial, AppGrpName.Trim().Replace("'", "''"));
            if (dal.ExecuteScalar_Int(sql) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists every app_store_lists row and flags it selected Y when the given group links to it
        /// through app_store_group_detail, N otherwise. The left join keeps unlinked apps. serial
        /// comes back as text through GuidToStr on both databases. Null columns become empty
        /// strings, or 0 for the size.
        /// </summary>
        public List<app_store_lists> GetVirtualAllowSelectSoftware(string AppStoreGrpKey)
        {
            string sqlString = string.Empty;
            DataAccessLayer dal = SQL.getDAL();
            string appStoreGroupKey = DataAccessLayer.StrToGuid(dal.isMySQL, AppStoreGrpKey);
            string serial_sql = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
  
            sqlString = string.Format(@"
SELECT 
CASE WHEN t1.app_store_lists_key IS NULL THEN N'N' ELSE N'Y' END AS selected,
{0},category,app,app_version,app_size,company ,description
  FROM app_store_lists asl 
  LEFT JOIN
(
  SELECT app_store_lists_key FROM app_store_group_detail WHERE app_store_group_key={1}
)t1 ON asl.serial=t1.app_store_lists_key

", serial_sql, appStoreGroupKey);
            DataTable dtLibs = dal.getTable(sqlString);
            List<app_store_lists> lstGetSoftwareLibrary = new List<app_store_lists>();
            return dtLibs.AsEnumerable().Select(i => new app_store_lists
            {
                selected= i.IsNull("selected") ? "Y" : i.Field<string>("selected"),
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                category = i.IsNull("category") ? string.Empty : i.Field<string>("category"),
                app = i.IsNull("app") ? string.Empty : i.Field<string>("app"),
                app_version = i.IsNull("app_version") ? string.Empty : i.Field<string>("app_version"),
                app_size = i.IsNull("app_size") ? 0 : i.Field<int>("app_size"),
                company = i.IsNull("company") ? string.Empty : i.Field<string>("company"),
                description = i.IsNull("description") ? string.Empty : i.Field<string>("description"),
            }).ToList();
        }

        /// <summary>
        /// Returns all groups ordered by name, with serial as text so it can be passed back through
        /// StrToGuid by Update and Delete.
        /// </summary>
        public List<app_store_group> GetAllList()
        {
            List<app_store_group> lstGetSoftwareLibrary = new List<app_store_group>();
            DataAccessLayer dal = SQL.getDAL();
            string sqlString = string.Empty;
            string serial_sql = DataAccessLayer.GuidToStr(dal.isMySQL, "serial", "serial");
            sqlString = string.Format(@"select  {0},name,memo from app_store_group order by name; ", serial_sql);
            DataTable dt = dal.getTable(sqlString);
            return dt.AsEnumerable().Select(i => new app_store_group
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                name = i.IsNull("name") ? string.Empty : i.Field<string>("name"),
                memo = i.IsNull("memo") ? string.Empty : i.Field<string>("memo"),
            }).ToList();
        }

        /// <summary>
        /// Creates a group under a newly generated GUID and adds one detail row per supplied app,
        /// all sent as one batch. No policy change is queued here, because the new key cannot yet
        /// appear in app_store_on_shelf_group.
        /// </summary>
        public Result Insert(app_store_group nwl, List<app_store_lists> lstApp_store_list)
        {
            DataAccessLayer dal = SQL.getDAL();
            string pk = Guid.NewGuid().ToString();
            string serial = DataAccessLayer.StrToGuid(dal.isMySQL, pk);
            StringBuilder sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("insert into app_store_group(serial,name,memo) values({0},N'{1}',N'{2}');", serial
                , Functions.ReplaceInputedString(nwl.name),Functions.ReplaceInputedString(nwl.memo));

            foreach (app_store_lists asl in lstApp_store_list)
            {
                // Each detail row gets its own key from SerialByDBType, while all rows share the
                // group key built above.
                string a_aslg_key = DataAccessLayer.StrToGuid(dal.isMySQL, asl.serial);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_group_detail
                (serial,app_store_group_key,app_store_lists_key) VALUES ({0},{1},{2});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , a_aslg_key
                     );
            }
            Result r_insert = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), false, false);
            return r_insert;
        }

        /// <summary>
        /// Overwrites name and memo, then deletes every detail row of the group and inserts the
        /// given list. The list is therefore the complete new membership, and an empty list leaves
        /// the group with no apps.
        /// </summary>
        public Result Update(app_store_group nwl, List<app_store_lists> lstApp_store_list)
        {
            DataAccessLayer dal = SQL.getDAL();
            string serial = DataAccessLayer.StrToGuid(dal.isMySQL, nwl.serial);
            StringBuilder sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("update app_store_group set name=N'{1}',memo=N'{2}' where serial={0};", serial, Functions.ReplaceInputedString(nwl.name), Functions.ReplaceInputedString(nwl.memo));

            sqlStringBuilder.AppendFormat("delete from app_store_group_detail where app_store_group_key={0};", serial);
            foreach (app_store_lists asl in lstApp_store_list)
            {
                string a_aslg_key = DataAccessLayer.StrToGuid(dal.isMySQL, asl.serial);
                sqlStringBuilder.AppendFormat(@"INSERT INTO app_store_group_detail
                (serial,app_store_group_key,app_store_lists_key) VALUES ({0},{1},{2});"
                    , DataAccessLayer.SerialByDBType(dal.isMySQL)
                    , serial
                     , a_aslg_key
                     );
            }
            Result r_update = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), false, false);
            // Devices are notified only after the batch succeeds. A failed notification is only
            // logged, and the caller still gets the update result.
            if(r_update.Error==false)
            {
                List<string> LstAppGrpKey = new List<string>() { nwl.serial };
                Result r = InsertPolicyApplyChange(LstAppGrpKey);
                if(r.Error)
                {
                    log.ErrorFormat("[Update]InsertPolicyApplyChange fail. msg:{0}",r.Value);
                }
            }
            return r_update;
        }

        /// <summary>
        /// Returns true when another group, with a serial different from s_key, already uses the
        /// name. On MySQL the key is wrapped in UUID_TO_BIN to match the binary column; otherwise
        /// it is a plain string literal. A null name or key formats as an empty string.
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
        /// Deletes the groups and their detail rows in one batch. app_store_on_shelf_group rows are
        /// not touched, so InsertPolicyApplyChange, called afterwards with the raw keys, can still
        /// reach the shelves that used these groups and their devices.
        /// </summary>
        public Result Delete(List<string> s_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<string> result_key = new List<string>();
            foreach (string item in s_key)
            {
                result_key.Add(DataAccessLayer.StrToGuid(dal.isMySQL, item));
            }
            StringBuilder sqlStringBuilder = new StringBuilder();
            sqlStringBuilder.AppendFormat("delete from app_store_group where serial in ({0});", string.Join(",", result_key));
            sqlStringBuilder.AppendFormat("delete from app_store_group_detail where app_store_group_key in ({0});", string.Join(",", result_key));

            Result r = dal.ExecuteNoneQuery(sqlStringBuilder.ToString(), true, true);
            if(r.Error==false)
            {
                Result r2 = InsertPolicyApplyChange(s_key);
                if (r2.Error)
                {
                    log.ErrorFormat("[Delete]InsertPolicyApplyChange fail. msg:{0}", r2.Value);
                }
            }
            return r;
        }

        /// <summary>
        /// 插入策略变更
        /// </summary>
        public Result InsertPolicyApplyChange(List<string> LstAppGrpKey)
        {
            DataAccessLayer dal = SQL.getDAL();
            string newId = dal.isMySQL ? "uuid()" : "newid()";
            // The group key is compared as text, so the callers' plain string keys match without
            // conversion.
            string appgrp_key_sql = DataAccessLayer.GuidToStr(dal.isMySQL, "asosg.app_store_group_key", "");
            // Collects each distinct device item_key applied to any shelf that holds one of the
            // given groups. It then inserts one policy_apply_change row per device, with item_type
            // 0 and a fresh database-generated id. For keys a and b the filter reads IN ('a','b'),
            // with single quotes inside keys doubled.
            string sql = $@"
INSERT INTO policy_apply_change(serial,item_type,item_key) 
SELECT {newId},0,t1.item_key FROM
(
    SELECT DISTINCT asosa.item_key 
    FROM app_store_on_shelf_apply asosa
    INNER JOIN app_store_on_shelf_group asosg ON asosa.app_store_on_shelf_key=asosg.app_store_on_shelf_key
    WHERE {appgrp_key_sql} IN ('{string.Join("','", LstAppGrpKey.Select(k => k?.Replace("'", "''")))}')
)t1
";
            return dal.ExecuteNoneQuery(sql);

        }
    }
}
