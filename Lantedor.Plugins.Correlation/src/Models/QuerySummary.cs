/*
 * Serializable count record keyed by an instigator GUID and a boolean instigator type, convertible
 * to and from a data table row. GetDataRow, Populate and ColumnTypes must keep one column order:
 * Instigator at 0, InstigatorType at 1 and Count at 2.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Contracts;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public sealed class QuerySummary : IDatatableBasedModel, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
        
        [DataMember]
        public Guid Instigator { get; set; }
        
        [DataMember]
        public bool InstigatorType { get; set; }
        
        [DataMember]
        public int Count { get; set; }
        
        public object[] GetDataRow(JsonSerializerSettings jsonSettings) => new object[] { Instigator, InstigatorType, Count };

        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
        {
            Instigator = loader.GetGuid(0);
            InstigatorType = loader.GetBool(1);
            Count = loader.GetInt(2);
        }
        
        /// <summary>
        /// Builds a new list on each access, so a caller can change the list it gets without
        /// affecting other callers.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes => new List<DataColumnSettings>
        {
            new DataColumnSettings("Instigator", typeof(Guid)),
            new DataColumnSettings("InstigatorType", typeof(bool)),
            new DataColumnSettings("Count", typeof(int))
        };
    }
}
