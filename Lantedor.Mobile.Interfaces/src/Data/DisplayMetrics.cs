/*
 * A mutable value holding a display's density, horizontal and vertical DPI, and integer height and
 * width.
 */
namespace Lantedor.Mobile.Interfaces.Data;

public struct DisplayMetrics
{
    public float Density { get; set; }

    public float DpiX { get; set; }

    public float DpiY { get; set; }

    public int Height { get; set; }

    public int Width { get; set; }
}
