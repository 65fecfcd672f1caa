namespace Lantedor.Mobile.Windows.Controls.Helpers;

/// <summary>
/// The animation settings interface
/// </summary>
public interface IAnimationSettings
{
    /// <summary>
    /// Gets a value indicating whether animations are enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if animations are enabled; otherwise, <c>false</c>.
    /// </value>
    bool AnimationsEnabled { get; }
}
