using System.ComponentModel;
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

/// <summary>
/// ViewModel for the camera tile
/// </summary>
public interface ICameraTileViewModel : ITileViewModel, IDestructible, INotifyPropertyChanged
{
    /// <summary>
    /// Gets the play command. This command can be executed when the model is paused, and will
    /// resume at the specified time in the model. For example, if we were paused at time X in a video,
    /// execute the play command will start the video at time X.
    /// </summary>
    ICommand PlayCommand { get; }

    /// <summary>
    /// Gets the seek command. This command takes a <see cref="DateTime"/> object.
    /// </summary>
    ICommand? SeekCommand { get; }

    /// <summary>
    /// Gets the pause command. 
    /// </summary>
    ICommand PauseCommand { get; }

    /// <summary>
    /// Gets the resume command. This command will resume playback if we are currently paused (i.e. not live).
    /// </summary>
    ICommand ResumeCommand { get; }
}
