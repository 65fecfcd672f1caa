using System;
using System.Globalization;

namespace Lantedor.Client;

/// <summary>
/// Represents a geographical coordinates.
/// </summary>
public sealed class GeoCoordinate : IEquatable<GeoCoordinate>
{
    /// <summary>
    /// Both parts are NaN for Unknown. Double.Equals treats NaN as equal to NaN, so Unknown equals
    /// itself and IsUnknown works.
    /// </summary>
    private double _latitude;
    private double _longitude;

    ///<summary>
    /// Default instance indicating coordinates are not initialized yet.
    ///</summary>
    public static readonly GeoCoordinate Unknown = new GeoCoordinate();

    ///<summary>
    /// Default instance indicating coordinates (0,0) in Gulf of Guinea off the West African coast.
    ///</summary>
    public static readonly GeoCoordinate NullIsland = new GeoCoordinate(0, 0);

    /// <summary>
    /// Sometimes the unit of distance used may depend on local conditions.
    /// DistanceTo will return Result <see cref="UnitOfLength"/>s based on the these instances.
    /// </summary>
    public class UnitOfLength
    {
        /// <summary>
        /// Returns distances in kilometers; the default for most cases.
        /// </summary>
        public static UnitOfLength Kilometers = new UnitOfLength(1.609344);
        /// <summary>
        /// Returns distances in nautical miles; useful for ships and aircraft.
        /// </summary>
        public static UnitOfLength NauticalMiles = new UnitOfLength(0.8684);
        /// <summary>
        /// Returns distances in miles; commonly used internationally.
        /// </summary>
        public static UnitOfLength Miles = new UnitOfLength(1);

        private readonly double _fromMilesFactor;
        private UnitOfLength(double fromMilesFactor)
        {
            _fromMilesFactor = fromMilesFactor;
        }

        /// <summary>
        /// Converts Miles passed in, and returns the converted unit.
        /// </summary>
        /// <param name="input">The value in miles to convert to another unit of length.</param>
        /// <returns>The converted value.</returns>
        public double ConvertFromMiles(double input)
        {
            return input * _fromMilesFactor;
        }
    }

    ///<summary>
    /// Creates a new instance of the GeoCoordinate class with unknown latitude and longitude.
    ///</summary>
    public GeoCoordinate()
    {
        _latitude = double.NaN;
        _longitude = double.NaN;
    }

    /// <summary>
    /// Create a new instance of the GeoCoordinate class using the specified latitude and longitude values. 
    /// </summary>
    /// <param name="latitude">The latitude in the range -90 +90.</param>
    /// <param name="longitude">The longitude in the range -180 +180.</param>
    public GeoCoordinate(double latitude, double longitude)
    {
        _latitude = latitude;
        _longitude = longitude;
    }

    ///<summary>
    /// Determines whether two coordinates are not equal.
    ///</summary>
    ///<param name="left">The first coordinate.</param>
    ///<param name="right">The second coordinate.</param>
    ///<returns>true if the coordinates differ; otherwise, false.</returns>
    public static bool operator !=(GeoCoordinate left, GeoCoordinate right)
    {
        return !(left == right);
    }

    ///<summary>
    /// Determines whether two coordinates are equal.
    ///</summary>
    ///<param name="left">The first coordinate.</param>
    ///<param name="right">The second coordinate.</param>
    ///<returns>true if the coordinates are equal; otherwise, false.</returns>
    public static bool operator ==(GeoCoordinate left, GeoCoordinate right)
    {
        // Null is equal only to null; otherwise the value equality in Equals is used.
        return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
    }

    /// <summary>
    /// Gets a value that indicates whether this is the 'Null Island' <see cref="GeoCoordinate"/>.
    /// </summary>
    public bool IsNull => Equals(NullIsland);

    /// <summary>
    /// Gets a value that indicates whether this is the default (unknown) <see cref="GeoCoordinate"/>.
    /// </summary>
    public bool IsUnknown => Equals(Unknown);

    /// <summary>
    /// Gets or sets the latitude, measured in degrees.
    /// </summary>
    public double Latitude
    {
        get
        {
            return (_latitude);
        }
        set
        {
            _latitude = value;
        }
    }

    /// <summary>
    /// Gets or sets the longitude, measured in degrees.
    /// </summary>
    public double Longitude
    {
        get
        {
            return (_longitude);
        }
        set
        {
            _longitude = value;
        }
    }

    ///<summary>
    /// Indicates whether the current object is equal to another object of the same type.
    ///</summary>
    ///
    ///<returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    ///</returns>
    ///
    ///<param name="other">An object to compare with this object.</param>
    public bool Equals(GeoCoordinate other)
    {
        if (other is null)
        {
            return false;
        }

        // Double.Equals is used instead of ==, so that two NaN coordinates compare equal.
        return _latitude.Equals(other._latitude)
               && _longitude.Equals(other._longitude);
    }

    ///<summary>
    ///Indicates whether this instance and a specified object are equal.
    ///</summary>
    ///
    ///<returns>
    ///true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
    ///</returns>
    ///
    ///<param name="obj">Another object to compare to. </param>
    public override bool Equals(object obj)
    {
        if (obj is GeoCoordinate coord)
        {
            return Equals(coord);
        }
        // Any object that is not a GeoCoordinate falls back to reference equality, so it is never
        // equal.
        return base.Equals(obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"></see>.
    /// </returns>
    public override int GetHashCode()
    {
        return _latitude.GetHashCode() ^ _longitude.GetHashCode();
    }

    /// <summary>
    /// Returns a string representation of this instance.
    /// </summary>
    /// <returns>
    /// String in the form of: latitude + comma + longitude
    /// </returns>
    public override string ToString()
    {
        // Handled by value equality, so any coordinate with NaN in both parts prints as "Unknown".
        if (this == Unknown)
        {
            return "Unknown";
        }

        return _latitude.ToString("G", CultureInfo.InvariantCulture) + ", " + _longitude.ToString("G", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calculate the distance between two geocoordinates.
    /// </summary>
    /// <param name="targetCoordinates">The other coordinate to measure the distance to.</param>
    /// <param name="unitOfLength">The unit to return the result in. If this parameter is null then the default behaviour result will be returned in <see cref="UnitOfLength.Kilometers"/>.</param>
    /// <returns>Distance between the <see cref="GeoCoordinate"/>.</returns>
    public double DistanceTo(GeoCoordinate targetCoordinates, UnitOfLength unitOfLength = null)
    {
        // A null unit means kilometers.
        unitOfLength ??= UnitOfLength.Kilometers;

        const double degreesToRadians = Math.PI / 180.0D;
        const double radiansToDegrees = 180.0D / Math.PI;

        var lat1 = degreesToRadians * Latitude;
        var lat2 = degreesToRadians * targetCoordinates.Latitude;

        var diffLong = Longitude - targetCoordinates.Longitude;

        var diffLongRadians = degreesToRadians * diffLong;

        // Spherical law of cosines, which yields the central angle. Rounding can push the value
        // just past 1 for identical points, so it is kept within [-1, 1] before Acos.
        var distance = (Math.Sin(lat1) * Math.Sin(lat2)) + (Math.Cos(lat1) * Math.Cos(lat2)) * Math.Cos(diffLongRadians);

        distance = Math.Acos(Math.Min(1.0D, Math.Max(-1.0D, distance)));

        distance = distance * radiansToDegrees;
        // Each degree of arc counts as 60 nautical miles, and 1.1515 turns that into statute
        // miles; 1 degree gives about 69.09 miles.
        distance = distance * 60 * 1.1515;

        return unitOfLength.ConvertFromMiles(distance);
    }
}
