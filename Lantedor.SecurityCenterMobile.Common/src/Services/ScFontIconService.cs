/*
 * Turns an icon enum value into a cached image by drawing its font glyph with SkiaSharp. The
 * typeface is fetched once in the constructor. Each request builds a key and, if
 * BufferedImageProvider lacks it, measures the glyph, draws it centred on a transparent bitmap
 * padded by a margin, encodes it and stores it, so later requests with the same key skip drawing.
 * Failures are traced and the caller gets a null image.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using BufferedImage = Lantedor.Mobile.Core.Data.BufferedImage;
using Icons = Lantedor.Client.Enums.Icons;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal class ScFontIconService : IScFontIconService
    {
        /// <summary>
        /// Stays null when loading fails in the constructor, because the exception is only traced
        /// there.
        /// </summary>
        private readonly SKTypeface _typeface;

        /// <summary>
        /// Created on the first call of the argument-less overload and reused by every later call.
        /// </summary>
        private ScFontIconArgs _defaultScFontIconArgs;

        public ScFontIconService(IScFontTypefaceService scFontTypefaceService)
        {
            try
            {
                _typeface = scFontTypefaceService.GetTypeFace();
            }
            catch (Exception ex)
            {
                Microsoft.Maui.Controls.Application.Current.Trace("Failed to load font", ex);
            }
        }

        /// <summary>
        /// Encodes the bitmap with SkiaSharp's default encoder and exposes the encoded bytes as a
        /// stream for the image cache.
        /// </summary>
        private Stream GetImageStream(SKBitmap bitmap)
        {
            SKImage image = SKImage.FromBitmap(bitmap);
            SKData data = image.Encode();
            return data.AsStream();
        }

        private SKBitmap CreateBitmapFromText(string fonticon, ScFontIconArgs args)
        {
            using (SKPaint paint = new SKPaint())
            using (SKFont font = new SKFont(this._typeface, args.FontSize))
            {
                paint.Color = args.FontColor.ToSKColor();

                // The bounds are relative to the baseline, so Top is negative for the part of the
                // glyph above it.
                font.MeasureText(fonticon, out SKRect textBounds, paint);

                //Add some safety around the icon
                int margin = args.Margin;

                // The measured size is truncated to whole pixels before the margin is added on
                // both sides: a width of 23.7 with margin 4 gives 23 + 8 = 31.
                var width = (int)textBounds.Width + 2 * margin;
                var height = (int)textBounds.Height + 2 * margin;


                SKBitmap bitmap = new SKBitmap(width, height);

                using (SKCanvas canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear();
                    // Centre alignment at width / 2 centres the glyph horizontally, and the
                    // baseline at -Top + margin puts the glyph's top edge margin pixels down; Top
                    // = -20 and margin 4 give a baseline at y = 24.
                    canvas.DrawText(fonticon, width / 2, -textBounds.Top + margin, SKTextAlign.Center, font, paint);
                    return bitmap;
                }
            }
        }

        public BufferedImage GetBufferedImage(Icons icon, ScFontIconArgs args)
        {
            try
            {
                var fonticon = icon.GetIcon(true);

                // The key holds only the glyph string and the font size, so requests sharing both
                // reuse the first stored image.
                var bufferedImageKey = $"{fonticon}-{args.FontSize}";

                if(!BufferedImageProvider.Contains(bufferedImageKey))
                {
                    var bitmap = CreateBitmapFromText(fonticon, args);

                    using (Stream stream = GetImageStream(bitmap))
                    {
                        BufferedImageProvider.AddBufferedImage(bufferedImageKey, stream);
                    }
                }

                return BufferedImageProvider.GetBufferedImage(bufferedImageKey, null);
            }
            catch (Exception ex)
            {
                // Any failure while drawing, encoding or caching is traced here and turns into a
                // null result.
                Microsoft.Maui.Controls.Application.Current.Trace($"Failed to load icon {icon}", ex);
                return null;
            }
        }

        public BufferedImage GetBufferedImage(Icons icon)
        {
            _defaultScFontIconArgs ??= new ScFontIconArgs();
            return GetBufferedImage(icon, _defaultScFontIconArgs);
        }
    }
}
