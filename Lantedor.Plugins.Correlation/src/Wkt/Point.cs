namespace Lantedor.Plugins.Correlation.Wkt
{
    /// <summary>
    /// A single position. X and Y are null for an empty point; Z is a height, M a measure.
    /// </summary>
    public class Point : Geometry
    {
        public Point()
        {
        }

        public Point(double? x, double? y, double? z = null, double? m = null)
        {
            X = x;
            Y = y;
            Z = z;
            M = m;
        }

        public double? X { get; set; }

        public double? Y { get; set; }

        public double? Z { get; set; }

        public double? M { get; set; }

        public override GeometryType GeometryType => GeometryType.Point;

        public override bool IsEmpty => !X.HasValue && !Y.HasValue;

        public override Dimension Dimension
        {
            get
            {
                if (Z.HasValue)
                {
                    return M.HasValue ? Dimension.Xyzm : Dimension.Xyz;
                }
                return M.HasValue ? Dimension.Xym : Dimension.Xy;
            }
        }
    }
}
