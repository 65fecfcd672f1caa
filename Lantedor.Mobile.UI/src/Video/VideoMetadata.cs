/*
 * Value type describing a video stream's codec, size and frame rate.
 */
namespace Lantedor.Mobile.UI.Video;

public struct VideoMetadata
{
    public VideoCompression VideoCompression { get; set; }

    public int ResolutionHeight { get; set; }
    public int ResolutionWidth { get; set; }
    public double FrameRate { get; set; }
    /// <summary>
    /// Pixels per second: 1280×720 at 30 fps gives 27,648,000.
    /// </summary>
    public double BitRate => ResolutionHeight * ResolutionWidth * FrameRate;

    public double AspectRatio =>
        ResolutionHeight != 0 ? (double)ResolutionWidth / ResolutionHeight : 1;
}
