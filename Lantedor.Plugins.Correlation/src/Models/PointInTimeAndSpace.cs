/*
 * Serializable base for queries anchored at a UTC reference time and a center coordinate, both
 * fixed by the constructor; among its members only QueryUser has a public setter.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public class PointInTimeAndSpace : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public GeoCoordinate CenterPoint { get; private set; }

        [DataMember]
        public DateTime ReferenceTimeUtc { get; private set; }
        
        [DataMember]
        public Guid? QueryUser { get; set; }

        /// <summary>
        /// JsonConstructor makes Json.NET fill the private-set properties through these parameters.
        /// </summary>
        [JsonConstructor]
        public PointInTimeAndSpace(DateTime referenceTimeUtc, GeoCoordinate centerPoint)
        {
            ReferenceTimeUtc = referenceTimeUtc;
            CenterPoint = centerPoint;
            QueryUser = null;
        }
    }
}
