/*
 * Works out which error message and detail text the attached video feed should show, and raises
 * ErrorMessageChanged with them. Events from the feed and from the stream availability service
 * each record their piece of state and then call ProcessError, which picks one message by a fixed
 * priority order. When the video source changes, camera privileges are loaded asynchronously
 * through a cache inside an execution scope, and the privilege check counts as passing until they
 * arrive. Detaching removes every subscription and, unless the detach is part of deactivation,
 * also forgets the loaded privileges and camera id.
 */
using Lantedor.Mobile.Core.Behaviors;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.VideoClientImplementations;

using Lantedor.Client.Extensions;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.VideoFeedBehaviors
{
    /// <summary>
    /// Behavior controlling the setting of <see cref="IVideoFeed.ErrorMessage"/>
    /// </summary>
    public class VideoFeedErrorHandlingBehavior : BehaviorBase<IVideoFeed>
    {
        #region Observers

        #region Properties

        //==========================================================================================
        private bool HasPrivilegesToViewVideo => _privileges?
                                                     .HasGrantedPrivilege("{b1e51df7-a180-4cde-90c7-6f925b819838}") != false ||
                                                 _privileges?
                                                     .HasGrantedPrivilege("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}") != false;

        //==========================================================================================
        public string ErrorMessage { get; private set; }

        //==========================================================================================
        public string ErrorDetails { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when <see cref="IVideoFeed.ErrorMessage"/> must be updated
        /// </summary>
        public event EventHandler<VideoErrorMessageArgs> ErrorMessageChanged;

        #endregion

        #endregion

        #region Fields

        private readonly IVideoStreamAvailabilityService _videoStreamAvailabilityService;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ICache _cache;
        private readonly IExecutionScopeService _executionScopeService;

        /// <summary>
        /// Camera for which privileges were last requested; OnCameraSet compares against it to skip
        /// refetching for the same source.
        /// </summary>
        private Guid _cameraId = Guid.Empty;
        /// <summary>
        /// Null means privileges are not loaded yet or the load failed. HasPrivilegesToViewVideo
        /// compares each check with "!= false", so a null value makes null != false true, and the
        /// check passes.
        /// </summary>
        private EntityPrivilegeData _privileges;
        /// <summary>
        /// Last playback error reported by the feed; ProcessError consults it only after every
        /// higher-priority check has passed.
        /// </summary>
        private VideoStreamingError _lastVideoError;
        /// <summary>
        /// Set when automatic stream selection runs out of streams, and reset only by OnDetachFrom.
        /// </summary>
        private bool _noMoreStreamAvailableForAutomaticSelection;
        /// <summary>
        /// Last start-source error; it goes back to NONE only when the feed itself reports NONE.
        /// </summary>
        private VideoFeedStartSourceError _lastStartSourceError;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor taking the services needed
        /// </summary>
        /// <param name="videoStreamAvailabilityService"></param>
        public VideoFeedErrorHandlingBehavior(IVideoStreamAvailabilityService videoStreamAvailabilityService, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, ICache cache, IExecutionScopeService executionScopeService)
        {
            _videoStreamAvailabilityService = videoStreamAvailabilityService;
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _cache = cache;
            _executionScopeService = executionScopeService;
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Clean up the local resources
        /// </summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // The behavior disposes both services it was given, so they must not be shared with
            // other owners that outlive it.
            if (isDisposing)
            {
                _executionScopeService.Dispose();

                // The handler is removed before the service is disposed, so a late availability
                // event cannot reach a disposed behavior.
                _videoStreamAvailabilityService.StreamAvailabilityChanged -= OnStreamAvailabilityChanged;
                _videoStreamAvailabilityService.Dispose();
            }

            base.Dispose(isDisposing);
        }

        //==========================================================================================
        protected override void OnAttachTo(IVideoFeed videoFeed, bool fromActivation)
        {
            videoFeed.VideoSourceLoaded += OnCameraSet;
            videoFeed.PlaybackErrorReceived += OnPlaybackErrorReceived;
            videoFeed.HasValidStreamFormatChanged += OnHasValidStreamFormatChanged;
            videoFeed.AutomaticStreamSelectionUnavailable += OnAutomaticStreamSelectionUnavailable;
            videoFeed.StartSourceExceptionThrown += OnVideoClientBuildError;
            _videoStreamAvailabilityService.StreamAvailabilityChanged += OnStreamAvailabilityChanged;

            // Some states may have been setup before this behavior was attached to the feed :
            // VideoSourceLoaded and HasValidStreamFormat.
            if (!_videoStreamAvailabilityService.CanStream ||
                !videoFeed.HasValidStreamFormat)
            {
                // This catches states set before attachment: streaming already disallowed or an
                // invalid format. It runs before the camera replay below, so privileges are not
                // loaded yet and that check passes.
                ProcessError();
            }

            // This replays VideoSourceLoaded for a source loaded before attachment. An empty id
            // means no source, so nothing is requested.
            if (videoFeed.VideoSourceId != Guid.Empty)
                OnCameraSet(this, videoFeed.VideoSourceId);
        }

        //==========================================================================================
        protected override void OnDetachFrom(IVideoFeed videoFeed, bool fromDeactivation)
        {
            videoFeed.VideoSourceLoaded -= OnCameraSet;
            videoFeed.PlaybackErrorReceived -= OnPlaybackErrorReceived;
            videoFeed.HasValidStreamFormatChanged -= OnHasValidStreamFormatChanged;
            videoFeed.AutomaticStreamSelectionUnavailable -= OnAutomaticStreamSelectionUnavailable;
            videoFeed.StartSourceExceptionThrown -= OnVideoClientBuildError;
            _videoStreamAvailabilityService.StreamAvailabilityChanged -= OnStreamAvailabilityChanged;
            // The time-drift flag is cleared on every detach, so a reattached feed does not show a
            // stale "no more streams" message.
            _noMoreStreamAvailableForAutomaticSelection = false;

            // On deactivation, _cameraId and _privileges are kept. When the feed reactivates with
            // the same camera, OnCameraSet sees an equal id and skips the privilege fetch.
            if (!fromDeactivation)
            {
                // Clean up some states when this behavior is really detached, not part of videoFeed's deactivation process.
                _privileges = null;
                _cameraId = Guid.Empty;
            }
        }

        #endregion

        #region On...

        private void OnAutomaticStreamSelectionUnavailable(object sender, EventArgs e)
        {
            _noMoreStreamAvailableForAutomaticSelection = true;
            ProcessError();
        }

        //==========================================================================================
        private void OnStreamAvailabilityChanged(object sender, VideoStreamAvailabilityChangedEventArgs streamArgs)
        {
            ProcessError();
        }

        //==========================================================================================
        private void OnHasValidStreamFormatChanged(object sender, bool hasValidFormat)
        {
            ProcessError();
        }

        //==========================================================================================
        private void OnPlaybackErrorReceived(object sender, VideoStreamingError error)
        {
            // A None error is stored as well, which disables the playback-error branch of
            // ProcessError on the next evaluation.
            _lastVideoError = error;
            ProcessError();
        }

        //==========================================================================================
        private void OnVideoClientBuildError(object sender, VideoFeedStartSourceError error)
        {
            // Prevent repeated, non-value adding calls.
            if (error == _lastStartSourceError)
                return;

            // Only a different value reaches here. For example, two identical build errors in a
            // row produce a single ProcessError call.
            _lastStartSourceError = error;
            ProcessError();
        }

        #endregion

        /// <summary>
        /// Determine the error message to show based on the last event
        /// </summary>
        private void ProcessError()
        {
            // The branches are checked in priority order, and the first match wins. For example, a
            // start-source error together with a cellular restriction shows only the start-source
            // message.
            if (_lastStartSourceError != VideoFeedStartSourceError.NONE)
            {
                ErrorMessage = ResourcesProvider.GetString("STE_LABEL_UNABLE_PLAY_VIDEO");
                // The resource key is built from the enum member's name, so each start-source
                // error value needs a matching resource string.
                ErrorDetails = ResourcesProvider.GetString($"STE_MESSAGE_ERROR_VIDEO_BUILD_{_lastStartSourceError}");
            }
            else if (!_videoStreamAvailabilityService.ConnectivityAllowsVideo)
            {
                ErrorMessage = ResourcesProvider.GetString("STR_ERROR_VIDEOOVERCELLULAR");
                ErrorDetails = ResourcesProvider.GetString("STR_ERROR_VIDEOOVERCELLULAR_DETAIL");
            }
            else if (AssociatedObject != null && !AssociatedObject.HasValidStreamFormat)
            {
                ErrorMessage = ResourcesProvider.GetString("STE_LABEL_UNABLE_PLAY_VIDEO");
                ErrorDetails = ResourcesProvider.GetString("STE_LABEL_VIDEOFORMAT_NOT_SUPPORTED");
            }
            else if (_noMoreStreamAvailableForAutomaticSelection)
            {
                ErrorMessage = ResourcesProvider.GetString("STE_LABEL_UNABLE_PLAY_VIDEO");
                ErrorDetails = ResourcesProvider.GetString("STE_LABEL_VIDEOERROR_TIMEDRIFT");
            }
            else if (!HasPrivilegesToViewVideo)
            {
                // Only reachable once privileges are loaded and both requested privileges were
                // denied, since null privileges pass the check.
                ErrorMessage = ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGE_TO_VIEW_CAMERA");
                ErrorDetails = string.Empty;
            }
            else if (_lastVideoError != VideoStreamingError.None)
            {
                // When the error has no text, the offline-source message is shown as a fallback.
                var errorMessage = _lastVideoError.ToText();
                if (string.IsNullOrEmpty(errorMessage))
                    errorMessage = ResourcesProvider.GetString("STR_ERROR_WAITING_FOR_OFFLINE_SOURCE");
                ErrorMessage = errorMessage;
                ErrorDetails = string.Empty;
            }
            else
            {
                // Empty strings mean there is no error to show; the event is still raised, so
                // listeners can clear their display.
                ErrorMessage = string.Empty;
                ErrorDetails = string.Empty;
            }

            // This is raised on every call, even when the message and details are unchanged.
            ErrorMessageChanged?.Invoke(this, new VideoErrorMessageArgs(ErrorMessage, ErrorDetails));
        }

        /// <summary>
        /// Callback when the camera is set
        /// </summary>
        /// <param name="cameraId"></param>
        private async void OnCameraSet(object sender, Guid cameraId)
        {
            // Privileges are cleared before the fetch, so during the await the privilege check
            // passes instead of reporting the previous camera's result.
            if (_cameraId != cameraId)
            {
                _cameraId = cameraId;
                _privileges = null;
                // This is an async void handler. RequestPlaybackPrivilegesAsync catches its own
                // exceptions, so none escape to the event raiser.
                await RequestPlaybackPrivilegesAsync(cameraId);
            }

            // ProcessError runs here only when privileges deny viewing, so a granted result raises
            // no message change from this handler.
            if (!HasPrivilegesToViewVideo)
            {
                ProcessError();
            }
        }

        /// <summary>
        /// Retrieve the playback privileges for the given camera entity from Security Center.
        /// </summary>
        /// <param name="cameraId">Camera entity unique id.</param>
        private async Task RequestPlaybackPrivilegesAsync(Guid cameraId)
        {
            // On any failure, _privileges stays null, which leaves viewing treated as permitted.
            try
            {
                // After each await, the scope tells whether the request is still wanted. Disposing
                // it at the end of the block ends the scope.
                using var executionScope = _executionScopeService.BeginScope();
                // The cache key combines the camera id hash with the property name's hash, and
                // only the EncryptionEnabled property is requested from the server.
                var cameraEntity = await _cache.GetOrCreateAsync(cameraId.GetHashCode() ^ "EncryptionEnabled".GetHashCode(), () =>
                    _workspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(cameraId, ["EncryptionEnabled"]), VideoFeed.CacheEntryOptions);

                // When the scope has already ended, the fetched entity is dropped without touching
                // _privileges.
                if (executionScope.HasEnded)
                {
                    return;
                }

                // The same two privileges that HasPrivilegesToViewVideo checks are requested, so
                // each granted one is reflected in that property.
                var privileges = new EntityPrivilegeData(cameraEntity);
                privileges.RequestedPrivileges.Add(new Guid("{b1e51df7-a180-4cde-90c7-6f925b819838}"));
                privileges.RequestedPrivileges.Add(new Guid("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}"));
                var privilegeTasks = new List<Task>();

                // Every check starts before any is awaited, so the two privilege lookups run
                // concurrently.
                foreach (var privilege in privileges.RequestedPrivileges)
                {
                    // Task scheduled, not awaited, to allow privileges processing in parallel
                    privilegeTasks.Add(CheckCameraPrivilege(privilege));
                }

                // A true result from AwaitOrCancelAsync on the scope's token returns without
                // storing the gathered privileges.
                if (await privilegeTasks.AwaitOrCancelAsync(executionScope.CancellationToken))
                {
                    return;
                }

                // This is assigned only after every check has finished, so
                // HasPrivilegesToViewVideo never sees a partly filled set.
                _privileges = privileges;

                //=========================================================================================
                async Task CheckCameraPrivilege(Guid privilege)
                {
                    // Each privilege result is cached under a key derived from both the privilege
                    // and the camera id.
                    var granted = await _cache.GetOrCreateAsync(privilege.GenerateUniqueInt(cameraId), async () => await cameraEntity.HasPrivilegesAsync([privilege]), VideoFeed.CacheEntryOptions);

                    if (granted)
                    {
                        privileges.GrantedPrivileges.Add(privilege);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catch all exceptions to prevent crashes.
                Microsoft.Maui.Controls.Application.Current.Trace("An error has occurred while accessing playback privileges", ex);
            }
        }

        #endregion
    }

    //==========================================================================================
    /// <summary>
    /// Event to signify a change in error message
    /// </summary>
    public class VideoErrorMessageArgs : EventArgs
    {
        /// <summary>
        /// The current error message or <see cref="string.Empty"/> when there is none
        /// </summary>
        public string Message { get; private set; }
        /// <summary>
        /// Secondary text for the message; it is empty when there is no detail, as with privilege
        /// and playback errors.
        /// </summary>
        public string Details { get; private set; }

        /// <summary>
        /// Constructor receiving the new state
        /// </summary>
        /// <param name="message"></param>
        public VideoErrorMessageArgs(string message, string details)
        {
            // Both values are stored exactly as passed, and ProcessError always passes non-null
            // strings.
            Message = message;
            Details = details;
        }
    }
}
