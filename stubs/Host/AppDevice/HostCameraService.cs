// Stands in for the phone and MAUI's Android platform: the phone's camera, streamed as a Security Center camera.
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The host has no camera: capture does not start, recording is refused, and no frame comes.
/// </summary>
public sealed class HostCameraService : ICameraService
{
    /// <summary>
    /// Reports a camera that stays closed: starting capture returns false, recording fails with an
    /// error response, event subscriptions are discarded so no handler is ever called, and the
    /// flashlight, switch and stop calls do nothing.
    /// </summary>
    public VideoStats VideoStats { get; } = new();

    public bool IsFlashlightOn => false;

    public bool IsRecording => false;

    public CameraState State => CameraState.Closed;

    public bool SupportsSwitchCameras => false;

    public IEnumerable<Resolution> SupportedResolutions => Array.Empty<Resolution>();

    public bool SuspendCaptureOnSleep { get; set; }

    public bool ResumeCaptureOnWake { get; set; }

    public byte[] CurrentFrame => null;

    public event EventHandler FlashlightChanged
    {
        add { }
        remove { }
    }

    public event EventHandler<CameraStateEventArgs> StateChanged
    {
        add { }
        remove { }
    }

    public event EventHandler<CameraInitializedEventArgs> CameraInitialized
    {
        add { }
        remove { }
    }

    public event EventHandler<FrameEventArgs> FrameReceived
    {
        add { }
        remove { }
    }

    public event EventHandler<ReceiveSegmentH264Args> H264SegmentReceived
    {
        add { }
        remove { }
    }

    public event EventHandler<ReceiveRawH264Args> RawH264Received
    {
        add { }
        remove { }
    }

    public void Initialize(IWorkspaceSecurityCenterClient client)
    {
    }

    public Task ToggleFlashlightAsync() => Task.CompletedTask;

    public Task<bool> StartCameraCaptureAsync() => Task.FromResult(false);

    public Task<CameraActivationResponse> StartRecordingAsync() =>
        Task.FromResult(CameraActivationResponse.FromError("This device has no camera."));

    public void StopCameraCapture()
    {
    }

    public void StopRecording()
    {
    }

    public Task SwitchCameraAsync() => Task.CompletedTask;

    public Guid GetCameraId() => Guid.Empty;

    public DeviceSupportedFramerate GetSupportedFramerate() => new(1, int.MaxValue);

    public void Dispose()
    {
    }
}
