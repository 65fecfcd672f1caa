using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

public interface IVideoPlayerViewModel : IViewModel, IDestructible, INotifyPropertyChanged, INavigatedAware, IInitializeAsync, IConfirmNavigation
{
    /// <summary>
    /// True once the view model has been destroyed.
    /// </summary>
    bool IsDestroyed { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the player should support zoom
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is zoomable; otherwise, <c>false</c>.
    /// </value>
    bool IsZoomable { get; set; }

    /// <summary>
    /// Gets the video zoom scale
    /// </summary>
    double VideoZoomScale { get; }

    /// <summary>
    /// Gets or sets the thumbnail identifier.
    /// </summary>
    Guid? ThumbnailId { get; set; }

    /// <summary>
    /// Gets or sets the thumbnail source identifier.
    /// </summary>
    Guid? ThumbnailSourceId { get; set; }

    /// <summary>
    /// Renders the video feed in the UI.
    /// </summary>
    /// <param name="videoFeed">The video feed.</param>
    void RenderVideoFeed(IVideoFeed videoFeed);

    /// <summary>
    /// Sets stream info display directly; ToggleStreamInfoVisibility flips the current value.
    /// </summary>
    void SetStreamInfoVisibility(bool showStreamInfo);
    
    /// <summary>
    /// Captures the frame now shown; the result is reported through a VideoSnapshotProcessedEvent
    /// broadcast.
    /// </summary>
    void SaveSnapshot();

    void ToggleStreamInfoVisibility();
}
