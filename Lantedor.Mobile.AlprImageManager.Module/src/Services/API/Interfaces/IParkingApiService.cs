using Lantedor.Client;
using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;

/// <summary>
/// Defines the contract for interacting with the parking-related Web API services.
/// </summary>
public interface IParkingApiService
{
    /// <summary>
    /// Gets a collection of configured parking locations of the device current position.
    /// </summary>
    /// <param name="position">A position to search for nearby parking permits.</param>
    /// <returns>
    /// A task representing the asynchronous operation that returns a <see cref="ParkingPermits"/> collection
    /// containing all relevant parking permits information.
    /// </returns>
    Task<ParkingPermits> GetParkingPermitsAsync(GeoCoordinate position);

    /// <summary>
    /// Retrieves detailed parking permit information based on the provided permit ID and search criteria.
    /// </summary>
    /// <param name="parkingPermitId">The unique identifier of the parking permit to retrieve.</param>
    /// <param name="searchCriteria">The search criteria to filter or refine the results.</param>
    /// <returns>
    /// A task that resolves to a <see cref="ParkingInfo"/> object containing the parking permit information.
    /// </returns>
    Task<ParkingInfo> GetParkingInfoAsync(string parkingPermitId, SearchCriteria searchCriteria);
}
