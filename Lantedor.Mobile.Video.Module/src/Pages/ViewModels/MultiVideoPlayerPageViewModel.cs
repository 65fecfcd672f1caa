using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Timers;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using static Lantedor.Mobile.Interfaces.Constants;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Components;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.MultiVideoFeedBehaviors;
using Lantedor.Mobile.Video.PersistentSettings;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources.Resources;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.SecurityCenterClient;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.Pages.ViewModels;

using Resources = Lantedor.Resources.Resources.Resources;

/// <summary>
/// View model responsible to control VideoPlayerPage
/// </summary>
public class MultiVideoPlayerPageViewModel : BaseVideoPlayerPageViewModel
{
    private readonly ITilesService _tilesService;
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IVideoPersistentSettings _videoPersistentSettings;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly ICameraExtractorService _cameraExtractorService;
    private const string LastRootAreaEntityKey = "MultiVideoPlayer";

    private bool _areDebugInfoShown;
    private bool _showEntityName;
    private List<IEntity> _entities;
    private List<Guid> _lastSelectedItems;
    private VideoPlaybackState _initialVideoPlaybackState;
    private MultiVideoFeedTimeControlBehavior _multiVideoFeedTimeControlBehavior;
    private MultiVideoFeedTimelineEventsSourceBehavior _multiVideoFeedTimelineEventsSourceBehavior;
    private MultiVideoFeedRecordingBehavior _multiVideoFeedRecordingBehavior;

    private bool IsMapNavigation => _lastSelectedItems != null;


    /// <summary>
    /// For MultiVideoPlayerPageViewModel, we show bookmark as control, so we don't allow the option to show it in the option list.
    /// </summary>
    protected override bool CanUseRecordingOption => false;


    /// <summary>
    /// Gets or sets the current position of the carousel.
    /// </summary>
    public int CarouselPosition
    {
        get => _carouselPosition;
        set => SetProperty(ref _carouselPosition, value);
    }
    private int _carouselPosition = 0;
    /// <summary>
    /// Gets or sets a value indicating whether the scroll should be locked.
    /// </summary>
    /// <value>
    /// <c>true</c> if the scroll should be locked; otherwise, <c>false</c>.
    /// </value>
    public bool LockScroll { get => _lockScroll; set => SetProperty(ref _lockScroll, value); }
    private bool _lockScroll = false;

    /// <summary>
    /// Returns true if at least one of the cameras in the current tile has privacy protected enabled.
    /// </summary>
    public bool IsAnyCameraPrivacyProtected => PagedTiles[_carouselPosition].Select(camera => camera.Entity?.Entity).Cast<ICameraEntity>().Any(camera => camera.IsPrivacyProtected);

    /// <summary>
    /// Returns true if the user has the right to add a bookmark for the current tile.
    /// </summary>
    protected override bool CanAddBookmark => PagedTiles[_carouselPosition].Any(tile => tile.Privileges?.HasGrantedPrivilege("{47fab8f5-db1a-4754-aa89-4da5d01c10ff}") == true);
    // note : having access to at least one camera is enough to create a camera bookmark event for that camera 

    /// <summary>
    /// Returns true if the user has the right to take a snapshot for the current tile.
    /// </summary>
    protected override bool CanTakeSnapshot => PagedTiles[_carouselPosition].Any(tile => tile.Privileges?.HasGrantedPrivilege("09f6cec5-c339-4248-b675-3ef52fd5883a") == true);

    /// <summary>
    /// Returns true if the user has the right to toggle privacy for the current tile.
    /// </summary>
    protected override bool CanTogglePrivacy => IsCompatibleForPrivacy && IsAnyCameraPrivacyProtected && PagedTiles[_carouselPosition].Any(tile => tile.Privileges?.HasGrantedPrivilege("{7E137A7F-5E6B-40B2-BABF-003FF65BAC94}") == true);


    /// <summary>
    /// Gets the command to add a camera to the multi-video player page.
    /// </summary>
    public IActionCommand AddCameraCommand { get; }
    /// <summary>
    /// Gets the command to toggle the page into full screen.
    /// </summary>
    public IActionCommand FullscreenCommand { get; }

    /// <summary>
    /// Gets the command executed when the carousel page changes.
    /// </summary>
    public IActionCommand CarouselPageChangedCommand { get; }

    /// <summary>
    /// Paged observable collection of camera tile view models.<br/>
    /// Each ObservableCollection may contain up to (4, 9, 16) camera tiles.
    /// </summary>
    public ObservableCollection<ObservableCollection<CameraTileViewModel>> PagedTiles { get; } = new();

    /// <summary>
    /// Indicates whether the current user has the advanced setting to show offline entities
    /// </summary>
    private bool CanShowOfflineEntities { get; } = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;


