using Lantedor.Mobile.Core.Biometrics;

namespace Lantedor.Mobile.Application.Services.Biometrics;

/// <summary>
/// Biometrics service that also reports whether policy and settings leave the feature enabled.
/// </summary>
public interface IBiometricsEnforcementService : IBiometricsService
{
    /// <summary>
    /// Tells whether the biometrics feature is enabled.
    /// </summary>
    /// <returns>True if biometrics feature is enabled.</returns>
    bool GetAreBiometricsEnabled();
}
