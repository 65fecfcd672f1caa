/*
 * Declares a geocoding report taking address strings and coordinates in getter-only lists, plus a
 * settable bounding box.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IGeocodeReport : IBaseReport
    {
        List<string> Addresses { get; }
        ILatLngRectangle BoundingBox { get; set; }
        List<ICoordinate> Coordinates { get; }
    }
}
