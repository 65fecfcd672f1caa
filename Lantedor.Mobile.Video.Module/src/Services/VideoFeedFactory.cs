/*
 * Builds a video feed configured for where it will be shown. Create first reloads the frame-rate
 * cap from the role settings and copies the three base behaviour types. It then picks, per
 * monitoring context, whether to force a load, the frame-rate cap and the stream-quality strategy,
 * adding the recording behaviour for the MultiVideo, Single and SingleInCarousel contexts. Finally
 * it resolves and attaches each behaviour, applies stream selection and the source, and starts the
 * load when the context asks for it.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.VideoFeedBehaviors;
using Lantedor.Mobile.Interfaces.Services.Role;
using Microsoft.Maui.Controls.Internals;
using System.Reactive.Subjects;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Workspace;
using static Lantedor.Mobile.Core.ApplicationExtensions;

namespace Lantedor.Mobile.Video.Services;

[Preserve(AllMembers = true)]
internal class VideoFeedFactory : IVideoFeedFactory
{
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly IContainerProvider _container;
    /// <summary>
    /// Frame-rate cap for the multi-feed contexts. It starts at the setting's default and then
    /// keeps the last role value found, because InitializeFrameRateLock only overwrites it when the
    /// setting exists.
    /// </summary>
    private double _multiVideoFrameRateLock = AdvancedSettingDefinitions.MultiVideoFrameRateLock.DefaultValue;
    /// <summary>
    /// Behaviour types every feed gets. Create copies this list before adding context-specific
    /// types, so the shared list stays the same across calls.
    /// </summary>
    private IList<Type> _videoFeedBaseBehaviorTypes = new List<Type>()
    {
        typeof(VideoFeedPlaybackControllerBehavior),
        typeof(VideoFeedErrorHandlingBehavior),
        typeof(VideoFeedConnectionTrailBehavior)
    };

    public VideoFeedFactory(IContainerProvider container, IRoleAdvancedSettingsService roleAdvancedSettingsService)
    {
        _container = container;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
    }

    public IVideoFeed Create(Guid sourceId, VideoMonitoringContext monitoringContext)
    {
        // Re-read on every call, so a role setting that appears after construction applies to
        // feeds created later.
        InitializeFrameRateLock();
        var videoFeed = new Data.VideoFeed();
        // Copy, so adding the recording behaviour below does not grow the base list for later
        // feeds.
        var videoFeedBehaviorTypes = new List<Type>(_videoFeedBaseBehaviorTypes);

        bool shouldForceLoadVideo;
        double? frameRateLowerThan;
        VideoStreamSelectionStrategy videoStreamSelectionStrategy;
       
        // Drawer and Tile are configured identically: no forced load, frame rate capped at the
        // multi-video lock, lowest stream, and no recording behaviour.
        switch (monitoringContext)
        {
            case VideoMonitoringContext.Drawer:
                {
                    shouldForceLoadVideo = false;
                    frameRateLowerThan = _multiVideoFrameRateLock;
                    videoStreamSelectionStrategy = VideoStreamSelectionStrategy.Lowest;
                    break;
                }
            case VideoMonitoringContext.Tile:
                {
                    shouldForceLoadVideo = false;
                    frameRateLowerThan = _multiVideoFrameRateLock;
                    videoStreamSelectionStrategy = VideoStreamSelectionStrategy.Lowest;
                    break;
                }
            case VideoMonitoringContext.MultiVideo :
                {
                    shouldForceLoadVideo = false;
                    frameRateLowerThan = _multiVideoFrameRateLock;
                    // The role setting overrides the default only when present. For example, a
                    // setting of true gives Lowest and false gives Automatic, while a missing
                    // setting leaves the choice to the default.
                    var forceMultiVideoStreamSelectionStrategyToLow = AdvancedSettingDefinitions.ForceMultiVideoStreamSelectionStrategyToLow.DefaultValue;
                    if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.ForceMultiVideoStreamSelectionStrategyToLow.Name, out bool settingForceMultiVideoStreamSelectionStrategyToLow))
                    {
                        forceMultiVideoStreamSelectionStrategyToLow = settingForceMultiVideoStreamSelectionStrategyToLow;
                    }
                    videoStreamSelectionStrategy = forceMultiVideoStreamSelectionStrategyToLow ? VideoStreamSelectionStrategy.Lowest : VideoStreamSelectionStrategy.Automatic;
                    videoFeedBehaviorTypes.Add(typeof(VideoFeedRecordingBehavior));
                    break;
                }
            // Among the named contexts only Single forces an immediate load. SingleInCarousel
            // differs from it only in leaving the load to be triggered later.
            case VideoMonitoringContext.Single:
                {
                    shouldForceLoadVideo = true;
                    frameRateLowerThan = null;
                    videoStreamSelectionStrategy = VideoStreamSelectionStrategy.Automatic;
                    videoFeedBehaviorTypes.Add(typeof(VideoFeedRecordingBehavior));
                    break;
                }
            case VideoMonitoringContext.SingleInCarousel:
                {
                    shouldForceLoadVideo = false;
                    frameRateLowerThan = null;
                    videoStreamSelectionStrategy = VideoStreamSelectionStrategy.Automatic;
                    videoFeedBehaviorTypes.Add(typeof(VideoFeedRecordingBehavior));
                    break;
                }
            // Unlisted contexts force a load with no frame cap and automatic selection, but they
            // get only the base behaviours.
            default:
                {
                    shouldForceLoadVideo = true;
                    frameRateLowerThan = null;
                    videoStreamSelectionStrategy = VideoStreamSelectionStrategy.Automatic;
                    break;
                }
        }

        // Behaviours are attached first, so they are already on the feed when the stream strategy
        // and source are set.
        PopulateVideoFeedWithBehaviors(videoFeed, videoFeedBehaviorTypes);
        videoFeed.SelectStreamBasedOn(videoStreamSelectionStrategy, frameRateLowerThan);
        videoFeed.SetVideoSource(sourceId);
        
        Microsoft.Maui.Controls.Application.Current.Trace("VideoFeedFactory", "Debug", $"Creating video feed with source {sourceId}");

        if (shouldForceLoadVideo)
        {
            // The load is not awaited: Create returns at once, and any exception from the load is
            // only traced, never thrown to the caller.
            videoFeed.LoadVideoSourceAsync().OnException(ex => Microsoft.Maui.Controls.Application.Current.Trace("Exception while trying to load videofeed", ex)).FireAndForget();
        }

        return videoFeed;
    }

    private void InitializeFrameRateLock()
    {
        // A missing setting leaves whatever cap was stored before, whether that is the default or
        // an earlier role value.
        if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MultiVideoFrameRateLock.Name, out double value))
        {
            _multiVideoFrameRateLock = value;
        }
    }

    private void PopulateVideoFeedWithBehaviors(IVideoFeed videoFeed, IList<Type> videoFeedBehaviorTypes)
    {
        foreach (Type type in videoFeedBehaviorTypes)
        {
            // Instances come from the container in list order, so the base behaviours are added
            // before the recording behaviour.
            var videoFeedBehavior = _container.Resolve(type) as BehaviorBase<IVideoFeed>;
            videoFeed.AddBehavior(videoFeedBehavior);
        }
    }
}
