// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
namespace Plugin.Fingerprint.Abstractions;

/// <summary>
/// How a biometric prompt ended.
/// </summary>
public enum FingerprintAuthenticationResultStatus
{
    Unknown,
    Succeeded,
    FallbackRequested,
    NotAvailable
}
