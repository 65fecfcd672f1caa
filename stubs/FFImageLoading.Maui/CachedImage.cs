// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Microsoft.Maui.Controls.Shapes;

namespace FFImageLoading.Maui;

/// <summary>
/// An image showing its Source. The loader's decoding options are kept as set; a circle
/// transformation clips the image to the largest circle that fits it.
/// </summary>
public class CachedImage : Image
{
    public static readonly BindableProperty BitmapOptimizationsProperty =
        BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), false);

    public static readonly BindableProperty DownsampleToViewSizeProperty =
        BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

    public bool BitmapOptimizations
    {
        get => (bool)GetValue(BitmapOptimizationsProperty);
        set => SetValue(BitmapOptimizationsProperty, value);
    }

    public bool DownsampleToViewSize
    {
        get => (bool)GetValue(DownsampleToViewSizeProperty);
        set => SetValue(DownsampleToViewSizeProperty, value);
    }

    public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        if (width > 0 && height > 0 && Transformations.OfType<CircleTransformation>().Any())
        {
            double radius = Math.Min(width, height) / 2;
            Clip = new EllipseGeometry(new Point(width / 2, height / 2), radius, radius);
        }
    }
}
