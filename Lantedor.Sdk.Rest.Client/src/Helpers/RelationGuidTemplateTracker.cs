using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Represents a relation tracker between a rest object and its Template entity.
    /// Used to track relation between objects.
    /// </summary>
    public class RelationGuidTemplateTracker<T> : RelationGuidTracker
        where T : class, IEntity
    {
        /// <summary>
        /// Primary constructor for the relation template tracker.
        /// </summary>
        /// <param name="client">The SecurityCenterClient associated with this tracker.</param>
        /// <param name="parent">The parent object.</param>
        /// <param name="relation">The name of the relation.</param>
        /// <param name="readOnly">Specify if the tracker is read-only.</param>
        public RelationGuidTemplateTracker(ISecurityCenterClient client, IRestObject parent, string relation, string itemKey, bool readOnly, QueryFilter query)
            : base(client, parent, relation, itemKey, readOnly, query)
        {
        }

        // Converts JObject into Typed IEntity
        protected override IEntity CreateEntityModel(JObject value)
        {
            // The entity type T is created here in place of the base IEntity, so members come back
            // as the template's typed entities.
            return _client.CreateEntityModel<T>(value);
        }
    }
}
