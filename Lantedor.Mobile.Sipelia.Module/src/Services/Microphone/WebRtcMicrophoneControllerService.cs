/*
 * Keeps one WebRTC microphone track and switches it on or off based on two independent flags, mute
 * and hold. CreateMicrophoneTrackAsync disposes any earlier track, then stores the new one from
 * the creator service and clears both flags. Its failures are logged and rethrown as
 * permission-specific or peripheral-specific exceptions. MuteTrack and HoldTrack only log when no
 * track exists. Otherwise they record their flag, and UpdateTrackState enables the track only when
 * neither flag is set.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Services.Calls;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Services.Microphone;

/// <summary>
/// Service that controls the microphone and correctly disposes media stream track instance at the end of the call.
/// </summary>
public class WebRtcMicrophoneControllerService : IWebRtcMicrophoneControllerService, IWebRtcMicrophoneService
{
    private readonly IWebRtcMicrophoneTrackCreatorService _webRtcMicrophoneTrackCreatorService;
    private readonly ILogger<WebRtcMicrophoneControllerService> _logger;
    public bool IsMuted { get; private set; }
    public bool IsHeld { get; private set; }

    /// <summary>
    /// This service owns the wrapper and disposes it. It is null before the first successful
    /// creation and again after DisposeWebRtcTrack.
    /// </summary>
    private IWebRtcDisposableTrack _webRtcDisposableTrack;

    public WebRtcMicrophoneControllerService(IWebRtcMicrophoneTrackCreatorService webRtcMicrophoneTrackCreatorService,
        ILogger<WebRtcMicrophoneControllerService> logger)
    {
        _webRtcMicrophoneTrackCreatorService = webRtcMicrophoneTrackCreatorService;
        _logger = logger;
    }

    public void DisposeWebRtcTrack()
    {
        _webRtcDisposableTrack?.Dispose();
        _webRtcDisposableTrack = null;
    }

    /// <exception cref="SpecificPermissionNotGrantedException"/>
    /// <exception cref="SpecificPeripheralException"/>
    public async Task<IMediaStreamTrack> CreateMicrophoneTrackAsync()
    {
        // The old track is disposed first, so repeated calls never leave an earlier track alive.
        // If creation then fails, the field stays null and Mute/Hold calls only log.
        DisposeWebRtcTrack();
        
        try
        {
            var webRtcDisposableTrack = await _webRtcMicrophoneTrackCreatorService.CreateMicrophoneTrackAsync();
            _webRtcDisposableTrack = webRtcDisposableTrack;
            // A new track starts with both flags cleared, but this method does not set the track's
            // Enabled state itself.
            IsMuted = false;
            IsHeld = false;

            return webRtcDisposableTrack.MediaStreamTrack;
        }
        catch (PermissionNotGrantedException permissionEx)
        {
            _logger.LogError(permissionEx, "Permission to use microphone is denied.");
            throw new SpecificPermissionNotGrantedException("Permission to use microphone is denied.",
                Permission.Microphone);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error when creating microphone track.");
            throw new SpecificPeripheralException("Error when creating microphone track.", PeripheralType.Microphone);
        }
    }

    public void MuteTrack(bool shouldMute)
    {
        if (_webRtcDisposableTrack == null)
        {
            _logger.LogError($"Cannot {(shouldMute ? "mute" : "unmute")} track, track is null.");
            return;
        }

        // The flag is stored before UpdateTrackState reads it.
        IsMuted = shouldMute;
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

    /// <summary>
    /// Updates webRTC microphone audio track enabled state.
    /// </summary>
    private void UpdateTrackState()
    {
        if (_webRtcDisposableTrack?.MediaStreamTrack == null) return;

        // For example, muted=true and held=true gives false. Unholding (held=false) still gives
        // false, so ending a hold does not unmute a muted call.
        _webRtcDisposableTrack.MediaStreamTrack.Enabled = !IsMuted && !IsHeld;
    }
}
