/*
 * Flash settings for the camera component: off, on, auto or torch.
 */
namespace Lantedor.Mobile.UI.Components.Camera;

public enum CameraFlashMode
{
    Off,
    On,
    Auto,
    Torch
}
