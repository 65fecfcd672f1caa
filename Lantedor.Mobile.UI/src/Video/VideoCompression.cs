namespace Lantedor.Mobile.UI.Video;

public enum VideoCompression
{
    /// <summary>
    /// Default value, for a codec that was not reported or not recognised.
    /// </summary>
    Unknown,

    /// <summary>
    /// Each video frame is compressed separately into a JPEG image.
    /// </summary>
    MJPEG,

    /// <summary>
    /// A video feed is compressed by comparing each frame with that of its preceding one
    /// hence achieving a very high compression ratio (up to 30% of its origin size).
    /// </summary>
    H264,

    /// <summary>
    /// This codec is primarily used for video conferencing. It offers low latency,
    /// which makes it challenging to use for other scenarios.
    /// </summary>
    WebRTC
}
