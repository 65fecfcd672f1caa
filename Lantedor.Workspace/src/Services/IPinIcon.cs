using SkiaSharp;

namespace Lantedor.Workspace.Services;

/// <summary>
/// The picture of a map pin and the point of it that sits on the location.
/// </summary>
public interface IPinIcon
{
    float AnchorX { get; }

    float AnchorY { get; }

    int Width { get; }

    int Height { get; }

    SKBitmap Bitmap { get; }

    /// <summary>
    /// Gets the picture as base64 PNG.
    /// </summary>
    string ToBase64();
}
