/*
 * Declares the contract behind customized block saving: settable user identity, language, save
 * source and a policy_modified change set, alongside a read-only deny type, offline flag and an
 * item-key-to-policy-keys map.
 */
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System.Collections.Generic;
using static BelbeTra.BLL.Business.policy_customize_block;

namespace BelbeTra.BLL.Business
{
    public interface Ipolicy_customize_block
    {
        string DenyType { get; }
        string userKey { get; set; }
        string userID { get; set; }
        policy_customize_block.SaveFrom saveFrom { get; set; }
        Languages lng { get; set; }
        policy_customize_block.policy_modified pset { get; set; }
        string is_offline_policy { get; }
        Dictionary<string, string> item_keyVSPolicyKeys { get; }
        /// <summary>
        /// Qualified because both BelbeTraLibrary.Commons and BelbeTraSystem.Struct are imported
        /// here without an alias, so a bare Result would be ambiguous.
        /// </summary>
        BelbeTraSystem.Struct.Result SaveCustomizeBlock();

        string getApplyComputerOrUsersOrPolicy();

        List<policy_customize_block.Pinfo> CheckPolicysWebWhiteOverLimit(List<string> LstAddWebWhiteKey, List<string> LstRemoveWebWhiteKey, int iWebWhiteLimit);
    }
}
