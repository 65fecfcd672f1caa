namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Values are a plain ordinal sequence starting at zero, so inserting a member in the middle
    /// shifts every later value.
    /// </summary>
    public enum StreamUsage
    {
        Live = 0,
        Recording,
        Remote,
        LowResolution,
        HighResolution
    }

    /// <summary>
    /// Members are numbered implicitly from zero, so the order must stay fixed wherever these
    /// values are exchanged as integers.
    /// </summary>
    public enum StreamingConnectionStatus
    {
        Initializing = 0, /// Transport connection to server is being set up.
        ConnectingToMediaRouter, /// Connecting to the media router.
        ConnectingToArchiver, /// Connecting to the archiver to stream played back media.
        RequestingLiveStream, /// Requesting the representation of a live stream.
        AnalyzingStream, /// Analyzing stream information prior to calculating time intervals.
        Streaming, /// Stream is flowing
        WaitingForDownload, /// Waiting for the download to complete. 
        RequestingPlaybackStream, /// Requesting the representation of a played back stream.
        ResumingPlaybackStream, /// Resuming a paused playback stream.
        ConnectingToUnit, /// Connecting to the underlying session object to access the video feed.
        GettingDataFromUnit, /// Waiting for data to be received from the underlying video feed.
        /// <summary>
        /// CouldNotGetData and CouldNotGetDataFromUnit are distinct values that the existing
        /// comments describe as the same condition.
        /// </summary>
        CouldNotGetData, /// Cannot receive any data from the underlying video feed (Use "GettingDataFromUnit")
        CouldNotGetDataFromUnit, /// Same as above.
        SearchingArchives, /// Searching for video footage of the requested interval in the archives to calculate time intervals.
        ReadingArchives, /// Reading the video feed, extracting the related/unrelated frames and calculating time intervals.
        Buffering, /// Buffering video content in memory.
        BufferingCompleted, /// Video content has finished buffering in memory.
        VirtualCameraNoOutput, /// Virtual camera is not transmitting any video.
        RequestTimedOut, /// The request has timed out.
        NotEnoughBandwidth, /// Not enough bandwidth on the video communication channel to transfer video content.
        AwaitingSynchronizedTime, /// The operator has requested a synchronization op but the server didn't get back the sync origin.
        DatabaseUpgradeRequired, /// The archive files have to be upgraded to transfer media behind NAT.
        MediaRouterStreamNotFound, /// The media routing server has not registered the requested stream.
        CameraNotRunning, /// No video is available because the camera is currently retrying to connect to its video stream.
        ArchiverNotRunning, /// No video is available because the archiver is not running anymore.
        StreamUnreachable, /// No video is available because the requested unit cannot be reached.
        Blocked, /// Video feed is in-frame of disallowed time or blocked by an external request.
        StreamLost, /// The current stream was lost.

        /// Updated Enum by Router
        RequestingEncryption, /// Asking Client to send his RSA Public Key and wait for an AES Key
        DecodingStream, /// Will Not be sent to the Client, used internally
        ConnectionNotSuccessful, /// Same as Connection timed out.
        UnauthorizedToken, // There was a problem with the token from the LPR Provider
        RequestingLocalPlaybackStream, /// Requesting a played back stream from an archiver of this system.
        RequestingRemotePlaybackStream, /// Requesting a played back stream from a remote (federated) system.
        ConnectingToRedirector /// Connecting to the redirector that forwards the stream.
    };

    /// <summary>
    /// Names how the transport talks to the server, reported through
    /// ITransportClient.SupportedCommunicationFormat.
    /// </summary>
    public enum SupportedCommunicationFormat
    {
        WebSocket,
        SignalR,
        /// <summary>
        /// Frames pulled from the mobile server over one long HTTP response.
        /// </summary>
        Digest,
        /// <summary>
        /// JPEG frames pulled from the mobile server with web requests.
        /// </summary>
        FormatMJpeg,
    }

    /// <summary>
    /// The video format a stream delivers; IVideoClient.IsVideoFormatSupportedAsync checks a camera
    /// against one of these.
    /// </summary>
    public enum SupportedVideoFormat
    {
        MJpeg,
        H264,
        RawH264,
        Rtp,
    }

    /// <summary>
    /// Video compression types - each support camera needs to declare a type
    /// New compression type should be added to the end. 
    /// </summary>
    /// <remarks>
    /// If you change the values of VcsCompressionType enum, remember to update the clientVersion value
    /// sent in each camera. The clientVersion value is located in camera constructor.
    /// </remarks>
    public enum VideoCompressionType
    {
        None = 0,
        SsMpeg4,
        VcsMpeg4,
        VcsMpeg2,
        AxisJpeg,
        AxisMpeg4,
        GenericJpeg,
        GenericMjpeg,
        GeMpeg4,
        GeWavelet,
        SonyMjpeg,
        SonyMpeg4,
        Sim,
        IpixJpeg,
        SiemensMpeg2,
        SiemensMpeg4,
        SiemensMjpeg,
        ActiMpeg4,
        VivotekMjpeg,
        VivotekMpeg4,
        GeJpeg2000,
        MangodspMpeg4,
        ArecontMjpeg,
        GenericMpeg4,
        GenericH264,
        PanasonicMpeg4,
        PanasonicMjpeg,
        LantedorMjpeg,
        LantedorMpeg4,
        LantedorH264,
        LantedorContainerstream,
        AxisH264,
        PelcoMpeg4,
        PelcoH264,
        PelcoMjpeg,
        GenericplusMpeg4,
        GenericplusH264,
        GenericplusMjpeg,
        OnvifMpeg4,
        OnvifH264,
        OnvifMjpeg,
        PsiaMpeg4,
        PsiaH264,
        PsiaMjpeg,
        IqeyeMpeg4,
        IqeyeH264,
        IqeyeMjpeg,
        SonyH264,
        ArecontH264,
        VcsH264,
        PanasonicH264,
        ActiH264,
        SsH264,
        VivotekH264,
        VcsMjpeg,
        ActiMjpeg,
        GenericPlusWavelet,
        GenericPlusWavelet2,
        GenericPlusMxpeg,
        GenericPlusJpeg2000,
        GenericPlusMpeg2,
        LantedorHEVC,        // HEVC (h.265) for Managed
        /// <summary>
        /// GenericPlusImpathMpeg2 is pinned to 63, so LastDefinition becomes 64 no matter how many
        /// members precede it.
        /// </summary>
        GenericPlusImpathMpeg2 = 63,

        LastDefinition, //same as "kPluginCompress264"
        /// <summary>
        /// Last is pinned to 208, leaving the values between LastDefinition and Last unnamed.
        /// </summary>
        Last = 208  //same as "kPluginCompressTempExternal8"
    }
}
