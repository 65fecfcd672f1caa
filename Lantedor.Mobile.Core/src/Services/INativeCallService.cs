using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The phone's own call system (its call screen, lock screen and audio routing) as the
    /// application's calls use it: calls are placed and shown there, their progress is reported to
    /// it, and what the user does there comes back. The platform head provides it.
    /// </summary>
    public interface INativeCallService
    {
        /// <summary>
        /// Raised with the call id when the user holds, resumes or hangs up a call from the phone.
        /// </summary>
        event Action<Guid, NativeCallAction> CallActionReceived;

        /// <summary>
        /// Asks the phone to place an outgoing call and waits for its answer.
        /// </summary>
        Task<CallRequestResponse<OutgoingCallResponseCode>> RequestOutgoingCallAsync(Guid callId, WebRtcCallDetails callDetails);

        /// <summary>
        /// Asks the phone to show an incoming call and waits for the user's answer.
        /// </summary>
        Task<CallRequestResponse<IncomingCallResponseCode>> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails callDetails);

        /// <summary>
        /// Reserves <paramref name="callId"/> for an incoming call before it is shown, so the phone and
        /// the application name it alike. Returns false when the phone refuses.
        /// </summary>
        Task<bool> ReserveIncomingCallIdentity(Guid callId, WebRtcCallDetails callDetails);

        /// <summary>
        /// Tells the phone the other side is ringing.
        /// </summary>
        void ReportCallRinging(Guid callId);

        /// <summary>
        /// Tells the phone the call is being dialed.
        /// </summary>
        void ReportCallDialing(Guid callId);

        /// <summary>
        /// Tells the phone the call is established.
        /// </summary>
        void ReportCallActive(Guid callId, VoipCallInfo callInfo);

        /// <summary>
        /// Tells the phone the call is held.
        /// </summary>
        void ReportCallHeld(Guid callId);

        /// <summary>
        /// Tells the phone the call ended; any request still waiting for it is answered.
        /// </summary>
        void ReportCallEnded(Guid callId);
    }
}
