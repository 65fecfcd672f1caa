namespace Lantedor.Workspace.Services;

/// <summary>
/// A module's source of favorites, for the entity types it handles.
/// </summary>
public interface IFavoritesProvider : IDisposable
{
    /// <summary>
    /// Gets the entity types (such as "Cameras") the provider handles.
    /// </summary>
    ISet<string> GetSupportedEntityTypes();
}
