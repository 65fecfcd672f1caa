using System;

namespace Lantedor.Plugins.Correlation.Contracts
{
    /// <summary>
    /// Provides a more safe way of interrogating a DataTable
    /// </summary>
    public interface IDatatableModelLoader
    {
        DateTime GetDateTime(int idx);

        Guid GetGuid(int idx);

        string GetString(int idx);

        double GetDouble(int idx);

        int GetInt(int idx);

        uint GetUint(int idx);

        bool GetBool(int idx);

        long GetLong(int idx);
        /// <summary>
        /// Call IsNull before the typed getters when a column may be empty.
        /// </summary>
        bool IsNull(int idx);

        int GetFieldCount();
    }
}
