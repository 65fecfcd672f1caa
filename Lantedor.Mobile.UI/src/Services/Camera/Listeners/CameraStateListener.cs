/*
 * Reacts to the state of the camera device opened for the camera fragment. Each callback first
 * releases the fragment's CameraOpenCloseLock, so the lock is freed on open, disconnect and error
 * alike. On open it stores the device and starts the preview session. On disconnect or error it
 * closes the device and clears the fragment's reference; on error it also finishes the hosting
 * activity.
 */
using System;
using Android.Hardware.Camera2;

namespace Lantedor.Mobile.UI.Services.Camera.Listeners
{
    /// <summary>
    /// Camera State Listener.
    /// </summary>
    public sealed class CameraStateListener : CameraDevice.StateCallback
    {
        private readonly CameraFragment _cameraFragment;

        public CameraStateListener(CameraFragment cameraFragment)
        {
            _cameraFragment = cameraFragment ?? throw new ArgumentNullException(nameof(cameraFragment));
        }

        public override void OnOpened(CameraDevice cameraDevice)
        {
            if (_cameraFragment == null)
                return;
            
            //This method is called when the camera is opened.  We start camera preview here.
            _cameraFragment.CameraOpenCloseLock.Release();
            // The device must be stored before the session is created, because the session
            // listener does nothing when CameraDevice is null.
            _cameraFragment.CameraDevice = cameraDevice;
            _cameraFragment.CreateCameraPreviewSession();
        }

        public override void OnDisconnected(CameraDevice cameraDevice)
        {
            if (_cameraFragment == null)
                return;

            _cameraFragment.CameraOpenCloseLock.Release();
            cameraDevice.Close();
            // With the reference cleared, a session that finishes configuring afterwards returns
            // early in the session listener.
            _cameraFragment.CameraDevice = null;
        }

        public override void OnError(CameraDevice cameraDevice, [Android.Runtime.GeneratedEnum] CameraError error)
        {
            if (_cameraFragment == null)
                return;

            _cameraFragment.CameraOpenCloseLock.Release();
            cameraDevice.Close();
            _cameraFragment.CameraDevice = null;

            Android.App.Activity? activity = _cameraFragment.Activity;
            if (activity == null)
                return;

            // An error ends the whole activity. Without an attached activity, only the device is
            // closed.
            activity.Finish();
        }
    }
}
