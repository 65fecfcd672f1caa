/*
 * Adapts a single DataRow to IDatatableModelLoader so models can populate themselves from table
 * rows by column index. Each typed getter goes through the Field<T> extension. DBNull cells
 * therefore yield the type's default (Guid.Empty, DateTime.MinValue, false, 0 or null), and a
 * mismatched cell type throws InvalidCastException.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System;
using System.Data;

using global::Lantedor.Plugins.Correlation.Contracts;

public sealed class DataTableLoader : IDatatableModelLoader
{
    #region ctor

    public DataTableLoader(DataRow row)
    {
        this._row = row;
    }

    public static DataTableLoader GetLoader(DataRow row)
    {
        return new(row);
    }

    #endregion
    #region Fields

    private readonly DataRow _row;

    #endregion
    #region IDatatableModelLoader Implementations

    public DateTime GetDateTime(int idx)
    {
        return this._row.Field<DateTime>(idx);
    }

    public Guid GetGuid(int idx)
    {
        return this._row.Field<Guid>(idx);
    }

    public string GetString(int idx)
    {
        return this._row.Field<string>(idx);
    }

    public double GetDouble(int idx)
    {
        return this._row.Field<double>(idx);
    }

    public int GetInt(int idx)
    {
        return this._row.Field<int>(idx);
    }

    public bool GetBool(int idx)
    {
        return this._row.Field<bool>(idx);
    }

    public long GetLong(int idx)
    {
        return this._row.Field<long>(idx);
    }

    public bool IsNull(int idx)
    {
        return this._row.IsNull(idx);
    }

    public uint GetUint(int idx)
    {
        return this._row.Field<uint>(idx);
    }

    /// <summary>
    /// Reports the column count of the row's table, which lets a model skip trailing columns that a
    /// narrower table does not have.
    /// </summary>
    public int GetFieldCount()
    {
        return this._row.Table.Columns.Count;
    }

    #endregion
}
