/*
 * Picks map marker data for map object views from the aggregated set of marker factories, trying
 * them from highest to lowest priority.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Application.Services;

internal class LeafletMapObjectMarkerDataFactoryService : AggregatedService<ILeafletMapObjectMarkerDataFactory>, ILeafletMapObjectMarkerDataFactoryService
{
    public LeafletMapObjectMarkerDataFactoryService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator)
        : base(aggregatedServiceAddedEvent, serviceLocator)
    {
    }

    public LeafletMapObjectMarkerDataBase? GetMarkerData(IMapObjectView view)
    {
        // The first factory that returns non-null wins, and null means no factory handled the
        // view. Factories with equal priority keep their order in AggregatedServiceItems because
        // OrderByDescending is stable.
        foreach (var factory in AggregatedServiceItems.OrderByDescending(factory => factory.Priority))
        {
            LeafletMapObjectMarkerDataBase? markerData = factory.CreateMarkerDataFrom(view);

            if (markerData != null)
            {
                return markerData;
            }
        }
        return null;
    }

    public IEnumerable<LeafletMapObjectMarkerDataBase> GetMarkerData(IEnumerable<IMapObjectView> views)
    {
        // Runs lazily through yield, so the factories are queried only as the caller enumerates
        // and again on every re-enumeration. Views that get no marker are dropped rather than
        // yielded as null.
        foreach (var view in views)
        {
            var markerData = GetMarkerData(view);

            if (markerData != null)
            {
                yield return markerData;
            }
        }
    }
}
