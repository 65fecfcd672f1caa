using Lantedor.Workspace.Events;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Controls an incoming call announced by a push notification.
/// </summary>
public interface IVoIPPushNotificationCallInitiator : IVoIPIncomingCallController
{
    Task InitializeAsync(StartIncomingVoIPCallRequest startIncomingVoIPCallRequest);
}
