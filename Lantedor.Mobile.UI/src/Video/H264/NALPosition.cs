namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Locates a NAL inside a frame's RawData.
/// </summary>
public class NALPosition
{
    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    public int Offset { get; set; }

    /// <summary>
    /// Gets or sets the size.
    /// </summary>
    public int Size { get; set; }
}
