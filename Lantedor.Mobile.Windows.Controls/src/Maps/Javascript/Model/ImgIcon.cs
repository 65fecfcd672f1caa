/*
 * Icon whose image is embedded as a PNG data URL, either from raw base64 text or from a pin icon.
 */
using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public class ImgIcon : MarkerIcon
{
    public string IconUrl;

    public ImgIcon(string base64data)
    {
        IconUrl = $"data:image/png;base64," + base64data;
    }

    public ImgIcon(IPinIcon pinIcon) : this(pinIcon.ToBase64())
    {
        // Pin dimensions are divided by 2.75 and truncated: a 66 by 88 pin gives a 24 by 32 icon.
        var size = (int)(pinIcon.Width / 2.75);
        var size2 = (int)(pinIcon.Height / 2.75);

        IconSize = new Tuple<int, int>(size, size2);

        // The anchor scales with the reduced size, so AnchorX 0.5 and AnchorY 1 on a 24 by 32 icon
        // give (12, 32).
        int iconAnchorX = (int)(pinIcon.AnchorX * size);
        int iconAnchorY = (int)(pinIcon.AnchorY * size2);

        IconAnchor = new Tuple<int, int>(iconAnchorX, iconAnchorY);
    }
}
