/*
 * Holds an icon object with its IconType and two colors. The icon and type are fixed at
 * construction, while the background and foreground can be changed later.
 */
using System.Drawing;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public sealed class DatumIcon
    {
        public object Icon { get; }
        public IconType IconType { get; }
        public Color Background { get; set; }
        public Color Foreground { get; set; }

        public DatumIcon(object icon, IconType iconType, Color background, Color foreground)
        {
            Icon = icon;
            IconType = iconType;
            Background = background;
            Foreground = foreground;
        }
    }
}
