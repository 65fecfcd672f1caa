/*
 * Fires the attached camera preview's shutter whenever an ExecuteShutterEvent is published, and
 * records in ShutterExecuted that it fired. The event is subscribed on attach and unsubscribed on
 * detach.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Event;

namespace Lantedor.Mobile.UI.Behaviors
{
    public sealed class ShutterExecutorBehavior : BehaviorBase<CameraPreview>
    {
        private ExecuteShutterEvent _executeShutterEvent;
        private CameraPreview _cameraPreview;

        internal bool ShutterExecuted;

        protected override void OnAttachedTo(CameraPreview cameraPreview)
        {   
            base.OnAttachedTo(cameraPreview);
            _cameraPreview = cameraPreview;

            // The event is resolved only on the first attach and reused for later ones.
            if (_executeShutterEvent == null)
                _executeShutterEvent = InstanceResolver.Resolve<ExecuteShutterEvent>();
            _executeShutterEvent?.Subscribe(Shutter);
        }

        protected override void OnDetachingFrom(CameraPreview cameraPreview)
        {
            base.OnDetachingFrom(cameraPreview);
            _executeShutterEvent?.Unsubscribe();
        }

        private void Shutter()
        {
            _cameraPreview?.Shutter();
            // The flag is only ever set here, never reset, so it stays true once any shutter has
            // fired.
            ShutterExecuted = true;
        }
    }
}
