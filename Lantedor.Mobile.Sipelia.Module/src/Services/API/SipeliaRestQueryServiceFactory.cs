/*
 * Creates REST query services for the module. Each one is built from the client, the logger, and
 * the role and client identifiers captured from the connection details when the factory was
 * constructed. Every Create call returns a new instance rather than a shared one.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.API;

internal sealed class SipeliaRestQueryServiceFactory : ISipeliaRestQueryServiceFactory
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly ILogger<RestQueryService> _logger;
    private readonly Guid _roleId;
    private readonly Guid _clientId;

    public SipeliaRestQueryServiceFactory(IWorkspaceSecurityCenterClient scClient, ILogger<RestQueryService> logger, SipeliaConnectionDetails connectionDetails)
    {
        _scClient = scClient;
        _logger = logger;
        _roleId = connectionDetails.RoleId;
        _clientId = connectionDetails.ClientId;
    }
    public IRestQueryService Create() => new RestQueryService(_scClient, _logger, _roleId, false, _clientId);
}
