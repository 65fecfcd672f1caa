namespace Lantedor.Mobile.Interface.Configuration
{
    /// <summary>
    /// Video settings of the mobile server role (the mobile video feature's config): limits and
    /// stream choices for Wi-Fi and for cellular networks.
    /// </summary>
    public class MobileVideoConfig
    {
        /// <summary>
        /// Whether MJPEG streams may be played.
        /// </summary>
        public bool AllowMJpeg { get; set; }

        /// <summary>
        /// Default stream usage on Wi-Fi, as the value of the stream usage enumeration.
        /// </summary>
        public int WifiStreamUsage { get; set; }

        /// <summary>
        /// Default stream usage on cellular networks, as the value of the stream usage enumeration.
        /// </summary>
        public int CellularStreamUsage { get; set; }

        public MobileVideoNetworkConfig WifiConfig { get; set; }

        public MobileVideoNetworkConfig CellularConfig { get; set; }
    }

    /// <summary>
    /// Video settings for one kind of network.
    /// </summary>
    public class MobileVideoNetworkConfig
    {
        /// <summary>
        /// Name of the video quality.
        /// </summary>
        public string Quality { get; set; }

        /// <summary>
        /// Highest frame rate the phone's own camera streams at.
        /// </summary>
        public int Fps { get; set; }

        public int ResolutionWidth { get; set; }

        public int ResolutionHeigth { get; set; }
    }

    /// <summary>
    /// Settings of the mobile video streaming feature (the phone's own camera streamed to
    /// Security Center).
    /// </summary>
    public class MobileVideoStreamingConfig
    {
        /// <summary>
        /// Longest sequence one stream may record, in milliseconds.
        /// </summary>
        public int MaxSequenceLength { get; set; }
    }
}
