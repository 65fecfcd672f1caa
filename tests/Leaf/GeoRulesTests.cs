/*
 * Tests the geographic helpers. Distance values carry a unit, convert between units, compare and
 * sort by real length, and parse and format text. Great-circle distance, degree conversion and the
 * Mercator mapping to a unit square are checked. Geographic boxes normalise their edges, test
 * containment and overlap, wrap across the antimeridian and grow around their centre. Expected
 * values are worked out by hand from the inputs, with tolerances given as decimal places.
 */
using Lantedor.Client;

namespace Lantedor.Tests.Leaf;

public class DistanceTests
{
    [Fact]
    public void Converts_between_units_and_compares_by_length()
    {
        var mile = new Distance(1, DistanceUnit.StatuteMiles);
        Assert.Equal(1609.344, mile.ToMeters().Value, 6);
        // A statute mile is 1609.344 m, which is exactly 5280 feet of 0.3048 m.
        Assert.Equal(5280, mile.ToFeet().Value, 6);
        Assert.Equal(1.5, new Distance(1500, DistanceUnit.Meters).ToKilometers().Value, 9);
        Assert.Equal(DistanceUnit.Kilometers, new Distance(1500, DistanceUnit.Meters).ToKilometers().Units);

        var km = new Distance(1, DistanceUnit.Kilometers);
        var m999 = new Distance(999, DistanceUnit.Meters);
        Assert.True(km.CompareTo(m999) > 0);
        Assert.True(m999.IsLessThanOrEqualTo(km));
        // 3280.83 ft × 0.3048 = 999.997 m, just under the kilometre, so the comparison converts
        // units instead of comparing raw values.
        Assert.True(new Distance(3280.83, DistanceUnit.Feet).IsLessThanOrEqualTo(km));
        Assert.False(mile.IsLessThanOrEqualTo(km));

        // OrderBy uses the comparison across units, giving 999 m, then 1000 m, then 1609.344 m.
        var sorted = new[] { mile, m999, km }.OrderBy(d => d).ToArray();
        Assert.Equal(new[] { m999, km, mile }, sorted);
    }

    [Theory]
    [InlineData("0.5 mi", 0.5, DistanceUnit.StatuteMiles)]
    [InlineData("800 m", 800, DistanceUnit.Meters)]
    [InlineData("2km", 2, DistanceUnit.Kilometers)]
    [InlineData("150", 150, DistanceUnit.Meters)]
    [InlineData(" 300 Feet ", 300, DistanceUnit.Feet)]
    public void Parses_a_number_with_an_optional_unit(string text, double value, DistanceUnit units)
    {
        Assert.True(Distance.TryParse(text, out var distance));
        Assert.Equal(value, distance.Value);
        Assert.Equal(units, distance.Units);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("far")]
    [InlineData("5 parsecs")]
    public void Rejects_what_is_not_a_distance(string text)
    {
        Assert.False(Distance.TryParse(text, out _));
    }

    [Fact]
    public void Formats_the_value_rounded_with_its_unit_symbol()
    {
        var invariant = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Equal("1.5 km", new Distance(1500, DistanceUnit.Meters).ToKilometers().ToString("U", invariant));
        // 1200 ft is 365.76 m, or 0.2273 mi, which the "U" format rounds to two decimals with its
        // symbol.
        Assert.Equal("0.23 mi", new Distance(1200, DistanceUnit.Feet).ToStatuteMiles().ToString("U", invariant));
    }
}

public class GeoToolsTests
{
    [Fact]
    public void Distance_between_two_coordinates_is_the_great_circle_distance_in_meters()
    {
        var paris = new GeoCoordinate(48.8566, 2.3522);
        var london = new GeoCoordinate(51.5074, -0.1278);

        var distance = GeoTools.GetDistance(paris, london);

        Assert.Equal(DistanceUnit.Meters, distance.Units);
        // The Paris to London great circle is about 343.5 km, so the range allows for rounding in
        // the Earth radius used.
        Assert.InRange(distance.Value, 343_000, 344_500);
        // The extension on a latitude value must give the same value as the coordinate overload,
        // not just a close one.
        Assert.Equal(distance.Value, paris.Latitude.GetDistance(paris.Longitude, london.Latitude, london.Longitude).Value);
        Assert.Equal(0, GeoTools.GetDistance(paris, paris).Value);
    }

    [Fact]
    public void Distance_across_the_antimeridian_is_the_short_way_round()
    {
        var west = new GeoCoordinate(0, 179.9);
        var east = new GeoCoordinate(0, -179.9);

        // 0.2 degrees of longitude at the equator is about 22 km.
        Assert.InRange(GeoTools.GetDistance(west, east).Value, 22_000, 23_000);
    }

