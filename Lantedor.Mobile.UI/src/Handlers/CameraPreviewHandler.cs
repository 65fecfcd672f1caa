/*
 * Connects the CameraPreview control to its native MauiCameraPreview view. The property mapper
 * sends changes of FlashMode to the platform view, and the command mapper sends the Shutter
 * command to it. Both mappers chain to the base view mappers, so the standard view properties and
 * commands are still handled.
 */
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Services.Camera;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;

namespace Lantedor.Mobile.UI.Handlers
{

    /// <summary>
    /// The delivered Maui handler that is displaying the platform view. This class is only handling the android implementation
    /// </summary>
    public sealed class CameraPreviewHandler : ViewHandler<CameraPreview, MauiCameraPreview>
    {
        /// <summary>
        /// Keys are property names. MapFlashMode reads nothing from the control; it only asks the
        /// platform view to update, and that view reads the mode itself.
        /// </summary>
        private static readonly PropertyMapper<CameraPreview, CameraPreviewHandler> CameraPreviewPropertyMapper =
            new PropertyMapper<CameraPreview, CameraPreviewHandler>(ViewHandler.ViewMapper)
            {
                ["FlashMode"] = MapFlashMode
            };

        private static readonly CommandMapper<CameraPreview, CameraPreviewHandler> CameraPreviewCommandMapper =
            new CommandMapper<CameraPreview, CameraPreviewHandler>(ViewHandler.ViewCommandMapper)
            {
                ["Shutter"] = MapShutter
            };

        public CameraPreviewHandler() : base(CameraPreviewPropertyMapper, CameraPreviewCommandMapper)
        {
        }

        /// <summary>
        /// The platform view receives the virtual view so that it can pass it on to the camera
        /// fragment it creates later.
        /// </summary>
        protected override MauiCameraPreview CreatePlatformView() => new MauiCameraPreview(Context, VirtualView);

        private static void MapFlashMode(CameraPreviewHandler handler, CameraPreview cameraPreview)
        {
            handler.PlatformView.UpdateFlashMode();
        }

        private static void MapShutter(CameraPreviewHandler handler, CameraPreview cameraPreview, object? args)
        {
            // The command arguments are ignored, so any Shutter invocation starts a capture.
            handler.PlatformView.ExecuteShutter();
        }
    }
}
