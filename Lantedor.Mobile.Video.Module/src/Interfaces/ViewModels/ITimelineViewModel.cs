using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Video.Interfaces.ViewModels;

/// <summary>
/// Timeline view model. Time tracks the feed, while TimeSelected reports times picked by the user.
/// </summary>
public interface ITimelineViewModel :
    IViewModel,
    IDestructible,
    INotifyPropertyChanged,
    INavigatedAware,
    IInitializeAsync,
    IConfirmNavigation
{
    /// <summary>
    /// Gets or sets the time to display in the model
    /// </summary>
    DateTime Time { get; set; }

    TimeSpan TimeSpan { get; }

    /// <summary>
    /// Occurs when a value was selected on the timeline
    /// </summary>
    event EventHandler<DateTime>? TimeSelected;

    /// <summary>
    /// True while the user drags the timeline, so updates from the feed should not override the
    /// user's position meanwhile.
    /// </summary>
    event EventHandler<bool>? IsUserInteracting;

    void SetTimelineEventsSource(ITimelineEventsSource timelineEventsSource);
}
