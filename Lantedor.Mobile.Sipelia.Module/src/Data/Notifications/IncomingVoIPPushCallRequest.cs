/*
 * Positional record carrying an incoming call's id, bridge id, caller and SDP offer.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Data.Notifications;

public record IncomingVoIPPushCallRequest(Guid CallId, string BridgeId, Contact Caller, string SdpOffer);
