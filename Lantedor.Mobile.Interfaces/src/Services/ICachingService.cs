namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a caching service.
/// </summary>
public interface ICachingService
{
  /// <summary>
  /// Inserts a byte array into the cache with the specified key.
  /// </summary>
  /// <param name="key">The cache key.</param>
  /// <param name="data">The byte array to be cached.</param>
  /// <returns>A task that represents the asynchronous operation. The task result contains a boolean indicating whether the insert operation was successful.</returns>
  Task<bool> InsertAsync(ICacheKey key, byte[] data);

  /// <summary>
  /// Tries to retrieve a byte array from the cache with the specified key.
  /// </summary>
  /// <param name="key">The cache key.</param>
  /// <returns>A task that represents the asynchronous operation. The task result contains the retrieved byte array, or null if the key does not exist in the cache.</returns>
  Task<byte[]> TryRetrieveAsync(ICacheKey key);
}
