/*
 * Passes a request to edit favorites to the single injected editor, but only when that editor
 * handles the requested kind.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Hands the editing of favorites to the editor of their kind.
/// </summary>
public sealed class FavoritesEditorService : IFavoritesEditorService
{
    private readonly IFavoritesEditor _favoritesEditor;
    private readonly ILogger<FavoritesEditorService> _logger;

    public FavoritesEditorService(IFavoritesEditor favoritesEditor, ILogger<FavoritesEditorService> logger)
    {
        _favoritesEditor = favoritesEditor;
        _logger = logger;
    }

    /// <inheritdoc />
    public Task EditFavoritesAsync(FavoriteEditionType favoriteEditionType)
    {
        // None, a missing editor or a different kind only logs a warning and returns a completed
        // task, so callers can always await the result.
        if (favoriteEditionType == FavoriteEditionType.None || _favoritesEditor?.EditionType != favoriteEditionType)
        {
            _logger.LogWarning("No editor of {FavoriteEditionType} favorites", favoriteEditionType);
            return Task.CompletedTask;
        }

        return _favoritesEditor.EditAsync();
    }
}
