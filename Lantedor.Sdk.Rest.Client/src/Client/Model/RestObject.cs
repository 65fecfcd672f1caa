using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model;

/// <summary>
/// Base class for all REST objects.
/// </summary>
public class RestObject : FieldObject, IRestObject
{
    /// <summary>
    /// Maintains the list of relations (sub-collection of items) cache used by the object
    /// </summary>
    private readonly Dictionary<string, RelationTrackerBase> _relations = [];
    /// <summary>
    /// Exposes the live dictionary through a read-only view; LoadFrom copies these entries, so two
    /// objects can end up sharing the same tracker instances.
    /// </summary>
    public IReadOnlyDictionary<string, RelationTrackerBase> Relations => _relations;

    public string BaseUri { get; protected set; }

    public ISecurityCenterClient Client { get; private set; }

    /// <inheritdoc />
    public override bool IsDirty
    {
        get => base.IsDirty;
        set
        {
            // The base flag is updated first, so the pruning below runs after the object already
            // reports itself clean.
            base.IsDirty = value;

            // When an object is marked clean, we can remove extra pending operations
            if (value) { return; }

            // Keys are collected and removed only after the scan, because removing from a
            // Dictionary while enumerating it throws.
            List<string> invalidRelations = [];
            lock (_relations)
            {
                foreach (var relation in _relations)
                {
                    // Only relations still holding pending operations are dropped; relations with
                    // nothing queued keep their cached values.
                    if (relation.Value.PendingOperations.Count <= 0) { continue; }

                    invalidRelations.Add(relation.Key);
                    // Any caller still holding this tracker sees it as invalid even though it is
                    // no longer in the cache.
                    relation.Value.IsValid = false;
                }

                foreach (string relation in invalidRelations)
                {
                    _relations.Remove(relation);
                }
            }
        }
    }

    /// <inheritdoc />
    public virtual bool CanExecuteRelations => true;

    /// <inheritdoc />
    public virtual bool CanGet => true;

    public Transaction TransactionContext => Transaction.CurrentTransaction;


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="baseUri"></param>
    public RestObject(string baseUri)
    {
        // The field initializer already creates an empty dictionary, so this replaces it with
        // another empty one before any use.
        _relations = [];
        BaseUri = baseUri;
    }

    /// <summary>
    /// Clears this.Relations.
    /// </summary>
    public void ClearRelations()
    {
        lock (_relations)
        {
            _relations.Clear();
        }
    }

    /// <summary>
    /// Retrieves a previously defined object relation
    /// </summary>
    /// <typeparam name="T">Type of the underlying RelationTracker</typeparam>
    /// <param name="relationId">Name of the relation</param>
    /// <param name="tracker">Tracker instance to specify.  Only called if named relation does not already exist. </param>
    /// <returns></returns>
    /// <remarks>You cannot have two property with the same key.  If a RelationTracker already exists, the existing one will be returned. </remarks>
    public T GetRelation<T>(string relationId, Func<T> tracker) where T : RelationTrackerBase
    {
        lock (_relations)
        {
            // The factory runs only on a miss, so its arguments are ignored when a relation with
            // this id already exists, and the existing tracker is returned even if it was built
            // with different flags.
            if (_relations.ContainsKey(relationId))
            {
                // A cached tracker of a different type under the same id makes this cast throw
                // InvalidCastException.
                return (T)_relations[relationId];
            }

            T newRelation = tracker();
            _relations.Add(relationId, newRelation);
            return newRelation;
        }
    }

    /// <summary>
    /// Retrieves a relationship with another object where the query is returning IFieldObject
    /// </summary>
    /// <typeparam name="T">Type of the json wrapper of the returned object</typeparam>
    /// <typeparam name="U">Type of the object representing the collection item being returned</typeparam>
    /// <param name="relationId">Name of the relation being queried</param>
    /// <param name="elementId">Name of the element in the response representing the collection of items</param>
    /// <param name="readOnly"></param>
    /// <param name="allowValueUpdate"> </param>
    /// <param name="useCache">False to read the relation again rather than reuse the one already read</param>
    /// <returns></returns>
    public async Task<ObservableCollection<U>> GetFieldObjectRelationAsync<T, U>(string relationId, string elementId, bool readOnly = false, bool allowValueUpdate = false, bool useCache = true)
            where T : FieldObject, new()
            where U : class, IFieldObject
    {
        // Without the cache, the relation is read again from the server.
        if (!useCache) ResetRelation(relationId);
        var relationTracker = GetRelation(relationId, () => new RelationFieldObjectTracker<T, U>(this, relationId, elementId, readOnly, allowValueUpdate));

        // Outside a transaction the value is fetched now; inside one the read is queued and null
        // is returned, so callers must read the result after the transaction runs.
        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return null;
    }

