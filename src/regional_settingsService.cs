/*
 * Empty service whose only behavior comes from its BaseService base class.
 */
namespace BelbeTra.BLL
{
    public class regional_settingsService : BaseService
    {
        public regional_settingsService()
        {

        }
    }
}
