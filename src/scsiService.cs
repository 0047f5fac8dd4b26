/*
 * Empty service whose only behavior comes from its BaseService base class.
 */
namespace BelbeTra.BLL
{
    public class scsiService:BaseService
    {
        public scsiService()
        {

        }
    }
}
