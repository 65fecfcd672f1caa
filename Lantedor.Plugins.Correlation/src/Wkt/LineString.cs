using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// Points joined by line segments. A polygon ring is a line string whose last point repeats
    /// the first.
    /// </summary>
    public class LineString : Geometry
    {
        public LineString()
        {
            Points = new List<Point>();
        }

        public LineString(IEnumerable<Point> points)
        {
            Points = new List<Point>(points);
        }

        public List<Point> Points { get; }

        public override GeometryType GeometryType => GeometryType.LineString;

        public override bool IsEmpty => Points.Count == 0;

        public override Dimension Dimension => Points.Count == 0 ? Dimension.Xy : Points[0].Dimension;

        public bool IsClosed => Points.Count > 0 && Points.First().X == Points.Last().X && Points.First().Y == Points.Last().Y;
    }
}
