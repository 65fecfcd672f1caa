/*
 * Wraps one MJPEG frame's bytes as video data tagged with MJPEG compression.
 */
namespace Lantedor.Mobile.UI.Video.MJPEG;

public class MJPEGVideoData : IVideoData
{
    public MJPEGVideoData(byte[] data)
    {
        RawData = data;
    }

    /// <inheritdoc />
    public byte[] RawData { get; }

    /// <inheritdoc />
    public VideoCompression Compression => VideoCompression.MJPEG;
}
