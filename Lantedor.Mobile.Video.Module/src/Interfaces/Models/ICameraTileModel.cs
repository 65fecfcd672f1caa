using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Video.Interfaces.Models;

/// <summary>
/// Model of a camera tile
/// </summary>
public interface ICameraTileModel : IModel, INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// The tile takes its state from this control; without it IsLive, IsPlaying and Time have no
    /// source.
    /// </summary>
    void SetVideoTimeControl(IVideoTimeControl videoTimeControl);

    /// <summary>
    /// Gets a value indicating whether the model is playing live
    /// </summary>
    bool IsLive { get; }

    /// <summary>
    /// Gets a value indicating whether the model is playing
    /// </summary>
    bool IsPlaying { get; }

    /// <summary>
    /// The current playing time
    /// </summary>
    DateTime Time { get; }

    /// <summary>
    /// Will execute the pause action, if we are currently playing
    /// </summary>
    /// <returns></returns>
    Task PauseAsync();

    /// <summary>
    /// Will execute the resume action, if we are currently paused. If we were paused at a certain time, the play will continue playing
    /// from that date.
    /// </summary>
    /// <returns></returns>
    Task PlayAsync();

    /// <summary>
    /// Will execute the play action, if we are currently paused.
    /// </summary>
    /// <returns></returns>
    Task ResumeAsync();

    /// <summary>
    /// Will seek in the video stream at the specified date.
    /// </summary>
    Task SeekAsync(DateTime seekTime);
}
