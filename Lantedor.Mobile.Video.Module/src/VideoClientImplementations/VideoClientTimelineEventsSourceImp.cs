#nullable disable

using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Windows.Controls;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

/// <summary>
/// Handles storage of timeline events and exposes some helpers for quering events.
/// </summary>
/// <remarks>
/// Cached data stored.
/// - Media timeline sequence events
/// - Media bookmark and motion events
/// </remarks>
internal class VideoClientTimelineEventsSourceImp(
    IEventAggregator eventAggregator,
    ILogger<VideoClientTimelineEventsSourceImp> logger) : VideoClientImpBase(eventAggregator), IVideoClientTimelineEventsSourceImp
{
    #region Private Members

    private readonly ILogger _logger = logger;

    /// <summary>
    /// Keyed by whole-minute value from GetTotalMinutes. Only AddBookmarkEvents fills it, and it is
    /// never cleared per update, so buckets build up until ClearEvents runs.
    /// </summary>
    private readonly SortedList<double, IList<ITimelineEventModel>> _sortedEvents = [];
    private readonly IList<SequenceEventModel> _sequenceEvents = [];
    private readonly IList<BookmarkEventModel> _bookmarkEvents = [];
    private IList<MotionEventModel> _motionEvents = [];
    private IList<ITimelineEventModel> _timelineEvents = [];

    private IDateTimeRange _adjustedTimelineRange;
    private IDateTimeRange _timelineRange;

    /// <summary>
    /// For every query, require an extra span.
    /// This will increase the query duration by _queryExtraSpanFactor times.
    /// </summary>
    private const double QueryExtraSpanFactor = 1;

    /// <summary>
    /// Range threshold where a new query is not required:
    /// Range.EndTime - Span * _queryRequiredThresholdFactor > adjustedTimelineRange.EndTime
    /// </summary>
    private const double EndTimeQueryThresholdFactor = 0.2;

    /// <summary>
    /// Events min precision for queries
    /// </summary>
    private const int QueryMinEventPrecision = 30; // seconds

    /// <summary>
    /// Events requested maximum
    /// </summary>
    private const int QueryMaxResults = 1000; // requests

    #endregion Private Members

    #region IVideoClientImp

    /// <summary>
    /// Returns a copy, so callers cannot change the cached list.
    /// </summary>
    public IList<ITimelineEventModel> TimelineEvents => [.. _timelineEvents];

    public event EventHandler<IList<ITimelineEventModel>> TimelineEventsReceived;

    #endregion IVideoClientImp

    #region IVideoClientTimelineEventsSourceImp

    /// <summary>
    /// For the time given, returns list of details from events
    /// </summary>
    public IList<string> GetEventDetailsNear(DateTime dateTime)
    {
        List<ITimelineEventModel> events = [];
        var key = GetTotalMinutes(dateTime);

        // Fetch one event before and one event after the time specified.
        IList<ITimelineEventModel> templist;
        if (_sortedEvents.TryGetValue(key - 1, out templist))
        {
            events.AddRange(templist);
        }

        if (_sortedEvents.TryGetValue(key, out templist))
        {
            events.AddRange(templist);
        }

        if (_sortedEvents.TryGetValue(key + 1, out templist))
        {
            events.AddRange(templist);
        }

        // Validate the key date to the event start:end time. only return events when the key is after the start & before the end time of the evnet.
        List<ITimelineEventModel> validEvents = [];
        // Keys are only minute buckets, so each candidate is checked against its actual start and
        // end time. Both bounds are inclusive.
        foreach (var item in events)
        {
            if (dateTime >= item.StartTime && dateTime <= item.EndTime)
            {
                validEvents.Add(item);
            }
        }

        // sort the events accoriding to date & time.
        var sortedEvents = validEvents.OrderBy(x => x.EventTime);

        // Take only the event details
        var details = new List<string>();
        foreach (var item in sortedEvents)
        {
            if (!String.IsNullOrEmpty(item.Details))
            {
                details.Add(item.Details);
            }
        }

        return details;
    }

    #endregion IVideoClientTimelineEventsSourceImp

    public async Task SpecifyTimeRange(DateTime startTime, TimeSpan duration)
    {
        await ExecuteVideoClientTaskAsync(() => InternalSpecifyTimeRange(startTime, duration));
    }

    /// <summary>
    /// Cleans up resources inside the class when Dispose is called
    /// </summary>
    /// <param name="isDisposing">Indicates if managed resources should be cleaned up</param>
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            ClearEvents();
        }

        base.Dispose(isDisposing);
    }

    protected override void SubscribeToVideoClient(IVideoClient videoClient)
    {
        base.SubscribeToVideoClient(videoClient);
        videoClient.TimelineDataChanged += OnVideoEventsChanged;
    }

    protected override void UnsubscribeFromVideoClient(IVideoClient videoClient)
    {
        base.UnsubscribeFromVideoClient(videoClient);

        videoClient.TimelineDataChanged -= OnVideoEventsChanged;

        // Resetting both ranges forces a query on the next SpecifyTimeRange for whichever client
        // is attached next.
        _timelineRange = null;
        _adjustedTimelineRange = null;

        ClearEvents();
    }

    #region Private/Internal Methods

    private void AddBookmarkEvents(List<IBookmarkEvent> bookmarkEvents)
    {
        _bookmarkEvents.Clear();

        foreach (var bookmarkEvent in bookmarkEvents)
        {
            var bookmarkEventModel = new BookmarkEventModel(bookmarkEvent);
            // Deduplication relies on the model's equality; the same check guards the minute
            // bucket below.
            if (!_bookmarkEvents.Contains(bookmarkEventModel))
            {
                _bookmarkEvents.Add(bookmarkEventModel);
            }

            // Signal bookmark events timeline
            var totalMinutes = GetTotalMinutes(bookmarkEvent.EventTime);
            if (!_sortedEvents.TryGetValue(totalMinutes, out IList<ITimelineEventModel> events))
            {
                events = [];
                _sortedEvents.Add(totalMinutes, events);
            }

            if (!events.Contains(bookmarkEventModel))
            {
                events.Add(bookmarkEventModel);
            }
        }
    }

    private void AddMotionEvents(List<IMotionEvent> motionEvents)
    {
        var sequenceEvents = _sequenceEvents.ToList();
        _motionEvents = RetrieveMotionEventItems(motionEvents, sequenceEvents);
    }

    private void AddSequenceEvents(List<ISequenceEvent> sequenceEvents)
    {
        _sequenceEvents.Clear();

        foreach (var item in sequenceEvents)
        {
            var sequenceEventModel = new SequenceEventModel(item);
            if (!_sequenceEvents.Contains(sequenceEventModel))
            {
                _sequenceEvents.Add(sequenceEventModel);
            }
        }
    }

    private IDateTimeRange AdjustTimeRangeForExtraSpan(DateTime startTime, TimeSpan duration)
    {
        // With QueryExtraSpanFactor = 1, one extra duration is added on each side. A 10-minute
        // range starting at 12:00 queries 11:50 to 12:20, three times the requested span.
        var extraSpan = TimeSpan.FromMilliseconds(duration.TotalMilliseconds * QueryExtraSpanFactor);
        var startTimeExt = startTime - extraSpan;

        var requiredSpan = duration.TotalMilliseconds * (1 + (QueryExtraSpanFactor * 2));
        var endTimeExt = startTimeExt + TimeSpan.FromMilliseconds(requiredSpan);

        var result = new DateTimeRange()
        {
            StartTime = startTimeExt,
            EndTime = endTimeExt
        };

        return result;
    }

    private void ClearEvents()
    {
        // Clear timeline
        _sortedEvents.Clear();

        _sequenceEvents.Clear();

        _bookmarkEvents.Clear();

        _motionEvents.Clear();
    }

    private int EvaluateEventPrecision(TimeSpan queryRange)
    {
        return EvaluatePrecision(queryRange, QueryMinEventPrecision);
    }

    private int EvaluatePrecision(TimeSpan queryRange, int minPrecision)
    {
        // Integer seconds are divided by the result cap, so a day (86400 s) gives 86 s, while one
        // hour gives 3 s and is raised to the 30 s floor. This keeps at most about QueryMaxResults
        // buckets per query.
        return Math.Max(minPrecision, (int)queryRange.TotalSeconds / QueryMaxResults);
    }

    private double GetTotalMinutes(DateTime dt)
    {
        // Long division of ticks truncates to whole minutes before the result becomes a double, so
        // every time in the same minute maps to one key. For example, 12:34:59 and 12:34:00 give
        // the same key, and 12:35:00 gives key + 1.
        return dt.Ticks / TimeSpan.TicksPerMinute;
    }

    private bool IsQueryNeeded(DateTime startTime, TimeSpan duration, IDateTimeRange newDateTimeRange)
    {
        // Compare with extra:
        // We reuse time range with extra time window call to MGC, if the new time ranged is within a DeltaTime
        if (_adjustedTimelineRange?.IsSimilar(newDateTimeRange, TimeSpan.FromMilliseconds(500)) == true) // [ms]
        {
            return false;
        }

        // Query always on first time
        if (_adjustedTimelineRange == null)
        {
            return true;
        }

        var start = startTime;
        var end = startTime + duration;
        var startAdj = _adjustedTimelineRange.StartTime;
        var endAdj = _adjustedTimelineRange.EndTime;

        // Query always if adjusted values are not yet defined
        if (startAdj == DateTime.MinValue || endAdj == DateTime.MinValue)
        {
            return true;
        }

        // Query if new time range is out of adjusted values max range.
        if (startAdj >= start || endAdj <= end)
        {
            return true;
        }

        // Query if new end is near to existing end (_queryRequiredThresholdFactor)
        var queryThresholdTimeSpan = _adjustedTimelineRange.SpanBetweenBoundaries.TotalMilliseconds / (1 + (QueryExtraSpanFactor * 2));
        var endTimeDelta = end - endAdj;
        if (endTimeDelta.TotalMilliseconds > (queryThresholdTimeSpan * EndTimeQueryThresholdFactor))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Convert Timeline.MotionEvent into Timeline.MotionEventItem with clamped endtime over sequence length.
    /// Merge item when persistent item end time is included in sequence.
    /// </summary>
    /// <param name="motionEvents">Timeline.MotionEvent series</param>
    /// <param name="sequenceEvents">Timeline.SequenceEventItem series</param>
    private IList<MotionEventModel> RetrieveMotionEventItems(IList<IMotionEvent> motionEvents, List<SequenceEventModel> sequenceEvents)
    {
        var items = new List<MotionEventModel>();
        // Without a timeline range no precision can be derived, so no motion items are produced.
        if (_timelineRange == null)
        {
            return items;
        }

        // Clamped Motion items on sequences
        var queryRange = _timelineRange.SpanBetweenBoundaries;
        var eventPrecision = EvaluateEventPrecision(queryRange);
        var precisionTimeSpan = new TimeSpan(0, 0, eventPrecision);

        var index = 0;
        // Events are sorted so that each one's duration can be taken as the gap to the next event.
        motionEvents = motionEvents.OrderBy(motion => motion.EventTime).ToList();
        foreach (var motionEvent in motionEvents)
        {
            TimeSpan motionDuration;
            // The gap to the next event is capped at the precision, and the last event simply gets
            // the precision. For example, with 30 s precision, events at 0 s and 10 s produce a 10
            // s item and a 30 s item.
            if (index < motionEvents.Count - 1)
            {
                var nextMotion = motionEvents[++index];
                motionDuration = nextMotion.EventTime - motionEvent.EventTime;
            }
            else
            {
                motionDuration = precisionTimeSpan;
            }

            motionDuration = (motionDuration > precisionTimeSpan) ? precisionTimeSpan : motionDuration;

            var p1Sequence = sequenceEvents?.Find(seq => seq.StartTime <= motionEvent.EventTime && (seq.StartTime + seq.Duration > motionEvent.EventTime));
            var p2Sequence = sequenceEvents?.Find(seq => seq.StartTime <= motionEvent.EventTime + motionDuration && (seq.StartTime + seq.Duration > motionEvent.EventTime + motionDuration));

            // Both ends fall in the same sequence, so the item is kept unchanged. Items with
            // neither end inside a sequence are dropped.
            if (p1Sequence == p2Sequence && p1Sequence != null && p2Sequence != null)
            {
                items.Add(new MotionEventModel(motionEvent.EventTime, motionDuration, motionEvent.Value));
            }
            else
            {
                // Adujst end or start time and add new Motion event item only if there's a sequence for this motion event item
                if (p1Sequence != null)
                {
                    // Only the start is recorded, so the span is cut at the end of that sequence.
                    // The result is never longer than the precision.
                    motionDuration = p1Sequence.StartTime + p1Sequence.Duration - motionEvent.EventTime;
                    var duration = (motionDuration < precisionTimeSpan) ? motionDuration : precisionTimeSpan;

                    items.Add(new MotionEventModel(motionEvent.EventTime, duration, motionEvent.Value));
                }
                else if (p2Sequence != null)
                {
                    // Only the end is recorded, so the item is moved to start at the sequence
                    // start and keeps the recorded part.
                    motionDuration = motionEvent.EventTime + precisionTimeSpan - p2Sequence.StartTime;
                    var duration = (motionDuration < precisionTimeSpan) ? motionDuration : precisionTimeSpan;

                    items.Add(new MotionEventModel(p2Sequence.StartTime, duration, motionEvent.Value));
                }
            }
        }

        return items;
    }

    private async Task InternalSpecifyTimeRange(DateTime startTime, TimeSpan duration)
    {
        // No query is made until the client has a current time.
        if ((VideoClient == null) ||
            (VideoClient.CurrentTime == default))
        {
            return;
        }

        // The requested range is stored even when no query follows, because motion clipping uses
        // its span for precision.
        _timelineRange = new DateTimeRange(
            startTime,
            startTime + duration);

        var adjustedDateTimeForQuery = AdjustTimeRangeForExtraSpan(startTime, duration);
        if (IsQueryNeeded(startTime, duration, adjustedDateTimeForQuery))
        {
            // The padded range is recorded before the call, so a failed query is not retried for
            // similar ranges until the range moves.
            _adjustedTimelineRange = adjustedDateTimeForQuery;

            _logger.LogInformation("Player timeline range set for camera {CameraId}. From {StartTime} to {EndTime}. Span between boundaries: {SpanBetweenBoundaries}",
                    VideoClient.CameraId,
                    _adjustedTimelineRange.StartTime,
                    _adjustedTimelineRange.EndTime,
                    _adjustedTimelineRange.SpanBetweenBoundaries);

            try
            {
                // Query backend for events
                await VideoClient.SetTimelineRangeAsync(_adjustedTimelineRange);
            }
            catch (Exception exc)
            {
                // A failure is logged rather than thrown, so cached events below are still read.
                _logger.LogWarning(exc, "Exception while specifying time range");
            }

            // on TEM installation, providing a range on cold stream can send back cached events
            var cachedEvents = VideoClient?.GetTimelineEventsFromCache(adjustedDateTimeForQuery);
            if (cachedEvents?.Count > 0)
            {
                OnEventsReceived(cachedEvents);
            }
        }
    }

    private void OnEventsReceived(IList<ITimelineEvent> events)
    {
        // Sequences must be stored before motion events are processed, because AddMotionEvents
        // snapshots _sequenceEvents to clip motion spans. Reordering these three calls would clip
        // motion against the previous update's sequences.
        AddSequenceEvents([.. events.Where(timeEvent => timeEvent is ISequenceEvent).Cast<ISequenceEvent>()]);
        AddMotionEvents([.. events.Where(timeEvent => timeEvent is IMotionEvent).Cast<IMotionEvent>()]);
        AddBookmarkEvents([.. events.Where(timeEvent => timeEvent is IBookmarkEvent).Cast<IBookmarkEvent>()]);

        var allEvents = new List<ITimelineEventModel>();
        allEvents.AddRange(_sequenceEvents);
        allEvents.AddRange(_motionEvents);
        allEvents.AddRange(_bookmarkEvents);

        // Removes duplicates by model equality before listeners are notified.
        _timelineEvents = [.. allEvents.Distinct()];

        TimelineEventsReceived?.Invoke(this, _timelineEvents);
    }

    /// <summary>
    /// Occurs when the timeline data has changed in the VideoClient event cache.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="timelineArgs">The <see cref="TimelineUpdateEventArgs"/> instance containing the event data.</param>
    private void OnVideoEventsChanged(object sender, TimelineUpdateEventArgs timelineArgs)
    {
        OnEventsReceived(timelineArgs.Events);
    }

    #endregion Private/Internal Methods
}
