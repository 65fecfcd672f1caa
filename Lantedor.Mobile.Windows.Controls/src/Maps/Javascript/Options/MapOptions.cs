using Newtonsoft.Json;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

public class MapOptions
{
    /// <summary>
    /// Min zoom for map
    /// </summary>
    public double? MinZoom { get; set; }

    /// <summary>
    /// Max zoom for map
    /// </summary>
    public double? MaxZoom { get; set; }

    /// <summary>
    /// A bounding box representing where the map should be constrained
    /// [south west] 
    /// [north east]
    /// </summary>
    public double[,] MaxBounds { get; set; }

    /// <summary>
    /// Allow map to bounce at zooming
    /// Default : True
    /// </summary>
    public bool? BounceAtZoomLimits { get; set; }

    /// <summary>
    /// The rate with which the inertial movement slows down, in pixels/second².
    /// Default : Initialized to 3,400 on map init (912 on CRS.Simple)
    /// </summary>
    public int? InertiaDeceleration { get; set; }

    /// <summary>
    /// True if panning inertia is enabled
    /// Default : True
    /// </summary>
    public bool? Inertia { get; set; }

    /// <summary>
    /// Max speed of the inertial movement, in pixels/second
    /// Default : 3000
    /// </summary>
    public int? InertiaMaxSpeed { get; set; }

    /// <summary>
    /// The rate with which the inertial movement slows down when it's outside of the min/max bounds.
    /// Initialized to 0.9 if maxbounds are not defined, otherwise to 0.75 on map init.
    /// </summary>
    public double? MaxBoundsViscosity { get; set; }

    /// <summary>
    /// Show Attribution Control for maps
    /// </summary>
    public bool? AttributionControl { get; set; }

    /// <summary>
    /// Margins for map attribution
    ///  - left
    ///  - top
    ///  - right
    ///  - bottom
    /// default : [0,0,0,0]
    /// </summary>
    public AttributionMargin AttributionMargin { get; set; }

    /// <summary>
    /// Null leaves the browser map's own default in place, like the other nullable options here.
    /// </summary>
    public bool? CenterViewOnSelect { get; set; }

    public bool? KeepSelectedWhenOutOfBounds { get; set; }

    /// <summary>
    /// Written as raw script text rather than a quoted JSON string, so the value must be a valid
    /// expression on the map side.
    /// </summary>
    [JsonConverter(typeof(PlainJsonStringConverter))]
    public string Crs { get; set; } = null;

    [JsonConverter(typeof(PlainJsonStringConverter))]
    public string GeoReferencedImageCRS { get; set; } = null;

    /// <summary>
    /// The initial map bounds
    /// Default : null
    /// </summary>
    public double[,] InitialBounds { get; set; }

    /// <summary>
    /// Initial map center position in WGS84
    /// </summary>
    public double[] Center { get; set; }

    /// <summary>
    /// Position of the attribution control
    /// </summary>
    public string AttributionPosition { get; set; } = "bottomleft";

    public ClusteringOption Clustering { get; set; }

    /// <summary>
    /// The default only sets clustering: 50 pixel radius, chunked loading, no spiderfy; everything
    /// else stays null for the map to decide.
    /// </summary>
    public static MapOptions CreateDefault() =>
        new()
        {
            Clustering = new ClusteringOption
            {
                SpiderfyOnMaxZoom = false,
                MaxClusterRadius = 50,
                ChunkedLoading = true
            }
        };
}
