/*
 * A map object type that is drawn as a marker, adding clustering, enlarge-on-select and an icon to
 * the base identity. It uses the string-id base constructor.
 */
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript;

public class MarkerMapObjectType : MapObjectType, IMarkerMapObject
{
    /// <summary>
    /// Clusterable defaults to true when the caller leaves it out.
    /// </summary>
    public MarkerMapObjectType(string id, string name, MapObjectCategory category, bool clusterable = true) :
    base(id, name, category) =>
    Clusterable = clusterable;

    public bool Clusterable { get; set; }

    public bool EnlargeWhenSelected { get; set; }

    public MarkerIcon Icon { get; set; }
}
