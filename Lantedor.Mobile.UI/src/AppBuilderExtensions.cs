using System.Reactive.Concurrency;
#if ANDROID
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Widget;
#endif
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.UI.Event;
#if ANDROID
using Lantedor.Mobile.UI.Handlers;
#endif
using Lantedor.Mobile.UI.Navigation;
#if ANDROID
using Lantedor.Mobile.UI.Platforms.Android.Handlers;
using Lantedor.Mobile.UI.Renderers;
#endif
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.UI.Video;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
#if ANDROID
using Microsoft.Maui.Platform;
#endif
using IImageService = Lantedor.Mobile.UI.Services.IImageService;

namespace Lantedor.Mobile.UI
{
    /// <summary>
    /// Startup wiring for the shared UI layer on Android: container registrations, effects,
    /// handlers and mapper tweaks, applied once while the MAUI app is being built.
    /// </summary>
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder from UseMobileCore so callers can keep chaining after the core layer
        /// has also been set up.
        /// </summary>
        public static MauiAppBuilder UseMobileUI(this MauiAppBuilder builder, IContainerRegistry containerRegistry)
        {
            // Container registrations come first so the lifecycle delegates and services exist
            // before any handler or page asks for them.
            RegisterMobileUI(containerRegistry);

            // Adds one more lifecycle delegate and a toolbar mapping that empties menu icons
            // before MAUI maps the toolbar items again.
            builder.ApplyToolbarItemRefreshFix(containerRegistry);

            builder
                .UseMobileUIEffects()
                .UseMobileUIHandlers();

            // The core layer is added last, after the UI registrations.
            return builder.UseMobileCore(containerRegistry);
        }

        private static MauiAppBuilder UseMobileUIEffects(this MauiAppBuilder builder)
        {
#if ANDROID
            builder.ConfigureEffects(effects =>
            {
                effects.Add<MapCameraEffect, MapCameraPlatformEffect>();
                effects.Add<MultiTapEffect, MultiTapPlatformEffect>();
                effects.Add<PanEffect, PanPlatformEffect>();
                effects.Add<PinchEffect, PinchPlatformEffect>();
                effects.Add<RoundCornersEffect, RoundCornersPlatformEffect>();
                effects.Add<ShadowEffect, ShadowPlatformEffect>();
                effects.Add<SwipeEffect, SwipePlatformEffect>();
                effects.Add<VideoRenderingEffect, VideoRenderingPlatformEffect>();
                effects.Add<VisibleItemEffect, VisibleItemPlatformEffect>();
            });

            // Platform effects are added by a second ConfigureEffects call, which runs after the
            // shared effects above.
            builder.UsePlatformsMobileUIEffects();
#endif

            return builder;
        }
        private static MauiAppBuilder UseMobileUIHandlers(this MauiAppBuilder builder)
        {
#if ANDROID
            builder.ConfigureMauiHandlers(handlers =>
            {
                handlers.AddHandler<ExtendedButton, ExtendedButtonHandler>();
                handlers.AddHandler<ExtendedDatePicker, ExtendedDatePickerHandler>();
                handlers.AddHandler<ExtendedImage, ExtendedImageHandler>();
                handlers.AddHandler<ExtendedLabel, ExtendedLabelHandler>();
                handlers.AddHandler<ExtendedScrollView, ExtendedScrollViewHandler>();
                handlers.AddHandler<ExtendedSearchBar, ExtendedSearchBarHandler>();
                handlers.AddHandler<ExtendedViewCell, ExtendedViewCellHandler>();
                handlers.AddHandler<GenVideoPlayer, GenVideoPlayerHandler>();
                handlers.AddHandler<GenEntry, GenEntryHandler>();
                handlers.AddHandler<LineEntry, LineEntryHandler>();
                handlers.AddHandler<CameraPreview, CameraPreviewHandler>();
                handlers.AddHandler<ExtendedTimePicker, ExtendedTimePickerHandler>();
                // Replaces the default handler for the stock CollectionView, so every
                // CollectionView in the app uses this handler and not just subclasses.
                handlers.AddHandler<CollectionView, CollectionViewHandler>();
                // List and table views are wired to renderer types through AddHandler.
                handlers.AddHandler<ExtendedListView, ExtendedListViewRenderer>();
                handlers.AddHandler<ExtendedTableView, ExtendedTableViewRenderer>();
            });

            // The mapper tweaks in this call change the static handler mappers, so they apply to
            // every ImageButton, Picker and TimePicker, not only the extended controls.
            builder.UsePlatformsMobileUIHandlers();
#endif

            return builder;
        }

