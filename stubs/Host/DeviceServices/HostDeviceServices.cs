// Stands in for the phone and MAUI's Android platform: the device services the Android head gives the app.
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Network;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Microsoft.Extensions.Logging;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Registers the host's device services on the app's container, as the Android head registers
/// its own before the common layer is set up.
/// </summary>
public static class HostDeviceServices
{
    public static void Register(IContainerRegistry containerRegistry, TextWriter output)
    {
        containerRegistry.RegisterInstance<IToastMessageService>(new HostToastMessageService(output));
        containerRegistry.RegisterSingleton<IDeviceInfoService, HostDeviceInfoService>();
        containerRegistry.RegisterSingleton<IConnectivityService, HostConnectivityService>();
        containerRegistry.RegisterSingleton<IPreferencesService, HostPreferencesService>();
        containerRegistry.RegisterSingleton<IKeyboardService, HostKeyboardService>();
        containerRegistry.RegisterInstance<IClipboardService>(new HostClipboardService(output));
        containerRegistry.RegisterSingleton<IDeviceFeedbackService, HostDeviceFeedbackService>();
        containerRegistry.RegisterSingleton<IDeviceDisplayInfoService, HostDeviceDisplayInfoService>();
        containerRegistry.RegisterSingleton<IAppInfoService, HostAppInfoService>();
        containerRegistry.RegisterInstance<IPermissionsService>(new HostPermissionsService(output));
        containerRegistry.RegisterSingleton<INativeHttpHandlerFactory, HostNativeHttpHandlerFactory>();
        containerRegistry.RegisterInstance<IBadgeService>(new HostBadgeService(output));
        containerRegistry.RegisterSingleton<ICloudConfigService, HostCloudConfigService>();
        containerRegistry.RegisterInstance<ILocalNotificationService>(new HostLocalNotificationService(output));
        containerRegistry.RegisterSingleton<IDeviceGeolocationProvider, HostGeolocationProvider>();
        containerRegistry.RegisterInstance<ILoggerProvider>(new HostLoggerProvider(output));
        containerRegistry.RegisterInstance<IOidcBrowser>(new HostOidcBrowser(HostPlatform.Dialogs, output));
    }
}
