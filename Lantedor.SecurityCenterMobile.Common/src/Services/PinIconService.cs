/*
 * Builds map pin icons for map object views by adding drawing layers to a pin icon builder backed
 * by a cache. GetPinIcon anchors the pin at the origin and optionally adds two halo ovals. It then
 * draws the map pin glyph three times: a blurred mask, a slightly larger outline and the
 * tint-colored body. Inside the pin it places either a name abbreviation or the view's own icon,
 * and it adds a bypass cross when the view is bypassed. The glyph comes from the font icon service
 * using shared arguments with a margin of 15, and the asynchronous overload only wraps the
 * synchronous one.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.SecurityCenterMobile.Common.Helpers;
using Lantedor.SecurityCenterMobile.Common.Helpers.Pins;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Views;
using Lantedor.Workspace.Services;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Converters;

using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal class PinIconService : IPinIconService
    {
        private readonly ICache _pinIconCache;
        private readonly IScFontIconService _scFontIconService;
        /// <summary>
        /// This margin is passed to the font icon service and also subtracted in the pin geometry,
        /// so the two stay consistent only while both read this one instance.
        /// </summary>
        private readonly ScFontIconArgs mapPinBitmapArgs;

        public PinIconService(ICache cache, IScFontIconService scFontIconService)
        {
            _pinIconCache = cache;
            _scFontIconService = scFontIconService;
            mapPinBitmapArgs = new ScFontIconArgs
            {
                Margin = 15
            };
        }

        private SKBitmap GetSKBitmapFor(Icons icon)
        {
            var bufferedImage = _scFontIconService.GetBufferedImage(icon, mapPinBitmapArgs);
            return SKBitmap.FromImage(bufferedImage.Image);
        }

        public Task<IPinIcon> GetPinIconAsync(IMapObjectView view, double scale)
        {
            return Task.FromResult(GetPinIcon(view, scale));
        }

        public IPinIcon GetPinIcon(IMapObjectView view, double scale)
        {
            var builder = new PinIcon.Builder(_pinIconCache);
            builder.SetScale(scale);

            // All offsets below are measured from this anchor. The halo ovals are centred on it,
            // and the glyph lies mostly at negative y.
            builder.AnchorAt(0, 0);
            if (view is IHaloMapObjectView { HaloVisible: true })
            {
                // Each oval forms a box of side 2r centred on the anchor, so for example r = 20
                // gives (-20, -20, 40, 40).
                var haloLightRadius = (int)IntrusionDetectionModuleVisualConstants.HaloRadiusPx;
                var outLayerArgs =
                    new OvalDrawLayerArgs(-haloLightRadius, -haloLightRadius, 2 * haloLightRadius, 2 * haloLightRadius)
                    {
                        Color = IntrusionDetectionModuleVisualConstants.HaloColor
                    };

                builder.AddOval(outLayerArgs);

                var haloTargetRadius = (int)IntrusionDetectionModuleVisualConstants.HaloTargetRadiusPx;
                var inLayerArgs =
                    new OvalDrawLayerArgs(
                        -haloTargetRadius,
                        -haloTargetRadius,
                        2 * haloTargetRadius,
                        2 * haloTargetRadius)
                    {
                        Color = IntrusionDetectionModuleVisualConstants.HaloTargetColor
                    };

                builder.AddOval(inLayerArgs);
            }

            var bitMap = GetSKBitmapFor(Icons.Mappin);

            var baseIconWidth = bitMap.Width;
            var baseIconHeight = bitMap.Height;

            // Example with a 100×120 glyph and a margin of 15: vertical offset -105, left offset
            // -50, inner width 70, inner height 90, top offset -90 and inner left -35. The "base"
            // values place the full glyph including its margin. The "bitmap" values describe the
            // area inside the margin, where the abbreviation, icon and cross go.
            var baseIconVerticalOffset = -baseIconHeight + mapPinBitmapArgs.Margin;
            var baseIconLeftOffset = -baseIconWidth / 2;
            var baseIconBitmapWidth = baseIconWidth - 2 * mapPinBitmapArgs.Margin;
            var baseIconBitmapHeight = baseIconHeight - 2 * mapPinBitmapArgs.Margin;
            var baseIconTopOffset = -baseIconBitmapHeight;
            var baseIconBitmapMargin = -baseIconBitmapWidth / 2;

            //tint color mask with low alpha to ensure a pin icon is visible on the same color background (but with visibly different tint color)
            //mask is blurred to reduce outline of the bitmap
            var tintColor = view.TintColor;
            // The mask keeps only the tint's alpha over black, so a translucent tint gets an
            // equally translucent shadow.
            var filterMaskColor = Color.FromRgba(0, 0, 0, tintColor.Alpha).ToSKColor();
            var bitmapDrawLayerArgs = new BitmapDrawLayerArgs(baseIconLeftOffset, baseIconVerticalOffset, baseIconWidth, baseIconHeight)
            {
                Color = filterMaskColor,
                ImageFilter = SKImageFilter.CreateBlur(10, 10)
            };
            builder.AddBitmap(bitMap, bitmapDrawLayerArgs); // mask

            //another outline
            var outlineArgs = new BitmapDrawLayerArgs(baseIconLeftOffset - 3, baseIconVerticalOffset - 3, baseIconWidth + 6, baseIconHeight + 6)
            {
                Color = filterMaskColor,
            };
            // This outline is 3 pixels larger than the body on every side; for the glyph above
            // that is 106×126 at (-53, -108).
            builder.AddBitmap(bitMap, outlineArgs);

            // tint color bitmap
            var baseIconArgs = new BitmapDrawLayerArgs(baseIconLeftOffset, baseIconVerticalOffset, baseIconWidth, baseIconHeight)
            {
                Color = tintColor.ToSKColor()
            };
            builder.AddBitmap(bitMap, baseIconArgs);

            if (view is INameAbbreviationSupport nameAbbreviationSupport
                && nameAbbreviationSupport.UseNameAbbreviationOnMapPin
                && !string.IsNullOrEmpty(nameAbbreviationSupport.NameAbbreviation))
            {
                var nameAbbreviation = nameAbbreviationSupport.NameAbbreviation;
                // The text is centred at the middle of the inner area, which is y = -45 for the
                // glyph above. Font size drops by 2 per character with a floor of 5, so "AB" gives
                // 12 and six or more characters give 5.
                var textArgs = new TextDrawLayerArgs(0, baseIconTopOffset + baseIconBitmapHeight / 2)
                {
                    FontSize = Math.Max(16 - nameAbbreviation.Length * 2, 5),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Colors.White.ToSKColor(),
                };
                builder.AddText(nameAbbreviation, textArgs);
            }
            else if (view.Icon?.Image is { } icon)
            {
                var iconBmp = SKBitmap.FromImage(icon);

                // The icon fits a square inset by 15% of the inner width on each side. With an
                // inner width of 70, 10.5 rounds to 10 under Math.Round's round-to-even rule,
                // which leaves a 50-pixel square. iconWidth and iconHeight hold the x and y
                // offsets into the inner area.
                var iconPadding = (int)Math.Round(baseIconBitmapWidth * 0.15);
                var iconWidth = iconPadding;
                var iconHeight = iconPadding;
                var iconBitmapWidth = baseIconBitmapWidth - 2 * iconPadding;
                var iconBitmapHeight = iconBitmapWidth;
                // The shorter side is scaled to keep the aspect ratio and then centred. For
                // example, a 40×20 icon becomes 50×25 and is drawn at (-25, -68). A zero-sized
                // bitmap skips this and fills the whole padded square.
                if (iconBmp is { Height: > 0, Width: > 0 })
                {
                    if (iconBmp.Height > iconBmp.Width)
                    {
                        var iconScale = iconBitmapHeight / (double)iconBmp.Height;
                        iconBitmapWidth = (int)Math.Round(iconBmp.Width * iconScale);
                        iconWidth += (iconBitmapHeight - iconBitmapWidth) / 2;
                    }
                    else
                    {
                        var iconScale = iconBitmapWidth / (double)iconBmp.Width;
                        iconBitmapHeight = (int)Math.Round(iconBmp.Height * iconScale);
                        iconHeight += (iconBitmapWidth - iconBitmapHeight) / 2;
                    }
                }

                // When IsIconColorBasedOnTintColor is set, the contrast converter picks black or
                // white against the tint for the icon. Otherwise no color is passed.
                var iconColor = view.IsIconColorBasedOnTintColor ? BlackWhiteContrastColorConverter.Convert(tintColor).ToSKColor() : (SKColor?)null;
                var iconArgs = new BitmapDrawLayerArgs(baseIconBitmapMargin + iconWidth, baseIconTopOffset + iconHeight, iconBitmapWidth, iconBitmapHeight)
                {
                    Color = iconColor,
                };
                builder.AddBitmap(iconBmp, iconArgs);
            }

            if (view is IBypassableMapObjectView { IsBypassed: true })
            {
                // The cross is a square sized as a fraction of the inner width. Both offsets use
                // the width, so the cross is centred in a width-by-width square at the top of the
                // inner area.
                var bypassXSize = (int)(baseIconBitmapWidth * IntrusionDetectionModuleVisualConstants.BypassXSizeRelativeToPin);
                var bypassXDrawLayerArgs =
                    new BypassXDrawLayerArgs(
                        baseIconBitmapMargin + (baseIconBitmapWidth - bypassXSize) / 2,
                        baseIconTopOffset + (baseIconBitmapWidth - bypassXSize) / 2,
                        bypassXSize,
                        bypassXSize)
                    {
                        BrushWidth = (float)IntrusionDetectionModuleVisualConstants.BypassXBrushWidthPx
                    };

                builder.AddBypass(bypassXDrawLayerArgs);
            }

            // The builder is disposed only after Build has produced the icon.
            var result = builder.Build();
            builder.Dispose();
            return result;
        }
    }
}
