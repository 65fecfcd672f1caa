using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Models.CustomEntities
{
    /// <inheritdoc />
    /// <summary>
    ///     A model used by the SDK to represent the desired state of the correlation configuration.
    /// </summary>
    [DataContract]
    public sealed class CorrelationRegistrationsEntity : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// This list holds the whole desired set of rules and registrations, not a set of changes.
        /// </summary>
        [DataMember]
        public List<SearchRule> SearchRules { get; set; }

        [DataMember]
        public List<DatasourceRegistration> Registrations { get; set; }
    }
}
