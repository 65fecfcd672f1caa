/*
 * Serves an image map's tiles through the server's API request endpoint and sets up the map's
 * coordinate system for either a geo-referenced or a plain image. GetOptionsAsync builds the
 * request, copies geo-reference control points when the map has them, and caches bounds.
 * ApplyProviderSpecificMapOptions then turns those options into a CRS expression and solid max
 * bounds. Before GetOptionsAsync runs, GetBounds falls back to image-sized bounds even for a
 * geo-referenced map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Lantedor.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Google;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Image
{
    public class ImageMapProviderInfo : MapProviderInfo
    {
        /// <summary>
        /// {0} takes the map entity id, and the doubled braces leave {z}/{x}/{y} literal, giving
        /// "&lt;id&gt;/{z}/{x}/{y}.png" for the client to fill per tile.
        /// </summary>
        private static readonly string _mapTileUrlTemplate = "{0}/{{z}}/{{x}}/{{y}}.png";
        private static readonly string _apiRequestUrlTemplate = "{0}/v2/entities/Roles/ExecuteApiRequest/";
        /// <summary>
        /// Only the max bounds set in ApplyProviderSpecificMapOptions use this factor;
        /// options.Bounds and _mapBounds use factor 1.
        /// </summary>
        private static readonly double _backgroundBoundsBufferMultiplier = 1.5;
        /// <summary>
        /// At max zoom z the image spans 2^z tiles of this many units, so 2^z × 256 per side.
        /// </summary>
        private static readonly int _imageTileSize = 256;

        /// <summary>
        /// Null when the client passed in is not a SecurityCenterClient. The null-conditional
        /// chains in GetOptionsAsync then give a null server URL and an empty device id.
        /// </summary>
        private readonly SecurityCenterClient _securityCenterClient;
        /// <summary>
        /// Invoked each time options are built, so every request carries the token current at that
        /// moment.
        /// </summary>
        private readonly Func<string> _tokenGetter;

        /// <summary>
        /// Holds the bounds from the latest GetOptionsAsync call and stays null until that method
        /// first runs; once it is set, GetBounds ignores its maxZoom argument.
        /// </summary>
        private double[,] _mapBounds;

        public override MapProviderType Type { get; } = MapProviderType.Image;

        public ImageMapProviderInfo(Guid id, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, Func<string> tokenGetter) : base(id)
        {
            _securityCenterClient = workspaceSecurityCenterClient as SecurityCenterClient;
            _tokenGetter = tokenGetter;
        }

        public override double[,] GetBounds(double maxZoom)
        {
            return _mapBounds ?? GetBufferedBounds(maxZoom);
        }

        public override async Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters)
        {
            var isGeoReferenced = false;
            var sourcePoints = new List<Microsoft.Maui.Graphics.Point>();
            var targetCoordinates = new List<GeoCoordinate>();

            // Only maps that have no external provider and are flagged geo-localized are checked
            // for a geo reference; all others are treated as plain images.
            if (parameters.MapEntity.ProviderId == Guid.Empty && parameters.MapEntity.GeoLocalized)
            {
                var geoReference = await parameters.MapEntity.GetGeoReferenceAsync();
                // One source and one target point are enough here, but
                // ApplyProviderSpecificMapOptions needs at least three of each, in equal counts,
                // or it falls back to the plain image CRS.
                if (geoReference != null && geoReference.IsValid && geoReference.SourcePoints.Any() && geoReference.TargetPoints.Any())
                {
                    isGeoReferenced = true;
                    sourcePoints = geoReference.SourcePoints.Select(p => new Microsoft.Maui.Graphics.Point(p.X, p.Y)).ToList();
                    targetCoordinates = geoReference.TargetPoints.Select(g => new GeoCoordinate(g.Latitude, g.Longitude)).ToList();
                }
            }

            // The token getter is invoked twice: once for the outer Authorization header as "Token
            // <value>", and once raw for the Authentication entry in the body's own Headers.
            var options = new ImageMapProviderOptions
            {
                Url = string.Format(_apiRequestUrlTemplate, _securityCenterClient?.Rest?.RestServerUrl),
                Headers = new Dictionary<string, string>
                {
                    { "Authorization", $"Token {_tokenGetter?.Invoke()}" },
                    { "MobileUniqueDeviceIdHeader", ((MobileRestConnection)_securityCenterClient?.Rest)?.MobileUniqueDeviceId ?? "" },
                },
                Body = new Dictionary<string, object>
                {
                    { "RoleType", RoleGuids.MapManagerRole.ToString() },
                    { "Url", string.Format(_mapTileUrlTemplate, parameters.MapEntity?.Id) },
                    { "Method", "GET" },
                    { "Headers", new Dictionary<string, string>() {{"Authentication", _tokenGetter?.Invoke() ?? "" }} }
                }

            };

            if (isGeoReferenced)
            {
                // Converts the points into the serializable Point and Coordinate helpers; each
                // number goes through ToString and double.Parse, both under the current culture.
                options.SourcePoints = sourcePoints.Select(point => new Point { X = double.Parse(point.X.ToString(), System.Globalization.NumberStyles.Float), Y = double.Parse(point.Y.ToString(), System.Globalization.NumberStyles.Float) }).ToList();
                options.TargetCoordinates = targetCoordinates.Select(coordinate => new Coordinate { Longitude = double.Parse(coordinate.Longitude.ToString(), System.Globalization.NumberStyles.Float), Latitude = double.Parse(coordinate.Latitude.ToString(), System.Globalization.NumberStyles.Float) }).ToList();
                // Geo-referenced maps cache world bounds and return without setting
                // options.Bounds.
                _mapBounds = GetBufferedWorldBounds();
                return options;
            }

            var maxZoom = parameters.MapEntity.MaxZoom;
            // For example, MaxZoom 3 gives 2^3 × 256 = 2048, so the bounds span a 2048 by 2048
            // image from (0, 0).
            options.Bounds = GetBufferedBounds(maxZoom);
            _mapBounds = GetBufferedBounds(maxZoom);

            return options;
        }
                                           
        public override void ApplyProviderSpecificMapOptions(ref MapOptions leafletMapOptions, ref IMapProviderOptions mapProviderOptions)
        {
            // Zoom 22 is used when the map options set no maximum; this zoom sizes the plain image
            // CRS and its bounds.
            var maxZoom = leafletMapOptions.MaxZoom ?? 22;

            // Check if the map is geo-referenced
            if (mapProviderOptions is ImageMapProviderOptions geoReferencedOptions &&
                geoReferencedOptions.SourcePoints != null &&
                geoReferencedOptions.TargetCoordinates != null &&
                geoReferencedOptions.SourcePoints.Count >= 3 &&
                geoReferencedOptions.TargetCoordinates.Count >= 3 &&
                geoReferencedOptions.SourcePoints.Count == geoReferencedOptions.TargetCoordinates.Count)
            {
                // Geo-referenced map case
                var settings = new JsonSerializerSettings
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore
                };

                var sourcePointsJson = JsonConvert.SerializeObject(geoReferencedOptions.SourcePoints, settings);
                var targetCoordinatesJson = JsonConvert.SerializeObject(geoReferencedOptions.TargetCoordinates, settings);
                // The CRS is passed as a JavaScript expression string. The camel-case resolver
                // makes the arrays serialize as x/y and longitude/latitude objects, and null
                // values are left out.
                leafletMapOptions.GeoReferencedImageCRS = $"GWM.createGeoReferencedImageCRS({sourcePointsJson}, {targetCoordinatesJson})";

                leafletMapOptions.MaxBounds = GetBufferedWorldBounds(_backgroundBoundsBufferMultiplier);
            }
            else
            {
                // Non-geo-referenced map case
                leafletMapOptions.Crs = $"GWM.createImageCRS({maxZoom})";
                leafletMapOptions.MaxBounds = GetBufferedBounds(maxZoom, _backgroundBoundsBufferMultiplier);
            }

            // Inertia is turned off and viscosity is set to 1, so dragging stops at the max bounds
            // rather than coasting past them.
            leafletMapOptions.InertiaDeceleration = 0;
            leafletMapOptions.Inertia = false;
            leafletMapOptions.InertiaMaxSpeed = 0;
            leafletMapOptions.MaxBoundsViscosity = 1;
        }

        private double[,] GetBufferedWorldBounds(double boundsMultiplier = 1)
        {
            var worldBounds = GeoBounds.WorldBounds();
            var rectWithBuffer = new ImageBounds(worldBounds.Northwest, worldBounds.Southeast);
            var bufferedBounds = GeoMath.Multiply<ImageBounds>(rectWithBuffer, boundsMultiplier);

            return BoundsToArray(bufferedBounds);
        }

        private double[,] GetBufferedBounds(double maxZoom, double boundsMultiplier = 1)
        {
            // For example, maxZoom 2 gives worldSize 4 and mapSize 1024, a 1024 by 1024 rectangle
            // anchored at (0, 0).
            double worldSize = Math.Pow(2, maxZoom);
            var mapSize = worldSize * _imageTileSize;
            var rectCorners = new GeoCoordinate(0, 0);
            var rectWithBuffer = new ImageBounds(rectCorners, mapSize, mapSize);
            var bufferedBounds = GeoMath.Multiply<ImageBounds>(rectWithBuffer, boundsMultiplier);

            return BoundsToArray(bufferedBounds);
        }

        private double[,] BoundsToArray(IBounds bounds)
        {
            // Null bounds give an empty array; otherwise row 0 holds the northwest latitude and
            // longitude and row 1 the southeast.
            return bounds == null
                ? new double[,] { }
                : new[,]
                {
                    { bounds.Northwest.Latitude, bounds.Northwest.Longitude },
                    { bounds.Southeast.Latitude, bounds.Southeast.Longitude },
                };
        }
    }
}
