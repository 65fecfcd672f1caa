namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

/// <summary>
/// Sets Map view options for leaflet
/// </summary>
public class SetViewOptions : ZoomPanOptions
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
}
