using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services.Biometrics;

/// <summary>
/// Asks the user whether to enable biometrics.
/// </summary>
public interface IBiometricsPromptService
{
    /// <summary>
    /// Prompt to use biometrics feature, actual implementation may use specialized dialog/display.
    /// </summary>
    /// <returns>Ending task.</returns>
    Task PromptBiometricUseAsync();
}
