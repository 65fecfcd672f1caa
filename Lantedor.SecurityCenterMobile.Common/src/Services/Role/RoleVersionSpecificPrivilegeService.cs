using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services.Role;

/// <summary>
/// Exposes the role version specific privilege service
/// </summary>
internal sealed class RoleVersionSpecificPrivilegeService : AggregatedService<IRoleVersionSpecificPrivilegeResolver>, IRoleVersionSpecificPrivilegeService
{
    private readonly IWorkspaceSecurityCenterClient _scClient;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="aggregatedServiceAddedEvent">The event used to subscribe to notifications about aggregated service additions</param>
    /// <param name="serviceLocator">A service locator to retrieve instances managed by the container</param>
    /// <param name="scClient">The workspace security center client</param>
    public RoleVersionSpecificPrivilegeService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator, IWorkspaceSecurityCenterClient scClient) : base(aggregatedServiceAddedEvent, serviceLocator)
    {
        _scClient = scClient;
    }

    public bool HasPrivilege(string privilegeId)
    {
        // The privilege holds if any registered resolver grants it for the connected server's
        // version; with no resolvers it is always false.
        return AggregatedServiceItems.Any(roleVersionSpecificPrivilegeResolver => roleVersionSpecificPrivilegeResolver.HasPrivileges(privilegeId, _scClient.SecurityCenterVersion));
    }
}
