// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core.Extensions;

/// <summary>
/// Copies of a colour with one channel replaced; channels run from 0 to 1.
/// </summary>
public static class ColorConversionExtensions
{
    public static Color WithRed(this Color baseColor, double newR) =>
        new Color((float)newR, baseColor.Green, baseColor.Blue, baseColor.Alpha);

    public static Color WithGreen(this Color baseColor, double newG) =>
        new Color(baseColor.Red, (float)newG, baseColor.Blue, baseColor.Alpha);

    public static Color WithBlue(this Color baseColor, double newB) =>
        new Color(baseColor.Red, baseColor.Green, (float)newB, baseColor.Alpha);
}