    [Fact]
    public void Degrees_and_distances_convert_both_ways_at_a_latitude()
    {
        // One degree of longitude is about 111.32 km at the equator and half that at 60 degrees.
        Assert.Equal(111320, GeoTools.DecimalDegreesToDistance(1, 0).Value, 6);
        // 111320 × cos 60° = 55660. The inverse below turns 55.66 km at 60 degrees back into one
        // degree.
        Assert.Equal(55660, GeoTools.DecimalDegreesToDistance(1, 60).Value, 0);
        Assert.Equal(1, GeoTools.DistanceToDecimalDegrees(new Distance(55.66, DistanceUnit.Kilometers), 60), 6);
    }

    [Fact]
    public void Mercator_projection_maps_the_origin_to_the_middle_and_round_trips()
    {
        GeoTools.GeographicToLogical(0, 0, out var x0, out var y0);
        Assert.Equal(0.5, x0, 9);
        Assert.Equal(0.5, y0, 9);

        GeoTools.GeographicToLogical(45.5, -73.6, out var x, out var y);
        // Smaller y means further north, so y grows southward in the logical square.
        Assert.True(x < 0.5 && y < 0.5); // west of Greenwich, north of the equator
        var back = GeoTools.LogicalToGeographic(x, y);
        Assert.Equal(45.5, back.Latitude, 6);
        Assert.Equal(-73.6, back.Longitude, 6);
    }
}

public class GeoBoundsTests
{
    [Fact]
    public void Edges_given_in_any_order_make_the_same_box()
    {
        // The arguments are given north, west, south, east. The swapped form below has its edges
        // in the wrong order and must be normalised into the same box.
        var bounds = new GeoBounds(50, -10, 40, 10);
        var swapped = new GeoBounds(40, 10, 50, -10);

        Assert.Equal(45, bounds.Center.Latitude, 9);
        Assert.Equal(0, bounds.Center.Longitude, 9);
        Assert.Equal(10, bounds.Height, 9);
        Assert.Equal(20, bounds.Width, 9);
        // Center is (45, 0), height is 50 − 40 and width is 10 − (−10).
        Assert.Equal((50d, -10d, 40d, 10d), (bounds.North, bounds.West, bounds.South, bounds.East));
        Assert.True(bounds == swapped);
    }

    [Fact]
    public void Containment_and_intersection()
    {
        var outer = new GeoBounds(50, -10, 40, 10);
        var inner = new GeoBounds(46, -2, 44, 2);
        var touching = new GeoBounds(60, 10, 50, 20);
        var apart = new GeoBounds(-10, 100, -20, 110);

        Assert.True(GeoMath.Contains(outer, new GeoCoordinate(45, 5)));
        Assert.False(GeoMath.Contains(outer, new GeoCoordinate(45, 15)));
        Assert.True(GeoMath.Contains(outer, inner));
        Assert.False(GeoMath.Contains(inner, outer));
        Assert.True(GeoMath.Intersects(outer, inner));
        // touching shares only the corner at (50, 10) with outer, and that shared corner counts as
        // an intersection.
        Assert.True(GeoMath.Intersects(outer, touching));
        Assert.False(GeoMath.Intersects(outer, apart));
        // A geographic box and an image box cannot be compared, so the call throws instead of
        // returning false.
        Assert.Throws<ArgumentException>(() => GeoMath.Intersects<IBounds>(outer, new ImageBounds(50, -10, 40, 10)));
    }

    [Fact]
    public void Intersection_wraps_across_the_antimeridian()
    {
        var westOfLine = new GeoBounds(new GeoCoordinate(0, 175), 2, 2);
        var eastOfLine = new GeoBounds(new GeoCoordinate(0, -175), 2, 2);
        var overLine = new GeoBounds(new GeoCoordinate(0, 179), 4, 2);
        var pastLine = new GeoBounds(new GeoCoordinate(0, -179), 4, 2);

        // Centres ten degrees apart across the line stay apart at size 2. The wider pair, whose
        // centres are two degrees apart across it, overlap over the line.
        Assert.False(GeoMath.Intersects(westOfLine, eastOfLine));
        Assert.True(GeoMath.Intersects(overLine, pastLine));
    }

    [Fact]
    public void Multiplying_grows_around_the_center_and_stops_at_the_world_edge()
    {
        var bounds = new GeoBounds(50, -10, 40, 10);

        var doubled = GeoMath.Multiply(bounds, 2);
        // Height 10 doubles to 20 around latitude 45, giving 35 to 55. Width 20 doubles to 40
        // around longitude 0, giving −20 to 20.
        Assert.Equal((55d, -20d, 35d, 20d), (doubled.North, doubled.West, doubled.South, doubled.East));
        // A factor of 1 returns the same instance rather than a copy.
        Assert.Same(bounds, GeoMath.Multiply(bounds, 1));

        // The centre is at (75, 135). Tripling gives north 75 + 15 = 90, and east 135 + 105 = 240,
        // which is capped at 180.
        var huge = GeoMath.Multiply(new GeoBounds(80, 100, 70, 170), 3);
        Assert.Equal(90, huge.North, 9);
        Assert.Equal(180, huge.East, 9);

        var world = GeoBounds.WorldBounds();
        Assert.Equal((-180d, 180d), (world.West, world.East));
    }
}
