using Lantedor.Client;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Provides methods for retrieving the current geolocation.
/// </summary>
public interface IDeviceLocation
{
  /// <summary>
  /// Gets the current geolocation asynchronously.
  /// </summary>
  /// <returns>A task that represents the asynchronous operation. The task result contains the geolocation.</returns>
  Task<GeoCoordinate> GetGeoCoordinateAsync();
}
