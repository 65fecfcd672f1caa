/*
 * Query parameters that add an optional radius and time window to a reference point and time. A
 * null radius or window turns off the geospatial or temporal part, and IsGeospatialQuery and
 * IsTemporalQuery report which parts are active. CloneFrom copies these settings and can replace
 * the time or the center.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public class GeospatialAndTemporalQueryParameters : PointInTimeAndSpace
    {
        private const double MetersToFeetConversion = 3.28084;

        /// <summary>
        /// Gets or sets the radius of the query in meters
        /// </summary>
        [DataMember]
        public double? RadiusMeters { get; set; }

        /// <summary>
        /// Gets or sets the radius in feet. Internally converts to meters.
        /// </summary>
        [DataMember]
        public double? RadiusFeet
        {
            // Derived from meters on each read, e.g. 100 m gives 328.084 ft; null meters gives
            // null feet.
            get => RadiusMeters * MetersToFeetConversion;
            // Only meters are stored, so setting 328.084 ft stores 100 m; setting null clears
            // RadiusMeters.
            set => RadiusMeters = value / MetersToFeetConversion;
        }

        [DataMember]
        public TimeSpan? TimeWindow { get; set; }

        [DataMember]
        public bool IsGeospatialQuery => RadiusMeters.HasValue;

        [DataMember]
        public bool IsTemporalQuery => TimeWindow.HasValue;

        [JsonConstructor]
        public GeospatialAndTemporalQueryParameters(DateTime referenceTimeUtc, GeoCoordinate centerPoint) : 
            base(referenceTimeUtc, centerPoint)
        {
        }

        public static GeospatialAndTemporalQueryParameters CloneFrom(
            GeospatialAndTemporalQueryParameters that,
            DateTime? referenceTimeUtc = null,
            GeoCoordinate center = null)
        {
            // Null arguments fall back to the source's values; the center GeoCoordinate is passed
            // by reference, so the clone and the source share one instance.
            return new GeospatialAndTemporalQueryParameters(
                referenceTimeUtc ?? that.ReferenceTimeUtc,
                center ?? that.CenterPoint)
            {
                RadiusMeters = that.RadiusMeters,
                TimeWindow = that.TimeWindow,
                QueryUser = that.QueryUser
            };
        }
    }
}
