namespace BelbeTraSystem.Data
{
    /// <summary>
    /// Statements that the services ask the data access layer to build (SQL.create(provider)...),
    /// written in T-SQL; they are translated where the database is MySQL.
    /// </summary>
    public partial class DataAccessLayer
    {
        /// <summary>
        /// Every URL with its name, marked selected when its key is among urlKeys and always-deny
        /// when among urlAlwaysDenyKeys (comma separated lists).
        /// </summary>
        public string GetUrlByKey(string urlKeys, string urlAlwaysDenyKeys)
        {
            return string.Format(@"select case when url.url_key in ('{0}') then N'Y' else N'N' end as selected,
case when url.url_key in ('{1}') then N'Y' else N'N' end as always_deny, 0 as deny_url_type, url_key, web_site_name, url,
web_site_name + N'(' + url + N')' as name, url_title, N'' as allow_time, url_description
from url", KeyList(urlKeys), KeyList(urlAlwaysDenyKeys));
        }

        private static string KeyList(string keys)
        {
            return (keys ?? string.Empty).Replace("'", "''").Replace(",", "','");
        }
    }
}
