// Stands in for the phone and MAUI's Android platform: the Android head's start (MauiProgram, AppBuilderExtensions, MainActivity), with the host's device services in place of Android's.
using Camera.MAUI;
using CommunityToolkit.Maui;
using Lantedor.Host.AppDevice;
using Lantedor.Host.DeviceServices;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.SecurityCenterMobile.Common;
using Lantedor.Workspace;

namespace Lantedor.Host;

/// <summary>
/// Builds the app with the builder chain of the Android head's portable part, and hands the app
/// the phone's managed settings once it exists.
/// </summary>
public static class AppStart
{
    /// <summary>
    /// As MauiProgram.CreateMauiApp and UseSecurityCenterMobileAndroid: the device services are
    /// registered on the app's container first, then the common layer is set up on the same
    /// registry; the host's dialogs take the place of the platform's.
    /// </summary>
    public static MauiApp CreateMauiApp(HostOptions options)
    {
        var containerRegistry = InstanceResolver.ContainerRegistry;
        HostDeviceServices.Register(containerRegistry, Console.Out);
        HostGeolocationProvider.Location = options.Location;
        HostCloudConfigService.File = options.ConfigFile;
        HostAppDeviceServices.Register(containerRegistry, options.DataDirectory, Console.Out);
        HostCallServices.Register(containerRegistry, options, Console.Out);

        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<HostApp>()
            .UseMauiCommunityToolkit()
            .UseMauiCameraView()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("sc_icons.ttf", "GenFont");
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            })
            .ConfigureEffects(_ =>
            {
            })
            .UseSecurityCenterMobileCommon(containerRegistry)
            .UseConsoleHost();

        var app = builder.Build();
        if (options.Horizon)
        {
            // Set before the modules register their pages, as the developer settings set it for the next start.
            InstanceResolver.Resolve<IValueProviderOverrider<IPreProcessorSymbolService>>().OverrideValueFor(typeof(bool), "HORIZON", true);
        }

        return app;
    }

    /// <summary>
    /// As MainActivity.OnDidCreateApp: the managed settings (Android's application restrictions)
    /// go to the app's enforced settings; the server address is the managed directory.
    /// </summary>
    public static void Created(HostOptions options, Window window)
    {
        var restrictions = options.ManagedSettings.ToDictionary(pair => pair.Key, pair => (object)pair.Value);
        if (!string.IsNullOrEmpty(options.Server))
        {
            restrictions[EnforcedSettingDefinitions.DirectoryName.Name] = options.Server;
        }

        if (restrictions.Count > 0)
        {
            InstanceResolver.Resolve<IEnforcedSettingsService>()?.Enforce(restrictions);
        }

        // The phone closes the app when it asks to be killed.
        InstanceResolver.Resolve<KillAppRequestEvent>().Subscribe(() => HostRunner.Loop?.RequestQuit("(the app closed itself)"));
    }

    /// <summary>
    /// As MainActivity.OnBackPressed: the main page's navigation handles the hardware back button
    /// first.
    /// </summary>
    public static bool BackButtonPressed(Window window) =>
        window.Page is MainAppPage mainAppPage && mainAppPage.MainNavigation.AndroidHardwareBackButtonPressed();
}
