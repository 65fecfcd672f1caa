namespace Lantedor.Mobile.Video.MultiVideoFeedBehaviors;

using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Video.Data.TimelineEvents;
using Lantedor.Mobile.Video.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static System.Diagnostics.Debug;
using static System.Math;

/// <summary>
/// Specific behavior implementation for video feed management,
/// responsible for the merging of timeline events from multiple video feeds.
/// </summary>
public class MultiVideoFeedTimelineEventsSourceBehavior : MultiVideoFeedBehaviorBase, ITimelineEventsSource
{
    /// <summary>
    /// Created in the constructor and set to null on dispose, so a trigger that arrives after
    /// dispose throws on the null-forgiving access.
    /// </summary>
    private Debouncer? _timelineEventsMergeDebouncer;
    /// <summary>
    /// Replaced as a whole on every merge and never changed in place, so a list handed out earlier
    /// is not changed by a later merge.
    /// </summary>
    private IList<ITimelineEventModel> _timelineEvents = new List<ITimelineEventModel>();

    /// <summary>
    /// <see cref="ITimelineEventsSource"/> implementation.
    /// </summary>
    public IList<ITimelineEventModel> TimelineEvents => _timelineEvents.ToList();

    /// <summary>
    /// <see cref="ITimelineEventsSource"/> implementation.
    /// </summary>
    public event EventHandler<IList<ITimelineEventModel>>? TimelineEventsReceived;

    /// <inheritdoc/>
    public MultiVideoFeedTimelineEventsSourceBehavior(ILogger<MultiVideoFeedTimelineEventsSourceBehavior> logger)
        : base(logger)
    {
        // Bursts of event updates from several feeds, and page changes, end up as one merge. The
        // 200 ms cap means a steady stream of triggers still gets a merge at least that often.
        _timelineEventsMergeDebouncer = new Debouncer(discardOnAction: false, action: MergeTimelineEvents, timeout: 50, maxTimeout: 200);
    }

    /// <summary>
    /// Merge the timeline events coming from each video feed into one single list.
    /// </summary>
    private void MergeTimelineEvents()
    {
        var timelineEvents = new List<ITimelineEventModel>();
        IList<MotionEventModel> motionEvent = new List<MotionEventModel>();

        // When there are no current feeds the merge yields an empty list, and subscribers are
        // still told, which clears the timeline.
        CurrentVideoFeeds?.ForEach(videoFeed =>
        {
            // Non-motion events from every feed are kept as they are, so duplicates across feeds
            // stay in the list.
            timelineEvents.AddRange(videoFeed.TimelineEvents.Where(timeEvent => timeEvent is not MotionEventModel));
            // Motion events are folded in one feed at a time, so each step merges the result so
            // far with that feed's motion events.
            motionEvent = MergeMotionEvents(motionEvent, videoFeed.TimelineEvents.Where(timeEvent => timeEvent is MotionEventModel).Cast<MotionEventModel>().ToList());
        });

        // Motion events come after the other events, and consumers reorder by display priority.
        timelineEvents.AddRange(motionEvent);
        _timelineEvents = timelineEvents.ToList();

        TimelineEventsReceived?.Invoke(this, _timelineEvents);
    }

    /// <summary>
    /// Return the timeline events details near a given time.
    /// </summary>
    /// <param name="time">The time.</param>
    /// <returns>A collection of details.</returns>
    public IList<string> GetEventDetailsNear(DateTime time)
    {
        if (CurrentVideoFeeds == null)
            return new List<string>();

        var details = new List<string>();
        foreach (var videoFeed in CurrentVideoFeeds)
        {
            details.AddRange(videoFeed.GetEventDetailsNear(time));
        }

        // Two feeds can report the same detail text, and only one copy is kept.
        return details.Distinct().ToList();
    }

    /// <inheritdoc/>
    public async Task SpecifyTimeRange(DateTime startTime, TimeSpan duration)
    {
        // Every feed is asked at once. A failure in any of them is logged, not rethrown, so the
        // caller never sees it.
        if (CurrentVideoFeeds == null)
            return;

        List<Task> specifyRangeTasks = CurrentVideoFeeds
            .Select(videoFeed => videoFeed.SpecifyTimeRange(startTime, duration))
            .ToList();

        try
        {
            await Task.WhenAll(specifyRangeTasks);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while specifying time ranges");
        }
    }

    protected override void SubscribeToVideoFeed(IVideoFeed videoFeed)
    {
        base.SubscribeToVideoFeed(videoFeed);
        // A new event list from any subscribed feed only schedules a merge. The list that comes
        // with the event is ignored, and the merge reads each feed's own list again.
        videoFeed.TimelineEventsReceived += OnTimelineEventsReceived;
    }

    protected override void UnsubscribeFromVideoFeed(IVideoFeed videoFeed)
    {
        base.UnsubscribeFromVideoFeed(videoFeed);
        videoFeed.TimelineEventsReceived -= OnTimelineEventsReceived;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Cancel runs before dispose so that a merge that has not run yet is dropped rather
            // than raising events on a disposed object.
            _timelineEventsMergeDebouncer?.Cancel();
            _timelineEventsMergeDebouncer?.Dispose();
            _timelineEventsMergeDebouncer = null;

            _timelineEvents?.Clear();
            _timelineEvents = null!;
        }

