using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Video.Services;

/// <summary>
/// Favourites provider of the cameras.
/// </summary>
public interface ICameraFavoritesProvider : IEntityFavoritesProvider
{
}
