// Stands in for the SkiaSharp.Views.Maui.Controls package, which NuGet does not serve here.
namespace SkiaSharp.Views.Maui;

/// <summary>
/// The surface to paint and its size in pixels, handed to a PaintSurface handler.
/// </summary>
public class SKPaintSurfaceEventArgs : EventArgs
{
    public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
    {
        Surface = surface;
        Info = info;
    }

    public SKSurface Surface { get; }

    public SKImageInfo Info { get; }
}
