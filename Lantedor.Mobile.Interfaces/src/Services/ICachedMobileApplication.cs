using Lantedor.Mobile.Geolocation;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the behavior for a service that provides access to a cached mobile application entity.
/// </summary>
public interface ICachedMobileApplication
{
  /// <summary>
  /// Retrieves the mobile application entity asynchronously.
  /// </summary>
  /// <returns>A task that represents the asynchronous operation. The task result contains the mobile application entity.</returns>
  /// <exception cref="Exception">Thrown when there is an error retrieving the mobile application.</exception>
  Task<IMobileApplicationEntity> GetApplicationAsync();

  /// <summary>
  /// Updates the position of the mobile application asynchronously.
  /// </summary>
  /// <param name="position">The device geolocation to update.</param>
  /// <returns>A task that represents the asynchronous operation. The task result indicates whether the update was successful.</returns>
  /// <exception cref="Exception">Thrown when there is an error updating the position
  /// </exception>
  Task<bool> UpdatePosition(DeviceGeolocation position);
}
