using log4net;

namespace BelbeTra.BLL
{
    public class keyboardService : BaseService
    {
        public keyboardService() : base() { }
    }
}
