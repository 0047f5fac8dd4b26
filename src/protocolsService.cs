/*
 * Empty service whose only behavior comes from its BaseService base class.
 */
namespace BelbeTra.BLL
{
    public class protocolsService : BaseService
    {
        public protocolsService()
        {

        }
    }
}
