/*
 * Extends geospatial and temporal query parameters with a list of extended-attribute search terms
 * and an optional result cap. OfGeospatialAndTemporalQuery builds one from existing parameters,
 * copying radius, time window and query user and attaching the given terms.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public class GeospatialAndTemporalQueryWithAdditionalParameters : GeospatialAndTemporalQueryParameters
    {
        [DataMember]
        public IList<ExtendedAttributeSearchTerm> AdditionalQueryParameters { get; set; }
        
        [DataMember]
        public int? MaxResults { get; set; }
        
        public static GeospatialAndTemporalQueryWithAdditionalParameters OfGeospatialAndTemporalQuery(
            IList<ExtendedAttributeSearchTerm> addlParameters, 
            GeospatialAndTemporalQueryParameters p)
        {
            // MaxResults is always set to null here, even when p is already this derived type with
            // a cap set.
            return new GeospatialAndTemporalQueryWithAdditionalParameters(p.ReferenceTimeUtc, p.CenterPoint)
            {
                RadiusMeters = p.RadiusMeters, 
                TimeWindow = p.TimeWindow, 
                AdditionalQueryParameters = addlParameters,
                MaxResults = null,
                QueryUser = p.QueryUser
            };
        }

        [JsonConstructor]
        public GeospatialAndTemporalQueryWithAdditionalParameters(DateTime referenceTimeUtc, GeoCoordinate centerPoint) : 
            base(referenceTimeUtc, centerPoint)
        {
            // Both extras start null, so readers must handle a null term list and a null cap.
            AdditionalQueryParameters = null;
            MaxResults = null;
        }
    }
}
