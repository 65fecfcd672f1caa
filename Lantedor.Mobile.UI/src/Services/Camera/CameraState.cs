/*
 * Stages of a camera capture sequence, from preview through the waiting steps to a taken picture.
 */
namespace Lantedor.Mobile.UI.Services.Camera;

public enum CameraState
{
    /// <summary>The camera preview</summary>
    StatePreview,
    StateWaitingFocusLock,
    StateWaitingPreCapture,
    StateWaitingNonPreCapture,
    StatePictureTaken
}
