using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Correlation.Maps;

#region IncidentMapObjectView class

/// <summary>
/// View model that provides data for the incident icon displayed in the map.
/// </summary>
public sealed class IncidentMapObjectView : MapObjectViewBase<IncidentMapObject>
{

    #region Life cycle

    /// <summary>
    /// Pin for an incident. It uses the same tint as automation pins, so only the glyph tells the
    /// two apart.
    /// </summary>
    public IncidentMapObjectView(IncidentMapObject mapObject) : base(mapObject)
    {
        // The glyph is loaded from the pins folder through the buffered image provider.
        Icon = BufferedImageProvider.GetBufferedImage("pins/incident_glyph.png");
        TintColor = Microsoft.Maui.Graphics.Colors.CornflowerBlue;
    }

    #endregion Life cycle
}

#endregion IncidentMapObjectView class
