/*
 * Draws a filled oval of one colour, white unless set, inscribed in the layer rectangle.
 */
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class OvalDrawLayerArgs : DrawLayerArgs
{
    public Microsoft.Maui.Graphics.Color Color { get; set; } = Colors.White;

    public OvalDrawLayerArgs(int left, int top, int width, int height) : base(left, top, width, height)
    {
    }
}

internal class OvalDrawLayer : DrawLayer
{
    private readonly Microsoft.Maui.Graphics.Color _color;

    public OvalDrawLayer(OvalDrawLayerArgs args) : base(args)
    {
        _color = args.Color;
    }

    public override void DrawOn(SKCanvas canvas)
    {
        using var paint = new SKPaint
        {
            Color = _color.ToSKColor()
        };

        // Centre and radii come from integer halves, so odd sizes round down: Width 15 at Left 0
        // gives a centre of 7 and a radius of 7.
        var halfHeight = Height / 2;
        var halfWidth = Width / 2;
        var offsetY = Top + halfHeight;
        var offsetX = Left + halfWidth;

        // SkiaSharp's DrawOval takes the centre and the two radii rather than a bounding box.
        canvas.DrawOval(offsetX, offsetY, halfWidth, halfHeight, paint);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_color, base.GetHashCode());
    }
}
