namespace Lantedor.Mobile.Core.SDP
{
    /// <summary>
    /// One media section of a session description: its media, port and direction.
    /// </summary>
    public sealed class SDPMediaAnnouncement
    {
        public SDPMediaAnnouncement(SDPMediaTypesEnum media, int port, MediaStreamStatusEnum mediaStreamStatus)
        {
            Media = media;
            Port = port;
            MediaStreamStatus = mediaStreamStatus;
        }

        /// <summary>
        /// Gets the media of the section.
        /// </summary>
        public SDPMediaTypesEnum Media { get; }

        /// <summary>
        /// Gets the port; 0 means the media was declined.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Gets the direction of the stream: the section's own, else the session's, else send and
        /// receive.
        /// </summary>
        public MediaStreamStatusEnum MediaStreamStatus { get; }

        public override string ToString() => $"{Media} {Port} {MediaStreamStatus}";
    }
}
