using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.IntrusionDetection.Services;

/// <summary>
/// Favourites provider of the intrusion areas.
/// </summary>
public interface IIntrusionAreaFavoritesProvider : IEntityFavoritesProvider
{
}
