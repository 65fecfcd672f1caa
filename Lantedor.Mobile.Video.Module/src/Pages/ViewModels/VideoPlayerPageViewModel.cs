/*
 * Drives a single-camera video player page that can swipe through a carousel of related cameras.
 * RequestCamerasFromNavigation fetches each related camera entity, creates one feed per camera,
 * gives one-feed pages to the three multi-feed behaviors and then sets SelectedCamera. Every
 * camera switch, whether by swipe, the next and previous commands or the camera list, goes through
 * SelectedCamera. Its change handler aligns the index and the behaviors' current page, then in the
 * background swaps the feed, reloads privileges and favorite state in SetCameraAsync, and renders
 * the feed on Player. Destroy unsubscribes from events and disposes every feed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Video;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Lantedor.Mobile.Video.MultiVideoFeedBehaviors;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Mobile.Video.Pages.ViewModels
{
    using Resources = Lantedor.Resources.Resources.Resources;

    /// <summary>
    /// VideoCarouselCameras and _videoFeedList are filled together, so position i in each refers to
    /// the same camera, and _selectedCameraIndex indexes both.
    /// </summary>
    public sealed class VideoPlayerPageViewModel : BaseVideoPlayerPageViewModel
    {
        private readonly IVideoFeedFactory _videoFeedFactory;
        private readonly IUserFavoritesService _userFavoritesService;
        /// <summary>
        /// One instance for the page's lifetime: it is handed to PlayerControls in
        /// OnPlayerControlsSet and re-initialized for each camera in SetCameraAsync.
        /// </summary>
        private readonly CameraPTZSupport _cameraPTZSupport = new CameraPTZSupport();
        /// <summary>
        /// A single option appended to the extra options; SetCameraAsync updates its camera id and
        /// favorite state for each camera.
        /// </summary>
        private readonly FavoriteVideoPlayerOption _favoriteOption = new FavoriteVideoPlayerOption();
        /// <summary>
        /// Privileges of the camera most recently passed to SetCameraAsync. Each call replaces this
        /// reference, and SetCameraAsync compares against it to notice that a newer call has
        /// started.
        /// </summary>
        private EntityPrivilegeData _privileges;
        /// <summary>
        /// Position of the shown camera in VideoCarouselCameras and _videoFeedList; also pushed to
        /// each behavior as its CurrentPage.
        /// </summary>
        private int _selectedCameraIndex;
        private string _cameraName = string.Empty;

        private IVideoFeed _videoFeed;
        /// <summary>
        /// Used only by the first SetCameraAsync call and then cleared, so later cameras build
        /// their own privilege data.
        /// </summary>
        private EntityPrivilegeData _initialPrivilegesFromNavigation;
        private MultiVideoFeedTimeControlBehavior _multiVideoFeedTimeControlBehavior;
        private MultiVideoFeedTimelineEventsSourceBehavior _multiVideoFeedTimelineEventsSourceBehavior;
        private MultiVideoFeedRecordingBehavior _multiVideoFeedRecordingBehavior;
        /// <summary>
        /// Holds one feed for each camera whose entity was found, all created up front; Destroy
        /// disposes them.
        /// </summary>
        private IList<IVideoFeed> _videoFeedList;
        /// <summary>
        /// Cap for CameraListHeight: 3 cameras × 45 = 135 fits, but 5 × 45 = 225 is clamped to 175.
        /// </summary>
        private const int MaxListHeight = 175;
        private IVideoPlayerViewModel _playerViewModel;
        private bool _videoCarouselEnabled;
        private ObservableCollection<ICameraEntity> _videoCarouselCameras = [];
        private int _cameraListHeight = MaxListHeight;
        private bool _cameraListVisible;
        private const int _listRowHeight = 45;
        private ICameraEntity _selectedCamera;

        public IActionCommand<TouchArgs> VideoTappedCommand { get; set; }

        public IActionCommand ShowCameraListCommand { get; }

        public IActionCommand<SwipedEventArgs> VideoSwipedCommand { get; }

        public IActionCommand NextVideoCommand { get; }

        public IActionCommand PreviousVideoCommand { get; }

        protected override bool CanUseRecordingOption => true;

        public string CameraName
        {
            get => _cameraName;
            set => SetProperty(ref _cameraName, value);
        }

        public IVideoPlayerViewModel Player
        {
            get => _playerViewModel;
            // Assigning a player renders the current feed right away, which covers a feed chosen
            // before the view supplied its player.
            set => SetProperty(ref _playerViewModel,
                value,
                () => _playerViewModel?.RenderVideoFeed(_videoFeed),
                nameof(Player));
        }

        public bool VideoCarouselEnabled
        {
            get => _videoCarouselEnabled;
            set => SetProperty(ref _videoCarouselEnabled, value);
        }

        public bool CameraListVisible
        {
            get => _cameraListVisible;
            set => SetProperty(ref _cameraListVisible, value);
        }

        public ObservableCollection<ICameraEntity> VideoCarouselCameras
        {
            get => _videoCarouselCameras;
            set => SetProperty(ref _videoCarouselCameras, value);
        }

        public int CameraListHeight
        {
            get => _cameraListHeight;
            set => SetProperty(ref _cameraListHeight, value);
        }

        public int ListRowHeight => _listRowHeight;

        public ICameraEntity SelectedCamera
        {
            get => _selectedCamera;
            // Assigning a camera here is how every switch begins; the callback runs
            // OnSelectedCameraChanged.
            set => SetProperty(ref _selectedCamera,
                value,
                () => OnSelectedCameraChanged(),
                nameof(SelectedCamera));
        }

        /// <summary>
        /// Computed from other properties, so it is raised by hand after taps, display changes and
        /// navigation.
        /// </summary>
        public bool CarouselLabelVisible => VideoCarouselEnabled && !IsFullscreen && !IsLandscape;

        /// <summary>
        /// One-based, so index 2 of 5 cameras shows "3/5". It is raised by hand whenever the index
        /// may have changed.
        /// </summary>
        public string CarouselLabel => $"{_selectedCameraIndex + 1}/{VideoCarouselCameras.Count}";

        /// <summary>
        /// With no selected camera the page treats the camera as privacy protected.
        /// </summary>
        public bool IsCameraPrivacyProtected => SelectedCamera?.IsPrivacyProtected ?? true;

        /// <summary>
        /// False until SetCameraAsync has produced _privileges. The same ID is in the set
        /// SetCameraAsync requests.
        /// </summary>
        protected override bool CanAddBookmark => _privileges is not null
                                                  && _privileges.HasGrantedPrivilege("{47fab8f5-db1a-4754-aa89-4da5d01c10ff}");

        protected override bool CanTakeSnapshot => _privileges is not null
                                                   && _privileges.HasGrantedPrivilege("09f6cec5-c339-4248-b675-3ef52fd5883a");

        /// <summary>
        /// All four conditions must hold, and the privilege part depends on SetCameraAsync having
        /// run for the current camera.
        /// </summary>
        protected override bool CanTogglePrivacy => IsCompatibleForPrivacy
                                                    && IsCameraPrivacyProtected
                                                    && _privileges is not null
                                                    && _privileges.HasGrantedPrivilege("{7E137A7F-5E6B-40B2-BABF-003FF65BAC94}");

        /// <summary>
        /// One-shot: OnNavigatedTo raises it once and clears it, so a subscriber must attach again
        /// before the next navigation.
        /// </summary>
        public event EventHandler NavigationComplete;

        public VideoPlayerPageViewModel(INavigationService navigationService,
            IWorkspaceSecurityCenterClient scClient,
            IUserIdentityClaimsService userIdentityClaimsService,
            IToastMessageService toastService,
            IVideoFeedFactory videoFeedFactory,
            ILogger<VideoPlayerPageViewModel> logger,
            IUserFavoritesService userFavoritesService,
            IDeviceInfoService deviceInfoService,
            MultiVideoFeedTimeControlBehavior multiVideoFeedTimeControlBehavior,
            MultiVideoFeedTimelineEventsSourceBehavior multiVideoFeedTimelineEventsSourceBehavior,
            MultiVideoFeedRecordingBehavior multiVideoFeedRecordingBehavior,
            ICommandBuilder commandBuilder,
            IEventAggregator eventAggregator,
            IEntityGetter entityGetter,
            IRoleInformationService roleInformationService)
            : base(userIdentityClaimsService,
                navigationService,
                toastService,
                deviceInfoService,
                logger,
                commandBuilder,
                scClient,
                eventAggregator,
                entityGetter,
                roleInformationService)
        {
            _videoFeedFactory = videoFeedFactory;
            _userFavoritesService = userFavoritesService;
            // The favorite option's command adds or removes the selected camera from favorites.
            _favoriteOption.Command = commandBuilder.Build(ToggleFavorite);

            VideoTappedCommand = commandBuilder.Build<TouchArgs>(ExecuteBackgroundTappedCommand);
            ShowCameraListCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteShowCameraListCommand);
            VideoSwipedCommand = commandBuilder.Build<SwipedEventArgs>(ExecuteVideoSwipedCommand);
            NextVideoCommand = commandBuilder.Build(ExecuteNextVideoCommand);
            PreviousVideoCommand = commandBuilder.Build(ExecutePreviousVideoCommand);
            _multiVideoFeedTimeControlBehavior = multiVideoFeedTimeControlBehavior;
            _multiVideoFeedTimelineEventsSourceBehavior = multiVideoFeedTimelineEventsSourceBehavior;
            _multiVideoFeedRecordingBehavior = multiVideoFeedRecordingBehavior;
            // Removed in Destroy.
            _userFavoritesService.FavoritesChanged += OnFavoritesChanged;
        }

        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            if (NavigationComplete is not null)
            {
                // Clearing the event after raising it stops the same handlers from firing on a
                // later navigation.
                NavigationComplete?.Invoke(this, EventArgs.Empty);
                NavigationComplete = null;
            }

            // Going back to the page does not re-render; only forward navigation with
            // VideoPlayerParameters does.
            if (!parameters.IsNavigatingBack && parameters is VideoPlayerParameters)
            {
                Player?.RenderVideoFeed(_videoFeed);
            }
        }

        protected override void ExecuteDebugInfoCommand()
        {
            Player?.ToggleStreamInfoVisibility();
        }

        protected override void ExecuteTakeSnapshotCommand()
        {
            Logger.LogDebug("Take snapshot command executed");
            Player?.SaveSnapshot();
        }

        protected override void TogglePrivacy()
        {
            base.TogglePrivacy();
            (_videoFeed as IVideoStreamSelector)?.SetPrivacy(IsPrivacyProtected);
        }

        protected override void OnPlayerControlsSet()
        {
            base.OnPlayerControlsSet();
            
            // The PTZ support object stays the same instance, and the behaviors act as the
            // timeline source and time control over all feeds.
            PlayerControls?.SetPtzSupport(_cameraPTZSupport);
            PlayerControls?.SetTimelineEventsSource(_multiVideoFeedTimelineEventsSourceBehavior);
            PlayerControls?.SetVideoTimeControl(_multiVideoFeedTimeControlBehavior);
        }

        protected override async void ExecuteAddBookmarkCommand()
        {
            // Nothing can be bookmarked until a feed and a camera are loaded.
            if (_videoFeed is null || SelectedCamera is null) return;
            try
            {
                // StartRecording follows whether the feed is live, and CurrentTime is the feed's
                // current position.
                var bookmarkParameters = new AddBookmarkParameters
                {
                    Cameras = new List<ICameraEntity> { SelectedCamera },
                    CurrentTime = _videoFeed?.Time,
                    StartRecording = _videoFeed!.IsLive
                };
                // Navigation failures are logged with camera and time, and the user gets a generic
                // error toast.
                await NavigationService.NavigateAsync("{3F21D564-1676-40C6-904E-02AB5BE422AD}",
                    bookmarkParameters,
                    animated: true);
            }
            catch (Exception e)
            {
                Logger.LogError(e,
                    "An error has occurred while adding a bookmark on camera {SelectedCamera} ({SelectedCameraId}) at {Time}",
                    SelectedCamera?.Name,
                    SelectedCamera?.Id,
                    _videoFeed?.Time);
                ToastService.DisplayLongToast(Resources.STR_ERROR_EXECUTE_ACTION);
            }
        }

        protected override async Task RequestCamerasFromNavigation(NavigationParameters navParameters)
        {
            if (navParameters is VideoPlayerParameters videoParams)
            {
                _initialPrivilegesFromNavigation = videoParams.Privileges;
                // The carousel is enabled only when more than one related camera ID is given.
                VideoCarouselEnabled = videoParams.RelatedCameraIds.Count() > 1;
                var videoFeedList = new List<IVideoFeed>();
                var i = 0;
                // Entities are fetched one after another, one awaited request per ID.
                foreach (var cameraId in videoParams.RelatedCameraIds)
                {
                    var cameraEntity = await WorkspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(
                        cameraId,
                        Lantedor.Mobile.Interfaces.Constants.CameraEntityCacheFieldList.ToArray());
                    // A missing entity adds neither a carousel entry nor a feed, and i is not
                    // advanced, so the two lists and the index stay aligned.
                    if (cameraEntity is null)
                    {
                        Logger.LogError($"Camera entity received was null for Id {cameraId}");
                    }
                    else
                    {
                        VideoCarouselCameras.Add(cameraEntity);
                        videoFeedList.Add(_videoFeedFactory.Create(cameraId, VideoMonitoringContext.SingleInCarousel));
                        // The index counts kept cameras only. With IDs A, B, C, where B is null
                        // and C is selected, the index is 1.
                        if (cameraId == videoParams.SelectedCameraId)
                        {
                            _selectedCameraIndex = i;
                        }

                        i++;
                    }
                }

                _videoFeedList = videoFeedList;
                // Each feed becomes its own one-element page, so page number n matches
                // _selectedCameraIndex n when it is set as CurrentPage.
                var videoFeedBehaviorPages = videoFeedList
                    .Select(videoFeed => (IList<IVideoFeed>)new List<IVideoFeed> { videoFeed })
                    .ToList();
                _multiVideoFeedTimelineEventsSourceBehavior?.SetVideoFeedPages(videoFeedBehaviorPages);
                _multiVideoFeedRecordingBehavior?.SetVideoFeedPages(videoFeedBehaviorPages);
                _multiVideoFeedTimeControlBehavior?.SetInitialVideoFeedPages(videoFeedBehaviorPages);
                _multiVideoFeedTimeControlBehavior?.SetInitialPlaybackState(videoParams.VideoPlaybackState);
                // Live and playing state changes now reach this view model. Destroy removes these
                // handlers.
                SubscribeToVideoTimeControl(_multiVideoFeedTimeControlBehavior);
                SetVideoRecorder(_multiVideoFeedRecordingBehavior);

                // _selectedCameraIndex keeps its previous value (0 on a fresh view model) when
                // SelectedCameraId was not found or its entity came back null. If every entity was
                // null the collection is empty and no camera is selected.
                SelectedCamera = VideoCarouselCameras.Count > 0 ? VideoCarouselCameras[_selectedCameraIndex] : null;
                RaisePropertyChanged(nameof(CarouselLabel));
                RaisePropertyChanged(nameof(CarouselLabelVisible));
                // Row count times row height, capped at MaxListHeight.
                CameraListHeight = Math.Min(MaxListHeight, VideoCarouselCameras.Count * ListRowHeight);
                if (IsPrivacyProtectionEnabled)
                {
                    // Runs only when privacy protection is enabled, and is not awaited.
                    SubscribeToCameraEntityFieldChanges(VideoCarouselCameras).FireAndForget();
                }
            }
        }

        private void SetVideoFeed()
        {
            // When the list is missing or the index is out of range, _videoFeed keeps its previous
            // feed.
            if (_videoFeedList is not null && _selectedCameraIndex < _videoFeedList.Count)
            {
                _videoFeed = _videoFeedList[_selectedCameraIndex];
                // Privacy state is applied before the feed is rendered.
                _videoFeed.SetPrivacy(IsPrivacyProtected);
                SetPlayerPTZController(_videoFeed);
            }
        }

        /// <summary>
        /// Order matters: update the label, swap the feed, await the camera's privileges and
        /// options, then render. Any exception is logged with cameraId, which is used only for that
        /// log.
        /// </summary>
        private async Task SetPlayingVideoAsync(Guid cameraId)
        {
            try
            {
                RaisePropertyChanged(nameof(CarouselLabel));
                SetVideoFeed();
                await SetCameraAsync(SelectedCamera);

                Player?.RenderVideoFeed(_videoFeed);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error setting video feed for camera with id {cameraId}", cameraId);
            }
        }

        private async Task SetCameraAsync(ICameraEntity cameraEntity)
        {
            if (WorkspaceSecurityCenterClient is null || cameraEntity is null)
            {
                return;
            }

            // Prepare privileges
            _privileges = _initialPrivilegesFromNavigation ?? new EntityPrivilegeData(cameraEntity);
            // The local copy is what the transaction callbacks write into. Comparing it with
            // _privileges after each await shows whether a newer call replaced it.
            var privileges = _privileges;
            _initialPrivilegesFromNavigation = null;
            // The Guid constructor accepts these strings with or without braces. IDs already in
            // RequestedPrivileges are not added twice.
            var privilegesToRequest = new HashSet<string>
            {
                "{47fab8f5-db1a-4754-aa89-4da5d01c10ff}",
                "09f6cec5-c339-4248-b675-3ef52fd5883a",
                "{b04cddbe-b774-4735-ac7d-32c1adbabd2b}",
                "{22750895-0efa-421f-aac3-0935ebebe3a2}",
                "{acaa8270-2deb-4654-860f-c027acfed80d}",
                "{b93970a3-18d1-4888-8daf-a812ccb3fe06}",
                "{7E137A7F-5E6B-40B2-BABF-003FF65BAC94}"
            };
            foreach (var privilegeToRequest in privilegesToRequest)
            {
                var privilegeToRequestId = new Guid(privilegeToRequest);
                if (!_privileges.RequestedPrivileges.Contains(privilegeToRequestId))
                    _privileges.RequestedPrivileges.Add(privilegeToRequestId);
            }

            // All checks are queued in one transaction, and each callback records a granted
            // privilege in the captured object. If no transaction is created, nothing is checked.
            using (var transaction = WorkspaceSecurityCenterClient.CreateTransaction())
            {
                if (transaction is not null)
                {
                    foreach (var privilege in _privileges.RequestedPrivileges)
                    {
                        var hasPrivilege = cameraEntity.HasPrivilegesAsync(new List<Guid> { privilege });
                        await transaction.QueueAsync(hasPrivilege, granted =>
                        {
                            if (granted)
                            {
                                privileges.GrantedPrivileges.Add(privilege);
                            }

                            return Task.CompletedTask;
                        });
                    }

                    await transaction.ExecuteAsync();
                }
            }

            // A newer SetCameraAsync call has taken over, so this one stops before touching the
            // player or options.
            if (!ReferenceEquals(privileges, _privileges))
            {
                return;
            }

            if (Player is not null)
            {
                // Zooming depends on one of the requested privileges.
                Player.IsZoomable = _privileges.HasGrantedPrivilege("{b93970a3-18d1-4888-8daf-a812ccb3fe06}");
                Player.ThumbnailId = cameraEntity.ThumbnailId;
                Player.ThumbnailSourceId = cameraEntity.Id;
            }

            _cameraPTZSupport.Initialize(cameraEntity, _privileges, WorkspaceSecurityCenterClient.RestVersion);
            _favoriteOption.SetCameraId(cameraEntity.Id);
            var favorites = await _userFavoritesService.GetFavoritesAsync();
            // Checked again because fetching favorites awaits, and another camera may have been
            // selected meanwhile.
            if (!ReferenceEquals(privileges, _privileges))
            {
                return;
            }

            _favoriteOption.IsFavorite = favorites.Contains(cameraEntity.Id);
            // The commands are re-evaluated only once privileges and favorites belong to this
            // camera.
            ReevaluateCanUseTakeSnapshotCommand();
            ReevaluateCanUseAddBookmarkCommand();
            ReevaluateCanUseTogglePrivacyCommand();
        }

        private void ExecuteBackgroundTappedCommand(TouchArgs args)
        {
            // A tap toggles fullscreen and always closes the camera list.
            IsFullscreen = !IsFullscreen;
            CameraListVisible = false;
            RaisePropertyChanged(nameof(CarouselLabelVisible));
        }

        private void SetPlayerPTZController(IPTZControl ptzControl)
        {
            if (ptzControl is not null)
            {
                PlayerControls?.SetPtzControllable(ptzControl);
            }
        }

        private void OnSelectedCameraChanged()
        {
            // A null selection, for example when no camera entity was found, changes nothing.
            if (SelectedCamera is not null)
            {
                CameraName = SelectedCamera.Name;
                var i = 0;
                // The index is found again by Id. If the camera is not in the carousel, the index
                // keeps its old value.
                foreach (var camera in VideoCarouselCameras)
                {
                    if (camera.Id == SelectedCamera.Id)
                    {
                        _selectedCameraIndex = i;
                        break;
                    }

                    i++;
                }

                // Sets CurrentPage on each behavior and skips any that is null, since Destroy
                // nulls them.
                Action<MultiVideoFeedBehaviorBase> debug = multiVideoFeedBehavior =>
                {
                    if (multiVideoFeedBehavior is null)
                    {
                        return;
                    }

                    multiVideoFeedBehavior.CurrentPage = _selectedCameraIndex;
                };
                debug(_multiVideoFeedRecordingBehavior);
                debug(_multiVideoFeedTimeControlBehavior);
                debug(_multiVideoFeedTimelineEventsSourceBehavior);
                // Each switch starts protected; SetVideoFeed then pushes this state to the new
                // feed.
                IsPrivacyProtected = true;

                // Not awaited, so quick switches can overlap; the privilege-reference checks in
                // SetCameraAsync drop a superseded load.
                SetPlayingVideoAsync(SelectedCamera.Id).FireAndForget();
                CameraListVisible = false;
            }
        }

        private void ExecuteVideoSwipedCommand(SwipedEventArgs args)
        {
            // Swipes are ignored while zoomed in, in fullscreen or with a single camera. Left goes
            // to the next camera and right to the previous one.
            if (Player?.VideoZoomScale > 1d || IsFullscreen || !VideoCarouselEnabled)
            {
                return;
            }
            
            if (args.Direction == SwipeDirection.Left)
            {
                ExecuteNextVideoCommand();
            }
            else if (args.Direction == SwipeDirection.Right)
            {
                ExecutePreviousVideoCommand();
            }
        }

        private void ExecuteNextVideoCommand()
        {
            // No wrap-around: with 3 cameras at index 2, next does nothing. The index moves first,
            // and OnSelectedCameraChanged then finds the same index by Id.
            if (_selectedCameraIndex < VideoCarouselCameras.Count - 1)
            {
                SelectedCamera = VideoCarouselCameras[++_selectedCameraIndex];
            }
        }

        private void ExecutePreviousVideoCommand()
        {
            // At index 0, previous does nothing.
            if (_selectedCameraIndex > 0)
            {
                SelectedCamera = VideoCarouselCameras[--_selectedCameraIndex];
            }
        }

        private void ExecuteShowCameraListCommand()
        {
            // The camera list can only be shown when the carousel is enabled.
            if (VideoCarouselEnabled)
            {
                CameraListVisible = !CameraListVisible;
            }
        }

        private void UnsubscribeFromVideoTimeControl(IVideoTimeControl videoTimeControl)
        {
            if (videoTimeControl is null)
            {
                return; 
            }
            
            // Mirrors SubscribeToVideoTimeControl; called from Destroy before the behavior is
            // released.
            videoTimeControl.IsLiveChanged -= OnIsLiveChanged;
            videoTimeControl.IsPlayingChanged -= OnIsPlayingChanged;
        }

        private void SubscribeToVideoTimeControl(IVideoTimeControl videoTimeControl)
        {
            if (videoTimeControl is null)
            {
                return; 
            }
            
            videoTimeControl.IsLiveChanged += OnIsLiveChanged;
            videoTimeControl.IsPlayingChanged += OnIsPlayingChanged;
        }

        private async void ToggleFavorite()
        {
            try
            {
                if (SelectedCamera is not null)
                {
                    // Adds or removes depending on the current state. IsFavorite is not changed
                    // here; OnFavoritesChanged updates it when the service reports the change.
                    if (_favoriteOption.IsFavorite)
                    {
                        await _userFavoritesService.RemoveFavoriteAsync(SelectedCamera.Id);
                    }
                    else
                    {
                        await _userFavoritesService.AddFavoriteAsync(SelectedCamera.Id);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and shown as a generic toast rather than thrown from this
                // async void method.
                Logger.LogError(e, "An error has occurred while changing favorites");
                ToastService.DisplayLongToast(Resources.STR_ERROR_EXECUTE_ACTION);
            }
        }

        private void OnIsLiveChanged(object sender, bool isLive)
        {
            // The bookmark action appears as a control while live or in landscape.
            AddBookmarkOption.ShowAsControl = isLive || IsLandscape;
        }

        public override void OnDeviceDisplayInfoChanged(DisplayInfo e)
        {
            base.OnDeviceDisplayInfoChanged(e);
            
            // Orientation feeds CarouselLabelVisible, so it is raised after the base has handled
            // the display change.
            RaisePropertyChanged(nameof(CarouselLabelVisible));
        }

        private void OnIsPlayingChanged(object sender, bool isPlaying)
        {
            IsACameraRunning = isPlaying;
        }

        private void OnFavoritesChanged(object sender, UserFavoritesChangedArgs favoritesChangedArgs)
        {
            // Only changes that include the selected camera matter. Added sets IsFavorite to true,
            // and any other change type sets it to false.
            if (SelectedCamera is { } camera && favoritesChangedArgs.ModifiedFavorites.Contains(camera.Id))
            {
                _favoriteOption.IsFavorite = favoritesChangedArgs.ChangeType == UserFavoritesChangeType.Added;
            }
        }

        protected override bool ShouldActivatePrivacyProtection(VideoClientBuiltResponsePayload payload)
        {
            // Privacy protection is activated only for the video client of the selected camera.
            return payload.VideoClient?.CameraId == SelectedCamera?.Id;
        }
        
        protected override void Destroy(bool destroying)
        {
            // Cleanup runs only when destroying, and exceptions are logged instead of rethrown.
            base.Destroy(destroying);

            try
            {
                if (destroying)
                {
                    _multiVideoFeedTimelineEventsSourceBehavior = null;
                    _multiVideoFeedRecordingBehavior = null;
                    UnsubscribeFromVideoTimeControl(_multiVideoFeedTimeControlBehavior);
                    _multiVideoFeedTimeControlBehavior = null;
                    // The list is detached from the field before its feeds are disposed.
                    var videoFeedList = _videoFeedList;
                    _videoFeedList = null;
                    if (videoFeedList is not null)
                    {
                        foreach (var videoFeed in videoFeedList)
                        {
                            videoFeed?.Dispose();
                        }
                    }

                    _videoFeed = null;
                    // Writes the backing field directly, so OnSelectedCameraChanged does not run
                    // during teardown.
                    _selectedCamera = null;
                    _userFavoritesService.FavoritesChanged -= OnFavoritesChanged;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Exception while destroying VideoPlayerPage");
            }
        }

        protected override IList<IVideoPlayerExtraOptions> BuildVideoExtraOptions()
        {
            // The favorite option is added after the base options.
            var options = base.BuildVideoExtraOptions();
            options.Add(_favoriteOption);
            return options;
        }

        /// <summary>
        /// A player option whose label switches between add and remove text depending on
        /// IsFavorite.
        /// </summary>
        private class FavoriteVideoPlayerOption : VideoPlayerOptionModel
        {
            private readonly string _removeFromFavoriteOption = Resources.STR_REMOVE_FAVORITE;
            private readonly string _addToFavoriteOption = Resources.STR_ADD_FAVORITE;

            private Guid? _cameraId;
            private bool _isFavorite;

            public override string Name
            {
                // The getter ignores the base Name and always returns one of the two resource
                // strings.
                get => IsFavorite ? _removeFromFavoriteOption : _addToFavoriteOption;
                set => base.Name = value;
            }

            public bool IsFavorite
            {
                get => _isFavorite;
                // Changing IsFavorite also raises Name so the shown label updates.
                set => SetProperty(ref _isFavorite, value, () => RaisePropertyChanged(nameof(Name)));
            }

            public void SetCameraId(Guid cameraId)
            {
                _cameraId = cameraId;
                // The argument is a non-nullable Guid, so this call always sets CanUse to true.
                CanUse = _cameraId is not null;
            }
        }
    }
}
