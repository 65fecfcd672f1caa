using Lantedor.Client;
using Microsoft.Maui.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// Converts between the native map's regions and the geographic bounds the map engines use.
/// </summary>
public static class MapSpanExtensions
{
    /// <summary>
    /// The region centred on the bounds and as tall and wide, in degrees, as they are.
    /// </summary>
    public static MapSpan ToMapSpan(this IBounds bounds) =>
        new(new Location(bounds.Center.Latitude, bounds.Center.Longitude), bounds.North - bounds.South, bounds.East - bounds.West);

    /// <summary>
    /// The bounds of the region: half its height above and below its centre, half its width on
    /// either side.
    /// </summary>
    public static GeoBounds ToGeoBounds(this MapSpan span)
    {
        var halfLatitude = span.LatitudeDegrees / 2;
        var halfLongitude = span.LongitudeDegrees / 2;
        return new GeoBounds(
            new GeoCoordinate(span.Center.Latitude + halfLatitude, span.Center.Longitude - halfLongitude),
            new GeoCoordinate(span.Center.Latitude - halfLatitude, span.Center.Longitude + halfLongitude));
    }
}
