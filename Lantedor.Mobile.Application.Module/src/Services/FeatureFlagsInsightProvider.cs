/*
 * Lists each flag returned by the feature-flag request service, with the flag name as key and the
 * text of its value, under one category.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

internal sealed class FeatureFlagsInsightProvider : IInsightProvider
{
    private readonly ILaunchDarklyRequestService _launchDarklyRequestService;


    public string Category => "Feature Flags (Launch Darkly)";

    public FeatureFlagsInsightProvider(ILaunchDarklyRequestService launchDarklyRequestService)
    {
        _launchDarklyRequestService = launchDarklyRequestService;
    }

    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        var insights = new Dictionary<string, string>();

        var featureFlags = _launchDarklyRequestService.GetAllBoolFlags();

        // Flags are inserted in ascending order of their key text. A repeated key would make Add
        // throw and fail the whole call.
        foreach (var featureFlag in featureFlags.OrderBy(ff => ff.Key.ToString()))
        {
            insights.Add(featureFlag.Key, featureFlag.Value.ToString());
        }

        return Task.FromResult<IReadOnlyDictionary<string, string>>(insights);
    }
}
