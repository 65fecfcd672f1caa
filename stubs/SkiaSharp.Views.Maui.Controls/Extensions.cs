// Stands in for the SkiaSharp.Views.Maui.Controls package, which NuGet does not serve here.
namespace SkiaSharp.Views.Maui;

/// <summary>
/// Conversions between MAUI and SkiaSharp types.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// MAUI channels run from 0 to 1, SkiaSharp's from 0 to 255.
    /// </summary>
    public static SKColor ToSKColor(this Color color) =>
        new SKColor((byte)(color.Red * 255), (byte)(color.Green * 255), (byte)(color.Blue * 255), (byte)(color.Alpha * 255));
}
