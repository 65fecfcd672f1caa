using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Client.Extensions;

/// <summary>
/// A static class providing extension methods to GeoCoordinate 
/// </summary>
public static class CoordinateExtensions
{
    /// <summary>
    /// Converts a IList of GeoCoordinate to a pair of GeoCoordinate describing bounds of those coordinates
    /// </summary>
    /// <param name="points">List of GeoCoordinate to convert in coordinate bounds. Latitude range is -90 to + 90 and longitude range is -180 to +180</param>
    /// <returns><see cref="GeoCoordinate"/> pair of bounds (top-left and bottom-right coordinates)</returns>
    public static (GeoCoordinate, GeoCoordinate) ToCoordinateBounds(this IEnumerable<GeoCoordinate> points)
    {
        // An empty sequence gives (null, null), which callers treat as no bounds.
        if (!points.Any())
            return (null, null);

        // The sequence is enumerated several times, once per Any, Max and Min, so a lazy source is
        // evaluated repeatedly.
        var maxLatitude = points.Max(p => p.Latitude);
        var minLatitude = points.Min(p => p.Latitude);
        var maxLongitude = points.Max(p => p.Longitude);
        var minLongitude = points.Min(p => p.Longitude);

        // The northwest corner takes the maximum latitude with the minimum longitude. Crossing the
        // antimeridian is not handled.
        var northWestGeo = new GeoCoordinate(maxLatitude, minLongitude);
        var southEastGeo = new GeoCoordinate(minLatitude, maxLongitude);

        return (northWestGeo, southEastGeo);
    }

    /// <summary>
    /// Converts a 2 dimensional array into a pair of GeoCoordinate bounds.
    /// </summary>
    /// <param name="points">2 dimensional array of position where [ [ longitude1, latitude1 ], [longitude2, latitude2], [ ..., ... ] ]</param>
    /// <returns><see cref="GeoCoordinate"/> pair of bounds (top-left and bottom-right coordinates)</returns>
    public static (GeoCoordinate, GeoCoordinate) ToCoordinateBounds(this double[,] points)
    {
        if (points?.Rank != 2)
            return (null, null);

        // Each row of the array holds one position as [longitude, latitude].
        var rows = Enumerable.Range(0, points.GetLength(0));

        // Column 1 of each row is used as latitude and column 0 as longitude.
        var convertedPoints = rows
            .Select(i => new GeoCoordinate(points[i, 1], points[i, 0]));

        return convertedPoints.ToCoordinateBounds();
    }
}
