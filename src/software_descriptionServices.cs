/*
 * Adds no members; all behavior comes from the inherited BaseService.
 */
using BelbeTra.DAL;

namespace BelbeTra.BLL
{
    public class software_descriptionServices : BaseService
    {
    }
}
