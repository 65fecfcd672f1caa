using System.IO;

namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// Xym carries a measure value rather than a height.
    /// </summary>
    public enum Dimension
    {
        Xy,
        Xyz,
        Xym,
        Xyzm
    }

    public enum GeometryType
    {
        /// <summary>
        /// Point is a 0-dimensional (zero-volume) singleton set containing a single position in space (POINT).
        /// </summary>
        Point = 1,
        /// <summary>
        /// LineString is a 1-dimensional set containing a list of points joined by line segments.
        /// </summary>
        LineString = 2,
        /// <summary>
        /// These numbers follow the geometry type codes of the simple features well-known binary
        /// standard, so keep them as they are.
        /// </summary>
        Polygon = 3,
        MultiPoint = 4,
        MultiLineString = 5,
        MultiPolygon = 6,
        GeometryCollection = 7,
        CircularString = 8,
        CompoundCurve = 9,
        CurvePolygon = 10,
        MultiCurve = 11,
        MultiSurface = 12,
        Curve = 13,
        Surface = 14,
        PolyhedralSurface = 15,
        Tin = 16,
        Triangle = 17
    }
}

namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// Serialize writes into the stream it is given; its position and lifetime belong to the
    /// caller.
    /// </summary>
    public interface IGeometrySerializer
    {
        Geometry Deserialize(Stream stream);
        void Serialize(Geometry geometry, Stream stream);
    }
}
