/*
 * Draws an action plan map object as the action plan glyph pin, tinted cornflower blue.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Correlation.Maps;

#region AutomationMapObjectView class

internal sealed class AutomationMapObjectView : MapObjectViewBase<AutomationMapObject>
{
    #region Life cycle

    public AutomationMapObjectView(AutomationMapObject mapObject) : base(mapObject)
    {
        // The image is loaded through the buffered image provider using the pin resource path.
        Icon = BufferedImageProvider.GetBufferedImage("pins/actionplan_glyph.png");
        TintColor = Microsoft.Maui.Graphics.Colors.CornflowerBlue;
    }

    #endregion Life cycle
}

#endregion AutomationMapObjectView class
