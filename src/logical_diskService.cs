using log4net;

namespace BelbeTra.BLL
{
    public class logical_diskService : BaseService
    {
        public logical_diskService() : base() { }      
    }
}
