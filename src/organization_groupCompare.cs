/*
 * Decides whether two organization_group records are equal by comparing their trimmed org_key,
 * up_org_key, org_name and fullname with case-sensitive string equality, so it can be passed to
 * LINQ Distinct, Except or a HashSet.
 */
using System;
using System.Collections.Generic;
using BelbeTra.Entity;
using BelbeTraLibrary;

namespace BelbeTra.BLL
{
    /// <summary>
    /// organization_group Whole的比較 
    /// 2011/7/25 組織管理
    /// </summary>
    public class organization_groupCompare : IEqualityComparer<Entity.organization_group>
    {
        public bool Equals(organization_group x, organization_group y)
        {
            return x.org_key.Trim().Equals(y.org_key.Trim()) &&
                   x.up_org_key.Trim().Equals(y.up_org_key.Trim()) &&
                   x.org_name.Trim().Equals(y.org_name.Trim()) &&
                   x.fullname.Trim().Equals(y.fullname.Trim());
        }

        /// <summary>
        /// The hash uses only the trimmed org_key. Any two records that Equals treats as equal
        /// share that key, so they always get the same hash.
        /// </summary>
        public int GetHashCode(organization_group obj)
        {
            return obj.org_key.Trim().GetHashCode();
        }
    }
}
