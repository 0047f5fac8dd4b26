/*
 * Declares a service class that adds nothing beyond a parameterless constructor.
 */
using System.Data.OleDb;
using System.Data.SqlClient;
using BelbeTra;
using BelbeTra.DAL;
using BelbeTra.Common;

namespace BelbeTra.BLL
{
    public class printerService : BaseService
    {
        public printerService()
        {

        }
    }
}
