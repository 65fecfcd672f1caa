using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;

/// <summary>
/// Defines the contract for interacting with the read-related Web API services.
/// </summary>
public interface IReadApiService
{
    /// <summary>
    /// Updates a read's plate information and delegates verification to the server’s logic.
    /// </summary>
    /// <param name="readInfo">The read plate information used to update and verify parking.</param>
    /// <returns>
    /// A task that resolves to a <see cref="ParkingInfo"/> object containing the detailed parking information.
    /// </returns>
    Task<ParkingInfo> UpdateReadAsync(ReadInfo readInfo);

    /// <summary>
    /// Enforces a parking violation or notice action on a specified read.
    /// </summary>
    /// <param name="readId">The unique identifier of the read to enforce.</param>
    /// <param name="enforcedEntities">A collection of <see cref="EnforcedEntity"/> that represents the data to enforce.</param>
    /// <returns>A task that resolves to <c>true</c> if the enforcement succeeded; otherwise, <c>false</c>.</returns>
    Task<bool> EnforceReadAsync(string readId, IList<EnforcedEntity> enforcedEntities);

    /// <summary>
    /// Deletes a read by its unique identifier.
    /// </summary>
    /// <param name="readId">The unique identifier of the read to delete.</param>
    /// <returns>A task that resolves to <c>true</c> if the deletion succeeded; otherwise, <c>false</c>.</returns>
    Task<bool> DeleteReadAsync(string readId);
}
