/*
 * Declares a service class that adds nothing to BaseService.
 */
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public class enviormentService : BaseService
    {
        public enviormentService()
        {

        }
    }
}