    /// <summary>
    /// This command use semaphore lock to prevent multiple execution, a Semaphore work more like a "lock" but it is Async.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim = new(1, 1);
    private bool _isFirstTimeAddingCamera = true;
    private string _titleFromNavigationParameters = string.Empty;


    /// <summary>
    /// Initializes a new instance of the <see cref="MultiVideoPlayerPageViewModel"/> class.
    /// </summary>
    /// <param name="userIdentityClaimsService">Service to retrieve user identity claims.</param>
    /// <param name="navigationService">Navigation service to control application navigation.</param>
    /// <param name="tilesService">Service to build tile view models.</param>
    /// <param name="toastMessageService">Service for displaying toast messages.</param>
    /// <param name="pageDialogService">Service for displaying action page dialog.</param>
    /// <param name="allowedEntityTypeService">Service to get allowed entity type</param>
    /// <param name="videoPersistentSettings">persistent settings for video features</param>
    /// <param name="generalPersistentSettings">persistent settings for the application</param>
    /// <param name="cameraExtractorService">Service to fetch the camera list from a given proxy</param>
    /// <param name="roleAdvancedSettingsService">Service to get roles settings</param>
    /// <param name="deviceInfoService">Service to retrieve device information.</param>
    /// <param name="logger">Logger for diagnostic output.</param>
    /// <param name="multiVideoFeedTimeControlBehavior">Shared time control behavior for all video feeds.</param>
    /// <param name="multiVideoFeedTimelineEventsSourceBehavior">Shared timeline events source behavior.</param>
    /// <param name="multiVideoFeedRecordingBehavior">Shared recording behavior for all video feeds.</param>
    /// <param name="commandBuilder">Builder for creating action commands.</param>
    /// <param name="workspaceSecurityCenterClient">Client to interact with SecurityCenter workspace entities.</param>
    /// <param name="eventAggregator">Event aggregator for inter-component communication.</param>
    /// <param name="entityGetter">Service to retrieve entity details.</param>
    /// <param name="roleInformationService">Service to get role privileges.</param>
    public MultiVideoPlayerPageViewModel(IUserIdentityClaimsService userIdentityClaimsService,
                                         INavigationService navigationService,
                                         ITilesService tilesService,
                                         IToastMessageService toastMessageService,
                                         IPageDialogService pageDialogService,
                                         IAllowedEntityTypeService allowedEntityTypeService,
                                         IVideoPersistentSettings videoPersistentSettings,
                                         IGeneralPersistentSettings generalPersistentSettings,
                                         ICameraExtractorService cameraExtractorService,
                                         IRoleAdvancedSettingsService roleAdvancedSettingsService,
                                         IDeviceInfoService deviceInfoService,
                                         ILogger<MultiVideoPlayerPageViewModel> logger,
                                         MultiVideoFeedTimeControlBehavior multiVideoFeedTimeControlBehavior,
                                         MultiVideoFeedTimelineEventsSourceBehavior multiVideoFeedTimelineEventsSourceBehavior,
                                         MultiVideoFeedRecordingBehavior multiVideoFeedRecordingBehavior,
                                         ICommandBuilder commandBuilder,
                                         IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                         IEventAggregator eventAggregator,
                                         IEntityGetter entityGetter,
                                         IRoleInformationService roleInformationService)
        : base(userIdentityClaimsService, navigationService, toastMessageService, deviceInfoService, logger, commandBuilder, workspaceSecurityCenterClient, eventAggregator, entityGetter, roleInformationService)
    {
        
        _tilesService = tilesService;
        _allowedEntityTypeService = allowedEntityTypeService;
        _pageDialogService = pageDialogService;
        _videoPersistentSettings = videoPersistentSettings;
        _generalPersistentSettings = generalPersistentSettings;
        _cameraExtractorService = cameraExtractorService;
        _multiVideoFeedTimeControlBehavior = multiVideoFeedTimeControlBehavior;
        _multiVideoFeedTimelineEventsSourceBehavior = multiVideoFeedTimelineEventsSourceBehavior;
        _multiVideoFeedRecordingBehavior = multiVideoFeedRecordingBehavior;
        _multiVideoFeedTimeControlBehavior.IsLiveChanged += OnIsLiveChanged;
        _multiVideoFeedTimeControlBehavior.IsPlayingChanged += OnIsPlayingChanged;
        // Commands
        FullscreenCommand = commandBuilder.Build(ExecuteFullscreenCommand);
        CarouselPageChangedCommand = commandBuilder.Build(CarouselPageChangedCommandExecute);
        // Commands that cannot be executed when IsBusy is true(panic, bookmarks ,etc...) but can be executed when IsBusy is false.
        AddCameraCommand = commandBuilder.ThatObservesProperty<bool>(() => IsBusy).Build(ExecuteAddCameraCommand, AddCameraCanExecute);
        // A role setting, when present, overrides the default for showing offline entities.
        if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out bool value))
        {
            CanShowOfflineEntities = value;
        }
    }


    private void OnIsLiveChanged(object _, bool isLive)
    {
        // The bookmark appears as a control in live mode or in landscape, and otherwise goes to
        // the options.
        AddBookmarkOption.ShowAsControl = isLive || IsLandscape;
    }

    private void OnIsPlayingChanged(object? _, bool isPlaying)
    {
        // Refresh the play/pause button visual state to match the actual IsPlaying behavior state.
        // This covers notable scenarios where IsPlaying can be fired : paused → disconnect → reconnect.
        IsACameraRunning = isPlaying;
    }
  

    /// <summary>
    /// async void because it is an event handler. Only a tile on the current carousel page gets the
    /// refreshed entity, and a camera that cannot be fetched is ignored.
    /// </summary>
    private async void OnEntityInvalidated(object sender, EntityInvalidatedArgs e)
    {
        var changedCameraEntity = await WorkspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(e.Id, CameraEntityCacheFieldList.ToArray()) ;
        if (changedCameraEntity != null)
        {
            var tileToRefresh = PagedTiles[_carouselPosition].FirstOrDefault(tile => tile?.Entity?.Entity?.Id == e.Id);
            if (tileToRefresh?.Entity != null)
            {
                // We don't need to dispose the old IEntity since IEntity is not disposable.
                tileToRefresh.Entity.Entity = changedCameraEntity!;
                
            }
        }
    }


    /// <summary>
    /// Called after the page's controls dependency property is set (see MultiVideoPlayerPageExtendedView.xaml.cs)
    /// </summary>
    protected override void OnPlayerControlsSet()
    {
        base.OnPlayerControlsSet();
        PlayerControls?.SetTimelineEventsSource(_multiVideoFeedTimelineEventsSourceBehavior!);
        PlayerControls?.SetVideoTimeControl((IVideoTimeControl) _multiVideoFeedTimeControlBehavior!);
    }

    protected override async void ExecuteAddBookmarkCommand() //async void : top level event handler.
    {
        if (_multiVideoFeedTimeControlBehavior is null)
            return;
        // Every camera on the visible page is passed to the bookmark page, and the shared time and
        // live state give the bookmark time.
        var cameras = PagedTiles[_carouselPosition].Select(camera => camera.Entity?.Entity).Cast<ICameraEntity>().ToList();
        try
        {
            var param = new AddBookmarkParameters
            {
                Cameras = cameras,
                CurrentTime = _multiVideoFeedTimeControlBehavior.Time,
                StartRecording = _multiVideoFeedTimeControlBehavior.IsLive
            };
            await NavigationService.NavigateAsync("{3F21D564-1676-40C6-904E-02AB5BE422AD}", param, true);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while adding a bookmark on camera(s) {cameraNames} ({cameraIds})", cameras.Select(x => x.Name + Environment.NewLine), cameras.Select(x => x.Id + Environment.NewLine));
            ToastService.DisplayLongToast(Resources.STR_ERROR_EXECUTE_ACTION);
        }
    }

    protected override void TogglePrivacy()
    {
        base.TogglePrivacy();
        Logger.LogDebug("Toggle privacy for {NumberOfCameras} cameras", PagedTiles[_carouselPosition].Count);
        foreach (var cameraTile in PagedTiles[_carouselPosition])
        {
            // Only cameras marked privacy protected are affected. A tile whose entity is not a
            // camera entity still gets SetPrivacy.
            if (cameraTile.Entity?.Entity is ICameraEntity { IsPrivacyProtected: false })
            {
                // If the current camera isn't supposed to have privacy protection, do not affect it.
                continue;
            }
            cameraTile.VideoFeed!.SetPrivacy(IsPrivacyProtected);
        }
    }

    /// <summary>
    /// Checks if the client matches one of the cameras in the current collection
    /// </summary>
    /// <param name="payload"></param>
    protected override bool ShouldActivatePrivacyProtection(VideoClientBuiltResponsePayload payload)
    {
        // Looks at tiles on every page, not just the current one, because clients are built for
        // hidden pages too.
        var shouldActivate = PagedTiles.SelectMany(page => page).Any(tile =>
            tile.Entity?.Entity is ICameraEntity camera
            && payload.VideoClient?.CameraId == camera.Id // Make sure to use the HLS client Id to compare, since in channels try view use more then 1 resource Id
            );
        return shouldActivate;
    }

    private bool AddCameraCanExecute()
    {
        return !IsBusy;
    }
    private void CarouselPageChangedCommandExecute()
    {
        // Returns early once the page is destroyed, since Destroy sets these behaviors to null.
        if (IsDestroyed || _multiVideoFeedRecordingBehavior is null || _multiVideoFeedTimeControlBehavior is null || _multiVideoFeedTimelineEventsSourceBehavior is null)
                return;

        try
        {
            var cPosition = CarouselPosition;
            // The shared behaviors follow the visible page, so time, timeline and recording act on
            // its feeds.
            _multiVideoFeedTimeControlBehavior.CurrentPage = cPosition;
            _multiVideoFeedTimelineEventsSourceBehavior.CurrentPage = cPosition;
            _multiVideoFeedRecordingBehavior.CurrentPage = cPosition;
            for (int i = 0; i < PagedTiles.Count; i++)
            {
                // Long press, which offers camera removal, is enabled only on the visible page.
                if (i == cPosition)
                {
                    //We don't want to long press when we are not in the current page, but we want it for the current page.
                    PagedTiles[i].ForEach(tile => tile.DisableLongPress = false);
                }
                else
                {
                    //We want to long press when we are not in the current page, but we don't want it for the current page.
                    PagedTiles[i].ForEach(tile => tile.DisableLongPress = true);
                }
            }
            // The bookmark, snapshot and privacy rights depend on the tiles of the current page,
            // so they are checked again after every page change.
            ReevaluateCanUseAddBookmarkCommand();
            ReevaluateCanUseTakeSnapshotCommand();
            ReevaluateCanUseTogglePrivacyCommand();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error on carousel page changed");
        }
    }

    /// <summary>
    /// Reapplies privacy when a video client is built for a displayed camera. This is needed
    /// because a feed that got zero size on a hidden page never started playing, so it never got
    /// the signal.
    /// </summary>
    private void OnVideoClientBuilt(VideoClientBuiltResponsePayload payload)
    {
        if (PagedTiles.SelectMany(page => page).Any(tile =>
                tile.Entity?.Entity is ICameraEntity camera
                && payload.VideoClient?.CameraId == camera.Id // Make sure to use the HLS client Id to compare, since in channels try view use more then 1 resource Id
            ))
        {
            // We need to set the privacy protection scene for the cameras when it changes carousel pages
            // PlayerProxyHls usually sends the privacy protection signal on start playing,
            // but VideoFeedPlayer doesn't start playing if gets 0 size to make the player usable again we need to set it again once it receives actual size when the page changes.
            payload.VideoClient.SetIsPrivacyProtected(IsPrivacyProtected);
        }
    }


    private async void ExecuteAddCameraCommand()
    {
        IsBusy = true;
        // Shares its semaphore with OnNavigatedTo, so adding cameras and restoring tiles on back
        // navigation never run at the same time. The semaphore is released in finally.
        await _semaphoreSlim.WaitAsync(); // wait until semaphore is available...
        List<IEntity> selectedEntities = new();
        try
        {
            // Ids of the cameras shown now, used as the initial selection. The array is empty when
            // nothing has been loaded yet.
            var ids = _entities?.Select(x => x.Id).ToArray() ?? [];

            // We don't want to prompt the user if the program is supposed to open the map.
            if (!IsMapNavigation)
            {
                ICollection<string> entityTypeTemplate = EntityTypeTemplateHelper.CameraEventFilterEntityTypeTemplate;
                var entityTypes = _allowedEntityTypeService.RetrieveFrom(ref entityTypeTemplate).ToHashSet();
                var entitySelectParameters = new EntityBrowserSelectionParameters
                {
                    SelectedEntityTypes = _videoPersistentSettings.MultiVideoAddCameraEntityTypesFilter,
                    ShowOfflineEntities = _videoPersistentSettings.MultiVideoAddCameraShowOfflineEntities && CanShowOfflineEntities,
                    InitialSelection = ids.Distinct().ToHashSet(),
                    DefaultEntityTypes = entityTypes,
                    MultiSelectableEntityTypes = entityTypes,
                    SaveToRootAreaEntityKey = LastRootAreaEntityKey,
                    StartFromRootAreaEntityKey = _isFirstTimeAddingCamera ? "AreaView" : LastRootAreaEntityKey
                };


                var navigationResult = await NavigationService.NavigateAsyncWithResult<EntityBrowserSelectionResults>(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, entitySelectParameters);
                var entityBrowserResult = navigationResult.Result;
                var entities = entityBrowserResult!.Entities;

                // The filter choices made in the browser are stored so the next add starts with
                // them.
                _videoPersistentSettings.MultiVideoAddCameraShowOfflineEntities = entityBrowserResult.FilterShowOfflineEntities;
                _videoPersistentSettings.MultiVideoAddCameraEntityTypesFilter = entityBrowserResult.FilterSelectedEntityType;
                if (entities is not null)
                {
                    var cameras = await _cameraExtractorService.ExtractCamerasAsync(entities);
                    if (cameras is not null)
                        selectedEntities = new List<IEntity>(cameras);

                    // Shown when the user picked entities but none of them resolved to a camera.
                    if (entities.Any() && !selectedEntities.Any())
                    {
                        ToastService.DisplayShortToast(Resources.STE_LABEL_NO_CAMERAS_FOUND);
                    }
                }
            }
            else
            {
                var entityTypes = EntityTypesHelper.EntityTypesToType(EntityTypeTemplateHelper.CameraEventFilterEntityTypeTemplate);

                var parameters = new ElementSelectionParameters
                {
                    ElementSelectionHandler = new EntitiesSelectionPageDelegate(_lastSelectedItems, ids.OfType<object>().ToList(), entityTypes),
                };

                var resultCameras = await NavigationService.NavigateAsyncWithResult<List<object>>(ElementSelection.Id, parameters);
                var elements = resultCameras.Result.OfType<IEntity>().ToList();
                var cameras = await _cameraExtractorService.ExtractCamerasAsync(elements.ToList());
                if (cameras is not null)
                    selectedEntities = new List<IEntity>(cameras);
            }


            // if the camera list is not the same as the current list, update the list
            if ((selectedEntities.Any(selected => _entities?.Select(ent => ent.Id).Contains(selected.Id) != true) || selectedEntities.Count < ids.Length) && selectedEntities.Count > 0)
            {
                _entities = selectedEntities;
                await UpdatePagedTiles(selectedEntities);
            }
            else
            {
                if (selectedEntities.Count == 0)
                {

                    ToastService.DisplayLongToast(Resources.STR_WARNING_NO_CAMERAS_SELECTED);
                }
            }

            // Make sure to re-set the privacy after adding/removing pages to apply privacy to newly updated list
            IsPrivacyProtected = true;

        }
        catch (Exception e)
        {
            Logger.LogError(e, "A error has occurred while adding cameras to layout");
        }
        finally
        {
            IsBusy = false;
            _semaphoreSlim.Release(1);
            // Set in finally, so even a failed first attempt moves later browsing to the saved
            // area.
            _isFirstTimeAddingCamera = false;
        }
    }

    private void ExecuteFullscreenCommand()
    {
        IsFullscreen = !IsFullscreen;
        IsTopBarVisible = !IsFullscreen;
    }

    /// <summary>
    /// Returns null for no entities. Privilege ids from all entity types are merged and
    /// de-duplicated into one query.
    /// </summary>
    private async Task<IEntitiesPrivileges?> GetEntitiesPrivilegesAsync(IList<IEntity> entities)
    {
        if (entities is null || entities.Count == 0)
            return null;

        var lstGuids = new List<Guid>();
        foreach (IEntity entity in entities)
            if (PrivilegeHelper.TryGetPrivilegesGuids(entity.EntityType, out var guids))
                lstGuids.AddRange(guids);

        return await PrivilegeHelper.GetEntitiesPrivileges(entities.ToList<object>(), lstGuids.Distinct().ToList());
    }

    private void SubscribeCameraTile(CameraTileViewModel cameraTile)
    {
        if (cameraTile != null)
        {
            cameraTile.OnLongPress += OnCameraTileLongPress;
        }
    }

    private void UnSubscribeCameraTile(CameraTileViewModel cameraTile)
    {
        if (cameraTile != null)
        {
            cameraTile.OnLongPress -= OnCameraTileLongPress;
        }
    }

    /// <summary>
    /// Ignored while the page is not displayed. Scrolling is locked while the removal dialog is
    /// open so the carousel cannot move behind it.
    /// </summary>
    private async void OnCameraTileLongPress(object sender, EventArgs _)
    {
        if (!IsDisplayed) return;
        if (sender is not CameraTileViewModel cameraTile)
        {
            return;
        }

        LockScroll = true;
        try
        {
            if (await AskUserToRemoveCameraAsync(cameraTile.Entity?.Name ?? string.Empty))
            {
                OnCameraTileRemoveRequested(cameraTile);
            }
        }
        catch (Exception exc)
        {
            Logger.LogError(exc, "Error trying to show Remove Camera dialog");
        }
        finally
        {
            LockScroll = false;
        }
    }
    /// <summary>
    /// Asks for user confirmation to remove a camera from the multi-video layout.
    /// </summary>
    /// <returns>Returns <c>true</c> if the user confirmed the action; otherwise, <c>false</c>.</returns>
    private async Task<bool> AskUserToRemoveCameraAsync(string cameraName)
    {
        string destroyDisplayName = Resources.STR_REMOVE_CAMERA;
        string executedActionDisplayName = await _pageDialogService.DisplayActionSheetAsync(cameraName, Resources.STR_CANCEL, destroyDisplayName);
        // The action sheet returns the label of the chosen button. Only the remove label, compared
        // without case, counts as a confirmation.
        return string.Equals(executedActionDisplayName, destroyDisplayName, StringComparison.CurrentCultureIgnoreCase);
    }


    private void OnCameraTileRemoveRequested(CameraTileViewModel cameraTile)
    {
        if (IsDestroyed)
            return;

        // Only the first page holding the tile is changed, and an emptied page is removed. The
        // loop breaks right after, so changing PagedTiles does not disturb the enumeration.
        foreach (var page in PagedTiles)
        {
            var foundCameraTile = page.FirstOrDefault(x => x.Equals(cameraTile));
            if (foundCameraTile is not null)
            {
                page.Remove(foundCameraTile);
                if (page.Count == 0)
                {
                    PagedTiles.Remove(page);
                }
                break;
            }
        }

        var entity = _entities?.FirstOrDefault(entity => cameraTile.IsDisplaying(entity));
        if (entity != null)
        {
            _entities?.Remove(entity);
        }
        // The player is paused without awaiting. The handler is then detached and the layout
        // repacked.
        cameraTile.PauseAsync().FireAndForget();
        UnSubscribeCameraTile(cameraTile);
        UpdateTitleAndTiles();
    }


    /// <summary>
    /// Packs the tiles so that only the trailing page may be partly filled. Each page with room
    /// takes tiles from the last non-empty page until it is full or it becomes that page itself.
    /// For example, with MaxCamerasPerPage 4, pages of 4, 2 and 3 tiles become 4, 4 and 1. A page
    /// that runs dry is recorded and removed only after the loop, because PagedTiles cannot change
    /// while it is being enumerated.
    /// </summary>
    private void ReArrangePagedTiles(bool isInitialTiles = false)
    {
        if (IsDestroyed || _multiVideoFeedRecordingBehavior is null || _multiVideoFeedTimeControlBehavior is null || _multiVideoFeedTimelineEventsSourceBehavior is null)
            return;

        // If the last page has fewer than [maximum] items, we should fill it with items from other list pages.
        var emptyPages = new List<ICollection<CameraTileViewModel>>();
        foreach (var page in PagedTiles)
        {
            // Find pages that have items
            var earlierPage = PagedTiles.LastOrDefault(x => x.Count > 0);
            while (page.Count < _generalPersistentSettings.MaxCamerasPerPage)
            {
                // Make sure we don't have all pages empty pages
                if (earlierPage is not { } || earlierPage == page || emptyPages.Contains(page))
                {
                    break;
                }
                var cameraTile = earlierPage.FirstOrDefault();
                if (cameraTile is not null)
                {
                    page.Add(cameraTile);
                    earlierPage.Remove(cameraTile);
                    // Using [LastOrDefault] here is important after removing the index will start from zero
                    if (earlierPage.Count == 0)
                    {
                        emptyPages.Add(earlierPage);
                        // The donor changes to the new last non-empty page, so filling continues
                        // from the next page back.
                        earlierPage = PagedTiles.LastOrDefault(x => x.Count > 0);
                    }
                }
            }
        }
        // Remove the empty pages
        foreach (var emptyPage in emptyPages)
        {
            PagedTiles.Remove((ObservableCollection<CameraTileViewModel>)emptyPage);
        }

        // Every shared behavior gets the same page layout, one list of feeds per page, so a page
        // index means the same tiles in the time, timeline and recording behaviors.
        var allVideoFeedPages = new List<IList<IVideoFeed>>();
        foreach (var page in PagedTiles)
        {
            var videoFeeds = page.Select(camera => camera.VideoFeed!).ToList();
            allVideoFeedPages.Add(videoFeeds);
        }

        // On first load the feeds and the playback state from navigation go to the time control
        // together. The state is then cleared so it is applied only once.
        if (isInitialTiles)
        {
            // deliver initial configs
            _multiVideoFeedTimeControlBehavior.SetInitialVideoFeedPages(allVideoFeedPages);
            _multiVideoFeedTimeControlBehavior.SetInitialPlaybackState(_initialVideoPlaybackState);
            _initialVideoPlaybackState = null;
        }
        else
        {
            _multiVideoFeedTimeControlBehavior.SetVideoFeedPages(allVideoFeedPages);
        }


        _multiVideoFeedTimelineEventsSourceBehavior.SetVideoFeedPages(allVideoFeedPages);
        _multiVideoFeedRecordingBehavior!.SetVideoFeedPages(allVideoFeedPages);
    }

    private void UpdateTitleAndTiles( bool isInitialTiles = false)
    {
        // Without a title from navigation, the title is the tile count with the cameras label, for
        // example "5" followed by it when 5 tiles are shown.
        var title = string.IsNullOrEmpty(_titleFromNavigationParameters) ? $"{PagedTiles.SelectMany(x => x).Count()} {Resources.STR_CAMERAS}" : _titleFromNavigationParameters;
        Title = title;
        ReArrangePagedTiles(isInitialTiles);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        if (parameters is MultiVideoPlayerParameters pageParameters)
        {
            // With no playback state passed in, a default state is used, so the first layout
            // always has one to apply.
            _initialVideoPlaybackState = pageParameters.VideoPlaybackState ?? new VideoPlaybackState();
            _lastSelectedItems = pageParameters.LastSelectedItems;
            _showEntityName = pageParameters.ShowEntityName;
            _titleFromNavigationParameters = pageParameters.Title;
        }

        // The shared recording behavior is set as the recorder before base initialization runs.
        SetVideoRecorder(_multiVideoFeedRecordingBehavior!);

        await base.InitializeAsync(parameters);
    }


    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        if (_multiVideoFeedTimeControlBehavior == null)
        {
            return;
        }

        try
        {
            // Lock to make sure this runs one at a time
            await _semaphoreSlim.WaitAsync();
            // Only on back navigation, and only for the tiles of the page the time control
            // currently shows.
            if (parameters.IsNavigatingBack)
            {
                // Get the current page Tiles
                var navigateToTasks = PagedTiles[_multiVideoFeedTimeControlBehavior.CurrentPage].Select(cameraTile => cameraTile.OnNavigatedTo(parameters)).ToList();
                await Task.WhenAll(navigateToTasks);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while navigating back");
        }
        finally
        {
            _semaphoreSlim.Release();
        }

    }


    protected override void ExecuteTakeSnapshotCommand()
    {
        if (IsDestroyed)
            return;
        Logger.LogDebug("Take snapshot command executed, Request snapshot for {camerasCount} cameras", PagedTiles[_carouselPosition].Count);
        foreach (var cameraTile in PagedTiles[_carouselPosition])
        {
            cameraTile.Player?.SaveSnapshot();
        }
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();
        // Only the visible page's tiles are notified when leaving the page.
        var navigateFromTasks = PagedTiles[_carouselPosition].Select(cameraTile => cameraTile.OnNavigatedFrom()).ToList();
        try
        {
            await Task.WhenAll(navigateFromTasks);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error when navigating from multivideo");
        }
    }

    protected override void Destroy(bool destroying)
    {
        // Handlers are detached before the reference is cleared. Nulling the behaviors makes the
        // guarded methods return early from then on.
        if (_multiVideoFeedTimeControlBehavior != null)
        {
            _multiVideoFeedTimeControlBehavior.IsLiveChanged -= OnIsLiveChanged;
            _multiVideoFeedTimeControlBehavior.IsPlayingChanged -= OnIsPlayingChanged;
            _multiVideoFeedTimeControlBehavior = null;
        }
        // These behaviors are going to be reused later, so we will just detach the item sources on this viewmodel.
        _multiVideoFeedTimelineEventsSourceBehavior = null;
        _multiVideoFeedRecordingBehavior = null;

        // Each tile loses its long-press handler and is destroyed before the pages are cleared.
        foreach (var page in PagedTiles)
        {
            page.ForEach(cameraTile =>
            {
                UnSubscribeCameraTile(cameraTile);
                cameraTile?.Destroy();
            });
            page.Clear();
        }
        PagedTiles.Clear();
        base.Destroy(destroying);
    }

    private async Task UpdatePagedTiles(IReadOnlyCollection<IEntity>? entities, bool isInitialTiles = false)
    {

        if (entities is null || entities.Count == 0 || IsDestroyed)
        {
            return;
        }

        try
        {
            // Only while privacy protection is on: the old subscription is dropped before the
            // tiles change, and only the newly added cameras are subscribed again.
            if (IsPrivacyProtectionEnabled)
            {
                // Unsubscribe behavior to prevent cached camera profile from being updated by new subscription
                await UnsubscribeToCameraEntityFieldChanged();
            }
            // checks which entites are already displayed and which are not and update the list with only needed entities by.
            var currentCameras = PagedTiles.SelectMany(list => list).Select(element => new { entityItem = element.Entity })
                .Where(a => a.entityItem is not null).Select(a => a.entityItem.Entity).Cast<ICameraEntity>().ToList();

            // filters the current list to remove the entities that are not part of the new list.
            var camerasToRemove = currentCameras.Where(e => entities.All(x => e.Id != x.Id)).ToList();

            // filters the new list to remove the entities that are already displayed.
            var camerasToAdd = entities.Except<IEntity>(currentCameras, (e1, e2) => e1.Id == e2.Id).ToList();
            if (IsPrivacyProtectionEnabled)
            {
                SubscribeToCameraEntityFieldChanges(camerasToAdd.Cast<ICameraEntity>()).FireAndForget();
            }

            var camerasToAddTiles = await _tilesService.BuildTilesAsync(camerasToAdd, new CameraTileBuildOptions
            {
                 ShowCameraName = _showEntityName,
                 VideoMonitoringContext = VideoMonitoringContext.MultiVideo,
                 RelatedCameraIdsGetterAsync = () =>
                 {
                     // Returns the ids of every camera currently tiled on any page, read at call
                     // time rather than when the tile is built.
                     ISet<Guid> relatedCameraIds = new HashSet<Guid>();
                     if (IsDestroyed)
                     {
                         return Task.FromResult(relatedCameraIds);
                     }
                     foreach (var page in PagedTiles)
                     {
                         foreach (var cameraTile in page)
                         {
                             if (cameraTile.Entity?.Entity is ICameraEntity cameraEntity)
                             {
                                 relatedCameraIds.Add(cameraEntity.Id);
                             }
                         }
                     }
                     return Task.FromResult(relatedCameraIds);
                 }
             });

            var camerasTileViewListToAdd = camerasToAddTiles.OfType<CameraTileViewModel>().ToList();

            var camerasToAddTilesQ = new Queue<CameraTileViewModel>(camerasTileViewListToAdd);

            // An empty page is added so that PagedTiles[_carouselPosition] has something to index
            // when the first cameras are added.
            if (PagedTiles.Count == 0)
            {
                PagedTiles.Add(new ObservableCollection<CameraTileViewModel>());
            }

            // One privilege query covers all new cameras. Each tile then picks out its own entry,
            // and stays null if no entry matches.
            var privileges = await GetEntitiesPrivilegesAsync(camerasToAdd);
            foreach (var cameraTile in camerasTileViewListToAdd)
            {
                SubscribeCameraTile(cameraTile);
                cameraTile.Privileges = privileges?.PrivilegeData?.FirstOrDefault(entityPrivilegeData => cameraTile.IsDisplaying(entityPrivilegeData.Entity));
                cameraTile.CanShowTime(true);
            }

            // Tiles for new cameras take the slots freed by removed cameras first, so pages keep
            // their size. A page emptied with nothing left to refill it is dropped. The loop runs
            // over a copy because pages can be removed inside it.
            if (camerasToRemove.Count > 0)
            {
                foreach (var page in PagedTiles.ToList())
                {
                    // Iterates over a copy because matched cameras are taken out of
                    // camerasToRemove inside this loop.
                    var camerasToRemoveList = camerasToRemove.ToList();

                    foreach (var camera in camerasToRemoveList)
                    {
                        var cameraTile = page.FirstOrDefault(x => x.IsDisplaying(camera));
                        if (cameraTile is not null)
                        {
                            camerasToRemove.Remove(camera);
                            page.Remove(cameraTile);
                            UnSubscribeCameraTile(cameraTile);
                            cameraTile.Destroy();
                            if (camerasToAddTilesQ.Count > 0)
                            {
                                page.Add(camerasToAddTilesQ.Dequeue());
                            }
                            else if (page.Count == 0)
                            {
                                 PagedTiles.Remove(page);
                            }
                        }
                    }

                    // Stops scanning pages once every removed camera has been found.
                    if (camerasToRemove.Count == 0)
                    {
                        break;
                    }
                }
            }

            // Remaining new tiles go to the current carousel page while it has room, then to the
            // first other page with room, and otherwise to a new page added at the end.
            while (camerasToAddTilesQ.Count > 0)
            {
                var cameraToAdd = camerasToAddTilesQ.Dequeue();
                if (PagedTiles[_carouselPosition].Count < _generalPersistentSettings.MaxCamerasPerPage)
                {
                    PagedTiles[_carouselPosition].Add(cameraToAdd);
                }
                else
                {
                    // Runs only while the current page is full. A new page is added when the last
                    // index is reached without finding space.
                    for (int i = 0; i < PagedTiles.Count; i++)
                    {
                        //We don't want to add the camera to the current page, if we already have too many cameras.
                        if (i != _carouselPosition && PagedTiles[i].Count < _generalPersistentSettings.MaxCamerasPerPage)
                        {
                            PagedTiles[i].Add(cameraToAdd);
                            //camera added to next available page
                            break;
                        }
                        else
                        {
                            // We need to add a new page if we don't have any space left in the existing pages.
                            if (i == PagedTiles.Count - 1)
                            {
                                PagedTiles.Add(new ObservableCollection<CameraTileViewModel>{cameraToAdd});
                                break;
                            }
                        }
                    }

                }

            }
            UpdateTitleAndTiles(isInitialTiles);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while updating the camera tiles");
        }
    }



    protected override void ExecuteDebugInfoCommand()
    {
        // The flag flips even when the page is destroyed. Only pushing it to the tiles is skipped.
        _areDebugInfoShown = !_areDebugInfoShown;
        if (IsDestroyed)
            return;
        foreach (var page in PagedTiles)
        {
            foreach (var cameraTile in page)
            {
                cameraTile.SetDebugVisibility(_areDebugInfoShown);
            }
        }
    }

    protected override async Task RequestCamerasFromNavigation(NavigationParameters navParameters)
    {
        if (navParameters is MultiVideoPlayerParameters pageParameters)
        {

            // Initial cameras from navigation build the first layout, which delivers the initial
            // playback state.
            if (pageParameters.Entities is { } entityList)
            {
                _entities = entityList; 
                await UpdatePagedTiles(entityList, true);
            }
        }
    }
}
