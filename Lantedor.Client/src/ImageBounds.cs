using System;
using System.ComponentModel;

namespace Lantedor.Client;

/// <summary>
/// Structure containing a image coordinate pair.
/// </summary>
[TypeConverter(typeof(ImageBoundsConverter))]
public sealed class ImageBounds : Bounds, IFormattable
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBounds" /> class.
    /// </summary>
    public ImageBounds()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBounds" /> class.
    /// </summary>
    /// <param name="topLeft">The upper left coordinate.</param>
    /// <param name="bottomRight">The lower right coordinate.</param>
    public ImageBounds(GeoCoordinate topLeft, GeoCoordinate bottomRight)
        : base([topLeft, bottomRight])
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBounds" /> class.
    /// </summary>
    /// <param name="center">The center.</param>
    public ImageBounds(GeoCoordinate center)
        : base(center)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBounds" /> class.
    /// </summary>
    /// <param name="center">The center position of the coordinates.</param>
    /// <param name="width">The width in image coordinates.</param>
    ///<param name="height">The height in image coordinates.</param>
    public ImageBounds(GeoCoordinate center, double width, double height)
        : base(center)
    {
        // Image space keeps half extents just as GeoBounds does, in image units.
        HalfWidth = width / 2;
        HalfHeight = height / 2;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBounds"/> class.
    /// </summary>
    /// <param name="north">The north.</param>
    /// <param name="west">The west.</param>
    /// <param name="south">The south.</param>
    /// <param name="east">The east.</param>
    public ImageBounds(double north, double west, double south, double east)
    {
        // Bypasses the base edge constructor and initializes directly.
        Initialize(north, west, south, east);
    }

    #endregion

    /// <inheritdoc />
    public override IBounds Clone()
    {
        return new ImageBounds(Northwest, Southeast);
    }

    #region Operator Overloading

    /// <summary>
    /// Determines whether the specified <see cref="ImageBounds" />s are equal.
    /// </summary>
    /// <param name="rect1">The first rect.</param>
    /// <param name="rect2">The second rect.</param>
    /// <returns><c>true</c> if the specified <see cref="ImageBounds" />s are equal; otherwise, <c>false</c>.</returns>
    public static bool operator ==(ImageBounds rect1, ImageBounds rect2)
    {
        if (ReferenceEquals(rect1, rect2))
        {
            return true;
        }

        // Both null is already handled by the reference check; exactly one null gives false.
        return !ReferenceEquals(rect1, null) && !ReferenceEquals(rect2, null) && rect1._center == rect2._center &&
               rect1.HalfWidth == rect2.HalfWidth &&
               rect1.HalfHeight == rect2.HalfHeight;
    }

    /// <summary>
    /// Determines whether the specified <see cref="ImageBounds" />s are not equal.
    /// </summary>
    /// <param name="rect1">The first rect.</param>
    /// <param name="rect2">The second rect.</param>
    /// <returns><c>true</c> if the specified <see cref="ImageBounds" />s are not equal; otherwise, <c>false</c>.</returns>
    public static bool operator !=(ImageBounds rect1, ImageBounds rect2)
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
    public override bool Equals(object obj) => obj is ImageBounds other && this == other;

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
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

    #endregion

    #region Private Members

    string IFormattable.ToString(string format, IFormatProvider provider)
    {
        return string.Format(provider, "{0:" + format + "} {1:" + format + "}", Northwest, Southeast);
    }

    /// <inheritdoc />
    protected override double NormalizeLongitude(double longitude)
    {
        // Image coordinates are not circular, so they are passed through without wrapping.
        return longitude;
    }

    /// <inheritdoc />
    protected override double NormalizeLatitude(double latitude)
    {
        return latitude;
    }

    #endregion
}
