/*
 * Builds the MAUI app with AndroidApp, the Android services registered in the shared container,
 * the community toolkit, camera view and three fonts.
 */
using Camera.MAUI;
using CommunityToolkit.Maui;
using Lantedor.Mobile.Core.Container;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;

namespace Lantedor.SecurityCenterMobile.Android;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        MauiAppBuilder builder = MauiApp.CreateBuilder();

        builder
            .UseMauiApp<AndroidApp>()
            .UseSecurityCenterMobileAndroid(InstanceResolver.ContainerRegistry)
            .UseMauiCommunityToolkit()
            .UseMauiCameraView()
            .ConfigureFonts(fonts =>
            {
                // Each font file gets an alias that the UI uses to refer to it, for example
                // sc_icons.ttf as GenFont.
                fonts.AddFont("sc_icons.ttf", "GenFont");
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            })
            .ConfigureEffects(_ =>
            {
            });

        return builder.Build();
    }
}
