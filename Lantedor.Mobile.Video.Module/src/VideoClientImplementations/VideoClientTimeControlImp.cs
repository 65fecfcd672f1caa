using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Microsoft.Maui.Controls;

using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Video.Extensions;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

internal class VideoClientTimeControlImp : VideoClientImpBase, IVideoClientTimeControlImp
{
    #region Fields

    private VideoPlaybackState _videoPlaybackState = new VideoPlaybackState();

    private IDisposable? _stateAndStreamingStatusObservableSubscription;

    private VideoStreamingError _lastStreamingStatusError;

    private bool _hasBeenLoadingForSeeking;
    private bool _resumeCalledAfterSeeking;

    private bool _isAskingForLive = false;
    private bool _isSeeking = false;
    private bool _isPaused;
    private bool _isAsleep = true;

    private DateTime _seekDateTime;
    private bool _canPlayLive;
    private bool _canPlayback;

    #endregion Fields

    #region Properties

    /// <summary>
    /// This is set to true when calling PlayLive() and set to false when event videoClient.StreamInstance.GenerationChanged is raised.
    /// TimeChanged event uses this field to determine whether to raise the event or not.
    /// This way of doing things is necessary since PlayLive is asynchronous and each implementation can have delays before actually playing live.
    /// </summary>
    private bool IsAskingForLive
    {
        get => _isAskingForLive;
        set
        {
            if (_isAskingForLive != value)
            {
                _isAskingForLive = value;

                IsAskingForLiveChanged();
            }
        }
    }

    /// <summary>
    /// This is set to true when we call Seek() and set to false when the resulting generation change occurs.
    /// TimeChanged event and Time use _seekDateTime field when this is true.
    /// This way of doing things is necessary since Seek is asynchronous so IVideoClient.CurrentTime can have a past value for a while after the call to Seek.
    /// </summary>
    private bool IsSeeking
    {
        get => _isSeeking;
        set
        {
            if (_isSeeking != value)
            {
                _isSeeking = value;

                IsSeekingChanged();
            }
        }
    }

    private bool IsPaused
    {
        get => _isPaused;
        set
        {
            if (_isPaused != value)
            {
                _isPaused = value;

                IsPausedChanged();
            }
        }
    }

    private Guid CameraId => VideoClient?.CameraId ?? Guid.Empty;

    private bool CanPlayVideo => _canPlayLive || _canPlayback;

    /// <summary>
    /// With no client, the saved IsPlaying flag stands in for both loading and playing.
    /// </summary>
    private bool VideoClientIsLoading => (VideoClient?.State.IsLoading() ?? _videoPlaybackState.IsPlaying) ||
                                         (VideoClient?.Info?.StreamingStatus.IsLoading() ?? _videoPlaybackState.IsPlaying);
    private bool VideoClientIsPlaying => (VideoClient?.State.IsPlaying() ?? _videoPlaybackState.IsPlaying) ||
                                         (VideoClient?.Info?.StreamingStatus.IsPlaying() ?? _videoPlaybackState.IsPlaying);

    /// <summary>
    /// In milliseconds; 5000 is used when there is no client.
    /// </summary>
    private double LiveTolerance => VideoClient?.LiveTolerance ?? 5000d;

    /// <summary>
    /// The seek target wins while seeking; a saved time is used when there is no client, its time
    /// is unset, or playback has failed.
    /// </summary>
    public DateTime Time => IsSeeking ? _seekDateTime : VideoClient is not null && VideoClient.CurrentTime != DateTime.MinValue && !HasPlaybackError ? VideoClient.CurrentTime : _videoPlaybackState.Time;

    /// <summary>
    /// An error is hidden while paused, so a paused video never shows as failed.
    /// </summary>
    public bool HasPlaybackError => VideoClient?.Info?.StreamingStatus.IsError() is true || VideoClient?.State.IsError() is true ? !IsPaused : false;

