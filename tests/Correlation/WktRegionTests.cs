/*
 * Tests the WKT reader and writer on polygons and points, rejection of malformed text, and a
 * region search term that checks whether a latitude and longitude fall inside a polygon. WKT lists
 * x before y, so longitude comes first in the text, while the region check takes latitude first.
 */
using Lantedor.Plugins.Correlation.Searching;
using Lantedor.Plugins.Correlation.Wkt;
using Lantedor.Plugins.Correlation.Wkt.Wkt;
using Point = Lantedor.Plugins.Correlation.Wkt.Point;

namespace Lantedor.Tests.Correlation;

public class WktRegionTests
{
    // x = longitude, y = latitude: a square around Montreal with a hole-free ring.
    private const string Square = "POLYGON ((-74 45, -73 45, -73 46, -74 46, -74 45))";

    [Fact]
    public void Polygon_parses_and_serializes_back()
    {
        // Deserialize returns the base geometry type. IsType both asserts the concrete type and
        // casts to it.
        var polygon = Assert.IsType<Polygon>(Geometry.Deserialize<WktSerializer>(Square));

        Assert.Equal(5, polygon.ExteriorRing.Points.Count);
        Assert.Equal(-73d, polygon.ExteriorRing.Points[1].X);
        Assert.Equal(46d, polygon.ExteriorRing.Points[2].Y);
        // Writing back gives text identical to the input, spacing and parentheses included.
        Assert.Equal(Square, polygon.Serialize<WktSerializer>());

        // A lower-case keyword is accepted. The output below is upper case and writes 2 without a
        // decimal point.
        var point = Assert.IsType<Point>(Geometry.Deserialize<WktSerializer>("point z (1.5 2 3)"));
        Assert.Equal(Dimension.Xyz, point.Dimension);
        Assert.Equal("POINT Z (1.5 2 3)", point.Serialize<WktSerializer>());
    }

    /// <summary>
    /// Each case breaks one rule: the first has unbalanced parentheses, the second a non-numeric
    /// coordinate, the third a three-value point inside a two-dimensional ring.
    /// </summary>
    [Theory]
    [InlineData("POLYGON ((0 0, 1 0, 1 1)")]
    [InlineData("POLYGON ((0 0, 1 x, 1 1, 0 0))")]
    [InlineData("POLYGON ((0 0, 1 0 5, 1 1, 0 0))")]
    public void Malformed_text_is_refused(string wkt)
    {
        Assert.Throws<FormatException>(() => Geometry.Deserialize<WktSerializer>(wkt));
    }

    /// <summary>
    /// The square spans latitudes 45 to 46 and longitudes −74 to −73, so 45.5, −73.5 is inside and
    /// latitude 47 is outside. NotIn inverts each answer.
    /// </summary>
    [Theory]
    [InlineData(ExtendedAttributeSearchComparison.In, 45.5, -73.5, true)]
    [InlineData(ExtendedAttributeSearchComparison.In, 47.0, -73.5, false)]
    [InlineData(ExtendedAttributeSearchComparison.NotIn, 47.0, -73.5, true)]
    [InlineData(ExtendedAttributeSearchComparison.NotIn, 45.5, -73.5, false)]
    public void Region_term_tests_point_in_polygon(ExtendedAttributeSearchComparison comparison, double lat, double lon, bool expected)
    {
        var term = ExtendedAttributeSearchTerm.BuildRegionComparison("Region", comparison, Square);

        Assert.Equal(expected, term.PerformRegionComparison(lat, lon));
    }

    [Fact]
    public void Region_that_is_not_a_polygon_matches_nothing()
    {
        var term = ExtendedAttributeSearchTerm.BuildRegionComparison("Region", ExtendedAttributeSearchComparison.NotIn, "LINESTRING (0 0, 1 1)");

        // Even NotIn gives false here, so a region that is not a polygon matches nothing rather
        // than counting as outside.
        Assert.False(term.PerformRegionComparison(0.5, 0.5));
    }
}
