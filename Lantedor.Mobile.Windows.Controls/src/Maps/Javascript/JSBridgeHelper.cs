/*
 * Converts strings returned by page scripts into .NET values: a Guid, a bool, a pair of
 * coordinates from a box string and one coordinate from LatLng text. Numbers parse with the
 * invariant culture, so a dot is the decimal separator under any device locale.
 */
using Lantedor.Client;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// An helper class to deserialize message sent from the javascript bridge
    /// </summary>
    public class JSBridgeHelper
    {
        /// <summary>
        /// Text that is not a Guid maps to Guid.Empty rather than throwing.
        /// </summary>
        public static Guid GetId(string id) => Guid.TryParse(id, out var parsedId) ? parsedId : Guid.Empty;

        /// <summary>
        /// Parse a boolean
        /// </summary>
        /// <param name="b">boolean represented as a string</param>
        /// <returns>boolean</returns>
        public static bool GetBool(string b)
        {
            if (bool.TryParse(b.ToLower(), out var parsed))
            {
                return parsed;
            }
            else
            {
                throw new FormatException("JSBridgeHelper: Couldn't parse a bool from the parameter (parameter: \"" + b + "\")");
            }
        }

        /// <summary>
        /// Expects four comma-separated numbers: the first coordinate takes the fourth and first
        /// values, the second takes the second and third, so "1,2,3,4" gives (4,1) and (2,3); any
        /// other count gives (null, null).
        /// </summary>
        public static (GeoCoordinate, GeoCoordinate) GetBoundsFromBox(string box)
        {
            var blist = box.Split(',');

            if (blist.Length == 4)
            {
                var x1 = double.Parse(blist[0], CultureInfo.InvariantCulture);
                var y1 = double.Parse(blist[1], CultureInfo.InvariantCulture);
                var x2 = double.Parse(blist[2], CultureInfo.InvariantCulture);
                var y2 = double.Parse(blist[3], CultureInfo.InvariantCulture);

                var nw = new GeoCoordinate(y2, x1);
                var ne = new GeoCoordinate(y1, x2);

                return (nw, ne);

            }
            return (null, null);
        }

        public static GeoCoordinate GetCoordinateFromLatLng(string latlng)
        {
            // Each number needs a decimal point: "LatLng(45.5, -73.6)" gives (45.5, -73.6), while
            // "LatLng(45, -73)" does not match and yields null.
            var latlngRegex = new Regex(@"LatLng\((-?\d+\.\d*?),\s*(-?\d+\.\d*?)\)");

            var result = latlngRegex.Match(latlng);
            if (result.Success && result.Groups.Count == 3)
            {
                var lat = result.Groups[1].Captures[0].Value;
                var lng = result.Groups[2].Captures[0].Value;

                return new GeoCoordinate(double.Parse(lat, CultureInfo.InvariantCulture), double.Parse(lng, CultureInfo.InvariantCulture));
            }
            return null;
        }
    }
}