    /// <summary>
    /// Retrieves a relationship with another object where the query is returning IFieldObject
    /// </summary>
    /// <param name="relationId">Name of the relation being queried</param>
    /// <param name="elementId">Name of the element in the response representing the collection of items</param>
    /// <param name="readOnly">Flag indicating the content of the relation should be locked as ReadyOnly</param>
    /// <param name="allowValueUpdate">Flag allowing indirect value to be updated by mutating this collection</param>
    /// <returns>Collection of element JObject.  If the collection is allowed to be deleted, the content will be READ-ONLY</returns>
    public async Task<ObservableCollection<JObject>> GetJObjectRelationAsync(string relationId, string elementId, bool readOnly, bool allowValueUpdate)
    {
        var relationTracker = GetRelation(relationId, () => new RelationJObjectTracker(this, relationId, elementId, readOnly, allowValueUpdate));
        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return null;
    }

    /// <summary>
    /// Retrieves a relationship with another object where the query is returning IEntity
    /// </summary>
    /// <param name="relationId">Name of the relation being queried</param>
    /// <param name="itemKey">Name of the element in the response representing the collection of items</param>
    /// <param name="readOnly">Flag indicating the content of the relation should be locked as ReadyOnly</param>
    /// <param name="query"></param>
    /// <returns></returns>
    public virtual async Task<ObservableCollection<IEntity>> GetGuidRelationAsync(string relationId, string itemKey, bool readOnly, IQueryFilter query)
    {
        // The tracker is built up front because its combined relation-and-filter key is the cache
        // key, so the same relation with another filter gets its own entry. The fresh instance is
        // discarded when that key is already cached.
        RelationGuidTracker relationTracker = new RelationGuidTracker(Client, this, relationId, itemKey, readOnly, query);
        relationTracker = GetRelation(relationTracker.RelationAndFilter, () => relationTracker);

        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return null;
    }

    /// <summary>
    /// Retrieves a relationship with another object where the query is returning instances of type T
    /// </summary>
    /// <param name="relationId">Name of the relation being queried</param>
    /// <param name="itemKey">Name of the element in the response representing the collection of items</param>
    /// <param name="readOnly">Flag indicating the content of the relation should be locked as ReadyOnly</param>
    /// <param name="query"></param>
    /// <typeparam name="T">User defined type representing the returned collection member</typeparam>
    /// <returns></returns>
    public async Task<ObservableCollection<IEntity>> GetGuidTemplateRelationAsync<T>(string relationId, string itemKey, bool readOnly, QueryFilter query)
            where T : class, IEntity
    {
        RelationGuidTemplateTracker<T> relationTracker = new RelationGuidTemplateTracker<T>(Client, this, relationId, itemKey, readOnly, query);
        relationTracker = GetRelation(relationTracker.RelationAndFilter, () => relationTracker);

        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return null;
    }

    /// <summary>
    /// Resets the relationship with another object
    /// </summary>
    /// <param name="relationId">Name of the relation being changed</param>
    public void ResetRelation(string relationId)
    {
        // Like the other accessors, this call takes the lock on the relations dictionary.
        lock (_relations)
        {
            _relations.Remove(relationId);
        }
    }

    /// <summary>
    /// Updates the data corresponding to a relation
    /// </summary>
    /// <param name="relationId">Name of the relation we want to update</param>
    /// <param name="verb">register, delete</param>
    /// <param name="body">JSON receptacle</param>
    /// <returns></returns>
    public async Task<IRestResponse> UpdateDataRelationAsync(string relationId, string verb, JObject body)
    {
        IRestResponse result = await ExecuteRequestTransactionAsync(relationId, verb, body).ConfigureAwait(false);
        // Only 200 and 201 evict the cached relation so the next read refetches it. Under a
        // transaction the placeholder response is returned, and its status decides whether the
        // cache is kept.
        if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created)
        {
            ResetRelation(relationId);
        }

