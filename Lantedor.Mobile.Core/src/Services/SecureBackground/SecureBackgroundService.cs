namespace Lantedor.Mobile.Core.Services.SecureBackground;

/// <summary>
/// Keeps whether the content must be hidden; the platform's window reads <see cref="IsEnabled"/>
/// when the application goes to the background.
/// </summary>
public sealed class SecureBackgroundService : ISecureBackgroundService
{
    /// <summary>
    /// Gets whether the content is hidden in the background; on until turned off.
    /// </summary>
    public bool IsEnabled { get; private set; } = true;

    /// <inheritdoc />
    public void SetEnabled(bool enabled) => IsEnabled = enabled;
}
