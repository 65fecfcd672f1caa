using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// Published by the platform's permission service when the user answers a permission request,
    /// with the permission and whether it was granted.
    /// </summary>
    public sealed class PermissionGrantedEvent : BroadcastEvent<PermissionRequest>
    {
    }
}
