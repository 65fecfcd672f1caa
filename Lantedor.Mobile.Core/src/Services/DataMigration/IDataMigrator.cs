namespace Lantedor.Mobile.Core.Services.DataMigration
{
    /// <summary>
    /// Reads and writes data of <typeparamref name="TKey"/> while it moves from an old place to a new
    /// one, so callers never need to know where it is.
    /// </summary>
    public interface IDataMigrator<TKey, TData>
    {
        /// <summary>
        /// Gets the data of <paramref name="key"/>, moving it to its new place when found at the old
        /// one; the default of <typeparamref name="TData"/> when there is none.
        /// </summary>
        Task<TData> GetAndMigrateAsync(TKey key);

        /// <summary>
        /// Stores <paramref name="data"/> for <paramref name="key"/> where the migration status says.
        /// </summary>
        Task SetMigratableDataAsync(TKey key, TData data);
    }

    /// <summary>
    /// Builds an <see cref="IDataMigrator{TKey, TData}"/>.
    /// </summary>
    public interface IDataMigratorBuilder<TKey, TData>
    {
        /// <summary>
        /// Sets how far the migration went; <see cref="MigrationStatus.None"/> when not set.
        /// </summary>
        IDataMigratorBuilder<TKey, TData> WithMigrationStatus(MigrationStatus migrationStatus);

        IDataMigrator<TKey, TData> Build();
    }

    /// <summary>
    /// Creates <see cref="IDataMigratorBuilder{TKey, TData}"/>s.
    /// </summary>
    public interface IDataMigratorBuilderFactory
    {
        /// <summary>
        /// Creates a builder over the ways to read the data at its old and new places, remove it from
        /// the old one, and write it at the old and new ones.
        /// </summary>
        IDataMigratorBuilder<TKey, TData> CreateDataMigratorBuilder<TKey, TData>(
            Func<TKey, Task<TData>> getOldData,
            Func<TKey, Task<TData>> getNewData,
            Func<TKey, Task> removeOldData,
            Func<TKey, TData, Task> setOldData,
            Func<TKey, TData, Task> setNewData);
    }
}
