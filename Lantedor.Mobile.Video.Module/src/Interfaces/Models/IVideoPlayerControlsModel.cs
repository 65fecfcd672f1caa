using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Video.Interfaces.Models;

/// <summary>
/// Model behind the player buttons. SeekAsync(int) moves relative to the current Time, in seconds;
/// a negative delta moves backward.
/// </summary>
public interface IVideoPlayerControlsModel : IModel, INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Gets a value indicating whether video can be played back
    /// </summary>
    bool CanPlayback { get; }

    /// <summary>
    /// Gets a value indicating whether video can be played live
    /// </summary>
    bool CanPlayLive { get; }

    /// <summary>
    /// Gets a value indicating whether the video is live playback
    /// </summary>
    bool IsLive { get; }

    /// <summary>
    /// Gets a value indicating whether the feed is playing
    /// </summary>
    bool IsPlaying { get; }

    /// <summary>
    /// Gets the current time
    /// </summary>
    DateTime Time { get; }

    /// <summary>
    /// Must be set before any command; every state and action here comes from this control.
    /// </summary>
    void SetVideoTimeControl(IVideoTimeControl videoTimeControl);

    /// <summary>
    /// Pause the feed
    /// </summary>
    /// <returns></returns>
    Task PauseAsync();

    /// <summary>
    /// Plays the live video
    /// </summary>
    /// <returns></returns>
    Task PlayLiveAsync();

    /// <summary>
    /// Resume playing the video
    /// </summary>
    /// <returns></returns>
    Task ResumeAsync();

    /// <summary>
    /// Seek to the time specified by the difference in seconds.
    /// </summary>
    /// <param name="seekDelta">The seek delta.</param>
    /// <returns></returns>
    Task SeekAsync(int seekDelta);

    /// <summary>
    /// Seek to the specified date.
    /// </summary>
    /// <param name="seekTime">The date to seek to.</param>
    /// <returns></returns>
    Task SeekAsync(DateTime seekTime);
}
