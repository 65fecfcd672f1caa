namespace Lantedor.Mobile.Core.Services.SecureBackground;

/// <summary>
/// Hides the application's content when it goes to the background (task switcher, screenshots).
/// </summary>
public interface ISecureBackgroundService
{
    /// <summary>
    /// Turns the hiding on or off.
    /// </summary>
    void SetEnabled(bool enabled);
}
