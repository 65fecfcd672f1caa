/*
 * Draws a bitmap into the layer rectangle, with an optional tint and an optional image filter. The
 * args carry the geometry and those two effects. The layer copies them when it is built, so later
 * changes to the args do not reach it.
 */
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class BitmapDrawLayerArgs : DrawLayerArgs
{
    public SKColor? Color { get; set; }

    public SKImageFilter? ImageFilter { get; set; }

    public BitmapDrawLayerArgs(int left, int top, int width, int height) : base(left, top, width, height)
    {
    }
}

internal class BitmapDrawLayer : DrawLayer
{
    private readonly SKBitmap _bitmap;
    private readonly SKColor? _color;
    private readonly SKImageFilter? _imageFilter;

    public BitmapDrawLayer(SKBitmap bitmap, BitmapDrawLayerArgs args) : base(args)
    {
        _bitmap = bitmap;
        _color = args.Color;
        _imageFilter = args.ImageFilter;
    }

    public override void DrawOn(SKCanvas canvas)
    {
        using var paint = new SKPaint();

        // With SrcIn and the colour as the source, the colour is kept only where the bitmap has
        // alpha. The bitmap's shape is recoloured and its transparency is kept.
        if (_color is { } color)
        {
            paint.ColorFilter = SKColorFilter.CreateBlendMode(color, SKBlendMode.SrcIn);
        }

        if (_imageFilter is not null)
        {
            paint.ImageFilter = _imageFilter;
        }

        // The whole bitmap is stretched into the layer rectangle, so a 32x32 bitmap in a 24x24
        // layer is drawn scaled down.
        var sourceRect = new SKRect(0, 0, _bitmap.Width, _bitmap.Height);
        var destRect = new SKRect(Left, Top, Right, Bottom);

        canvas.DrawBitmap(_bitmap, sourceRect, destRect, paint);
    }

    public override int GetHashCode()
    {
        // The filter is part of the hash, so layers that differ only by filter get separate cache
        // entries.
        return HashCode.Combine(_bitmap, _color, _imageFilter, base.GetHashCode());
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _imageFilter?.Dispose();
        }
    }
}
