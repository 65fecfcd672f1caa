/*
 * Declares fetching of one or many entities of a caller-chosen IEntity type, by id, by
 * IEntityQuery or by IRootEntitiesQuery, with optional cancellation. It also declares factories
 * for cache monitor, prefetcher and existence-check helpers. DefaultFields is a settable
 * FieldList.
 */
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityGetter : IRestObjectGetter, ITransactionable, IRestService, ISecurityCenterService
    {
        FieldList DefaultFields { get; set; }

        /// <summary>
        /// Returns an IEntityCacheTask. The prefetcher below uses the same debounce default of 1000
        /// but a lower maximum of 3000 instead of 10000.
        /// </summary>
        IEntityCacheTask BuildEntityMonitor(int debounce = 1000, int maxDebouce = 10000, FieldList downloadMask = null);

        EntityPrefetcherTask BuildPrefetcher(int debounce = 1000, int maxDebouce = 3000);

        EntityExistTask BuildEntityExistTask(int lifeTime);

        Task<T> GetEntityAsync<T>(Guid id, params string[] fields) where T : class, IEntity;
        /// <summary>
        /// The token is a nullable CancellationToken defaulting to null, and fields stays a params
        /// array after it.
        /// </summary>
        Task<T> GetEntityAsync<T>(Guid id, CancellationToken? token = null, params string[] fields) where T : class, IEntity;

        Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, params string[] fields) where T : class, IEntity;
        Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, CancellationToken? token = null, params string[] fields) where T : class, IEntity;
        Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, FieldList fields, CancellationToken? token = null) where T : class, IEntity;

        Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query) where T : class, IEntity;
        Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query, CancellationToken? token = null) where T : class, IEntity;
        /// <summary>
        /// scaleMode and pageSize have no defaults here. subQueryCompleted is an optional callback
        /// that receives an IRestResponse and returns a Task, so implementers can await it.
        /// </summary>
        Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query, bool scaleMode, int pageSize, System.Func<IRestResponse, Task> subQueryCompleted = null, CancellationToken? token = null) where T : class, IEntity;
        Task<List<T>> GetEntitiesAsync<T>(IRootEntitiesQuery query, CancellationToken? token = null) where T : class, IEntity;
    }
}
