// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
namespace Plugin.Fingerprint.Abstractions;

/// <summary>
/// A biometric reader.
/// </summary>
public interface IFingerprint
{
    Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false);

    Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
}
