/*
 * Keeps values in a dictionary keyed by object, guarded by one lock, with expiry and eviction
 * based on the injected clock. Every call reads the clock once before locking, so the expiry check
 * and the new last-access time of one call share a timestamp. Reads check expiry lazily and
 * refresh last access, which drives both sliding expiration and the least-recently-used eviction
 * order. Each Add then runs Compact. The GetOrCreate methods combine TryFind and Add as two
 * separately locked steps, with the factory run between them. After Dispose, any call that reaches
 * the lock, apart from Dispose itself, throws ObjectDisposedException.
 */
namespace Lantedor.Mobile.Core.Cache
{
    /// <summary>
    /// <see cref="ICache"/> in memory. Expired entries are dropped when met; when a size limit is
    /// given and an addition passes it, the entries of lowest priority, least recently used first,
    /// are removed (never those of <see cref="InMemoryCacheItemPriority.NeverRemove"/>).
    /// </summary>
    public sealed class InMemoryCache : ICache
    {
        /// <summary>
        /// Keys are stored as object, so equal values of different types, such as int 1 and long 1,
        /// are separate entries.
        /// </summary>
        private readonly Dictionary<object, Entry> _entries = new();
        private readonly object _lock = new();
        /// <summary>
        /// Null means no limit; the limit is compared with the sum of the entries' Options.Size,
        /// not with the number of entries.
        /// </summary>
        private readonly long? _sizeLimit;
        private readonly Func<DateTimeOffset> _clock;
        private bool _disposed;

        /// <summary>
        /// Initializes a cache without size limit.
        /// </summary>
        public InMemoryCache() : this(null)
        {
        }

        /// <summary>
        /// Initializes a cache holding entries up to <paramref name="sizeLimit"/> in total size.
        /// </summary>
        public InMemoryCache(long? sizeLimit, Func<DateTimeOffset> clock = null)
        {
            _sizeLimit = sizeLimit;
            _clock = clock ?? (() => DateTimeOffset.UtcNow);
        }

        /// <inheritdoc />
        public void Add<TKey, TValue>(TKey key, TValue value, InMemoryCacheEntryOptions options = null)
        {
            // Without options a null value is stored, and TryFind returns it for any TValue that
            // accepts null.
            if (value is null && options?.SkipNullValues == true)
            {
                return;
            }

            var now = _clock();
            // Without options an entry gets size 1, Normal priority and no expiration.
            var entry = new Entry(value, options ?? new InMemoryCacheEntryOptions(), now);
            lock (_lock)
            {
                ThrowIfDisposed();
                // Replacing an entry restarts its absolute expiration, because the new entry's
                // creation time is now.
                _entries[key] = entry;
                // The new entry can be evicted at once: with limit 2, two Normal entries of size 1
                // and a new Low entry of size 1, the total is 3 and the Low entry is first in the
                // removal order.
                Compact(now);
            }
        }

        /// <inheritdoc />
        public bool TryFind<TKey, TValue>(TKey key, out TValue value)
        {
            var now = _clock();
            lock (_lock)
            {
                ThrowIfDisposed();
                if (_entries.TryGetValue(key, out var entry))
                {
                    if (entry.IsExpired(now))
                    {
                        _entries.Remove(key);
                    }
                    else if (entry.Value is TValue typed || entry.Value is null && default(TValue) is null)
                    {
                        // This moves sliding expiration forward and puts the entry last in the
                        // eviction order within its priority.
                        entry.LastAccess = now;
                        value = (TValue)entry.Value;
                        return true;
                    }
                }
            }

            value = default;
            return false;
        }

        /// <inheritdoc />
        public TValue GetOrCreate<TKey, TValue>(TKey key, Func<TValue> factory, InMemoryCacheEntryOptions options = null)
        {
            if (TryFind(key, out TValue value))
            {
                return value;
            }

            // If the factory throws, nothing is stored; with WithoutNullValues a null result is
            // returned but not stored, so the next call runs the factory again.
            value = factory();
            Add(key, value, options);
            return value;
        }

        /// <inheritdoc />
        public async Task<TValue> GetOrCreateAsync<TKey, TValue>(TKey key, Func<Task<TValue>> factory, InMemoryCacheEntryOptions options = null)
        {
            if (TryFind(key, out TValue value))
            {
                return value;
            }

            // Add need not run on the caller's context, since it takes the lock itself.
            value = await factory().ConfigureAwait(false);
            Add(key, value, options);
            return value;
        }

        /// <inheritdoc />
        public Task RemoveAsync<TKey>(TKey key)
        {
            // Removing an absent key does nothing; the returned task is already complete.
            lock (_lock)
            {
                ThrowIfDisposed();
                _entries.Remove(key);
            }

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            lock (_lock)
            {
                _entries.Clear();
                _disposed = true;
            }
        }

        private void Compact(DateTimeOffset now)
        {
            // ToList collects the keys first, since the dictionary can't be changed while it is
            // enumerated.
            foreach (var expired in _entries.Where(pair => pair.Value.IsExpired(now)).Select(pair => pair.Key).ToList())
            {
                _entries.Remove(expired);
            }

            if (_sizeLimit is not { } limit)
            {
                return;
            }

            // Ascending enum order puts Low before Normal before High, and within a priority the
            // oldest LastAccess comes first; NeverRemove entries are left out, so the total can
            // stay above the limit.
            var removable = _entries.Where(pair => pair.Value.Options.Priority != InMemoryCacheItemPriority.NeverRemove)
                .OrderBy(pair => pair.Value.Options.Priority)
                .ThenBy(pair => pair.Value.LastAccess)
                .Select(pair => pair.Key)
                .ToList();
            var total = _entries.Values.Sum(entry => entry.Options.Size);
            foreach (var key in removable)
            {
                // With limit 3 and entries A (Low, size 2), B and C (Normal, size 1 and 2), the
                // total 5 drops to 3 after removing A, and the loop stops.
                if (total <= limit)
                {
                    break;
                }

                total -= _entries[key].Options.Size;
                _entries.Remove(key);
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(InMemoryCache));
            }
        }

        private sealed class Entry
        {
            private readonly DateTimeOffset _created;

            public Entry(object value, InMemoryCacheEntryOptions options, DateTimeOffset now)
            {
                Value = value;
                Options = options;
                _created = now;
                LastAccess = now;
            }

            public object Value { get; }

            public InMemoryCacheEntryOptions Options { get; }

            public DateTimeOffset LastAccess { get; set; }

            /// <summary>
            /// Either expiration suffices and the bound is inclusive: with sliding 5 minutes,
            /// stored at 0 and read at 4, the entry counts as expired from minute 9.
            /// </summary>
            public bool IsExpired(DateTimeOffset now) =>
                Options.AbsoluteExpirationRelativeToNow is { } absolute && now - _created >= absolute
                || Options.SlidingExpiration is { } sliding && now - LastAccess >= sliding;
        }
    }
}
