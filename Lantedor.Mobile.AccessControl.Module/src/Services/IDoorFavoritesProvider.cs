using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.AccessControl.Services;

/// <summary>
/// Favourites provider of the doors.
/// </summary>
public interface IDoorFavoritesProvider : IEntityFavoritesProvider
{
}
