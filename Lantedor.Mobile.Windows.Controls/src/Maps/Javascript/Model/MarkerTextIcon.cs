namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

/// <summary>
/// Marker with InnerHtml icon attribute data
/// </summary>
public class MarkerTextIcon : MarkerIcon
{
    /// <summary>
    /// Text or markup shown as the glyph.
    /// </summary>
    public string IconText;
    public int? InnerIconSize = null;
}
