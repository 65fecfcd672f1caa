/*
 * Keeps values in a dictionary keyed by TKey, each with an optional UTC expiry. Expired entries
 * are dropped lazily when a read finds them, and in bulk whenever the timer fires at the
 * auto-refresh rate. Reads, writes and the sweep all lock on the dictionary itself, while the
 * refresh rate uses a separate lock object. With no rate the timer stays stopped, so expired
 * entries remain until a read hits them. Dispose releases the timer but leaves entries in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Caching
{
    public class TimedCache<TKey, TValue> : IDisposable
    where TKey : IEquatable<TKey>
    {
        private readonly object _lock;
        private readonly Dictionary<TKey, CacheValue<TValue>> _cache;
        private bool _disposed;
        private System.Timers.Timer _timer;
        private TimeSpan? _refreshRate;


        /// <summary>
        /// Setting a rate stops the timer and starts it again with that interval in milliseconds,
        /// so the countdown begins anew. Setting null stops the timer. Existing entries keep their
        /// expiries either way.
        /// </summary>
        public TimeSpan? AutoRefreshRate
        {
            get
            {
                lock (_lock)
                    return _refreshRate;
            }
            set
            {
                lock (_lock)
                {
                    _refreshRate = value;
                }

                if (value == null)
                {
                    if (_timer.Enabled)
                        _timer.Stop();
                }
                else
                {
                    if (_timer.Enabled)
                        _timer.Stop();
                    _timer.Interval = value.Value.TotalMilliseconds;
                    _timer.Start();
                }
            }
        }


        /// <summary>
        /// AutoReset makes the timer fire on every interval rather than once. Without a rate the
        /// timer is created stopped.
        /// </summary>
        public TimedCache(TimeSpan? refreshRate = null)
        {
            _lock = new object();
            _disposed = false;
            _cache = new Dictionary<TKey, CacheValue<TValue>>();
            _timer = new System.Timers.Timer { AutoReset = true };
            _timer.Elapsed += OnTick;
            _refreshRate = refreshRate;

            if (_refreshRate != null)
            {
                _timer.Interval = _refreshRate.Value.TotalMilliseconds;
                _timer.Start();
            }
            else
                _timer.Stop();
        }


        /// <summary>
        /// An entry counts as a hit unless its expiry is set and already past. A past entry is
        /// removed on the spot and the call reports a miss, with cached left at the type's default.
        /// For example, an entry that expired ten seconds ago returns false and is gone afterwards.
        /// </summary>
        public bool Retrieve(TKey key, out TValue cached)
        {
            cached = default(TValue);
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out CacheValue<TValue> container))
                {
                    if (container.ExpireTimeUtc != null && container.ExpireTimeUtc < DateTime.UtcNow)
                    {
                        //remove the item from the cache
                        _cache.Remove(key);
                    }
                    else
                    {
                        cached = container.Value;
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// On a miss the factory runs outside the lock, so two concurrent misses on the same key
        /// can both call it, and the later store wins. The returned container is stored as-is, so
        /// its ExpireTimeUtc sets the entry's lifetime. If the factory throws, nothing is stored
        /// and the exception propagates.
        /// </summary>
        public void Retrieve(TKey key, Func<CacheValue<TValue>> cacheMiss, out TValue result)
        {
            if (Retrieve(key, out result))
                return;
            try
            {
                var datum = cacheMiss();

                lock (_cache)
                {
                    _cache[key] = datum;
                }
                result = datum.Value;
            }
            catch (Exception)
            { 
                throw;
            }
        }

        /// <summary>
        /// An existing container is updated in place rather than replaced, and any expiry it had is
        /// cleared.
        /// </summary>
        public void CacheForever(TKey key, TValue value)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out CacheValue<TValue> container))
                {
                    container.Value = value;
                    container.ExpireTimeUtc = null;
                    return;
                }
                _cache[key] = new CacheValue<TValue> { Value = value, ExpireTimeUtc = null };
            }
        }

        /// <summary>
        /// The expiry is compared against DateTime.UtcNow by Retrieve and by the sweep. An existing
        /// entry keeps its container but takes the new value and expiry.
        /// </summary>
        public void CacheLimited(TKey key, TValue value, DateTime expiry)
        {
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out CacheValue<TValue> container))
                {
                    container.Value = value;
                    container.ExpireTimeUtc = expiry;
                    return;
                }
                _cache[key] = new CacheValue<TValue> { Value = value, ExpireTimeUtc = expiry };
            }
        }



        private void CacheFlush()
        {
            lock (_cache)
            {
                var now = DateTime.UtcNow;
                // ToList copies the expired pairs first, because removing from a Dictionary while
                // enumerating it would throw.
                foreach (var kv in _cache.Where(v => v.Value.ExpireTimeUtc != null && v.Value.ExpireTimeUtc < now).ToList())
                {
                    _cache.Remove(kv.Key);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread at each tick. The lock in CacheFlush keeps the sweep from
        /// overlapping reads and writes.
        /// </summary>
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            CacheFlush();
        }


        public void Dispose()
        {
            if (_disposed)
                return;

            if (_timer != null)
            {
                _timer.Elapsed -= OnTick;
                _timer.Dispose();
                _timer = null;
            }
            _disposed = true;
        }

    }
}
