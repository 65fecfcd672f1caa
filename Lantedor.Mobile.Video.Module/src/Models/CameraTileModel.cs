/*
 * Wraps an IVideoTimeControl that is supplied after construction and exposes its live, playing and
 * time state as bindable properties. Play, pause, resume and seek requests are passed on to that
 * control. Until SetVideoTimeControl is called, the properties report fallback values: live is
 * true, playing is false and time is the current UTC clock. The control's change events become
 * property-change notifications; the handlers are attached only while the model is resumed and are
 * removed on pause or disposal. Exceptions from the control's playback calls are traced as
 * warnings and not rethrown, so callers never see them.
 */
namespace Lantedor.Mobile.Video.Models;

using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using System;
using System.Threading.Tasks;

public class CameraTileModel : ModelBase, ICameraTileModel
{
    /// <summary>
    /// Set by SetVideoTimeControl and cleared on Dispose; every property and playback method reads
    /// through it.
    /// </summary>
    private IVideoTimeControl? _videoTimeControl;

    /// <summary>
    /// <see cref="IVideoTimeControl.IsLive"/> implementation.
    /// </summary>
    public bool IsLive => _videoTimeControl?.IsLive ?? true;

    /// <summary>
    /// <see cref="IVideoTimeControl.IsPlaying"/> implementation.
    /// </summary>
    public bool IsPlaying => _videoTimeControl?.IsPlaying ?? false;

    /// <summary>
    /// <see cref="IVideoTimeControl.Time"/> implementation.
    /// </summary>
    public DateTime Time => _videoTimeControl?.Time ?? DateTime.UtcNow;

    /// <summary>
    /// <see cref="IVideoTimeControl.Pause"/> implementation.
    /// </summary>
    public async Task PauseAsync()
    {
        // Any exception is swallowed after tracing, so awaiting PauseAsync completes normally even
        // when pausing failed.
        try
        {
            await _videoTimeControl?.Pause();
        }
        catch (Exception exc)
        {
            Application.Current.Trace("Warning", "Exception while pausing in CameraTileModel", exc);
        }
    }

    /// <summary>
    /// <see cref="IVideoTimeControl.PlayLive"/> implementation.
    /// </summary>
    public async Task PlayAsync()
    {
        try
        {
            await _videoTimeControl?.PlayLive();
        }
        catch (Exception exc)
        {
            Application.Current.Trace("Warning", "Exception while playing live in CameraTileModel", exc);
        }
    }

    /// <summary>
    /// <see cref="IVideoTimeControl.Resume"/> implementation.
    /// </summary>
    public async Task ResumeAsync()
    {
        try
        {
            await _videoTimeControl?.Resume();
        }
        catch (Exception exc)
        {
            Application.Current.Trace("Warning", "Exception while resuming in CameraTileModel", exc);
        }
    }

    /// <summary>
    /// <see cref="IVideoTimeControl.Seek"/> implementation.
    /// </summary>
    public async Task SeekAsync(DateTime seekTime)
    {
        try
        {
            await _videoTimeControl!.Seek(seekTime);
        }
        catch (Exception exc)
        {
            Application.Current.Trace("Warning", "Exception while seeking in CameraTileModel", exc);
        }
    }

    /// <inheritdoc/>
    public void SetVideoTimeControl(IVideoTimeControl videoTimeControl)
    {
        // Each call adds the three handlers to the given control; OnPause and OnResume later
        // remove and re-add these same handlers.
        _videoTimeControl = videoTimeControl;
        _videoTimeControl.IsLiveChanged += OnIsLiveChanged;
        _videoTimeControl.TimeChanged += OnTimeChanged;
        _videoTimeControl.IsPlayingChanged += OnPlayingChanged;

        // Raising every property lets bound views replace the fallback values with the control's
        // current state at once.
        RaiseAllProperties();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The handlers are removed before the reference is dropped, so the control no longer
            // calls into a disposed model.
            if (_videoTimeControl != null)
            {
                _videoTimeControl.IsLiveChanged -= OnIsLiveChanged;
                _videoTimeControl.TimeChanged -= OnTimeChanged;
                _videoTimeControl.IsPlayingChanged -= OnPlayingChanged;
            }

            _videoTimeControl = null!;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Detaching the handlers stops change notifications while paused, though the getters still
    /// read the control directly.
    /// </summary>
    protected override void OnPause()
    {
        base.OnPause();

        if (_videoTimeControl != null)
        {
            _videoTimeControl.IsLiveChanged -= OnIsLiveChanged;
            _videoTimeControl.TimeChanged -= OnTimeChanged;
            _videoTimeControl.IsPlayingChanged -= OnPlayingChanged;
        }
    }

    /// <summary>
    /// Re-adds the handlers removed in OnPause but raises nothing, so changes made while paused are
    /// not reported until the control's next event or a RaiseAllProperties call.
    /// </summary>
    protected override void OnResume()
    {
        base.OnResume();

        if (_videoTimeControl != null)
        {
            _videoTimeControl.IsLiveChanged += OnIsLiveChanged;
            _videoTimeControl.TimeChanged += OnTimeChanged;
            _videoTimeControl.IsPlayingChanged += OnPlayingChanged;
        }
    }

    /// <summary>
    /// Base properties are raised first, then the three properties that read the control.
    /// </summary>
    public override void RaiseAllProperties()
    {
        base.RaiseAllProperties();
        RaisePropertyChanged(nameof(IsPlaying));
        RaisePropertyChanged(nameof(Time));
        RaisePropertyChanged(nameof(IsLive));
    }

    /// <summary>
    /// The event argument is ignored because the IsPlaying getter reads the value from the control
    /// again.
    /// </summary>
    private void OnPlayingChanged(object? sender, bool isPlaying)
    {
        RaisePropertyChanged(nameof(IsPlaying));
    }

    private void OnTimeChanged(object? sender, DateTime time)
    {
        RaisePropertyChanged(nameof(Time));
    }

    private void OnIsLiveChanged(object? sender, bool isLive)
    {
        RaisePropertyChanged(nameof(IsLive));
    }
}
