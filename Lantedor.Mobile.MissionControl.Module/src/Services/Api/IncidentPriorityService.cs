/*
 * Returns every incident priority from the v2 priorities endpoint, with FetchAllAsync following
 * offsets in steps of the query service limit until the server's total count is reached.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentPriorityService : IIncidentPriorityService
{
    private readonly IMissionControlQueryService _query;
    private const string V2Endpoint = "v2/Priorities";

    public IncidentPriorityService(IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _query = queryServiceFactory.CreateService<IncidentPriorityService>();
    }

    public Task<IList<Priority>> GetPriorities()
    {
        return _query.FetchAllAsync<Priority>($"{V2Endpoint}?limit={MissionControlQueryService.Limit}");
    }
}
