/*
 * Declares the distance units and the contract for a rectangular latitude/longitude area. The area
 * exposes its center, corners, edges, half sizes, extreme coordinates and a name, and can be
 * cloned or reset in place.
 */
using System.Text.Json.Serialization;

namespace Lantedor.Client;

public enum DistanceUnit
{
    Kilometers,
    Meters,
    Centimeters,
    NauticalMiles,
    StatuteMiles,
    Feet,
    Inches
}

public interface IBounds
{
    GeoCoordinate Center { get; }

    double Height { get; }
    double Width { get; }

    GeoCoordinate Southwest { get; }

    GeoCoordinate Northeast { get; }

    GeoCoordinate Northwest { get; }

    GeoCoordinate Southeast { get; }

    double South { get; }
    double North { get; }
    double East { get; }
    double West { get; }

    public string Name { get; set; }

    double HalfHeight { get; }

    double HalfWidth { get; }

    double MaximumLatitude { get; }

    double MinimumLatitude { get; }

    double MaximumLongitude { get; }

    double MinimumLongitude { get; }

    IBounds Clone();

    /// <summary>
    /// Takes the edges in north, west, south, east order, which differs from the order of the edge
    /// properties.
    /// </summary>
    void Initialize(double north, double west, double south, double east);
}
