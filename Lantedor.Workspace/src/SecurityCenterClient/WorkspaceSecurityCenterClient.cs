using Lantedor.Mobile.Core.Network;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.Horizon;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// The client over the platform's own HTTP handler; it can retry a sign-in the server did not
/// answer and finds the authentication role of a Horizon directory.
/// </summary>
public sealed class WorkspaceSecurityCenterClient : WorkspaceSecurityCenterClientBase, IHorizonAuthenticationRoleRetriever
{
    private readonly INativeHttpHandlerFactory _nativeHttpHandlerFactory;

    public WorkspaceSecurityCenterClient(IAnalyticsService analyticsService, IUserTokenPrivilegesHelper userTokenPrivilegesHelper,
        INativeHttpHandlerFactory nativeHttpHandlerFactory, ILogger<WorkspaceSecurityCenterClient> logger)
        : base(analyticsService, userTokenPrivilegesHelper, logger)
    {
        _nativeHttpHandlerFactory = nativeHttpHandlerFactory;
    }

    /// <summary>
    /// Gives the web address of <paramref name="path"/> on the server a directory names: the
    /// directory is an address or a host (and port), reached over HTTPS when it names no scheme.
    /// </summary>
    public static string ExtractUrlFromDirectory(string directory, string path)
    {
        var baseUrl = directory.Trim();
        if (!baseUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !baseUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            baseUrl = "https://" + baseUrl;
        }

        return string.IsNullOrEmpty(path) ? baseUrl : $"{baseUrl.TrimEnd('/')}/{path.TrimStart('/')}";
    }

    /// <summary>
    /// Gets or sets whether a sign-in the server did not answer is tried once more.
    /// </summary>
    public bool IsForceRetryLogonActive { get; set; }

    public override async Task<IRestResponse> LogonAsync(LogonInfo logonInfo, CancellationToken cancelToken)
    {
        var response = await base.LogonAsync(logonInfo, cancelToken).ConfigureAwait(false);
        if (IsForceRetryLogonActive && (int)response.StatusCode == 0 && !cancelToken.IsCancellationRequested)
        {
            response = await base.LogonAsync(logonInfo, cancelToken).ConfigureAwait(false);
        }

        return response;
    }

    /// <summary>
    /// Reads the authentication role a directory names in its OpenID discovery document.
    /// </summary>
    public async Task<Guid> GetAuthenticationRoleIdAsync(string openIdDiscovery, CancellationToken cancellationToken)
    {
        using var httpClient = BuildHttpClient();
        var document = JObject.Parse(await httpClient.GetStringAsync(openIdDiscovery, cancellationToken).ConfigureAwait(false));
        return Guid.TryParse((string)document["AuthenticationRoleId"], out var roleId)
            ? roleId
            : throw new InvalidOperationException($"{openIdDiscovery} names no authentication role");
    }

    protected override HttpClient BuildHttpClient()
    {
        var handler = _nativeHttpHandlerFactory?.CreateHttpMessageHandler();
        return handler == null ? base.BuildHttpClient() : new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
    }
}
