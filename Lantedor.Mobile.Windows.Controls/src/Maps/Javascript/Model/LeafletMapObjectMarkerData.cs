/*
 * Marker payload for one map object view, carrying its icon and flags for selection, clustering
 * and enlarging.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public sealed class LeafletMapObjectMarkerData : LeafletMapObjectMarkerDataBase, IMarkerMapObject
{
    public LeafletMapObjectMarkerData()
    {
    }

    /// <summary>
    /// Keeps the map object's type id privately next to the icon and selectable flag.
    /// </summary>
    public LeafletMapObjectMarkerData(IMapObjectView mapObjectView, MarkerIcon icon, bool selectable = true) :
        base(mapObjectView.MapObject)
    {
        _type = mapObjectView.MapObject.Type;
        Icon = icon;
        Selectable = selectable;
    }

    private System.Guid _type;

    /// <summary>
    /// Both flags start true unless the caller turns them off.
    /// </summary>
    public bool Clusterable { get; set; } = true;

    public bool EnlargeWhenSelected { get; set; } = true;

    public MarkerIcon Icon { get; set; }
}
