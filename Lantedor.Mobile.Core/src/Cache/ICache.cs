namespace Lantedor.Mobile.Core.Cache
{
    /// <summary>
    /// Keeps values by key in memory for a while.
    /// </summary>
    public interface ICache : IDisposable
    {
        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>, replacing any value there.
        /// </summary>
        void Add<TKey, TValue>(TKey key, TValue value, InMemoryCacheEntryOptions options = null);

        /// <summary>
        /// Gets the live value under <paramref name="key"/>; false when there is none.
        /// </summary>
        bool TryFind<TKey, TValue>(TKey key, out TValue value);

        /// <summary>
        /// Gets the live value under <paramref name="key"/>, or makes it with
        /// <paramref name="factory"/> and stores it.
        /// </summary>
        TValue GetOrCreate<TKey, TValue>(TKey key, Func<TValue> factory, InMemoryCacheEntryOptions options = null);

        /// <summary>
        /// Gets the live value under <paramref name="key"/>, or makes it with
        /// <paramref name="factory"/> and stores it. A factory that throws stores nothing.
        /// </summary>
        Task<TValue> GetOrCreateAsync<TKey, TValue>(TKey key, Func<Task<TValue>> factory, InMemoryCacheEntryOptions options = null);

        /// <summary>
        /// Drops the value under <paramref name="key"/>, if any, so the next read makes it again.
        /// </summary>
        Task RemoveAsync<TKey>(TKey key);
    }
}
