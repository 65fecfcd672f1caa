/*
 * Carries the text styling for a text layer, which is placed by a point with zero width and
 * height.
 */
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class TextDrawLayerArgs : DrawLayerArgs
{
    public SKColor TextColor { get; set; } = Colors.Black.ToSKColor();
    public float FontSize { get; set; } = 11;
    public TextAlignment HorizontalTextAlignment { get; set; } = TextAlignment.Start;
    public TextAlignment VerticalTextAlignment { get; set; } = TextAlignment.Start;

    public TextDrawLayerArgs(int x, int y) : base(x, y, 0, 0)
    {
    }

    /// <summary>
    /// The font size is multiplied by the display density as well as the scale, while the position
    /// gets only the scale: 11 at scale 2 on density 3 becomes 66.
    /// </summary>
    public override void Scale(double scale)
    {
        var density = DeviceDisplay.MainDisplayInfo.Density;

        base.Scale(scale);
        FontSize = (float)(FontSize * scale * density);
    }
}
