namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Holds one encoded access unit. Frames that carry an SPS position are treated as key frames by
/// the decoder.
/// </summary>
public class H264VideoData : IVideoData
{
    public H264VideoData(byte[] data)
    {
        RawData = data;
    }

    /// <inheritdoc />
    public byte[] RawData { get; }

    /// <summary>
    /// Position of the SPS NAL in RawData byte array (if it exists)
    /// </summary>
    public NALPosition? SPSPosition { get; set; }

    /// <summary>
    /// Position of the PPS NAL in RawData byte array (if it exists)
    /// </summary>
    public NALPosition? PPSPosition { get; set; }
    
    /// <inheritdoc />
    public VideoCompression Compression => VideoCompression.H264;
}
