/*
 * Provides static geographic helpers: bearing and haversine distance between latitude/longitude
 * pairs, rotation of a Point about another, a Mercator projection to and from a unit square, and
 * even-odd point-in-polygon and segment-crossing tests. GetDistanceInMeters goes through the
 * private Distance in kilometers and scales by 1000. GeographicToLogical and LogicalToGeographic
 * share the Scale and Offset constants, so changing one of them moves both directions together.
 */
using System;
using System.Collections.Generic;
using Lantedor.Plugins.Correlation.Wkt;

namespace Lantedor.Plugins.Correlation
{
    public static class GeoTools
    {
        public const double EarthCircumferenceInMeters = 40075017;
        public const double EarthRadiusInMeters = 6378100;
        public const double InverseTwoPi = 0.15915494309189533577;
        public const double RadiansToDegrees = 57.2957795130823;
        public const int MaxLatitudeValue = 85;
        public const int MaxLongitudeValue = 180;
        /// <summary>
        /// The inverse projection divides by ScaleY and subtracts OffsetY, so these four constants
        /// must stay consistent across both methods.
        /// </summary>
        private const double ScaleY = -GeoTools.InverseTwoPi;
        private const double OffsetY = 0.5;
        private const double ScaleX = GeoTools.InverseTwoPi;
        private const double OffsetX = 0.5;

        /// <summary>
        /// Initial great-circle bearing from A to B; Atan2 yields -180..180 and adding 360 before
        /// the modulo maps it to 0..360. Example: A (0,0) to B (0,-1) gives y &lt; 0 and x = 0, so
        /// -90 becomes 270.
        /// </summary>
        public static double GetBearingInDegrees(double latA, double lonA, double latB, double lonB)
        {
            var latARad = GeoTools.ToRadian(latA);
            var latBRad = GeoTools.ToRadian(latB);
            var dLonRad = GeoTools.ToRadian(lonB - lonA);
            var y = Math.Cos(latBRad) * Math.Sin(dLonRad);
            var x = Math.Cos(latARad) * Math.Sin(latBRad) - Math.Sin(latARad) * Math.Cos(latBRad) * Math.Cos(dLonRad);
            var rad = Math.Atan2(y, x);
            return (GeoTools.ToDegree(rad) + 360) % 360;
        }

        public static double GetDistanceInMeters(double latA, double lonA, double latB, double lonB)
        {
            var a = new Coordinate(latA, lonA);
            var b = new Coordinate(latB, lonB);
            // Distance uses a 6371 km radius, not EarthRadiusInMeters.
            var distanceInKm = GeoTools.Distance(a, b, DistanceType.Kilometers);
            var distanceInMeters = distanceInKm * 1000;

            return distanceInMeters;
        }

        /// <summary>
        /// Rotates by angle degrees about originPoint, counterclockwise in standard axes: (1,0)
        /// about (0,0) by 90 gives (0,1). X and Y are nullable, so a null coordinate makes the sum
        /// null and it becomes 0.
        /// </summary>
        public static Point GetRotatedPoint(Point point, Point originPoint, double angle)
        {
            // A zero angle returns the same instance rather than a new Point.
            if (angle.Equals(0))
            {
                return point;
            }
            var angleInRadian = ToRadian(angle);
            var sin = Math.Sin(angleInRadian);
            var cos = Math.Cos(angleInRadian);
            var translatedX = point.X - originPoint.X;
            var translatedY = point.Y - originPoint.Y;
            var resultX = originPoint.X + (cos * translatedX - sin * translatedY);
            var resultY = originPoint.Y + (sin * translatedX + cos * translatedY);
            return new Point(resultX.GetValueOrDefault(), resultY.GetValueOrDefault(), null, null);
        }

        /// <summary>
        /// Mercator projection to a unit square. Longitude -180..180 maps to X 0..1, and 180 gives
        /// pi/180 * 180 * InverseTwoPi + 0.5 = 1.0. Latitude 0 gives Y 0.5. Because ScaleY is negative, Y
        /// grows toward the south.
        /// </summary>
        public static Point GeographicToLogical(double latitude, double longitude)
        {
            var sinLatitude = Math.Sin(latitude * 0.01745329251994329576923690768522);
            var scaleX = GeoTools.ScaleX;
            var scaleY = GeoTools.ScaleY;
            var x = longitude * 0.01745329251994329576923690768522 * scaleX + GeoTools.OffsetX;
            var y = 0.5 * Math.Log((1.0 + sinLatitude) / (1.0 - sinLatitude)) * scaleY + GeoTools.OffsetY;
            var point = new Point(x, y, null, null);
            // Y exceeds 1 only south of about -85.05 degrees and at -90, where the log term
            // becomes infinite; only this upper bound is clamped.
            if (point.Y.GetValueOrDefault() > 1.0 && point.Y.HasValue)
            {
                point = new Point(point.X.GetValueOrDefault(), 1.0, null, null);
            }
            return point;
        }