    public bool IsLive => (IsAskingForLive || (VideoClient?.IsLive ?? _videoPlaybackState.IsLive)) && !IsSeeking;
    public bool IsLoading => !HasPlaybackError && (VideoClientIsLoading || IsSeeking || IsAskingForLive) && !IsPaused && !IsPlaying;
    public bool IsPlaying => !HasPlaybackError && VideoClientIsPlaying && !IsPaused;

    public bool CanPlayLive
    {
        get => _canPlayLive;

        private set
        {
            _canPlayLive = value;
            CanPlayLiveSet?.Invoke(this, _canPlayLive);
        }
    }

    public bool CanPlayback
    {
        get => _canPlayback;

        private set
        {
            _canPlayback = value;
            CanPlaybackSet?.Invoke(this, _canPlayback);
        }
    }

    public bool IsAsleep
    {
        get => _isAsleep;

        private set
        {
            if (_isAsleep == value) return;

            OnIsAsleepChanged(value, true);
        }
    }
    #endregion Properties

    #region Events

    public new event EventHandler<IsAsleepChangedEventArgs>? IsAsleepChanged;
    public new event EventHandler<bool>? IsLiveChanged;
    public new event EventHandler<bool>? IsLoadingChanged;
    public new event EventHandler<bool>? IsPlayingChanged;
    public new event EventHandler<DateTime>? TimeChanged;

    public event EventHandler<bool>? CanPlayLiveSet;
    public event EventHandler<bool>? CanPlaybackSet;
    public event EventHandler<VideoStreamingError>? PlaybackErrorReceived;
    #endregion Events

    #region Constructors

    public VideoClientTimeControlImp(IEventAggregator eventAggregator) : base(eventAggregator)
    {
    }

    #endregion Constructors

    #region Public Methods

    public async Task Pause()
    {
        if (IsPaused) return;

        IsPaused = true;

        IsAskingForLive = false;

        await ExecuteVideoClientTaskAsync(PauseInternal);
    }

    public async Task PlayLive()
    {
        if (CanPlayLive)
        {
            IsPaused = false;
            IsAskingForLive = true;
            IsSeeking = false;

            await ExecutePlayerCommand(PlayLiveInternal);
        }
        // If not able to play live but able to playback, calculate the time to play instead
        else if (CanPlayback)
        {
            await Seek(DateTime.UtcNow.AddSeconds(-10));
            await Resume();
        }
    }

    public async Task Resume()
    {
        if (CanPlayback)
        {
            IsPaused = false;

            await ExecutePlayerCommand(ResumeInternal);
            // Marks that playback was resumed after a seek, which UpdateIsSeeking needs before it
            // clears IsSeeking.
            if (IsSeeking) _resumeCalledAfterSeeking = true;
        }
    }

    public async Task Seek(DateTime dateTime)
    {
        // With the default tolerance of 5000 ms, a seek to four seconds ago counts as live and is
        // sent to PlayLive.
        var isSeekingToCloseToLive = (DateTime.UtcNow - dateTime).TotalMilliseconds < LiveTolerance;
        var isSeekingInTheFuture = dateTime > DateTime.UtcNow;

        // Already live: a seek to the future or near-live time would change nothing, so it is
        // ignored.
        if (IsLive && (isSeekingInTheFuture || isSeekingToCloseToLive))
        {
            return;
        }

        if (isSeekingInTheFuture || isSeekingToCloseToLive || (!CanPlayback && CanPlayLive))
        {
            await PlayLive();

            Application.Current.Trace("Debug", $"Seeked too close to live for camera {CameraId}", $"Seek time: {dateTime} {Environment.NewLine}Current time: {DateTime.UtcNow} {Environment.NewLine}Generation: {VideoClient?.StreamInstance?.Generation} {Environment.NewLine}Play speed: {VideoClient?.Info?.PlaySpeed}", this);
        }
        else if (CanPlayback)
        {
            IsAskingForLive = false;

            // Set before IsSeeking so that Time and the TimeChanged raised by IsSeekingChanged
            // report the target time and not the player's old position.
            _seekDateTime = dateTime;
            IsSeeking = true;

            await ExecutePlayerCommand(() => SeekInternal(dateTime));

            // A seek keeps the paused state; only unpaused playback resumes after it.
            if (!IsPaused)
                await Resume();
        }
    }

