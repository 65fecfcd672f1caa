/*
 * A native Android view that hosts the camera as a fragment. When the view is attached to a
 * window, it creates a CameraFragment bound to the CameraPreview control and places it inside
 * itself through the fragment manager. Flash updates and shutter commands from the handler go to
 * that fragment, and they do nothing before attachment or after disposal.
 */
using Android.Content;
using Android.Runtime;
using AndroidX.Fragment.App;

using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components.Camera;
using CommunityToolkit.Diagnostics;

namespace Lantedor.Mobile.UI.Services.Camera
{
    public sealed class MauiCameraPreview : Android.Widget.FrameLayout
    {
        private CameraFragment? _cameraFragment;
        private FragmentManager? _fragmentManager;
        private readonly CameraPreview _cameraPreview;
        private bool _disposed = false;

        public MauiCameraPreview(Context context, CameraPreview cameraPreview) : base(context)
        {
            // An id is required because the fragment transaction below uses this view's Id as its
            // container.
            this.EnsureId();
            _cameraPreview = cameraPreview;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            _fragmentManager = Context?.GetFragmentManager();
            Guard.IsNotNull(_fragmentManager, "_fragmentManager");


            this.SetElevation(_cameraPreview);
            _cameraFragment = new CameraFragment { Preview = _cameraPreview };
            // Each attach creates a new fragment, tagged "camera", which replaces any fragment
            // already in this container.
            _fragmentManager
                .BeginTransaction()
                .Replace(Id, _cameraFragment, "camera")
                .Commit();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release the fragment only once.
            if (_disposed)
                return;
            
            _cameraFragment?.Dispose();
            _cameraFragment = null;
            _disposed = true;

            base.Dispose(disposing);
        }

        public void UpdateFlashMode() => _cameraFragment?.SetupRepeatingRequest();
        public void ExecuteShutter() => _cameraFragment?.InitiateCaptureSequence();
    }
}
