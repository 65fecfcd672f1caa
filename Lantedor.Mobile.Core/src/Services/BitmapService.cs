/*
 * Decodes encoded image bytes into a SkiaSharp bitmap for callers of IBitmapService.
 */
using SkiaSharp;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IBitmapService"/> over SkiaSharp.
    /// </summary>
    public sealed class BitmapService : IBitmapService
    {
        /// <inheritdoc />
        public SKBitmap Decode(byte[] image)
        {
            // A null decode result becomes an ArgumentException.
            return SKBitmap.Decode(image) ?? throw new ArgumentException("The data is not an image.", nameof(image));
        }
    }
}
