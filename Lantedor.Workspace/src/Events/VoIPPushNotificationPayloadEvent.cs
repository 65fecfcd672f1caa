using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when a call push notification arrives.
/// </summary>
public sealed class VoIPPushNotificationPayloadEvent : BroadcastEvent<VoIPPushNotificationPayload>
{
}
