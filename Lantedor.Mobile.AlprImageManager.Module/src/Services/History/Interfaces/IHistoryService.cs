using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Services.History.Interfaces;

/// <summary>
/// Defines an abstraction for retrieving parking information and related images from a read history service.
/// </summary>
public interface IHistoryService
{
    /// <summary>
    /// Attempts to retrieve the read history as parking information, optionally filtered by plate number.
    /// </summary>
    /// <param name="plateNumber">The plate number to filter history for.</param>
    /// <returns>A task that resolves to a <see cref="bool"/> indicating success, wrapping the parking information of the history.</returns>
    Task<(bool isSuccess, IList<ParkingInfo> value)> TryGetReadHistoryAsync(string? plateNumber = null);

    /// <summary>
    /// Attempts to retrieve the image associated with a read.
    /// </summary>
    /// <param name="readId">The previously captured read identifier.</param>
    /// <returns>A task that resolves to a <see cref="bool"/> wrapping the image and indicating the success of the operation.</returns>
    Task<(bool isSuccess, string value)> TryGetReadImageAsync(string readId);
}
