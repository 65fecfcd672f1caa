/*
 * Shadow spread, blur and colour for a marker icon.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
public class MarkerShadowOptions
{
    public double SpreadRadius;
    public double BlurRadius;
    public string Color;
}
