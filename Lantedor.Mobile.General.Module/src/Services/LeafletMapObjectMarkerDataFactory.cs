using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Markers of the alarms and mobile users shown on a map: their pin icon, tinted with their color.
/// Other views are left to the other factories.
/// </summary>
public sealed class LeafletMapObjectMarkerDataFactory : ILeafletMapObjectMarkerDataFactory
{
    private readonly IPinIconService _pinIconService;

    public LeafletMapObjectMarkerDataFactory(IPinIconService pinIconService)
    {
        _pinIconService = pinIconService;
    }

    /// <summary>
    /// Below the factories of the modules with their own map objects.
    /// </summary>
    public int Priority => 0;

    /// <inheritdoc />
    public LeafletMapObjectMarkerDataBase CreateMarkerDataFrom(IMapObjectView mapObjectView)
    {
        var type = mapObjectView?.MapObject?.Type;
        if (type != EntityTypeId.Alarm && type != EntityTypeId.MobileUser)
        {
            return null;
        }

        var pinIcon = _pinIconService.GetPinIcon(mapObjectView, 1d);
        return pinIcon == null ? null : new LeafletMapObjectMarkerData(mapObjectView, new ImgIcon(pinIcon));
    }
}
