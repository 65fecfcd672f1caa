/*
 * Reads the Horizon portal endpoint list from cloud config and turns it into an event. If at least
 * one endpoint is found, the endpoints are sent on in a RetrievedHorizonPortalEndpointsEvent.
 * Otherwise the result is a NoEvent.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Pages.Startup;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Data.Horizon;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

internal sealed class RetrieveHorizonPortalEndpointsSideEffect
{
    private const string HorizonPortalEndpointsCloudConfigKey = "HorizonPortalEndpointsConfig";

    private readonly ICloudConfigService _cloudConfigService;

    public RetrieveHorizonPortalEndpointsSideEffect(ICloudConfigService cloudConfigService)
    {
        _cloudConfigService = cloudConfigService;
    }

    public IEvent Execute()
    {
        // Starting from an empty sequence means both a missing config entry and an empty endpoint
        // list lead to NoEvent.
        IEnumerable<HorizonPortalEndpoint> horizonPortalEndpoints = [];

        if (_cloudConfigService.TryGetConfig(HorizonPortalEndpointsCloudConfigKey, out HorizonPortalEndpointsConfigData endpointsConfig))
        {
            horizonPortalEndpoints = endpointsConfig.Endpoints;
        }

        IEvent result;

        if (!horizonPortalEndpoints.Any())
        {
            result = new NoEvent();
        }
        else
        {
            result = new RetrievedHorizonPortalEndpointsEvent(horizonPortalEndpoints);
        }

        return result;
    }
}
