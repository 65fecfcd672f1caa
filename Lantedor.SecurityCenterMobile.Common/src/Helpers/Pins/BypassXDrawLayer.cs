/*
 * Draws a black X across the layer rectangle, with the stroke width copied from its args, as one
 * layer of a pin icon.
 */
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class BypassXDrawLayerArgs : DrawLayerArgs
{
    public float BrushWidth { get; set; } = 1.0f;

    public BypassXDrawLayerArgs(int left, int top, int width, int height) : base(left, top, width, height)
    {
    }
}

internal class BypassXDrawLayer : DrawLayer
{
    private readonly float _brushWidth;

    public BypassXDrawLayer(BypassXDrawLayerArgs args) : base(args)
    {
        _brushWidth = args.BrushWidth;
    }

    public override void DrawOn(SKCanvas canvas)
    {
        using var paint = new SKPaint
        {
            Color = Colors.Black.ToSKColor(),
            StrokeWidth = _brushWidth
        };
        // The two lines join opposite corners, top-left to bottom-right and then top-right to
        // bottom-left, so the X fills exactly the Left..Right, Top..Bottom box.
        canvas.DrawLine(Left, Top, Right, Bottom, paint);
        canvas.DrawLine(Right, Top, Left, Bottom, paint);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_brushWidth, base.GetHashCode());
    }
}
