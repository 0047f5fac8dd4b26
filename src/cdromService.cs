/*
 * Declares a service type with no members of its own beyond the BaseService helpers it inherits.
 */
using BelbeTra.Entity;
using BelbeTra.DAL;

using BelbeTraLibrary.Commons;

namespace BelbeTra.BLL
{
    /// <summary>
    /// 光驱配置采集相关操作
    /// </summary>
    public class cdromService:BaseService
    {
        public cdromService() { 
        }
    }
}
