/*
 * Holds a polygon as one exterior ring plus any number of interior rings. Both constructors
 * guarantee non-null rings, so IsEmpty and Dimension can read the exterior ring without checks.
 */
using System.Collections.Generic;

namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// An area bounded by an exterior ring, with optional interior rings (holes).
    /// </summary>
    public class Polygon : Geometry
    {
        public Polygon()
            : this(new LineString())
        {
        }

        public Polygon(LineString exteriorRing, IEnumerable<LineString> interiorRings = null)
        {
            ExteriorRing = exteriorRing ?? new LineString();
            // The interior rings are copied into a new list, so later changes to the caller's
            // sequence do not reach the polygon.
            InteriorRings = interiorRings == null ? new List<LineString>() : new List<LineString>(interiorRings);
        }

        public LineString ExteriorRing { get; }

        public List<LineString> InteriorRings { get; }

        public override GeometryType GeometryType => GeometryType.Polygon;

        public override bool IsEmpty => ExteriorRing.IsEmpty;

        public override Dimension Dimension => ExteriorRing.Dimension;
    }
}
