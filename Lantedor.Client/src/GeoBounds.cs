using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Client;

/// <summary>
/// Structure containing a geographic coordinate pair.
/// </summary>
[TypeConverter(typeof(GeoBoundsConverter))]
public sealed class GeoBounds : Bounds, IFormattable
{
    /// <summary>
    /// Constant used to avoid magic numbers
    /// </summary>
    public static readonly double LatitudeRange = 90;

    /// <summary>
    /// Constant used to avoid magic numbers
    /// </summary>
    public static readonly double LongitudeRange = 180;

    #region Properties

    /// <summary>
    /// Gets the maximum latitude.
    /// </summary>
    /// <value>The maximum latitude.</value>
    public override double MaximumLatitude => LatitudeRange;

    /// <summary>
    /// Gets the minimum latitude.
    /// </summary>
    /// <value>The minimum latitude.</value>
    public override double MinimumLatitude => -LatitudeRange;

    /// <summary>
    /// Gets the maximum longitude.
    /// </summary>
    /// <value>The maximum longitude.</value>
    public override double MaximumLongitude => LongitudeRange;

    /// <summary>
    /// Gets the minimum longitude.
    /// </summary>
    /// <value>The minimum longitude.</value>
    public override double MinimumLongitude => -LongitudeRange;

    /// <inheritdoc />
    public override double East => IsWorldView() ? MaximumLongitude : base.East;

