/*
 * Options payload for the image map provider. Url, Headers and Body carry the tile request, Bounds
 * holds the plain image extent, and SourcePoints with TargetCoordinates hold the geo-reference
 * control points.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Client;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Image
{
    internal class ImageMapProviderOptions : IMapProviderOptions
    {
        public string Url { get; set; }
        public string Token { get; set; }
        public IDictionary<string, string> Headers { get; set; }
        public IDictionary<string, object> Body { get; set; }
        public double[,] Bounds { get; set; }
        public IList<Point> SourcePoints { get; set; }
        public IList<Coordinate> TargetCoordinates { get; set; }

        /// <summary>
        /// Headers and Body start as empty dictionaries, so entries can be added without null
        /// checks.
        /// </summary>
        public ImageMapProviderOptions()
        {
            Headers = new Dictionary<string, string>();
            Body = new Dictionary<string, object>();
        }
    }

    // Helper classes to match JSON structure
    internal class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>
    /// Like Point above, it holds only the fields that get serialized into the geo-referenced CRS
    /// expression.
    /// </summary>
    internal class Coordinate
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
