namespace Lantedor.Workspace.Services;

public sealed class UserFavoritesChangedArgs : EventArgs
{
    public UserFavoritesChangedArgs(UserFavoritesChangeType changeType, IReadOnlyCollection<Guid> modifiedFavorites)
    {
        ChangeType = changeType;
        ModifiedFavorites = modifiedFavorites;
    }

    public UserFavoritesChangeType ChangeType { get; }

    /// <summary>
    /// Gets the entities added to or removed from the favorites.
    /// </summary>
    public IReadOnlyCollection<Guid> ModifiedFavorites { get; }
}
