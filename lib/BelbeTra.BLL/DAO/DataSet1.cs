using System;
using System.Data;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// The typed tables that the services hand around: each a DataTable with the table's columns
    /// whose rows are typed rows (a column's value read as its type, NULL as the type's default).
    /// BelbeTra.Entity.DataSet1 is another name for it.
    /// </summary>
    public partial class DataSet1 : DataSet
    {
        /// <summary>
        /// A table of typed rows of TRow, made with the columns given; it enumerates its rows as TRow.
        /// </summary>
        public abstract class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            private readonly Func<DataRowBuilder, TRow> newRow;

            protected TypedTable(string name, Func<DataRowBuilder, TRow> newRow, params object[] columns)
            {
                TableName = name;
                this.newRow = newRow;
                for (int i = 0; i < columns.Length; i += 2)
                {
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                }
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return newRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                return (DataTable)Activator.CreateInstance(GetType());
            }
        }

        /// <summary>
        /// A row whose columns are read as their type; NULL reads as the type's default.
        /// </summary>
        public abstract class TypedRow : DataRow
        {
            protected TypedRow(DataRowBuilder builder) : base(builder)
            {
            }

            protected T Get<T>(string column)
            {
                object value = this[column];
                return value == DBNull.Value ? default(T) : (T)global::System.Convert.ChangeType(value, typeof(T));
            }

            protected void Set(string column, object value)
            {
                this[column] = value ?? DBNull.Value;
            }
        }

        private static readonly Type S = typeof(string), I = typeof(int);
    }
}
