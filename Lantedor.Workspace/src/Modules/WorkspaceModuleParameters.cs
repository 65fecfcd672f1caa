using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Workspace.Modules;

/// <summary>
/// What every workspace module is built with; the container makes it.
/// </summary>
public sealed class WorkspaceModuleParameters
{
    public WorkspaceModuleParameters(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IRoleFeatureService roleFeatureService)
    {
        WorkspaceSecurityCenterClient = workspaceSecurityCenterClient;
        RoleFeatureService = roleFeatureService;
    }

    /// <summary>
    /// Gets the client of the connected server.
    /// </summary>
    public IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient { get; }

    /// <summary>
    /// Gets the features of the connected server's role.
    /// </summary>
    public IRoleFeatureService RoleFeatureService { get; }
}
