/*
 * Turns an incoming call request into WebRTC call details for the given id; a null caller gives a
 * null name and default extension, with audio mode and local video on.
 */
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Notifications;

namespace Lantedor.Mobile.Sipelia.Extensions;

public static class IncomingCallRequestExtensions
{     
    public static WebRtcCallDetails ToWebRtcConnectionData(this IncomingCallRequest request, Guid callId) =>
        new WebRtcCallDetails(
          callId,
          request.Caller?.Name,
          request.Caller?.Extension ?? default, 
          SendsLocalVideo: true, 
          CallMode: CallMode.Audio);
}
