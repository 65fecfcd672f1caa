using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.UI.Video;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Define a list of usages for video streams
/// </summary>
public interface ISupportedVideoStreamService : IDisposable
{
    /// <summary>
    /// Gets the highest video quality the current device supports on WiFi.
    /// </summary>
    /// <value>
    /// The highest video quality.
    /// </value>
    VideoQuality WifiHighestVideoQuality { get; }

    /// <summary>
    /// Gets the highest playback quality the current device supports on cellular.
    /// </summary>
    /// <value>
    /// The highest video quality.
    /// </value>
    VideoQuality CellularHighestVideoQuality { get; }

    /// <summary>
    /// Gets the default video stream usage to use on cellular.
    /// </summary>
    /// <value>
    /// The default cellular video stream usage.
    /// </value>
    VideoStreamUsage DefaultCellularVideoStreamUsage { get; }

    /// <summary>
    /// Gets the default video stream usage to use on wifi.
    /// </summary>
    /// <value>
    /// The default wifi video stream usage.
    /// </value>
    VideoStreamUsage DefaultWiFiVideoStreamUsage { get; }

    /// <summary>
    /// Gets the supported video formats for this platform
    /// </summary>
    /// <returns></returns>
    IList<VideoCompression> SupportedVideoFormats { get; }

    /// <summary>
    /// Return if the format is supported by the device.
    /// </summary>
    bool IsFormatSupported(VideoCompression videoFormat);

    /// <summary>
    /// Initializes the supported format.
    /// </summary>
    /// <returns></returns>
    Task InitializeAsync();
}
