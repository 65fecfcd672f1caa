using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// A converter that transforms whether a livestream is recording in a corresponding record icon image.
/// </summary>
public sealed class LivestreamStateToIconConverter : ValueConverter<bool, ImageSource>
{
    /// <summary>
    /// Shown while recording, so the button offers to stop.
    /// </summary>
    private const string RecordingStateResourceKey = "stop_recording.png";

    /// <summary>
    /// Shown while not recording, so the button offers to start.
    /// </summary>
    private const string NotRecordingStateResourceKey = "start_recording.png";

    /// <inheritdoc />
    public override ImageSource Convert(bool value)
        => value ? GetImageSource(RecordingStateResourceKey)
                 : GetImageSource(NotRecordingStateResourceKey);

    /// <summary>
    /// The key is an image file name passed to the resource provider.
    /// </summary>
    private static ImageSource GetImageSource(string key)
        => ResourcesProvider.GetImage(key);
}
