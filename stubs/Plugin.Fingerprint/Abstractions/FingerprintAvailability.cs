// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
namespace Plugin.Fingerprint.Abstractions;

/// <summary>
/// Whether biometric authentication can be used.
/// </summary>
public enum FingerprintAvailability
{
    Available,
    NoImplementation
}
