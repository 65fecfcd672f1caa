using Lantedor.Workspace.Calls;

namespace Lantedor.Mobile.Sipelia.Data.Notifications;

/// <summary>
/// Carries the call id, bridge id, caller and offer from an incoming call notification.
/// </summary>
public record CallPayload(String CallId, String BridgeId, ExternalContact Caller, Offer Offer);
