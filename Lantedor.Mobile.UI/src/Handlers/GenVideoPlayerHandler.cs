/*
 * Hosts a GenVideoPlayer's native rendering view inside an Android FrameLayout. On connect it adds
 * the player's current renderer and subscribes to RenderingViewReady, so that later renderer swaps
 * remove the old view and add the new one. Every add and remove runs on the main thread through
 * IThreadService and is skipped once the handler is disconnected.
 */
using Android.Content;
using Android.Widget;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Video;
using Microsoft.Maui.Handlers;
using AView = Android.Views.View;

namespace Lantedor.Mobile.UI.Handlers;

/// <summary>
/// Handler for the video player when using the Android platform.
/// </summary>
public class GenVideoPlayerHandler : ViewHandler<GenVideoPlayer, FrameLayout>
{
    private readonly IThreadService _threadService;
    /// <summary>
    /// Checked inside the queued main-thread work, so a view change that runs after disconnect does
    /// nothing to PlatformView.
    /// </summary>
    private bool _isConnected;

    /// <summary>
    /// Initializes a new instance of the <see cref="GenVideoPlayerHandler"/> class.
    /// </summary>
    public GenVideoPlayerHandler() : base(ViewMapper)
    {
        _threadService = InstanceResolver.Resolve<IThreadService>();
    }

    private GenVideoPlayer VideoPlayer => VirtualView;

    protected override FrameLayout CreatePlatformView()
    {
        return new FrameLayout(Context);
    }

    protected override void ConnectHandler(FrameLayout platformView)
    {
        base.ConnectHandler(platformView);

        // Set before UpdateRenderingView, otherwise the queued lambda would see false and skip
        // adding the renderer.
        _isConnected = true;

        // A renderer that is not an Android View becomes null through the as cast, so nothing is
        // added.
        UpdateRenderingView(null, VideoPlayer.VideoRenderer as AView);

        SubscribeVideoPlayer(VideoPlayer);

        VideoPlayer.OnRendererConnected();

        VirtualView.Flush();
    }

    protected override void DisconnectHandler(FrameLayout platformView)
    {
        // Cleared first so any view update still queued on the main thread is dropped.
        _isConnected = false;

        UnsubscribeVideoPlayer(VideoPlayer);

        base.DisconnectHandler(platformView);
    }

    private void SubscribeVideoPlayer(GenVideoPlayer videoPlayer)
    {
        videoPlayer.RenderingViewReady += OnRenderingViewChanged;
    }

    private void UnsubscribeVideoPlayer(GenVideoPlayer videoPlayer)
    {
        videoPlayer.RenderingViewReady -= OnRenderingViewChanged;
    }

    private void OnRenderingViewChanged(object? sender, ValueChangedEventArgs<INativeVideoRenderer?> args)
    {
        UpdateRenderingView(args.OldValue as AView, args.NewValue as AView);
    }

    private void UpdateRenderingView(AView? oldView, AView? newView)
    {
        _threadService.InvokeOnMainThread(() =>
        {
            if (!_isConnected)
            {
                return;
            }

            if (oldView != null)
            {
                PlatformView.RemoveView(oldView);
            }

            if (newView != null)
            {
                // MatchParent in both directions makes the renderer fill the FrameLayout.
                PlatformView.AddView(newView,
                    new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent));
            }
        });
    }
}
