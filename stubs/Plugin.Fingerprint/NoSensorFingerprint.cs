// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint;

/// <summary>
/// The reader of a host without biometric hardware: never available, never authenticates.
/// </summary>
internal sealed class NoSensorFingerprint : IFingerprint
{
    public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) =>
        Task.FromResult(FingerprintAvailability.NoImplementation);

    public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default) =>
        Task.FromResult(new FingerprintAuthenticationResult
        {
            Status = FingerprintAuthenticationResultStatus.NotAvailable,
            ErrorMessage = "Not available"
        });
}