    public void SetPlayingCapabilities(bool canPlayLive, bool canPlayback, bool awakenIfVideoCanBePlayed = true)
    {
        CanPlayback = canPlayback;
        CanPlayLive = canPlayLive;

        if (awakenIfVideoCanBePlayed)
        {
            // Without awakenIfVideoCanBePlayed, capabilities change but sleep state is left alone.
            IsAsleep = !CanPlayVideo;
        }
    }

    public void SetInitialPlaybackState(VideoPlaybackState state)
    {
        if (state is null) return;

        _videoPlaybackState = state;

        IsAskingForLive = _videoPlaybackState.IsLive;
        IsPaused = !_videoPlaybackState.IsPlaying;
        _seekDateTime = _videoPlaybackState.Time;
        // A restored state that is neither live nor paused is treated as seeking, so Time reports
        // the saved time until the player catches up.
        IsSeeking = !IsAskingForLive && !IsPaused;

        // When asleep, the restore waits for the wake-up in OnIsAsleepChanged.
        if (!IsAsleep)
            RestorePlaybackStateAsync().OnException(exc =>
            {
                Application.Current.Trace("Exception while trying to restore playback state from initial playback state", exc);
            }).FireAndForget();
    }

    #endregion Public Methods

    #region Protected Methods

    protected override void SubscribeToVideoClient(IVideoClient videoClient)
    {
        base.SubscribeToVideoClient(videoClient);

        if (CanPlayVideo)
        {
            // Wakes without raising IsAsleepChanged, which restores the saved playback on the new
            // client.
            OnIsAsleepChanged(false, false);
        }

        videoClient.CurrentTimeChanged += OnCurrentTimeChanged;

        _stateAndStreamingStatusObservableSubscription = Observable.Merge(
            Observable.FromEventPattern(handler => videoClient.StateChanged += handler, handler => videoClient.StateChanged -= handler),
            Observable.FromEventPattern(handler => videoClient.StreamingStatusChanged += handler, handler => videoClient.StreamingStatusChanged -= handler))
            .Do(args =>
            {
                TriggerPlayingStateChanged();
                UpdateIsSeeking();
                ProcessVideoClientErrorState();
            }).Subscribe();

        // Workaround for IsLoading doing IsLoading to true and LoadingCompleted to false when a player created with a video URL is not quite ready to start playing
        // See ControlDataItemView in Mobile.Windows.Camera :
        // IsLoading.Subscribe(isLoading => IsBusyIndicatorVisible = isLoading && !_player.IsLoadingCompleted && !_player.HasErrors);
        IsLoadingChanged?.Invoke(this, IsLoading);
    }

    protected override void OnVideoClientModeChanged()
    {
        base.OnVideoClientModeChanged();
        IsLiveChanged?.Invoke(this, IsLive);
    }

