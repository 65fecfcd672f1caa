namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// Payload of the offer message that will be passed to the server.
/// </summary>
/// <param name="Extension">Extension of the client.</param>
/// <param name="Offer">An offer object, containing a serialized SDP.</param>
public record OfferPayload(string Extension, Offer Offer);

/// <summary>
/// Offer object.
/// Contains a type that should always have the setting set to "offer".
/// Also contains an SDP object which is a serialized stream.
/// </summary>
/// <param name="Type">Should be set to "offer".</param>
/// <param name="SDP">The stringified sdp object.</param>
public record Offer(
    SignalingMessageType Type,
    string SDP);
