using System.Threading.Tasks;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Edits one kind of favorites.
/// </summary>
public interface IFavoritesEditor
{
    /// <summary>
    /// Gets the kind of favorites edited.
    /// </summary>
    FavoriteEditionType EditionType { get; }

    /// <summary>
    /// Lets the user choose the favorites, then saves the choice.
    /// </summary>
    Task EditAsync();
}
