namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the state of a camera.
/// </summary>
public enum CameraState
{
  /// <summary>
  /// The camera is closed.
  /// </summary>
  Closed,

  /// <summary>
  /// The camera is opened.
  /// </summary>
  Opened,

  /// <summary>
  /// The camera is connecting.
  /// </summary>
  Connecting,

  /// <summary>
  /// The camera is recording.
  /// </summary>
  Recording
}
