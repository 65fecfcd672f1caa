/*
 * Wires the Android side of the app into MAUI startup. It registers Android platform services in
 * the given container, adds a tab bar color mapping, maps cross-platform controls to Android
 * handlers, and then passes the builder to the common extension. UseSecurityCenterMobileAndroid is
 * the entry point, and it registers the services before UseSecurityCenterMobileCommon runs, so the
 * Android implementations are already in the registry at that point. The two private helpers work
 * on separate objects: one on the container, the other on the handler collection.
 */
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Lantedor.Mobile.Core.Platforms.Android.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Extended;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.SecurityCenterMobile.Android.Browsers;
using Lantedor.SecurityCenterMobile.Android.Handlers;
using Lantedor.SecurityCenterMobile.Android.Renderers;
using Lantedor.SecurityCenterMobile.Android.Renderers.Maps.Leaflet;
using Lantedor.SecurityCenterMobile.Android.Services;
using Lantedor.SecurityCenterMobile.Android.Services.Horizon;
using Lantedor.SecurityCenterMobile.Common;
using Lantedor.SecurityCenterMobile.Common.Navigation;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;
using Lantedor.Workspace.Services.Horizon;
using Microsoft.Maui.Controls;
using AndroidX.Browser.CustomTabs;

namespace Lantedor.SecurityCenterMobile.Android
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder from the common extension so callers can keep chaining.
        /// </summary>
        public static MauiAppBuilder UseSecurityCenterMobileAndroid(this MauiAppBuilder builder, IContainerRegistry containerRegistry)
        {
            RegisterSecurityCenterAndroid(containerRegistry);

            return builder.UseSecurityCenterMobileAndroidHandlers()
                          .UseSecurityCenterMobileCommon(containerRegistry);
        }

        private static MauiAppBuilder UseSecurityCenterMobileAndroidHandlers(this MauiAppBuilder builder)
        {
            // AppendToMapping runs MapBarTextColor after the existing BarTextColor mapping, so the
            // selected tab color is set each time that property is mapped. The change is made on
            // the static TabbedViewHandler.Mapper, so it applies to every TabbedPage in the
            // process, not only to pages built by this builder.
            PropertyMapperExtensions.AppendToMapping<TabbedPage, ITabbedViewHandler>(TabbedViewHandler.Mapper, "BarTextColor", MapBarTextColor);

            return builder.ConfigureMauiHandlers(handlers =>
            {
                handlers.AddHandler<ExtendedPicker, ExtendedPickerHandler>();
                handlers.AddHandler<FlyoutNavigationPage, FlyoutNavigationViewHandler>();
                handlers.AddHandler<ExtendedMapControl, ExtendedMapHandler>();
                handlers.AddHandler<LeafletMapControl, LeafletMapControlHandler>();
                handlers.AddHandler<Microsoft.Maui.Controls.WebView, Handlers.WebViewHandler>();
                handlers.AddHandler<ExtendedStreetView, ExtendedStreetViewRenderer>();
            });
        }

        /// <summary>
        /// Ignores both the handler and the page's bar text color, and sets SelectedTabColor from
        /// the theme's Accent color instead.
        /// </summary>
        static void MapBarTextColor(ITabbedViewHandler handler, TabbedPage page)
        {
            page.SelectedTabColor = ThemeService.GetColor("Accent");
        }

        /// <summary>
        /// RegisterSingleton calls share one instance across the app; the plain Register calls keep
        /// the container's default lifetime.
        /// </summary>
        private static void RegisterSecurityCenterAndroid(IContainerRegistry containerRegistry)
        {
            // Platform services
            containerRegistry.RegisterSingleton<INativePushNotificationService, NativePushNotificationService>();
            containerRegistry.RegisterSingleton<ICameraService, CameraService>();
            containerRegistry.RegisterSingleton<INativeTimeFormatService, NativeTimeFormatService>();
            containerRegistry.RegisterSingleton<IAnimationSettings, AnimationSettings>();
            containerRegistry.RegisterSingleton<IPushNotificationCallInitiatorAdapter, PushNotificationCallInitiatorAdapter>();

            // Browser
            containerRegistry.Register<IOidcBrowser, ChromeCustomTabsBrowser>();

            containerRegistry.Register<IAudioService, AudioService>();
            containerRegistry.Register<IPlatformGeocoder, GoogleMapsGeocoder>();
            containerRegistry.Register<IPhotosService, PhotosService>();
            containerRegistry.Register<IHorizonWebBrowserCookieStorageService, HorizonWebBrowserCookieStorageService>();


            containerRegistry.RegisterSingleton<IAndroidNativeCallService, NativeCallService>();
            // This controller takes IAndroidNativeCallService in its constructor, so it receives
            // the singleton NativeCallService registered just above.
            containerRegistry.Register<IVoIPIncomingCallController, VoIPLockedPhoneIncomingCallInitiator>();
            // Resolving through IAndroidNativeCallService makes both interfaces return the same
            // singleton; the as cast yields null if that instance does not implement
            // INativeCallService.
            containerRegistry.RegisterDelegate<INativeCallService>(containerProvider => containerProvider.Resolve(typeof(IAndroidNativeCallService)) as INativeCallService);
        }
    }
}
