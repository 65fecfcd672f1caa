using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.UI.Video;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Maps media codecs to the formats the player can handle. Codecs the player cannot handle are
/// dropped.
/// </summary>
public static class VideoCodecExtensions
{
    /// <summary>
    /// Converts a list of video codecs to a list of supported video formats.
    /// </summary>
    /// <param name="videoCodecs">The video codecs to convert.</param>
    /// <returns>The supported video formats.</returns>
    public static IEnumerable<SupportedVideoFormat> ToVideoFormats(this IEnumerable<VideoCompression> videoCodecs)
    {
        // Unsupported codecs are removed and duplicates collapse, so H264 listed twice yields one
        // entry. The result is a list, so it is not re-evaluated on each enumeration. An empty
        // input gives an empty list.
        return videoCodecs
            .Select(ToVideoFormat)
            .Where(format => format.HasValue)
            .Select(format => format!.Value)
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Converts a video codec to a supported video format.
    /// </summary>
    /// <param name="videoCodec">The video codec to convert.</param>
    /// <returns>The supported video format or null if not supported.</returns>
    public static SupportedVideoFormat? ToVideoFormat(this VideoCompression videoCodec)
    {
        SupportedVideoFormat? zSupportedFormat = null;
        // Only H264 and Mjpeg are playable. Every other codec returns null.
        switch (videoCodec)
        {
            case VideoCompression.H264:
                zSupportedFormat = SupportedVideoFormat.H264;
                break;
            case VideoCompression.MJPEG:
                zSupportedFormat = SupportedVideoFormat.MJpeg;
                break;
            default:
                break;
        }
        return zSupportedFormat;
    }
}
