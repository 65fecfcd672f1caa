namespace Lantedor.Mobile.Windows.Controls.Behaviors;

/// <summary>
/// Each value names a direction of motion; for example, Left is described as left to right.
/// </summary>
public enum SlideDirection
{
    /// <summary>
    /// Left => Right
    /// </summary>
    Left,

    /// <summary>
    /// Right => Left
    /// </summary>
    Right,

    /// <summary>
    /// Up => Down
    /// </summary>
    Up,

    /// <summary>
    /// Down => Up
    /// </summary>
    Down,
}
