/*
 * Decides whether a video feed may play live video, recorded video, or both, and passes the result
 * to the feed. When the feed's source changes, it fetches the camera entity, two privileges and
 * the camera's "Playback" feature capability through the shared cache, and stores them in fields.
 * Stream-format, stream-availability and app-lifecycle events then re-run one evaluation that
 * combines those fields with the current stream and lifecycle state. Each evaluation requests or
 * releases the video source, sets the feed's capabilities and caches the resulting pair under a
 * fixed key, so a later attach can show it at once.
 */
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
namespace Lantedor.Mobile.Video.VideoFeedBehaviors
{
    public sealed class VideoFeedPlaybackControllerBehavior(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IVideoStreamAvailabilityService videoStreamAvailabilityService,  AppLifeCycleEvent appLifeCycleEvent, IExecutionScopeService executionScopeService, ILogger<VideoFeedPlaybackControllerBehavior> logger, ICache cache) : BehaviorBase<IVideoFeed>
    {
        private readonly IVideoStreamAvailabilityService _videoStreamAvailabilityService = videoStreamAvailabilityService;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        private readonly IExecutionScopeService _executionScopeService = executionScopeService;
        private readonly ICache _cache = cache;
        private readonly ILogger _logger = logger;

        /// <summary>
        /// Entries written with these options count as size 1 and expire after two minutes without
        /// access; they are only used for the cached capability pair.
        /// </summary>
        private readonly InMemoryCacheEntryOptions _inMemoryCacheEntryOptions = new InMemoryCacheEntryOptions().SetSize(1).SetSlidingExpiration(TimeSpan.FromMinutes(2)).SetPriority(InMemoryCacheItemPriority.Low);
        private readonly AppLifeCycleEvent _appLifeCycleEvent = appLifeCycleEvent;

        /// <summary>
        /// Stays null until the current camera's privileges have been fetched, and
        /// ProcessPlaybackCapability treats null as "cannot stream".
        /// </summary>
        private EntityPrivilegeData? _privileges;
        private Guid _cameraId = Guid.Empty;
        /// <summary>
        /// Holds the enum's default until the first lifecycle event arrives; only Active lets video
        /// stream.
        /// </summary>
        private AppLifeCycleStep _currentAppLifeCycleStep;
        private bool _cameraHasPlaybackCapability;
        private bool _isGhostCamera;
        private CancellationTokenSource? _cancellationTokenSource;
        /// <summary>
        /// A copy taken at attach; after CancelProcessingPlaybackCapability cancels the source,
        /// this copy keeps reporting cancellation, so later evaluations stop early.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// A fixed key, so the last (live, playback) pair written by any instance sharing the cache
        /// is what the next attach restores.
        /// </summary>
        internal const string PlayingCapabilitiesCacheKey = "PlayingCapabilitiesCacheKey";

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Cancellation comes first so that an evaluation still running sees the cancelled
                // token before the services it uses are disposed.
                CancelProcessingPlaybackCapability();
                _executionScopeService.Dispose();
                _videoStreamAvailabilityService.StreamAvailabilityChanged -= OnStreamAvailabilityChanged;
                _videoStreamAvailabilityService.Dispose();
            }

