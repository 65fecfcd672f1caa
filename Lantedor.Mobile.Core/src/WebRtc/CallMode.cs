namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// The media a call carries. Several names stand for the same mode, as callers name them.
    /// </summary>
    public enum CallMode
    {
        /// <summary>
        /// Voice only.
        /// </summary>
        Audio,

        /// <summary>
        /// Same as <see cref="Audio"/>.
        /// </summary>
        AudioOnly = Audio,

        /// <summary>
        /// Voice and video.
        /// </summary>
        Video,

        /// <summary>
        /// Same as <see cref="Video"/>.
        /// </summary>
        AudioVideo = Video,

        /// <summary>
        /// Same as <see cref="Video"/>.
        /// </summary>
        VoiceAndVideo = Video,

        /// <summary>
        /// A call to an intercom: voice only.
        /// </summary>
        Intercom,
    }

    /// <summary>
    /// Reading a <see cref="CallMode"/>.
    /// </summary>
    public static class CallModeExtensions
    {
        /// <summary>
        /// Whether the call carries video as well as voice.
        /// </summary>
        public static bool IsAudioAndVideo(this CallMode callMode) => callMode == CallMode.Video;
    }
}
