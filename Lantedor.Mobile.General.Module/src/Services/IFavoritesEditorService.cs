/*
 * Contract for asynchronously starting a favorites edit of a given FavoriteEditionType.
 */
namespace Lantedor.Mobile.General.Services;

public interface IFavoritesEditorService
{
    Task EditFavoritesAsync(FavoriteEditionType favoriteEditionType);
}
