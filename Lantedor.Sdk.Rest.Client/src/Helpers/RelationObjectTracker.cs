/*
 * Tracks relations whose content is a single value. RelationObjectTracker reads one struct field
 * from the relation's JSON response and loads it once, either directly or through a transaction.
 * RelationReadOnlyTracker only stores a value set by the caller and never contacts the server.
 * Both use a semaphore so that reads and writes of the value do not interleave.
 */
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Track the relation as a JObject
    /// </summary>
    public class RelationObjectTracker<T> : RelationTrackerBase where T : struct
    {
        protected string? _fieldId;
        protected T m_data = default;
        protected bool _loaded = false;
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// The base is created as read-only with no element id, and the field id names the JSON
        /// token that holds the value.
        /// </summary>
        public RelationObjectTracker(IRestObject parent, string relation, string fieldId) : base(parent, relation, null, true)
        {
            _fieldId = fieldId;
        }

        public async Task<T> GetValueAsync()
        {
            try
            {
                await _semaphore.WaitAsync();
                // Only a parsed response sets _loaded, so a value first read while the parent
                // cannot execute relations is fetched on a later call once it can.
                if (!_loaded)
                {
                    if (m_parent.CanExecuteRelations)
                    {
                        var response = await m_parent.ExecuteRequestAsync(m_relation);
                        ParseResponse(response);
                    }
                    else
                    {
                        m_data = default;
                    }
                }
            }
            finally
            {
                _semaphore.Release();
            }
            return m_data;
        }

        public async Task PushTransactionAsync(Transaction transaction)
        {
            try
            {
                await _semaphore.WaitAsync();
                // If the parent doesn't support it, there is no data
                if(!m_parent.CanExecuteRelations) 
                {
                    // Setting default here does not mark the value as loaded, so the check
                    // repeats on every call.
                    m_data  = default;
                }
                if (_loaded || !m_parent.CanExecuteRelations)
                {
                    // No request is made, and the transaction step returns the current value,
                    // which is default when the parent cannot execute relations.
                    transaction.AddTransactionOperation(null, null, null, (response) => Task.FromResult<T>(m_data));
                }
                else
                {
                    string uri = $"{m_parent.BaseUri}/{m_relation}";
                    // The GET response is parsed when the transaction runs, which marks the value
                    // as loaded for later GetValueAsync calls.
                    transaction.AddTransactionOperation(uri, "GET", null, (response) => {
                        //Parse response
                        ParseResponse(response);
                        return Task.FromResult<T>(m_data);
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
            JObject jsonResponse = response.Get();
            // An empty JSON object means the relation has no value, so the default of T is stored.
            // Both branches mark the value as loaded.
            if (jsonResponse.Count > 0)
            {
                // For fieldId "count" and T int, a response {"count":3} stores 3.
                m_data = jsonResponse.SelectTokenIgnoreCase(_fieldId!)!.ToObject<T>();
            }
            else
            {
                //Clear the value
                m_data = default;
            }
            _loaded = true;
        }
    }

    /// <summary>
    /// Track a value relation
    /// </summary>
    /// <typeparam name="T">Value's type</typeparam>
    public class RelationReadOnlyTracker<T> : RelationTrackerBase
    {
        /// <summary>
        /// Starts as default and changes only through SetValueAsync, with no server load.
        /// </summary>
        protected T m_data = default;

        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public RelationReadOnlyTracker(IRestObject parent, string relation) : base(parent, relation, null, true)
        { }

        /// <summary>
        /// Get the value
        /// </summary>
        /// <returns>The value</returns>
        public async Task<T> GetValueAsync()
        {
            try
            {
                await _semaphore.WaitAsync();
                // The return inside try still releases the semaphore in finally.
                return m_data;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Set the value
        /// </summary>
        /// <param name="value"></param>
        public async Task SetValueAsync(T value)
        {
            try
            {
                await _semaphore.WaitAsync();
                m_data = value;
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
