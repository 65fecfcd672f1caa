/*
 * Serializable query term naming a datum by its original id plus plugin and datasource type GUIDs,
 * the same identifying fields that ExtendedInformationQueryResponse carries, with an optional list
 * of accepted keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public sealed class ExtendedInformationQueryTerm : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        
        [DataMember]
        public string OriginalId { get; set; }
        
        [DataMember]
        public Guid PluginTypeGuid { get; set; }
        
        [DataMember]
        public Guid DatasourceTypeGuid { get; set; }
        
        [DataMember]
        public IList<string> AcceptedKeys { get; set; }

        public ExtendedInformationQueryTerm()
        {
            // AcceptedKeys starts null rather than empty, so code reading it must check for null
            // before enumerating.
            AcceptedKeys = null;
        }
    }
}
