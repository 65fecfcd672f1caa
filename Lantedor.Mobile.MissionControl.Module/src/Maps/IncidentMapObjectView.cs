/*
 * Shows an incident on the map by its name, with a fixed incident pin glyph tinted by the
 * incident's color.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.MissionControl.Maps;

public sealed class IncidentMapObjectView : MapObjectViewBase<McIncidentMapObject>
{
    public IncidentMapObjectView(McIncidentMapObject mapObject) : base(mapObject)
    {
        Name = mapObject.Incident.Name;

        Icon = BufferedImageProvider.GetBufferedImage("pins/mc_incident_glyph.png");
        TintColor = Color.FromArgb(mapObject.Incident.Color);
    }
}