        base.Dispose(disposing);
    }

    private void OnTimelineEventsReceived(object? sender, IList<ITimelineEventModel> events)
    {
        _timelineEventsMergeDebouncer!.Trigger();
    }

    protected override Task OnCurrentPageChanged(int previousPage)
    {
        // The set of current feeds changes with the page, so the merged timeline has to be
        // rebuilt.
        _timelineEventsMergeDebouncer!.Trigger();

        return base.OnCurrentPageChanged(previousPage);
    }

    private IList<MotionEventModel> MergeMotionEvents(IList<MotionEventModel> originalEvents, IList<MotionEventModel> newEvents)
    {
        // When either side is empty the other list is returned unchanged, with no reordering or
        // splitting.
        if (originalEvents == null || originalEvents.Count == 0)
            return newEvents;

        if (newEvents == null || newEvents.Count == 0)
            return originalEvents;

        // We want to merge all the motion events together to have a timeline that represents sequential values.
        // For instance:
        // Originals:
        //   From Start to +1:   Value 0
        //   From +2  to +5:     Value 100
        //   From +7  to End:    Value 3
        // Newly Added:
        //   From +3  to +9:     Value 50
        //
        // Should produce:
        //   From Start to +1:   Value 0
        //   From +2  to +3      Value 100
        //   From +3  to +5      Value 100
        //   From +5  to +7      Value 50
        //   From +7  to +9      Value 50
        //   From +9  to End     Value 3

        var allMotionEvents = new List<MotionEventModel>();
        allMotionEvents.AddRange(originalEvents);
        allMotionEvents.AddRange(newEvents);

        // Order them by start times
        var allMotionEventsOrdered = allMotionEvents.OrderBy(motionEvent => motionEvent.StartTime).ToList();

        var mergedEvents = new List<MotionEventModel>();

        // Both lists are known to be non-empty here, so First cannot throw.
        var currentEvent = allMotionEventsOrdered.First();
        var index = 1;
        MotionEventModel? previousEvent = null;
        // The loop runs one step past the last index. On that step nextEvent is null, which
        // flushes the final current event.
        while (index <= allMotionEventsOrdered.Count)
        {
            // Append the event that might be skipped by the current event (in case the event, for instance, is included in the previous event)
            var nextEvent = allMotionEventsOrdered.ElementAtOrDefault(index);

            // If the current event starts inside a slot already written for the previous event, it
            // starts at that event's end so slots do not overlap. For example, in case 3 the tail
            // of the overlap begins at the old current event's end time.
            var currentEventStartTime = previousEvent is not null && currentEvent.StartTime <= previousEvent.EndTime ? previousEvent.EndTime : currentEvent.StartTime;
            // 1) This is the simplest use case, they are not overlapping at all so there's nothing to merge
            //                      (currentEvent)
            //                                   (nextEvent)
            if (nextEvent == null || nextEvent.StartTime >= currentEvent.EndTime)
            {
                // A null next event only occurs on the final step, where the loop ends, so the
                // null-forgiving assignment is not used again.
                mergedEvents.Add(new MotionEventModel(currentEventStartTime, currentEvent.EndTime - currentEventStartTime, currentEvent.Value));
                previousEvent = null;
                currentEvent = nextEvent!;
                index++;
            }
            else
            {
                // Handle the time slot of the current event regardless of the next because it's the same
                mergedEvents.Add(new MotionEventModel(currentEventStartTime, nextEvent.StartTime - currentEventStartTime, currentEvent.Value));

                // This is case 2: the next event lies wholly inside the current one. The overlap
                // takes the higher value, and the current event stays current for the part after
                // it.
                if ((nextEvent.StartTime >= currentEvent.StartTime) && (nextEvent.EndTime <= currentEvent.EndTime))  // This is an inclusive event
                {
                    // 2)
                    //      (currentEvent)
                    //          (nextEvent)                                  // Add them all, no need for any further step
                    var maxValue = Max(nextEvent.Value, currentEvent.Value);
                    mergedEvents.Add(new MotionEventModel(nextEvent.StartTime, nextEvent.Duration, maxValue));
                    // Remembering the inner event makes the current event resume after the inner
                    // event's end on a later step.
                    previousEvent = nextEvent;
                    index++;
                }
                else if (nextEvent.StartTime >= currentEvent.StartTime && nextEvent.StartTime < currentEvent.EndTime && nextEvent.EndTime > currentEvent.EndTime)
                {
                    // 3)
                    //      (currentEvent)
                    //              (nextEvent)
                    var maxValue = Max(nextEvent.Value, currentEvent.Value);
                    // This is case 3: the overlap ends at the current event's end with the higher
                    // value. After that the next event becomes current, and its leftover part
                    // starts at the old end through the start-time rule.
                    mergedEvents.Add(new MotionEventModel(nextEvent.StartTime, currentEvent.EndTime - nextEvent.StartTime, maxValue));
                    previousEvent = currentEvent;
                    currentEvent = nextEvent;
                    index++;
                }
                else
                {
                    // Because the events are sorted by start time, a next event that starts before
                    // the current one should never reach this branch. If it does, index does not
                    // move and the loop does not end.
                    Assert(false, "Invalid use case while merging motions");
                }
            }
        }

        return mergedEvents;
    }
}
