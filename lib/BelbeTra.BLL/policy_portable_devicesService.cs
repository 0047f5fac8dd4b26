using System.Collections.Generic;
using System.Data.Common;
using BelbeTra.Entity;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    /// <summary>
    /// The portable devices a policy lists (policy_portable_devices).
    /// </summary>
    public class policy_portable_devicesService : BaseService
    {
        public static policy_portable_devicesService create()
        {
            return new policy_portable_devicesService();
        }

        public List<policy_portable_devices> GetPloicyFKDataBySerialForEntity(string policy_key)
        {
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Format("SELECT {0}, {1} FROM policy_portable_devices WHERE {2} = @policy_key",
                DataAccessLayer.GuidToStr(da.isMySQL, "portable_devices_key", "portable_devices_key"), DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "policy_key"),
                DataAccessLayer.GuidToStr(da.isMySQL, "policy_key"));
            return da.getItems<policy_portable_devices>(sql, new List<DbParameter> { da.CreateParameter("@policy_key", policy_key) });
        }
    }
}
