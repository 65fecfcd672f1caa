/*
 * Answers whether a privilege, given by its string ID, is held.
 */
namespace Lantedor.SecurityCenterMobile.Common.Services.Role;

public interface IRoleVersionSpecificPrivilegeService
{
    bool HasPrivilege(string privilegeId);
}
