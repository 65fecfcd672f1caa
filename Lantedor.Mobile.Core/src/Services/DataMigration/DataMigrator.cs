namespace Lantedor.Mobile.Core.Services.DataMigration
{
    /// <summary>
    /// <see cref="IDataMigratorBuilderFactory"/> making <see cref="DataMigrator{TKey, TData}"/>s.
    /// </summary>
    public sealed class DataMigratorBuilderFactory : IDataMigratorBuilderFactory
    {
        /// <inheritdoc />
        public IDataMigratorBuilder<TKey, TData> CreateDataMigratorBuilder<TKey, TData>(
            Func<TKey, Task<TData>> getOldData,
            Func<TKey, Task<TData>> getNewData,
            Func<TKey, Task> removeOldData,
            Func<TKey, TData, Task> setOldData,
            Func<TKey, TData, Task> setNewData)
            => new DataMigratorBuilder<TKey, TData>(getOldData, getNewData, removeOldData, setOldData, setNewData);

        private sealed class DataMigratorBuilder<TKey, TData> : IDataMigratorBuilder<TKey, TData>
        {
            private readonly Func<TKey, Task<TData>> _getOldData;
            private readonly Func<TKey, Task<TData>> _getNewData;
            private readonly Func<TKey, Task> _removeOldData;
            private readonly Func<TKey, TData, Task> _setOldData;
            private readonly Func<TKey, TData, Task> _setNewData;
            private MigrationStatus _migrationStatus = MigrationStatus.None;

            public DataMigratorBuilder(Func<TKey, Task<TData>> getOldData, Func<TKey, Task<TData>> getNewData,
                Func<TKey, Task> removeOldData, Func<TKey, TData, Task> setOldData, Func<TKey, TData, Task> setNewData)
            {
                _getOldData = getOldData ?? throw new ArgumentNullException(nameof(getOldData));
                _getNewData = getNewData ?? throw new ArgumentNullException(nameof(getNewData));
                _removeOldData = removeOldData ?? throw new ArgumentNullException(nameof(removeOldData));
                _setOldData = setOldData ?? throw new ArgumentNullException(nameof(setOldData));
                _setNewData = setNewData ?? throw new ArgumentNullException(nameof(setNewData));
            }

            public IDataMigratorBuilder<TKey, TData> WithMigrationStatus(MigrationStatus migrationStatus)
            {
                _migrationStatus = migrationStatus;
                return this;
            }

            public IDataMigrator<TKey, TData> Build()
                => new DataMigrator<TKey, TData>(_getOldData, _getNewData, _removeOldData, _setOldData, _setNewData, _migrationStatus);
        }
    }

    /// <summary>
    /// <see cref="IDataMigrator{TKey, TData}"/> over the given ways to read, write and remove the
    /// data at its two places.
    /// </summary>
    public sealed class DataMigrator<TKey, TData> : IDataMigrator<TKey, TData>
    {
        private readonly Func<TKey, Task<TData>> _getOldData;
        private readonly Func<TKey, Task<TData>> _getNewData;
        private readonly Func<TKey, Task> _removeOldData;
        private readonly Func<TKey, TData, Task> _setOldData;
        private readonly Func<TKey, TData, Task> _setNewData;
        private readonly MigrationStatus _migrationStatus;

        public DataMigrator(Func<TKey, Task<TData>> getOldData, Func<TKey, Task<TData>> getNewData, Func<TKey, Task> removeOldData,
            Func<TKey, TData, Task> setOldData, Func<TKey, TData, Task> setNewData, MigrationStatus migrationStatus)
        {
            _getOldData = getOldData;
            _getNewData = getNewData;
            _removeOldData = removeOldData;
            _setOldData = setOldData;
            _setNewData = setNewData;
            _migrationStatus = migrationStatus;
        }

        /// <summary>
        /// Under way, data found at the new place wins; data found only at the old place is written
        /// at the new one before it is removed from the old, so it is never lost in between.
        /// </summary>
        public async Task<TData> GetAndMigrateAsync(TKey key)
        {
            if (_migrationStatus == MigrationStatus.None)
            {
                return await _getOldData(key);
            }

            var newData = await _getNewData(key);
            if (newData is not null)
            {
                return newData;
            }

            var oldData = await _getOldData(key);
            if (oldData is not null)
            {
                await _setNewData(key, oldData);
                await _removeOldData(key);
            }

            return oldData;
        }

        /// <summary>
        /// Under way, the data is written at the new place and any copy left at the old place is
        /// removed, so a later read cannot find a stale one.
        /// </summary>
        public async Task SetMigratableDataAsync(TKey key, TData data)
        {
            if (_migrationStatus == MigrationStatus.None)
            {
                await _setOldData(key, data);
                return;
            }

            await _setNewData(key, data);
            await _removeOldData(key);
        }
    }
}
