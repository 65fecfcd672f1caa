using System;
using System.Collections.Generic;
using System.Linq;
using CoordinateExtensions = Lantedor.Client.Extensions.CoordinateExtensions;

namespace Lantedor.Client;

/// <summary>
/// Represents utility methods to deal with <see cref="Bounds"/> manipulation.
/// </summary>
public static class GeoMath
{
    /// <summary>
    /// Determines if a geographic coordinate is inside the container bounds.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="containerBounds">The <see cref="IBounds"/> representing the containing geographic area.</param>
    /// <param name="coordinate">The <see cref="GeoCoordinate"/> to test for containment.</param>
    /// <returns>true if the specified coordinate is within the containing bounds; false otherwise.</returns>
    public static bool Contains<T>(T containerBounds, GeoCoordinate coordinate) where T : IBounds
    {
        return Contains(coordinate, containerBounds.Northwest, containerBounds.Southeast);
    }

    /// <summary>
    /// Determines if a <see cref="Bounds"/> is inside the container bounds.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="containerBounds">The <see cref="IBounds"/> representing the containing geographic area.</param>
    /// <param name="containedBounds">The <see cref="IBounds"/> to test for containment.</param>
    /// <returns>true if the contained bounds are within the containing bounds; false otherwise.</returns>
    public static bool Contains<T>(T containerBounds, T containedBounds) where T : IBounds
    {
        // Both bounds must be GeoBounds or both ImageBounds; any mix throws.
        if (containerBounds is GeoBounds && containedBounds is GeoBounds || containerBounds is ImageBounds && containedBounds is ImageBounds)
        {
            // Being axis-aligned, the bounds are contained once both opposite corners are inside.
            if (!Contains(containedBounds.Northwest, containerBounds.Northwest, containerBounds.Southeast))
                return false;

            if (!Contains(containedBounds.Southeast, containerBounds.Northwest, containerBounds.Southeast))
                return false;

            return true;
        }

        throw new ArgumentException("Invalid bounds for Contains. Bounds must be of same type.");
    }

    /// <summary>
    /// Determines if two bounds instances have intersecting areas.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="firstBounds">The first bounds.</param>
    /// <param name="secondBounds">The second bounds.</param>
    /// <returns>True if the bounds have intersecting areas.</returns>
    public static bool Intersects<T>(T firstBounds, T secondBounds) where T : IBounds
    {
        if (firstBounds is GeoBounds firstGeoBounds && secondBounds is GeoBounds secondGeoBounds)
        {
            return GeoIntersects(firstGeoBounds, secondGeoBounds);
        }

        if (firstBounds is ImageBounds firstImgBound && secondBounds is ImageBounds secondImgBounds)
        {
            return CartesianIntersects(firstImgBound, secondImgBounds);
        }

        throw new ArgumentException("Invalid bounds intersection. Bounds must be of same type.");
    }

    /// <summary>
    /// Determines if the polygon represented by a list of coordinates is visible in a geographic area.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="points">The array of coordinates represented of a closed polygon.</param>
    /// <param name="bounds">The geographic area.</param>
    /// <returns>True if some part of the shape is visible in the geographic area.</returns>
    public static bool IsPolygonVisibleInBounds<T>(IEnumerable<GeoCoordinate> points, T bounds) where T: IBounds
    {
        var polygonBounds = GetBoundsFromPolygon(points, bounds);
        if (polygonBounds == null)
        {
            return false;
        }
        // For axis-aligned boxes Intersects already covers containment; the Contains calls only
        // repeat that check.
        return Intersects<IBounds>(polygonBounds, bounds) || Contains<IBounds>(polygonBounds, bounds) || Contains<IBounds>(bounds, polygonBounds);
    }

    /// <summary>
    /// Multiplies the specified bounds by a factor.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="bounds">The specified bounds.</param>
    /// <param name="factor">The multiplication factor.</param>
    /// <returns>The enlarged bounds.</returns>
    public static IBounds Multiply<T>(T bounds, double factor) where T : IBounds{
        return Multiply(bounds, factor, factor);
    }

