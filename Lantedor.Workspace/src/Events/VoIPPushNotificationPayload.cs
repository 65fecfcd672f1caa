namespace Lantedor.Workspace.Events;

/// <summary>
/// What a call push notification carries into the app.
/// </summary>
public sealed class VoIPPushNotificationPayload
{
    /// <summary>
    /// Gets or sets the incoming call to start.
    /// </summary>
    public StartIncomingVoIPCallRequest IncomingCallPushRequest { get; set; }
}
