/*
 * Declares a disposable store of IEntity objects keyed by Guid. Callers add or fetch entities and
 * register async callbacks for field, relation or whole-entity changes, removals and events. They
 * also set how long entries stay.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IEntityCacheTask : IDisposable
    {
        bool IsDisposed { get; }

        /// <summary>
        /// T must be a reference type implementing IEntity, and addToFilter defaults to true, the
        /// same default as GetEntityAsync and GetEntitiesAsync.
        /// </summary>
        Task AddEntitiesAsync<T>(IEnumerable<T> entitiesToAdd, bool addToFilter = true) where T : class, IEntity;

        void AddEntityTypeMask(string type, IFieldList fields);

        Task ClearAllDetectionAsync(Guid id);

        Task<bool> ContainsEntityAsync(Guid id);

        /// <summary>
        /// validFlags is unsigned. The comparer answers with a Task&lt;bool&gt; over two IEntity
        /// values, while the modify callback only returns a Task.
        /// </summary>
        Task<Guid> DetectChangeAsync(Guid id, uint validFlags, Func<IEntity, IEntity, Task<bool>> comparer, Func<IEntity, IEntity, Task> toBeCalledOnModify);

        Task DetectEntityEventAsync(Guid id, IEnumerable<string> eventTypes, Func<IEventBase, Task> toBeCalledOnEvent);

        Task DetectEntityEventAsync(Guid id, string eventType, Func<IEventBase, Task> toBeCalledOnEvent);

        Task DetectEntityRemovedAsync(Guid id, Func<Guid, Task> toBeCalledOnDelete);

        /// <summary>
        /// Takes an expression tree rather than a value, so the member being read can be recovered
        /// from it, and the modify callback may be left out.
        /// </summary>
        Task<Guid> DetectFieldChangeAsync(Expression<Func<string>> expr, Func<IEntity, string, string, Task> toBeCalledOnModify = null);

        Task<Guid> DetectFieldChangeAsync<T>(Expression<Func<T>> expr, Func<IEntity, T, T, Task> toBeCalledOnModify = null) where T : new();

        Task<Guid> DetectRelationChangeAsync<KnownType>(Expression<Func<KnownType>> expression, Func<IEntity, IEntity, Task<bool>> comparer, Func<IEntity, IEntity, Task> toBeCalledOnModify);

        Task<List<IEntity>> GetAllCachedEntitiesAsync();

        /// <summary>
        /// fields is a params array placed after addToFilter, so passing field names by position
        /// also requires passing addToFilter.
        /// </summary>
        Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, bool addToFilter = true, params string[] fields) where T : class, IEntity;

        Task<T> GetEntityAsync<T>(Guid id, bool addToFilter = true) where T : class, IEntity;

        Task ReEvaluateCachedEntitiesAsync();

        Task RemoveCachedEntityAsync(Guid id);

        Task ResetAsync();

        Task SetEntitiesCacheLifetimeAsync(IEnumerable<Guid> ids, TimeSpan ts, bool addToFilter, bool clearRelationOnly);

        Task SetEntityCacheLifetimeAsync(Guid id, TimeSpan ts, bool addToFilter, bool clearRelationOnly);
    }
}
