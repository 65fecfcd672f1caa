/*
 * Wraps the SDP text of an offer sent with a call notification.
 */
namespace Lantedor.Mobile.Sipelia.Data.Notifications;

public record Offer(String Sdp);
