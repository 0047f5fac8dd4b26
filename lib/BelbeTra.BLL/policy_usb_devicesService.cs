using System.Collections.Generic;
using System.Data.Common;
using BelbeTra.Entity.Model;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    /// <summary>
    /// The USB devices a policy lists (policy_usb_devices), with their read-only flag.
    /// </summary>
    public class policy_usb_devicesService : BaseService
    {
        public List<policy_usb_devices> GetPloicyUsbDeviceBySerialForEntity(string policy_key)
        {
            DataAccessLayer da = SQL.getDAL();
            string sql = string.Format("SELECT {0}, {1}, read_only FROM policy_usb_devices WHERE {2} = @policy_key",
                DataAccessLayer.GuidToStr(da.isMySQL, "usb_key", "usb_key"), DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "policy_key"),
                DataAccessLayer.GuidToStr(da.isMySQL, "policy_key"));
            return da.getItems<policy_usb_devices>(sql, new List<DbParameter> { da.CreateParameter("@policy_key", policy_key) });
        }
    }
}
