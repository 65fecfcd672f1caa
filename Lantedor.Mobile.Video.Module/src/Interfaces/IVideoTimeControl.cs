using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Playback state and control for a feed. Every state property is paired with a change event.
/// </summary>
public interface IVideoTimeControl
{
    bool CanPlayLive { get; }
    bool CanPlayback { get; }
    DateTime Time { get; }
    bool HasPlaybackError { get; }
    /// <summary>
    /// A sleeping feed is not streaming. SetPlayingCapabilities can wake it when video becomes
    /// playable.
    /// </summary>
    bool IsAsleep { get; }
    bool IsLive { get; }
    bool IsLoading { get; }
    bool IsPlaying { get; }

    /// <summary>
    /// Event triggered when the capability to play live video changes
    /// </summary>
    event EventHandler<bool>? CanPlayLiveSet;

    /// <summary>
    /// Event triggered when the capability to play playback video changes
    /// </summary>
    event EventHandler<bool>? CanPlaybackSet;

    event EventHandler<IsAsleepChangedEventArgs>? IsAsleepChanged;

    /// <summary>
    /// Event triggered when the way the video is playing has changed.
    /// </summary>
    event EventHandler<bool>? IsLiveChanged;

    /// <summary>
    /// Raised when loading starts and when it ends, with the new value.
    /// </summary>
    event EventHandler<bool>? IsLoadingChanged;

    /// <summary>
    /// Event triggered when the video is playing or has paused.
    /// </summary>
    event EventHandler<bool>? IsPlayingChanged;

    /// <summary>
    /// Event triggered when the video time has changed.
    /// </summary>
    event EventHandler<DateTime>? TimeChanged;

    /// <summary>
    /// Event triggered when a playback error occurs.
    /// </summary>
    event EventHandler<VideoStreamingError>? PlaybackErrorReceived;

    /// <summary>
    /// Pause the playback. This method will not do anything when we are currently playing live.
    /// </summary>
    Task Pause();

    /// <summary>
    /// Return from a pause to a play state
    /// </summary>
    /// <returns></returns>
    Task PlayLive();

    /// <summary>
    /// Seek the video to the current time governed by the <see cref="Time"/> and playback speed.
    /// </summary>
    Task Resume();

    /// <summary>
    /// Seek the video to the specified time.
    /// </summary>
    /// <param name="dateTime">The date/time.</param>
    /// <returns></returns>
    Task Seek(DateTime dateTime);

    /// <summary>
    /// Sets the capabilities of playing live and playback video.
    /// </summary>
    /// <param name="canPlayLive">if set to <c>true</c> capable of playing live.</param>
    /// <param name="canPlayback">if set to <c>true</c> capable of playing playback.</param>
    /// <param name="awakenIfVideoCanBePlayed">if set to <c>true</c> [awake if video can be played].</param>
    void SetPlayingCapabilities(bool canPlayLive, bool canPlayback, bool awakenIfVideoCanBePlayed = true);

    /// <summary>
    /// Sets the state a feed starts in, such as live or a given playback time, before playback
    /// begins.
    /// </summary>
    void SetInitialPlaybackState(VideoPlaybackState state);
}
