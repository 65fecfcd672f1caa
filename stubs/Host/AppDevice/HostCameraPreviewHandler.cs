// Stands in for the phone and MAUI's Android platform: the camera preview's handler (CameraPreviewHandler and its camera fragment).
using Lantedor.Mobile.UI.Components.Camera;
using Microsoft.Maui.Handlers;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// The host's camera preview: once shown it reports an open camera with permission; its shutter
/// takes the host camera's picture and, as the camera's capture callback does, hands it to the
/// preview's ImageCapturedCommand a moment later.
/// </summary>
public sealed class HostCameraPreviewHandler : ViewHandler<CameraPreview, object>
{
    private static readonly CommandMapper<CameraPreview, HostCameraPreviewHandler> Commands = new() { ["Shutter"] = MapShutter };

    public HostCameraPreviewHandler() : base(new PropertyMapper<CameraPreview, HostCameraPreviewHandler>(), Commands)
    {
    }

    /// <summary>
    /// Gives each camera preview of the page that has no handler yet the host's, as the platform
    /// does when the page is shown.
    /// </summary>
    public static void Attach(Page page)
    {
        foreach (var preview in page.GetVisualTreeDescendants().OfType<CameraPreview>().Where(preview => preview.Handler == null).ToList())
        {
            preview.Handler = new HostCameraPreviewHandler();
        }
    }

    protected override object CreatePlatformView() => new();

    protected override void ConnectHandler(object platformView)
    {
        VirtualView.HasPermission = true;
        VirtualView.IsAvailable = true;
        VirtualView.IsBusy = false;
    }

    private static void MapShutter(HostCameraPreviewHandler handler, CameraPreview preview, object args)
    {
        preview.IsBusy = true;
        preview.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(200), () =>
        {
            Console.Out.WriteLine("[camera] picture taken");
            preview.IsBusy = false;
            preview.ImageCapturedCommand?.Execute(new ImageCapturedEventArgs(HostDeviceMediaService.TakePicture(), 0f));
        });
    }
}
