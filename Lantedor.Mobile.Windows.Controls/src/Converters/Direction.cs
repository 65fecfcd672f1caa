namespace Lantedor.Mobile.Windows.Controls.Converters;

/// <summary>
/// An element edge, listed in Left, Top, Right, Bottom order, the same order a Thickness takes.
/// </summary>
public enum Direction
{
    /// <summary>
    /// Left Direction
    /// </summary>
    Left,
    /// <summary>
    /// Top Direction
    /// </summary>
    Top,
    /// <summary>
    /// Right Direction
    /// </summary>
    Right,
    /// <summary>
    /// Bottom Direction
    /// </summary>
    Bottom,
}