        return result;
    }
    public Task<U> UpdateDataRelation2Async<T, U>(string relationId, string verb, bool updateSupported = false, U value = null) where T : FieldObject, new() where U : class, IFieldObject
    {
        var relationTracker = GetRelation(relationId, () => new RelationSimpleFieldObjectTracker<T, U>(this, relationId, updateSupported));
        // The operation is recorded on the tracker synchronously and nothing is sent here; the
        // completed task only wraps the tracker's result.
        return Task.FromResult(relationTracker.AddOperation(verb, value));
    }

    public async Task<U> GetDataRelationAsync<T, U>(string relationId, bool updateSupported = false, bool useCache = true) where T : FieldObject, new() where U : class, IFieldObject
    {
        if (!useCache) ResetRelation(relationId);
        var relationTracker = GetRelation(relationId, () => new RelationSimpleFieldObjectTracker<T, U>(this, relationId, updateSupported));
        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return null;
    }

    /// <summary>
    /// Within a transaction this returns default(T), for example 0 or false, which cannot be told
    /// apart from a real value.
    /// </summary>
    public async Task<T> GetDataRelationAsync<T>(string relationId, string fieldId) where T : struct
    {
        var relationTracker = GetRelation(relationId, () => new RelationObjectTracker<T>(this, relationId, fieldId));
        if (TransactionContext == null)
        {
            return await relationTracker.GetValueAsync().ConfigureAwait(false);
        }

        await relationTracker.PushTransactionAsync(TransactionContext).ConfigureAwait(false);
        return default;
    }

    /// <summary>
    /// Executes a request as part of the relation with the object
    /// </summary>
    /// <param name="uri">url to invoke on the server</param>
    /// <param name="verb">Query verb (GET, POST, ...)</param>
    /// <param name="body">Data transmitted in the body</param>
    /// <param name="token">Request cancellation</param>
    /// <returns>Relation data</returns>
    public virtual Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? token = default)
    {
        // The relative uri is appended after a slash, so "v2" plus "entity" gives "v2/entity"; uri
        // should not start with a slash.
        uri = $"{BaseUri}/{uri}";
        // Client is set only by Load or LoadFrom, so calling this before either throws
        // NullReferenceException.
        return Client.Rest.ExecuteRequestAsync(uri, verb, body, token, null);
    }

    public virtual async Task<T> ExecuteRequestTransactionAsync<T>(string uri, string verb, JContainer body, Func<IRestResponse, Task<T>> responseHandler, CancellationToken? token = null)
    {
        if (TransactionContext == null)
        {
            IRestResponse response = await ExecuteRequestAsync(uri, verb, body?.ToString(), token).ConfigureAwait(false);
            return await responseHandler(response);
        }

        // The queued operation stores the full uri and keeps the body as JSON. The handler runs
        // when the transaction executes, and the caller receives default(T) now.
        TransactionContext.AddTransactionOperation($"{BaseUri}/{uri}", verb, body, responseHandler);
        return default;
    }

    public virtual async Task<IRestResponse> ExecuteRequestTransactionAsync(string operation, string verb, JObject body)
    {
        Task<IRestResponse> responseHandler(IRestResponse response) => Task.FromResult(response);

        if (TransactionContext == null)
        {
            IRestResponse response = await ExecuteRequestAsync(operation, verb, body?.ToString()).ConfigureAwait(false);
            return await responseHandler(response);
        }

        TransactionContext.AddTransactionOperation($"{BaseUri}/{operation}", verb, body, responseHandler);
        // Inside a transaction a fresh empty response is returned rather than null, so callers
        // that read StatusCode do not fail.
        return new RestResponse();
    }

    /// <summary>
    /// Loads object content from the specified JSON configuration
    /// </summary>
    /// <param name="rest">Connection to associate with the object</param>
    /// <param name="config">Configuration data</param>
    public virtual void Load(ISecurityCenterClient rest, JObject config)
    {
        // The client is assigned before the fields are parsed, so anything reached from LoadFields
        // already sees the connection.
        Client = rest;
        LoadFields(config);
    }

    /// <summary>
    /// Changes the content of the object with the values from the specified source object
    /// </summary>
    /// <param name="source">Source object to retrieve the values from</param>
    public void LoadFrom(IRestObject source)
    {
        Client = source.Client;
        lock (_relations)
        {
            // Existing relations are discarded and replaced by the source's tracker instances, not
            // copies.
            _relations.Clear();
            foreach (KeyValuePair<string, RelationTrackerBase> entry in source.Relations)
            {
                _relations.Add(entry.Key, entry.Value);
            }
        }

        // Relations are copied before the base fields are; the base LoadFrom runs after the lock
        // is released.
        base.LoadFrom(source);
    }

    /// <summary>
    /// Apply currently detected changes on all object properties
    /// </summary>
    /// <param name="transaction"></param>
    public void AddPendingOperation(IRestTransaction transaction)
    {
        lock (_relations)
        {
            foreach (RelationTrackerBase relation in _relations.Values)
            {
                // Every cached relation contributes its detected changes to the given transaction
                // while the lock is held.
                relation.AddPendingOperation(transaction);
            }
        }
    }

}
