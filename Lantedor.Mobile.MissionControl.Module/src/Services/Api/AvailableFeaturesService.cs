/*
 * Works out which Mission Control server features are available by reading feature flags from the
 * V2 features endpoint and, when that endpoint reports the V4 flag, from the V4 endpoint too.
 * GetFeaturesAsync fetches both sets through the query service and stores the combined result in
 * the shared cache under one key, so later checks read the cache instead of querying again.
 * IsFeatureAvailableAsync accepts a flag found in either set, and IsDocumentFeatureAvailableAsync
 * builds on it by accepting either of two document-related flags.
 */
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class AvailableFeaturesService : IAvailableFeaturesService
{
    internal const string FeaturesCacheKey = "MissionControlFeatures";
    public const string V2Endpoint = "Features";
    public const string V4Endpoint = "v4/Features";
    
    private readonly ICache _cache;
    private readonly IMissionControlQueryService _query;

    /// <summary>
    /// Built with WithoutNullValues; this matters because the cache factory below returns null when
    /// no V2 features could be read.
    /// </summary>
    private readonly InMemoryCacheEntryOptions _cacheOptions = new InMemoryCacheEntryOptions().WithoutNullValues();


    public AvailableFeaturesService(ICache cache, IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _cache = cache;
        _query = queryServiceFactory.CreateService<AvailableFeaturesService>();
    }

    public async Task<bool> IsDocumentFeatureAvailableAsync()
    {
        // AttachMediaV2 is tried first and IncidentDocuments only when it is absent; both checks
        // read the same cached features object.
        bool isAvailable = await IsFeatureAvailableAsync(WapiFeaturesFlags.AttachMediaV2);

        if (!isAvailable)
        {
            isAvailable = await IsFeatureAvailableAsync(WapiFeaturesFlags.IncidentDocuments);
        }
        
        return isAvailable;
    }

    public async Task<bool> IsFeatureAvailableAsync(WapiFeaturesFlags flag)
    {
        var features = await GetFeaturesAsync();

        // A null features object or a null set makes the comparison false rather than throwing, so
        // a flag counts as available if either the V2 or the V4 set contains it.
        if (features?.V2Features?.Features.HasFlag(flag) == true ||
            features?.V4Features?.Features.HasFlag(flag) == true)
        {
            return true;
        }

        return false;
    }

    private Task<MissionControlFeatures> GetFeaturesAsync()
    {
        return _cache.GetOrCreateAsync(FeaturesCacheKey, async () =>
        {
            AvailableFeatures? availableV2Features = null;
            AvailableFeatures? availableV4Features = null;

            var v2Response = await _query.SendRequestAsync("GET", V2Endpoint);
            if (v2Response != null)
            {
                availableV2Features = _query.DeserializeObject<AvailableFeatures>(v2Response.Body);
            }

            // The V4 endpoint is queried only when the V2 flags include V4; otherwise V4Features
            // stays null.
            if (availableV2Features?.Features.HasFlag(WapiFeaturesFlags.V4) == true)
            {
                var v4Response = await _query.SendRequestAsync("GET", V4Endpoint);
                if (v4Response != null)
                {
                    availableV4Features = _query.DeserializeObject<AvailableFeatures>(v4Response.Body);
                }
            }

            // V4 features depend on V2 features, so a missing V2 result makes the whole result
            // null.
            if (availableV2Features == null)
            {
                return null!;
            }

            return new MissionControlFeatures {
                V2Features = availableV2Features,
                V4Features = availableV4Features
            };
        }, _cacheOptions);
    }
}

public class MissionControlFeatures
{
    public AvailableFeatures? V2Features { get; init; }
    public AvailableFeatures? V4Features { get; init; }
}
