using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Domain;

namespace Lantedor.Mobile.AlprImageManager.Services.Parking.Interfaces;

/// <summary>
/// Defines the contract for retrieving detailed parking information and configured parking locations.
/// </summary>
public interface IParkingService
{
    /// <summary>
    ///  Retrieves parking permit details based on a parking permit identifier and optional image data.
    /// </summary>
    /// <param name="parkingPermitId">The unique identifier of the parking permit to retrieve details for.</param>
    /// <param name="image">
    ///  The optional image data used to refine or contextualize the search result.
    /// </param>
    /// <returns>
    /// A task that resolves to a boolean indicating success or failure of the operation
    /// and also returns the parking information if successfully retrieved.
    /// </returns>
    Task<(bool isSuccess, ParkingInfo value)> TryGetParkingInfoAsync(string parkingPermitId, ImageData? image);

    /// <summary>
    /// Retrieves the configured parking permits.
    /// </summary>
    /// <returns>
    /// A task that resolves to a boolean indicating success or failure of the operation
    /// and also returns the parking permits collection if successfully retrieved.
    /// </returns>
    Task<(bool isSuccess, ParkingPermits value)> TryGetParkingPermitsAsync();
}
