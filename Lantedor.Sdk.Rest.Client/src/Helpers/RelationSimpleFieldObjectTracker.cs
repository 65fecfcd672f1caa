/*
 * Keeps a relation of the parent REST object as one field object, built as T and exposed as U, and
 * loads it once directly or through a transaction. After loading, or after a POST through
 * AddOperation, property changes on that object are combined into a single pending PUT that
 * carries its full JSON. If updates are not supported, those changes throw instead. A semaphore
 * serializes loading and transaction setup.
 */
using System;
using System.ComponentModel;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using Lantedor.Sdk.Rest.Client;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Track the relation as a FieldObject
    /// Be aware that if you do not load the field you will lose the original data on update
    /// </summary>
    public class RelationSimpleFieldObjectTracker<T, U> : RelationTrackerBase where T : FieldObject, new() where U : class, IFieldObject
    {
        private bool _updateSupported;
        /// <summary>
        /// Null means the data is not loaded or the server returned an empty object, and in either
        /// case GetValueAsync fetches it again.
        /// </summary>
        protected T? m_data = default;

        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public RelationSimpleFieldObjectTracker(IRestObject parent, string relation, bool updateSupported) :
            base(parent, relation, null, true)
        {
            _updateSupported = updateSupported;
        }

        /// <summary>
        /// Get the value
        /// </summary>
        /// <returns>The value</returns>
        public async Task<U?> GetValueAsync()
        {
            try
            {
                await _semaphore.WaitAsync();
                if (m_data == null)
                {
                    if (m_parent.CanExecuteRelations)
                    {
                        var response = await m_parent.ExecuteRequestAsync(m_relation);
                        ParseResponse(response);
                    }
                    else
                    {
                        m_data = new T();
                    }
                }
            }
            finally
            {
                _semaphore.Release();
            }
            // The cast yields null if T does not implement U.
            return m_data as U;
        }

        public async Task PushTransactionAsync(Transaction transaction)
        {
            try
            {
                await _semaphore.WaitAsync();
                // If the parent doesn't support it, there is no data
                if (!m_parent.CanExecuteRelations)
                {
                    // Without relation support, each call replaces the data with a new empty T, so
                    // the transaction returns it without a request.
                    m_data = new T();
                }
                if (m_data != null)
                {
                    transaction.AddTransactionOperation<U>(null, null, null, (response) => Task.FromResult(m_data as U));
                }
                else
                {
                    string uri = $"{m_parent.BaseUri}/{m_relation}";
                    transaction.AddTransactionOperation<U>(uri, "GET", null, (response) => {
                        //Parse response
                        ParseResponse(response);
                        return Task.FromResult(m_data as U);
                    });
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public U? AddOperation(string verb, U? value)
        {
            // The body is the value's JSON from ToJson(false), or no body when value is null.
            AddRelationOperation(m_relation ?? "", verb, value == null ? null : value.ToJson(false));
            if (verb == "POST")
            {
                // After a POST, the posted value is copied into a new T that becomes the tracked
                // data and raises PUT updates from then on, so value must not be null here. Other
                // verbs leave m_data unchanged and return the argument.
                m_data = new T();
                m_data.ROParent = m_parent;
                m_data.LoadFrom(value!);
                m_data.PropertyChanged += OnDataPropertyChanged;
                return m_data as U;
            }
            else
            {
                return value;
            }
        }

        //Parse request response and save it
        private void ParseResponse(IRestResponse response)
        {
            JObject jsonResponse = response.Get();
            if (jsonResponse.Count > 0)
            {
                // The object is linked to the parent and filled from the JSON before the handler
                // is attached, so loading does not queue a PUT.
                m_data = new T();
                m_data.ROParent = m_parent;
                m_data.LoadFields(jsonResponse);
                m_data.PropertyChanged += OnDataPropertyChanged;
            }
            else
            {
                //Clear the value
                m_data = null;
            }
        }

        private void OnDataPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!_updateSupported)
            {
                throw new Exception("Relation is readonly");
            }
            // Reusing an existing pending PUT means several property changes send one PUT with the
            // latest full object, instead of one PUT per change.
            RestOperation? operation = PendingOperations.FirstOrDefault(x => { return x.Verb == "PUT"; });
            if (operation != null)
            {
                operation.Body = m_data!.ToJson(false);
            }
            else
            {
                AddRelationOperation(m_relation ?? "", "PUT", m_data!.ToJson(false));
            }
        }
    }
}
