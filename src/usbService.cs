/*
 * Declares usbService, a BaseService subclass with only an empty constructor and no members of its
 * own.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using System.Data.SqlClient;
using System.Data.Common;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;

namespace BelbeTra.BLL
{
    public class usbService : BaseService
    {
        public usbService()
        {

        }
    }
}
