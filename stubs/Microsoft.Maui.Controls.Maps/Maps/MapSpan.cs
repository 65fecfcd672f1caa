// Stands in for the Microsoft.Maui.Controls.Maps package, which NuGet does not serve here.
namespace Microsoft.Maui.Maps;

/// <summary>
/// A region of the map: a centre and the height and width of the region in degrees.
/// </summary>
public sealed class MapSpan
{
    const double EarthRadiusKm = 6371;
    const double EarthCircumferenceKm = EarthRadiusKm * 2 * Math.PI;

    /// <summary>
    /// One metre of latitude, in degrees: the smallest span kept.
    /// </summary>
    const double MinimumRangeDegrees = 0.001 / EarthCircumferenceKm * 360;

    /// <summary>
    /// Spans are kept between one metre and the whole globe (90 degrees of latitude, 180 of
    /// longitude).
    /// </summary>
    public MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center;
        LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, MinimumRangeDegrees), 90.0);
        LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, MinimumRangeDegrees), 180.0);
    }

    public Location Center { get; }

    public double LatitudeDegrees { get; }

    public double LongitudeDegrees { get; }

    /// <summary>
    /// Half the shorter side of the region. A degree of longitude shrinks with the cosine of the
    /// latitude, so the same span in degrees covers less ground away from the equator.
    /// </summary>
    public Distance Radius
    {
        get
        {
            double latitudeKm = EarthCircumferenceKm * LatitudeDegrees / 360;
            double latitudeCircumferenceKm = EarthCircumferenceKm * Math.Cos(Center.Latitude * Math.PI / 180.0);
            double longitudeKm = LongitudeDegrees / 360 * latitudeCircumferenceKm;
            return new Distance(1000 * Math.Min(latitudeKm, longitudeKm) / 2);
        }
    }
}
