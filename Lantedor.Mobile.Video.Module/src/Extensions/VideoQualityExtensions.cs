using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// The VideoQuality extensions.
/// </summary>
public static class VideoQualityExtensions
{
    /// <summary>
    /// To Video Stream usage.
    /// </summary>
    /// <param name="usage"></param>
    /// <returns></returns>
    public static VideoStreamUsage ToVideoStreamUsage(this StreamUsage usage)
    {
        // Converts between the two enums through the Convert helper. Keep the member sets of both
        // enums aligned.
        return usage.Convert<VideoStreamUsage>();
    }

    /// <summary>
    /// To Media Stream usage.
    /// </summary>
    /// <param name="usage"></param>
    /// <returns></returns>
    public static StreamUsage ToMediaStreamUsage(this VideoStreamUsage usage)
    {
        return usage.Convert<StreamUsage>();
    }

    /// <summary>
    /// Is lower or equal.
    /// </summary>
    /// <param name="quality"></param>
    /// <param name="qualityToCompareAgainst"></param>
    /// <returns></returns>
    public static bool IsLowerOrEqual(this VideoQuality quality, VideoQuality qualityToCompareAgainst)
    {
        // Equal qualities count as lower-or-equal, even when both are Unknown.
        return (quality == qualityToCompareAgainst || quality.IsLowerThan(qualityToCompareAgainst));
    }

    /// <summary>
    /// Is lower than.
    /// </summary>
    /// <param name="quality"></param>
    /// <param name="qualityToCompareAgainst"></param>
    /// <returns></returns>
    public static bool IsLowerThan(this VideoQuality quality, VideoQuality qualityToCompareAgainst)
    {
        bool isLowerThan = false;

        // Only Remote and Unknown can be lower than another quality. Every other quality always
        // returns false here.
        switch (quality)
        {
            case VideoQuality.Remote:
                // Remote ranks below Low only.
                isLowerThan = qualityToCompareAgainst == VideoQuality.Low;
                break;
            case VideoQuality.Unknown:
                // Unknown ranks below every known quality.
                isLowerThan = qualityToCompareAgainst != VideoQuality.Unknown;
                break;
        }
        return isLowerThan;
    }
}
