
namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Cache entries are keyed by entity id, thumbnail id and an optional timestamp.
/// </summary>
public interface IThumbnailService
{
    /// <summary>
    /// Insert a <see cref="ThumbnailCacheEntry"/> in the cache.
    /// </summary>
    Task InsertAsync(ThumbnailCacheEntry entry);

    /// <summary>
    /// Retrieve a thumbnail from the cache.
    /// </summary>
    Task<byte[]?> RetrieveAsync(Guid entityId, Guid? thumbnailId, DateTime? timestamp = null);

    /// <summary>
    /// Setup step for the cache, separate from construction.
    /// </summary>
    void Init();
}
