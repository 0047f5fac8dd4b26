/*
 * Declares a member-less service whose behavior is entirely inherited from BaseService.
 */
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class startupService : BaseService
    {
    }
}
