/*
 * Builds Leaflet marker data for map views that support a bypass flag or an alarm halo. For any
 * other view, or when the pin icon service returns no icon, it returns null. Priority reports the
 * largest int value.
 */
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Views;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    public class LeafletMapObjectMarkerDataFactory : ILeafletMapObjectMarkerDataFactory
    {
        public int Priority
        {
            get => int.MaxValue;
        }

        private readonly IPinIconService _pinIconService;
        
        public LeafletMapObjectMarkerDataFactory(IPinIconService pinIconService)
        { 
            _pinIconService = pinIconService; 
        }

        public LeafletMapObjectMarkerDataBase CreateMarkerDataFrom(IMapObjectView mapObjectView)
        {
            // Only views that implement at least one of the intrusion view interfaces get a marker
            // from this factory.
            if (mapObjectView is IBypassableMapObjectView || mapObjectView is IHaloMapObjectView)
            {
                var pinIcon = _pinIconService.GetPinIcon(mapObjectView, 1d);
                if (pinIcon != null)
                    return new LeafletMapObjectMarkerData(mapObjectView, new ImgIcon(pinIcon));
            }
            return null;
        }
    }
}
