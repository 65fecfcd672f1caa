using System;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Rules;

namespace Lantedor.Plugins.Correlation.Models.CustomEntities
{
    /// <inheritdoc />
    /// <summary>
    ///     An Entity Model that is passed by the SDK to forward transactional rule status changes to configure the
    ///     system.
    /// </summary>
    [DataContract]
    public sealed class CorrelationRuleEntity : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Each entity carries one rule, keyed by Id.
        /// </summary>
        [DataMember]
        public CorrelationRuleWithActions Rule { get; set; }
    }
}
