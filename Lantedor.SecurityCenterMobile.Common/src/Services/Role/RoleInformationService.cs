/*
 * Reports role information by reading it live from the workspace Security Center client:
 * directory, system id, Security Center version and REST version. SystemId becomes an empty string
 * when the client has no license details. InformationChanged is raised on the client's
 * LicenseModified event.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role;

/// <summary>
/// Default implementation of <see cref="IRoleInformationService"/>
/// </summary>
internal sealed class RoleInformationService : IRoleInformationService
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    /// <inheritdoc/>
    public event EventHandler InformationChanged
    {
        add
        {
            // Forwards the subscription, so the client holds the handler and removing it needs the
            // same delegate.
            _workspaceSecurityCenterClient.LicenseModified += value;
        }
        remove
        {
            _workspaceSecurityCenterClient.LicenseModified -= value;
        }
    }

    ///<inheritdoc/>
    public string Directory => _workspaceSecurityCenterClient.Directory;

    ///<inheritdoc/>
    public string SystemId => _workspaceSecurityCenterClient.LicenseDetails?.SystemId ?? string.Empty;

    ///<inheritdoc/>
    public Version SecurityCenterVersion => _workspaceSecurityCenterClient.SecurityCenterVersion;

    ///<inheritdoc/>
    public Version RestVersion => _workspaceSecurityCenterClient.RestVersion;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="workspaceSecurityCenterClient">The workspace security center client</param>
    public RoleInformationService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        // Every property reads through this client on each access; nothing is cached here.
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
    }
}