    /// <summary>
    /// Multiplies the specified bounds by a factor in the longitude and latitude directions separatly.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="bounds">The specified bounds.</param>
    /// <param name="factorLongitude">Longitude multiplication factor.</param>
    /// <param name="factorLatitude">Latitude multiplication factor.</param>
    /// <returns>The enlarged bounds.</returns>
    public static IBounds Multiply<T>(T bounds, double factorLongitude, double factorLatitude)
        where T: IBounds
    {
        // The clone is made even when it is never used, because the factors are 1.
        var resultBounds = bounds.Clone();

        // Do nothing when factors are 1.
        if (factorLatitude == 1 && factorLongitude == 1)
            return bounds;

        // This is the growth of each side along longitude; a half width of 10 with factor 1.5
        // moves west and east out by 5.
        var latMeridianShift = bounds.HalfWidth * factorLongitude - bounds.HalfWidth;
        var latParallelShift = bounds.HalfHeight * factorLatitude - bounds.HalfHeight;

        var minY = bounds.MinimumLatitude;
        var maxY = bounds.MaximumLatitude;
        var minX = bounds.MinimumLongitude;
        var maxX = bounds.MaximumLongitude;

        // Clamped to the bounds' own range rather than wrapped, so bounds enlarged past ±180 stop
        // at the edge.
        var west = LimitCoordinate(bounds.West - latMeridianShift, minX, maxX);
        var north = LimitCoordinate(bounds.North + latParallelShift, minY, maxY);
        var east = LimitCoordinate(bounds.East + latMeridianShift, minX, maxX);
        var south = LimitCoordinate(bounds.South - latParallelShift, minY, maxY);

        resultBounds.Initialize(north, west, south, east);
        return resultBounds;
    }

    /// <summary>
    /// Crops the provided bounds to the dimensions of the provided aspect ratio.
    /// </summary>
    /// <param name="bounds">The bounds to crop.</param>
    /// <param name="aspectRatio">The target width to height ratio.</param>
    public static IBounds CropBoundsToAspectRatio<T>(T bounds, double aspectRatio) where T : IBounds
    {
        if (aspectRatio <= 0)
            throw new ArgumentException("Invalid aspect ratio. It must be greater than zero.");

        if (bounds.Height == 0)
            throw new ArgumentException("Invalid bound height. It must be greater than zero.");

        var boundRatio = bounds.Width / bounds.Height;

        // Epsilon makes this almost an exact match, so ratios that are nearly equal still get
        // rescaled.
        if (Math.Abs(boundRatio - aspectRatio) < double.Epsilon)
            return bounds;

        var factor = boundRatio / aspectRatio;

        // Only one axis is shrunk. With a 4:1 box and a 2:1 target the factor is 2, and the width
        // is halved to match.
        if (factor > 1)
        {
            //Too much width
            return Multiply(bounds, 1 / factor, 1);
        }

        //Too much height
        return Multiply(bounds, 1, factor);
    }

    /// <summary>
    /// Ensures that the given current value uses the semantics of the second range. For example, let's take a
    /// latitude value of -91 and a range of -90 to +90. Since -91 is out of the legal range, the normalized
    /// value would be +90 because latitude uses a circular range semantic. The maximum applicable limit to
    /// latitude value is the poles so the value must be inverted.
    /// </summary>
    /// <param name="coordinate">The value that needs to be contained in the specified range.</param>
    /// <param name="minValue">The lower bound of the specified value range.</param>
    /// <param name="maxValue">The upper bound of the specified value range.</param>
    /// <returns>The normalized value using the semantics of the provided range.</returns>
    public static double NormalizeCoordinate(double coordinate, double minValue, double maxValue)
    {
        // Values already in range come back untouched, even though the formula would map the max
        // to the min.
        if (coordinate >= minValue && coordinate <= maxValue)
            return coordinate;

        var range = Math.Abs(maxValue - minValue);
        var halfRange = range / 2.0;
        // Wraps into [min, max). For min -90 and max 90 the range is 180, so -91 becomes 89.
        return coordinate - Math.Floor((coordinate + halfRange) / range) * range;
    }

