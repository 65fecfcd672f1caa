using System;
using Android.Hardware.Camera2;

namespace Lantedor.Mobile.UI.Services.Camera.Listeners
{
    /// <summary>
    /// Used to receive camera still image capture complete events.
    /// </summary>
    /// <remarks>
    /// This is a callback object for the <code>CameraCaptureSession</code> used to capture a still image.
    /// </remarks>
    public sealed class StillPictureSessionCallback : CameraCaptureSession.CaptureCallback
    {
        private readonly CameraFragment _cameraFragment;

        public StillPictureSessionCallback(CameraFragment cameraFragment)
        {
            _cameraFragment = cameraFragment ?? throw new ArgumentNullException(nameof(cameraFragment));
        }

        /// <summary>
        /// Only a completed capture unlocks focus here; failed captures and partial results are not
        /// handled by this class.
        /// </summary>
        public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
        {
            _cameraFragment.UnlockFocus();
        }
    }
}
