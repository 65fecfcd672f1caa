/*
 * Declares what a map view must support: adding and removing map object views one at a time or as
 * a sequence, drawing a route, showing or clearing a search pin, selection and geolocation mode.
 * Of these, only Select and Unselect return a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps
{
    public interface IMapListener
    {
        void Add(IMapObjectView view);
        void Add(IEnumerable<IMapObjectView> views);
        void AddRoute(IList<GeoCoordinate> points);
        void Clear();
        void Remove(IMapObjectView view);
        void Remove(IEnumerable<IMapObjectView> views);
        void SetSearchPin(SearchPinInfo searchPinInfo);
        void ClearSearchPin();
        Task Select(IMapObject mapObject);
        Task Unselect(IMapObject mapObject);
        void SetGeolocationMode(GeolocationMode mode);
    }
}
