using System.Collections.Generic;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    /// <summary>
    /// The URLs a policy lists (policy_url), with their always-deny flag.
    /// </summary>
    public class policy_urlService : BaseService
    {
        public List<policy_url> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Format("SELECT {0}, {1}, always_deny FROM policy_url WHERE {2} = @policy_key",
                DataAccessLayer.GuidToStr(da.isMySQL, "url_key", "url_key"), DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "policy_key"),
                DataAccessLayer.GuidToStr(da.isMySQL, "policy_key"));
            return da.getItems<policy_url>(sql, new List<DbParameter> { da.CreateParameter("@policy_key", policy_key) });
        }
    }
}
