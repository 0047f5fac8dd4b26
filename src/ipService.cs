using log4net;
using BelbeTra.Entity;
namespace BelbeTra.BLL
{
    public class ipService : BaseService
    {
        public ipService() : base() { }
    }
}
