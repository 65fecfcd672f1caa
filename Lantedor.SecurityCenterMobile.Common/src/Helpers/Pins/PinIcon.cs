/*
 * Builds map pin icons from stacked draw layers and caches the result. A Builder collects layers
 * in a PinIconDrawLayers and scales each args object as it is added. Build shifts all layers so
 * the top-left corner is at zero, hashes them, and asks the cache for an icon with that hash. The
 * bitmap is rendered only when the cache has none. A PinIcon exposes the bitmap, its size, and the
 * anchor as a fraction of that size.
 */
using Lantedor.Mobile.Core.Cache;
using Lantedor.Workspace.Services;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

/// <summary>
/// Represents a map pin icon, including its last bitmap and anchor position within the displayed ones
/// </summary>
internal class PinIcon : IPinIcon
{
    public float AnchorX { get; }
    public float AnchorY { get; }
    public int Width => Bitmap.Width;
    public int Height => Bitmap.Height;

    public SKBitmap Bitmap { get; }

    private PinIcon(PinIconDrawLayers pinDrawLayers)
    {
        // The anchor is stored as a fraction of the size: an anchor X of 12 in a 24-pixel-wide
        // icon gives 0.5.
        AnchorX = (float)pinDrawLayers.AnchorPointX / pinDrawLayers.Width;
        AnchorY = (float)pinDrawLayers.AnchorPointY / pinDrawLayers.Height;
        Bitmap = pinDrawLayers.GetBitmap();
    }

    public string ToBase64()
    {
        using var data = Bitmap.Encode(SKEncodedImageFormat.Png, 100);
        using var stream = data.AsStream();
        using var binaryReader = new BinaryReader(stream);

        var content = binaryReader.ReadBytes((int)stream.Length);
        return Convert.ToBase64String(content);
    }

    public class Builder : IDisposable
    {
        private readonly ICache _pinCache;
        private readonly InMemoryCacheEntryOptions _pinIconCacheOptions;

        private readonly PinIconDrawLayers _pinDrawLayers;
        /// <summary>
        /// Set the scale before any AnchorAt or Add call. Each of those applies the current scale
        /// at once, and a later SetScale does not rescale what was already added.
        /// </summary>
        private double _scale = 1.0;

        public Builder(ICache cache)
        {
            _pinCache = cache;
            _pinIconCacheOptions = new InMemoryCacheEntryOptions()
                .SetAbsoluteExpiration(TimeSpan.FromMinutes(10))
                .SetPriority(InMemoryCacheItemPriority.Low);

            _pinDrawLayers = new PinIconDrawLayers();
        }

        public Builder SetScale(double scale)
        {
            _scale = scale;
            return this;
        }

        public Builder AnchorAt(int x, int y)
        {
            var scaledX = (int)(x * _scale);
            var scaledY = (int)(y * _scale);
            _pinDrawLayers.SetAnchorPoint(scaledX, scaledY);
            return this;
        }

        public Builder AddText(string text, TextDrawLayerArgs args)
        {
            // Scale changes the args object itself, so passing the same args to a second builder
            // scales it again.
            args.Scale(_scale);
            _pinDrawLayers.AddText(text, args);
            return this;
        }

        public Builder AddBitmap(SKBitmap bitmap, BitmapDrawLayerArgs args)
        {
            args.Scale(_scale);
            _pinDrawLayers.AddBitmapLayer(bitmap, args);
            return this;
        }

        public Builder AddOval(OvalDrawLayerArgs args)
        {
            args.Scale(_scale);
            _pinDrawLayers.AddOvalLayer(args);
            return this;
        }

        public Builder AddBypass(BypassXDrawLayerArgs args)
        {
            args.Scale(_scale);
            _pinDrawLayers.AddBypassLayer(args);
            return this;
        }

        public PinIcon Build()
        {
            _pinDrawLayers.Normalize();

            var hash = _pinDrawLayers.GetHashCode();
            // The factory reads the layers only when the cache has no entry, so Build must run
            // before Dispose releases the layers' image filters.
            return _pinCache.GetOrCreate(hash, () => new PinIcon(_pinDrawLayers), _pinIconCacheOptions);
        }

        public void Dispose()
        {
            _pinDrawLayers.Dispose();
        }
    }
}
