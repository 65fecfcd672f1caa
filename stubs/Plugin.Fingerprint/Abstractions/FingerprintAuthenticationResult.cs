// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
namespace Plugin.Fingerprint.Abstractions;

/// <summary>
/// The outcome of a biometric prompt; authenticated only when it succeeded.
/// </summary>
public class FingerprintAuthenticationResult
{
    public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

    public FingerprintAuthenticationResultStatus Status { get; set; }

    public string ErrorMessage { get; set; }
}
