using Android.Gms.Maps;
using Android.Gms.Maps.Utils.Clustering;
using Java.Lang;

// ReSharper disable once CheckNamespace, because this is the namespace of the class.
namespace Lantedor.SecurityCenterMobile.Android.Handlers;

/// <summary>
/// Implements Android map callback.
/// </summary>
/// <seealso cref="Java.Lang.Object" />
/// <seealso cref="ClusterManager.IOnClusterClickListener" />
/// <seealso cref="IOnMapReadyCallback" />
internal sealed class MapCallbackHandler : Java.Lang.Object, IOnMapReadyCallback, ClusterManager.IOnClusterClickListener
{
    /// <summary>
    /// Both callbacks are forwarded to this handler, so it must be alive whenever the map calls
    /// back.
    /// </summary>
    private readonly ExtendedMapHandler mapHandler;

    /// <summary>
    /// Initializes a new instance of the <see cref="MapCallbackHandler" /> class.
    /// </summary>
    /// <param name="extendedMapHandler">The extended map handler.</param>
    public MapCallbackHandler(ExtendedMapHandler extendedMapHandler)
    {
        mapHandler = extendedMapHandler;
    }

    /// <summary>
    /// Invoked when a Cluster has been clicked.
    /// </summary>
    /// <param name="cluster">The cluster.</param>
    /// <returns>
    /// true if the listener has consumed the event (i.e. the default behavior should not occur); false
    /// otherwise (i.e. the default behavior should occur).  The default behavior is for the camera to move to the
    /// marker and an info window to appear.
    /// </returns>
    public bool OnClusterClick(ICluster? cluster) => mapHandler.OnClusterClick(cluster);

    /// <summary>
    /// Invoked when <see cref="GoogleMap" /> is ready.
    /// </summary>
    /// <param name="googleMap">The google map.</param>
    public void OnMapReady(GoogleMap? googleMap) => mapHandler.OnMapReady(googleMap);
}
