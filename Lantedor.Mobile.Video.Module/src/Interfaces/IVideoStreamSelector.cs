using Lantedor.Mobile.UI.Video;

namespace Lantedor.Mobile.Video.Interfaces;
public interface IVideoStreamSelector
{
    /// <summary>
    /// False when no stream in a format the device supports is available; listeners are told
    /// through HasValidStreamFormatChanged.
    /// </summary>
    bool HasValidStreamFormat { get; }
    event EventHandler<bool>? HasValidStreamFormatChanged;

    VideoStreamSelectionStrategy VideoStreamSelectionStrategy { get; }
    /// <summary>
    /// Null until a stream is selected, or when the selected stream has no metadata.
    /// </summary>
    VideoMetadata? CurrentStreamMetadata { get; }
    Guid VideoSourceId { get; }

    event EventHandler<VideoMetadata?>? CurrentStreamMetadataChanged;
    /// <summary>
    /// Automatic selection needs stream metadata, so this fires when none of the streams provides
    /// it.
    /// </summary>
    event EventHandler? AutomaticStreamSelectionUnavailable; // When auto mode is selected but no streams support metadata.
    event EventHandler<Video.VideoClientImplementations.VideoFeedStartSourceError>? StartSourceExceptionThrown;
    event EventHandler<Guid>? VideoSourceLoaded;

    /// <summary>
    /// Requesting access and releasing are a pair; a feed that requested access should release it
    /// when done.
    /// </summary>
    void RequestAccessToVideoSource();
    void ReleaseVideoSource();
    /// <summary>
    /// Changing the source id is separate from loading; LoadVideoSourceAsync starts the load and
    /// VideoSourceLoaded reports the id once it completes.
    /// </summary>
    void SetVideoSource(Guid videoSourceId);
    void SetPrivacy(bool isPrivacyProtected);

    /// <summary>
    /// Allows setting a video strategy about how the camera should select the best stream based on the requested max frame rate and the selected <see cref="VideoStreamSelectionStrategy"/>.
    /// When set to 'Automatic', it will choose the highest resolution stream matching the <paramref name="maxFrameRate"/>.
    /// When set to 'Lowest', it will choose the lowest resolution stream matchin the <paramref name="maxFrameRate"/>.
    /// </summary>
    /// <param name="videoStreamSelectionStrategy">Strategy to use when selecting a stream from the unit based on the max frame. When <c>null</c>, keeps the current setting. Defaults to <c>null</c>.</param>
    /// <param name="maxFrameRate">Maximum FPS to get from the unit. When <c>null</c>, keeps the current setting. Defaults to <c>null</c>.</param>
    void SelectStreamBasedOn(VideoStreamSelectionStrategy? videoStreamSelectionStrategy = null, double? maxFrameRate = null);

    Task LoadVideoSourceAsync(CancellationToken cancellationToken = default);
}
