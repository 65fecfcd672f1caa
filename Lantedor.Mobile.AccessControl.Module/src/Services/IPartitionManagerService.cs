using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Provides services for managing partitions and their accessibility to the current user.
    /// </summary>
    public interface IPartitionManagerService
    {
        /// <summary>
        /// Asynchronously retrieves all assignable partitions accessible to the current user.
        /// </summary>
        /// <param name="token">An optional cancellation token to cancel the operation.</param>
        /// <returns>A task representing the asynchronous operation. The task result contains an enumerable collection of assignable partitions,
        /// or an empty collection if no assignable partitions are accessible.</returns>
        Task<IEnumerable<IEntity>> GetAssignablePartitionsAsync(CancellationToken? token = null);
        /// <summary>
        /// Asynchronously retrieves all removable partitions accessible to the current user.
        /// </summary>
        /// <param name="token">An optional cancellation token to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains an enumerable collection of removable partitions
        /// the current user has access to, or an empty collection if there are no accessible removable partitions.</returns>
        Task<IEnumerable<IEntity>> GetRemovablePartitionsAsync(CancellationToken? token = null);
    }
}
