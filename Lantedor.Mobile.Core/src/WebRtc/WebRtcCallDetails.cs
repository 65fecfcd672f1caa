namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// What the phone's call screen shows and needs about a WebRTC call: who is on the other side
    /// and what media the call carries.
    /// </summary>
    /// <param name="CallId">The id of the call, shared by the application and the phone.</param>
    /// <param name="ContactName">The name of the other side; may be null.</param>
    /// <param name="Extension">The extension of the other side.</param>
    /// <param name="SendsLocalVideo">Whether the local camera is sent.</param>
    /// <param name="CallMode">The media of the call.</param>
    public sealed record WebRtcCallDetails(Guid CallId, string ContactName, int Extension, bool SendsLocalVideo, CallMode CallMode)
    {
        /// <summary>
        /// Details of no call: an empty id, no name, extension 0, audio.
        /// </summary>
        public static WebRtcCallDetails CreateEmpty() => new WebRtcCallDetails(Guid.Empty, string.Empty, 0, false, CallMode.Audio);
    }
}
