/*
 * Declares tcpipsService, an empty service class that adds nothing to BaseService.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;

namespace BelbeTra.BLL
{
    public class tcpipsService : BaseService
    {
    }
}
