/*
 * Chooses which Horizon portal URL to use. It then asks the Horizon OIDC browser to select an
 * organization at that URL. The selected organization is returned in an OrganizationSelectedEvent.
 * If the browser task is cancelled, the result is a CancelEvent.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Data.Horizon;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

internal sealed record OrganizationSelectedEvent(OrganizationData Organization) : IEvent;

internal sealed class SelectOrganizationSideEffect
{
    /// <summary>
    /// Used only when neither the argument, the persisted setting nor the cloud config supplies a
    /// portal URL.
    /// </summary>
    private const string HorizonLoginPortalUrlFallback = "https://saas-portal.example/home?securitycenterinformation=true&appType=SaasOperationMobile";

    private const string HorizonCloudConfigKey = "HorizonPortalConfig";

    private readonly IHorizonOidcBrowser _horizonOidcBrowser;
    private readonly ICloudConfigService _cloudConfigService;
    private readonly IHorizonEndpointPersistentSettings _horizonEndpointPersistentSettings;

    public SelectOrganizationSideEffect(IHorizonOidcBrowser horizonOidcBrowser,
                                        ICloudConfigService cloudConfigService,
                                        IHorizonEndpointPersistentSettings horizonEndpointPersistentSettings)
    {
        _horizonOidcBrowser = horizonOidcBrowser;
        _cloudConfigService = cloudConfigService;
        _horizonEndpointPersistentSettings = horizonEndpointPersistentSettings;
    }

    public async Task<IEvent> ExecuteAsync(string selectedHorizonPortalEndpoint, CancellationToken cancellationToken)
    {
        // Starts at the fallback and is overwritten by the first source in the priority order that
        // supplies a value.
        string horizonPortalUrl = HorizonLoginPortalUrlFallback;

        // Order of priority
        // 1. The horizon portal endpoint passed as a parameter to this method
        // 2. The persisted horizon portal endpoint from the preferences
        // 3. The default horizon portal endpoint from the cloud config
        // 4. The fallback URL defined as a constant
        string persistedSelectedHorizonEndpoint = _horizonEndpointPersistentSettings.SelectedHorizonPortalEndpointUrl;

        // Null, empty and whitespace-only values all count as absent; for example, an argument of
        // "  " with a persisted URL set selects the persisted URL.
        if (!string.IsNullOrWhiteSpace(selectedHorizonPortalEndpoint))
        {
            horizonPortalUrl = selectedHorizonPortalEndpoint;
        }
        else if (!string.IsNullOrWhiteSpace(persistedSelectedHorizonEndpoint))
        {
            horizonPortalUrl = persistedSelectedHorizonEndpoint;
        }
        else
        {
            // If the config entry cannot be read, the URL stays at the fallback constant.
            if (_cloudConfigService.TryGetConfig(HorizonCloudConfigKey, out HorizonConfigData horizonConfig))
            {
                horizonPortalUrl = horizonConfig.PortalUrl;
            }
        }

        try
        {
            OrganizationData organization = await _horizonOidcBrowser.SelectOrganizationAsync(horizonPortalUrl, cancellationToken);

            return new OrganizationSelectedEvent(organization);
        }
        catch (TaskCanceledException)
        {
            // Only TaskCanceledException is mapped to a CancelEvent; every other exception from
            // the browser call reaches the caller.
            return new CancelEvent();
        }
    }
}