        private static void RegisterMobileUI(IContainerRegistry containerRegistry)
        {
#if ANDROID
            containerRegistry.Register<IVideoDecoderFactory, VideoDecoderFactory>();
#endif
            containerRegistry.RegisterSingleton<IElementCleanupService, ElementCleanupService>();
            // Four aggregated delegates share this interface, so a navigation lifecycle event
            // reaches each of them and not only the last one registered.
            containerRegistry.RegisterForAggregation<INavigationPageLifeCycleDelegate, TabbedPageViewModelAppearingCallForwarding>();
            containerRegistry.RegisterForAggregation<INavigationPageLifeCycleDelegate, PageViewModelAppearingCallForwarding>();
            containerRegistry.RegisterForAggregation<INavigationPageLifeCycleDelegate, PageDestroyedCallForwarding>();
            containerRegistry.RegisterForAggregation<INavigationPageLifeCycleDelegate, ToolbarItemsManager>();
            containerRegistry.RegisterSingleton<IImageService, ImageService>();

            // Allows ExecuteShutterEvent to be broadcast to every subscriber.
            containerRegistry.RegisterForEventBroadcasting<ExecuteShutterEvent>();
        }

        /// <summary>
        /// Fix a bug where the Toolbar item icon doesn't refresh when the page is appearing.
        /// </summary>
        private static MauiAppBuilder ApplyToolbarItemRefreshFix(this MauiAppBuilder builder, IContainerRegistry containerRegistry)
        {
            // Updates toolbar items during navigation, alongside the icon clearing below, so icons
            // appear again when a page comes back into view.
            containerRegistry.RegisterForAggregation<INavigationPageLifeCycleDelegate, ToolbarItemsOnNavigationUpdater>();

#if ANDROID
            builder.ConfigureMauiHandlers(_ =>
            {
                // Prepended so it runs before the stock ToolbarItems mapping. Existing native menu
                // icons are cleared first, and the stock mapping then sets them again instead of
                // keeping the old drawables.
                ToolbarHandler.Mapper.PrependToMapping("ToolbarItems", (toolbarHandler, _) =>
                {

                    // Menu may be null before the toolbar has inflated one. A null count is
                    // treated as zero, and the loop is skipped.
                    var numMenuItems = toolbarHandler.PlatformView.Menu?.Size();
                    if ((numMenuItems ?? 0) > 0)
                    {
                        for (int i = 0; i < numMenuItems; i++)
                        {
                            // The menu is read again on each pass, and an item that comes back
                            // null is skipped instead of being dereferenced.
                            var item = toolbarHandler.PlatformView.Menu?.GetItem(i);
                            if (item is null)
                                continue;

                            item.SetIcon(null as Drawable);
                        }
                    }
                });
            });
#endif

            return builder;
        }

#if ANDROID
        private static MauiAppBuilder UsePlatformsMobileUIEffects(this MauiAppBuilder builder)
            => builder.ConfigureEffects(effects =>
            {
                effects.Add<MapUserLocationEffect, MapUserLocationPlatformEffect>();
            });

        private static MauiAppBuilder UsePlatformsMobileUIHandlers(this MauiAppBuilder builder)
        {
            // Runs after the stock Padding mapping. Clipping to the outline keeps the image inside
            // the button's shaped background.
            ImageButtonHandler.Mapper.AppendToMapping("Padding", MapImageButton);
            // A Focus command on a picker opens its dialog by simulating a click on the native
            // view, so code that sets focus also shows the choices.
            PickerHandler.CommandMapper.AppendToMapping("Focus", ForcePickerFocus);
            TimePickerHandler.CommandMapper.AppendToMapping("Focus", ForceTimePickerFocus);

            return builder.ConfigureMauiHandlers(handlers =>
            {
                handlers.AddHandler<FlyoutPage, FlyoutPageHandler>();
                handlers.AddHandler<SwipeView, SwipeViewHandlerDroid>();
            });
        }

        private static void ForcePickerFocus(IPickerHandler handler, IPicker picker, object arg) 
            => handler.PlatformView.PerformClick();

        private static void ForceTimePickerFocus(ITimePickerHandler handler, ITimePicker timePicker, object arg) 
            => handler.PlatformView.PerformClick();

        private static void MapImageButton(Microsoft.Maui.Handlers.IImageButtonHandler handler, Microsoft.Maui.IImageButton view)
        {
            handler.PlatformView.ClipToOutline = true;
        }
#endif
    }
}
