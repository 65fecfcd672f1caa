using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Contracts;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public sealed class ExtendedInformationQueryResponse :
        IDatatableBasedModel, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        
        [DataMember]
        public string OriginalId { get; set; }
        
        [DataMember]
        public Guid PluginTypeGuid { get; set; }
        
        [DataMember]
        public Guid DatasourceTypeGuid { get; set; }

        /// <summary>
        /// Debug key that indicates what Datum type this ExtendedInformation came from.
        /// A response from a Datasource will pre-populate this (in a serious setting it will go un-used).
        /// In a debug context, this can be populated for us to track which kind of datasource the data came from.
        /// </summary>
        [DataMember]
        public string Key { get; set; }
        
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// Returns true if the given datum is 'for' this information. In other words, IsForDatum(d) means that 
        /// this information is a possible extension object for the datum in question d.
        /// </summary>
        public bool IsForDatum(CorrelatedDatum datum)
        {
            // All three fields must match: SourceId against OriginalId, CorrelatedDatumType
            // against DatasourceTypeGuid, and SourceRole against PluginTypeGuid. A null SourceId
            // throws here.
            return datum.SourceId.Equals(OriginalId) && datum.CorrelatedDatumType == DatasourceTypeGuid && datum.SourceRole == PluginTypeGuid;
        }

        /// <summary>
        /// The element order must match ColumnTypes and the indexes read in Populate; Key is stored
        /// last although Content comes before it.
        /// </summary>
        public object[] GetDataRow(JsonSerializerSettings jsonSettings) => new object[] { OriginalId, PluginTypeGuid, DatasourceTypeGuid, Content, Key };

        /// <summary>
        /// Columns are read by position 0 to 4, so any reordering here, in GetDataRow or in
        /// ColumnTypes has to be made in all three.
        /// </summary>
        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
        {
            OriginalId = loader.GetString(0);
            PluginTypeGuid = loader.GetGuid(1);
            DatasourceTypeGuid = loader.GetGuid(2);
            Content = loader.GetString(3);
            Key = loader.GetString(4);
        }

        /// <summary>
        /// A new list is built on each read, so callers can change it without touching the model.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes => new List<DataColumnSettings>
        {
            new DataColumnSettings("OriginalId", typeof(string)),
            new DataColumnSettings("PluginTypeGuid", typeof(Guid)),
            new DataColumnSettings("DatasourceTypeGuid", typeof(Guid)),
            new DataColumnSettings("Content", typeof(string)),
            new DataColumnSettings("Key", typeof(string))
        };
    }
}
