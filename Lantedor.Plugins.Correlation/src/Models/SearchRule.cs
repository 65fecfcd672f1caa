/*
 * Serializable search rule that ties a datasource type GUID and an input data type name to a time
 * window and a radius, each with a flag saying whether it applies. Both constructors default to a
 * 60 minute window and a 500 meter radius with both flags on. The rule round-trips through a data
 * table row, where GetDataRow, Populate and ColumnTypes share one column order and the window is
 * stored as total minutes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Contracts;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    /// <summary>
    ///     Provides a configuration rule to apply when making a correlation search via FindRelated.
    /// </summary>
    [DataContract]
    public sealed class SearchRule :
        IDatatableBasedModel, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public Guid DatasourceType { get; set; }

        [DataMember]
        public string DatatypeName { get; set; }
        
        [DataMember]
        public TimeSpan TimeWindow { get; set; }

        [DataMember]
        public bool HasTimeWindowParameters { get; set; }

        [DataMember]
        public double RadiusMeters { get; set; }

        [DataMember]
        public bool HasGeospatialParameters { get; set; }

        /// <param name="datasourceTypeGuid">The datasource type for this rule.</param>
        /// <param name="dataTypeName">The input datatype that triggers this rule.</param>
        public SearchRule(Guid datasourceTypeGuid, string dataTypeName)
        {
            DatasourceType = datasourceTypeGuid;
            TimeWindow = TimeSpan.FromMinutes(60);
            HasTimeWindowParameters = true;
            RadiusMeters = 500.0;
            HasGeospatialParameters = true;
            DatatypeName = dataTypeName;
        }

        /// <summary>
        /// Parameterless form, also used by Clone, starts with Guid.Empty and an empty name before
        /// any properties are assigned.
        /// </summary>
        public SearchRule()
        {
            DatasourceType = Guid.Empty;
            TimeWindow = TimeSpan.FromMinutes(60);
            HasTimeWindowParameters = true;
            RadiusMeters = 500.0;
            HasGeospatialParameters = true;
            // An empty string rather than null keeps the ToLowerInvariant calls in IsEqualTo from
            // throwing on a default-built rule.
            DatatypeName = string.Empty;
        }

        public SearchRule Clone()
        {
            // Copies each rule field; all of them are value types or strings, so the clone shares
            // no mutable state with this rule.
            return new SearchRule
            {
                DatasourceType = DatasourceType,
                RadiusMeters = RadiusMeters,
                TimeWindow = TimeWindow,
                HasGeospatialParameters = HasGeospatialParameters,
                HasTimeWindowParameters = HasTimeWindowParameters,
                DatatypeName = DatatypeName
            };
        }

        public bool IsEqualTo(SearchRule other)
        {
            // Data type names compare without regard to case, e.g. Vehicle matches VEHICLE; the
            // radius test passes only when the difference is below double.Epsilon, which in
            // practice means the two values are equal.
            return other.DatasourceType == DatasourceType &&
                other.TimeWindow == TimeWindow &&
                other.HasGeospatialParameters == HasGeospatialParameters &&
                other.HasTimeWindowParameters == HasTimeWindowParameters &&
                Math.Abs(other.RadiusMeters - RadiusMeters) < double.Epsilon &&
                DatatypeName.ToLowerInvariant().Equals(other.DatatypeName.ToLowerInvariant());
        }

        /// <summary>
        /// TimeWindow is written as total minutes, e.g. a 90 minute window becomes 90.0, and
        /// Populate turns it back into a TimeSpan with TimeSpan.FromMinutes.
        /// </summary>
        public object[] GetDataRow(JsonSerializerSettings jsonSettings) => new object[] { DatasourceType, TimeWindow.TotalMinutes, HasTimeWindowParameters, RadiusMeters, HasGeospatialParameters, DatatypeName };

        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
        {
            DatasourceType = loader.GetGuid(0);
            TimeWindow = TimeSpan.FromMinutes(loader.GetDouble(1));
            HasTimeWindowParameters = loader.GetBool(2);
            RadiusMeters = loader.GetDouble(3);
            HasGeospatialParameters = loader.GetBool(4);
            DatatypeName = loader.GetString(5);
        }

        /// <summary>
        /// This order must match the indexes used in GetDataRow and Populate; the TimeWindow column
        /// holds a double number of minutes.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes => new List<DataColumnSettings>
        {
            new DataColumnSettings("DatasourceType", typeof(Guid)),
            new DataColumnSettings("TimeWindow", typeof(double)),
            new DataColumnSettings("HasTimeWindowParameters", typeof(bool)),
            new DataColumnSettings("RadiusMeters", typeof(double)),
            new DataColumnSettings("HasGeospatialParameters", typeof(bool)),
            new DataColumnSettings("DatatypeName", typeof(string)),
        };
    }
}
