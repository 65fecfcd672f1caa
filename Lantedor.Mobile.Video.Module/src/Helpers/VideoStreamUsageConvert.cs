namespace Lantedor.Mobile.Video.Helpers;

/// <summary>
/// Convert provider stream usage to appropriate usage.
/// </summary>
public static class VideoStreamUsageConvert
{
    /// <summary>
    /// Converts string value returned by Rest API call to a StreamUsage.
    /// </summary>
    /// <param name="restStreamUsage">The REST stream usage.</param>
    /// <returns>VideoStreamUsage value corresponding to the rest stream usage.</returns>
    public static VideoStreamUsage From(string? restStreamUsage)
    {
        // The text is trimmed before matching, so a padded value such as " Live " still matches.
        // Matching is case-sensitive: "live" falls to the default.
        switch (restStreamUsage?.Trim())
        {
            case "Live":
                return VideoStreamUsage.Live;
            case "Archiving":
                return VideoStreamUsage.Recording;
            case "LowResolution":
                return VideoStreamUsage.LowResolution;
            case "HighResolution":
                return VideoStreamUsage.HighResolution;
            // Automatic is treated as Live.
            case "Automatic":
                return VideoStreamUsage.Live;
            // Any other text, including an empty string, becomes Remote rather than raising an
            // error.
            default:
                return VideoStreamUsage.Remote;
        }
    }

    /// <summary>
    /// Converts int value returned by Rest API call to a StreamUsage.
    /// </summary>
    /// <param name="restStreamUsageValue">The REST stream usage int value.</param>
    /// <param name="fallbackValue">The default value if vale is not convertible.</param>
    /// <returns>VideoStreamUsage value corresponding to the rest stream usage.</returns>
    public static VideoStreamUsage From(int restStreamUsageValue, VideoStreamUsage fallbackValue)
    {
        // Enum.IsDefined accepts only values that name a declared member. An undefined number, or
        // a combination of flag values, returns the fallback instead of an unnamed enum value.
        if (Enum.IsDefined(typeof(VideoStreamUsage), restStreamUsageValue))
        {
            return (VideoStreamUsage)restStreamUsageValue;
        }
        else
        {
            return fallbackValue;
        }
    }
}
