using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// The phone's side of a call announced by a VoIP push notification: shows it on the phone's
    /// call screen and reports what the user did. The platform head provides it.
    /// </summary>
    public interface IVoIPPushNotificationHandler
    {
        /// <summary>
        /// Gets whether the user answered the call.
        /// </summary>
        bool IsCallAnswered { get; }

        /// <summary>
        /// Starts handling a pushed call; <paramref name="isCallAnswered"/> tells whether the user
        /// already answered it from the notification.
        /// </summary>
        void Initialize(bool isCallAnswered);

        /// <summary>
        /// Shows the incoming call on the phone and waits for the user's answer.
        /// </summary>
        Task<IncomingCallResponseCode> RequestIncomingCallAsync(Guid callId, WebRtcCallDetails callDetails, bool isCallAnswered);

        /// <summary>
        /// Answers the call on the phone.
        /// </summary>
        void AnswerCall();

        /// <summary>
        /// Declines the call on the phone.
        /// </summary>
        void DeclineCall();

        /// <summary>
        /// Closes the application, which the push started only for this call.
        /// </summary>
        void TerminateApplication();
    }
}
