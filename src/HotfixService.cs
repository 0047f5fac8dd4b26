/*
 * Declares an empty BaseService subclass that has only a parameterless constructor.
 */
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL
{
    public class HotfixService : BaseService
    {
        public HotfixService()
        {
        }
    }
}
