namespace BelbeTraSystem.Data
{
    public partial class DataAccessLayer
    {
        /// <summary>
        /// The dialect's way to keep only the first row: "TOP 1" after SELECT on SQL Server,
        /// "LIMIT 1" at the end on MySQL.
        /// </summary>
        public string getTop1()
        {
            return isMySQL ? " LIMIT 1 " : " TOP 1 ";
        }

        /// <summary>
        /// The recently opened documents that the computer's agent reported, newest first.
        /// </summary>
        public string GetRecentlylog(string belbetraSerial)
        {
            return string.Format(@"SELECT serial, computer_guid, belbetra_serial, loginid, filename, filetime
FROM recentlylog WHERE belbetra_serial = '{0}' ORDER BY filetime DESC", (belbetraSerial ?? string.Empty).Replace("'", "''"));
        }
    }
}
