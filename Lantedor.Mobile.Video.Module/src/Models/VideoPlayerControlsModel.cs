/*
 * Exposes playback controls for a video player by wrapping an IVideoTimeControl attached through
 * SetVideoTimeControl. Pause, resume, live and seek commands are forwarded to that control, and
 * any exception is logged as a warning and not rethrown; with no control attached, the null
 * dereference is caught and logged the same way. Events from the control become property-change
 * notifications, and the event handlers are detached on pause and reattached on resume. Until a
 * control is attached, IsPlaying reads false, Time reads the current UTC time and both capability
 * flags read true.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;

namespace Lantedor.Mobile.Video.Models;

public class VideoPlayerControlsModel : ModelBase, IVideoPlayerControlsModel
{
    public bool CanPlayback
    {
        get => _canPlayback;
        set
        {
            // Equal values return early, so neither the control's CanPlaybackSet event nor
            // RaiseAllProperties raises a redundant notification.
            if (_canPlayback == value)
                return;

            _canPlayback = value;
            RaisePropertyChanged(nameof(CanPlayback));
        }
    }

    public bool CanPlayLive
    {
        get => _canPlayLive;
        set
        {
            if (_canPlayLive == value)
                return;

            _canPlayLive = value;
            RaisePropertyChanged(nameof(CanPlayLive));
        }
    }

    /// <summary>
    /// Cached copy of the control's IsLive, refreshed in SetVideoTimeControl and by IsLiveChanged;
    /// it starts true, so the model reports live before any control is attached.
    /// </summary>
    public bool IsLive { get; private set; } = true;

    public bool IsPlaying
    {
        // Read from the control on every access; the notification that tells bindings to re-read
        // comes from the control's IsPlayingChanged event.
        get => _videoTimeControl?.IsPlaying ?? false;
    }

    public DateTime Time
    {
        get => _videoTimeControl?.Time ?? DateTime.UtcNow;
    }

    public async Task PauseAsync()
    {
        try
        {
            await _videoTimeControl!.Pause();
        }
        catch (Exception exc)
        {
            Application.Current!.Trace(Core.Log.SeverityLevel.Warning, "Exception while pausing in CameraVideoPlayerControlsModel", exc);
        }
    }

    public async Task PlayLiveAsync()
    {
        try
        {
            await _videoTimeControl!.PlayLive();
        }
        catch (Exception exc)
        {
            Application.Current!.Trace(Core.Log.SeverityLevel.Warning, "Exception while playing live in CameraVideoPlayerControlsModel", exc);
        }
    }

    public async Task ResumeAsync()
    {
        try
        {
            await _videoTimeControl!.Resume();
        }
        catch (Exception exc)
        {
            Application.Current!.Trace(Core.Log.SeverityLevel.Warning, "Exception while resuming video in CameraVideoPlayerControlsModel", exc);
        }
    }

    /// <summary>
    /// Seeks relative to the current Time by seekDelta seconds: with Time at 12:00:30 and seekDelta
    /// -10, Abs gives 10 seconds and the target is 12:00:20, while +10 gives 12:00:40.
    /// </summary>
    public async Task SeekAsync(int seekDelta)
    {
        var deltaTimeSpan = TimeSpan.FromSeconds(Math.Abs(seekDelta));
        var seekDateTime = seekDelta < 0 ? Time - deltaTimeSpan : Time + deltaTimeSpan;
        await SeekAsync(seekDateTime);
    }

    public async Task SeekAsync(DateTime seekTime)
    {
        try
        {
            await _videoTimeControl!.Seek(seekTime);
        }
        catch (Exception exc)
        {
            Application.Current!.Trace(Core.Log.SeverityLevel.Warning, "Exception while seeking in CameraVideoPlayerControlsModel", exc);
        }
    }

    /// <summary>
    /// Detaches from the previous control before replacing it, so its events no longer reach this
    /// model; a null argument throws when IsLive is read from it.
    /// </summary>
    public void SetVideoTimeControl(IVideoTimeControl videoTimeControl)
    {
        UnsubscribeVideoTimeControl();

        _videoTimeControl = videoTimeControl;

        SubscribeVideoTimeControl();

        IsLive = _videoTimeControl.IsLive;

        // RaiseAllProperties also pulls the capability flags from the new control, so they do not
        // keep values from the old one.
        RaiseAllProperties();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _videoTimeControl = null;
        }
        base.Dispose(disposing);
    }

    protected override void OnPause()
    {
        base.OnPause();
        // While paused, changes on the control are not forwarded; OnResume reattaches the
        // handlers.
        UnsubscribeVideoTimeControl();
    }

    protected override void OnResume()
    {
        base.OnResume();
        SubscribeVideoTimeControl();
    }

    public override void RaiseAllProperties()
    {
        base.RaiseAllProperties();
        // With no control both flags fall back to true; the setters raise a notification only when
        // the value actually changes.
        CanPlayLive = _videoTimeControl?.CanPlayLive ?? true;
        CanPlayback = _videoTimeControl?.CanPlayback ?? true;
        RaisePropertyChanged(nameof(IsLive));
        RaisePropertyChanged(nameof(IsPlaying));
    }

    private void OnCanPlayLiveSet(object? sender, bool canPlayLive)
    {
        CanPlayLive = canPlayLive;
    }

    private void OnCanPlaybackSet(object? sender, bool canPlayback)
    {
        CanPlayback = canPlayback;
    }

    private void OnIsLiveChanged(object? sender, bool isLive)
    {
        // IsLive has a private auto setter with no change check, so the notification has to be
        // raised here explicitly.
        IsLive = isLive;
        RaisePropertyChanged(nameof(IsLive));
    }

    private void OnIsPlayingChanged(object? sender, bool isPlaying)
    {
        RaisePropertyChanged(nameof(IsPlaying));
    }

    private void OnTimeChanged(object? sender, DateTime time)
    {
        RaisePropertyChanged(nameof(Time));
    }

    /// <summary>
    /// Subscribe and Unsubscribe handle the same five events; keep both lists matched so no handler
    /// stays attached to an old control.
    /// </summary>
    private void SubscribeVideoTimeControl()
    {
        if (_videoTimeControl is not null)
        {
            _videoTimeControl.TimeChanged += OnTimeChanged;
            _videoTimeControl.IsPlayingChanged += OnIsPlayingChanged;
            _videoTimeControl.IsLiveChanged += OnIsLiveChanged;
            _videoTimeControl.CanPlaybackSet += OnCanPlaybackSet;
            _videoTimeControl.CanPlayLiveSet += OnCanPlayLiveSet;
        }
    }

    private void UnsubscribeVideoTimeControl()
    {
        if (_videoTimeControl is not null)
        {
            _videoTimeControl.TimeChanged -= OnTimeChanged;
            _videoTimeControl.IsPlayingChanged -= OnIsPlayingChanged;
            _videoTimeControl.IsLiveChanged -= OnIsLiveChanged;
            _videoTimeControl.CanPlaybackSet -= OnCanPlaybackSet;
            _videoTimeControl.CanPlayLiveSet -= OnCanPlayLiveSet;
        }
    }

    private IVideoTimeControl? _videoTimeControl;
    private bool _canPlayback = true;
    private bool _canPlayLive = true;
}
