namespace Lantedor.Mobile.Windows.Controls.Services;

/// <summary>
/// The supported values for application themes.
/// </summary>
public enum Theme
{
    /// <summary>
    /// Dark theme.
    /// </summary>
    Dark,

    /// <summary>
    /// Light theme.
    /// </summary>
    Light
}