        /// <summary>
        /// Even-odd ray casting: j trails i and starts at the last vertex, so the closing edge is
        /// tested first. An edge counts when it straddles the horizontal line through location and
        /// its crossing lies to the right of location. An empty list returns false.
        /// </summary>
        public static bool Intersects(IList<Point> polygon, Point location)
        {
            var i = 0;
            var j = polygon.Count - 1;
            var oddNodes = false;
            for (i = 0; i < polygon.Count; i++)
            {
                Point p1 = polygon[i];
                Point p2 = polygon[j];
                if ((p1.Y > location.Y) != (p2.Y > location.Y))
                {
                    // Division is by a nonzero value because the straddle test implies p1.Y
                    // differs from p2.Y. Square (0,0),(2,0),(2,2),(0,2) with location (1,1): only
                    // edge (2,2)-(2,0) crosses right of X 1, so the result is true.
                    if (location.X < (p2.X - p1.X) * (location.Y - p1.Y) / (p2.Y - p1.Y) + p1.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }
            return oddNodes;
        }

        /// <summary>
        /// Same test over ExteriorRing points only; a null polygon returns false.
        /// </summary>
        public static bool Intersects(Polygon polygon, Point location)
        {
            if (polygon == null)
            {
                return false;
            }
            var i = 0;
            var j = polygon.ExteriorRing.Points.Count - 1;
            var oddNodes = false;
            var polygonPoints = polygon.ExteriorRing.Points;
            for (i = 0; i < polygonPoints.Count; i++)
            {
                var p1 = polygonPoints[i];
                var p2 = polygonPoints[j];

                if ((p1.Y > location.Y) != (p2.Y > location.Y))
                {
                    if (location.X < (p2.X - p1.X) * (location.Y - p1.Y) / (p2.Y - p1.Y) + p1.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }
            return oddNodes;
        }

        /// <summary>
        /// Solves for r along AB and s along CD; the segments cross when both lie in 0..1, touching
        /// endpoints included. double.Epsilon makes the parallel check effectively an exact-zero
        /// test, and parallel lines return true only when both numerators are zero.
        /// </summary>
        public static bool IsIntersecting(Point a, Point b, Point c, Point d)
        {
            var denominator = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
            var numerator1 = (a.Y - c.Y) * (d.X - c.X) - (a.X - c.X) * (d.Y - c.Y);
            var numerator2 = (a.Y - c.Y) * (b.X - a.X) - (a.X - c.X) * (b.Y - a.Y);
            const double Epsilon = double.Epsilon;

            // Detect coincident lines
            if (Math.Abs(denominator.GetValueOrDefault()) <= Epsilon)
            {
                return Math.Abs(numerator1.GetValueOrDefault()) <= Epsilon && Math.Abs(numerator2.GetValueOrDefault()) <= Epsilon;
            }

            var r = numerator1 / denominator;
            var s = numerator2 / denominator;

            return (r >= 0 && r <= 1) && (s >= 0 && s <= 1);
        }

        /// <summary>
        /// Inverts GeographicToLogical: atan(sinh) undoes the Mercator log. X 1 gives 0.5 *
        /// RadiansToDegrees * 2π = 180.
        /// </summary>
        public static Coordinate LogicalToGeographic(Point logicalPoint)
        {
            var yNormal = (logicalPoint.Y - OffsetY) / ScaleY;
            var latitude = Math.Atan(Math.Sinh(yNormal.GetValueOrDefault())) * RadiansToDegrees;
            var xNormal = logicalPoint.X - OffsetX;
            var longitude = xNormal.GetValueOrDefault() * RadiansToDegrees / InverseTwoPi;
            return new Coordinate(latitude, longitude);
        }

        public static double ToDegree(double rad)
        {
            return rad / Math.PI * 180.0;
        }

        public static double ToRadian(double val)
        {
            return (Math.PI / 180) * val;
        }

        private static double Distance(Coordinate pos1, Coordinate pos2, DistanceType type)
        {
            // Earth radius in miles or kilometers; the result is in the same unit.
            var R = (type == DistanceType.Miles) ? 3960 : 6371;
            var dLat = ToRadian(pos2.Latitude - pos1.Latitude);
            var dLon = ToRadian(pos2.Longitude - pos1.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(ToRadian(pos1.Latitude)) * Math.Cos(ToRadian(pos2.Latitude)) *
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Min(1, ...) keeps Asin in its domain when rounding pushes sqrt(a) slightly above 1
            // near antipodal points.
            var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            return R * c;
        }

        private enum DistanceType
        {
            Miles,
            Kilometers
        };
    }
}
