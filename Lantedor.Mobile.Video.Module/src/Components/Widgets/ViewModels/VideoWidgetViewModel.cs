/*
 * Runs a dashboard widget that shows one or more camera tiles and opens a player when its action
 * runs. SetManagedItem creates a fresh tile collection, subscribes to its changes and then calls
 * AddManagedItem, which turns the item into a camera, checks its privileges, builds a tile through
 * the tiles service and appends it. Each change to the collection regroups the tiles into carousel
 * pages of two and passes their video feeds to the shared time-control behavior. The carousel
 * position picks the page whose tiles receive navigation events, and it tells the behavior which
 * page is shown. ExecuteAction opens the multi-video page with a saved playback state when there
 * are several tiles, or opens the single tile's own player when there is one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.MultiVideoFeedBehaviors;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Extensions.Logging;
using Lantedor.Client.Enums;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;

namespace Lantedor.Mobile.Video.Components.Widgets.ViewModels;

public class VideoWidgetViewModel : WidgetViewModel, IMultipleItemsWidgetViewModel
{
    /// <summary>
    /// Page size used by OnCameraTilesChanged; with five tiles, indices 0-1, 2-3 and 4 become three
    /// pages holding 2, 2 and 1 tiles.
    /// </summary>
    private const int CamerasPerPage = 2;

    private readonly INavigationService _navigationService;
    private readonly IPageDialogService _pageDialogService;
    private readonly ITilesService _tilesService;

    /// <summary>
    /// Receives the initial playback state and the feed pages, and supplies the state saved for the
    /// multi-video page; Destroy disposes it and sets it to null.
    /// </summary>
    private MultiVideoFeedTimeControlBehavior _multiVideoFeedTimeControlBehavior;
    /// <summary>
    /// Index into PagedTiles, read directly by the navigation handlers and the carousel command.
    /// </summary>
    private int _carouselPosition;
    private Icons _headerIcon;
    private ObservableCollection<CameraTileViewModel> _cameraTiles;
    private ObservableCollection<ObservableCollection<CameraTileViewModel>> _pagedTiles;
    private CameraTileViewModel _currentTile;
    private bool _isCompact;
    private bool _hasInsufficientPrivileges;
    private bool _isPtz;
    /// <summary>
    /// Privileges from the latest SetManagedItem or AddManagedItem call, passed on to the
    /// multi-video page.
    /// </summary>
    private IEntitiesPrivileges _entitiesPrivileges;
    
    public int CarouselPosition
    {
        get => _carouselPosition;
        set => SetProperty(ref _carouselPosition, value);
    }
    
    public Icons HeaderIcon
    {
        get => _headerIcon;
        set => SetProperty(ref _headerIcon, value);
    }

    /// <summary>
    /// Enabled only when at least one tile exists and the last privilege check did not deny access.
    /// </summary>
    public override bool CanExecuteAction => ItemsCount > 0 && !HasInsufficientPrivileges;

    public ObservableCollection<CameraTileViewModel> CameraTiles
    {
        get => _cameraTiles;
        set => SetProperty(ref _cameraTiles, value);
    }

    public ObservableCollection<ObservableCollection<CameraTileViewModel>> PagedTiles
    {
        get => _pagedTiles;
        set => SetProperty(ref _pagedTiles, value);
    }

    public CameraTileViewModel CurrentCameraTile
    {
        get => _currentTile;
        set => SetProperty(ref _currentTile, value);
    }

    public bool IsCompact
    {
        get => _isCompact;
        set => SetProperty(ref _isCompact, value);
    }

    /// <summary>
    /// Computed from ItemsCount, so no change notification fires by itself; AddManagedItem raises
    /// it after each new tile.
    /// </summary>
    public bool HasMultipleCameras => ItemsCount > 1;

    public bool IsPtz
    {
        get => _isPtz;
        set
        {
            SetProperty(ref _isPtz, value);
            // Recomputed on every set; the multi-tile icon takes priority over the PTZ icon once
            // there is more than one camera.
            HeaderIcon = HasMultipleCameras ? Icons.MultiTile : IsPtz ? Icons.CameraPtz : Icons.Camera;
        }
    }

    /// <summary>
    /// Zero until SetManagedItem creates the collection.
    /// </summary>
    public int ItemsCount => CameraTiles?.Count ?? 0;

    /// <summary>
    /// With three tiles this gives "3 " followed by the localized items string; with zero or one
    /// tile it is null.
    /// </summary>
    public string AdditionalHeader => HasMultipleCameras ? $"{ItemsCount} {ResourcesProvider.GetString("STR_ITEMS")}" : null;

    public IActionCommand CarouselPageChangedCommand { get; }

    public IAsyncCommand ViewAllCommand { get; }

    public bool HasInsufficientPrivileges
    {
        get => _hasInsufficientPrivileges;
        set => SetProperty(ref _hasInsufficientPrivileges, value);
    }

    public VideoWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        INavigationService navigationService,
        ITilesService tilesService,
        IPageDialogService pageDialogService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        ILogger<VideoWidgetViewModel> logger,
        MultiVideoFeedTimeControlBehavior multiVideoFeedTimeControlBehavior,
        ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _navigationService = navigationService;
        _pageDialogService = pageDialogService;
        _tilesService = tilesService;
        _multiVideoFeedTimeControlBehavior = multiVideoFeedTimeControlBehavior;
        CarouselPageChangedCommand = commandBuilder.Build(CarouselPageChangedCommandExecute);
        ViewAllCommand = commandBuilder.ThatPreventsMultipleExecutions().Build(OnCommandLaunchMultiTiles);
    }

    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();

        // Guards against a stale carousel index. Only the tiles on the visible page are told, and
        // their calls are not awaited.
        if (PagedTiles == null || _carouselPosition >= PagedTiles.Count) return;
        PagedTiles[_carouselPosition].ForEach(cam => cam.OnNavigatedFrom().FireAndForget());
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        if (PagedTiles == null || _carouselPosition >= PagedTiles.Count) return;
        PagedTiles[_carouselPosition].ForEach(cam => cam.OnNavigatedTo(parameters).FireAndForget());
    }

    /// <summary>
    /// Adds one camera to an existing widget; CameraTiles must already have been created by
    /// SetManagedItem, because it is used below without a null check.
    /// </summary>
    public async Task AddManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        _entitiesPrivileges = entitiesPrivileges;
        // A VideoWidgetData is unwrapped to its Camera by the override of ExtractEntityAsync.
        var camera = await ExtractEntityAsync<ICameraEntity>(managedItem);
        string header = ResourcesProvider.GetString("STR_CAMERAS");
        if (camera != null)
        {
            IsPtz = camera.CameraSubType == "PTZCamera";
            // The check runs only when the privilege set contains this camera; otherwise
            // HasInsufficientPrivileges keeps its previous value.
            if (_entitiesPrivileges?.ContainsEntity(camera) == true)
            {
                var privileges = _entitiesPrivileges.PrivilegeData.FirstOrDefault(x => x.Entity == camera);
                // When privilege data exists and neither of the two privileges is granted, the
                // header shows the camera name with a blocked icon, and the method returns before
                // any tile is built or the closing header logic runs.
                if (privileges != null && !privileges.HasGrantedPrivilege(
                        "{b1e51df7-a180-4cde-90c7-6f925b819838}") &&
                    !privileges.HasGrantedPrivilege("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}"))
                {
                    Header = camera.Name;
                    HeaderIcon = Icons.EyeCancel;
                    HasInsufficientPrivileges = true;
                    return;
                }

                HasInsufficientPrivileges = false;
            }


            // If a tile already displays this camera, no new tile is built; only name visibility,
            // header and icon are refreshed.
            var cameraTile = CameraTiles.FirstOrDefault(cameraTile => cameraTile.IsDisplaying(camera));
            if (cameraTile == null)
            {
                var currentCameraTile = await _tilesService.BuildTileAsync(camera, new CameraTileBuildOptions
                {
                    VideoMonitoringContext = VideoMonitoringContext.Drawer,
                    ShowCameraName = true, // because the header can be the camera name
                    RelatedCameraIdsGetterAsync = () =>
                    {
                        // Runs when the tile asks, so it returns the ids of every camera tile
                        // present at that moment, or an empty set if the collection is gone.
                        var existingCameraIds = CameraTiles?
                            .Where(cameraTile => cameraTile.Entity.Entity is ICameraEntity)
                            .Select(cameraTile => cameraTile.Entity.Entity.Id) ?? new HashSet<Guid>();
                        
                        // Copying into a HashSet collapses duplicate ids and gives the ISet the
                        // callback must return.
                        var relatedCameraIds = new HashSet<Guid>(existingCameraIds);
                        return Task.FromResult<ISet<Guid>>(relatedCameraIds);
                    }
                });
                // A tile built as some other type is not added, but HasMultipleCameras is still
                // raised.
                if (currentCameraTile is CameraTileViewModel cameraTileViewModel)
                {
                    // The tile gets the first privilege entry whose entity it displays, or null
                    // when no privileges were supplied.
                    cameraTileViewModel.Privileges = entitiesPrivileges?.PrivilegeData.FirstOrDefault(entityPrivilegeData => cameraTileViewModel.IsDisplaying(entityPrivilegeData.Entity));
                    cameraTileViewModel.DisableLongPress = true;
                    DateTime? seekTime = null;
                    // Only VideoWidgetData carries a seek time; any other item starts live.
                    if (managedItem is VideoWidgetData videoWidgetData)
                    {
                        seekTime = videoWidgetData.SeekTime;
                    }
                    // Runs before the Add, so it happens only for the first and second tiles
                    // (count 0 and 1).
                    if (CameraTiles.Count < 2)
                    {
                        SetMultiVideoInitialPlaybackStateAsync(seekTime);
                    }
                    // Adding raises CollectionChanged, so PagedTiles and the behavior's feed pages
                    // are rebuilt before this method continues.
                    CameraTiles.Add(cameraTileViewModel);
                    CurrentCameraTile = CameraTiles.FirstOrDefault();
                }

                RaisePropertyChanged(nameof(HasMultipleCameras));
            }

            // Tiles show their camera name only when there are several; with one tile the name
            // goes into the header instead.
            CameraTiles.ToList().ForEach(cam => cam.ShowCameraName = HasMultipleCameras);
            if (!HasMultipleCameras)
            {
                header = camera.Name;
            }
        }

        // Same rule as the IsPtz setter, applied again because the tile count may have changed.
        HeaderIcon = HasMultipleCameras ? Icons.MultiTile : IsPtz ? Icons.CameraPtz : Icons.Camera;
        Header = header;
    }

    /// <summary>
    /// Extraction failures are logged, naming the item only if it is an IEntity, and count as not
    /// contained, so this returns false instead of throwing.
    /// </summary>
    public async Task<bool> Contains(object item)
    {
        bool containsCamera = false;
        ICameraEntity camera = null;
        try
        {
            camera = await ExtractEntityAsync<ICameraEntity>(item);
        }
        catch (Exception e)
        {
            var entity = item as IEntity;
            Logger.LogError(e, $"Error while retrieving camera {entity?.Name} ({entity?.Id})");
        }

        if (camera != null)
        {
            containsCamera = CameraTiles.Any(cameraTile => cameraTile.IsDisplaying(camera));
        }

        return containsCamera;
    }

    public override bool ExecuteAction()
    {
        // The base result is kept unless the action can run; in that case the result is true at
        // once, and the launch continues without being awaited, with any exceptions logged.
        var hasExecuted = base.ExecuteAction();
        
        if (CanExecuteAction)
        {
            if (HasMultipleCameras)
            {
                LaunchMultiTilesAsync().OnException(e =>
                    {
                        Logger?.LogError(e, "An exception has occurred while launching multi tiles");
                    })
                    .FireAndForget();
                hasExecuted = true;
            }
            else
            {
                LaunchVideoPlayerAsync()
                    .OnException(e => { Logger?.LogError(e, "An exception has occurred while launching video player"); })
                    .FireAndForget();
                hasExecuted = true;
            }
        }

        return hasExecuted;
    }

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        // Subwidgets are compact and hide the header.
        IsCompact = Context.IsSubwidget;
        IsHeaderVisible = !IsCompact;
        _entitiesPrivileges = entitiesPrivileges;
        // Each call replaces the collection and subscribes before adding, so that the first tile
        // already produces pages.
        CameraTiles = new ObservableCollection<CameraTileViewModel>();
        CameraTiles.CollectionChanged += OnCameraTilesChanged;
        await AddManagedItem(managedItem, entitiesPrivileges);
        await base.SetManagedItem(managedItem, entitiesPrivileges);
    }

    private void CarouselPageChangedCommandExecute()
    {
        // Does nothing until pages exist; otherwise it hands the carousel-bound position to the
        // behavior as the current page.
        if (PagedTiles == null || PagedTiles.Count == 0) return;
        _multiVideoFeedTimeControlBehavior.CurrentPage = _carouselPosition;
    }

    private void OnCameraTilesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Rebuilds every page on each change: element i goes to page i / 2. A new PagedTiles
        // instance is assigned, which raises its change notification.
        var paged = CameraTiles
            .Select((x, i) => new { x, i })
            .GroupBy(xi => xi.i / CamerasPerPage, xi => xi.x)
            .Select(g => new ObservableCollection<CameraTileViewModel>(g));
        PagedTiles = new ObservableCollection<ObservableCollection<CameraTileViewModel>>(paged);
        UpdateInitialVideoFeedPages();
    }

    private async Task LaunchMultiTilesAsync()
    {
        var entities = CameraTiles.Select(cameraTile => cameraTile.Entity.Entity).ToList();
        var videoPlaybackState = new VideoPlaybackState();
        // Snapshot of the shared behavior's current playback, so the multi-video page can carry on
        // from it.
        videoPlaybackState.SaveFrom(_multiVideoFeedTimeControlBehavior);
        var multiTilePageParameters = new MultiVideoPlayerParameters
        {
            Entities = entities,
            VideoPlaybackState = videoPlaybackState,
            ShowEntityName = true,
            Privileges = _entitiesPrivileges,
        };

        await _navigationService.NavigateAsync(Pages.Pages.MultiVideoPlayer.Id, multiTilePageParameters,
            addToNavigationStack: true);
    }

    private async Task LaunchVideoPlayerAsync()
    {
        try
        {
            // With no current tile the awaited expression is null, which throws a
            // NullReferenceException that the catch below logs.
            await CurrentCameraTile?.ShowPlayerAsync();
        }
        catch (Exception exc)
        {
            Logger.LogError(exc, $"An exception has occurred while launching video player from VideoWidget");
        }
    }

    /// <summary>
    /// Only VideoWidgetData is unwrapped to its Camera; every other value goes to the base
    /// unchanged.
    /// </summary>
    protected override Task<T> ExtractEntityAsync<T>(object value)
    {
        if (value is VideoWidgetData videoWidgetData)
        {
            return base.ExtractEntityAsync<T>(videoWidgetData.Camera);
        }
        return base.ExtractEntityAsync<T>(value);
    }

    private void SetMultiVideoInitialPlaybackStateAsync(DateTime? time)
    {
        // A null time means live playback; otherwise playback starts at the given time. In both
        // cases playback starts playing.
        var isLive = time == null;

        var state = new VideoPlaybackState
        {
            IsPlaying = true,
            IsLive = isLive,
        };

        if (!isLive)
        {
            state.Time= time.Value;
        }
        _multiVideoFeedTimeControlBehavior.SetInitialPlaybackState(state);
    }
    
    /// <summary>
    /// Turns each page of tiles into a list of their feeds, in the same order, after every
    /// collection change.
    /// </summary>
    private void UpdateInitialVideoFeedPages()
    {
        var list = new List<IList<IVideoFeed>>();
        foreach (var page in PagedTiles)
        {
            var pageVideoFeeds = page.Select(camera => camera.VideoFeed).ToList();
            list.Add(pageVideoFeeds);
        }
        
        _multiVideoFeedTimeControlBehavior.SetInitialVideoFeedPages(list.ToList());
    }
    

    /// <summary>
    /// Command path; unlike ExecuteAction, it also shows an error alert when navigation fails.
    /// </summary>
    private async Task OnCommandLaunchMultiTiles()
    {
        try
        {
            await LaunchMultiTilesAsync();
        }
        catch (Exception e)
        {
            Logger?.LogError(e, "An error has occurred while launching multi tiles");
            await _pageDialogService.DisplayAlertAsync(
                ResourcesProvider.GetString("STR_ERROR"),
                ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"),
                ResourcesProvider.GetString("STR_OK"));
        }
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                // The null-conditional call together with setting the field to null means a
                // repeated Destroy skips Dispose.
                _multiVideoFeedTimeControlBehavior?.Dispose();
                _multiVideoFeedTimeControlBehavior = null;
                if (CameraTiles != null)
                {
                    foreach (var cameraTile in CameraTiles)
                    {
                        // Tiles are destroyed before the handler is removed; Clear runs after
                        // unsubscribing, so it does not trigger a regroup.
                        cameraTile.Destroy();
                    }

                    CameraTiles.CollectionChanged -= OnCameraTilesChanged;
                    _cameraTiles.Clear();
                    _cameraTiles = null;
                    _pagedTiles = null;
                }
            }
        }
        finally
        {
            // Runs in finally, so base teardown happens even if destroying tiles throws.
            base.Destroy(destroying);
        }
    }
}
