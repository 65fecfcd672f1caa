/*
 * Contract for getting directions between two geographic coordinates asynchronously.
 */
using Lantedor.Client;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IDirectionsService
{
    Task<Directions> GetDirectionsAsync(GeoCoordinate origin, GeoCoordinate destination);
}
