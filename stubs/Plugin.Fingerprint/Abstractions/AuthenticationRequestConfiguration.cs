// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
namespace Plugin.Fingerprint.Abstractions;

/// <summary>
/// What a biometric prompt shows and allows.
/// </summary>
public class AuthenticationRequestConfiguration
{
    public AuthenticationRequestConfiguration(string title, string reason)
    {
        Title = title;
        Reason = reason;
    }

    public string Title { get; }

    public string Reason { get; }

    /// <summary>
    /// Lets the user answer with the device's PIN, pattern or password instead.
    /// </summary>
    public bool AllowAlternativeAuthentication { get; set; }

    /// <summary>
    /// Text of the prompt's button that falls back to the app's own sign-in.
    /// </summary>
    public string FallbackTitle { get; set; }
}
