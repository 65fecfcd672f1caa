using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Interfaces.ViewModels;

namespace Lantedor.Mobile.Video.Interfaces.Models;

/// <summary>
/// Model for the timeline control
/// </summary>
public interface ITimelineModel : IModel, INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Gets or sets the current time.
    /// </summary>
    DateTime CurrentTime { get; set; }

    /// <summary>
    /// Gets or sets the time span of the timeline
    /// </summary>
    TimeSpan TimeSpan { get; set; }

    /// <summary>
    /// Gets the events from the <see cref="ITimelineEventsSource"/>.
    /// </summary>
    IEnumerable<ITimelineEventModel> TimelineEvents { get; }

    /// <summary>
    /// Gets the timeline events details near current time. (See <see cref="ITimelineEventsSource.GetEventDetailsNear(DateTime)"/>.
    /// </summary>
    IEnumerable<string> TimelineEventsDetailsNearCurrentTime { get; }

    /// <summary>
    /// Defines the <see cref="ITimelineEventsSource"/>.
    /// </summary>
    void SetEventsSource(ITimelineEventsSource timelineEventsSource);
}
