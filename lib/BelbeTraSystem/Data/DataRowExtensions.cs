using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTraSystem.Data
{
    public static class DataRowExtensions
    {
        /// <summary>
        /// The rows as a list.
        /// </summary>
        public static List<DataRow> ToDataRowArrary(this DataRowCollection rows)
        {
            return rows.Cast<DataRow>().ToList();
        }
    }
}
