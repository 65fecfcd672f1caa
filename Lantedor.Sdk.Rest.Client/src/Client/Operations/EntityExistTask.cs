/*
 * Two helpers that cut down calls to the client. EntityExistTask reports which of a set of entity
 * ids exist. It remembers each confirmed id with a timestamp, and a periodic task prunes entries
 * older than the lifetime, with one SemaphoreSlim serializing lookups and pruning.
 * EntityPrefetcherTask queues single-entity and query requests. Each time its Debouncer callback
 * runs, it drains the queue, merges requests for the same id or the same query string, and sends
 * the merged set in one transaction. It then completes every caller's task, or faults them all if
 * the batch throws.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Lantedor.Sdk.Rest.Client.Client.Operations
{
    /// <summary>
    /// Caches only positive answers: an id the server did not return is never stored, so it is
    /// queried again on the next call.
    /// </summary>
    public class EntityExistTask : IDisposable
    {
        private ISecurityCenterClient _client = null;

        /// <summary>
        /// Maps each id confirmed to exist to the UTC time it was confirmed. It is read and written
        /// only while _lock is held.
        /// </summary>
        private Dictionary<Guid, DateTime> _cache = new Dictionary<Guid, DateTime>(FairGuidComparer.Default);
        private SemaphoreSlim _lock = new SemaphoreSlim(1);
        /// <summary>
        /// Cache lifetime in milliseconds. The constructor replaces this default, and the same
        /// value also serves as the cleanup period.
        /// </summary>
        private int _lifetimeTimeout = 60000;

        public EntityExistTask(ISecurityCenterClient client, int lifetimeTimeout)
        {
            _client = client;
            _lifetimeTimeout = lifetimeTimeout;
            // Hands the cleanup to PeriodicTask.Run with the lifetime as its period. The returned
            // task is not awaited, because a constructor cannot await.
            PeriodicTask.Run(async () =>
            {
                await CleanupCacheAsync().ConfigureAwait(false);
            }, TimeSpan.FromMilliseconds(_lifetimeTimeout)).ConfigureAwait(false);
        }

        #region IDispose Implementation

        /// <summary>
        /// Only clears the client reference; nothing else is released here.
        /// </summary>
        public void Dispose()
        {
            if (_client != null)
            {
                _client = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns the input ids that exist. Cached ids come first, in input order, followed by the
        /// ids the server returned for the uncached ones, which are cached with the current time.
        /// Example: for input [A, B, C] with B cached and the server returning only C, the result
        /// is [B, C] and C is added to the cache.
        /// </summary>
        public virtual async Task<List<Guid>> DoEntitiesExists(IEnumerable<Guid> ids)
        {
            List<Guid> nonCachedEntityIds = new List<Guid>();
            List<Guid> entities = new List<Guid>();
            try
            {
                // The whole check, server call included, runs under the semaphore. This stops
                // cleanup from removing entries mid-lookup and stops two concurrent calls from
                // both adding the same id.
                await _lock.WaitAsync().ConfigureAwait(false);

                foreach (Guid id in ids)
                {
                    if (_cache.ContainsKey(id))
                        entities.Add(id);
                    else
                        nonCachedEntityIds.Add(id);
                }

                // Only the Id field is requested, because an id's presence in the result is all
                // that marks it as existing.
                var queryResult = await _client.GetEntitiesAsync<IEntity>(nonCachedEntityIds, Constants.Id);
                queryResult.ForEach(x =>
                {
                    _cache.Add(x.Id, DateTime.UtcNow);
                    entities.Add(x.Id);
                });
                return entities;
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Collects expired keys first and removes them after the loop, because a Dictionary cannot
        /// be modified while it is being enumerated.
        /// </summary>
        private async Task CleanupCacheAsync()
        {
            try
            {
                List<Guid> toDelete = new List<Guid>();
                // The reference time is taken before waiting for the lock, so time spent waiting
                // does not count toward entry ages.
                DateTime now = DateTime.UtcNow;
                await _lock.WaitAsync().ConfigureAwait(false);

                foreach (var kp in _cache)
                {
                    TimeSpan ts = now - kp.Value;
                    // The test is strictly greater. With a 60000 ms lifetime, an entry 59000 ms
                    // old or exactly 60000 ms old is kept, while one 60500 ms old is removed.
                    if (ts.TotalMilliseconds > _lifetimeTimeout)
                        toDelete.Add(kp.Key);
                }
                foreach (var id in toDelete)
                {
                    _cache.Remove(id);
                }
            }
            finally
            {
                _lock.Release();
            }
        }
    }

    /// <summary>
    /// Callers get a task at once. The fetch happens later, when the debouncer runs
    /// PerformQueriesAsync, and callers asking for the same data share one server request.
    /// </summary>
    public class EntityPrefetcherTask : IDisposable
    {
        private Debouncer _debouncerQueries;

        /// <summary>
        /// Thread-safe queue that collects requests from any thread until PerformQueriesAsync
        /// drains it.
        /// </summary>
        private ConcurrentQueue<PrefetchRequest> _buffedQueries = new ConcurrentQueue<PrefetchRequest>();
        private ISecurityCenterClient _client = null;

        public EntityPrefetcherTask(ISecurityCenterClient client, int debouncePeriod, int debouncePeriodMax)
        {
            _client = client;
            _debouncerQueries = new Debouncer(false, async () =>
            {
                await PerformQueriesAsync().ConfigureAwait(false);
            }, debouncePeriod, debouncePeriodMax);
        }

        #region IDispose Implementation
        /// <summary>
        /// Disposes the debouncer before dropping it. The _client null check turns a second Dispose
        /// call into a no-op.
        /// </summary>
        public void Dispose()
        {
            if (_client != null)
            {
                _debouncerQueries.Dispose();
                _debouncerQueries = null;
                _client = null;
            }
        }
        #endregion IDispose Implementation

        /// <summary>
        /// Enqueues a single-entity request and triggers the debouncer. The returned task completes
        /// once a later batch fetches the entity with the fields gathered from every request for
        /// that id.
        /// </summary>
        public Task<T> GetEntityAsync<T>(Guid id, params string[] fields) where T : class, IEntity
        {
            PrefetchEntityRequest<T> query = new PrefetchEntityRequest<T>(_client, id, new FieldList(fields));
            _buffedQueries.Enqueue(query);
            _debouncerQueries.Trigger();

            return query.Task;
        }

        /// <summary>
        /// List requests are merged only when their built query strings, which include the fields,
        /// are identical.
        /// </summary>
        public Task<List<T>> GetEntitiesAsync<T>(EntityQuery query, params string[] fields) where T : class, IEntity
        {
            PrefetchEntityListRequest<T> prefetchQuery = new PrefetchEntityListRequest<T>(_client, query, new FieldList(fields));
            _buffedQueries.Enqueue(prefetchQuery);
            _debouncerQueries.Trigger();

            return prefetchQuery.Task;
        }

        private async Task PerformQueriesAsync()
        {
            List<PrefetchRequest> queries = new List<PrefetchRequest>();
            try
            {
                // lookup merges requests by entity id and lookup2 by query string. The first
                // request seen for a key is the one sent, and later requests for that key become
                // its children.
                Dictionary<Guid, PrefetchRequest> lookup = new Dictionary<Guid, PrefetchRequest>();
                Dictionary<string, PrefetchRequest> lookup2 = new Dictionary<string, PrefetchRequest>();

                while (_buffedQueries.TryDequeue(out var request))
                {
                    // A non-empty EntityId marks a single-entity request, since list requests are
                    // always created with Guid.Empty.
                    if (request.EntityId != Guid.Empty)
                    {
                        if (lookup.ContainsKey(request.EntityId))
                        {
                            var q = lookup[request.EntityId];
                            // Example: requests for id X with fields [Name] and then [State] leave
                            // one request for X. Its field list also receives State, so one fetch
                            // serves both callers.
                            q.FieldList.AddField(request.FieldList.ToArray());
                            q.Childs.Add(request);
                        }
                        else
                        {
                            lookup.Add(request.EntityId, request);
                            queries.Add(request);
                        }
                    }
                    else
                    {
                        // The field list is part of the key, so the same query with different
                        // fields is sent as two separate requests.
                        string sz = request.Query.BuildQueryString(request.FieldList);
                        if (lookup2.ContainsKey(sz))
                        {
                            var q = lookup2[sz];
                            q.Childs.Add(request);
                        }
                        else
                        {
                            lookup2.Add(sz, request);
                            queries.Add(request);
                        }
                    }
                }

                // Every merged request is queued on one transaction, and ExecuteAsync sends them
                // together. Each callback completes its request, which in turn completes the
                // request's children.
                using (Transaction transaction = _client.CreateTransaction())
                {
                    foreach (var query in queries)
                    {
                        if (query.EntityId != Guid.Empty)
                        {
                            // The merged field list is sent with the id.
                            await transaction.QueueAsync(_client.GetEntityAsync<IEntity>(query.EntityId, query.FieldList.ToArray()),
                                (entity) =>
                                {
                                    query.Complete(entity);
                                    return Task.CompletedTask;
                                });
                        }
                        else
                        {
                            await transaction.QueueAsync(_client.GetEntitiesAsync<IEntity>(query.Query),
                                (List<IEntity> entities) =>
                                {
                                    query.Complete(entities);
                                    return Task.CompletedTask;
                                });
                        }

                    }
                    await transaction.ExecuteAsync();
                }
            }
            catch (Exception ex)
            {
                // Requests the failed batch did not complete get the error, so their callers do
                // not wait forever.
                queries.ForEach(x => x.Fail(ex));
                // The trace is fire-and-forget, so the diagnostic call does not delay the failure
                // handling done just above.
                _client.DiagnosticManager.SendTraceAsync("Error", "EntityPrefetcherTask", nameof(PerformQueriesAsync), ex, true).FireAndForget();
            }
        }

        /// <summary>
        /// Base for queued requests. It holds either an entity id or a query, plus a field list and
        /// the merged children that share its result.
        /// </summary>
        private abstract class PrefetchRequest
        {
            public Guid EntityId { get; }
            public EntityQuery Query { get; }
            public FieldList FieldList { get; }

            public List<PrefetchRequest> Childs { get; } = new List<PrefetchRequest>();
            protected ISecurityCenterClient _client = null;

            public PrefetchRequest(ISecurityCenterClient client, Guid entityId, EntityQuery query, FieldList fields)
            {
                _client = client;
                EntityId = entityId;
                Query = query;
                FieldList = fields;
            }

            /// <summary>
            /// Passes the same raw result to every child, and each child converts it to its own
            /// type.
            /// </summary>
            public virtual void Complete(object result)
            {
                foreach (var child in Childs)
                {
                    child.Complete(result);
                }
            }

            /// <summary>
            /// Faults the request and every merged child that is not completed yet.
            /// </summary>
            public virtual void Fail(Exception ex)
            {
                foreach (var child in Childs)
                {
                    child.Fail(ex);
                }
            }
        }

        private sealed class PrefetchEntityRequest<T> : PrefetchRequest where T : class, IEntity
        {
            private TaskCompletionSource<T> _task;
            public Task<T> Task => _task.Task;

            public PrefetchEntityRequest(ISecurityCenterClient client, Guid entityId, FieldList fields) : base(client, entityId, null, fields)
            {
                _task = new TaskCompletionSource<T>();
            }

            /// <summary>
            /// Uses the result directly when it already implements T. Otherwise it builds a new T
            /// through the client and loads the fetched data into it; for example, a caller asking
            /// for an access point type gets a fresh model filled from a plain IEntity. This
            /// request's own task is set before its children are completed.
            /// </summary>
            public override void Complete(object entity)
            {
                T concreteEntity;

                if (entity is T)
                {
                    concreteEntity = (T)entity;
                }
                else
                {
                    concreteEntity = _client.CreateEntityModel<T>();
                    concreteEntity.LoadFrom((IEntity)entity);
                }

                _task.SetResult(concreteEntity);
                base.Complete(entity);
            }

            public override void Fail(Exception ex)
            {
                // TrySetException leaves a task that has already completed unchanged, so a request
                // finished before the failure keeps its result.
                _task.TrySetException(ex);
                base.Fail(ex);
            }
        }

        private sealed class PrefetchEntityListRequest<T> : PrefetchRequest where T : class, IEntity
        {
            private TaskCompletionSource<List<T>> _task;
            public Task<List<T>> Task => _task.Task;

            public PrefetchEntityListRequest(ISecurityCenterClient client, EntityQuery query, FieldList fields) : base(client, Guid.Empty, query, fields)
            {
                _task = new TaskCompletionSource<List<T>>();
            }

            public override void Complete(object result)
            {
                // The result arrives as the raw List<IEntity> from the transaction callback. Each
                // item is converted the same way as in the single-entity request.
                List<IEntity> entities = result as List<IEntity>;
                List<T> concreteEntities = new List<T>();
                foreach (var entity in entities)
                {
                    if (entity is T)
                    {
                        concreteEntities.Add((T)entity);
                    }
                    else
                    {
                        T concreteEntity = _client.CreateEntityModel<T>();
                        concreteEntity.LoadFrom(entity);
                        concreteEntities.Add(concreteEntity);
                    }
                }

                _task.SetResult(concreteEntities);
                base.Complete(result);
            }

            public override void Fail(Exception ex)
            {
                _task.TrySetException(ex);
                base.Fail(ex);
            }
        }
    }
}
