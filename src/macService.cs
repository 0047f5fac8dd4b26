using log4net;
using BelbeTra.Entity;
namespace BelbeTra.BLL
{
    public class macService : BaseService
    {
        public macService() : base() { }
    }
}
