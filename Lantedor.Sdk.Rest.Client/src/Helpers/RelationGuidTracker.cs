using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Represents a relation tracker between a rest object and its base class<see cref="IEntity"/>.
    /// Used to track relation between objects.
    /// </summary>
    public class RelationGuidTracker : RelationTrackerBase, IDisposable
    {
        /// <summary>
        /// The relation with query filter string.
        /// </summary>
        public string RelationAndFilter { get; private set;}
        /// <summary>
        /// The SecurityCenterClient
        /// </summary>
        protected ISecurityCenterClient _client;
        /// <summary>
        /// Gets or sets the collection of relation members.
        /// </summary>
        /// <value>The members.</value>
        protected ObservableCollection<IEntity>? _members = null;
        /// <summary>
        /// Gets or sets the query <see cref="IQueryFilter"/>.
        /// </summary>
        /// <value>The query.</value>
        protected IQueryFilter? _query = null;
        /// <summary>
        /// Semaphore to synchronize GET requests.
        /// </summary>
        protected SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Primary constructor for the relation tracker.
        /// </summary>
        /// <param name="client">The SecurityCenterClient associated with this tracker.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="relation">The name of the relation.</param>
        /// <param name="readOnly">Specify if the tracker is read-only.</param>
        public RelationGuidTracker(ISecurityCenterClient client, IRestObject parent, string relation, string itemKey, bool readOnly, IQueryFilter? query) : base(parent, relation, itemKey, readOnly, false)
        {
            _client = client;
            _query = query;

            // Default fields are added only when no query was given. An explicit field list is
            // kept as is, and a supplied query without a field list has no list to take the
            // defaults, so it is used as it is.
            if (_query == null || _query.Fields == null)
            {
                if (_query == null)
                {
                    _query = new QueryFilter();
                }

                if (client != null)
                {
                    client.DefaultFields.Fields.ForEach(x => _query.Fields?.Add(x));
                }
                else
                {
                    new FieldList().Fields.ForEach(x => _query.Fields?.Add(x));
                }
            }

            // The filter is appended with "&" when the relation already has a query string. For
            // example, "members?x=1" becomes "members?x=1&" followed by the filter.
            if (!m_relation.Contains("?"))
            {
                RelationAndFilter = m_relation + "?" + _query.ToString();
            }
            else
            {
                RelationAndFilter = m_relation + "&" + _query.ToString();
            }
        }

        /// <summary>
        /// Unsubscribes from the members collection.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeMembers();
        }

        /// <summary>
        /// Unsubscribes the members.
        /// </summary>
        private void UnsubscribeMembers()
        {
            // Do not unsubscribe event from removed item because unused items will be discarded by GC.
            if (_members != null)
            {
                // Detaching before dropping the reference stops a discarded collection from
                // queuing requests if it is still changed elsewhere.
                _members.CollectionChanged -= Member_CollectionChanged;
                _members = null;
            }
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The collection of related entities.</returns>
        public virtual async Task<ObservableCollection<IEntity>> GetValueAsync()
        {
            await _semaphore.WaitAsync();

            try
            {
                if (_members == null)
                {
                    List<IEntity> members = new List<IEntity>();
                    
                    // The GET carries the filter and field list. Without relation support the
                    // collection starts empty but still tracks changes.
                    if (m_parent.CanExecuteRelations)
                    {
                        IRestResponse response = await m_parent.ExecuteRequestAsync(RelationAndFilter, "GET");

                        List<JObject> entities = response.GetList();
                        foreach (JObject entity in entities)
                        {
                            IEntity newEntity = CreateEntityModel(entity);
                            members.Add(newEntity);
                        }
                    }

                    _members = new ObservableCollection<IEntity>(members);
                    _members.CollectionChanged += Member_CollectionChanged;
                }
            }
            finally
            {
                _semaphore.Release();
            }

            // The value is read after the semaphore is released, so a concurrent
            // PushTransactionAsync callback could swap it first.
            return _members;
        }


        public async Task PushTransactionAsync(Transaction transaction)
        {
            await _semaphore.WaitAsync();

            try
            {
                if (!m_parent.CanExecuteRelations)
                {
                    // The old collection is detached so its later edits do not queue operations
                    // against the relation.
                    UnsubscribeMembers();

                    List<IEntity> members = new List<IEntity>();
                    _members = new ObservableCollection<IEntity>(members);
                    _members.CollectionChanged += Member_CollectionChanged;
                }

                if (_members != null)
                {
                    transaction.AddTransactionOperation(null, null, null, (response) => Task.FromResult(_members));
                }
                else
                {
                    string uri;

                    uri = m_parent.BaseUri + "/" + RelationAndFilter;

                    transaction.AddTransactionOperation(uri, "GET", null, (response) =>
                    {
                        // This runs when the transaction completes. The old members are
                        // unsubscribed, then replaced.
                        ParseResponse(response);
                        return Task.FromResult(_members);
                    });
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Creates the entity model.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>IEntity.</returns>
        protected virtual IEntity CreateEntityModel(JObject value)
        {
            return _client.CreateEntityModel<IEntity>(value);
        }

        /// <summary>
        /// Parses the response.
        /// </summary>
        /// <param name="response">The response.</param>
        private void ParseResponse(IRestResponse response)
        {
            List<IEntity> members = new List<IEntity>();
            List<JObject> asList = response.GetList();

            foreach (JObject obj in asList)
            {
                // Members are built through the overridable CreateEntityModel.
                IEntity model = CreateEntityModel(obj);
                members.Add(model);
            }

            UnsubscribeMembers();
            _members = new ObservableCollection<IEntity>(members);
            _members.CollectionChanged += Member_CollectionChanged;
        }

        /// <summary>
        /// Member collection changed.
        /// </summary>
        /// <param name="sender">The sender - Not Used.</param>
        /// <param name="e">The event.</param>
        /// <exception cref="Exception">Thrown when the collection is read only.</exception>
        private void Member_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Read-only is enforced after the change has already happened in the local collection.
            if (m_readOnly)
            {
                throw new Exception("the collection is read only");
            }

            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is IEntity removed)
                        AddRelationOperation($"{m_relation}/{removed.Id}", "DELETE", null);
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is IEntity entity)
                    {
                        JObject newBody = new JObject();
                        // Only the entity's Id is posted, under the element-id key. The relation
                        // links existing entities rather than creating them.
                        newBody.Add(m_elementId, entity.Id);
                        AddRelationOperation(m_relation, "POST", newBody);
                    }
                }
            }
            // Clear maps to a single DELETE on the whole relation. Replace deletes the old
            // member and then posts the new one.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                AddRelationOperation(m_relation, "DELETE", null);
            }
        }
    }
}
