/*
 * Turns each MJPEG frame into an image load through the image service and hands that load to a
 * renderer view, which is created on first use on the main thread. Frames that arrive before the
 * renderer exists are parked, and only the latest is kept. The creation callback raises
 * RenderingSurfaceReady and then replays that parked frame through Decode. Each successful load
 * reports the image's original size, and ResolutionChanged fires only when that size differs from
 * the last one. Dispose sets a flag that makes both Decode and a still-pending renderer creation
 * return early.
 */
using FFImageLoading;
using FFImageLoading.Work;
using Lantedor.Mobile.UI.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.MJPEG;

/// <summary>
/// Decodes MJPEG stream
/// </summary>
internal sealed class MJPEGDecoder : IVideoDecoder
{
    private readonly IImageService _imageService;
    private readonly Func<IMJPEGVideoRenderer> _rendererCreationFunction;
    private IMJPEGVideoRenderer? _mjpegRenderer;
    private Size _resolution = Size.Zero;
    private bool _isDisposed;

    /// <summary>
    /// Set once the creation callback is queued, so that later frames arriving before the renderer
    /// exists do not queue more creations.
    /// </summary>
    private bool _buildingSurface;
    /// <summary>
    /// Each frame that arrives while the renderer is missing overwrites this one, so only the
    /// newest frame is replayed once the renderer is built.
    /// </summary>
    private IVideoData? _lastVideoDataReceivedWhileBuildingSurface;
    
    /// <inheritdoc />
    public event EventHandler<INativeVideoRenderer>? RenderingSurfaceReady;

    /// <inheritdoc />
    public event EventHandler<Size>? ResolutionChanged;

    /// <inheritdoc />
    public bool ShouldFlushOnRendererConnection => true;

    /// <summary>
    /// Initializes a new instance of the <see cref="MJPEGDecoder"/> class with a ImageService.
    /// </summary>
    /// <param name="imageService">ImageService for decoding images</param>
    /// <param name="rendererCreationFunction"></param>
    public MJPEGDecoder(IImageService imageService, Func<IMJPEGVideoRenderer> rendererCreationFunction)
    {
        _rendererCreationFunction = rendererCreationFunction;
        _imageService = imageService;
    }

    /// <inheritdoc />
    public void Decode(IVideoData videoData)
    {
        // A null frame, or a frame with null bytes, ends here; this also covers the replay in
        // CreateNativeRenderer when no frame was parked.
        if (videoData?.RawData == null || _isDisposed)
            return;

        if (_mjpegRenderer == null)
        {
            _lastVideoDataReceivedWhileBuildingSurface = videoData;
            if (!_buildingSurface)
            {
                _buildingSurface = true;
                // The renderer is a view, so it is built on the UI thread; BeginInvokeOnMainThread
                // only queues the work, and this call returns without waiting.
                MainThread.BeginInvokeOnMainThread(CreateNativeRenderer);
            }

            return;
        }
        
        // If the image service has no instance, task is null and this frame is skipped; otherwise
        // the loader pulls the bytes through GetBitmapStream and reports the image size to
        // ComputeResolution.
        var task = _imageService.Instance?
            .LoadStream(token => GetBitmapStream(token, videoData?.RawData))
            .FadeAnimation(false)
            .Success(ComputeResolution);

        if (task != null)
        {
            _mjpegRenderer?.LoadImage(task);
        }
    }

    private void ComputeResolution(ImageInformation imageSize, LoadingResult result)
    {
        // Only loads that produced an image, from the stream or from a cache, update the
        // resolution; any other result leaves it unchanged.
        if (result is not (LoadingResult.Stream or LoadingResult.MemoryCache or LoadingResult.DiskCache))
            return;

        var currentResolution = new Size(imageSize.OriginalWidth, imageSize.OriginalHeight);
        
        // For example, a 1280x720 frame after 640x480 frames raises ResolutionChanged once, and
        // later 1280x720 frames raise nothing.
        if (!_resolution.Equals(currentResolution))
        {
            _resolution = currentResolution;
            ResolutionChanged?.Invoke(this, _resolution);
        }
    }

    /// <summary>
    /// Convert a byte array to <see cref="Task"/> of stream
    /// </summary>
    /// <param name="token">The cancellation token provided by the image loading framework</param>
    /// <param name="data">The byte array data</param>
    /// <returns>A <see cref="Task"/> of <see cref="Stream"/></returns>
    private Task<Stream> GetBitmapStream(CancellationToken token, byte[] data)
    {
        var streamSource = new TaskCompletionSource<Stream>();
        // The result is set immediately, so the returned task is already complete; the token is
        // not used.
        streamSource.TrySetResult(new MemoryStream(data));
        return streamSource.Task;
    }
    
    /// <inheritdoc />
    public void Dispose()
    {
        _isDisposed = true;

        _mjpegRenderer?.Dispose();
        _mjpegRenderer = null;
        _lastVideoDataReceivedWhileBuildingSurface = null;
    }

    private void CreateNativeRenderer()
    {
        if (_isDisposed)
            return;

        // _mjpegRenderer is set before the replay below, so that replay takes the image-loading
        // path instead of parking the frame again.
        _mjpegRenderer = _rendererCreationFunction();
        RenderingSurfaceReady?.Invoke(this, _mjpegRenderer);
        Decode(_lastVideoDataReceivedWhileBuildingSurface!);
    }
}
