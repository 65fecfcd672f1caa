/*
 * Reads incident types from the v2 incident types endpoint: the full list is paged through
 * FetchAllAsync, the manually triggerable list filters that full list on the client, and a single
 * type is fetched by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentTypeApiService : IIncidentTypeApiService
{
    private readonly IMissionControlQueryService _query;
    private const string V2Endpoint = "v2/IncidentTypes";

    public IncidentTypeApiService(IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _query = queryServiceFactory.CreateService<IncidentTypeApiService>();
    }

    public async Task<IList<IncidentType>> GetManuallyTriggerableIncidentTypesAsync()
    {
        // Fetches the full list again on every call.
        return [.. (await GetAllIncidentTypesAsync()).Where(x => x.IsManuallyTriggerable)];
    }

    public async Task<IList<IncidentType>> GetAllIncidentTypesAsync()
    {
        return await _query.FetchAllAsync<IncidentType>($"{V2Endpoint}?limit={MissionControlQueryService.Limit}");
    }

    public async Task<IncidentType> GetIncidentType(Guid incidentTypeId)
    {
        var url = $"{V2Endpoint}/{incidentTypeId}";
        // isSilent suppresses the error toast, so a failed lookup is only logged and yields null.
        var response = await _query.SendRequestAsync("GET", url, isSilent: true);
        return response?.Body != null ? _query.DeserializeObject<IncidentType>(response.Body) : null;
    }
}
