/*
 * Defines a service on BaseService that adds nothing; its constructor is empty.
 */
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class servicesService : BaseService
    {
        public servicesService()
        {
           
        }
    }
}
