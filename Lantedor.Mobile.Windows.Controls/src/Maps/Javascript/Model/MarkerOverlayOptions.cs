/*
 * Describes a badge drawn over a marker: where it sits, what it shows and how it is coloured.
 */
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options.Enums;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
public class MarkerOverlayOptions
{
    /// <summary>
    /// Places the overlay using the map's control-position values.
    /// </summary>
    public ControlPosition Position;

    /// <summary>
    /// Class name, key, base64 image and text are alternative ways to give the overlay content.
    /// </summary>
    public string ClassName;
    public string Key;
    public string Base64;
    public double ImgSize;

    public string Text;
    public string Color;
    public string BackgroundColor;
    public string BorderColor;

    //Marker specific
    public double IconSize;
    /// <summary>
    /// Size and thickness of the overlay for marker use.
    /// </summary>
    public double Size;
    public double BorderThickness;
}
