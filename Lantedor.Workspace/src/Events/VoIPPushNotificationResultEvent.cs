using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when the call of a push notification was set up, or failed.
/// </summary>
public sealed class VoIPPushNotificationResultEvent : BroadcastEvent<PushNotificationCallResult>
{
}
