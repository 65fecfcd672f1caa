using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when the user's sign-in status changes.
/// </summary>
public sealed class UserSignInStatusUpdateEvent : BroadcastEvent<UserSignInStatus>
{
}
