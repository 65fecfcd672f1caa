using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Lantedor.SecurityCenterMobile.Common.Helpers;

/// <summary>
/// The visual constants to use for the Intrusion Detection pins.
/// </summary>
public class IntrusionDetectionModuleVisualConstants
{
    private static readonly double _devicePixelDensity;
    /// <summary>
    /// The visual constant for the transparent (Alpha = 0) colors.
    /// </summary>
    public static readonly Color Transparent;
    /// <summary>
    /// The visual constant for the halo surrounding the area.
    /// </summary>
    public static readonly Color HaloColor;
    /// <summary>
    /// The visual constant for the umbra (the "fillColor" of the halo).
    /// In this case, half transparent shade of red.
    /// </summary>
    public static readonly Color HaloTargetColor;
    /// <summary>
    /// The radius of the area in pixels
    /// </summary>
    public static readonly double HaloTargetRadiusPx;
    /// <summary>
    /// The radius of the halo in pixels
    /// </summary>
    public static readonly double HaloRadiusPx;
    /// <summary>
    /// The width of the drawing brush in pixels used to draw the X on the
    /// selected signal locations.
    /// </summary>
    public static readonly double BypassXBrushWidthPx;
    /// <summary>
    /// The scale ratio of the bypassXBrushWidth compared to the signal pin size.
    /// A larger ratio (e.g. 1.5x) will draw a larger X, and a low ratio (e.g. 0.5)
    /// will draw a smaller X, relative to the signal pin size.
    /// </summary>
    public static readonly double BypassXSizeRelativeToPin;

    /// <summary>
    /// The radius of the area in points.
    /// </summary>
    public static double HaloTargetRadiusPt => HaloTargetRadiusPx / _devicePixelDensity;

    /// <summary>
    /// The radius of the halo in points.
    /// </summary>
    public static double HaloRadiusPt => HaloRadiusPx / _devicePixelDensity;

    static IntrusionDetectionModuleVisualConstants()
    {
        BypassXSizeRelativeToPin = 1.0;
        // Read once at type initialisation, so later density changes are not reflected in these
        // values.
        _devicePixelDensity = DeviceDisplay.MainDisplayInfo.Density;
        Transparent = Colors.Transparent;
        // Red at 25% alpha.
        HaloColor = new Color(1.0f, 0.0f, 0.0f, 0.25f);
        HaloTargetColor = new Color(1.0f, 0.41f, 0.36f);
        // Values are given in device-independent units and multiplied by density. Example: a
        // density of 3 gives a halo radius of 84 px.
        HaloRadiusPx = ScaleToDevice(28.0);
        BypassXBrushWidthPx = ScaleToDevice(1.75);
        HaloTargetRadiusPx = ScaleToDevice(2.5);
    }
    private static double ScaleToDevice(double value)
    {
        return value * _devicePixelDensity;
    }
}
