/*
 * Offers a one-time prompt asking the user to turn on biometric authentication, and runs a
 * biometric check before enabling the setting. The prompt is skipped when biometrics are
 * unavailable, enforced, or already offered. Results are reported with toast messages. Any
 * exception raised along the way is logged and swallowed, so the returned task completes normally.
 */
namespace Lantedor.Mobile.Application.Services.Biometrics;

using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;

/// <inheritdoc />
internal sealed class BiometricsPromptService : IBiometricsPromptService
{
    private readonly IBiometricsEnforcementService _biometricsEnforcementService;
    private readonly IBiometricsPersistentSettings _biometricsPersistentSettings;
    private readonly IPageDialogService _pageDialogService;
    private readonly IToastMessageService _toastService;
    private readonly IResourcesProviderService _resourcesProviderService;
    private readonly ILogger _logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="BiometricsPromptService"/> class.
    /// </summary>
    /// <param name="biometricsEnforcementService">The <see cref="IBiometricsEnforcementService"/>.</param>
    /// <param name="biometricsPersistentSettings">The <see cref="IBiometricsPersistentSettings"/>.</param>
    /// <param name="pageDialogService">The <see cref="IPageDialogService"/>.</param>
    /// <param name="toastService">The <see cref="IToastMessageService"/>.</param>
    /// <param name="resourcesProviderService">The <see cref="IResourcesProviderService"/>.</param>
    /// <param name="logger">The <see cref="ILogger"/>.</param>
    public BiometricsPromptService(
        IBiometricsEnforcementService biometricsEnforcementService,
        IBiometricsPersistentSettings biometricsPersistentSettings,
        IPageDialogService pageDialogService,
        IToastMessageService toastService,
        IResourcesProviderService resourcesProviderService,
        ILogger<BiometricsPromptService> logger)
    {
        _biometricsEnforcementService = biometricsEnforcementService;
        _biometricsPersistentSettings = biometricsPersistentSettings;
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _resourcesProviderService = resourcesProviderService;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task PromptBiometricUseAsync()
    {
        try
        {
            // All three conditions must hold. For example, if the device supports biometrics and
            // the setting is not enforced but PromptedToUseBiometrics is already true, the method
            // returns without showing anything.
            if (_biometricsEnforcementService.IsAvailable() && !_biometricsPersistentSettings.UseBiometricsEnforced && !_biometricsPersistentSettings.PromptedToUseBiometrics)
            {
                // Set before the dialog is awaited, so the user is never asked again even if they
                // decline, authentication fails or an exception occurs. A second call made while
                // the dialog is open also skips.
                _biometricsPersistentSettings.PromptedToUseBiometrics = true;

                bool answer = await _pageDialogService.DisplayAlertAsync(
                    _resourcesProviderService.GetString("STE_LABEL_BIOMETRICS"),
                    _resourcesProviderService.GetString("STE_LABEL_USE_BIOMETRICS_TO_ADD_EXTRA_SECUIRTY_LAYER"),
                    _resourcesProviderService.GetString("STR_YES"),
                    _resourcesProviderService.GetString("STR_NO"));

                if (answer)
                {
                    // Agreeing does not enable the setting directly; biometrics are turned on only
                    // after a successful authentication.
                    BiometricsAuthenticationResult result = await _biometricsEnforcementService.AuthenticateAsync(
                        new BiometricsAuthenticationConfig(_resourcesProviderService.GetString("STE_LABEL_AUTHENTICATION"), _resourcesProviderService.GetString("STR_LABEL_AUTHENTICATE_TO_ENABLE_BIOMETRICS")));
                    // A null result counts as a failed authentication.
                    if (result != null && result.Authenticated)
                    {
                        _biometricsPersistentSettings.UseBiometrics = true;
                        _toastService.DisplayLongToast(_resourcesProviderService.GetString("STE_LABEL_BIOMETRICS_ACTIVATED"));
                    }
                    else if (!string.IsNullOrWhiteSpace(result?.ErrorMessage))
                    {
                        // A failure shows a toast only when the result carries a non-blank error
                        // message. A null result, or a failure without a message, ends silently,
                        // and the stored UseBiometrics value is left unchanged.
                        _toastService.DisplayLongToast(_resourcesProviderService.GetString("STE_LABEL_BIOMETRICS_COULD_NOT_BE_ACTIVATED"));
                    }
                }
            }
        }
        catch (Exception e)
        {
            // The error is logged and not rethrown, and PromptedToUseBiometrics stays true if it
            // was already set.
            _logger.LogError(e, "Error while prompting to enable biometrics");
        }
    }
}
