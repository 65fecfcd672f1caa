using System.Collections.Concurrent;
using System.Reflection;
using Lantedor.Mobile.Core.Data;
using SkiaSharp;

namespace Lantedor.Mobile.Core.Services;

/// <summary>
/// Decodes images once and shares them by key. Images come from streams the callers render
/// (font icons, datum icons) or from the images embedded in the images assembly ("pins/x.png").
/// </summary>
public static class BufferedImageProvider
{
    private const string ImagesAssemblyName = "Lantedor.Resources.Images";

    private static readonly ConcurrentDictionary<string, BufferedImage> Images = new(StringComparer.Ordinal);

    private static readonly Lazy<Assembly> ImagesAssembly = new(FindImagesAssembly);

    /// <summary>
    /// Gets whether an image is kept under the key.
    /// </summary>
    public static bool Contains(string key) => key is not null && Images.ContainsKey(key);

    /// <summary>
    /// Gets the image embedded in the images assembly at a path such as "pins/camera_glyph.png";
    /// null when there is none.
    /// </summary>
    public static BufferedImage GetBufferedImage(string resourcePath)
        => GetBufferedImage(resourcePath, ImagesAssembly.Value);

    /// <summary>
    /// Gets the image kept under the key; when there is none and an assembly is given, the image is
    /// loaded from the resource of that assembly the key names. Null when not found.
    /// </summary>
    public static BufferedImage GetBufferedImage(string key, Assembly resourceAssembly)
    {
        if (string.IsNullOrEmpty(key))
            return null;

        if (Images.TryGetValue(key, out var image))
            return image;

        if (resourceAssembly is null)
            return null;

        var resourceName = FindResourceName(resourceAssembly, key);
        if (resourceName is null)
            return null;

        using var stream = resourceAssembly.GetManifestResourceStream(resourceName);
        return stream is null ? null : AddBufferedImage(key, stream);
    }

    /// <summary>
    /// Decodes the stream and keeps the image under the key; an image already kept under it is
    /// returned as is. Null when the stream holds no image.
    /// </summary>
    public static BufferedImage AddBufferedImage(string key, Stream stream)
    {
        if (Images.TryGetValue(key, out var existing))
            return existing;

        using var data = SKData.Create(stream);
        var image = data is null ? null : SKImage.FromEncodedData(data);
        if (image is null)
            return null;

        return Images.GetOrAdd(key, new BufferedImage(key, image));
    }

    /// <summary>
    /// Decodes the image of a stream image source and keeps it under the key.
    /// </summary>
    public static BufferedImage AddBufferedImage(string key, StreamImageSource imageSource)
    {
        if (Images.TryGetValue(key, out var existing))
            return existing;

        if (imageSource?.Stream is null)
            return null;

        using var stream = imageSource.Stream(CancellationToken.None).GetAwaiter().GetResult();
        return stream is null ? null : AddBufferedImage(key, stream);
    }

    private static string FindResourceName(Assembly assembly, string path)
    {
        // "pins/camera_glyph.png" is embedded as "<assembly>.pins.camera_glyph.png".
        var suffix = "." + path.Replace('/', '.').Replace('\\', '.');
        return assembly.GetManifestResourceNames()
                       .FirstOrDefault(name => name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase));
    }

    private static Assembly FindImagesAssembly()
    {
        var assembly = AppDomain.CurrentDomain.GetAssemblies()
                                .FirstOrDefault(x => x.GetName().Name == ImagesAssemblyName);
        if (assembly is not null)
            return assembly;

        try
        {
            return Assembly.Load(new AssemblyName(ImagesAssemblyName));
        }
        catch (Exception)
        {
            return null;
        }
    }
}
