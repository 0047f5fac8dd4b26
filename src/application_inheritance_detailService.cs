/*
 * Loads application_inheritance_detail rows for a set of group keys. Each GUID is turned into text
 * in the form the active database compares. On MySQL, Guid2MySQLGuid output is matched against
 * BIN_TO_UUID(group_key); otherwise Guid.ToString output is matched against group_key. Each row
 * becomes an entity, with a NULL group_key or app_key mapped to Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeTraSystem.Data;
using System.Data;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class application_inheritance_detailService :BaseService
    {
        public static application_inheritance_detailService create()
        {
            return new application_inheritance_detailService();
        }
        /// <summary>
        /// 按组取应用程序继承明细
        /// </summary>
        /// <returns></returns>
        public List<application_inheritance_detail> GetAllList(List<Guid> Lstgroup_key)
        {
            var da = SQL.getDAL();
            List<string> lguid = Lstgroup_key.Select(i => da.isMySQL ? BelbeTraSystem.Data.DataAccessLayer.Guid2MySQLGuid(i) : i.ToString()).ToList();
            // The strings are joined with ',' inside the quotes the SQL supplies, so keys a and b
            // give IN ('a','b'), and an empty list gives IN ('').
            string sguid = string.Join("','", lguid);
            var result = new List<BelbeTra.Entity.application_inheritance_detail>();
            string gkeyCompare = da.isMySQL ? "BIN_TO_UUID(group_key)" : "group_key";
            string q = string.Format(@"SELECT serial
      ,group_key
      ,app_key
  FROM application_inheritance_detail where {0} in ('{1}')
;", gkeyCompare, sguid);

            var Objs = from i in da.getTable(q).AsEnumerable()
                       select new BelbeTra.Entity.application_inheritance_detail
                       {
                           serial = da.isMySQL ? i.Field<Guid>("serial") : i.Field<Guid>("serial"),
                           group_key = i.IsNull("group_key") ? Guid.Empty : da.isMySQL ? i.Field<Guid>("group_key") : i.Field<Guid>("group_key"),
                           app_key = i.IsNull("app_key") ? Guid.Empty : da.isMySQL ? i.Field<Guid>("app_key") : i.Field<Guid>("app_key"),
                       };

            result = Objs.ToList();
            return result;
        }
    }
}
