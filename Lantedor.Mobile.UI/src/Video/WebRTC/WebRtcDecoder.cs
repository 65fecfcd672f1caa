/*
 * Passes WebRTC video tracks to a renderer view instead of decoding bytes. Each Decode call queues
 * work on the main thread. That work creates the renderer on first use, subscribes to its size
 * changes and raises RenderingSurfaceReady, then applies mirroring and switches the renderer to
 * the data's track. Size changes from the renderer are re-raised as ResolutionChanged. Dispose
 * unsubscribes from the renderer and disposes it.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.WebRTC;

/// <summary>
/// Decodes WebRtc stream
/// </summary>
internal sealed class WebRtcDecoder : IVideoDecoder
{
    private readonly Func<IWebRtcRenderer> _rendererCreationFunction;
    private bool _isDisposed;

    private IWebRtcRenderer? _nativeRenderer;

    /// <inheritdoc />
    public event EventHandler<INativeVideoRenderer>? RenderingSurfaceReady;

    /// <inheritdoc />
    public event EventHandler<Size>? ResolutionChanged;

    /// <inheritdoc />
    public bool ShouldFlushOnRendererConnection => false;

    public WebRtcDecoder(Func<IWebRtcRenderer> rendererCreationFunction)
    {
        _rendererCreationFunction = rendererCreationFunction;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _isDisposed = true;

        if (_nativeRenderer != null)
        {
            _nativeRenderer.VideoSizeChanged -= OnVideoSizeChanged;

            _nativeRenderer.Dispose();
            _nativeRenderer = null;
        }
    }
    
    /// <inheritdoc />
    public void Decode(IVideoData videoData)
    {
        if (_isDisposed) 
            return;
        
        if (videoData is not WebRtcData webRtcVideoData)
        {
            // Any video data other than WebRtcData throws instead of being ignored.
            throw new ArgumentException($"WebRTCDataDecoder only works with a WebRTCVideoData");
        }

        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The check is repeated inside the queued action because Dispose can run between
            // queueing and execution.
            if (_isDisposed)
                return;
            
            if (_nativeRenderer == null)
            {
                _nativeRenderer = _rendererCreationFunction();
                _nativeRenderer.VideoSizeChanged += OnVideoSizeChanged;
                RenderingSurfaceReady?.Invoke(this, _nativeRenderer);
            }

            // Each call re-applies mirroring and hands over the track, and the renderer detaches
            // from any previous track first.
            _nativeRenderer.SetMirror(webRtcVideoData.ShouldMirror);
            _nativeRenderer.UpdateStreamSource(webRtcVideoData.WebRtcVideoTrack);
        });
    }

    private void OnVideoSizeChanged(object? sender, Size videoSize)
    {
        ResolutionChanged?.Invoke(this, videoSize);
    }
}
