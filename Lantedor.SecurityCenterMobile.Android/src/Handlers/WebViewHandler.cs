/*
 * WebView handler that, while connected, switches the app's soft-input mode to Resize and restores
 * the earlier mode on disconnect. It also replaces the WebViewClient with one that catches URLs of
 * the app's custom scheme. Caught URLs are published through CustomUrlSchemeCallbackEvent and not
 * loaded; other URLs go to the standard MAUI client.
 */
using System.Diagnostics.CodeAnalysis;
using Android.Graphics;
using Android.Webkit;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Application = Microsoft.Maui.Controls.Application;
using PlatformConfiguration = Microsoft.Maui.Controls.PlatformConfiguration;
using WebView = Microsoft.Maui.Controls.WebView;

namespace Lantedor.SecurityCenterMobile.Android.Handlers;

public sealed class WebViewHandler : Microsoft.Maui.Handlers.WebViewHandler
{
    /// <summary>
    /// Built on the base Mapper, so the change below applies only to this handler type.
    /// </summary>
    private static readonly PropertyMapper<WebView, WebViewHandler> PropertyMapper = new(Mapper);

    private IPlatformElementConfiguration<PlatformConfiguration.Android, Application>? PlatformApplication => Application.Current?.On<PlatformConfiguration.Android>();
    /// <summary>
    /// Mode read at connect time; null means there was nothing to restore.
    /// </summary>
    private WindowSoftInputModeAdjust? _adjustModeInUse;

    static WebViewHandler()
    {
        // previousMethod is never called, so the default client is replaced, not wrapped.
        PropertyMapper.ModifyMapping<WebView, WebViewHandler>("WebViewClient", MapWebViewClient);
    }

    public WebViewHandler() : base(PropertyMapper, null)
    {
    }

    public static void MapWebViewClient(WebViewHandler handler, WebView webView, Action<IElementHandler, IElement> previousMethod)
    {
        handler.PlatformView.SetWebViewClient(new CustomUrlSchemeAwareWebViewClient(handler));
    }

    protected override void ConnectHandler(global::Android.Webkit.WebView platformView)
    {
        base.ConnectHandler(platformView);
        // Read before being overwritten so DisconnectHandler can put it back.
        _adjustModeInUse = PlatformConfiguration.AndroidSpecific.Application.GetWindowSoftInputModeAdjust(PlatformApplication);
        PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(PlatformApplication, WindowSoftInputModeAdjust.Resize);
    }

    protected override void DisconnectHandler(global::Android.Webkit.WebView platformView)
    {
        if (_adjustModeInUse is { } adjustMode)
        {
            PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(PlatformApplication, adjustMode);
        }

        base.DisconnectHandler(platformView);
    }

    private sealed class CustomUrlSchemeAwareWebViewClient : MauiWebViewClient
    {
        private const string HorizonCustomUrlScheme = "com.lantedor.securitycenter.cloud:/";
        public CustomUrlSchemeAwareWebViewClient(Microsoft.Maui.Handlers.WebViewHandler handler) : base(handler)
        {
        }

        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView? view, IWebResourceRequest? request)
        {
            var url = request?.Url?.ToString();
            // Prefix match ignoring case under the current culture; a null request or URL falls
            // through to the base client.
            if (url?.StartsWith(HorizonCustomUrlScheme, StringComparison.CurrentCultureIgnoreCase) == true)
            {
                InstanceResolver.Resolve<CustomUrlSchemeCallbackEvent>().Publish(url);
                // Returning true stops the WebView from loading the URL itself.
                return true;
            }
            return base.ShouldOverrideUrlLoading(view, request);
        }
    }
}
