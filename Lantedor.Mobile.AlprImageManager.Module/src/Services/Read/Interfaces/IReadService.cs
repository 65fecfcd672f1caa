using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Services.Read.Interfaces;

/// <summary>
/// Defines an abstraction for enforcing and managing reads, specifically verifying captured plates for potential violations.
/// </summary>
public interface IReadService
{
    /// <summary>
    ///  Updates a read's plate information and delegates verification to the server’s logic.
    /// </summary>
    /// <param name="readInfo">The read plate information used to update and verify parking.</param>
    /// <returns>
    /// A task that resolves to a boolean indicating success or failure of the operation
    /// and also returns the parking information if successfully updated.
    /// </returns>
    Task<(bool isSuccess, ParkingInfo value)> TryUpdateReadAsync(ReadInfo readInfo);

    /// <summary>
    /// Attempts to enforce a violation or a notice for a specified parking information.
    /// </summary>
    /// <param name="parkingInfo">The <see cref="ParkingInfo"/> representing the violation or a notice to be enforced.</param>
    /// <returns>
    /// A task that returns <c>true</c> if the enforcement succeeded; otherwise, <c>false</c>.
    /// </returns>
    Task<bool> TryEnforceReadAsync(ParkingInfo parkingInfo);

    /// <summary>
    /// Attempts to delete a read by its unique identifier.
    /// </summary>
    /// <param name="readId">The unique identifier of the read that will be deleted.</param>
    /// <returns>A task that resolves to <c>true</c> if the deletion succeeded; otherwise, <c>false</c>.</returns>
    Task<bool> TryDeleteReadAsync(string readId);
}
