using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Work;
using Lantedor.Mobile.UI.Extensions;
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.UI.Video.MJPEG;
using Microsoft.Extensions.Logging;
using ImageView = Android.Widget.ImageView;

namespace Lantedor.Mobile.UI.Video.Renderers;

/// <summary>
/// Renders MJPEG stream on a ImageView
/// </summary>
public class MJPEGRenderer : ImageView, IMJPEGVideoRenderer
{
    private bool _isDisposed;
    
    /// <summary>
    /// The ImageService used to decode images from MJPEG stream
    /// </summary>
    private readonly IImageService _imageService;
    private readonly ILogger<MJPEGRenderer> _logger;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="MJPEGRenderer"/> class.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="imageService"><see cref="IImageService"/> to use to decode images from MJPEG stream</param>
    public MJPEGRenderer(Activity activity, IImageService imageService, ILogger<MJPEGRenderer> logger) : base(activity)
    {
        // FitXy stretches each frame to fill the view, ignoring its aspect ratio.
        SetScaleType(ScaleType.FitXy);
        _logger = logger;
        _imageService = imageService;
    }
    
    /// <inheritdoc />
    public Bitmap? GetImageBitmap()
    {
        // A snapshot exists only once the image loader has put a bitmap drawable into the view;
        // otherwise the result is null.
        if (Drawable is BitmapDrawable bitmapDrawable)
        {
            var bitmap = bitmapDrawable.Bitmap;
            if (bitmap != null && GetScaleType() == ScaleType.Matrix)
            {
                // In MATRIX ScaleType, matrix is applied on the ImageView
                return Bitmap.CreateBitmap(bitmap, 0, 0, Width, Height, ImageMatrix, true);
            }

            // In any other scale type, the raw decoded bitmap is returned as is, without the
            // on-screen scaling.
            return bitmap;
        }

        return null;
    }
    
    /// <inheritdoc />
    public byte[] GetImageByteArray()
    {
        byte[]? result = null;
        
        Bitmap? bitmap = null;
        Bitmap? shownBitmap = null;
        try
        {
            shownBitmap = (Drawable as BitmapDrawable)?.Bitmap;
            bitmap = GetImageBitmap();

            result = bitmap?.ToByteArray();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error trying to get snapshot");
        }
        finally
        {
            if (!ReferenceEquals(bitmap, shownBitmap))
            {
                bitmap?.Recycle();
                bitmap?.Dispose();
            }
        }

        return result!;
    }
    
    /// <inheritdoc />
    public void LoadImage(TaskParameter imageLoadingTask)
    {
        // A disposed view, or one with no loader instance, drops the frame silently.
        if (_isDisposed || _imageService.Instance == null)
        {
            return;  
        }
        
        // The loading task decodes the frame and places the result into this view.
        imageLoadingTask.Into(this, _imageService.Instance);
    }
    
    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        _isDisposed = true;

        base.Dispose(disposing);
    }
}
