/*
 * Capture modes for the camera component: default, photo or video.
 */
namespace Lantedor.Mobile.UI.Components.Camera;

public enum CameraCaptureMode
{
    Default,
    Photo,
    Video
}
