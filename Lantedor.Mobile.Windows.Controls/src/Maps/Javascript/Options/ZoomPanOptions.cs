namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

/// <summary>
/// Null fields keep Leaflet's defaults; only set values override them.
/// </summary>
public class ZoomOptions
{
    /// <summary>
    /// Should zooming be animated ?
    /// </summary>
    public bool? Animate;
}

public class ZoomPanOptions : ZoomOptions
{
    /// <summary>
    /// Duration animation in seconds
    /// </summary>
    public double? Duration;

    /// <summary>
    /// Linearity of animation
    /// </summary>
    public double? EasyLinearity;

    /// <summary>
    /// Does not trigger MoveStart
    /// </summary>
    public bool? NoMoveStart;
}
