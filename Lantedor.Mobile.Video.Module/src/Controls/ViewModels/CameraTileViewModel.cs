/*
 * Drives one camera tile: it wraps the given entity in a CameraItem, builds a video feed from the
 * build options' monitoring context, and forwards play, seek, pause and resume commands to the
 * tile model, logging failures rather than rethrowing them. Appearing and navigating to the tile
 * both go through DoOnNavigatedTo, which loads the feed's video source and switches the playback
 * controller behavior on; disappearing and navigating away switch it off again. Both paths share
 * one semaphore, so they run one at a time, and each begins an execution scope whose end makes the
 * remaining steps return early. Assigning Player hands the feed to the new player and detaches the
 * old one, and a tap opens the full video player page with the current playback state.
 */
using Lantedor.Mobile.Core.Commands;
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Tiles;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Components;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Core.Navigation;
using NavigationMode = Lantedor.Mobile.Core.Navigation.NavigationMode;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Video.VideoFeedBehaviors;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.Controls.ViewModels;

/// <summary>
/// Represents a camera tile view model.
/// </summary>
public sealed class CameraTileViewModel : EntityTileViewModel, ICameraTileViewModel
{
    private readonly INavigationService _navigationService;
    private readonly IVideoFeedFactory _videoFeedFactory;
    private readonly ICameraTileModel _cameraTileModel;
    private readonly ILogger _logger;
    private readonly IExecutionScopeService _navigationExecutionScopeService;
    /// <summary>
    /// Kept so that a player assigned later gets the same stream info visibility in
    /// OnPlayerChanged.
    /// </summary>
    private bool _showDebug;
    /// <summary>
    /// Combined with the tile model's IsLive in UpdateCanShowTime to decide ShowTime.
    /// </summary>
    private bool _canShowTime;
    /// <summary>
    /// Set by the first DoOnNavigatedTo; DoOnAppearingAsync uses it to choose New for the first
    /// appearance and Regular afterwards.
    /// </summary>
    private bool _hasAppeared;

    private CameraItem _cameraItem;
    /// <summary>
    /// Optional; when it is null, ShowPlayerAsync passes null as the related camera ids.
    /// </summary>
    private Func<Task<ISet<Guid>>> _relatedCameraIdsGetterAsync;

    private bool _showCameraName;

    private IVideoPlayerViewModel _videoPlayerViewModel;
    private bool _showTime;

    /// <summary>
    /// Raised by the long-press command unless DisableLongPress is set.
    /// </summary>
    public EventHandler OnLongPress;

    // Helper property
    private ICameraEntity _cameraEntity => _cameraItem?.Camera;

    /// <summary>
    /// Gets or sets whether the camera name is shown in the video tile.
    /// </summary>
    public bool ShowCameraName
    {
        get => _showCameraName;
        set => SetProperty(ref _showCameraName, value);
    }

    /// <summary>
    /// Gets or set the video feed
    /// </summary>
    public IVideoFeed VideoFeed { get; private set; }

    /// <inheritdoc />
    public override EntityItem Entity => _cameraItem;

    /// <inheritdoc />
    public bool IsRunning => VideoFeed?.IsPlaying ?? false;

    /// <inheritdoc />
    public IVideoPlayerViewModel Player
    {
        get => _videoPlayerViewModel;
        set
        {
            // Get the old video player view model
            IVideoPlayerViewModel oldVideoPlayerViewModel = _videoPlayerViewModel;

            // The previous player is captured before SetProperty overwrites the field, so that
            // OnPlayerChanged can still detach it from the feed.
            SetProperty(ref _videoPlayerViewModel, value, () => OnPlayerChanged(oldVideoPlayerViewModel, value));
        }
    }

    /// <inheritdoc />
    public bool ShowTime
    {
        get => _showTime;
        private set => SetProperty(ref _showTime, value);
    }

    /// <inheritdoc />
    public DateTime CurrentTime => _cameraTileModel.Time;

    /// <inheritdoc />
    public bool DisableLongPress { get; set; }

    /// <inheritdoc />
    public IActionCommand<TouchArgs> LongPressedCommand { get; }

    /// <inheritdoc />
    public ICommand PlayCommand { get; }