    // 2 cases to handle : 
    // Play/Pause
    // Disconnect from camera
    protected override void UnsubscribeFromVideoClient(IVideoClient videoClient)
    {
        base.UnsubscribeFromVideoClient(videoClient);

        videoClient.CurrentTimeChanged -= OnCurrentTimeChanged;

        _lastStreamingStatusError = VideoStreamingError.None;

        _stateAndStreamingStatusObservableSubscription?.Dispose();
        _stateAndStreamingStatusObservableSubscription = null;

        if (!IsAsleep && CanPlayVideo)
        {
            // Writes the field directly so no Pause or event is triggered from the setter; the
            // state is saved first so it can be restored on the next subscribe.
            _isAsleep = true;
            _videoPlaybackState.SaveFrom(this);
        }

        // If we disconnect while playing i.e. VideoClient.StreamInstance is not null, 
        // the video will still be playing and this will continue to appear as a performance/resource consumption issue to the user.
        //  We will check if player is playing by checking if VideoClient.StreamInstance is null
        if (videoClient.StreamInstance is not null && !IsDisposed)
        {
            Pause()
              .OnException(exc =>
               {
                   Application.Current.Trace("Exception while trying to pause on unsubscribe", exc);
               })
              .FireAndForget();
        }

        // Workaround for IsLoading doing IsLoading to true and LoadingCompleted to false when a player created with a video URL is not quite ready to start playing
        // See ControlDataItemView in Mobile.Windows.Camera :
        // IsLoading.Subscribe(isLoading => IsBusyIndicatorVisible = isLoading && !_player.IsLoadingCompleted && !_player.HasErrors);
        IsLoadingChanged?.Invoke(this, IsLoading);
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            _stateAndStreamingStatusObservableSubscription?.Dispose();
            _stateAndStreamingStatusObservableSubscription = null;

            _isAsleep = true;
        }

