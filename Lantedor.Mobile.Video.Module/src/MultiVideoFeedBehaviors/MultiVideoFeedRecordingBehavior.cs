/*
 * Combines the recording behaviors of the feeds on the current page into a single recorder.
 * IsRecording and CanManuallyRecord are true when any current feed's VideoFeedRecordingBehavior
 * reports true, and start and stop requests go only to feeds that can record manually. The base
 * class's subscribe hooks attach this object to each current feed's behavior events, which are
 * re-raised with the recomputed aggregate. Page changes and page replacement also raise both
 * events on the main thread.
 */
#region

using Microsoft.Extensions.Logging;

using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.VideoFeedBehaviors;

#endregion

namespace Lantedor.Mobile.Video.MultiVideoFeedBehaviors;

public class MultiVideoFeedRecordingBehavior: MultiVideoFeedBehaviorBase, IVideoRecorder
{
    readonly IThreadService _threadService;

    public MultiVideoFeedRecordingBehavior(IThreadService threadService, ILogger<MultiVideoFeedRecordingBehavior> logger)
        : base(logger)
    {
        _threadService = threadService;
    }

    /// <summary>
    /// Feeds without a VideoFeedRecordingBehavior count as false, and an empty page gives false.
    /// </summary>
    public bool IsRecording => CurrentVideoFeeds?.Any(videoFeed => videoFeed.GetBehavior<VideoFeedRecordingBehavior>()?.IsRecording ?? false) ?? false;

    public bool CanManuallyRecord => CurrentVideoFeeds?.Any(videoFeed => videoFeed.GetBehavior<VideoFeedRecordingBehavior>()?.CanManuallyRecord ?? false) ?? false;

    public event EventHandler<bool> IsRecordingChanged;

    public event EventHandler<bool> CanManuallyRecordChanged;

    public async Task StartRecordingAsync()
    {
        // ToList copies the current page's feeds before the tasks are built. A feed whose behavior
        // is missing or cannot record manually contributes a completed task.
        var startRecordingTasks = CurrentVideoFeeds
                                  .ToList()
                                  .Select(videoFeed =>
                                   {
                                       var recordingBehavior = videoFeed.GetBehavior<VideoFeedRecordingBehavior>();
                                       return recordingBehavior is { CanManuallyRecord: true } ? recordingBehavior.StartRecordingAsync() : Task.CompletedTask;
                                   }
                                  );
        try
        {
            // If any start fails, the exception is logged and not rethrown, so callers see a
            // normal completion; the other starts have already been begun.
            await Task.WhenAll(startRecordingTasks).ConfigureAwait(continueOnCapturedContext: true);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while starting recording in multi video");
        }
    }

    public async Task StopRecordingAsync()
    {
        // Only feeds with CanManuallyRecord true are asked to stop, so a feed recording while that
        // flag is false keeps recording.
        var stopRecordingTasks = CurrentVideoFeeds
                                 .ToList()
                                 .Select(videoFeed => videoFeed.GetBehavior<VideoFeedRecordingBehavior>() is { CanManuallyRecord: true } recordingBehavior ? recordingBehavior.StopRecordingAsync() : Task.CompletedTask);
        try
        {
            await Task.WhenAll(stopRecordingTasks).ConfigureAwait(continueOnCapturedContext: true);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while stopping recording in multi video");
        }
    }

    protected override Task OnCurrentPageChanged(int previousPage)
    {
        // CurrentPage already holds the new page when this runs, so the raised values describe the
        // new page; the base call then moves subscriptions.
        _threadService.InvokeOnMainThread(
            () =>
            {
                CanManuallyRecordChanged?.Invoke(this, CanManuallyRecord);
                IsRecordingChanged?.Invoke(this, IsRecording);
            }
        );
        return base.OnCurrentPageChanged(previousPage);
    }

    protected override void OnSetVideoFeedPages()
    {
        base.OnSetVideoFeedPages();

        _threadService.InvokeOnMainThread(
            () =>
            {
                CanManuallyRecordChanged?.Invoke(this, CanManuallyRecord);
                IsRecordingChanged?.Invoke(this, IsRecording);
            }
        );
    }

    /// <summary>
    /// Runs for each feed of the current page when pages are set or the page changes, pairing with
    /// UnsubscribeFromVideoFeed so handlers are not attached twice.
    /// </summary>
    protected override void SubscribeToVideoFeed(IVideoFeed videoFeed)
    {
        base.SubscribeToVideoFeed(videoFeed);
        var behavior = videoFeed.GetBehavior<VideoFeedRecordingBehavior>();
        if (behavior != null)
        {
            behavior.IsRecordingChanged += OnIsRecordingChanged;
            behavior.CanManuallyRecordChanged += OnCanManuallyRecordChanged;
        }
    }

    protected override void UnsubscribeFromVideoFeed(IVideoFeed videoFeed)
    {
        base.UnsubscribeFromVideoFeed(videoFeed);
        var behavior = videoFeed.GetBehavior<VideoFeedRecordingBehavior>();
        if (behavior != null)
        {
            behavior.IsRecordingChanged -= OnIsRecordingChanged;
            behavior.CanManuallyRecordChanged -= OnCanManuallyRecordChanged;
        }
    }

    void OnCanManuallyRecordChanged(object sender, bool canManuallyRecord)
    {
        // Ignores the sender's value and recomputes over the current page: if feed A loses manual
        // recording while feed B keeps it, the event still carries true. It is raised directly,
        // without the main-thread call used for page changes.
        CanManuallyRecordChanged?.Invoke(this, CanManuallyRecord);
    }

    void OnIsRecordingChanged(object sender, bool isRecording)
    {
        IsRecordingChanged?.Invoke(this, IsRecording);
    }
}
