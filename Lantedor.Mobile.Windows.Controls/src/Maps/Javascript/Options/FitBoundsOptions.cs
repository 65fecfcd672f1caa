namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

/// <summary>
/// FitBounds options for leaflet
/// </summary>
public class FitBoundsOptions
{
    /// <summary>
    /// Paddings to be used when calculating the new map bounds
    /// </summary>
    public double[] PaddingTopLeft = null;

    /// <summary>
    /// Paddings to be used when calculating the new map bounds
    /// </summary>
    public double[] PaddingBottomRight = null;

    /// <summary>
    /// Padding applied to every corner of the map container when calculating the new map bounds.
    /// </summary>
    public double[] Padding = null;

    /// <summary>
    /// maximum view zoom
    /// </summary>
    public int? MaxZoom = null;
}
