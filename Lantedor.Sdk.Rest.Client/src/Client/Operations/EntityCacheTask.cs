using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Operations
{
    /// <summary>
    /// Class object that include anti flood system and entity caching to SecurityCenterClient
    /// Include a detection system who will invalidate the cache and send events if detected on it.
    /// Also include cache management (flush, delete element)
    /// For watcher use only (register to events)
    /// </summary>
    public class EntityCacheTask : IEntityCacheTask, IDisposable
    {
        /// <summary>
        /// Represent a flag change notification
        /// </summary>
        private class ModificationHandler
        {
            /// <summary>
            /// Unique Id to identify the handler
            /// </summary>
            public Guid Id { get; private set; } = Guid.NewGuid();

            /// <summary>
            /// The valid flag to detect
            /// </summary>
            public uint ValidFlags { get; private set; }

            /// <summary>
            /// The value comparer
            /// </summary>
            public Func<IEntity, IEntity, Task<bool>> Comparer { get; private set; }

            /// <summary>
            /// The code to invoke if the handler is activated
            /// </summary>
            public Func<IEntity, IEntity, Task> Action { get; private set; }

            /// <summary>
            /// Default constructor
            /// </summary>
            /// <param name="validFlags"></param>
            /// <param name="comparer"></param>
            /// <param name="action"></param>
            public ModificationHandler(uint validFlags, Func<IEntity, IEntity, Task<bool>> comparer, Func<IEntity, IEntity, Task> action)
            {
                Comparer = comparer;
                Action = action;
                ValidFlags = validFlags;
            }
        }

        /// <summary>
        /// Represent a cached entity with notifications
        /// </summary>
        private class CachedEntity : IDisposable
        {
            /// <summary>
            /// Return the entity
            /// </summary>
            public IEntity Entity { get; set; }

            /// <summary>
            /// List of the change notification attach to this entity
            /// </summary>
            public List<ModificationHandler> ModificationHandlers { get; private set; } = new List<ModificationHandler>();

            /// <summary>
            /// List of the deletion notification attach to this entity
            /// </summary>
            public List<Func<Guid, Task>> DeleteHandlers { get; private set; } = new List<Func<Guid, Task>>();

            /// <summary>
            /// List of the event notification attach to this entity : key=Type of event, value= handler
            /// </summary>
            public Dictionary<string, List<Func<EventBase, Task>>> EventHandlers { get; private set; } = new Dictionary<string, List<Func<EventBase, Task>>>();

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="entity"></param>
            public CachedEntity(IEntity entity)
            {
                Entity = entity;
            }

            /// <summary>
            /// Dispose all notifications
            /// </summary>
            public void Dispose()
            {
                ModificationHandlers?.Clear();
                DeleteHandlers?.Clear();
                EventHandlers?.Clear();
            }
        }

        /// <summary>
        /// Class used to refresh entity cache
        /// </summary>
        private class RefreshEntity
        {
            public Guid Id { get; set; }
            public bool ClearRelationOnly { get; set; }
            public Timer Timer { get; set; }

            public RefreshEntity(Guid id, bool clearRelationOnly, Timer timer)
            {
                Id = id;
                ClearRelationOnly = clearRelationOnly;
                Timer = timer;
            }
        }

        /// <summary>
        /// List of invalidated entities (Type, Modified fields)
        /// </summary>
        private Dictionary<Guid, uint> _invalidatedEntities = new Dictionary<Guid, uint>(FairGuidComparer.Default);

        /// <summary>
        /// SecurityCenter client to use
        /// </summary>
        private ISecurityCenterClient _client;

        /// <summary>
        /// Cached managed
        /// </summary>
        private Dictionary<Guid, CachedEntity> _cache = new Dictionary<Guid, CachedEntity>();

        /// <summary>
        /// Event filters to watch events from SDK
        /// </summary>
        private HashSet<Guid> _registeredFilter = new HashSet<Guid>(FairGuidComparer.Default);

        /// <summary>
        /// Timers that launch the task to clear many relations
        /// </summary>
        private Dictionary<Guid, RefreshEntity> _clearRelationDictionary = new Dictionary<Guid, RefreshEntity>();

        /// <summary>
        /// Cache manager threading lock
        /// </summary>
        private SemaphoreSlim _lock = new SemaphoreSlim(1);

        /// <summary>
        /// Debouncer object
        /// </summary>
        private Debouncer _debouncerInvalidate;

        //for thread safety use the concurrent dictionary
        private ConcurrentDictionary<string, FieldList> _entityTypesMask = new ConcurrentDictionary<string, FieldList>();

        private FieldList _defaultDownloadMask;

        /// <summary>
        /// Check if this object is valid and usable
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="debouncePeriod"></param>
        /// <param name="debouncePeriodMax"></param>
        public EntityCacheTask(ISecurityCenterClient client,
                               int debouncePeriod,
                               int debouncePeriodMax,
                               FieldList downloadMask = null)
        {
            _client = client;
            _defaultDownloadMask = downloadMask ?? new FieldList("*");
            _debouncerInvalidate = new Debouncer(discardOnAction: false, async () =>
            {
                await PerformCacheUpdateAsync().ConfigureAwait(false);
            }, debouncePeriod, debouncePeriodMax);

            //construct event anyway
            _client.EntityInvalidated += OnEntityInvalidated;
            _client.EntityRemoved += OnEntityRemoved;
            _client.EventReceived += OnEventReceived;
            _client.LogonStateChanged += OnLogonStateChanged;
        }

        /// <summary>
        /// Add the following entity type to the default download mask default is ("*")
        /// </summary>
        /// <param name="type"></param>
        /// <param name="fields"></param>
        public void AddEntityTypeMask(string type, IFieldList fields)
        {
            // Masks are added to and never removed. A type that is seen for the first time starts
            // from a copy of the default mask.
            if (_entityTypesMask.TryGetValue(type, out FieldList mask))
            {
                mask.AddField(fields.ToArray());
            }
            else
            {
                var maskToAdd = new FieldList(_defaultDownloadMask);
                maskToAdd.AddField(fields.ToArray());
                _entityTypesMask[type] = maskToAdd;
            }
        }

        /// <summary>
        /// Reset cache manager to default state (No entity in it)
        /// don't reset downloadTask status or Timer
        /// </summary>
        /// <returns></returns>
        public async Task ResetAsync()
        {
            var tempClient = _client;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                // Server filters are removed only while logged on. The local filter set is cleared
                // in either case.
                if (tempClient?.IsLoggedOn ?? false)
                {
                    (tempClient as IStreamEventSource)?.RemoveFromSignalRFilterAsync(_registeredFilter).FireAndForget();
                }
                _registeredFilter.Clear();


                foreach (var entity in _cache.Values)
                {
                    entity.Dispose();
                }

                _cache.Clear();

                foreach (var relation in _clearRelationDictionary.Values)
                {
                    relation.Timer.Dispose();
                }
                _clearRelationDictionary.Clear();

                // _invalidatedEntities is guarded by its own monitor because the debouncer
                // callback reads it without the semaphore.
                lock (_invalidatedEntities)
                {
                    _invalidatedEntities.Clear();
                }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Clear data and notifications from a cached entity
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task RemoveCachedEntityAsync(Guid id)
        {
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);

                if (_cache.TryGetValue(id, out CachedEntity entity))
                {
                    _cache.Remove(id);
                    entity.Dispose();
                }

                if (_clearRelationDictionary.TryGetValue(id, out RefreshEntity re))
                {
                    re.Timer.Dispose();
                    _clearRelationDictionary.Remove(id);
                }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Check if a given entity is already stored in cache manager
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> ContainsEntityAsync(Guid id)
        {
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);

                return _cache.ContainsKey(id);
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Get an entity from cache manager
        /// If the entity isn't already managed, we download it from server
        /// If the entity can't be found, return null
        /// Be careful cache manager can return inherited type from the one ask to if entities are inherited
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<T> GetEntityAsync<T>(Guid id, bool addToFilter = true)
            where T : class, IEntity
        {
            var entities = await GetEntitiesAsync<T>(new List<Guid>() { id }, addToFilter).ConfigureAwait(false);

            return entities.FirstOrDefault();
        }

        /// <summary>
        /// Add already download entities to manager for future usage
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitiesToAdd"></param>
        /// <returns></returns>
        public virtual async Task AddEntitiesAsync<T>(IEnumerable<T> entitiesToAdd, bool addToFilter = true)
            where T : class, IEntity
        {
            EventFilter filter = null;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (IsDisposed == true)
                    return;

                if (entitiesToAdd != null)
                {
                    foreach (var nonCachedEntity in entitiesToAdd)
                    {
                        // Entities that are already cached are kept as they are. A new copy of an
                        // entity never replaces the cached instance or its handlers.
                        if (!_cache.ContainsKey(nonCachedEntity.Id))
                        {
                            _cache.Add(nonCachedEntity.Id, new CachedEntity(nonCachedEntity));
                        }
                    }
                }
            }
            finally
            {
                _lock.Release();
            }

            // The filter is registered with every given id, including ids that were already
            // cached, and only after the lock has been released.
            if (addToFilter && entitiesToAdd != null && entitiesToAdd.Count() > 0)
            {
                filter = new EventFilter();
                foreach (var nonCachedEntity in entitiesToAdd)
                {
                    filter.Entities.Add(nonCachedEntity.Id);
                }
            }

            if (filter != null)
                await AddFilterToSignalRAsync(filter);
        }

        /// <summary>
        /// Return all the valid entities asked by id
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public virtual async Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, bool addToFilter = true, params string[] fields)
            where T : class, IEntity
        {
            var entities = new List<T>();
            var nonCachedEntityIds = new List<Guid>();
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (IsDisposed == true)
                    return entities;

                foreach (var id in ids)
                {
                    if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                    {
                        //either it's the same type and we return the cached instance (highly probable)
                        if (cacheEntity.Entity is T castedEntity)
                        {
                            entities.Add(castedEntity);
                        }
                        else
                        {
                            //or it is somehow one of his inherited type
                            T newEntityToCopy = (_client as IEntityUpdater)!.CreateEntityModel<T>();

                            //if it's not an entity type and we want data from a specific inherited type
                            if (newEntityToCopy.GetType() != typeof(Entity) &&
                                //if the new entity has the entity type field, and the found entity is not the same 
                                newEntityToCopy.HasField(nameof(Entity.EntityType)) &&
                                string.Equals(newEntityToCopy.EntityType, cacheEntity.Entity.EntityType,StringComparison.InvariantCultureIgnoreCase)==false)
                            {
                                //if the found entity is from a different inherited type => discard it need a server query 
                                //for a new insertion later
                                continue;
                            }

                            //load the non common field as part of the abstract type 
                            newEntityToCopy.LoadFrom(cacheEntity.Entity);
                            entities.Add(newEntityToCopy);
                        }
                    }
                    else
                    {
                        nonCachedEntityIds.Add(id);
                    }
                }
            }
            finally
            {
                _lock.Release();
            }

            if (nonCachedEntityIds.Count > 0)
            {
                List<T> nonCachedEntities;
                //on a specific set of fields, just download that set of fields for specified entities via a querty 
                //or if the default mask was changed (or is empty) just download that field for those entites
                //else download entities by type with the type mask
                if (fields.Length > 0 ||
                    _entityTypesMask.Count == 0)
                {
                    var fieldsToDownload = new FieldList(_defaultDownloadMask);
                    fieldsToDownload.AddField(fields);
                    var query = new EntityQuery();
                    foreach (var id in nonCachedEntityIds)
                    {
                        query.Guids.Add(id);
                    }
                    fieldsToDownload.Fields.ForEach(x => query.Fields.Add(x));

                    nonCachedEntities = await (_client as IEntityGetter)!.GetEntitiesAsync<T>(query).ConfigureAwait(false);
                }
                else
                {

                    nonCachedEntities = await GetEntitiesFromTypeMaskAsync<T>(nonCachedEntityIds).ConfigureAwait(false);

                }

                // Downloaded entities are added before they are returned, so any concurrent
                // duplicates are ignored rather than overwriting the cache.
                await AddEntitiesAsync(nonCachedEntities, addToFilter).ConfigureAwait(false);

                if (nonCachedEntities != null)
                {
                    foreach (var nonCachedEntity in nonCachedEntities)
                    {
                        entities.Add(nonCachedEntity);
                    }
                }
            }

            return entities;
        }

        /// <summary>
        /// Return all entities managed by cache task
        /// </summary>
        /// <returns></returns>
        public async Task<List<IEntity>> GetAllCachedEntitiesAsync()
        {
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                return _cache.Values.Select(x => x.Entity).ToList();
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// This method set a period refresh (for entity being loaded with only relation [clearRelationOnly=true])
        /// Use for entity that you don't keep track of their change but that still need to be up2date
        /// Default refresh is disable at the creation of a cache entity
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ts"></param>
        /// <param name="addToFilter"></param>
        /// <returns></returns>
        public Task SetEntityCacheLifetimeAsync(Guid id, TimeSpan ts, bool addToFilter, bool clearRelationOnly)
        {
            return SetEntitiesCacheLifetimeAsync(new List<Guid>() { id }, ts, addToFilter, clearRelationOnly);
        }

        /// <summary>
        /// This method set a period refresh (for entity being loaded with only relation [clearRelationOnly=true])
        /// Use for entity that you don't keep track of their change but that still need to be up2date
        /// Default refresh is disable at the creation of a cache entity
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="ts"></param>
        /// <param name="addToFilter"></param>
        /// <returns></returns>
        public async Task SetEntitiesCacheLifetimeAsync(IEnumerable<Guid> ids, TimeSpan ts, bool addToFilter, bool clearRelationOnly)
        {
            // Only ids that are not yet cached are downloaded by GetEntitiesAsync. Timers are
            // created for every entity it returns, cached or downloaded.
            var entities = await GetEntitiesAsync<IEntity>(ids.ToList(), addToFilter).ConfigureAwait(false);

            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (IsDisposed == true)
                    return;

                foreach (var entity in entities)
                {
                    if (_clearRelationDictionary.TryGetValue(entity.Id, out RefreshEntity re))
                    {
                        re.Timer.Dispose();
                        _clearRelationDictionary.Remove(entity.Id);
                    }
                    // The same interval is used for the first run and for each repeat, in
                    // milliseconds truncated to int. A timer that is already registered for the
                    // entity is disposed first, so each entity has at most one refresh timer.
                    var timer = new Timer(ClearRelations, entity.Id, (int)ts.TotalMilliseconds, (int)ts.TotalMilliseconds);
                    _clearRelationDictionary.Add(entity.Id, new RefreshEntity(entity.Id, clearRelationOnly, timer));
                }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity has one of the specified field updated
        /// you need to specify all flags required for a given comparer.
        /// ex: boolean toggled between true/false, object arrived from server will always be new.
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expr"></param>
        /// <param name="toBeCalledOnModify"></param>
        /// <returns>A notification id, use to later clear the change notification</returns>
        public Task<Guid> DetectFieldChangeAsync<T>(Expression<Func<T>> expr,
            Func<IEntity, T, T, Task> toBeCalledOnModify = null)
            where T : new()
        {
            CheckRestClientStatus();
            GetFieldInfo(expr, out Guid id, out string fieldName, out uint validFlags);
            Func<IEntity, IEntity, Task<bool>> comparer = (orignalEntity, newEntity) =>
               {
                   var oldValue = orignalEntity.GetField<T>(fieldName);
                   var newValue = newEntity.GetField<T>(fieldName);
                   bool same = EqualityComparer<T>.Default.Equals(oldValue, newValue);

                   return Task.FromResult(same);
               };
            // The callback receives the new entity first, then the new value and the old value.
            // Without a callback only an invalidation sniffer is set up.
            return toBeCalledOnModify != null
                ? DetectChangeAsync(id, validFlags, comparer, (newEntity, oldEntity) => toBeCalledOnModify(newEntity, newEntity.GetField<T>(fieldName), oldEntity.GetField<T>(fieldName)))
                : SetupInvalidateSniffer(id, validFlags, comparer);
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity has one of the specified field updated
        /// you need to specify all flags required for a given comparer.
        /// ex: boolean toggled between true/false, object arrived from server will always be new.
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// </summary>
        /// <param name="expr"></param>
        /// <param name="toBeCalledOnModify"></param>
        /// <returns>A notification id, use to later clear the change notification</returns>
        public Task<Guid> DetectFieldChangeAsync(Expression<Func<string>> expr,
            Func<IEntity, string, string, Task> toBeCalledOnModify = null)
        {
            CheckRestClientStatus();
            GetFieldInfo(expr, out Guid id, out string fieldName, out uint validFlags);
            Func<IEntity, IEntity, Task<bool>> comparer = (orignalEntity, newEntity) =>
            {
                var oldValue = orignalEntity.GetField(fieldName);
                var newValue = newEntity.GetField(fieldName);
                bool same = oldValue == newValue;

                return Task.FromResult(same);
            };
            return toBeCalledOnModify != null
                ? DetectChangeAsync(id, validFlags, comparer, (newEntity, oldEntity) => toBeCalledOnModify(newEntity, newEntity.GetField(fieldName), oldEntity.GetField(fieldName)))
                : SetupInvalidateSniffer(id, validFlags, comparer);
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity has a relation change
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// </summary>
        /// <typeparam name="KnownType"></typeparam>
        /// <param name="expression"></param>
        /// <param name="comparer"></param>
        /// <param name="toBeCalledOnModify"></param>
        /// <returns>A notification id, use to later clear the change notification</returns>
        public Task<Guid> DetectRelationChangeAsync<KnownType>(Expression<Func<KnownType>> expression, Func<IEntity, IEntity, Task<bool>> comparer, Func<IEntity, IEntity, Task> toBeCalledOnModify)
        {
            CheckRestClientStatus();

            //Find the field info
            var body = (MethodCallExpression)expression.Body;
            var method = body.Method;
            var mcParams = body.Object as MemberExpression;
            var constantParams = mcParams.Expression as ConstantExpression;
            var parentEntity = constantParams.Value;
            var fieldInfo = mcParams.Member as FieldInfo;
            IEntity entity = (IEntity)fieldInfo.GetValue(parentEntity);

            Guid id = entity.Id;

            //Find the valid flags attribute
            FieldValidFlagsAttribute[] attributes = (FieldValidFlagsAttribute[])method.GetCustomAttributes(typeof(FieldValidFlagsAttribute), false);
            if (attributes == null || attributes.Length == 0)
            {
                throw new Exception("Your relation doesn't have the FieldValidFlagsAttribute");
            }

            var validFlags = attributes[0].ValidFlags;

            return DetectChangeAsync(id, validFlags, comparer, toBeCalledOnModify);
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity is removed from the system
        /// Be aware that this will silently retrieve the entity from the server if it doesn't exist in the cache manager
        /// the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// </summary>
        /// <param name="id"></param>
        /// <param name="toBeCalledOnDelete"></param>
        /// <returns></returns>
        public async Task DetectEntityRemovedAsync(Guid id, Func<Guid, Task> toBeCalledOnDelete)
        {
            CheckRestClientStatus();

            // The cache is read without the lock. If the entity is still not cached after the
            // download, this method throws.
            if (_cache.ContainsKey(id) == false)
            {
                await GetEntityAsync<IEntity>(id).ConfigureAwait(false);
            }

            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);

                if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                {
                    cacheEntity.DeleteHandlers.Add(toBeCalledOnDelete);
                    return;
                }
            }
            finally
            {
                _lock.Release();
            }

            throw new Exception("Entity cache element not found");
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity produce the specified event
        /// manage multiple event type
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// this will current our LantedorEvent Filter
        /// </summary>
        /// <param name="id"></param>
        /// <param name="eventTypes"></param>
        /// <param name="toBeCalledOnEvent"></param>
        /// <returns></returns>
        public async Task DetectEntityEventAsync(Guid id, IEnumerable<string> eventTypes, Func<IEventBase, Task> toBeCalledOnEvent)
        {
            CheckRestClientStatus();

            foreach (var eventType in eventTypes)
            {
                await DetectEntityEventAsync(id, eventType, toBeCalledOnEvent).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Call an asynchronous delegate when the specified entity produce the specified event
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// this will current our LantedorEvent Filter
        /// </summary>
        /// <param name="id"></param>
        /// <param name="eventType"></param>
        /// <param name="toBeCalledOnEvent"></param>
        /// <returns></returns>
        public async Task DetectEntityEventAsync(Guid id, string eventType, Func<IEventBase, Task> toBeCalledOnEvent)
        {
            CheckRestClientStatus();

            // The event filter is added by event type only, not by entity. Events from other
            // entities are dropped in OnEventReceived because no handler is found for them.
            if (_cache.ContainsKey(id) == false)
            {
                await GetEntityAsync<IEntity>(id).ConfigureAwait(false);
            }

            EventFilter filter = null;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (IsDisposed == true)
                    return;

                if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                {
                    if (!cacheEntity.EventHandlers.TryGetValue(eventType, out List<Func<EventBase, Task>> handlers))
                    {
                        handlers = new List<Func<EventBase, Task>>();
                        cacheEntity.EventHandlers.Add(eventType, handlers);
                    }

                    handlers.Add(toBeCalledOnEvent);

                    filter = new EventFilter();
                    filter.EventTypes.Add(eventType);
                }
            }
            finally
            {
                _lock.Release();
            }

            if (filter != null)
            {
                await AddFilterToSignalRAsync(filter);
                return;
            }

            throw new Exception("Entity cache element not found");
        }

        /// <summary>
        /// Call an asynchronous delegate when one of the field specified as valid by validFlags is updated
        /// you need to specify all flags required for a given comparer.
        /// ex: boolean toggled between true/false, object arrived from server will always be new.
        /// Be aware that the delegate will be called from a thread different from the main one, to avoid deadlock use Task.Run(()=>{})
        /// </summary>
        /// <param name="id"></param>
        /// <param name="validFlags"></param>
        /// <param name="comparer"></param>
        /// <param name="toBeCalledOnModify"></param>
        /// <returns></returns>
        public async Task<Guid> DetectChangeAsync(Guid id, uint validFlags, Func<IEntity, IEntity, Task<bool>> comparer, Func<IEntity, IEntity, Task> toBeCalledOnModify)
        {
            CheckRestClientStatus();

            // This check reads the cache outside the lock. The entity is downloaded first, then
            // looked up again under the lock, and the call throws if the server did not return it.
            if (_cache.ContainsKey(id) == false)
            {
                await GetEntityAsync<IEntity>(id);
            }

            Func<Task> callTheOutside = null;
            ModificationHandler handler = null;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                {
                    handler = new ModificationHandler(validFlags, comparer, toBeCalledOnModify);
                    cacheEntity.ModificationHandlers.Add(handler);
                    //in case the entity doesn't change and we don't get any notification
                    callTheOutside = async () =>
                    {
                        try
                        {
                            if (comparer != null)
                                await comparer(cacheEntity.Entity, cacheEntity.Entity).ConfigureAwait(false);
                        }
                        catch (Exception) { }
                    };
                }
            }
            finally
            {
                _lock.Release();
            }

            // The initial comparer call happens after the semaphore is released, so a comparer
            // that calls back into this cache does not deadlock.
            if (callTheOutside != null)
                await callTheOutside().ConfigureAwait(false);

            if (handler != null)
            {
                return handler.Id;
            }

            throw new Exception("Entity cache element not found");
        }

        /// <summary>
        /// Remove all notifications registered on that entity
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task ClearAllDetectionAsync(Guid id)
        {
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);

                if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                {
                    cacheEntity.ModificationHandlers.Clear();
                    cacheEntity.DeleteHandlers.Clear();
                    cacheEntity.EventHandlers.Clear();
                }
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Perform an invalidation of all cached element to force their update
        /// </summary>
        /// <returns></returns>
        public async Task ReEvaluateCachedEntitiesAsync()
        {
            CheckRestClientStatus();

            IEnumerable<CachedEntity> entitiesToVerify;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);

                // This query runs lazily inside the lock below, so it sees the cache as it is
                // under the semaphore.
                var entitiesToRefresh = _cache.Values.Where(x => x.ModificationHandlers.Count != 0);
                entitiesToVerify = _cache.Values.Where(x => x.DeleteHandlers.Count != 0).ToList();

                lock (_invalidatedEntities)
                {
                    foreach (var cachedEntity in entitiesToRefresh)
                    {
                        uint allFlags = 0;
                        // The flags of all handlers are OR-ed together so that a single refresh
                        // checks every watched field, for example 0x1 | 0x4 gives 0x5.
                        cachedEntity.ModificationHandlers.ForEach(x => allFlags |= x.ValidFlags);

                        if (_invalidatedEntities.ContainsKey(cachedEntity.Entity.Id) == false)
                        {
                            _invalidatedEntities.Add(cachedEntity.Entity.Id, allFlags);
                        }
                        else
                        {
                            _invalidatedEntities[cachedEntity.Entity.Id] |= allFlags;
                        }
                    }
                }

                _debouncerInvalidate?.Trigger();
            }
            finally
            {
                _lock.Release();
            }

            //do a server check for deletion detection
            if (entitiesToVerify.Count() > 0 && IsDisposed == false)
            {
                // Deletion is detected by absence: an id that has delete handlers but is missing
                // from this Id-only query is treated as removed.
                var queryResult = await (_client as IEntityGetter)!.GetEntitiesAsync<IEntity>(entitiesToVerify.Select(x => x.Entity.Id), new string[] { nameof(IEntity.Id) });

                foreach (var entity in entitiesToVerify)
                {
                    //no entity means it's been deleted
                    if (queryResult.Any(x => x.Id == entity.Entity.Id) == false)
                    {
                        OnEntityRemoved(this, new EntityRemovedArgs(entity.Entity.Id, entity.Entity.EntityType));
                    }
                }
            }
        }

        /// <summary>
        /// Reset cache manager and unregister to security Center
        /// </summary>
        /// <returns></returns>
        private async Task ResetAndUnregisterSecurityClient()
        {
            if (_client != null)
            {
                _client.EntityInvalidated -= OnEntityInvalidated;
                _client.EntityRemoved -= OnEntityRemoved;
                _client.LogonStateChanged -= OnLogonStateChanged;
                _client.EventReceived -= OnEventReceived;
                // Handlers are detached before the reset so no new notification can repopulate the
                // cache while it is being cleared.
                await ResetAsync();
                _client = null;
            }
        }

        /// <summary>
        /// Check if rest client connection is connected
        /// </summary>
        private void CheckRestClientStatus()
        {
            // No exception is thrown when the client is null, only when the streamer is reported
            // as disconnected.
            if (_client?.ConnectStreamer == false)
            {
                throw new Exception("Client rest isn't connected");
            }
        }

        /// <summary>
        /// retrieve entities based on the type configured in parameters.
        /// C# doesn't allow structured mapping type <->field, thus we need to instantiate one of each type and fetch it from the server
        /// After that group entities by type, apply the corresponding mask to each and perform a transaction queue in order to fetch each type with its mask
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ids"></param>
        /// <returns></returns>
        private async Task<List<T>> GetEntitiesFromTypeMaskAsync<T>(IEnumerable<Guid> ids) where T : class, IEntity
        {

            var entitiesDownloaded = new List<T>();
            //if there's at least one element to download
            if (_entityTypesMask.Count > 0 && IsDisposed == false)
            {
                //Implement type diversification according to _entityTypesMask to download only specific field for specific types
                //Download all entities only with entity type field
                var query = new EntityQuery();
                foreach (var id in ids)
                {
                    query.Guids.Add(id);
                }
                // The first request fetches only EntityType so the ids can be grouped. Each group
                // is then fetched with its type's mask in a single transaction.
                query.Fields.Add(nameof(IEntity.EntityType));

                var entities = await (_client as IEntityGetter)!.GetEntitiesAsync<IEntity>(query).ConfigureAwait(false);

                var groupedEntities = entities.GroupBy(item => item.EntityType);

                //perform an envelope request for all as that could be many type
                using (var transaction = _client.CreateTransaction())
                {
                    //For each group (different type)
                    foreach (var entitiesByGroup in groupedEntities)
                    {
                        var mask = new FieldList(_defaultDownloadMask);
                        //set the common mask
                        if (_entityTypesMask.TryGetValue(entitiesByGroup.Key, out FieldList maskToApplyFromType))
                        {
                            // A type mask already contains the default mask, because
                            // AddEntityTypeMask builds it from that mask.
                            mask = maskToApplyFromType;
                        }

                        await transaction.QueueAsync((_client as IEntityGetter)!.GetEntitiesAsync<T>(entitiesByGroup.Select(x => x.Id), mask.ToArray()), items =>
                        {
                            // Results are added only when the transaction runs, and null items are
                            // dropped.
                            entitiesDownloaded.AddRange(items.Where(item => item != null));
                            return Task.CompletedTask;
                        });
                        if (IsDisposed == true)
                            break;
                    }
                    await transaction.ExecuteAsync();
                }
            }

            return entitiesDownloaded;
        }

        private async Task<Guid> SetupInvalidateSniffer(Guid id, uint validFlags, Func<IEntity, IEntity, Task<bool>> comparer)
        {
            if (_cache.ContainsKey(id) == false)
            {
                await GetEntityAsync<IEntity>(id).ConfigureAwait(false);
            }

            bool setupDetector = false;
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (_cache.TryGetValue(id, out CachedEntity cacheEntity))
                {
                    // Registers a comparer-only handler just once per distinct flag set for an
                    // entity. When a handler with the same flags already exists, Guid.Empty is
                    // returned and no new handler is added.
                    if (cacheEntity.ModificationHandlers.Any(x => x.ValidFlags == validFlags) == false)
                    {
                        setupDetector = true;
                    }
                }
            }
            finally
            {
                _lock.Release();
            }

            if (setupDetector)
            {
                // The action does nothing, but it must not be null, because handlers with a null
                // action are skipped during updates.
                return await DetectChangeAsync(id, validFlags, comparer, (x, y) => Task.CompletedTask).ConfigureAwait(false);
            }

            return Guid.Empty;
        }

        private void GetFieldInfo<T>(Expression<Func<T>> expr, out Guid id, out string name, out uint validFlags) where T : new()
        {
            GetFieldInfo(expr.Body as MemberExpression, out id, out name, out validFlags);
        }

        private void GetFieldInfo(Expression<Func<string>> expr, out Guid id, out string name, out uint validFlags)
        {
            GetFieldInfo(expr.Body as MemberExpression, out id, out name, out validFlags);
        }

        private void GetFieldInfo(MemberExpression mexpr, out Guid id, out string name, out uint validFlags)
        {
            name = string.Empty;
            validFlags = 0;
            id = Guid.Empty;

            // A member expression that is missing or has no member leaves the Guid.Empty id, an
            // empty name and zero flags that were set above.
            if (mexpr == null)
            {
                return;
            }

            //Find the field name
            if (mexpr.Member == null)
            {
                return;
            }
            FieldAttribute[] attributes = (FieldAttribute[])mexpr.Member.GetCustomAttributes(typeof(FieldAttribute), false);
            if (attributes == null || attributes.Length == 0)
            {
                // The server field name comes from FieldAttribute when it is present, and
                // otherwise from the member's own name.
                name = mexpr.Member.Name;
            }
            else
            {
                name = attributes[0].Name;
            }

            //Find the valid flags attribute
            FieldValidFlagsAttribute[] attributes2 = (FieldValidFlagsAttribute[])mexpr.Member.GetCustomAttributes(typeof(FieldValidFlagsAttribute), false);
            if (attributes2 == null || attributes2.Length == 0)
            {
                throw new Exception("Your field doesn't have the FieldValidFlagsAttribute");
            }
            validFlags = attributes2[0].ValidFlags;

            // The expression must have the shape closure.field.Member. If the closure captured the
            // entity itself, the Id is taken from it directly. Otherwise the captured field is
            // read by reflection and cast to IEntity.
            MemberExpression expr2 = (MemberExpression)mexpr.Expression;
            ConstantExpression constantParams = (ConstantExpression)expr2.Expression;
            if (constantParams.Value is IEntity item)
            {
                id = item.Id;
                return;
            }

            var parentEntity = constantParams.Value;

            //Find the guid
            var fieldInfo = expr2.Member as FieldInfo;
            item = (IEntity)fieldInfo.GetValue(parentEntity);
            id = item.Id;
        }

        /// <summary>
        /// Main process to do comparison and call delegate on the cached value
        /// </summary>
        /// <returns></returns>
        private async Task PerformCacheUpdateAsync()
        {
            Dictionary<Guid, Tuple<ModificationHandler, IEntity, IEntity>> toNotify = new Dictionary<Guid, Tuple<ModificationHandler, IEntity, IEntity>>();
            Dictionary<Guid, uint> ids;
            // The pending set is copied and cleared under its own lock, so invalidations that
            // arrive during the download are collected for the next debounced pass instead of
            // being lost.
            lock (_invalidatedEntities)
            {
                ids = new Dictionary<Guid, uint>(_invalidatedEntities);
                _invalidatedEntities.Clear();
            }

            //if there is somehow an update on the same cache and the task is disposed do nothing
            if (ids.Count == 0 || IsDisposed == true)
                return;

            try
            {
                List<IEntity> entities;

                if (_entityTypesMask.Count == 0)
                {
                    entities = await (_client as IEntityGetter)!.GetEntitiesAsync<IEntity>(ids.Keys, _defaultDownloadMask).ConfigureAwait(false);
                }
                else
                {
                    //perform an individual request for each group, they all require different fields to perform the requests, evaluate further how to batch
                    //but with transaction download might work with transaction and query batch (add in transaction checking feature in server)
                    entities = await GetEntitiesFromTypeMaskAsync<IEntity>(ids.Keys).ConfigureAwait(false);
                }
                //Do the comparison
                foreach (var entity in entities)
                {
                    // The cached instance is replaced before any handler runs, so the old entity
                    // is kept here and handed to the comparer and the action. Entities the server
                    // did not return stay cached with their old value and get no notification.
                    IEntity oldEntity;
                    List<ModificationHandler> handlers;
                    try
                    {
                        await _lock.WaitAsync().ConfigureAwait(false);
                        if (!_cache.TryGetValue(entity.Id, out CachedEntity cachedElement))
                            continue;
                        oldEntity = cachedElement.Entity;
                        cachedElement.Entity = entity;
                        handlers = cachedElement.ModificationHandlers.ToList();
                    }
                    finally
                    {
                        _lock.Release();
                    }

                    var invalidatedFlags = ids[entity.Id];
                    //For each handler 
                    foreach (var handler in handlers)
                    {
                        //If it's been already added to the list, do nothing
                        if (handler.Action == null || toNotify.ContainsKey(handler.Id))
                            continue;

                        //Check if the notification contain a modified flags that the handler is subscribed to
                        if ((handler.ValidFlags & invalidatedFlags) != 0)
                        {
                            bool shouldNotify = true;
                            //Check if the value has really changed using the comparer
                            if (handler.Comparer != null)
                                shouldNotify = !await handler.Comparer(entity, oldEntity).ConfigureAwait(false);

                            //If that's the case, put into the notification queue
                            if (shouldNotify)
                                toNotify.Add(handler.Id, new Tuple<ModificationHandler, IEntity, IEntity>(handler, entity, oldEntity));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
            }

            //Do the notification
            foreach (var notify in toNotify.Values)
            {
                try
                {
                    var handler = notify.Item1;
                    await handler.Action(notify.Item2, notify.Item3).ConfigureAwait(false);
                    if (IsDisposed == true)
                        break;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Perform a refresh of entity with 
        /// </summary>
        /// <param name="state"></param>
        private async void ClearRelations(object state)
        {
            try
            {
                Guid id = (Guid)state;
                _clearRelationDictionary.TryGetValue(id, out RefreshEntity re);
                if (re != null)
                {
                    if (_cache.TryGetValue(id, out CachedEntity ce))
                    {
                        // The timer callback runs on a thread-pool thread and reads these
                        // dictionaries without the semaphore. A failed reload is reported as a
                        // warning and does not stop the timer.
                        await ce.Entity.ReloadAsync(re.ClearRelationOnly).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                _client?.DiagnosticManager?.SendTraceAsync("Warning", nameof(EntityCacheTask), "Failed to clear entity relations", e, true).FireAndForget();
            }
        }

        /// <summary>
        /// Add a filter to signalr and register the newly created filter id internally
        /// </summary>
        /// <returns></returns>
        private async Task AddFilterToSignalRAsync(EventFilter filter = null)
        {
            if (IsDisposed == false)
            {
                var tempClient = _client;
                // The filter is registered on the server before the lock is taken. If disposal
                // happened in the meantime, the new filter is removed again so it does not outlive
                // this cache.
                var filterId = await tempClient.AddToSignalRFilterAsync(filter).ConfigureAwait(false);
                try
                {
                    await _lock.WaitAsync().ConfigureAwait(false);
                    if (IsDisposed == true)
                        //so the current filter will get overriden by the removal
                        await tempClient.RemoveFromSignalRFilterAsync(filterId).ConfigureAwait(false);
                    else
                    {
                        // Filter ids are kept so that ResetAsync can remove them all from the
                        // server in one call.
                        if (!_registeredFilter.Contains(filterId))
                            _registeredFilter.Add(filterId);
                    }

                }
                finally
                {
                    _lock.Release();
                }
            }
        }

        #region Delegate functions
        /// <summary>
        /// Entity removed detected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnEntityRemoved(object sender, EntityRemovedArgs e)
        {
            try
            {
                var removed = new List<CachedEntity>();
                //remove the entity
                try
                {
                    await _lock.WaitAsync().ConfigureAwait(false);

                    if (_cache.TryGetValue(e.Id, out CachedEntity cachedElement))
                    {
                        // The entity is removed under the lock, but its delete handlers run after
                        // the lock is released so they can call back into this cache.
                        removed.Add(cachedElement);
                        _cache.Remove(e.Id);
                    }
                }
                finally
                {
                    _lock.Release();
                }

                //Do the notifications
                foreach (var cachedElement in removed)
                {
                    foreach (var handler in cachedElement.DeleteHandlers)
                    {
                        try
                        {
                            await handler(e.Id).ConfigureAwait(false);
                            if (IsDisposed == true)
                                return;
                        }
                        catch (Exception) { }
                    }
                    // The handler lists are cleared only after all delete handlers have run.
                    // Disposal stops the loop and returns early, so the remaining handlers are not
                    // run and the lists are not cleared.
                    cachedElement.Dispose();
                }
            }
            catch (Exception ex)
            {
                _client?.DiagnosticManager?.SendTraceAsync("Warning", nameof(EntityCacheTask), nameof(OnEntityRemoved), ex, true).FireAndForget();
            }
        }

        /// <summary>
        /// Entity invalidated detected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnEntityInvalidated(object sender, EntityInvalidatedArgs e)
        {
            try
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                if (_cache.TryGetValue(e.Id, out CachedEntity cachedElement))
                {
                    foreach (var ele in cachedElement.ModificationHandlers)
                    {
                        // An invalidation is recorded only when its flags overlap at least one
                        // handler. The first match adds the entry and leaves the loop, and later
                        // matches OR the flags into the existing entry. The debouncer is triggered
                        // for any cached entity, even when no flag matched.
                        if ((e.Flags & ele.ValidFlags) != 0)
                        {
                            lock (_invalidatedEntities)
                            {
                                //Mark the entity invalidated waiting for the process
                                if (!_invalidatedEntities.ContainsKey(e.Id))
                                {
                                    _invalidatedEntities.Add(e.Id, e.Flags);
                                    break;
                                }
                                _invalidatedEntities[e.Id] |= e.Flags;
                            }
                        }
                    }

                    _debouncerInvalidate?.Trigger();
                }
            }
            catch (Exception ex)
            {
                _client?.DiagnosticManager?.SendTraceAsync("Warning", nameof(EntityCacheTask), nameof(OnEntityInvalidated), ex, true).FireAndForget();
            }
            finally
            {
                // The semaphore is released in every path, including the ones that ended in an
                // exception.
                _lock.Release();
            }
        }

        /// <summary>
        /// Entity event detected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnEventReceived(object sender, EventReceivedArgs e)
        {
            try
            {
                List<Func<EventBase, Task>> handlers = null;
                try
                {
                    await _lock.WaitAsync().ConfigureAwait(false);

                    // The handler list is looked up under the lock, then enumerated without it.
                    // Registrations made at the same time can therefore change the list while it
                    // is being iterated.
                    if (_cache.TryGetValue(e.Event.SourceEntity, out CachedEntity cachedElement))
                    {
                        cachedElement.EventHandlers.TryGetValue(e.Event.EventType, out handlers);
                    }
                }
                finally
                {
                    _lock.Release();
                }

                if (handlers != null)
                {
                    foreach (var handler in handlers)
                    {
                        try
                        {
                            await handler(e.Event).ConfigureAwait(false);
                            if (IsDisposed == true)
                                break;
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            catch (Exception ex)
            {
                _client?.DiagnosticManager?.SendTraceAsync("Warning", nameof(EntityCacheTask), nameof(OnEventReceived), ex, true).FireAndForget();
            }
        }

        /// <summary>
        /// Reevaluate cache when we reinit the sdk
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnLogonStateChanged(object sender, LogonStateChangedArgs e)
        {
            try
            {
                if (e.LoggedOn)
                {
                    // After logging on again, every watched entity is re-checked, because
                    // notifications can be missed while disconnected.
                    await ReEvaluateCachedEntitiesAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _client?.DiagnosticManager?.SendTraceAsync("Warning", nameof(EntityCacheTask), nameof(OnLogonStateChanged), ex, true).FireAndForget();
            }
        }

        #endregion


        /// <summary>
        /// Called to dispose this cache task
        /// </summary>
        public void Dispose()
        {
            // The debouncer is stopped before the flag is set, so no further update pass is
            // scheduled. The reset then runs in the background.
            _debouncerInvalidate?.Dispose();
            _debouncerInvalidate = null;

            if (!IsDisposed)
            {
                IsDisposed = true;
                ResetAndUnregisterSecurityClient().FireAndForget();
            }
        }
    }
}
