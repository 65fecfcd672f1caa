using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Services;

/// <summary>
/// A source of favorite entities of the types it handles.
/// </summary>
public interface IEntityFavoritesProvider : IFavoritesProvider
{
    /// <summary>
    /// Gets the user's favorites of the handled types.
    /// </summary>
    Task<IEnumerable<IEntity>> GetFavoritesAsync();
}
