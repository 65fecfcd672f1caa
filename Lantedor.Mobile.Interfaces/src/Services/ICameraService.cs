using System.Collections.Generic;

using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Device camera exposed as a video source for streaming. Initialize must be called before capture
/// or recording starts.
/// </summary>
public interface ICameraService : IVideoSource, IDisposable
{
  /// <summary>
  /// Current capture statistics.
  /// </summary>
  VideoStats VideoStats { get; }

  /// <summary>
  /// Changes raise FlashlightChanged.
  /// </summary>
  bool IsFlashlightOn { get; }

  /// <summary>
  /// True between StartRecordingAsync and StopRecording.
  /// </summary>
  bool IsRecording { get; }

  /// <summary>
  /// Gets the current state of the camera
  /// </summary>
  CameraState State { get; }

  /// <summary>
  /// True if there's more than one camera available on the device and if they are seperated
  /// </summary>
  bool SupportsSwitchCameras { get; }

  /// <summary>
  /// Resolutions the active camera can capture. This may change after SwitchCameraAsync.
  /// </summary>
  IEnumerable<Resolution> SupportedResolutions { get; }

  /// <summary>
  /// Controls if the capture is automatically stopped when the device (or app) becomes inactive.
  /// </summary>
  bool SuspendCaptureOnSleep { get; set; }

  /// <summary>
  /// Controls if the capture is automatically restarted when the device (or app) becomes active again.
  /// </summary>
  bool ResumeCaptureOnWake { get; set; }

  /// <summary>
  /// Occurs when the flashlight state changes
  /// </summary>
  event EventHandler FlashlightChanged;

  /// <summary>
  /// Event triggered when the state of the Camera changes
  /// </summary>
  event EventHandler<CameraStateEventArgs> StateChanged;

  /// <summary>
  /// Event triggered when the camera is initialized
  /// </summary>
  event EventHandler<CameraInitializedEventArgs> CameraInitialized;

  /// <summary>
  /// This must be called after the camera manager is created
  /// </summary>
  /// <param name="client">The client.</param>
  void Initialize(IWorkspaceSecurityCenterClient client);

  /// <summary>
  /// Toggles the flashlight if the current device supports it
  /// </summary>
  Task ToggleFlashlightAsync();

  /// <summary>
  /// Starts the capture of the camera, allowing for a live view
  /// </summary>
  /// <returns>True if the camera started, false otherwise</returns>
  Task<bool> StartCameraCaptureAsync();

  /// <summary>
  /// Starts recording the live stream. The response carries the activation result from the server.
  /// </summary>
  Task<CameraActivationResponse> StartRecordingAsync();

  /// <summary>
  /// Stops the capture allowing for another app to use the camera without conflicts. Some resources are still used in case a capture is started again. (ex: physical camera)
  /// </summary>
  void StopCameraCapture();

  /// <summary>
  /// Stops recording the live stream on the camera.
  /// </summary>
  void StopRecording();

  /// <summary>
  /// Switches the camera state to the next one. Front to back, and vice versa.
  /// </summary>
  Task SwitchCameraAsync();

  /// <summary>
  /// Identifier of the camera entity this device streams as.
  /// </summary>
  Guid GetCameraId();

  /// <summary>
  /// Frame rates the device camera supports for capture.
  /// </summary>
  DeviceSupportedFramerate GetSupportedFramerate();
}