            base.Dispose(isDisposing);
        }

        protected override void OnAttachTo(IVideoFeed videoFeed, bool fromActivation)
        {
            videoFeed.VideoSourceLoaded += OnCameraSet;
            videoFeed.HasValidStreamFormatChanged += OnHasValidStreamFormatChanged;
            _videoStreamAvailabilityService.StreamAvailabilityChanged += OnStreamAvailabilityChanged;
            _appLifeCycleEvent.Subscribe(OnAppLifeCycleEvent, EventThreadOption.UIThread);

            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;

            // Shows the last cached pair straight away, with false as the third argument, before
            // any privilege check for this camera has finished; for example, a cached (true,
            // false) enables live only.
            if (_cache.TryFind<string, Tuple<bool, bool>>(PlayingCapabilitiesCacheKey, out var playingCapabilities))
            {
                videoFeed.SetPlayingCapabilities(playingCapabilities.Item1, playingCapabilities.Item2, false);
            }

            if (fromActivation)
                videoFeed.RequestAccessToVideoSource();
            // Privileges survive a deactivation-detach, so on reactivation OnCameraSet is called
            // even when the source id is empty.
            var forcePrivilegesAccess = fromActivation && _privileges != null;

            if (videoFeed.VideoSourceId != Guid.Empty || forcePrivilegesAccess) //  If we re-attach but the camera has changed, we won't be notified since we haven't subscribed yet
                OnCameraSet(this, videoFeed.VideoSourceId);
        }

        protected override void OnDetachFrom(IVideoFeed videoFeed, bool fromDeactivation)
        {
            videoFeed.VideoSourceLoaded -= OnCameraSet;
            videoFeed.HasValidStreamFormatChanged -= OnHasValidStreamFormatChanged;
            _videoStreamAvailabilityService.StreamAvailabilityChanged -= OnStreamAvailabilityChanged;
            _appLifeCycleEvent.Unsubscribe();
            CancelProcessingPlaybackCapability();

            // A full detach forgets everything about the camera, so the next attach fetches it
            // again; a deactivation keeps that state but releases the source and reports both
            // capabilities as false.
            if (!fromDeactivation)
            {
                _privileges = null;
                _cameraHasPlaybackCapability = false;
                _isGhostCamera = false;
                _cameraId = Guid.Empty;
            }
            else
            {
                AssociatedObject!.ReleaseVideoSource();
                AssociatedObject.SetPlayingCapabilities(false, false, true);
            }
        }

        private void OnHasValidStreamFormatChanged(object? sender, bool hasValidFormat)
        {
            ProcessPlaybackCapability();
        }

        private void OnAppLifeCycleEvent(AppLifeCycleStep appLifeCycleStep)
        {
            _currentAppLifeCycleStep = appLifeCycleStep;
            ProcessPlaybackCapability();
        }

        private void OnStreamAvailabilityChanged(object? sender, VideoStreamAvailabilityChangedEventArgs streamArgs)
        {
            ProcessPlaybackCapability();
        }

        private void CancelProcessingPlaybackCapability()
        {
            // A second call finds the field null and does nothing.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }

        private void ProcessPlaybackCapability()
        {
            // Events can still arrive after detach has cleared the associated feed.
            if (AssociatedObject == null) return;

            // All four must hold; for example, an app lifecycle step other than Active blocks both
            // live and recorded play even when privileges are granted.
            var canStreamVideo = _privileges != null &&
                                 _videoStreamAvailabilityService.CanStream &&
                                 _currentAppLifeCycleStep == AppLifeCycleStep.Active &&
                                 AssociatedObject.HasValidStreamFormat;

            // Live play also needs the first requested privilege and a camera that is not a ghost
            // camera. Recorded play needs the second privilege and a supported Playback
            // capability. For example, a ghost camera with both privileges and the capability
            // gives live = false and video = true, so canPlay is still true.
            var canPlayLive = canStreamVideo && _privileges!.HasGrantedPrivilege("{b1e51df7-a180-4cde-90c7-6f925b819838}") && !_isGhostCamera;
            var canPlayVideo = canStreamVideo && _privileges!.HasGrantedPrivilege("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}") && _cameraHasPlaybackCapability;

            var canPlay = canPlayVideo || canPlayLive;

            // The source is only released once a camera has been set.
            if (!canPlay && _cameraId != Guid.Empty)
            {
                AssociatedObject.ReleaseVideoSource();
            }

            // After detach has cancelled the token, the release above still happens, but access is
            // not requested and no new state is published or cached.
            if (_cancellationToken.IsCancellationRequested) return;

            if (canPlay)
            {
                AssociatedObject.RequestAccessToVideoSource();
            }

            AssociatedObject.SetPlayingCapabilities(canPlayLive, canPlayVideo, true);
            _cache.Add(PlayingCapabilitiesCacheKey, new Tuple<bool, bool>(canPlayLive, canPlayVideo), _inMemoryCacheEntryOptions);
        }

        /// <summary>
        /// For a new id it clears the old state before awaiting the fetch, so any evaluation
        /// triggered during the fetch sees null privileges and cannot stream. The same id skips the
        /// fetch and only re-evaluates.
        /// </summary>
        private async void OnCameraSet(object? sender, Guid cameraId)
        {
            if (_cameraId != cameraId)
            {
                _cameraId = cameraId;
                _cameraHasPlaybackCapability = false;
                _privileges = null;

                await RequestPlaybackPrivilegesAsync(cameraId);
            }

            ProcessPlaybackCapability();
        }

        /// <summary>
        /// Fetches the camera, checks both privileges and the Playback capability concurrently, and
        /// only then writes the three fields together. Errors are logged, and the fields keep the
        /// values OnCameraSet reset them to.
        /// </summary>
        private async Task RequestPlaybackPrivilegesAsync(Guid cameraId)
        {
            try
            {
                using var executionScope = _executionScopeService.BeginScope();

                // The cache key XORs the camera id's hash with the field name's hash, and only the
                // CameraSubType field is fetched.
                var cameraEntity = await _cache.GetOrCreateAsync(cameraId.GetHashCode() ^ "CameraSubType".GetHashCode(), async () =>
                {
                    return await _workspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(cameraId, ["CameraSubType"]);
                }, VideoFeed.CacheEntryOptions);

                // Results are discarded once the execution scope reports it has ended.
                if (executionScope.HasEnded) return;

                var privileges = new EntityPrivilegeData(cameraEntity);
                privileges.RequestedPrivileges.Add(new Guid("{b1e51df7-a180-4cde-90c7-6f925b819838}"));
                privileges.RequestedPrivileges.Add(new Guid("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}"));

                var privilegeTasks = new List<Task>();

                // Each privilege starts its own task at once. Its result is cached per privilege
                // and camera, and it is added to GrantedPrivileges only when granted.
                foreach (var privilege in privileges.RequestedPrivileges)
                {
                    privilegeTasks.Add(CheckPrivilege());

                    async Task CheckPrivilege()
                    {
                        var granted = await _cache.GetOrCreateAsync(privilege.GenerateUniqueInt(cameraId), async ()=>
                        {
                            return await cameraEntity.HasPrivilegesAsync([privilege]);
                        }, VideoFeed.CacheEntryOptions);

                        if (granted)
                            privileges.GrantedPrivileges.Add(privilege);
                    }
                }

                // This local is captured by the function below and set to true only when the
                // capability exists and is marked Supported; a missing capability list leaves it
                // false.
                var cameraHasPlaybackCapability = false;
                privilegeTasks.Add(GetCameraHasPlaybackCapability());

                async Task GetCameraHasPlaybackCapability()
                {
                    var playbackCapability = await _cache.GetOrCreateAsync(cameraId.GetHashCode() ^ "Playback".GetHashCode(), async () =>
                    {
                        var cameraCapabilities = await cameraEntity.GetFeatureCapabilitiesAsync();
                        return cameraCapabilities?.FirstOrDefault(capability => capability.Id == "Playback");
                    }, VideoFeed.CacheEntryOptions);

                    if (playbackCapability is { Supported: true })
                    {
                        cameraHasPlaybackCapability = true;
                    }
                }

                // A true result ends the method before any field is written, so the values reset
                // by OnCameraSet remain.
                if (await privilegeTasks.AwaitOrCancelAsync(executionScope.CancellationToken)) return;

                _isGhostCamera = cameraEntity.CameraSubType == "GhostCamera";
                _privileges = privileges;
                _cameraHasPlaybackCapability = cameraHasPlaybackCapability;
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"An error has occurred while accessing playback privileges for camera : {cameraId}");
            }
        }
    }
}
