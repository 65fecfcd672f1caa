/*
 * Contract to check a privilege identifier against a given version.
 */
namespace Lantedor.Mobile.Interfaces.Services.Role;
public interface IRoleVersionSpecificPrivilegeResolver
{
    bool HasPrivileges(string privilegeId, Version currentScVersion);
}
