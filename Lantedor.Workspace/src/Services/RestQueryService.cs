using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Sends requests to a plug-in role's API through the server's executeapirequest call, with the
/// signed-in user's token and the id of this client.
/// </summary>
public sealed class RestQueryService : IRestQueryService
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly ILogger _logger;
    private readonly Guid _roleId;
    private readonly bool _isRoleType;
    private readonly Guid _clientId;

    public RestQueryService(IWorkspaceSecurityCenterClient scClient, Guid roleId, Guid clientId)
        : this(scClient, null, roleId, false, clientId)
    {
    }

    /// <param name="isRoleType">Whether <paramref name="roleId"/> is the type of the role rather than the role itself.</param>
    public RestQueryService(IWorkspaceSecurityCenterClient scClient, ILogger<RestQueryService> logger, Guid roleId, bool isRoleType, Guid clientId)
    {
        _scClient = scClient;
        _logger = logger;
        _roleId = roleId;
        _isRoleType = isRoleType;
        _clientId = clientId;
    }

    /// <inheritdoc />
    public async Task<IRestResponse> BuildAndExecuteRequest(HttpVerbs verb, string relativePath, string body = null)
    {
        var request = new RoleManager.ExecuteRequest
        {
            Url = relativePath,
            Method = verb.ToString().ToUpperInvariant(),
        };
        if (_isRoleType)
        {
            request.RoleType = _roleId;
        }
        else
        {
            request.RoleId = _roleId;
        }

        if (body != null)
        {
            request.Content = body;
        }

        request.Headers.Add("Authorization", "Bearer " + _scClient.AuthorizationToken);
        request.Headers.Add("ClientId", _clientId.ToString());

        var response = await _scClient.RoleManager.ExecuteApiRequestAsync(request).ConfigureAwait(false);
        _logger?.LogDebug("{verb} {path} answered {status}", request.Method, relativePath, response?.StatusCode);
        return response;
    }
}
