/*
 * Marker settings used only inside this assembly: whether the marker may be clustered, whether it
 * grows when selected, and its icon.
 */
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model
{
    internal interface IMarkerMapObject
    {
        public bool Clusterable { get; }

        public bool EnlargeWhenSelected { get; }

        public MarkerIcon Icon { get; }
    }
}
