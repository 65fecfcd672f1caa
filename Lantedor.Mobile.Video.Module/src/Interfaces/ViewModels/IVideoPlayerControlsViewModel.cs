using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

/// <summary>
/// View model which controls the actions that are displayed in the <see cref="VideoPlayerViewModel"/>.
/// </summary>
public interface IVideoPlayerControlsViewModel : IViewModel, IDestructible, INotifyPropertyChanged, INavigatedAware, IInitializeAsync, IConfirmNavigation
{
    /// <summary>
    /// Gets or sets a value indicating whether [are controls visible].
    /// </summary>
    bool AreControlsVisible { get; set; }

    /// <summary>
    /// Gets a value indicating whether the user can use PTZ controls
    /// </summary>
    bool CanUsePtzControls { get; }

    /// <summary>
    /// Gets a value indicating whether is in PTZ mode.
    /// </summary>
    bool IsInPtzMode { get; }

    /// <summary>
    /// Gets or sets a value indicating whether is recording.
    /// </summary>
    bool IsRecording { get; set; }

    /// <summary>
    /// ShowPlayControl covers the play control; ShowPlaybackControls covers the playback-only
    /// controls.
    /// </summary>
    bool ShowPlayControl { get; }

    bool ShowPlaybackControls { get; }

    void SetPtzControllable(IPTZControl ptzControl);

    void SetPtzSupport(IPTZSupport ptzSupport);

    void SetTimelineEventsSource(ITimelineEventsSource timelineEventsSource);

    void SetVideoTimeControl(IVideoTimeControl videoTimeControl);

    /// <summary>
    /// Adds options beyond the built-in controls. Each option shows only when CanUse is true, and
    /// ShowAsControl chooses the footer or the dropdown.
    /// </summary>
    void SetExtraOptions(IList<IVideoPlayerExtraOptions> extraOptions);
}