    /// <inheritdoc />
    public override double West => IsWorldView() ? MinimumLongitude : base.West;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds" /> class.
    /// </summary>
    public GeoBounds()
        : base(GeoCoordinate.NullIsland)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds" /> class.
    /// </summary>
    /// <param name="coordinates">The coordinates.</param>
    public GeoBounds(IEnumerable<GeoCoordinate> coordinates)
        : base(coordinates)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds" /> class.
    /// </summary>
    /// <param name="topLeft">The upper left coordinate.</param>
    /// <param name="bottomRight">The lower right coordinate.</param>
    public GeoBounds(GeoCoordinate topLeft, GeoCoordinate bottomRight)
        : base([topLeft, bottomRight])
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds" /> class.
    /// </summary>
    /// <param name="center">The center position of the coordinates.</param>
    /// <param name="width">The width in geographic coordinates.</param>
    ///<param name="height">The height in geographic coordinates.</param>
    public GeoBounds(GeoCoordinate center, double width, double height)
        : base(center)
    {
        // Bounds keep a center with half extents, so a width of 10 degrees is stored as a half
        // width of 5.
        HalfWidth = width / 2;
        HalfHeight = height / 2;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds" /> class.
    /// </summary>
    /// <param name="center">The center position of the coordinates.</param>
    /// <param name="meters">The width in geographic coordinates.</param>
    public GeoBounds(GeoCoordinate center, double meters)
        : base(center)
    {
        // The meter span is halved before it is converted, the width scaled at the center latitude
        // and the height without scaling, so 1000 m at the equator gives half extents of about
        // 0.0045 degrees.
        var decimalDegree = MetersToDecimalDegrees(meters / 2, _center.Latitude);
        HalfWidth = decimalDegree;
        HalfHeight = MetersToDecimalDegrees(meters / 2, 0);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeoBounds"/> class.
    /// </summary>
    /// <param name="north">The north.</param>
    /// <param name="west">The west.</param>
    /// <param name="south">The south.</param>
    /// <param name="east">The east.</param>
    public GeoBounds(double north, double west, double south, double east)
        : base(north, west, south, east)
    {
    }

    #endregion

    /// <inheritdoc />
    public override IBounds Clone()
    {
        // Rebuilt from the two corners, so the copy has the same center and half extents without
        // sharing the center instance.
        return new GeoBounds(Northwest, Southeast);
    }

    #region Operator Overloading

    /// <summary>
    /// Determines whether the specified <see cref="GeoBounds" />s are equal.
    /// </summary>
    /// <param name="rect1">The first rect.</param>
    /// <param name="rect2">The second rect.</param>
    /// <returns><c>true</c> if the specified <see cref="GeoBounds" />s are equal; otherwise, <c>false</c>.</returns>
    public static bool operator ==(GeoBounds rect1, GeoBounds rect2)
    {
        if (ReferenceEquals(rect1, rect2))
        {
            return true;
        }

        if (rect1 is null || rect2 is null)
        {
            return false;
        }

        // Exact floating-point comparison of center and half extents; bounds built from rounded
        // corners may differ in the last bit and compare unequal.
        return rect1._center == rect2._center &&
               rect1.HalfWidth == rect2.HalfWidth &&
               rect1.HalfHeight == rect2.HalfHeight;
    }

    /// <summary>
    /// Determines whether the specified <see cref="GeoBounds" />s are not equal.
    /// </summary>
    /// <param name="rect1">The first rect.</param>
    /// <param name="rect2">The second rect.</param>
    /// <returns><c>true</c> if the specified <see cref="GeoBounds" />s are not equal; otherwise, <c>false</c>.</returns>
    public static bool operator !=(GeoBounds rect1, GeoBounds rect2)
    {
        return !(rect1 == rect2);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
        return obj is GeoBounds other && this == other;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
        // Uses the same three fields as the equality operator, so bounds that are equal also hash
        // the same.
        return _center.GetHashCode() ^ HalfWidth.GetHashCode() ^ HalfHeight.GetHashCode();
    }

    /// <inheritdoc/>
    public string ToString(IFormatProvider provider)
    {
        return ((IFormattable)this).ToString(null, provider);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return ((IFormattable)this).ToString(null, null);
    }

    /// <summary>
    /// Get a <see cref="GeoBounds"/> setup with the world bounds
    /// </summary>
    /// <returns>Gets the full world bounds</returns>
    public static GeoBounds WorldBounds()
    {
        // The northwest corner is (90, -180) and the southeast corner is (-90, 180), so the half
        // width is 180 and IsWorldView holds.
        var northGeoCoordinate = new GeoCoordinate(LatitudeRange, -LongitudeRange);
        var southGeoCoordinate = new GeoCoordinate(-LatitudeRange, LongitudeRange);
        return new GeoBounds(northGeoCoordinate, southGeoCoordinate);
    }

    #endregion

    #region Private Methods

    private bool IsWorldView()
    {
        // A half width of 180 degrees spans all longitudes; East and West then report ±180
        // directly instead of the values derived from the center.
        return Math.Abs(HalfWidth - MaximumLongitude) < double.Epsilon;
    }

    string IFormattable.ToString(string format, IFormatProvider provider)
    {
        // A null format gives "{0:}", which prints each corner with its plain ToString, the two
        // separated by a space.
        return string.Format(provider, "{0:" + format + "} {1:" + format + "}", Northwest, Southeast);
    }

    private static double MetersToDecimalDegrees(double meters, double latitude)
    {
        // formula is 111,320 meters = 1° Latitude and (111,320 x cos latitude)m = 1° Longitude
        var degreesPerRads = Math.PI / LongitudeRange;
        // One degree is about 111,320 m scaled by the cosine of the latitude. The divisor goes to
        // zero at the poles, so the result grows without bound there.
        return meters / (111320 * Math.Cos(latitude * degreesPerRads));
    }

    /// <inheritdoc />
    protected override double NormalizeLongitude(double longitude)
    {
        // Longitudes outside ±180 wrap around; for example 190 becomes -170.
        return GeoMath.NormalizeCoordinate(longitude, MinimumLongitude, MaximumLongitude);
    }

    /// <inheritdoc />
    protected override double NormalizeLatitude(double latitude)
    {
        return GeoMath.NormalizeCoordinate(latitude, MinimumLatitude, MaximumLatitude);
    }

    #endregion
}
