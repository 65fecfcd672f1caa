/*
 * Turns incident map views that have an icon into Leaflet marker data, and returns null for every
 * other view.
 */
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.MissionControl.Maps;

public class LeafletMapObjectMarkerDataFactory : ILeafletMapObjectMarkerDataFactory
{
    public int Priority => 0;

    public LeafletMapObjectMarkerDataBase? CreateMarkerDataFrom(IMapObjectView mapObjectView)
    {
        if (mapObjectView is IncidentMapObjectView { Icon: not null } incidentMapObjectView)
        {
            // The key pairs the icon's hash code, as text, with the tint as RGB, so views sharing
            // an icon and a tint get equal keys.
            var markerIconKey = new MarkerIconKey
            {
                IconKey = incidentMapObjectView.Icon.GetHashCode().ToString(),
                Color = incidentMapObjectView.TintColor.ToRGB()
            };
            return new LeafletMapObjectMarkerData(incidentMapObjectView, markerIconKey, true);
        }

        return null;
    }
}
