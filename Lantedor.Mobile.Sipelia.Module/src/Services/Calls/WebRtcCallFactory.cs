/*
 * Builds WebRTC calls for either direction. The two public methods differ only in how they obtain
 * the signaling service. Outgoing calls use no bridge id, and incoming calls are created from the
 * given bridge id. The shared path then follows a fixed order. It fetches ICE servers, creates a
 * peer connection, decides whether video is used, and wraps everything in a WebRtcCall with its
 * dispose actions. It then adds the microphone track and, when video is used, a camera track. If
 * adding tracks fails, the call is disposed and the exception is rethrown, so callers never
 * receive a partly built call.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Camera;
using Lantedor.Mobile.Sipelia.Services.Signaling.Interfaces;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls;

using Signaling;

internal class WebRtcCallFactory : IWebRtcCallFactory
{
    private readonly ISignalingServiceFactory _signalingServiceFactory;
    private readonly IWebRtcPeerConnectionFactoryService _peerConnectionFactory;
    private readonly IWebRtcMicrophoneControllerService _microphoneService;
    private readonly IWebRtcCameraControllerService _cameraService;
    /// <summary>
    /// Kept in addition to the own logger so each new WebRtcCall gets a logger of its own category.
    /// </summary>
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILogger _logger;
    private readonly IRtcServersService _rtcServersService;
    private readonly IDeviceVideoCapabilityService _deviceVideoCapabilityService;

    public WebRtcCallFactory(ISignalingServiceFactory signalingServiceFactory, IWebRtcPeerConnectionFactoryService peerConnectionFactory,
        IWebRtcMicrophoneControllerService microphoneService, IWebRtcCameraControllerService cameraService, ILoggerFactory loggerFactory,
        IRtcServersService rtcServersService, IDeviceVideoCapabilityService deviceVideoCapabilityService)
    {
        _signalingServiceFactory = signalingServiceFactory;
        _peerConnectionFactory = peerConnectionFactory;
        _microphoneService = microphoneService;
        _cameraService = cameraService;
        _loggerFactory = loggerFactory;
        _logger = loggerFactory.CreateLogger<WebRtcCallFactory>();
        _rtcServersService = rtcServersService;
        _deviceVideoCapabilityService = deviceVideoCapabilityService;
    }

    public Task<IWebRtcCall> CreateOutgoingCallAsync(WebRtcCallOptions webRtcCallOptions, CallMode callMode)
    {
        var signalingService = _signalingServiceFactory.CreateOutgoing();

        return CreateCallAsync(signalingService, webRtcCallOptions, CallDirection.Outgoing, callMode);
    }

    public Task<IWebRtcCall> CreateIncomingCallAsync(string bridgeId, WebRtcCallOptions webRtcCallOptions, CallMode callMode)
    {
        var signalingService = _signalingServiceFactory.CreateIncoming(bridgeId);

        return CreateCallAsync(signalingService, webRtcCallOptions, CallDirection.Incoming, callMode);
    }

    private async Task<IWebRtcCall> CreateCallAsync(ISignalingService signalingService,
        WebRtcCallOptions webRtcCallOptions, CallDirection callDirection, CallMode callMode)
    {
        _logger.LogInformation("Creating a new PeerConnection");

        // ICE servers are fetched on every call creation, before the peer connection is configured
        // with them.
        var rtcIceServers = await _rtcServersService.GetRtcServersAsync();

        var peerConnection = await _peerConnectionFactory.CreatePeerConnectionAsync(new RtcConfiguration(rtcIceServers));

        // Video needs both an audio-and-video mode and H264 baseline support. If either is
        // missing, the call carries audio only even when video was requested.
        var useCameraIMediaTrack = callMode.IsAudioAndVideo() && _deviceVideoCapabilityService.SupportsH264BaselineProfile();

        // The microphone track is always listed for disposal. The camera track is listed only when
        // this call uses it, and the list is handed to the call.
        var disposeActions = new List<Action> { () => _microphoneService.DisposeWebRtcTrack() };

        if (useCameraIMediaTrack)
        {
            disposeActions.Add(() => _cameraService.DisposeWebRtcTrack());
        }

        var call = new WebRtcCall(peerConnection, signalingService, _cameraService, _microphoneService,
            webRtcCallOptions, useCameraIMediaTrack, _loggerFactory.CreateLogger<WebRtcCall>(), disposeActions, callDirection);

        try
        {
            // The microphone track is created and added first. Any exception from it or from the
            // video step reaches the catch below.
            await call.AddTrackAsync(await _microphoneService.CreateMicrophoneTrackAsync());
            if (useCameraIMediaTrack)
            {
                await AddVideoIfRequired(call);
            }
        }
        catch
        {
            // The partly built call is disposed before the bare throw rethrows the original
            // exception with its stack trace.
            await call.DisposeAsync();
            throw;
        }

        return call;
    }

    private async Task AddVideoIfRequired(WebRtcCall call)
    {
        IMediaStreamTrack? cameraTrack;
        // A camera track the camera service already holds is reused. A new one is created only
        // when none is available.
        if (!_cameraService.TryGetCameraTrack(out cameraTrack))
        {
            var cameraTrackResult = await TryCreateDefaultCameraTrackAsync();
            if (cameraTrackResult.IsSuccessful)
            {
                cameraTrack = cameraTrackResult.Value;
            }
        }

        // Null here means there was no existing track and neither the front nor the back camera
        // produced one.
        if (cameraTrack == null)
            throw new WebRtcCallException("Unable to create cameraTrack therefore will abort creation of call.");

        await call.AddTrackAsync(cameraTrack);
    }

    private async Task<Result<IMediaStreamTrack>> TryCreateDefaultCameraTrackAsync()
    {
        //Front cam first, back cam second
        var mediaStreamTrackResult = await _cameraService.TryCreateCameraTrackAsync(CameraSide.Front);
        // The back camera is tried only after the front one fails. Its result is returned whether
        // or not it succeeded.
        if (mediaStreamTrackResult.IsSuccessful)
        {
            return mediaStreamTrackResult;
        }

        mediaStreamTrackResult = await _cameraService.TryCreateCameraTrackAsync(CameraSide.Back);

        return mediaStreamTrackResult;
    }
}
