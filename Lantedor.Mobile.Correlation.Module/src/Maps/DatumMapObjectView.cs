/*
 * Draws a datum map object using the icon image and background colour of the supplied DatumIcon.
 */
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Correlation.Maps;

#region DatumMapObjectView class

/// <summary>
/// Map object view that displays datum icon as per DatumAgent extension
/// </summary>
public sealed class DatumMapObjectView : MapObjectViewBase<DatumMapObject>
{

    #region Life cycle

    public DatumMapObjectView(DatumMapObject mapObject, DatumIcon icon) : base(mapObject)
    {
        // When the datum is null the view keeps the base class's default icon and tint.
        if (mapObject.Datum is { })
        {
            // Icon is null when the icon is not a DatumImageWrapper.
            Icon = (icon.Icon as DatumImageWrapper)?.BufferedImage;
            // ToArgb packs the colour into a signed int; the uint cast keeps the same bits for
            // FromUint.
            TintColor = Color.FromUint((uint)icon.Background.ToArgb());
            IsIconColorBasedOnTintColor = false;
        }
    }

    #endregion Life cycle
}

#endregion DatumMapObjectView class
