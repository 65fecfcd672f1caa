using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;

/// <summary>
/// Defines the contract for interacting with the history-related Web API services.
/// </summary>
public interface IHistoryApiService
{
    /// <summary>
    ///  Gets the history of captured reads on a specific device.
    /// </summary>
    /// <param name="deviceId">The unique identifier of the device to query history for.</param>
    /// <param name="plateNumber">The plate number to filter history for.</param>
    /// <returns>
    /// A task representing the asynchronous operation that returns a list of <see cref="ParkingInfo"/>
    /// containing all reads captured by the device.
    /// </returns>
    Task<IList<ParkingInfo>> GetReadHistoryAsync(string deviceId, string? plateNumber = null);

    /// <summary>
    /// Attempts to retrieve the image associated with a read.
    /// </summary>
    /// <param name="readId">The previously captured read identifier.</param>
    /// <returns>A task that resolves to the image of the read.</returns>
    Task<string> GetReadImageAsync(string readId);
}
