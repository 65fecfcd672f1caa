using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Sends requests to the API of one plug-in role through the server.
/// </summary>
public interface IRestQueryService
{
    /// <summary>
    /// Sends <paramref name="verb"/> <paramref name="relativePath"/> with <paramref name="body"/>
    /// to the role and gives its answer.
    /// </summary>
    Task<IRestResponse> BuildAndExecuteRequest(HttpVerbs verb, string relativePath, string body = null);
}
