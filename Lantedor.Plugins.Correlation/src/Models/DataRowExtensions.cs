/*
 * Reads a DataRow cell by index as T, mapping null and DBNull to default(T). It throws
 * InvalidCastException when T is neither the cell's runtime type nor derived from it, so a boxed
 * int read as long throws rather than converting.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System;
using System.Data;

internal static class DataRowExtensions
{
    #region Methods

    internal static T Field<T>(this DataRow row, int idx)
    {
        var entryObject = row[idx];

        if(entryObject == null)
        {
            return default(T);
        }

        var type = entryObject.GetType();
        if(type.IsAssignableFrom(typeof(DBNull)))
        {
            return default(T);
        }
        else if(type.IsAssignableFrom(typeof(T)))
        {
            return (T)entryObject;
        }
        
        throw new InvalidCastException($"The inferred type of the item at index {idx} is not compatable with type {typeof(T)}");
    }

    #endregion
}
