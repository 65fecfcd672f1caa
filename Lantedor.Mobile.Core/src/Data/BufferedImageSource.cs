using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Core.Data;

/// <summary>
/// An image source that draws a <see cref="BufferedImage"/>.
/// </summary>
public sealed class BufferedImageSource : StreamImageSource
{
    public BufferedImageSource(BufferedImage bufferedImage)
    {
        BufferedImage = bufferedImage;
        var bytes = bufferedImage.ToPngBytes();
        Stream = _ => Task.FromResult<Stream>(new MemoryStream(bytes));
    }

    public BufferedImage BufferedImage { get; }

    /// <summary>
    /// Gets a source for an image embedded in the images assembly, e.g. "pins/camera_glyph.png";
    /// null when there is no such image.
    /// </summary>
    public static ImageSource FromEmbeddedResource(string resourcePath)
    {
        var bufferedImage = BufferedImageProvider.GetBufferedImage(resourcePath);
        return bufferedImage is null ? null : new BufferedImageSource(bufferedImage);
    }
}
