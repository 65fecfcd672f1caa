/*
 * Decides whether a privilege is granted only because the connected server version is older than a
 * cutoff stored for that privilege. Privilege ids missing from the table always return false here.
 */
using Lantedor.Mobile.Interfaces.Services.Role;
using Microsoft.Maui.Controls.Internals;
using static Lantedor.Mobile.Client.Globals;

namespace Lantedor.Mobile.Video.Services;

[Preserve(AllMembers = true)]
internal sealed class RoleVersionSpecificPrivilegeResolver : IRoleVersionSpecificPrivilegeResolver
{
    private readonly Dictionary<string, Version> _privilegesGrantedForPriorScVersions = new()
    {
        // Granted to tenants on SC < 5.12.
        { "{C565D09F-F74B-4876-98DE-5C6890BCABE8}", SecurityCenterVersion512 }
    };

    public bool HasPrivileges(string privilegeId, Version currentScVersion)
    {
        // The comparison is strict, so a current version equal to the cutoff returns false. Only
        // versions below the cutoff return true.
        return _privilegesGrantedForPriorScVersions.TryGetValue(privilegeId, out var cutoffScVersion)
            && currentScVersion < cutoffScVersion;
    }
}
