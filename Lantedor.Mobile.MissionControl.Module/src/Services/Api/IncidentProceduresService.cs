/*
 * Fetches one procedure, either its current form or a given revision, by building the URL in a
 * public overload and passing it to a shared private helper that sends the request and
 * deserializes the body.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services.Api;

internal sealed class IncidentProceduresService : IIncidentProceduresService
{
    private const string V2Endpoint = "v2/Procedures";
    private readonly IMissionControlQueryService _query;
    
    public IncidentProceduresService(IMissionControlQueryServiceFactory queryServiceFactory)
    {
        _query = queryServiceFactory.CreateService<IncidentProceduresService>();
    }

    public Task<Procedure> Get(Guid id)
    {
        return Get($"{V2Endpoint}/{id}");
    }

    public Task<Procedure> Get(Guid id, int revisionId)
    {
        return Get($"{V2Endpoint}/{id}/Revisions/{revisionId}");
    }

    private async Task<Procedure> Get(string url)
    {
        var response = await _query.SendRequestAsync("GET", url);
        // A failed or unauthorized request gives null, and a body that fails JSON parsing also
        // ends as null because DeserializeObject logs the error and returns default.
        if (response is null)
        {
            return null;
        }
         
        return _query.DeserializeObject<Procedure>(response.Body);
    }
}
