/*
 * An immutable height-and-width pair; the constructor takes height before width.
 */
namespace Lantedor.Mobile.Interfaces.Data;

public class GeoBoundsSize
{
    public GeoBoundsSize(double height, double width)
    {
        Height = height;
        Width  = width;
    }

    public double Height { get; }

    public double Width { get; }
}
