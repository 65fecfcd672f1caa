/*
 * Turns map object views into marker data for the map. One overload takes a single view, and the
 * other takes a sequence of views and returns a sequence of marker data.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    public interface ILeafletMapObjectMarkerDataFactoryService
    {
        public LeafletMapObjectMarkerDataBase GetMarkerData(IMapObjectView view);

        public IEnumerable<LeafletMapObjectMarkerDataBase> GetMarkerData(IEnumerable<IMapObjectView> views);
    }
}
