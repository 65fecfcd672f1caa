/*
 * Loads all incident states from the v2 states endpoint as a set, and offers a filtered variant
 * that fetches the full list again and applies the predicate locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Sdk.Rest.Client.Queries;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentStateService : IIncidentStateService
{
    private readonly IMissionControlQueryService _query;
    private const string V2Endpoint = "v2/States";

    public IncidentStateService(IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _query = queryServiceFactory.CreateService<IncidentStateService>();
    }
    
    public async Task<ISet<State>> GetStatesAsync()
    {
        // Duplicates collapse according to State's equality.
        return (await _query.FetchAllAsync<State>($"{V2Endpoint}?limit={MissionControlQueryService.Limit}")).ToHashSet();
    }
    
    public async Task<ISet<State>> GetStatesAsync(Func<State, bool> predicate)
    {
        // Each call performs a full fetch, and no result is kept between calls.
        var states = await GetStatesAsync();
        return states.Where(predicate).ToHashSet();
    }
}
