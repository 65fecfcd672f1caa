using SkiaSharp;

namespace Lantedor.Mobile.Core.Data;

/// <summary>
/// A decoded image kept in memory under a key, so map pins and font icons are decoded once and
/// drawn many times. Instances are shared through <see cref="Services.BufferedImageProvider"/>.
/// </summary>
public sealed class BufferedImage
{
    public BufferedImage(string key, SKImage image)
    {
        Key = key;
        Image = image;
    }

    /// <summary>Gets the key the image is kept under.</summary>
    public string Key { get; }

    /// <summary>Gets the decoded image.</summary>
    public SKImage Image { get; }

    /// <summary>
    /// Gets the image as PNG bytes.
    /// </summary>
    public byte[] ToPngBytes()
    {
        if (Image is null)
            return [];

        using var data = Image.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }

    /// <summary>
    /// Gets the image as base 64 PNG data.
    /// </summary>
    public string ToBase64() => Convert.ToBase64String(ToPngBytes());
}
