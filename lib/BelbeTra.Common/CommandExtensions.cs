using System;
using System.Data.Common;

namespace BelbeTra.Common
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Adds an input parameter with the value; null is sent as NULL.
        /// </summary>
        public static void AddParameter(this DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }
    }
}
