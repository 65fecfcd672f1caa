/*
 * Tracks whether the camera shown in a video feed is recording and whether the user may record it
 * manually, and starts or stops recording on that camera. Attaching creates an entity monitor
 * limited to the cameras' RecordingState field, once per instance, and follows the feed's source
 * changes. For a new camera it fetches the entity through the cache, registers a field-change
 * detection that keeps IsRecording current, then computes CanManuallyRecord from a privilege, the
 * lock state and the running state. Each property raises its event only when its value changes.
 */
using System.Linq.Expressions;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
namespace Lantedor.Mobile.Video.VideoFeedBehaviors
{
    public class VideoFeedRecordingBehavior : BehaviorBase<IVideoFeed>, IVideoRecorder
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ICache _cache;
        private readonly IExecutionScopeService _executionScopeService;
        private readonly ILogger _logger;
        /// <summary>
        /// The id returned by DetectFieldChangeAsync; Guid.Empty means no detection is registered.
        /// </summary>
        private Guid _recordingFieldDetectionId = Guid.Empty;
        /// <summary>
        /// Built on the first attach that is not an activation, reused across detaches, and
        /// disposed only with the behavior.
        /// </summary>
        private IEntityCacheTask? _entityCache;
        private ICameraEntity? _camera;
        private bool _canManuallyRecord;
        private bool _isRecording;

        public event EventHandler<bool>? IsRecordingChanged;
        public event EventHandler<bool>? CanManuallyRecordChanged;

        public bool CanManuallyRecord
        {
            get => _canManuallyRecord;
            private set
            {
                if (_canManuallyRecord != value)
                {
                    _canManuallyRecord = value;
                    CanManuallyRecordChanged?.Invoke(this, value);
                }
            }
        }

        public bool IsRecording
        {
            get => _isRecording;
            private set
            {
                if (_isRecording != value)
                {
                    _isRecording = value;
                    IsRecordingChanged?.Invoke(this, value);
                }
            }
        }

        #region Constructors

        public VideoFeedRecordingBehavior()
        {
        }