        base.Dispose(isDisposing);
    }
    #endregion Protected Methods

    #region Private Methods

    private async Task RestorePlaybackStateAsync()
    {
        if (!CanPlayVideo) return;

        // A saved live state that was paused is not restored at all.
        if (_videoPlaybackState.IsLive && _videoPlaybackState.IsPlaying)
        {
            await PlayLive();
        }
        else if (!_videoPlaybackState.IsLive)
        {
            await Seek(_videoPlaybackState.Time);
            if (_videoPlaybackState.IsPlaying)
            {
                await Resume();
            }
            else
            {
                await Pause();
            }
        }
    }

    private async Task PauseInternal()
    {
        var cameraIdOnPause = VideoClient?.CameraId;
        if (VideoClient is not null)
        {
            await VideoClient.PauseAsync();
        }

        Application.Current.Trace("Debug", $"Paused video for camera {cameraIdOnPause}", string.Empty, this);
    }

    private async Task PlayLiveInternal()
    {
        if (VideoClient is not null)
        {
            await VideoClient.PlayLiveAsync();
        }

        Application.Current.Trace("Debug", $"Playing live for camera {CameraId}", string.Empty, this);
    }

    private async Task ResumeInternal()
    {
        if (VideoClient is not null)
        {
            await VideoClient.ResumeAsync();
        }

        Application.Current.Trace("Debug", $"Resume camera {CameraId}", string.Empty, this);
    }

    private async Task SeekInternal(DateTime dateTime)
    {
        if (VideoClient is not null)
        {
            await VideoClient.SeekAsync(dateTime, null, null);
        }

        Application.Current.Trace("Debug", $"Seeked in playback for camera {CameraId}", $"Seek time: {dateTime} {Environment.NewLine}Generation: {VideoClient?.StreamInstance?.Generation} {Environment.NewLine}Play speed: {VideoClient?.Info?.PlaySpeed}", this);
    }

    // Generic Player command used to decouple asleep logic
    private async Task ExecutePlayerCommand(Func<Task> playerCommand)
    {
        // Commands can be null if the video is asleep
        if (IsAsleep) return;

        try
        {
            await ExecuteVideoClientTaskAsync(playerCommand);
        }
        catch (Exception exc)
        {
            TraceError(exc, "Information", "An exception occurred while executing player command");
        }
    }

    // Event handlers
    private void OnCurrentTimeChanged(object? sender, EventArgs e)
    {
        // Workaround : players do not change the value of IsLive properly when playing live
        // We therefore set it forcefuly
        if (IsAskingForLive && VideoClient.IsLive)
        {
            IsAskingForLive = false;
        }

        // Keeps the saved state current so a later sleep or unsubscribe restores this position.
        _videoPlaybackState.Time = Time;

        UpdateIsSeeking();

        TimeChanged?.Invoke(this, Time);
    }

    private void OnIsAsleepChanged(bool isAsleep, bool triggerEvent = true)
    {
        // Set before Pause and RestorePlaybackStateAsync run, since ExecutePlayerCommand checks
        // IsAsleep; Pause runs through ExecuteVideoClientTaskAsync directly so it still runs while
        // asleep.
        _isAsleep = isAsleep;
        if (isAsleep)
        {
            // Saved before pausing so the stored state keeps whether video was playing.
            _videoPlaybackState.SaveFrom(this);
            Pause()
                .OnException(exc =>
                 {
                     Application.Current.Trace("Exception while trying to pause on SetAsleep", exc);
                 })
                .FireAndForget();
        }
        else
        {
            RestorePlaybackStateAsync().OnException(exc =>
            {
                Application.Current.Trace("Exception while trying to restore playback state from is asleep", exc);
            }).FireAndForget();
        }

        if (triggerEvent) IsAsleepChanged?.Invoke(this, new IsAsleepChangedEventArgs(isAsleep, _videoPlaybackState));
    }

    // Triggers event when property is changed
    // We use BeginInvokeOnMainThread to make sure the event is not triggered twice
    // The event would be triggered twice if we triggered the event immediately
    // in a big number of cases.
    // (See private methods UpdateIsSeeking, TriggerPlayingStateChanged and ProcessVideoClientErrorState)
    private void IsAskingForLiveChanged()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            if (IsDisposed) return;

            IsLiveChanged?.Invoke(this, IsLive);
            IsLoadingChanged?.Invoke(this, IsLoading);
        });
    }

    private void IsSeekingChanged()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            if (IsDisposed) return;

            TimeChanged?.Invoke(this, Time);
            IsLiveChanged?.Invoke(this, IsLive);
            IsLoadingChanged?.Invoke(this, IsLoading);
        });
    }

    private void IsPausedChanged()
    {
        Device.BeginInvokeOnMainThread(() =>
        {
            if (IsDisposed) return;

            TriggerPlayingStateChanged();
        });
    }

    private void ProcessVideoClientErrorState()
    {
        var playerState = VideoClient?.State;
        // Treated as an error when the player state reports one or equals PlayerState.Error.
        var playerHasError = playerState?.IsError() == true || playerState == Media.Gateway.Client.Common.PlayerState.Error;

        var streamingStatus = VideoClient?.Info?.StreamingStatus;
        if (streamingStatus?.IsError() == true)
        {
            _lastStreamingStatusError = streamingStatus.Value.ToVideoStreamingError();
        }

        var error = VideoStreamingError.None;
        if (playerHasError)
        {
            error = playerState!.Value.ToVideoStreamingError();
        }

        // When the player cannot report why it has an error, use the value stored in _lastStreamingStatusError
        if (playerHasError && error == VideoStreamingError.None)
        {
            error = _lastStreamingStatusError;
        }

        // Raised with VideoStreamingError.None when there is no error, so listeners can clear a
        // shown error; nothing is raised while paused.
        if (!IsPaused)
        {
            PlaybackErrorReceived?.Invoke(this, error);
        }
    }

    private void TriggerPlayingStateChanged()
    {
        IsPlayingChanged?.Invoke(this, IsPlaying);
        IsLoadingChanged?.Invoke(this, IsLoading);
    }

    /// <summary>
    /// Seeking ends only after the player has reported loading at least once and Resume has been
    /// called since; both flags reset once seeking ends.
    /// </summary>
    private void UpdateIsSeeking()
    {
        if (IsSeeking)
        {
            if (_hasBeenLoadingForSeeking)
            {
                IsSeeking = !_resumeCalledAfterSeeking;
            }
            else
            {
                _hasBeenLoadingForSeeking = VideoClientIsLoading;
            }
        }

        if (!IsSeeking)
        {
            _hasBeenLoadingForSeeking = false;
            _resumeCalledAfterSeeking = false;
        }
    }

    private void TraceError(Exception e, string level, string message)
    {
        Application.Current.Trace(level, message, e, this);
    }
    #endregion Private Methods
}
