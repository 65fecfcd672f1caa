/*
 * Awaits the full feature list from the role feature service and turns each feature into one
 * summary line keyed by its descriptor name, under the "Features" category.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Mobile.Application.Services;

internal sealed class FeatureInsightProvider : IInsightProvider
{
    private readonly IRoleFeatureService _roleFeatureService;

    public string Category =>"Features";

    public FeatureInsightProvider(IRoleFeatureService roleFeatureService)
    {
        _roleFeatureService = roleFeatureService;
    }

    public async Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        var insights = new Dictionary<string, string>();

        var features = await _roleFeatureService.GetAllFeaturesAsync();

        foreach (var feature in features)
        {
            var key = feature.Descriptor.Name;
            
            // Null, empty or whitespace configs are shown as "None". A feature with neither config
            // therefore yields a value such as "Enabled: True, IsVisible: True, SpecificConfig:
            // None, ServerSpecificConfig: None".
            var specificConfig = String.IsNullOrWhiteSpace(feature.SpecificConfig) ? "None" : feature.SpecificConfig;
            var serverSpecificConfig = String.IsNullOrWhiteSpace(feature.ServerSpecificConfig) ? "None" : feature.ServerSpecificConfig;

            var value = $"Enabled: {feature.Enabled}, IsVisible: {feature.IsVisible}, SpecificConfig: {specificConfig}, ServerSpecificConfig: {serverSpecificConfig}";

            // Two features with the same descriptor name make Add throw, which fails the whole
            // call.
            insights.Add(key, value);
        }

        return insights;
    }
}
