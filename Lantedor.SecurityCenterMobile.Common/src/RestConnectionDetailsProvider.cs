using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.SecurityCenterMobile.Common;

/// <summary>
/// The details plug-in clients need to call the server on their own: the signed-in user's token
/// and the address of the roles' API requests, from the application's client.
/// </summary>
internal sealed class RestConnectionDetailsProvider : IRestConnectionDetailsProvider
{
    private const string RolesPath = "v2/entities/Roles";

    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    public RestConnectionDetailsProvider(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
    }

    public event EventHandler<UserTokenData> TokenApplied
    {
        add => _workspaceSecurityCenterClient.TokenApplied += value;
        remove => _workspaceSecurityCenterClient.TokenApplied -= value;
    }

    public string? AuthorizationToken => string.IsNullOrEmpty(_workspaceSecurityCenterClient.AuthorizationToken)
        ? null
        : _workspaceSecurityCenterClient.AuthorizationToken;

    /// <summary>
    /// The address under which the roles' API requests are sent, without a trailing slash.
    /// </summary>
    public string GetBaseUri() => $"{_workspaceSecurityCenterClient.Rest?.RestServerUrl?.TrimEnd('/')}/{RolesPath}";
}
