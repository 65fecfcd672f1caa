/*
 * Builds marker data from a map object view, and each factory also exposes an integer Priority.
 */
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model
{
    public interface ILeafletMapObjectMarkerDataFactory
    {
        int Priority { get; }
        LeafletMapObjectMarkerDataBase CreateMarkerDataFrom(IMapObjectView mapObjectView);
    }
}
