/*
 * Holds the ordered layers of one pin icon and its anchor point, and works out the bounding box of
 * all layers. It moves the layers so the box starts at zero. It renders them in the order they
 * were added onto a new bitmap, so later layers paint over earlier ones.
 */
using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class PinIconDrawLayers : IDisposable
{
    public int AnchorPointX { get; private set; }
    public int AnchorPointY { get; private set; }
    /// <summary>
    /// Width and Height span all layer rectangles together. With no layers, Min and Max throw, so
    /// at least one layer is needed.
    /// </summary>
    public int Width => _drawLayers.Max(layer => layer.Right) - _drawLayers.Min(layer => layer.Left);
    public int Height => _drawLayers.Max(layer => layer.Bottom) - _drawLayers.Min(layer => layer.Top);

    private readonly List<DrawLayer> _drawLayers = [];

    internal void SetAnchorPoint(int anchorX, int anchorY)
    {
        AnchorPointX = anchorX;
        AnchorPointY = anchorY;
    }

    internal void AddBitmapLayer(SKBitmap bitmap, BitmapDrawLayerArgs args)
    {
        _drawLayers.Add(new BitmapDrawLayer(bitmap, args));
    }

    internal void AddBypassLayer(BypassXDrawLayerArgs args)
    {
        _drawLayers.Add(new BypassXDrawLayer(args));
    }

    internal void AddText(string text, TextDrawLayerArgs args)
    {
        _drawLayers.Add(new TextDrawLayer(text, args));
    }

    internal void AddOvalLayer(OvalDrawLayerArgs args)
    {
        _drawLayers.Add(new OvalDrawLayer(args));
    }
    /// <summary>
    /// Layer order is part of the hash, so the same layers added in a different order get separate
    /// cache entries.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(AnchorPointX);
        hash.Add(AnchorPointY);
        foreach (var layer in _drawLayers)
        {
            hash.Add(layer);
        }

        return hash.ToHashCode();
    }

    /// <summary>
    /// Example: layers at (-4,-2) and (0,0) give shifts of 4 and 2, and an anchor at (5,10) moves
    /// to (9,12).
    /// </summary>
    internal void Normalize()
    {
        var left = _drawLayers.Min(layer => layer.Left);
        var minTop = _drawLayers.Min(layer => layer.Top);
        var shiftX = -left;
        var shiftY = -minTop;

        AnchorPointX += shiftX;
        AnchorPointY += shiftY;

        foreach (var layer in _drawLayers)
        {
            layer.ShiftPosition(shiftX, shiftY);
        }
    }

    internal SKBitmap GetBitmap()
    {
        var bitmap = new SKBitmap(Width, Height, false);
        var canvas = new SKCanvas(bitmap);

        foreach (var layer in _drawLayers)
        {
            layer.DrawOn(canvas);
        }

        return bitmap;
    }

    public void Dispose()
    {
        foreach (var layer in _drawLayers)
        {
            layer.Dispose();
        }
    }
}
