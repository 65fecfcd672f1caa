// Stands in for the phone and MAUI's Android platform: the device services of the Android head whose contracts live in the app's own parts.
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Registers them as the Android head does (RegisterSecurityCenterAndroid).
/// </summary>
public static class HostAppDeviceServices
{
    public static void Register(IContainerRegistry containerRegistry, string dataDirectory, TextWriter output)
    {
        containerRegistry.RegisterSingleton<INativePushNotificationService, HostNativePushNotificationService>();
        containerRegistry.RegisterSingleton<ICameraService, HostCameraService>();
        containerRegistry.RegisterSingleton<INativeTimeFormatService, HostNativeTimeFormatService>();
        containerRegistry.RegisterSingleton<IAnimationSettings, HostAnimationSettings>();
        containerRegistry.RegisterDelegate<IAudioService>(_ => new HostAudioService(output));
        containerRegistry.RegisterDelegate<Lantedor.Workspace.Services.Horizon.IHorizonWebBrowserCookieStorageService>(_ => new HostWebBrowserCookieStorageService(output));
        containerRegistry.RegisterDelegate<IPhotosService>(_ => new HostPhotosService(Path.Combine(dataDirectory, "photos"), output));
        var media = new HostDeviceMediaService(Path.Combine(dataDirectory, "photos"), output);
        containerRegistry.RegisterInstance<Lantedor.Mobile.Core.Medias.IDevicePhotoMediaService>(media);
        containerRegistry.RegisterInstance<Lantedor.Mobile.Core.Medias.IDeviceVideoMediaService>(media);
    }
}
