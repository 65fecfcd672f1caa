/*
 * Drives a two-pane call video view. The remote track of the current call goes to
 * LargeVideoRenderer and the local camera track goes to SmallVideoRenderer. UpdateAllVideosInCall
 * chooses the call by setting CallId. After that, remote-track events from the call service and
 * local-track events from the camera service both re-render through UpdateAllVideoRenderers, but
 * only for that CallId. Rendering is queued on the main thread. Destroy detaches the event
 * handlers and destroys the renderers.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.WebRtc;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Extensions;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.UI.Video.WebRTC;
using Microsoft.Extensions.Logging;
using System.Windows.Input;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

public class DualVideoControlViewModel : ViewModelBase, IDualVideoControlViewModel
{
    private IVideoRenderer _largeVideoRenderer = null;
    private IVideoRenderer _smallVideoRenderer = null;
    private readonly ICallService _callService;
    private readonly IThreadService _threadService;
    private readonly IWebRtcCameraTrackControllerService _cameraService;

    private readonly ILogger _logger;

    public Guid CallId
    {
        get; private set;
    }

    /// <summary>
    /// Set from outside this class. While it is null, the remote track is not rendered.
    /// </summary>
    public IVideoRenderer LargeVideoRenderer
    {
        get => _largeVideoRenderer;
        set => SetProperty(ref _largeVideoRenderer, value);
    }

    public IVideoRenderer SmallVideoRenderer
    {
        get => _smallVideoRenderer;
        set => SetProperty(ref _smallVideoRenderer, value);
    }

    private bool _isCameraFlipSupported;
    public bool IsCameraFlipSupported
    {
        get => _isCameraFlipSupported;
        private set
        {
            SetProperty(ref _isCameraFlipSupported, value);
        }
    }

    private bool _isLocalVideoPlayerVisible;
    public bool IsLocalVideoPlayerVisible
    {
        get => _isLocalVideoPlayerVisible;
        private set => SetProperty(ref _isLocalVideoPlayerVisible, value);
    }

    // Exposed command to flip the camera
    public ICommand FlipCameraCommand { get; private init; }

    public DualVideoControlViewModel(
        ICallService callService,
        IThreadService threadService,
        IWebRtcCameraTrackControllerService cameraService,
        ILogger<DualVideoControlViewModel> logger,
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _callService = callService;
        _threadService = threadService;
        _cameraService = cameraService;
        _logger = logger;

        // Read once in the constructor. A later change in the camera service is not reflected
        // here.
        IsCameraFlipSupported = _cameraService.IsCameraFlipSupported;

        FlipCameraCommand = CreateCommandThatObserveAndChangeIsBusy(
            OnFlipCameraExecutedAsync);

        Subscribe();
    }

    private async Task OnFlipCameraExecutedAsync()
    {
        await _cameraService.FlipCameraAsync();
    }

    private void Subscribe()
    {
        _callService.VideoStreamTrackChanged += OnRemoteVideoTrackChanged;
        _cameraService.MediaTrackChanged += OnLocalVideoTrackChanged;
    }

    private void Unsubscribe()
    {
        _callService.VideoStreamTrackChanged -= OnRemoteVideoTrackChanged;
        _cameraService.MediaTrackChanged -= OnLocalVideoTrackChanged;
    }

    public void UpdateAllVideosInCall(CallInfo callInfo)
    {
        // A null call or an empty Id is logged and ignored, and CallId stays as it was.
        if (callInfo == null || callInfo.Id == Guid.Empty)
        {
            _logger.LogError("provided call Id is not valid.");
            return;
        }

        if (CallId == callInfo.Id)
        {
            // second call of the method could happen when call is pushed to front.
            // the new call was already updated by the VideoStreamTrackChanged event
            return;
        }

        // Example: calling with A, then A again, then B renders A once, skips the second A, and
        // switches to B. The visibility flag is set only when the call changes.
        CallId = callInfo.Id;
        IsLocalVideoPlayerVisible = callInfo.IsVideoAvailable;
        UpdateAllVideoRenderers(CallId);
    }

    public void ShowLocalCamera(bool shouldShow)
    {
        IsLocalVideoPlayerVisible = shouldShow;
    }

    private void UpdateAllVideoRenderers(Guid callId)
    {
        Action<IVideoRenderer, IMediaStreamTrack> UpdateVideoRenderer = (videoRenderer, videoStreamTrack) =>
        {
            if (videoStreamTrack is not null && videoRenderer is not null)
            {
                videoRenderer.Render(new WebRtcData(videoStreamTrack, false));
            }
            else
            {
                if (videoStreamTrack is null)
                {
                    _logger.LogWarning("Update video renderer failed because the provided video stream track is null");
                }
                else
                {
                    _logger.LogWarning("Update video renderer failed because the provided video renderer is null");
                }
            }
        };

        // Events for any other call are ignored. Example: with CallId A, a track change for call B
        // returns here. An empty Id is also ignored, which covers local-track events that arrive
        // before any call is set.
        if (CallId != callId || callId == Guid.Empty)
        {
            return;
        }

        // Both tracks are fetched on the calling thread. Only the renderer calls are queued on the
        // main thread.
        IMediaStreamTrack remoteTrack = _callService.GetVideoStreamTrack(CallId);
        // The bool result is not checked. A missing camera track reaches UpdateVideoRenderer as
        // null and is logged as a warning.
        _cameraService.TryGetCameraTrack(out IMediaStreamTrack localTrack);

        _threadService.QueueOnMainThread(() =>
        {
            if (LargeVideoRenderer is not null)
            {
                UpdateVideoRenderer(LargeVideoRenderer, remoteTrack);
            }

            if (SmallVideoRenderer is not null)
            {
                UpdateVideoRenderer(SmallVideoRenderer, localTrack);
            }
        });
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                // Handlers are removed before the renderers are cleared, so a late event cannot
                // queue rendering onto a renderer that has been destroyed.
                Unsubscribe();
                (SmallVideoRenderer as IDestructible)?.Destroy();
                SmallVideoRenderer = null;
                (LargeVideoRenderer as IDestructible)?.Destroy();
                LargeVideoRenderer = null;
            }
        }
        finally
        {
            // Runs in finally, so the base cleanup happens even if destroying a renderer throws.
            base.Destroy(destroying);
        }
    }

    private void OnRemoteVideoTrackChanged(Guid callId, IMediaStreamTrack videoStreamTrack) =>
        UpdateAllVideoRenderers(callId);
    /// <summary>
    /// The local track belongs to no particular call, so it re-renders for whatever CallId is
    /// current.
    /// </summary>
    private void OnLocalVideoTrackChanged(object sender, IMediaStreamTrack e) =>
        UpdateAllVideoRenderers(CallId);
}
