namespace Lantedor.Workspace.Services;

/// <summary>
/// The entities the signed-in user marked as favorites.
/// </summary>
public interface IUserFavoritesService
{
    event EventHandler<UserFavoritesChangedArgs> FavoritesChanged;

    /// <summary>
    /// The favorites' ids; providers send no request when this is empty.
    /// </summary>
    Task<IEnumerable<Guid>> GetFavoritesAsync();

    Task<FavoriteOperationResult> AddFavoriteAsync(Guid entityId);

    Task<FavoriteOperationResult> AddFavoritesAsync(IEnumerable<Guid> entityIds);

    Task<FavoriteOperationResult> RemoveFavoriteAsync(Guid entityId);

    Task<FavoriteOperationResult> RemoveFavoritesAsync(IEnumerable<Guid> entityIds);
}
