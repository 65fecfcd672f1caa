/*
 * Receives the result of configuring a camera capture session. On success it stores the session on
 * the camera fragment, starts the repeating preview request and marks the fragment available. A
 * failed configuration is only logged. Both the fragment and the logger are required when the
 * listener is constructed.
 */
using System;
using Android.Hardware.Camera2;
using Microsoft.Extensions.Logging;

using static Lantedor.Client.Extensions.Extensions;

namespace Lantedor.Mobile.UI.Services.Camera.Listeners
{
    /// <summary>
    /// Camera Session Listener
    /// </summary>
    public sealed class CameraSessionListener : CameraCaptureSession.StateCallback
    {
        private readonly CameraFragment _cameraFragment;
        private readonly ILogger _logger;

        public CameraSessionListener(CameraFragment cameraFragment, ILogger logger)
        {
            _cameraFragment = cameraFragment ?? throw new ArgumentNullException(nameof(cameraFragment));
            _logger = ThrowIfNull(logger);
        }

        public override void OnConfigureFailed(CameraCaptureSession session) =>
            _logger.LogError("Camera configuration failed");

        public override void OnConfigured(CameraCaptureSession session)
        {
            // If the device reference was cleared by the state listener in the meantime, the
            // session is neither stored nor started.
            if (_cameraFragment.CameraDevice == null)
                return;

            try
            {
                _cameraFragment.CaptureSession = session;
                _cameraFragment.SetupRepeatingRequest();
                // This line is reached only when SetupRepeatingRequest returns without throwing.
                _cameraFragment.IsAvailable = _cameraFragment.CaptureSession != null;
            }
            catch (CameraAccessException e)
            {
                // Here IsAvailable stays unchanged although the session is already stored; other
                // Java exceptions, handled below, set it to false.
                _logger.LogError("Camera could not be accessed during capture session configuration, {0}", e.Message);
            }
            catch (Java.Lang.Exception e)
            {
                _logger.LogError("Something went wrong during capture session configuration: {0}", e.Message);
                _cameraFragment.IsAvailable = false;
            }
        }
    }
}
