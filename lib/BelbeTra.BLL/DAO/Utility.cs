namespace BelbeTra.BLL.DAO
{
    public partial class Utility
    {
        /// <summary>
        /// The select item that shows a date stored as yyyyMMdd text as yyyy/MM/dd, under the alias;
        /// text of any other length is shown as it is.
        /// </summary>
        public static string getSQL_DB_DateTime(string field, string alias, string providerName)
        {
            string format = providerName == "MySql.Data.MySqlClient"
                ? "CASE WHEN CHAR_LENGTH({0}) = 8 THEN CONCAT(SUBSTRING({0}, 1, 4), '/', SUBSTRING({0}, 5, 2), '/', SUBSTRING({0}, 7, 2)) ELSE {0} END AS {1}"
                : "CASE WHEN LEN({0}) = 8 THEN SUBSTRING({0}, 1, 4) + '/' + SUBSTRING({0}, 5, 2) + '/' + SUBSTRING({0}, 7, 2) ELSE {0} END AS {1}";
            return string.Format(format, field, alias);
        }
    }
}
