// Stands in for the Plugin.Fingerprint package, which NuGet does not serve here.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint;

/// <summary>
/// The device's fingerprint reader.
/// </summary>
public static class CrossFingerprint
{
    public static IFingerprint Current { get; } = new NoSensorFingerprint();
}
