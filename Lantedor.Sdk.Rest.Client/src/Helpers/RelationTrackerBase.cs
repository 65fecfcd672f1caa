using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Base for tracking related attribute in the KVData
    /// </summary>
    public class RelationTrackerBase
    {        
        /// <summary>
        /// Operations recorded since this tracker was built; nothing here clears them after they
        /// are pushed.
        /// </summary>
        public List<RestOperation> PendingOperations { get; private set; }
        public string? Relation { get => m_relation; }

        /// <summary>
        /// Track if this relation is still valid
        /// If there is a replace, the relations need to be refreshed
        /// </summary>
        public bool IsValid { get; set; } = true;

        protected IRestObject? m_parent = null;
        protected string? m_relation;
        protected string? m_elementId;
        protected bool m_readOnly;
        protected bool m_allowValueUpdate;        

        public RelationTrackerBase(IRestObject parent, string relation, string? elementId = null, bool readOnly = false, bool allowValueUpdate = false)
        {
            PendingOperations = new List<RestOperation>();
            m_parent = parent;
            m_relation = relation;
            m_elementId = elementId;
            m_readOnly = readOnly;
            m_allowValueUpdate = allowValueUpdate;
        }

        //Add a pending operation on the transaction
        internal void AddRelationOperation(string relation, string verb, JObject? body = null)
        {
            if (!IsValid)
            {
                throw new Exception("After a entity update, relations need to be refreshed");
            }
            var operation = new RestRelationOperation();
            operation.RestObject = m_parent!;
            operation.Uri = relation;
            operation.Verb = verb;
            operation.Body = body;
            PendingOperations.Add(operation);
        }

        //Push pending operation into the transaction
        internal virtual void AddPendingOperation(IRestTransaction transaction)
        {
            if (!IsValid)
            {
                throw new Exception("After a entity update, relations need to be refreshed");
            }
            foreach (var operation in PendingOperations)
            {
                transaction.AddTransactionOperation(operation.Uri!, operation.Verb!, operation.Body);
            }
        }
    }
}
