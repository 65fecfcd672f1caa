/*
 * Serializable latitude and longitude pair with value equality. The parameterless constructor,
 * which also builds Unknown, sets both fields to NaN. Equality goes through double.Equals, which
 * treats NaN as equal to NaN, so any default-built coordinate compares equal to Unknown, where
 * comparing the doubles with == would fail.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Models
{
    [DataContract]
    public sealed class GeoCoordinate : IEquatable<GeoCoordinate>, IExtensibleDataObject
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate();

        /// <summary>
        /// True for any instance whose fields are both NaN, not only the shared Unknown object.
        /// </summary>
        public bool IsUnknown => Equals(Unknown);

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public double Latitude
        {
            get => m_latitude;
            set => m_latitude = value;
        }

        [DataMember]
        public double Longitude
        {
            get => m_longitude;
            set => m_longitude = value;
        }

        public GeoCoordinate()
        {
            m_latitude = double.NaN;
            m_longitude = double.NaN;
        }

        public GeoCoordinate(double latitude, double longitude)
        {
            m_latitude = latitude;
            m_longitude = longitude;
        }

        public static bool operator ==(GeoCoordinate left, GeoCoordinate right)
        {
            // The static object.Equals is used for the null check so this operator does not call
            // itself recursively.
            if (Equals(left, null))
            {
                return Equals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(GeoCoordinate left, GeoCoordinate right)
        {
            return !(left == right);
        }

        public bool Equals(GeoCoordinate other)
        {
            if (other == null)
            {
                return false;
            }

            return m_latitude.Equals(other.m_latitude) && m_longitude.Equals(other.m_longitude);
        }

        public override bool Equals(object obj)
        {
            if (obj is GeoCoordinate)
            {
                return Equals((GeoCoordinate) obj);
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return m_latitude.GetHashCode() ^ m_longitude.GetHashCode();
        }

        public override string ToString()
        {
            if (this == Unknown)
            {
                return "Unknown";
            }
            // Invariant culture with the G format keeps a dot as the decimal separator whatever
            // the locale, e.g. "45.5, -73.25".
            return m_latitude.ToString("G", CultureInfo.InvariantCulture) + ", " + m_longitude.ToString("G", CultureInfo.InvariantCulture);
        }

        private double m_latitude;

        private double m_longitude;
    }
}
