using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace BelbeTraLibrary.ExtensionMethods
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The layouts in which the database keeps dates as text.
        /// </summary>
        public enum DateTimeStringFormat
        {
            /// <summary>yyyyMMddHHmmss</summary>
            DateTime14,
            /// <summary>yyyyMMdd</summary>
            Date8,
        }

        /// <summary>
        /// The moment as the database keeps it: yyyyMMddHHmmss, or yyyyMMdd for Date8.
        /// </summary>
        public static string FormatString(this DateTime value, DateTimeStringFormat format = DateTimeStringFormat.DateTime14)
        {
            return value.ToString(format == DateTimeStringFormat.Date8 ? "yyyyMMdd" : "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A copy of the item that shares nothing with it (made through JSON).
        /// </summary>
        public static T DeepClone<T>(this T item)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(item));
        }

        /// <summary>
        /// The text as it stands inside a quoted SQL literal (quotes doubled); null gives an empty string.
        /// </summary>
        public static string ToDBValue(this string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Whether every public property of the two items holds an equal value.
        /// </summary>
        public static bool EqualClass<T>(this T item, T other)
        {
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .All(p => Equals(p.GetValue(item, null), p.GetValue(other, null)));
        }

        /// <summary>
        /// A table with a column for each public property of the items and a row for each item.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(this IEnumerable<T> items)
        {
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            DataTable table = new DataTable(typeof(T).Name);
            foreach (PropertyInfo p in properties)
            {
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            }
            foreach (T item in items)
            {
                table.Rows.Add(properties.Select(p => p.GetValue(item, null) ?? DBNull.Value).ToArray());
            }
            return table;
        }

        /// <summary>
        /// The rows as items whose public properties take the columns of the same name.
        /// </summary>
        public static List<T> ToList<T>(this DataTable table) where T : new()
        {
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            List<T> items = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (PropertyInfo p in properties.Where(p => table.Columns.Contains(p.Name)))
                {
                    BelbeTraLibrary.Commons.Utility.SetPropertyInfoValue(p, item, row[p.Name]);
                }
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Adds a parameter with the value; null is sent as NULL.
        /// </summary>
        public static SqlParameter AddWithNotNullValue(this SqlParameterCollection parameters, string name, object value)
        {
            return parameters.AddWithValue(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Whether the text holds the value, compared as given; null text holds nothing.
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            return source != null && value != null && source.IndexOf(value, comparison) >= 0;
        }
    }
}
