namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;

/// <summary>
/// Marker with ClassName icon attribute data
/// </summary>
public class MarkerClassNameIcon : MarkerIcon
{
    /// <summary>
    /// Null inner size leaves the glyph sizing to the map side.
    /// </summary>
    public string IconClassName;
    public int? InnerIconSize = null;
}
