/*
 * Wraps a map object view as a map clustering item. Its position is read once from the map
 * object's latitude and longitude when the item is built, so later changes to the object don't
 * move it.
 */
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps;
internal sealed class ClusterItem : Java.Lang.Object, IClusterItem
{
    public LatLng Position { get; }

    public string Snippet { get; }

    public string Title { get; }

    public IMapObjectView View { get; }

    public ClusterItem(IMapObjectView view)
    {
        View = view;

        IMapObject mapObject = view.MapObject;
        this.Position = new LatLng(mapObject.Latitude, mapObject.Longitude);
    }
}
