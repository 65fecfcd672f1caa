/*
 * Holds an incoming call's bridge id, caller contact and SDP offer.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Data.Notifications;

public record IncomingCallRequest(String BridgeId, Contact Caller, String SdpOffer);
