using Lantedor.Workspace.Calls;

namespace Lantedor.Workspace.Events;

/// <summary>
/// An incoming call announced by a push notification, to be started in the app.
/// </summary>
/// <param name="CallId">The identifier of the call on the phone.</param>
/// <param name="BridgeId">The identifier of the call on the calling service.</param>
/// <param name="Caller">Who calls.</param>
/// <param name="SdpOffer">The media offer of the caller.</param>
/// <param name="IsCallAnswered">Whether the user already answered from the phone's call screen.</param>
public sealed record StartIncomingVoIPCallRequest(Guid CallId, string BridgeId, ExternalContact Caller, string SdpOffer, bool IsCallAnswered);
