/*
 * Loads incident icon images from the v2 icons endpoint by id through the injected cache's
 * GetOrCreateAsync, whose factory sends the request and wraps the image bytes.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentIconApiService : IIncidentIconApiService, IDisposable
{
    private readonly ICache _cache;
    private readonly IMissionControlQueryService _query;
    private const string V2Endpoint = "v2/Icons";

    public IncidentIconApiService(
        ICache cache,
        IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _cache = cache;
        _query = queryServiceFactory.CreateService<IncidentIconApiService>();
    }

    public Task<Icon> GetIconImage(Guid id)
    {
        return _cache.GetOrCreateAsync(id, async () =>
        {
            var url = $"{V2Endpoint}/{id}";
            var response = await _query.SendRequestAsync("GET", url) as RestResponse;
            // Yields null when the request failed, the response is not a RestResponse, or it
            // carries no image buffer.
            return response?.ImageBuffer is null ? null : new Icon(response.ImageBuffer);
        });
    }

    /// <summary>
    /// Disposes the injected cache, so this service acts as its owner.
    /// </summary>
    public void Dispose()
    {
        ((IDisposable)_cache).Dispose();
    }
}
