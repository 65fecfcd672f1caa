/*
 * Loads a REST relation whose members are field objects of type T, exposes them as an observable
 * collection of U, and turns edits to that collection into pending relation operations.
 * GetValueAsync and PushTransactionAsync share one semaphore. Depending on the parent, they fetch
 * the relation directly, queue a GET in a transaction, or build an empty collection. Once the
 * collection exists, adding, removing, replacing or clearing members queues POST, DELETE or PUT
 * operations through the base class. A property change on a tracked member does the same, and
 * repeated changes to one member update a single pending PUT.
 */
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Each parsed T is stored through an `as U` cast, so the list holds the T instance only when T
    /// is also a U.
    /// </summary>
    public class RelationFieldObjectTracker<T, U> : RelationTrackerBase where T : FieldObject, new() where U : class, IFieldObject
    {
        /// <summary>
        /// Null means the relation has not been loaded yet; both loaders test this to decide
        /// whether to fetch.
        /// </summary>
        protected ObservableCollection<U>? m_members;
        /// <summary>
        /// A count of one lets only one caller at a time load or replace m_members, so concurrent
        /// first calls do not fetch twice.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public RelationFieldObjectTracker(IRestObject parent, string relation, string elementId, bool readOnly, bool allowValueUpdate) : base(parent, relation, elementId, readOnly, allowValueUpdate)
        {
        }

        public async Task<ObservableCollection<U>> GetValueAsync()
        {
            await _semaphore.WaitAsync();

            try
            {
                // Only the first call fetches, and later calls return the same instance, so every
                // caller edits one tracked collection.
                if (m_members == null)
                {
                    if (m_parent.CanExecuteRelations)
                    {
                        IRestResponse response = await m_parent.ExecuteRequestAsync(m_relation, "GET");
                        // ParseResponse assigns m_members and subscribes to it, so nothing else is
                        // needed here.
                        ParseResponse(response);
                    }
                    else
                    {
                        // A parent that cannot run relation requests gets an empty collection. It
                        // is still subscribed, so adds made to it queue operations.
                        List<U> objectList = new List<U>();
                        m_members = new ObservableCollection<U>(objectList);
                        m_members.CollectionChanged += Member_CollectionChanged;
                    }
                }

                return await Task.FromResult(m_members);
            }
            finally
            {
                // Releasing in finally keeps a failed request from blocking later callers.
                // m_members stays null, so the next call fetches again.
                _semaphore.Release();
            }
        }

        public async Task PushTransactionAsync(Transaction transaction)
        {
            await _semaphore.WaitAsync();

            try
            {
                // Unlike GetValueAsync, this replaces any collection already loaded with a new
                // empty one each time.
                if (!m_parent.CanExecuteRelations)
                {
                    List<U> objectList = new List<U>();
                    m_members = new ObservableCollection<U>(objectList);
                    m_members.CollectionChanged += Member_CollectionChanged;
                }

                if (m_members != null)
                {
                    // An operation with no URI or verb only hands back the cached collection when
                    // the transaction completes.
                    transaction.AddTransactionOperation(null, null, null, (response) => Task.FromResult(m_members));
                }
                else
                {
                    string uri;

                    uri = m_parent.BaseUri + "/" + m_relation;

                    transaction.AddTransactionOperation(uri, "GET", null, (response) =>
                    {
                        // The transaction supplies the GET response later, and parsing it then
                        // sets m_members.
                        ParseResponse(response);
                        return Task.FromResult(m_members);
                    });
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Parses the response.
        /// </summary>
        /// <param name="response">The response.</param>
        private void ParseResponse(IRestResponse response)
        {
            List<U> objectList = new List<U>();
            List<JObject> asList = response.GetList();

            foreach (JObject obj in asList)
            {
                T model = new T();
                model.ROParent = m_parent;
                model.LoadFields(obj);
                objectList.Add(model as U);
                // The handler is attached after LoadFields, so filling the model from JSON does
                // not queue a PUT.
                model.PropertyChanged += FieldObjectPropertyChanged;
            }

            m_members = new ObservableCollection<U>(objectList);
            // Subscribing after the collection is built keeps the loaded members from being
            // reported as additions and posted again.
            m_members.CollectionChanged += Member_CollectionChanged;
        }

        protected virtual void Member_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_readOnly)
            {
                // The handler runs after the collection has already changed, so the item stays
                // changed locally when this throws.
                throw new Exception("the collection is read only");
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is IFieldObject fieldObject)
                    {
                        JObject newBody = fieldObject.ToJson(false)!;
                        AddRelationOperation(m_relation, "POST", newBody);
                        fieldObject.PropertyChanged += FieldObjectPropertyChanged;
                    }
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is IFieldObject removedF)
                    {
                        var removed = removedF;
                        // The key is the member's field named by m_elementId. For example, a value
                        // of 42 gives a DELETE on "relation/42".
                        string elementKey = removed.GetField(m_elementId)!.ToString();
                        AddRelationOperation(m_relation + "/" + elementKey, "DELETE", null);
                        removedF.PropertyChanged -= FieldObjectPropertyChanged;
                    }
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset carries no old items, so clearing becomes a single DELETE on the whole
                // relation.
                AddRelationOperation(m_relation, "DELETE", null);
            }
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                if (!m_allowValueUpdate)
                {
                    throw new Exception("Cannot modify value");
                }

                // Each new item gets a PUT addressed by its own element id taken from its JSON
                // body.
                foreach (var item in e.NewItems)
                {
                    if (item is IFieldObject fieldObject)
                    {
                        JObject body = fieldObject.ToJson(false)!;
                        string elementKey = body.SelectStringToken(m_elementId);
                        AddRelationOperation(m_relation + "/" + elementKey, "PUT", body);
                        fieldObject.PropertyChanged += FieldObjectPropertyChanged;
                    }
                }
            }
        }
        public void FieldObjectPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is IFieldObject entity)
            {
                // Get the json body of the entity
                JObject body = entity.ToJson(false)!;

                // Query the object identifier to compute the URI
                string objectIdentifier = body.SelectStringToken(m_elementId);
                string relationUri = $"{m_relation}/{objectIdentifier}";

                // We try first to find an operation with the same URI (but with the PUT method as we want to coalesce changes).
                RestOperation? operation = PendingOperations.FirstOrDefault(x => x.Verb == "PUT" && x.Uri.EndsWith(relationUri));

                // The match uses EndsWith on the URI, so a PUT queued earlier for the same member
                // gets the latest body instead of a second request.
                if (operation == null)
                {
                    // No operation with the same URI were found. Create one.
                    AddRelationOperation(relationUri, "PUT", body);
                }
                else
                {
                    // An operation with the same URI was found. Overwrite its body to push the last changes.
                    operation.Body = body;
                }
            }
        }
    }
}
