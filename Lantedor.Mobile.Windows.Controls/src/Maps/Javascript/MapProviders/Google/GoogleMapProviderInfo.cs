/*
 * Google map provider built on the geo base class with an id and API key. Apart from its type, its
 * only change to the map options is turning off the attribution control.
 */
using System;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Geo;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Google
{
    public class GoogleMapProviderInfo : GeoMapProviderInfo
    {
        private static readonly string _urlFormatServer = "mt";
        private static readonly string _urlFormatRequest = "vt";
        /// <summary>
        /// Doubled braces survive string.Format as literal {x}, {y} and {z} for per-tile
        /// substitution, while {0} through {6} take positional arguments.
        /// </summary>
        private static readonly string _urlFormat = "http://{0}{1}.{5}/{2}/lyrs={3}&hl={4}&x={{x}}&y={{y}}&z={{z}}&key={6}";

        protected string _apiKey;
        private string _language = "en";
        private string _server = "google.com";
        private string _serverNum = "1";
        private string _url;

        public override MapProviderType Type { get; } = MapProviderType.Google;

        protected virtual string Version
        {
            get { return string.Format("m@249000000"); }
        }

        public GoogleMapProviderInfo(Guid id, string apiKey) : base(id, apiKey)
        {
        }

        public override void ApplyProviderSpecificMapOptions(ref MapOptions leafletMapOptions, ref IMapProviderOptions mapProviderOptions)
        {
            // Changes the passed map options in place and leaves the provider options untouched.
            leafletMapOptions.AttributionControl = false;
        }
    }
}
