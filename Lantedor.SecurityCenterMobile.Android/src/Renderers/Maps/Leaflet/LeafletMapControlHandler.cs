/*
 * Hosts the Leaflet map page from app assets in an Android WebView for the MAUI LeafletMapControl.
 * ConnectHandler links the bridge to the map engine's JS handler, registers it and loads the page;
 * when the page finishes, OnPageFinished gives the engine a JSHandler that runs scripts through
 * ExecuteJavascript, starts map loading and sizes the map element. After DisconnectHandler sets
 * _isDisconnected, late page callbacks and queued scripts are ignored. Helper classes keep the
 * WebView from scrolling on touch and answer geolocation prompts according to the app's location
 * permission.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Permissions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Handlers;
using View = Android.Views.View;
using WebView = Android.Webkit.WebView;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps.Leaflet
{
    public sealed class LeafletMapControlHandler : ViewHandler<LeafletMapControl, WebView>
    {
        /// <summary>
        /// Must match the object name the page's JavaScript calls, the same one JSBridge.Prefix
        /// uses.
        /// </summary>
        private const string BridgeKey = "jsBridge";
        private const string Url = "file:///android_asset/leaflet/index.html";

        private readonly IThreadService _threadService;
        private readonly ILogger _logger;
        private readonly JSHandler _jsHandler;

        private bool _isDisconnected = false;

        private readonly BlockScrollTouchListener _touchListener = new BlockScrollTouchListener();
        private readonly JSBridge _bridge = new JSBridge();

        public LeafletMapControlHandler() : base(ViewMapper, null)
        {
            // Scripts sent by the engine go through ExecuteJavascript, so they run on the main
            // thread and respect the disconnect flag.
            _jsHandler = new JSHandler(_bridge, ExecuteJavascript);

            _threadService = InstanceResolver.Resolve<IThreadService>();
            _logger = InstanceResolver.Resolve<ILogger<LeafletMapControlHandler>>();
        }

        protected override WebView CreatePlatformView()
        {
            var webClient = new JavascriptWebViewClient(OnPageFinished);

            return CreateWebView(webClient, Context);
        }

        protected override void ConnectHandler(WebView platformView)
        {
            base.ConnectHandler(platformView);

            if (VirtualView.BindingContext is ILeafletMapEngine mapEngine)
            {
                _bridge.LeafletMapJSHandler = mapEngine.LeafletMapJSHandler;
            }

            // Registered before LoadUrl so the page's scripts can reach jsBridge while loading.
            platformView.AddJavascriptInterface(_bridge, BridgeKey);
            platformView.LoadUrl(Url);
        }

        protected override void DisconnectHandler(WebView platformView)
        {
            // Set first so a page-finished callback or script already queued on the main thread
            // bails out instead of touching the disposed view.
            _isDisconnected = true;
            platformView.RemoveJavascriptInterface(BridgeKey);
            platformView.Dispose();

            base.DisconnectHandler(platformView);
        }

        private void OnPageFinished()
        {
            if (_isDisconnected)
            {
                return;
            }

            if (VirtualView.BindingContext is ILeafletMapEngine mapEngine)
            {
                mapEngine.SetHandler(_jsHandler);
                mapEngine.BeginLoadMap();
            }

            UpdateMapSize();
        }

        private void UpdateMapSize()
            => ExecuteJavascript(FormattableString.Invariant($"document.getElementById('map').style=\"height:{VirtualView.Height}px;width:{VirtualView.Width}px;\";"));

        private static JavascriptResultHandler CreateJavascriptResultHandler(Action<string> callback)
        {
            // With no callback, EvaluateJavascript gets a null handler and the script's result is
            // discarded.
            if (callback == null)
            {
                return null;
            }
            
            return new JavascriptResultHandler(callback);
        }

        private WebView CreateWebView(WebViewClient webClient, Context context)
        {
            var webView = new WebView(context);

            webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.SetSupportZoom(false);
            webView.Settings.SetGeolocationEnabled(true);

            webView.SetScrollContainer(false);

            webView.SetOnTouchListener(_touchListener); // To avoid the screen moves constantly when the map is loaded
            webView.HorizontalScrollBarEnabled = false;
            webView.VerticalScrollBarEnabled = false;

            // A scale of 0 lets the WebView use its default scale.
            webView.SetInitialScale(0);

            webView.Settings.CacheMode = CacheModes.NoCache;

            webView.SetWebChromeClient(new LeafletWebClient());
            webView.SetWebViewClient(webClient);

            return webView;
        }

        private void ExecuteJavascript(string script, Action<string> callback = null)
        {
            // WebView methods must run on the UI thread; the disconnect check sits inside the
            // posted action because disconnect can happen between queuing and running.
            _threadService.InvokeOnMainThread(() =>
            {
                try
                {
                    if (_isDisconnected)
                    {
                        return;
                    }

                    PlatformView?.EvaluateJavascript(script, CreateJavascriptResultHandler(callback));
                }
                catch(Exception e)
                {
                    _logger.LogError(e, "Exception occurred while trying to execute javascript code in the webview");
                }
            });
        }
    }

    internal sealed class BlockScrollTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v is WebView webView)
            {
                // Each touch resets the view's scroll to the origin; returning false leaves the
                // event unconsumed, so the map still gets its gestures.
                webView.ScrollX = 0;
                webView.ScrollY = 0;
            }

            return false;
        }
    }

    public sealed class LeafletWebClient : WebChromeClient
    {
        // This needs to be async void to call the callback, this how it's done in Android. 
        public override async void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            // Only checks the current status and never asks the user; a granted location
            // permission allows the page, anything else denies it, and false tells the WebView not
            // to remember the decision.
            var status = await InstanceResolver.Resolve<IPermissionsService>().GetPermission(Permission.Location).CheckStatusAsync();

            bool canShow = status == PermissionStatus.Granted;

            callback?.Invoke(origin, canShow, false);
        }
    }
}
