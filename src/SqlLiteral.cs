/*
 * Doubles each single quote for SQL string literals; null stays null.
 */
namespace BelbeTra.BLL
{
    internal static class SqlLiteral
    {
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