    /// <inheritdoc />
    public ICommand SeekCommand { get; }

    /// <inheritdoc />
    public ICommand PauseCommand { get; }

    /// <inheritdoc />
    public ICommand ResumeCommand { get; }

    /// <summary>
    /// Shared by DoOnNavigatedTo and OnNavigatedFrom, and its count of one lets only one of them
    /// run at a time. Destroy disposes it, which is why both Release calls catch
    /// ObjectDisposedException.
    /// </summary>
    private SemaphoreSlim _navigateSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// Constructor
    /// </summary>
    public CameraTileViewModel(IEntity entity,
                               ITileBuildOptions buildOptions,
                               INavigationService navigationService,
                               IVideoFeedFactory videoFeedFactory,
                               ICameraTileModel cameraTileModel,
                               ILogger<CameraTileViewModel> logger,
                               IExecutionScopeService navigationExecutionScopeService,
                               ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        _navigationService = navigationService;
        _videoFeedFactory = videoFeedFactory;
        _logger = logger;
        _navigationExecutionScopeService = navigationExecutionScopeService;

        _cameraTileModel = cameraTileModel;
        // This subscription is removed again in Destroy before the model is disposed.
        _cameraTileModel.PropertyChanged += OnCameraTileModelPropertyChanged;

        // If the entity is not an ICameraEntity, the cast yields null and CameraItem receives
        // null. The item has to be set here, before InitializeVideo reads the camera id from it.
        _cameraItem = new CameraItem(entity as ICameraEntity);
        LongPressedCommand = commandBuilder.Build<TouchArgs>(ExecuteLongPressedCommand);

        //Initialize video playback commands
        PlayCommand = commandBuilder.Build(PlayAsync);
        SeekCommand = commandBuilder.Build<DateTime?>(SeekAsync);
        PauseCommand = commandBuilder.Build(PauseAsync);
        ResumeCommand = commandBuilder.Build(ResumeAsync);

        // Only CameraTileBuildOptions supply the name flag, the monitoring context and the related
        // camera getter. With any other options VideoFeed stays null, which the null checks on
        // VideoFeed elsewhere allow for.
        if (buildOptions is CameraTileBuildOptions cameraTileBuildOptions)
        {
            ShowCameraName = cameraTileBuildOptions.ShowCameraName;
            InitializeVideo(cameraTileBuildOptions.VideoMonitoringContext);
            _relatedCameraIdsGetterAsync = cameraTileBuildOptions.RelatedCameraIdsGetterAsync;
        }
    }

    private void OnCameraTileModelPropertyChanged(object sender, PropertyChangedEventArgs modelArgs)
    {
        switch (modelArgs.PropertyName)
        {
            case nameof(ICameraTileModel.Time):
                // Time updates reach the view only while ShowTime is true.
                if (ShowTime)
                {
                    RaisePropertyChanged(nameof(CurrentTime));
                }
                break;

            case nameof(ICameraTileModel.IsLive):
                // A change between live and playback can switch ShowTime on or off.
                UpdateCanShowTime();
                break;
        }
    }

    /// <inheritdoc />
    public void CanShowTime(bool canShowTime)
    {
        _canShowTime = canShowTime;
        UpdateCanShowTime();
    }

    /// <inheritdoc />
    public void SetDebugVisibility(bool isVisible)
    {
        _showDebug = isVisible;
        // The flag is stored even when there is no player yet, so OnPlayerChanged can apply it
        // later.
        Player?.SetStreamInfoVisibility(_showDebug);
    }

    /// <inheritdoc />
    public bool IsDisplaying(IEntity entity)
        => entity?.Id == _cameraEntity?.Id;

    /// <inheritdoc />
    public async Task PlayAsync()
    {
        try
        {
            await _cameraTileModel.PlayAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An exception occurred while attempting to play video in cameraTile");
        }
    }

    /// <inheritdoc />
    public async Task SeekAsync(DateTime? seekTime)
    {
        try
        {
            // A null seek time means ten seconds before now in UTC; at 12:00:30 UTC the tile seeks
            // to 12:00:20.
            await _cameraTileModel.SeekAsync(seekTime ?? DateTime.UtcNow - TimeSpan.FromSeconds(10));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Exception while seeking in cameraTile");
        }
    }