        public VideoFeedRecordingBehavior(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, ICache cache, IExecutionScopeService executionScopeService, ILogger<VideoFeedRecordingBehavior> logger)  
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _cache = cache;
            _executionScopeService = executionScopeService;
            _logger = logger;
        }

        #endregion
        
        /// <summary>
        /// Any exception from the call is logged rather than passed to the caller.
        /// </summary>
        public async Task StartRecordingAsync()
        {
            try
            {
                await _camera!.StartRecordingAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while starting recording");
            }
        }

        public async Task StopRecordingAsync()
        {
            try
            {
                await _camera!.StopRecordingAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while stopping recording");
            }
        }

        protected override void OnAttachTo(IVideoFeed videoFeed, bool fromActivation = false)
        {
            if (!fromActivation)
            {
                if (_entityCache == null)
                {
                    _entityCache = _workspaceSecurityCenterClient.BuildEntityMonitor(1000, 10000);
                    // The monitor only reports the RecordingState field of cameras, which is the
                    // field the detection watches.
                    _entityCache.AddEntityTypeMask("Cameras", new FieldList(["RecordingState"]));
                }
            }

            videoFeed.VideoSourceLoaded += OnCameraSet;

            // A source already loaded before subscribing is handled right away.
            if (videoFeed.VideoSourceId != Guid.Empty)
                OnCameraSet(this, videoFeed.VideoSourceId);
        }

        protected override void OnDetachFrom(IVideoFeed videoFeed, bool fromDeactivation = false)
        {
            videoFeed.VideoSourceLoaded -= OnCameraSet;
            // A deactivation keeps the camera and its detection. A full detach clears both, so
            // re-attaching with the same id fetches and registers again.
            if (!fromDeactivation)
            {
                _camera = null;
                // The clear runs without being awaited, and a failure is only logged.
                ClearDetectionAsync().OnException((Exception exception) => _logger.LogError(exception, "An exception occured while trying to ClearDetection in OnDetachFrom")).FireAndForget();
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _executionScopeService.Dispose();
                _entityCache?.Dispose();
                _entityCache = null;
                _cache.Dispose();
            }

            base.Dispose(isDisposing);
        }

        private async Task ClearDetectionAsync()
        {
            // The id is read and reset before the await, so a second call made while the first is
            // clearing finds Guid.Empty and does nothing.
            if (_recordingFieldDetectionId != Guid.Empty)
            {
                var tempId = _recordingFieldDetectionId;
                _recordingFieldDetectionId = Guid.Empty;
                await _entityCache!.ClearAllDetectionAsync(tempId);
            }
        }

        /// <summary>
        /// Async void event handler; an exception thrown in the camera fetch is caught and logged here.
        /// </summary>
        private async void OnCameraSet(object? sender, Guid cameraId)
        {
            // The same camera id does nothing, so repeated notifications for one source cause no
            // refetch.
            if (_camera?.Id != cameraId)
            {
                using var executionScope = _executionScopeService.BeginScope();

                ICameraEntity? camera;
                try
                {
                    // Only RunningState and RecordingState are fetched, and the cache key is
                    // derived from the camera id and those two field names.
                    camera = await _cache.GetOrCreateAsync(cameraId.GenerateUniqueInt("RunningState", "RecordingState"), async () =>
                    {
                        return await _workspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(cameraId, ["RunningState", "RecordingState"]);
                    }, VideoFeed.CacheEntryOptions);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "An exception occured while trying to get the camera with ID: {cameraId}", cameraId);
                    return;
                }

                if (executionScope.HasEnded) return;

                _camera = camera;

                if (_camera == null)
                {
                    _logger.LogError("Camera is null OnCameraSet with ID: {cameraId}", cameraId);
                    return;
                }

                // The order matters: detection is registered before the privilege check, and
                // IsRecording is then set from the fetched snapshot. Each step is abandoned once
                // the scope has ended.
                await StartRecordingDetectionAsync(_camera, executionScope.CancellationToken);

                if (executionScope.HasEnded) return;

                await EvaluateCanRecordAsync(_camera, executionScope.CancellationToken);

                if (executionScope.HasEnded) return;

                // A null state counts as "Off"; only "On" and "OnLocked" count as recording.
                IsRecording = (_camera?.RecordingState ?? "Off") is "On" or "OnLocked";
            }
        }

        private async Task StartRecordingDetectionAsync(ICameraEntity camera, CancellationToken cancellationToken)
        {
            try
            {
                await ClearDetectionAsync();

                if (cancellationToken.IsCancellationRequested) return;

                // The callback sets IsRecording from each new value, so recording changes made
                // elsewhere reach the property without a refetch.
                _recordingFieldDetectionId = await _entityCache!.DetectFieldChangeAsync(
                    () => camera.RecordingState, (entity, newValue, oldValue) =>
                {
                    IsRecording = newValue is "On" or "OnLocked";
                    return Task.CompletedTask;
                });
            }
            catch (Exception ex)
            {
                // Failures that occur after cancellation are dropped without logging.
                if (cancellationToken.IsCancellationRequested) return;

                _logger.LogError(ex, "An exception occured while trying to setup the video feed recording behavior");
            }
        }

        private async Task EvaluateCanRecordAsync(ICameraEntity? camera, CancellationToken cancellationToken)
        {
            if (camera == null)
                return;

            // Stays false when the lookup throws, so a failed check leaves manual recording
            // disabled.
            var hasCanRecordPrivilege = false;
            try
            {
                var canRecordId = new Guid("{A3EF1ED7-B755-4774-B23C-B6EF3CB2B9FC}");
                hasCanRecordPrivilege = await _cache.GetOrCreateAsync(canRecordId.GenerateUniqueInt(camera.Id), async () =>
                {
                    return await camera?.HasPrivilegesAsync([canRecordId])!;
                }, VideoFeed.CacheEntryOptions);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An exception occured while trying to evaluate can record");
            }

            if (cancellationToken.IsCancellationRequested)
                return;

            // Both locked states block manual recording, whether the camera is recording or not.
            var cameraRecordingIsLocked = (camera.RecordingState is "OnLocked" or "OffLocked");
            // A null running state falls back to "NotRunning"; for example, a running camera with
            // the privilege and RecordingState "Off" gives CanManuallyRecord = true.
            var isCameraRunning = (camera.RunningState?.GetValueOrDefault("NotRunning") ?? "NotRunning") != "NotRunning";
            CanManuallyRecord = hasCanRecordPrivilege && !cameraRecordingIsLocked && isCameraRunning;
        }
    }
}
