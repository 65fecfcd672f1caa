/*
 * Decodes image bytes into SkiaSharp bitmaps, transforms them, and re-encodes each new image as
 * JPEG through the shared Decode, Resize and Encode helpers. Each public method decodes its own
 * bitmap and disposes it, along with any intermediate bitmap it makes. Both Try methods hand back
 * the input array unchanged when it already fits, so the returned bool tells whether new bytes
 * were produced. Weight limiting lowers the JPEG quality first and shrinks the dimensions only
 * when quality alone is not enough.
 */
using SkiaSharp;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IImageProcessingService"/> over SkiaSharp.
    /// </summary>
    public sealed class ImageProcessingService : IImageProcessingService
    {
        private const int JpegQuality = 90;
        private const int MinimumJpegQuality = 10;

        /// <inheritdoc />
        public (int Width, int Height) GetSize(byte[] image)
        {
            // The codec reads the image header only, so no pixels are decoded; a null codec means
            // the bytes are not a readable image.
            using var codec = SKCodec.Create(new SKMemoryStream(image)) ?? throw new ArgumentException("The data is not an image.", nameof(image));
            return (codec.Info.Width, codec.Info.Height);
        }

        /// <inheritdoc />
        public byte[] ProportionalResize(byte[] image, int width)
        {
            using var bitmap = Decode(image);
            // Height keeps the source ratio, rounded and at least 1: a 400x300 image resized to
            // width 200 gives round(300*200/400) = 150.
            var height = Math.Max(1, (int)Math.Round(bitmap.Height * (double)width / bitmap.Width));
            using var resized = Resize(bitmap, width, height);
            return Encode(resized, JpegQuality);
        }

        /// <inheritdoc />
        public byte[] RotateImage(byte[] image, float degrees)
        {
            using var bitmap = Decode(image);
            var radians = degrees * Math.PI / 180;
            var sine = Math.Abs(Math.Sin(radians));
            var cosine = Math.Abs(Math.Cos(radians));
            // The new bitmap is the bounding box of the turned image: 100x50 at 90 degrees gives
            // sine 1 and cosine about 0, so 50x100.
            var width = (int)Math.Round(bitmap.Width * cosine + bitmap.Height * sine);
            var height = (int)Math.Round(bitmap.Width * sine + bitmap.Height * cosine);

            using var rotated = new SKBitmap(width, height);
            using (var canvas = new SKCanvas(rotated))
            {
                canvas.Clear(SKColors.Transparent);
                // Canvas transforms compose in order: move the origin to the new centre, rotate,
                // then step back half the source size so the source is drawn centred.
                canvas.Translate(width / 2f, height / 2f);
                canvas.RotateDegrees(degrees);
                canvas.Translate(-bitmap.Width / 2f, -bitmap.Height / 2f);
                canvas.DrawBitmap(bitmap, 0, 0);
            }

            return Encode(rotated, JpegQuality);
        }

        /// <inheritdoc />
        public byte[] CropImage(byte[] image, int x, int y, int width, int height)
        {
            using var bitmap = Decode(image);
            // The rectangle is clipped to the image, so an area partly outside keeps only the
            // overlap: x 80 and width 50 on a 100-wide image gives width 20.
            var area = SKRectI.Intersect(new SKRectI(x, y, x + width, y + height), new SKRectI(0, 0, bitmap.Width, bitmap.Height));
            using var cropped = new SKBitmap(area.Width, area.Height);
            if (!bitmap.ExtractSubset(cropped, area))
            {
                throw new ArgumentException("The area is outside the image.");
            }

            return Encode(cropped, JpegQuality);
        }

        /// <inheritdoc />
        public bool TryLimitImageSizeTo(byte[] image, int maxWidth, int maxHeight, out byte[] result)
        {
            using var bitmap = Decode(image);
            if (bitmap.Width <= maxWidth && bitmap.Height <= maxHeight)
            {
                result = image;
                return false;
            }

            // The smaller ratio makes both sides fit: 4000x3000 into 1000x1000 gives scale 0.25,
            // so 1000x750; sides are truncated but kept at least 1.
            var scale = Math.Min((double)maxWidth / bitmap.Width, (double)maxHeight / bitmap.Height);
            using var resized = Resize(bitmap, Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)));
            result = Encode(resized, JpegQuality);
            return true;
        }

        /// <inheritdoc />
        public bool TryLimitImageWeightTo(byte[] image, int maxBytes, out byte[] result)
        {
            // A light enough image is not decoded at all.
            if (image.Length <= maxBytes)
            {
                result = image;
                return false;
            }

            using var bitmap = Decode(image);
            var current = bitmap;
            try
            {
                while (true)
                {
                    // Tries qualities 90, 80 and so on down to 10 at the current size; the first
                    // encoding that fits is returned.
                    for (var quality = JpegQuality; quality >= MinimumJpegQuality; quality -= 10)
                    {
                        result = Encode(current, quality);
                        if (result.Length <= maxBytes)
                        {
                            return true;
                        }
                    }

                    // A 1x1 bitmap cannot shrink further, so its lowest-quality encoding is
                    // returned even if still too heavy, which ends the loop.
                    if (current.Width <= 1 && current.Height <= 1)
                    {
                        result = Encode(current, MinimumJpegQuality);
                        return true;
                    }

                    // Each pass keeps 4/5 of each side with integer division, e.g. 1000x750
                    // becomes 800x600.
                    var smaller = Resize(current, Math.Max(1, current.Width * 4 / 5), Math.Max(1, current.Height * 4 / 5));
                    if (!ReferenceEquals(current, bitmap))
                    {
                        current.Dispose();
                    }

                    current = smaller;
                }
            }
            finally
            {
                // Disposes the last resized bitmap on return or exception; the decoded one belongs
                // to its using declaration.
                if (!ReferenceEquals(current, bitmap))
                {
                    current.Dispose();
                }
            }
        }

        private static SKBitmap Decode(byte[] image) =>
            SKBitmap.Decode(image ?? throw new ArgumentNullException(nameof(image))) ?? throw new ArgumentException("The data is not an image.", nameof(image));

        private static SKBitmap Resize(SKBitmap bitmap, int width, int height) =>
            bitmap.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));

        private static byte[] Encode(SKBitmap bitmap, int quality)
        {
            // The encoded data is copied into a managed array before the native buffer is
            // disposed.
            using var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, quality);
            return data.ToArray();
        }
    }
}
