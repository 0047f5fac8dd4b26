/*
 * Fills in inherited policy names on a flat list of PolicyApply rows that form a tree: item_type 2
 * rows can be parents, and every row points at its parent's item_key through up_org_key. The void
 * TranInheritPolicy walks down from root rows in parallel, copying a parent's name and
 * deny_external onto rows with no policy_key and falling back to a default name suffixed with "*".
 * The string overload climbs up from one row until it finds an ancestor with a name that is not in
 * policy_data, and returns that ancestor's policy_key. Rows are changed in place.
 */
using BelbeTra.BLL.DAO;
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTraLibrary;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;

namespace BelbeTra.BLL.Business
{
    public class TranInheritPolicyOperation
    {
        #region private const attr
        const string ITEM_TYPE = "item_type";
        const string ITEM_KEY = "item_key";
        const string POLICY_NAME = "policy_name";
        const string POLICY_KEY = "policy_key";
        const string UP_ORG_KEY = "up_org_key";
        const string SYSTEM_INT32 = "System.Int32";
        const string SYSTEM_INT64 = "System.Int64";
        /// <summary>
        /// Marks a top-level up_org_key in GetTopNode; as a parent item_key it makes the inherited
        /// name get a "*" suffix.
        /// </summary>
        const string UNASSIGNED = "UnAssigned";
        #endregion
        #region [繼承策略邏輯]

        /// <summary>
        /// Builds a new object on every read, so calls share no instance state.
        /// </summary>
        public static TranInheritPolicyOperation instance
        {
            get
            {
                return new TranInheritPolicyOperation();
            }
        }
        /// 找到向上父Node
        /// <param name="up_org_key">子Node Key</param>
        /// <param name="policy_data">策略</param>
        /// <param name="bExclude">找父Node，是否要Exclude掉有自己的策略</param>
        /// <returns>父Node DataRow</returns>
        List<Entity.PolicyEntities.PolicyApply.PolicyApply> GetParentNode(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, string up_org_key, Dictionary<string, Entity.PolicyEntities.PolicyApply.PolicyApplyInfo> policy_data, bool bExclude)
        {
            // Returns the item_type 2 rows whose item_key equals up_org_key, and callers use only
            // the first. With bExclude, a parent that has its own entry in policy_data is dropped,
            // so an empty list comes back.
            List < Entity.PolicyEntities.PolicyApply.PolicyApply > tmp = new List<Entity.PolicyEntities.PolicyApply.PolicyApply>();
            if (bExclude)
            {
                tmp = dt.Where(i => i.item_type == 2 && i.item_key == up_org_key && !policy_data.Keys.Contains(i.item_key)).ToList();
            }
            else
            {
                tmp = dt.Where(i => i.item_type == 2 && i.item_key == up_org_key).ToList();
            }
            return tmp;
        }
        List<Entity.PolicyEntities.PolicyApply.PolicyApply> GetTopNode(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, List<string> topNodes)
        {
            List<Entity.PolicyEntities.PolicyApply.PolicyApply> tmp = new List<Entity.PolicyEntities.PolicyApply.PolicyApply>();
            // With no topNodes, roots are item_type 2 rows whose up_org_key is empty or
            // UnAssigned; a null up_org_key fails the empty check and is not a root. Otherwise the
            // listed keys are roots, whatever their up_org_key.
            if (topNodes.Count == 0)
            {
                tmp = dt.Where(i => i.item_type == 2
                        && (i.up_org_key == string.Empty || i.up_org_key == UNASSIGNED)).ToList();
            }
            else
            {
                tmp = dt.Where(i => i.item_type == 2
                        && topNodes.Contains(i.item_key)).ToList();
            }
            return tmp;
        }
        List<Entity.PolicyEntities.PolicyApply.PolicyApply> GetChildNode(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, string up_org_key)
        {
            List<Entity.PolicyEntities.PolicyApply.PolicyApply> tmp = new List<Entity.PolicyEntities.PolicyApply.PolicyApply>();
            // Matches rows of any item_type, so leaf rows get inherited values too; only item_type
            // 2 children are recursed into by SetChild.
            tmp = dt.Where(i => i.up_org_key == up_org_key).ToList();
            return tmp;
        }

