namespace Lantedor.Mobile.Windows.Controls.Controls;

/// <summary>
/// Severity of the banner.
/// </summary>
public enum BannerSeverityType
{
    /// <summary>
    /// No indicator is visible.
    /// </summary>
    Minimal,

    /// <summary>
    /// Basic banner used for general information.
    /// </summary>
    Info,

    /// <summary>
    /// Banner than highlights important information which requires attention.
    /// </summary>
    Warning,

    /// <summary>
    /// Banner used to show error.
    /// </summary>
    Error
}
