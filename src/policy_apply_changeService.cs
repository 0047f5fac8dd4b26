/*
 * Works out which computers or users a policy reaches, and queues them in policy_apply_change.
 * GetDenyType turns the deny type into 0 for app or 1 for userapp, and that number filters both
 * deny_setting_type in policy_apply and item_type in the policy tree. Items come from three
 * sources: direct assignments in policy_apply, defaults that no policy_apply row covers, and items
 * without their own policy that sit under organizations the policy is applied to.
 * GetOrgKeyNoPolicyBlowCurrentOrg picks which organizations count for that last source.
 * ReAssignmentPolicyApplyChange builds its insert batch with getResetPolicyApplyChangePS and runs
 * it only when the batch is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelbeTraLibrary;
using System.Data;
using System.Data.Common;
using static BelbeTraSystem.Data.DataAccessLayer;
using BelbeTraSystem.Data;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraEnum = BelbeTraSystem.Enum;
using BelbeTraDB = BelbeTraSystem.Data;
using BelbeTraModel = BelbeTra.Entity.Model;
using PolicyApply = BelbeTra.Entity.PolicyEntities.PolicyApply.PolicyApply;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    public class policy_apply_changeService : BaseService
    {
        /// <summary>
        /// Language setting copied into organization_groupService.lng before
        /// GetOrgInheritComputerGuid reads the policy tree.
        /// </summary>
        public BelbeTraLibrary.Languages mLng { get; set; }

        /// <summary>
        /// Declared with new to hide the base create, so callers get this service type.
        /// </summary>
        public static new policy_apply_changeService create()
        {
            return new policy_apply_changeService();
        }

        /// <summary>
        /// 获得所有被策略选中的itemkey,用以单策略配置 - app策略
        /// </summary>
        public List<string> GetPolicyRelatedItemKey(string policy_key, BelbeTraEnum.DenySettingType denytype)
        {
            // The deny type becomes deny_setting_type: 0 for app, 1 for userapp.
            var intType = GetDenyType(denytype);
            // Single quotes in policy_key are doubled so the value stays inside the SQL literal,
            // and a null key becomes an empty one.
            string sql = string.Format(@"SELECT pa.item_key FROM policy_apply pa INNER JOIN policy p 
ON pa.policy_key=p.serial WHERE pa.policy_key='{0}' AND deny_setting_type={1}
", (policy_key ?? string.Empty).Replace("'", "''"), intType);
            DbCommand cmd = conn.GetSqlStringCommond(sql);
            // The inner join drops policy_apply rows whose policy_key has no matching policy row.
            // Distinct removes keys that appear more than once.
            return conn.ExecuteDataTable(cmd).AsEnumerable().Select(i => i.Field<string>("item_key")).ToList().Distinct().ToList();
        }

        public List<string> GetDefaultPolicyRelatedItemKey(string policy_key, string is_offlinet_policy, BelbeTraEnum.DenySettingType denytype)
        {
            BelbeTraDB.DataAccessLayer dal = SQL.getDAL();
            var intType = GetDenyType(denytype);
            string sql = string.Format(@"select pa.item_key from policy_apply pa inner join policy p 
            on pa.policy_key=p.serial where pa.policy_key='{0}' and deny_setting_type={1}
            ", (policy_key ?? string.Empty).Replace("'", "''"), intType);

            // Items assigned directly to this policy, with the same filter as
            // GetPolicyRelatedItemKey but without Distinct yet.
            List<string> lstRelatedItemKey = dal.getTable(sql).AsEnumerable().Select(i => i.Field<string>("item_key")).ToList();
            // The default query picks items that no policy_apply row of the same deny type covers,
            // whichever policy the row belongs to. For any other deny type, sql still holds the
            // first query, so its rows are read twice and the final Distinct drops the repeats.
            switch (denytype)
            {
                //app默认计算机
                case BelbeTraEnum.DenySettingType.app:
                    // Computers count as defaults when not marked deleted (a null isdelete counts
                    // as 0), with recorddisable 'N', and absent from every app (type 0)
                    // assignment.
                    sql = string.Format(@"select serial as item_key from belbetra where isnull(isdelete,0)=0 
and recorddisable='N' and
serial not in (select distinct pa.item_key from policy_apply pa where deny_setting_type=0)
");
                    break;

                //app默认人员
                case BelbeTraEnum.DenySettingType.userapp:
                    // Users count as defaults when not marked deleted and absent from every
                    // userapp (type 1) assignment.
                    sql = string.Format(@"select users_key as item_key from users where isnull(isdelete,0)=0 and
users_key not in (select distinct pa.item_key from policy_apply pa where deny_setting_type=1)
");
                    break;

            }
            List<string> lstDefaultItemKey = dal.getTable(sql).AsEnumerable().Select(i => i.Field<string>("item_key")).ToList();

            lstRelatedItemKey.AddRange(lstDefaultItemKey);

            // Direct and default keys are merged, and Distinct removes any key found in both
            // lists.
            return lstRelatedItemKey.Distinct().ToList();
        }

        /// <summary>
        /// Returns the organizations (item_type 2) that have their own policy and are not shadowed
        /// by a policy-holding organization whose path contains Item_key, with Item_key added last.
        /// Example: Item_key A, and org rows B (path contains A), C (path contains A and B) and D
        /// (path without A), all with policies. B and C form orgInParent and both match, so the
        /// result is [D, A]. Organizations without a policy are never added, and Item_key is
        /// appended even if it is already present.
        /// </summary>
        public List<string> GetOrgKeyNoPolicyBlowCurrentOrg(List<PolicyApply> dtTree, string Item_key)
        {

            var lstOrg_key = new List<string>();

            // Organizations with a policy whose org_pathkey text contains Item_key. The match is a
            // substring test on the path, not an exact key comparison.
            var orgInParent = dtTree.Where(i => i.item_type == 2 && (!string.IsNullOrEmpty(i.policy_key)) && i.org_pathkey != null && i.org_pathkey.Contains(Item_key)).ToList();
            foreach (var item in dtTree.Where(i => i.item_type == 2 && (!string.IsNullOrEmpty(i.policy_key))).ToList())
            {
                string key = item.item_key;
                string path = item.org_pathkey ?? string.Empty;
                bool hasPolicy = false;
                foreach (var i in orgInParent)
                {
                    // An organization is excluded if it is one of orgInParent itself or if its
                    // path text contains one of their keys.
                    if (i.item_key == key || path.Contains(i.item_key))
                    {
                        hasPolicy = true;
                        break;
                    }
                }
                if (!hasPolicy)
                {
                    lstOrg_key.Add(key);

                }
            }

            lstOrg_key.Add(Item_key);

            return lstOrg_key;
        }

        /// <summary>
        /// For each organization the policy is applied to, collects the items of the matching
        /// item_type that have no policy of their own and whose up_org_key is in that
        /// organization's list from GetOrgKeyNoPolicyBlowCurrentOrg.
        /// </summary>
        public List<string> GetOrgInheritComputerGuid(string policy_key, string is_offline_policy, BelbeTraEnum.DenySettingType denyType)
        {
            int item_type = GetDenyType(denyType);
            List<string> lstOrg_Key_No_In_Policy_Tree = new List<string>();
            var orgService = organization_groupService.create();
            orgService.lng = mLng;
            // The tree is read once and reused for every organization row below. It supplies
            // item_type, policy_key, org_pathkey and up_org_key for organizations and items.
            var dtTree = orgService.GetDefaultPolicyTreeWithItem(is_offline_policy, denyType, false, true);
            orgService.GetOrgKeyWhichApplyPolicy(policy_key).Rows.ToDataRowArrary().ForEach(row =>
            {
                string key = row["item_key"].ToString();

                var LstOrg_keyNoPolicyBlowCurrentOrg = GetOrgKeyNoPolicyBlowCurrentOrg(dtTree, key);

                // Only items without a policy of their own (empty policy_key) inherit from the
                // organization.
                List<PolicyApply> computerInCurrentOrgs = dtTree.AsEnumerable().Where
                (i => i.item_type == item_type
                    && (i.policy_key == null || i.policy_key == string.Empty)
                    && LstOrg_keyNoPolicyBlowCurrentOrg.Contains(i.up_org_key)
                ).ToList();
                foreach (var i in computerInCurrentOrgs)
                {
                    string Item_key = i.item_key;
                    lstOrg_Key_No_In_Policy_Tree.Add(Item_key);
                }
            });
            // One item can be reached from several applied organizations, so repeats are removed
            // before returning.
            lstOrg_Key_No_In_Policy_Tree = lstOrg_Key_No_In_Policy_Tree.Distinct().ToList(); ;
            return lstOrg_Key_No_In_Policy_Tree;
        }

        /// <summary>
        /// app maps to 0 and userapp to 1. Every other value falls through to the initial 0, so it
        /// is treated like app.
        /// </summary>
        private int GetDenyType(BelbeTraEnum.DenySettingType denyType)
        {
            int item_type = 0;

            switch (denyType)
            {
                //app
                case BelbeTraEnum.DenySettingType.app:
                    item_type = 0;
                    break;

                case BelbeTraEnum.DenySettingType.userapp:
                    item_type = 1;
                    break;
            }
            return item_type;
        }

        /// <summary>
        /// Column order serial, item_type, item_key must match the order of each row list built in
        /// getResetPolicyApplyChangePS. The same text is passed to both getNewCMD and
        /// getParameterInfoFromSQLCmd.
        /// </summary>
        private const string policy_apply_change_insertsql = @"INSERT INTO policy_apply_change
           (serial
           ,item_type
           ,item_key)
     VALUES
           (<serial, uniqueidentifier,>
           ,<item_type, int,>
           ,<item_key, varchar(50),>)";

        /// <summary>
        /// Builds, without running it, one parameterized insert for the keys not yet present in
        /// policy_apply_change. Each new row gets a fresh Guid and the item_type for denyType.
        /// Returns an empty list when every key is already present or item_keys is empty.
        /// </summary>
        public List<ParameterPrepareSql> getResetPolicyApplyChangePS(List<string> item_keys,
            BelbeTraEnum.DenySettingType denyType)
        {
            int item_type = GetDenyType(denyType);
            string sql = @"select item_key from policy_apply_change;";
            DbCommand cmd = conn.GetSqlStringCommond(sql);
            DataTable dt = conn.ExecuteDataTable(cmd);
            // Existing keys are read for every item_type, so a key already queued under another
            // deny type is not inserted again.
            List<string> lst = dt.AsEnumerable().Select(i => i.Field<string>("item_key")).ToList();
            List<ParameterPrepareSql> ps = new List<ParameterPrepareSql>();
            List<List<object>> lstP = new List<List<object>>();
            item_keys.ForEach(s =>
            {
                // Only keys already in the table are filtered out. A key listed twice in item_keys
                // still yields two rows.
                if (!lst.Contains(s))
                {
                    lstP.Add(new List<object> { Guid.NewGuid(), item_type, s });
                }
            });
            if (lstP.Count > 0)
            {
                DataAccessLayer dal = SQL.getDAL();

                ParameterPrepareSql pp_policy_apply_change_insertsql = new ParameterPrepareSql();
                pp_policy_apply_change_insertsql.sql = dal.getNewCMD(policy_apply_change_insertsql);
                pp_policy_apply_change_insertsql.ParametersWithTypeAndSize = dal
                    .getParameterInfoFromSQLCmd(policy_apply_change_insertsql);
                pp_policy_apply_change_insertsql.ParametersRows = lstP;
                ps.Add(pp_policy_apply_change_insertsql);
            }
            return ps;
        }

        /// <summary>
        /// Returns Error false with an empty Value when nothing needed inserting. Otherwise it
        /// returns the Error and Value of the batch execution.
        /// </summary>
        public Result ReAssignmentPolicyApplyChange(List<string> item_keys,
            BelbeTraEnum.DenySettingType denyType)
        {
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;

            List<ParameterPrepareSql> ps = getResetPolicyApplyChangePS(item_keys, denyType);
            if (ps.Count > 0)
            {
                DataAccessLayer dal = SQL.getDAL();
                var resBan = dal.ExecuteNoneQuery(ps, true, true);
                result.Error = resBan.Error;
                result.Value = resBan.Value;
            }

            return result;
        }
    }
}
