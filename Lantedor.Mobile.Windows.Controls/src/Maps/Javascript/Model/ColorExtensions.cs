using System.Globalization;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

/// <summary>
/// Writes colours the way the map script reads them, as CSS colour strings.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// "#RRGGBB"; the alpha is dropped. A null colour gives null.
    /// </summary>
    public static string ToRGB(this Color color) =>
        color == null ? null : $"#{ToByte(color.Red):X2}{ToByte(color.Green):X2}{ToByte(color.Blue):X2}";

    /// <summary>
    /// "rgba(r,g,b,a)" with the alpha between 0 and 1. A null colour gives null.
    /// </summary>
    public static string ToRGBA(this Color color) =>
        color == null
            ? null
            : string.Create(CultureInfo.InvariantCulture, $"rgba({ToByte(color.Red)},{ToByte(color.Green)},{ToByte(color.Blue)},{Math.Round(color.Alpha, 3)})");

    private static int ToByte(float component) => (int)Math.Round(Math.Clamp(component, 0f, 1f) * 255);
}
