// Stands in for the SkiaSharp.Views.Maui.Controls package, which NuGet does not serve here.
namespace SkiaSharp.Views.Maui.Controls;

/// <summary>
/// A view drawn by its PaintSurface handlers. Each time it gets a size, or InvalidateSurface is
/// called, it makes a surface of its size in device pixels and raises PaintSurface onto it.
/// </summary>
public class SKCanvasView : View
{
    public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

    /// <summary>
    /// Paints again now; does nothing while the view has no size.
    /// </summary>
    public void InvalidateSurface()
    {
        double density = GetDisplayDensity();
        int width = (int)(Width * density);
        int height = (int)(Height * density);
        if (width <= 0 || height <= 0)
            return;

        var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
        using SKSurface surface = SKSurface.Create(info);
        OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
    }

    protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        InvalidateSurface();
    }

    /// <summary>
    /// Pixels per device-independent unit; 1 where the platform reports no display.
    /// </summary>
    static double GetDisplayDensity()
    {
        double density = DeviceDisplay.Current.MainDisplayInfo.Density;
        return density > 0 ? density : 1;
    }
}
