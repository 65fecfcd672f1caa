/*
 * Owns at most one local camera track for WebRtc and controls it. Track creation and camera flips
 * both go through CreateCameraTrackAsync. That method disposes the previous track, creates one for
 * the requested side, records the side and raises MediaTrackChanged. Mute and hold are kept as
 * separate flags and combined by UpdateTrackState into the track's Enabled, so video flows only
 * when neither is set. Flipping is allowed only when both front and back tracks can be provided.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Camera;

public class WebRtcCameraService : IWebRtcCameraControllerService
{
    private IWebRtcDisposableTrack? _webRtcDisposableTrack;
    private IWebRtcCameraTrackCreatorService _webRtcCameraTrackCreatorService;
    /// <summary>
    /// Holds the enum default until a track is first created, so a flip before that toggles from
    /// the default value.
    /// </summary>
    private CameraSide _currentCameraSide;
    private ILogger<IWebRtcCameraControllerService> _logger;

    public event EventHandler<IMediaStreamTrack>? MediaTrackChanged;
    public bool IsCameraFlipSupported { get; private set; }
    public bool IsMuted { get; private set; }
    public bool IsHeld { get; private set; }

    public WebRtcCameraService(IWebRtcCameraTrackCreatorService webRtcCameraTrackCreatorService, ILogger<IWebRtcCameraControllerService> logger)
    {
        _webRtcCameraTrackCreatorService = webRtcCameraTrackCreatorService;
        // Computed once, at construction.
        IsCameraFlipSupported = _webRtcCameraTrackCreatorService.CanProvideFrontCameraTrack() && _webRtcCameraTrackCreatorService.CanProvideBackCameraTrack();
        _logger = logger;
    }

    /// <summary>
    /// Clearing the field makes TryGetCameraTrack return false, and makes mute and hold calls log
    /// and return.
    /// </summary>
    public void DisposeWebRtcTrack()
    {
        _webRtcDisposableTrack?.Dispose();
        _webRtcDisposableTrack = null;
    }

    public bool TryGetCameraTrack(out IMediaStreamTrack? mediaTrack)
    {
        mediaTrack = _webRtcDisposableTrack?.MediaStreamTrack;
        return mediaTrack != null;
    }

    /// <summary>
    /// A side that cannot be provided gives a failure result without an exception. Permission
    /// errors become SpecificPermissionNotGrantedException, and any other error becomes
    /// SpecificPeripheralException; these are the two types Call.TryLaunchAsync lets through
    /// instead of logging.
    /// </summary>
    public async Task<Result<IMediaStreamTrack>> TryCreateCameraTrackAsync(CameraSide cameraSide)
    {
        try
        {
            if (CanProvideCameraTrackFrom(cameraSide) == true)
            {
                var mediaTrack = await CreateCameraTrackAsync(cameraSide);
                // A newly created track always starts unmuted and unheld. CreateCameraTrackAsync
                // applied the old flags, so UpdateTrackState reapplies the state after the reset.
                IsMuted = false;
                IsHeld = false;
                UpdateTrackState();
                return Result<IMediaStreamTrack>.CreateSuccess(mediaTrack);
            }
        }
        catch (PermissionNotGrantedException permissionEx)
        {
            _logger.LogError(permissionEx, "An error occured when trying to create cameraTrack");
            throw new SpecificPermissionNotGrantedException("Permission to use camera is denied.", Permission.Camera);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error occured when trying to create cameraTrack");
            throw new SpecificPeripheralException($"An error occured when trying to create cameraTrack", PeripheralType.Camera);
        }

        return Result<IMediaStreamTrack>.CreateFailure();
    }

    /// <summary>
    /// Unlike TryCreateCameraTrackAsync, this keeps the current mute and hold flags, and exceptions
    /// are not wrapped. Example: with the back camera current, a front track replaces it.
    /// </summary>
    public Task FlipCameraAsync()
    {
        if (IsCameraFlipSupported == false)
        {
            return Task.CompletedTask;
        }
        
        var cameraSide = _currentCameraSide switch
        {
            CameraSide.Front => CameraSide.Back,
            CameraSide.Back => CameraSide.Front,
            _ => throw new NotImplementedException()
        };
        
        return CreateCameraTrackAsync(cameraSide);
    }

    public void MuteTrack(bool shouldMute)
    {
        if (_webRtcDisposableTrack == null)
        {
            _logger.LogError($"Cannot {(shouldMute ? "mute" : "unmute")} track, track is null.");
            return;
        }

        // The flag changes only when a track exists; otherwise the call is logged and ignored.
        IsMuted = shouldMute;
        // Both mute and hold flags are applied through UpdateTrackState, as in HoldTrack.
        UpdateTrackState();
    }

    public void HoldTrack(bool shouldHold)
    {
        if (_webRtcDisposableTrack == null)
        {
            _logger.LogError($"Cannot {(shouldHold ? "hold" : "unhold")} track, track is null.");
            return;
        }

        IsHeld = shouldHold;
        UpdateTrackState();
    }

    private async Task<IMediaStreamTrack> CreateCameraTrackAsync(CameraSide cameraSide)
    {
        // Disposing first keeps a single live track. If creation then throws, no track remains and
        // the recorded side stays unchanged.
        DisposeWebRtcTrack();
        _webRtcDisposableTrack = await _webRtcCameraTrackCreatorService.CreateWebRtcTrackAsync(cameraSide);
        UpdateTrackState();
        // The side is recorded only after creation succeeds, so a failed flip keeps toggling from
        // the last working side.
        _currentCameraSide = cameraSide;
        MediaTrackChanged?.Invoke(this, _webRtcDisposableTrack.MediaStreamTrack);
        return _webRtcDisposableTrack.MediaStreamTrack;
    }

    private bool CanProvideCameraTrackFrom(CameraSide cameraSide)
    {
        return cameraSide switch
        {
            CameraSide.Front => _webRtcCameraTrackCreatorService.CanProvideFrontCameraTrack(),
            CameraSide.Back => _webRtcCameraTrackCreatorService.CanProvideBackCameraTrack(),
            _ => false,
        };
    }

    private void UpdateTrackState()
    {
        if (_webRtcDisposableTrack?.MediaStreamTrack == null)
        {
            return;
        }

        // Example: muted and not held gives Enabled false; unmuting while held still leaves it
        // false.
        _webRtcDisposableTrack.MediaStreamTrack.Enabled = !IsMuted && !IsHeld;
    }
}