    /// <summary>
    /// Determines if the polygon represented by a list of coordinates contains the center of the current view.
    /// </summary>
    /// <typeparam name="T">A <see cref="Bounds"/>.</typeparam>
    /// <param name="points">The array of coordinates represented of a closed polygon.</param>
    /// <param name="bounds">The geographic area.</param>
    /// <returns>True if the conditions for transformation are fulfilled, otherwise False.</returns>
    public static bool PolygonContainsCenterOfBounds<T>(IEnumerable<GeoCoordinate> points, T bounds) where T : IBounds
    {
        var polyBounds = GetBoundsFromPolygon(points, bounds);
        return polyBounds != null && Contains(bounds.Center, polyBounds.Northwest, polyBounds.Southeast);
    }

    #region Private Members

    private static bool CartesianIntersects(ImageBounds firstBounds, ImageBounds secondBounds)
    {
        // With these default limits, NormalizeCoordinate leaves image gaps unchanged.
        return IntersectsInternal(firstBounds, secondBounds, double.MinValue, double.MaxValue);
    }

    private static bool Contains(GeoCoordinate coordinate, GeoCoordinate topLeft, GeoCoordinate bottomRight)
    {
        return Contains(coordinate.Latitude, coordinate.Longitude, topLeft, bottomRight);
    }

    private static bool Contains(double latitude, double longitude, GeoCoordinate topLeft, GeoCoordinate bottomRight)
    {
        // Min and Max make the test work whichever corner is given first.
        var topBorder = Math.Max(topLeft.Latitude, bottomRight.Latitude);
        var bottomBorder = Math.Min(bottomRight.Latitude, topLeft.Latitude);

        if (latitude <= topBorder && latitude >= bottomBorder)
        {
            var leftBorder = Math.Min(topLeft.Longitude, bottomRight.Longitude);
            var rightBorder = Math.Max(bottomRight.Longitude, topLeft.Longitude);
            if (longitude <= rightBorder && longitude >= leftBorder)
            {
                return true;
            }
        }

        return false;
    }

    private static bool GeoIntersects(GeoBounds firstBounds, GeoBounds secondBounds)
    {
        // The gap between centers is wrapped, so boxes on either side of the antimeridian can
        // still intersect.
        return IntersectsInternal(firstBounds, secondBounds, -GeoBounds.LongitudeRange, GeoBounds.LongitudeRange);
    }

    private static IBounds GetBoundsFromPolygon(IEnumerable<GeoCoordinate> points, IBounds referenceBounds)
    {
        var (northWestGeo, southEastGeo) = CoordinateExtensions.ToCoordinateBounds(points);

        IBounds polyBounds = null;
        if (northWestGeo == null || southEastGeo == null)
        {
            return polyBounds;
        }

        // The polygon box takes the type of the reference so that the later checks see matching
        // types. Any other IBounds gives null.
        if (referenceBounds is GeoBounds)
        {
            polyBounds = new GeoBounds(northWestGeo, southEastGeo);
        }
        else if (referenceBounds is ImageBounds)
        {
            polyBounds = new ImageBounds(northWestGeo, southEastGeo);
        }

        return polyBounds;
    }

    /// <summary>
    /// Two boxes overlap when the gap between their centers is at most the sum of their half
    /// extents on each axis. Touching edges count as overlapping.
    /// </summary>
    private static bool IntersectsInternal<T>(T firstBounds, T secondBounds, double minLongitude = double.MinValue, double maxLongitude = double.MaxValue) where T : IBounds
    {
        var latitudeGap = Math.Abs(firstBounds.Center.Latitude - secondBounds.Center.Latitude);
        var longitudeGap = Math.Abs(firstBounds.Center.Longitude - secondBounds.Center.Longitude);
        var normalizedLongitudeGap = Math.Abs(NormalizeCoordinate(longitudeGap, minLongitude, maxLongitude));

        var totalWidth = firstBounds.HalfWidth + secondBounds.HalfWidth;
        var totalHeight = firstBounds.HalfHeight + secondBounds.HalfHeight;

        return latitudeGap <= totalHeight && normalizedLongitudeGap <= totalWidth;
    }

    private static double LimitCoordinate(double coordinate, double minValue, double maxValue)
    {
        if (coordinate > maxValue)
            return maxValue;

        if (coordinate < minValue)
            return minValue;

        return coordinate;
    }

    #endregion
}
