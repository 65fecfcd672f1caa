/*
 * An Android TextureView that hosts a hardware H.264 ("video/avc") MediaCodec decoder and draws
 * its output onto the view's surface. TryStartCodec configures and starts the codec only when a
 * callback has been set through SetRendererCallback, a surface exists from
 * OnSurfaceTextureAvailable, and the view is not disposed. Whichever of the callback or the
 * surface arrives last triggers the start. If the codec is already configured, a new surface is
 * only swapped in as the output. Snapshots copy the view's current content as a bitmap with the
 * view's transform applied.
 */
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Lantedor.Mobile.UI.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.Renderers;

public sealed class H264Renderer : TextureView, TextureView.ISurfaceTextureListener, INativeVideoRenderer
{
    private readonly ILogger _logger;
    
    private MediaCodec? _codec;
    private MediaFormat? _mediaFormat;
    private Surface? _surface;

    /// <summary>
    /// True from a successful Configure and Start until the next reset; it decides whether
    /// TryStartCodec configures the codec or only redirects its output.
    /// </summary>
    private bool _codecConfigured;
    private bool _isDisposed;

    public bool MediaCodecCallbackSet { get; private set; }
    
    public H264Renderer(ILogger<H264Renderer> logger, Activity activity) : base(activity)
    {
        _logger = logger;
        
        SurfaceTextureListener = this;
        
        // The codec is configured with this fixed 1920x1080 AVC format.
        _mediaFormat = MediaFormat.CreateVideoFormat("video/avc", 1920, 1080);
        _codec = MediaCodec.CreateDecoderByType("video/avc");
    }
    
    /// <inheritdoc />
    public byte[] GetImageByteArray()
    {
        byte[]? result = null;
        
        Bitmap? bitmap = null;
        try
        {
            bitmap = GetImageBitmap();

            result = bitmap?.ToByteArray();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error trying to get snapshot");
        }
        finally
        {
            // The bitmap here is the transformed copy from GetImageBitmap and belongs to this
            // method, so it is recycled once converted.
            bitmap?.Recycle();
            bitmap?.Dispose();
        }

        // The result stays null when the view has no content or conversion failed, even though the
        // return type is not nullable.
        return result!;
    }

    /// <inheritdoc />
    public Bitmap? GetImageBitmap()
    {
        // Before layout, or while the surface texture is unavailable, there is nothing to read.
        if (Width == 0 || Height == 0 || !IsAvailable)
        {
            return null;
        }
        
        Bitmap? originalImage = GetBitmap(Width, Height);
        Matrix matrix = new Matrix();
        // GetTransform fills the matrix with the view's current transform, so the copy matches
        // what is displayed.
        matrix = GetTransform(matrix);

        return originalImage !=
               null ? Bitmap.CreateBitmap(originalImage, 0, 0, Width, Height, matrix, true) : null;
    }
    
    public void SetRendererCallback(MediaCodec.Callback mediaCodecCallback)
    {
        if (_isDisposed)
            return;

        // A codec that already has a callback is reset before receiving a new one, and so is one
        // given a null callback; ResetCodec does nothing unless the codec was configured.
        if (MediaCodecCallbackSet || mediaCodecCallback == null)
        {
            ResetCodec();
        }

        _codec?.SetCallback(mediaCodecCallback);
        // A null callback leaves the flag false, so TryStartCodec will not start the codec.
        MediaCodecCallbackSet = mediaCodecCallback != null;

        TryStartCodec();

    }

    #region ISurfaceTextureListener

    /// <inheritdoc />
    public void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
    {
        _surface?.Dispose();
        // Replaces any earlier surface wrapper; if a callback is already set, the call below
        // either starts the codec or redirects its output here.
        _surface = new Surface(surface);

        TryStartCodec();
    }

    /// <inheritdoc />
    public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
    {
        _surface?.Dispose();
        _surface = null;

        // Returning true lets the TextureView release the SurfaceTexture itself.
        return true;
    }

    /// <inheritdoc />
    public void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height)
    {
    }

    /// <inheritdoc />
    public void OnSurfaceTextureUpdated(SurfaceTexture surface)
    {
    }

    #endregion

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _isDisposed = true;
            
            // The listener is detached first so that surface callbacks cannot call TryStartCodec
            // during teardown.
            SurfaceTextureListener = null;
            try
            {
                ResetCodec();
                _codec?.Release();
                _codec?.Dispose();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occurred releasing codec");
            }
            finally
            {
                // The finally block clears the codec state even if releasing throws, so later
                // calls see no codec.
                _codec = null;
                
                MediaCodecCallbackSet = false;
                _codecConfigured = false;
            }
            
            _mediaFormat?.Dispose();
            _mediaFormat = null;
            
            _surface?.Release();
            _surface?.Dispose();
            _surface = null;
        }

        base.Dispose(disposing);
    }

    private void ResetCodec()
    {
        if (_codecConfigured)
        {
            // Clearing the flag first also means the TryStartCodec in the catch block configures
            // the replacement codec instead of only calling SetOutputSurface.
            _codecConfigured = false; // To avoid endless loop
            try
            {
                _codec?.Reset();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occurred resetting codec");
                if (!_isDisposed)
                {
                    _codec = MediaCodec.CreateDecoderByType("video/avc");

                    TryStartCodec(); // Start once a new codec was created
                }
            }
        }
    }

    private void TryStartCodec()
    {
        // If any requirement is missing the call returns, and whichever piece arrives later calls
        // it again.
        if (!MediaCodecCallbackSet || _surface == null || _codec == null || _isDisposed)
            return;

        try
        {
            if (!_codecConfigured)
            {
                // The guard above ensures the callback is set before Configure, as asynchronous
                // MediaCodec use requires.
                _codec.Configure(_mediaFormat, _surface, null, 0);
                _codec.Start();
                _codecConfigured = true;
            }
            else
            {
                // For a codec that is already running, only the output surface changes, for
                // example after the view's texture is recreated.
                _codec.SetOutputSurface(_surface);
            }
        }
        catch (Exception e)
        {
            // On failure the error is logged and _codecConfigured keeps its prior value, so a
            // later call tries again.
            _logger.LogError(e, "Error occurred configuring codec");
        }
    }
}
