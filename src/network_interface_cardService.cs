/*
 * Empty service class; all members come from BaseService.
 */
using BelbeTra.Entity;
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class network_interface_cardService : BaseService
    {
        
    }
}
