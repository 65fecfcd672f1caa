/*
 * Holds the current playback time and a time window, and drives an ITimelineEventsSource from
 * them. Each change of time asks the source for events in a window centred on that time and
 * fetches the event details near it. Events the source later raises arrive through
 * TimelineEventsReceived, are sorted by display priority and published as TimelineEvents. The
 * subscription to the source is held only while the model is resumed, and SetEventsSource replaces
 * it.
 */
namespace Lantedor.Mobile.Video.Models;

using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Linq;

public class TimelineModel : ModelBase, ITimelineModel
{
    /// <inheritdoc/>
    public DateTime CurrentTime
    {
        get => _currentTime;
        set => SetProperty(ref _currentTime, value, OnCurrentTimeChanged);
    }

    /// <inheritdoc/>
    public IEnumerable<ITimelineEventModel> TimelineEvents
    {
        get => _timelineEvents;
        // ToList copies the sequence, so later changes to the caller's collection do not alter the
        // stored list.
        private set => SetProperty(ref _timelineEvents, value?.ToList()!);
    }

    /// <inheritdoc/>
    public IEnumerable<string> TimelineEventsDetailsNearCurrentTime
    {
        get => _timelineEventsDetailsNearCurrentTime;
        private set
        {
            // A change is raised only when the new value is a different instance and also differs
            // element by element, so a fresh list with the same details raises nothing.
            if (!_timelineEventsDetailsNearCurrentTime!.Equals(value) && !_timelineEventsDetailsNearCurrentTime.SequenceEqual(value))
            {
                _timelineEventsDetailsNearCurrentTime = value;
                RaisePropertyChanged();
            }
        }
    }

    /// <inheritdoc/>
    public TimeSpan TimeSpan
    {
        get => _timeSpan;
        set => SetProperty(ref _timeSpan, value);
    }

    /// <summary>
    /// 5 * 60 gives a default window of 300 seconds.
    /// </summary>
    private const int TimelineDefaultSpanInSeconds = 5 * 60;

    private DateTime _currentTime = DateTime.UtcNow;
    private IList<ITimelineEventModel> _timelineEvents = new List<ITimelineEventModel>();
    private IEnumerable<string> _timelineEventsDetailsNearCurrentTime = Array.Empty<string>();
    private TimeSpan _timeSpan = TimeSpan.FromSeconds(TimelineDefaultSpanInSeconds);
    private ITimelineEventsSource? _timelineEventsSource;

    /// <inheritdoc/>
    public void SetEventsSource(ITimelineEventsSource timelineEventsSource)
    {
        // The old source is unsubscribed first so it stops delivering events to this model.
        UnsubscribeTimelineEventsSource();
        _timelineEventsSource = timelineEventsSource;
        SubscribeTimelineEventsSource();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _timelineEventsSource = null;
            _timelineEvents?.Clear();
        }

        base.Dispose(disposing);
    }

    protected override void OnPause()
    {
        base.OnPause();

        UnsubscribeTimelineEventsSource();
    }

    protected override void OnResume()
    {
        base.OnResume();

        SubscribeTimelineEventsSource();
    }

    private void OnTimelineEventsReceived(object? sender, IList<ITimelineEventModel>? timelineEvents)
    {
        // Sorted ascending by DisplayPriority, so lower values come first in TimelineEvents.
        TimelineEvents = timelineEvents?.OrderBy(timelineEvent => timelineEvent.DisplayPriority).ToList()!;
    }

    private void OnCurrentTimeChanged()
    {
        if (TimeSpan != TimeSpan.MinValue && CurrentTime != DateTime.MinValue)
        {
            // With the default 300-second span, halfTimeSpan is 150 seconds, so a CurrentTime of
            // 12:00:00 requests the range 11:57:30 through 12:02:30.
            var halfTimeSpan = TimeSpan.FromSeconds(TimeSpan.TotalSeconds / 2);
            var startTime = CurrentTime - halfTimeSpan;
            // The returned task is discarded, so the range request runs without being awaited and
            // its completion is not tracked here.
            _ = _timelineEventsSource?.SpecifyTimeRange(startTime, TimeSpan);
        }

        // Without a source, the details become an empty list.
        TimelineEventsDetailsNearCurrentTime = _timelineEventsSource?.GetEventDetailsNear(CurrentTime) ?? new List<string>();
    }

    private void SubscribeTimelineEventsSource()
    {
        if (_timelineEventsSource != null)
        {
            _timelineEventsSource.TimelineEventsReceived += OnTimelineEventsReceived;
            // Raising this after (re)subscribing makes views re-read the stored details.
            RaisePropertyChanged(nameof(TimelineEventsDetailsNearCurrentTime));
        }
    }

    private void UnsubscribeTimelineEventsSource()
    {
        if (_timelineEventsSource != null)
        {
            _timelineEventsSource.TimelineEventsReceived -= OnTimelineEventsReceived;
        }
    }
}
