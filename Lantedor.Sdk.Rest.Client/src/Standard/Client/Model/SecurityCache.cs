/*
 * Caches, for each entity Guid, the list of privilege Guids granted to it, and evicts entries that
 * have not been inserted or read for an hour. All dictionary access takes SyncRoot, because the
 * timer runs Cleanup on a thread-pool thread while callers insert and read. TryGet refreshes an
 * entry's age, and Create turns any IReadOnlySecurityCache into a SecurityCache.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Threading;

namespace Lantedor.Sdk.Rest.Client.Standard.Client.Model
{
    internal class SecurityCache : IReadOnlySecurityCache, IDisposable
    {
        protected readonly Timer _cleanupTimer;
        /// <summary>
        /// Serves both as the eviction age and as the delay between cleanup runs.
        /// </summary>
        private readonly TimeSpan CleanupTimeout = TimeSpan.FromHours(1);
        private readonly Dictionary<Guid, GrantedPrivilegesCache> _grantedPrivileges = new Dictionary<Guid, GrantedPrivilegesCache>();
        private readonly object SyncRoot = new object();

        /// <summary>
        /// Builds a snapshot while holding SyncRoot. The inner lists are shared, not copied.
        /// </summary>
        public IReadOnlyDictionary<Guid, IReadOnlyCollection<Guid>> Items
        {
            get
            {
                var retValue = new Dictionary<Guid, IReadOnlyCollection<Guid>>();
                lock (SyncRoot)
                {
                    foreach (var kvp in _grantedPrivileges)
                    {
                        retValue.Add(kvp.Key, kvp.Value.GrantedPrivileges);
                    }
                }

                return retValue;
            }
        }

        #region Constructor

        public SecurityCache()
        {
            // The timer is created disarmed. The direct Cleanup call arms it for one run an hour
            // later, and each run re-arms it, so runs repeat hourly without overlapping.
            _cleanupTimer = new Timer(Cleanup, null, Timeout.Infinite, Timeout.Infinite);
            Cleanup(null);
        }

        #endregion

        #region Methods
        /// <summary>
        /// A source that already is a SecurityCache is returned as is, so both references share one
        /// cache. Otherwise a new cache gets copied lists, each with a fresh LastTouch; a null
        /// source gives an empty cache.
        /// </summary>
        public static SecurityCache Create(IReadOnlySecurityCache sourceSecurityCache)
        {
            if (!(sourceSecurityCache is SecurityCache securityCache))
            {
                securityCache = new SecurityCache();
                if (sourceSecurityCache != null)
                {
                    foreach (var pair in sourceSecurityCache.Items)
                    {
                        securityCache._grantedPrivileges.Add(pair.Key, new GrantedPrivilegesCache(new List<Guid>(pair.Value)));
                    }
                }
            };
            return securityCache;
        }

        /// <summary>
        /// Returns false when the entity is Guid.Empty or already cached. The existing list and its
        /// LastTouch stay unchanged, so the first insert wins.
        /// </summary>
        public bool Insert(Guid entity, List<Guid> grantedPrivileges)
        {
            return Keep(entity, grantedPrivileges);
        }

        public bool TryGet(Guid entity, out List<Guid> grantedPrivileges)
        {
            grantedPrivileges = null;
            if (entity == Guid.Empty)
                return false;

            lock (SyncRoot)
            {
                if (_grantedPrivileges.TryGetValue(entity, out var entry))
                {
                    // Reading an entry resets its age, so an entry read more often than once an
                    // hour survives every cleanup.
                    entry.Touch();
                    // The stored list itself is handed out, not a copy, so changes the caller
                    // makes show up in the cache.
                    grantedPrivileges = entry.GrantedPrivileges;
                    return true;
                }
            }

            return false;
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                _grantedPrivileges.Clear();
            }
        }
        #endregion

        #region Helpers
        private void Cleanup(object state)
        {
            // Example: a run at 11:30 UTC gives a stale limit of 10:30. An entry touched at 10:00
            // is removed, while one touched at 10:45 stays until the 12:30 run, so an entry can
            // live almost two hours.
            var stale = DateTime.UtcNow - CleanupTimeout;
            var staleCacheEntries = new List<Guid>();
            lock (SyncRoot)
            {
                foreach (var item in _grantedPrivileges)
                {
                    if (item.Value.LastTouch < stale)
                    {
                        staleCacheEntries.Add(item.Key);
                    }
                }
                // Keys are collected first and removed after the loop, because removing from a
                // Dictionary while enumerating it throws InvalidOperationException.
                staleCacheEntries.ForEach(item => _grantedPrivileges.Remove(item));
            }
            // Re-armed outside the lock as a single shot of 3,600,000 ms. A period of Infinite
            // keeps the timer from firing again on its own.
            _cleanupTimer.Change(Convert.ToInt32(CleanupTimeout.TotalMilliseconds), Timeout.Infinite);
        }

        /// <summary>
        /// With forceOverwrite, the old entry is removed and replaced with a fresh LastTouch. The
        /// given list is stored by reference, not copied.
        /// </summary>
        private bool Keep(Guid entity, List<Guid> grantedPrivileges, bool forceOverwrite = false)
        {
            if (entity == Guid.Empty)
                return false;

            lock (SyncRoot)
            {
                var saved = _grantedPrivileges.ContainsKey(entity);
                if (saved && forceOverwrite)
                {
                    _grantedPrivileges.Remove(entity);
                    saved = false;
                }

                if (!saved)
                {
                    _grantedPrivileges.Add(entity, new GrantedPrivilegesCache(grantedPrivileges));
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region admin
        /// <summary>
        /// Meets the read-only interface by returning the same mutable list, typed as
        /// IReadOnlyCollection, and refreshes LastTouch like the public TryGet.
        /// </summary>
        bool IReadOnlySecurityCache.TryGet(Guid entity, out IReadOnlyCollection<Guid> grantedPrivileges)
        {
            var isPresent = TryGet(entity, out List<Guid> updatableGrantedPrivileges);
            grantedPrivileges = updatableGrantedPrivileges;
            return isPresent;
        }
        #endregion

        #region Helper class
        internal class GrantedPrivilegesCache
        {
            public List<Guid> GrantedPrivileges { get; }
            public DateTime LastTouch { get; private set; }

            public GrantedPrivilegesCache(List<Guid> privileges)
            {
                GrantedPrivileges = privileges;
                LastTouch = DateTime.UtcNow;
            }

            public void Touch()
            {
                LastTouch = DateTime.UtcNow;
            }
        }
        #endregion

        public void Dispose()
        {
            Clear();
        }
    }
}
