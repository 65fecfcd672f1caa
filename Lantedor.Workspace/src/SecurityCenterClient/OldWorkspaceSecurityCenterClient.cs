using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging;

namespace Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// The client whose connections send their requests as web requests, for servers the newer HTTP
/// client is not used with.
/// </summary>
public sealed class OldWorkspaceSecurityCenterClient : WorkspaceSecurityCenterClientBase
{
    public OldWorkspaceSecurityCenterClient(IAnalyticsService analyticsService, IUserTokenPrivilegesHelper userTokenPrivilegesHelper,
        ILogger<WorkspaceSecurityCenterClient> logger)
        : base(analyticsService, userTokenPrivilegesHelper, logger)
    {
    }

    protected override RestConnection CreateRestConnection(string url, string username, string password, string authToken)
    {
        var connection = base.CreateRestConnection(url, username, password, authToken);
        if (connection is MobileRestConnection mobileConnection)
        {
            mobileConnection.ShouldForceWebRequests = true;
        }

        return connection;
    }
}
