/*
 * Keeps a relation of the parent REST object as an observable list of JSON objects. The list is
 * loaded once from the server, either directly or as part of a transaction. After loading, each
 * add, remove, reset or replace on the collection becomes a pending relation operation (POST,
 * DELETE or PUT) in the base class, to be sent later. A semaphore serializes loading and
 * transaction setup so that concurrent callers build only one collection.
 */
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Track the relation as a JObject ObservableCollection
    /// </summary>
    public class RelationJObjectTracker : RelationTrackerBase
    {
        protected ObservableCollection<JObject> m_members = null;
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// The element id is the JSON path used to build item URIs for removals and replacements.
        /// The read-only and value-update flags control which collection edits are allowed.
        /// </summary>
        public RelationJObjectTracker(IRestObject parent, string relation, string elementId = null, bool readOnly = false, bool allowValueUpdate = false) :
            base(parent, relation, elementId, readOnly, allowValueUpdate)
        { }

        public async Task<ObservableCollection<JObject>> GetValueAsync()
        {
            try
            {
                await _semaphore.WaitAsync();
                // Loading happens only once, and later calls return the same cached collection,
                // including any local edits.
                if (m_members == null)
                {
                    List<JObject> list;
                    if (m_parent.CanExecuteRelations)
                    {
                        var response = await m_parent.ExecuteRequestAsync(m_relation);
                        list = response.GetList();
                    }
                    else
                    {
                        list = [];
                    }
                    // The handler is attached after the collection is filled, so the loaded items
                    // do not queue POST operations.
                    m_members = new ObservableCollection<JObject>(list);
                    m_members.CollectionChanged += Member_CollectionChanged;
                }
            }
            finally
            {
                _semaphore.Release();
            }
            return m_members;
        }

        public async Task PushTransactionAsync(Transaction transaction)
        {
            try
            {
                await _semaphore.WaitAsync();
                // If the parent doesn't support it, there is no members
                if (!m_parent.CanExecuteRelations)
                {
                    var list = new List<JObject>();
                    m_members = new ObservableCollection<JObject>(list);
                    m_members.CollectionChanged += Member_CollectionChanged;
                }
                if (m_members != null)
                {
                    // When members are already present, this transaction step makes no request and
                    // just returns the cached collection.
                    transaction.AddTransactionOperation(null, null, null, (response) => Task.FromResult<ObservableCollection<JObject>>(m_members));
                }
                else
                {
                    string uri = $"{m_parent.BaseUri}/{m_relation}";
                    // Otherwise a GET on the relation URI is queued, and the collection is built
                    // from its response when the transaction runs.
                    transaction.AddTransactionOperation(uri, "GET", null, (response) =>
                    {
                        //Parse response
                        ParseResponse(response);
                        return Task.FromResult<ObservableCollection<JObject>>(m_members);
                    });
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        //Parse request response and save it
        private void ParseResponse(IRestResponse response)
        {
            var list = response.GetList();
            m_members = new ObservableCollection<JObject>(list);
            m_members.CollectionChanged += Member_CollectionChanged;
        }

        protected virtual void Member_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_readOnly)
            {
                throw new Exception("the collection is read only");
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each added item is posted in full to the relation URI.
                foreach (var o in e.NewItems!)
                {
                    AddRelationOperation(m_relation, "POST", (JObject)o);
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var o in e.OldItems!)
                {
                    // For m_relation "members" and element id "id", removing {"id":"42"} queues
                    // DELETE "members/42".
                    var id = ((JObject)o).SelectStringToken(m_elementId!);
                    AddRelationOperation($"{m_relation}/{id}", "DELETE");
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A reset, such as Clear(), queues one DELETE on the whole relation rather than
                // one DELETE per item.
                AddRelationOperation(m_relation, "DELETE");
            }
            // Move actions match no branch and queue nothing.
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                if (!m_allowValueUpdate)
                {
                    throw new Exception("Cannot modify value");
                }
                foreach (var o in e.NewItems!)
                {
                    var newItem = (JObject)o;
                    var id = newItem.SelectStringToken(m_elementId!);
                    AddRelationOperation($"{m_relation}/{id}", "PUT", newItem);
                }
            }
        }
    }
}
