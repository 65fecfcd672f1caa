/*
 * Flat icon description that can hold any icon source at once, with IconSize as a plain number
 * array.
 */
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

public class MarkerIconOptions
{
    public MarkerIconStyle Style;
    public string IconKey;
    public string IconBase64;
    public string IconText;
    public string IconClassName;
    public string Color;
    public string ClassName;
    public string BorderColor;
    public string BorderThickness;
    /// <summary>
    /// A double array, so sizes keep fractions, unlike MarkerIcon's integer pair.
    /// </summary>
    public double[] IconSize;

    public MarkerShadowOptions Shadow;

    public MarkerOverlayOptions Overlay = null;
}
