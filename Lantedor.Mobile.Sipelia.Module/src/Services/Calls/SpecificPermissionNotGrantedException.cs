/*
 * Permission-denied exception that also names the permission refused, so handlers can still catch
 * the general PermissionNotGrantedException or read the specific permission.
 */
using Lantedor.Mobile.Core.Permissions;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

public sealed class SpecificPermissionNotGrantedException : PermissionNotGrantedException
{
    public Permission RelatedPermission { get; init; }

    public SpecificPermissionNotGrantedException(
        string message,
        Permission relatedPermission)
        : base(message)
    {
        RelatedPermission    = relatedPermission;
    }
}
