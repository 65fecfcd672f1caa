// Stands in for the SkiaSharp.Views.Maui.Controls package, which NuGet does not serve here.
namespace SkiaSharp.Views.Maui.Controls;

/// <summary>
/// An image source showing an SKImage: the image is handed out as a PNG stream.
/// </summary>
public class SKImageImageSource : StreamImageSource
{
    public static readonly BindableProperty ImageProperty =
        BindableProperty.Create(nameof(Image), typeof(SKImage), typeof(SKImageImageSource),
            propertyChanged: (bindable, _, newValue) => ((SKImageImageSource)bindable).OnImageChanged((SKImage)newValue));

    public SKImage Image
    {
        get => (SKImage)GetValue(ImageProperty);
        set => SetValue(ImageProperty, value);
    }

    void OnImageChanged(SKImage image)
    {
        Stream = image is null
            ? null
            : _ => Task.FromResult<Stream>(image.Encode(SKEncodedImageFormat.Png, 100).AsStream());
    }
}
