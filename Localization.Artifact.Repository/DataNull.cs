/*
 * Extension helpers that read nullable columns from data records and turn a typed list into a
 * DataTable whose columns mirror the element type's properties.
 */
using System.ComponentModel;
using System.Data;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace Localization.Artifact.Repository
{
    public static class DataNull
    {
        public static T value<T>(this IDataRecord row, string fieldName)
        {
            return value<T>(row, row.GetOrdinal(fieldName));
        }

        /// <summary>
        /// DBNull yields default(T), such as null or 0; otherwise the value is unboxed directly, so
        /// an int column read as long throws.
        /// </summary>
        public static T value<T>(this IDataRecord row, int ordinal)
        {
            return row.IsDBNull(ordinal) ? default(T) : (T)row.GetValue(ordinal);
        }

        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            PropertyDescriptorCollection props =
            TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                table.Columns.Add(prop.Name, prop.PropertyType);
            }
            // One buffer serves every row, since Rows.Add copies the values into a new row.
            object[] values = new object[props.Count];
            foreach (T item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = props[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }

    }
}
