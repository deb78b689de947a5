/*
 * Reads one named column from a SqlDataReader and returns the type's default value instead of a
 * database NULL.
 */
using System;
using System.Data.SqlClient;

namespace PririRio.SubscriptionRepository.Db
{
    public static class SqlDataReaderExtentions
    {
        public static T GetFromNullableColumn<T>(this SqlDataReader reader, string columnName)
        {
            if (reader == null ||
                reader[columnName] == null || 
                reader[columnName] == DBNull.Value)
            {
                return default(T);
            }

            // The value is cast unboxed, so its stored type must match T exactly; an int column
            // read as long throws InvalidCastException.
            return (T)reader[columnName];
        }
    }
}