        /// Tran繼承策略
        /// <param name="dt">CEM_view_policy_apply傳進來的資料</param>
        public void TranInheritPolicy(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, string defaultPolicyName, string defaultPolicyUSBDeny, List<string> topNodes, bool includeOrg)
        {
            // dt為包含所有原始資訊與可繼承資訊的dt，要透過遞迴循環一個個處理沒有策略的Node
            if (includeOrg)
            {
                // Each root subtree runs as its own task, and SetChild nests further
                // Parallel.ForEach calls per level.
                Parallel.ForEach(GetTopNode(dt, topNodes), dr =>
                {
                    SetChild(dt, dr, string.Empty, string.Empty, defaultPolicyName, defaultPolicyUSBDeny);
                });
            }else
            {
                // Without the tree walk, every row lacking a policy_key gets the starred default;
                // if defaultPolicyName is empty, those rows stay unchanged.
                var tmpList = dt.Where(i => String.IsNullOrEmpty(i.policy_key)).ToList();
                foreach (var dr in tmpList)
                {
                    if (!String.IsNullOrEmpty(defaultPolicyName))
                    {
                        dr.policy_name = defaultPolicyName + "*";
                        dr.deny_external = defaultPolicyUSBDeny;
                    }
                }
            }
        }
        /// <summary>
        /// Example: root A has key and name "P1"; child B has no key, so it gets "P1" and A's
        /// deny_external, and B's keyless child C gets "P1" as well. In the default branch the
        /// locals keep the row's earlier values, so children receive the original name rather than
        /// the starred default; if that name is empty, each child falls back to the default on its
        /// own.
        /// </summary>
        void SetChild(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, Entity.PolicyEntities.PolicyApply.PolicyApply dr, string ParentPolicyName, string ParentPolicyUSBDeny, string defaultPolicyName, string defaultPolicyUSBDeny)
        {
            string item_key = dr.item_key;
            string policy_name = dr.policy_name;
            string policy_usbdeny = dr.deny_external;

            if (string.IsNullOrEmpty(dr.policy_key))
            {
                if (string.IsNullOrEmpty(ParentPolicyName))
                {
                    if (!String.IsNullOrEmpty(defaultPolicyName))
                    {
                        dr.policy_name = defaultPolicyName + "*";
                        dr.deny_external = defaultPolicyUSBDeny;
                    }                    
                }
                else
                {
                    dr.policy_name = ParentPolicyName;
                    dr.deny_external = ParentPolicyUSBDeny;
                    policy_name = ParentPolicyName;
                    policy_usbdeny = ParentPolicyUSBDeny;
                }
            }

            if (dr.item_type == 2)
            {
                Parallel.ForEach(GetChildNode(dt, item_key), dr1 =>
                    {
                        SetChild(dt, dr1, policy_name, policy_usbdeny, defaultPolicyName, defaultPolicyUSBDeny);
                    }
                );
            }
        }
        /// <summary>
        /// Example: row X has up_org_key B, B is in policy_data, and B's parent A has name "P" and
        /// is not in policy_data; X gets "P" and A's policy_key is returned. With no such ancestor,
        /// X is unchanged and an empty string is returned.
        /// </summary>
        public string TranInheritPolicy(List<Entity.PolicyEntities.PolicyApply.PolicyApply> dt, string item_key, Dictionary<string, Entity.PolicyEntities.PolicyApply.PolicyApplyInfo> policy_data)
        {
            // item_key為被異動的Node
            string original_Policy_key = string.Empty;
            var item_rows = dt.Where(i => i.item_key == item_key).ToList();

            if (item_rows.Count() > 0)
            {
                var item_row = item_rows[0];

                string up_org_key = item_row.up_org_key;
                var parent_rows = GetParentNode(dt, up_org_key, policy_data, false);
                Entity.PolicyEntities.PolicyApply.PolicyApply parent_row = null;
                if (parent_rows.Count() > 0)
                {
                    parent_row = parent_rows[0];
                }

                // Tracks visited ancestor keys, so a loop in up_org_key ends the climb instead of
                // spinning forever.
                ArrayList recordKeys = new ArrayList();
                while (parent_row != null)
                {
                    var parent_policy_name = parent_row.policy_name;
                    var parent_item_key = parent_row.item_key;
                    // 有重複時，表示有循環參考，需要跳出循環
                    if (recordKeys.Contains(parent_item_key))
                    {
                        break;
                    }else
                    {
                        recordKeys.Add(parent_item_key);
                    }
                    // 父層有策略，自己沒策略(或者自己的組織在archive的清單裡面)，把父層策略設定下來
                    if (!policy_data.Keys.Contains(parent_item_key) && parent_policy_name != string.Empty)
                    {
                        // 如果有遇到UnAssigned到狀況的話，就要ReName一段字
                        if (parent_item_key == UNASSIGNED)
                        {
                            item_row.policy_name = parent_policy_name+"*";
                        }
                        else
                        {
                            item_row.policy_name = parent_policy_name;
                        }
                        // A null key comes back as an empty string; clearing parent_row then ends
                        // the loop.
                        original_Policy_key = parent_row.policy_key ?? string.Empty;
                        parent_row = null;
                    }
                    else
                    {
                        up_org_key = parent_row.up_org_key;
                        var tempRows = GetParentNode(dt, up_org_key, policy_data, false);
                        if (tempRows.Count()>0)
                        {
                            parent_row = tempRows[0];
                        }else
                        {
                            parent_row = null;
                        }
                    }
                }
            }
            return original_Policy_key;
        }
        
    }
    #endregion



}
