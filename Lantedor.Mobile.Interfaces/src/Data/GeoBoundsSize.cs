namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Size of a geographic area, in the units the caller passes.
/// </summary>
public class GeoBoundsSize
{
    public GeoBoundsSize(double height, double width)
    {
        var height1 = height;
        var width1  = width;
        Height = height1;
        Width  = width1;
    }

    public double Height { get; }

    public double Width { get; }
}
