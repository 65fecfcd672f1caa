using SkiaSharp;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Turns encoded images (JPEG, PNG...) into bitmaps that can be drawn on.
    /// </summary>
    public interface IBitmapService
    {
        /// <summary>
        /// Decodes the image into a new bitmap the caller disposes.
        /// </summary>
        SKBitmap Decode(byte[] image);
    }
}
