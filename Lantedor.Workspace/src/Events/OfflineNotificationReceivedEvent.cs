using Lantedor.Mobile.Core.Events;

namespace Lantedor.Workspace.Events;

/// <summary>
/// Published when a notification tapped while the app was not running is handed to the app.
/// </summary>
public sealed class OfflineNotificationReceivedEvent : BroadcastEvent<OfflineNotificationReceivedEventArgs>
{
}
