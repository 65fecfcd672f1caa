/*
 * Draws the signed-in user's name as a rotated, semi-transparent text watermark. The watermark is
 * produced either as a standalone overlay sized to a view or burned into an encoded snapshot.
 * Display flags, opacity, rotation and colour come from role advanced settings, and the user name
 * comes from the server; UpdateWatermarkAsync loads both at construction when already logged on
 * and again on each Connected event. Until a name has been loaded, CreateWatermark returns null.
 * The font size is found by shrinking from a start value until the padded text fits the line
 * through the image centre at the chosen angle.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.ComponentModel;
using Lantedor.Workspace;
using SkiaSharp.Views.Maui.Controls;
using SkiaSharp.Views.Maui;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Mobile.Windows.Controls;
using System.ComponentModel.Design;
using Lantedor.Mobile.Video.Interfaces;
using Microsoft.Maui.Graphics.Converters;
using SkiaSharp;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Video.Extensions;

namespace Lantedor.Mobile.Video.Services;

internal class VideoWatermarkService : IVideoWatermarkService
{
    /// <summary>
    /// Shared bold typeface used for all measuring and drawing; the null family name leaves the
    /// choice of family to SkiaSharp's default.
    /// </summary>
    private static readonly SKTypeface Font = SKTypeface.FromFamilyName(null,SKFontStyle.Bold);
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly IBitmapService _bitmapService;
    private readonly ILogger _logger;
    /// <summary>
    /// Null until UpdateWatermarkAsync finds the user, and only written when the user lookup
    /// returns non-null.
    /// </summary>
    private string _currentUsername;

    public event EventHandler ShowConditionsChanged;
    /// <summary>
    /// The defaults apply until settings load; after loading, each flag holds the settings lookup
    /// result instead.
    /// </summary>
    public bool ShowWhenVideoIsLive { get; private set; } = AdvancedSettingDefinitions.IsCameraWatermarkShownWhenLive.DefaultValue;

    public bool ShowWhenVideoIsInPlayback { get; private set; } = AdvancedSettingDefinitions.IsCameraWatermarkShownOnPlayback.DefaultValue;

    public bool ShowInSnapshot { get; private set; } = AdvancedSettingDefinitions.IsCameraWatermarkShownOnSnapshot.DefaultValue;

    public bool ShowTripleWatermarkOnZoom { get; private set; } = AdvancedSettingDefinitions.IsCameraWatermarkTripledOnZoom.DefaultValue;

    /// <summary>
    /// These keep their defaults unless a setting passes the validation in UpdateWatermarkAsync.
    /// </summary>
    private double _watermarkRotation = AdvancedSettingDefinitions.CameraWatermarkRotation.DefaultValue;
    private double _watermarkOpacity = AdvancedSettingDefinitions.CameraWatermarkOpacity.DefaultValue;
    private Color _watermarkColor = AdvancedSettingDefinitions.CameraWatermarkColor.DefaultValue;

    public VideoWatermarkService(IWorkspaceSecurityCenterClient scClient,
                                 IRoleAdvancedSettingsService roleAdvancedSettingsService,
                                 ILogger<VideoWatermarkService> logger,
                                 IBitmapService sKBitmapService)
    {
        _scClient = scClient;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _bitmapService = sKBitmapService;
        _logger = logger;
        // Settings load now only if the client is already logged on; otherwise the Connected
        // handler does it. Exceptions are only logged.
        if (_scClient.IsLoggedOn)
        {
            UpdateWatermarkAsync().OnException(exc => _logger.LogError(exc, "Exception while trying to update watermark values")).FireAndForget();
        }
        _scClient.Connected += OnScClientConnected;
    }

    public ImageSource CreateWatermark(Size size)
    {
        // With no name loaded there is no overlay, and callers get null.
        if (String.IsNullOrWhiteSpace(_currentUsername)) return null;

        // The size is truncated to whole pixels, so 320.7 by 180.4 becomes 320 by 180.
        return ApplyWatermark((int)size.Width, (int)size.Height, _watermarkColor, _watermarkOpacity, _watermarkRotation, _currentUsername);
    }

    public byte[] ApplyWatermark(byte[] image)
    {
        // Null input is returned unchanged without decoding.
        if (image != null)
        {
            return ApplyWatermarkToImage(image, _currentUsername);
        }

        return image;
    }

    public void Dispose()
    {
        _scClient.Connected -= OnScClientConnected;
    }

    private byte[] ApplyWatermarkToImage(byte[] image, string text)
    {
        var snapshot = _bitmapService.Decode(image);
        var snapshotCanvas = new SKCanvas(snapshot);
        var width = snapshot.Width;
        var height = snapshot.Height;
        snapshotCanvas.ResetMatrix();
        // Text goes onto a separate transparent layer of the snapshot's size, rotated about the
        // centre. That layer is then drawn over the snapshot at the origin.
        var watermarkData = new SKBitmap(new SKImageInfo(width, height));
        var watermarkCanvas = new SKCanvas(watermarkData);
        var skColor = CreateColor(_watermarkColor, _watermarkOpacity);
        // A space on each side lengthens the measured text, leaving a margin at both ends of the
        // fitted line.
        text = " " + text + " ";
        var size = GetFontSize(text, width, height, _watermarkRotation, Font);
        var watermark = CreateBrush(size, skColor);
        var watermarkFont = CreateFont(size);
        watermarkCanvas.Clear();
        watermarkFont.GetFontMetrics(out var metrics);
        watermarkCanvas.RotateDegrees((float)_watermarkRotation, snapshot.Width / 2f, snapshot.Height / 2f);
        // The baseline is offset from the vertical centre by the font's descent.
        watermarkCanvas.DrawText(text, snapshot.Width / 2f, (snapshot.Height / 2f + metrics.Descent), SKTextAlign.Center, watermarkFont, watermark);
        snapshotCanvas.DrawBitmap(watermarkData, 0, 0);
        snapshotCanvas.Flush();
        // The snapshot is re-encoded with SKImage's default encoding, and every Skia object
        // created here is disposed before the bytes are returned.
        var snapshotImage = SKImage.FromBitmap(snapshot);
        var snapshotWithWatermark = snapshotImage.Encode().ToArray();
        snapshotImage.Dispose();
        snapshotCanvas.Dispose();
        watermarkCanvas.Dispose();
        watermarkData.Dispose();
        watermark.Dispose();
        watermarkFont.Dispose();
        snapshot.Dispose();
        return snapshotWithWatermark;
    }

    /// <summary>
    /// Same drawing as the snapshot path but without a base image: it returns the transparent layer
    /// itself as an image source.
    /// </summary>
    private SKImageImageSource ApplyWatermark(int width, int height, Color watermarkColor, double opacity, double rotation, string text)
    {
        var watermarkData = new SKBitmap(new SKImageInfo(width, height));
        var watermarkCanvas = new SKCanvas(watermarkData);
        var skColor = CreateColor(watermarkColor, opacity);
        text = " " + text + " ";
        var size = GetFontSize(text, width, height, rotation, Font);
        var watermark = CreateBrush(size, skColor);
        var watermarkFont = CreateFont(size);
        watermarkFont.GetFontMetrics(out var metrics);
        watermarkCanvas.Clear();
        watermarkCanvas.RotateDegrees((float)rotation, width / 2f, height / 2f);
        watermarkCanvas.DrawText(text, width / 2f, (height / 2f + metrics.Descent), SKTextAlign.Center, watermarkFont, watermark);
        // The SKImage is handed to the returned source and not disposed here; only the bitmap,
        // canvas, paint and font are.
        var watermarkSource = new SKImageImageSource
        {
            Image = SKImage.FromBitmap(watermarkData)
        };
        watermarkData.Dispose();
        watermarkCanvas.Dispose();
        watermark.Dispose();
        watermarkFont.Dispose();
        return watermarkSource;
    }

    private async Task UpdateWatermarkAsync()
    {
        //when executing on a thread while the app is closing _roleAdvanceSettingService will be null
        if (_roleAdvancedSettingsService == null) return;

        // Each flag is replaced by the settings lookup result, so after the first load the
        // constructor defaults no longer decide visibility.
        ShowWhenVideoIsLive = _roleAdvancedSettingsService.ContainsKeyWithValue(AdvancedSettingDefinitions.IsCameraWatermarkShownWhenLive.Name, true);
        ShowWhenVideoIsInPlayback = _roleAdvancedSettingsService.ContainsKeyWithValue(AdvancedSettingDefinitions.IsCameraWatermarkShownOnPlayback.Name, true);
        ShowInSnapshot = _roleAdvancedSettingsService.ContainsKeyWithValue(AdvancedSettingDefinitions.IsCameraWatermarkShownOnSnapshot.Name, true);
        ShowTripleWatermarkOnZoom = _roleAdvancedSettingsService.ContainsKeyWithValue(AdvancedSettingDefinitions.IsCameraWatermarkTripledOnZoom.Name, true);
        // Raised on every load, even when no flag changed, with null event args.
        ShowConditionsChanged?.Invoke(this, null);

        // Opacity, rotation, colour and user name are fetched only when a flag other than the zoom
        // flag is on; otherwise they keep earlier values.
        if (ShowWhenVideoIsLive || ShowWhenVideoIsInPlayback || ShowInSnapshot)
        {
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CameraWatermarkOpacity.Name, out double watermarkOpacity))
            {
                // Out-of-range values are ignored; for example, 1.5 leaves the previous opacity.
                if (watermarkOpacity >= 0 && watermarkOpacity <= 1)
                    _watermarkOpacity = watermarkOpacity;
            }
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CameraWatermarkRotation.Name, out double watermarkRotation))
            {
                // Accepted range is -360 to 360 inclusive; anything else keeps the previous
                // rotation.
                if (watermarkRotation >= -360 && watermarkRotation <= 360)
                    _watermarkRotation = watermarkRotation;
            }
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CameraWatermarkColor.Name, out string watermarkColor))
            {
                // An unparsable colour string leaves the previous colour in place.
                try
                {
                    var colorConverter = new ColorTypeConverter();
                    _watermarkColor = (Color)colorConverter.ConvertFromInvariantString(watermarkColor);
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
            // Looks up the user entity for the current identity's user id; a null result keeps the
            // previous name.
            var currentUser = await _scClient?.GetEntityAsync<IUserEntity>(_scClient.IdentityClaims.UserId.GetValueOrDefault());
            if (currentUser != null)
            {
                _currentUsername = currentUser.Name;
            }
        }
    }

    /// <summary>
    /// The paint carries only colour and antialiasing; the text size comes from the SKFont built by
    /// CreateFont.
    /// </summary>
    private static SKPaint CreateBrush(float fontSize, SKColor color)
    {
        var brush = new SKPaint
        {
            IsAntialias = true,
            Color = color
        };

        return brush;
    }

    /// <summary>
    /// The bold face at <paramref name="fontSize"/>; text drawn with it is centred on its x.
    /// </summary>
    private static SKFont CreateFont(float fontSize) => new SKFont(Font, fontSize);

    /// <summary>
    /// Steps down by 5 from 395 and returns the first size whose text width is below the length of
    /// the centre line at the given angle. It stops at 10 even if the text still does not fit.
    /// </summary>
    private float GetFontSize(string text, int width, int height, double rotation, SKTypeface font)
    {
        var size = 400f;
        double maxCoveredHypotenuse;
        var absoluteRotation = rotation.ToAbsValue();
        var radianAngle = absoluteRotation.DegreesToRadians();
        // Angle of the image diagonal from the horizontal; for example, 1920 by 1080 gives
        // atan(540/960), about 29.4 degrees.
        var tangent = Math.Atan((double)height / 2 / ((double)width / 2));
        var degreesTangent = tangent.RadiansToDegrees();

        // Angles within the diagonal, taken mod 180, cross the left and right edges, giving a line
        // length of width/|cos|; steeper angles cross the top and bottom, giving height/|sin|. For
        // example, 30 degrees on 1920 by 1080 gives 1080/sin 30 = 2160, and 0 degrees gives 1920.
        if (absoluteRotation % 180 <= degreesTangent || absoluteRotation % 180 >= 180 - degreesTangent)
        {
            var cos = Math.Cos(radianAngle);

            maxCoveredHypotenuse = (width / cos).ToAbsValue();
        }
        else
        {
            var sin = Math.Sin(radianAngle);

            maxCoveredHypotenuse = (height / sin).ToAbsValue();
        }

        float honestLength;

        do
        {
            size -= 5;
            using var skFont = new SKFont(font, size);

            honestLength = skFont.MeasureText(text);
        } while (honestLength >= maxCoveredHypotenuse && size > 10);

        return size;
    }

    private static SKColor CreateColor(Color color, double opacity)
    {
        var skColor = color.ToSKColor();
        // Opacity maps to alpha by truncation; for example, 0.5 gives 127 and 1 gives 255.
        skColor = skColor.WithAlpha((byte)(opacity * 255));
        return skColor;
    }

    /// <summary>
    /// Reloads settings and the user name on every connection, logging any failure instead of
    /// throwing.
    /// </summary>
    private void OnScClientConnected(object sender, Mobile.Interfaces.Services.ConnectedEventArgs e)
    {
        UpdateWatermarkAsync().OnException(exc => _logger.LogError(exc, "Exception while trying to update watermark values")).FireAndForget();
    }
}