    /// <inheritdoc />
    public async Task PauseAsync()
    {
        try
        {
            await _cameraTileModel.PauseAsync();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Exception while pausing in cameraTile");
        }
    }

    /// <inheritdoc />
    public async Task ResumeAsync()
    {
        try
        {
            await _cameraTileModel.ResumeAsync();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Exception while resuming in cameraTile");
        }
    }

    protected override async Task TappedAsync()
    {
        try
        {
            // The player page opens before the base tap handling, and if opening it throws, the
            // base handling is skipped and only an error is logged.
            await ShowPlayerAsync();
            await base.TappedAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while opening video player");
        }
    }

    /// <inheritdoc />
    public sealed override Task OnNavigatedTo(NavigationParameters parameters)
    {
        // The scope is begun synchronously and passed in, so DoOnAppearingAsync can reuse the same
        // body with a scope it begins itself.
        IExecutionScope executionScope = _navigationExecutionScopeService.BeginScope();
        return DoOnNavigatedTo(parameters, executionScope);
    }

    private async Task DoOnNavigatedTo(NavigationParameters parameters, IExecutionScope executionScope)
    {
        // A destroyed tile does no navigation work.
        if (IsDestroyed)
        {
            return;
        }

        // Set before waiting on the semaphore, so later appearances use Regular mode even if this
        // run ends early or fails.
        _hasAppeared = true;
        using (executionScope)
        {
            try
            {
                // Waits for any navigation-to or navigation-from that is still running on this
                // tile.
                await _navigateSemaphore.WaitAsync();
                await base.OnNavigatedTo(parameters);

                // HasEnded is checked after each await, so work that has become stale in the
                // meantime stops here.
                if (executionScope.HasEnded)
                {
                    return;
                }
                // The inner try keeps a failed source load down to a warning, so the playback
                // behavior is still activated and the player is still notified.
                try
                {
                    if (VideoFeed != null)
                    {
                        await VideoFeed.LoadVideoSourceAsync(executionScope.CancellationToken);
                        if (executionScope.HasEnded)
                        {
                            return;
                        }
                    }
                }
                catch (Exception exc)
                {
                    _logger.LogWarning(exc, "Exception while trying to load videofeed");
                }

                // OnNavigatedFrom turns this behavior off again.
                VideoFeed?.ActivateBehavior<VideoFeedPlaybackControllerBehavior>(true);

                if (Player != null)
                {
                    await Player.OnNavigatedTo(parameters);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in OnNavigatedTo.");
            }
            finally
            {
                try
                {
#pragma warning disable CA1031

                    // Destroy may already have disposed the semaphore, and the resulting
                    // ObjectDisposedException is swallowed below.
                    _navigateSemaphore.Release();

#pragma warning restore CA1031
                }
                catch (ObjectDisposedException)
                {

                }
            }
        }
    }

    /// <inheritdoc />
    public override async Task OnNavigatedFrom()
    {
        if (IsDestroyed)
        {
            return;
        }

        using IExecutionScope executionScope = _navigationExecutionScopeService.BeginScope();
        try
        {
            // Uses the same semaphore as DoOnNavigatedTo, so the switch-off never runs at the same
            // time as a load.
            await _navigateSemaphore.WaitAsync();
            await base.OnNavigatedFrom();

            if (executionScope.HasEnded)
            {
                return;
            }

            // Undoes the activation done in DoOnNavigatedTo.
            VideoFeed?.ActivateBehavior<VideoFeedPlaybackControllerBehavior>(false);

            if (Player != null)
            {
                await Player.OnNavigatedFrom();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error in OnNavigatedTo.");
        }
        finally
        {
            try
            {
#pragma warning disable CA1031
                
                _navigateSemaphore.Release();
                
#pragma warning restore CA1031
            }
            catch (ObjectDisposedException)
            {

            }
        }
    }

    /// <inheritdoc />
    public async Task ShowPlayerAsync()
    {
        // The feed's current playback state is copied so the player page can continue from it.
        VideoPlaybackState currentPlaybackState = new VideoPlaybackState();
        currentPlaybackState.SaveFrom(VideoFeed);

        // Related camera ids are fetched only when the build options provided a getter.
        VideoPlayerParameters videoPlayerPageParameters = new VideoPlayerParameters(_cameraEntity.Id)
        {
            Privileges = Privileges,
            VideoPlaybackState = currentPlaybackState,
            RelatedCameraIds = _relatedCameraIdsGetterAsync != null ? await _relatedCameraIdsGetterAsync() : null
        };

        await _navigationService.NavigateAsync(Pages.Pages.VideoPlayer.Id, videoPlayerPageParameters, false, true);
    }

    /// <inheritdoc />
    protected override Task DoOnAppearingAsync()
    {
        // The scope is begun on the calling thread, and the navigation work then runs through
        // Task.Run.
        IExecutionScope executionScope = _navigationExecutionScopeService.BeginScope();
        return Task.Run(() =>
        {
            // _hasAppeared is false only until the first DoOnNavigatedTo, so only the first
            // appearance uses NavigationMode.New.
            NavigationParameters parameters = NavigationParameters.CreateFrom(_hasAppeared ? NavigationMode.Regular : NavigationMode.New);
            return DoOnNavigatedTo(parameters, executionScope);
        });
    }

    /// <inheritdoc />
    protected override Task DoOnDisappearingAsync() => OnNavigatedFrom();

    private void InitializeVideo(VideoMonitoringContext monitoringContext)
    {
        // The feed is created for this camera's id and is disposed in Destroy.
        VideoFeed = _videoFeedFactory.Create(_cameraEntity.Id, monitoringContext);
        // Gives the tile model the feed for its time control, which the tile model uses for its
        // time and its playback commands.
        _cameraTileModel.SetVideoTimeControl(VideoFeed);
    }

    private void ExecuteLongPressedCommand(TouchArgs touchArgs)
    {
        if (DisableLongPress)
            return; //kill the command if the action is disabled

        OnLongPress?.Invoke(this, EventArgs.Empty);
    }

    private void OnPlayerChanged(IVideoPlayerViewModel oldVideoPlayerViewModel, IVideoPlayerViewModel newVideoPlayerViewModel)
    {
        // A destroyed tile no longer wires players to its feed.
        if(IsDestroyed)
            return;

        if (oldVideoPlayerViewModel != null)
        {
            ResetPlayer(oldVideoPlayerViewModel);
        }

        if (newVideoPlayerViewModel != null)
        {
            newVideoPlayerViewModel.ThumbnailId = _cameraEntity.ThumbnailId;
            newVideoPlayerViewModel.ThumbnailSourceId = _cameraEntity.Id;

            // The new player renders this tile's feed and takes on the current debug visibility.
            newVideoPlayerViewModel.RenderVideoFeed(VideoFeed);
            newVideoPlayerViewModel.SetStreamInfoVisibility(_showDebug);
        }
    }

    private void UpdateCanShowTime()
    {
        // Time is shown only when allowed and not live; for example, canShowTime true with IsLive
        // true gives false.
        ShowTime = _canShowTime && !_cameraTileModel.IsLive;
    }

    private void ResetPlayer(IVideoPlayerViewModel videoPlayerViewModel)
    {
        // Players that are already destroyed are left alone.
        if (videoPlayerViewModel != null && !videoPlayerViewModel.IsDestroyed)
        {
            videoPlayerViewModel.OnNavigatedFrom();
            // Rendering null detaches the player from this tile's feed.
            videoPlayerViewModel.RenderVideoFeed(null);
        }
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                // After this, _cameraEntity is null, so the steps below must not read the camera.
                _cameraItem = null;
                // Detaches the current player from the feed; the Player property itself keeps its
                // value.
                ResetPlayer(Player);
                _relatedCameraIdsGetterAsync = null;
            
                _cameraTileModel.PropertyChanged -= OnCameraTileModelPropertyChanged;
                _cameraTileModel.Dispose();
                _navigationExecutionScopeService.Dispose();
                _navigateSemaphore.Dispose();
            }
        }
        finally
        {
            // The base destroy runs even if the cleanup above throws, and only after it is the
            // feed disposed and cleared.
            base.Destroy(destroying);

            if (destroying)
            {
                VideoFeed?.Dispose();
                VideoFeed = null;
            }
        }
    }
}
