/*
 * Lets the user pick favorite entities in the entity browser and saves only what changed.
 * EditAsync reads the supported entity types and the current favorites from the provider service,
 * then opens the browser with the current ids preselected. It compares the returned selection with
 * those ids through Difference, then adds and removes through the user favorites service. The
 * outcome is reported with a toast, or with a log and a toast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Edits the favorite entities: the entity browser opens on the current favorites, among the types
/// the modules support; the entities added to or removed from the selection are added to or
/// removed from the user's favorites.
/// </summary>
public sealed class EntityFavoritesEditor : IFavoritesEditor
{
    private readonly INavigationService _navigationService;
    private readonly IFavoritesProviderService _favoritesProviderService;
    private readonly IUserFavoritesService _userFavoritesService;
    private readonly IToastMessageService _toastService;
    private readonly ILogger<EntityFavoritesEditor> _logger;

    public EntityFavoritesEditor(INavigationService navigationService,
                                 IFavoritesProviderService favoritesProviderService,
                                 IUserFavoritesService userFavoritesService,
                                 IToastMessageService toastService,
                                 ILogger<EntityFavoritesEditor> logger)
    {
        _navigationService = navigationService;
        _favoritesProviderService = favoritesProviderService;
        _userFavoritesService = userFavoritesService;
        _toastService = toastService;
        _logger = logger;
    }

    public FavoriteEditionType EditionType => FavoriteEditionType.Entity;

    /// <inheritdoc />
    public async Task EditAsync()
    {
        var types = _favoritesProviderService.GetSupportedEntityTypes();
        // Only the ids are kept, in a set, so an entity listed twice counts once; this set is
        // compared with the browser's answer later.
        var current = (await _favoritesProviderService.GetFavoritesAsync()).Select(entity => entity.Id).ToHashSet();
        // One set of types serves as the default, multi-selectable and selected types;
        // InitialSelection gets a copy, so the browser cannot change the set that is compared
        // afterwards.
        var parameters = new EntityBrowserSelectionParameters
        {
            DefaultEntityTypes = types,
            MultiSelectableEntityTypes = types,
            SelectedEntityTypes = types,
            InitialSelection = new HashSet<Guid>(current),
            PageTitle = ResourcesProvider.GetString("STE_LABEL_FAVORITES"),
        };

        var result = await _navigationService.NavigateAsyncWithResult(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, parameters);
        var chosen = result?.Result?.Entities;
        // A cancelled or failed navigation, or no entity list, saves nothing; an empty but
        // non-null list instead removes every current favorite.
        if (result?.Success != true || chosen == null)
        {
            return;
        }

        // Null entries are skipped; for example, current {A, B} and chosen {B, C} give added [C]
        // and removed [A].
        var (added, removed) = Difference(current, chosen.Where(entity => entity != null).Select(entity => entity.Id));
        // Starts as Success so that a selection with no changes shows no toast.
        var outcome = FavoriteOperationResult.Success;
        if (added.Count > 0)
        {
            outcome = await _userFavoritesService.AddFavoritesAsync(added);
        }

        // Removal is tried only when the addition succeeded or was not needed; after a failed
        // addition, its outcome is the one reported.
        if (outcome == FavoriteOperationResult.Success && removed.Count > 0)
        {
            outcome = await _userFavoritesService.RemoveFavoritesAsync(removed);
        }

        switch (outcome)
        {
            case FavoriteOperationResult.Success:
                break;
            case FavoriteOperationResult.ExceededMaxFavorites:
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_EXCEED_FAVORITES_LIMIT"));
                break;
            default:
                _logger.LogWarning("The favorites could not be updated: {Outcome}", outcome);
                _toastService.DisplayLongToast(ResourcesProvider.GetString("STR_FAILED_TO_UPDATE_FAVORITES"));
                break;
        }
    }

    /// <summary>
    /// What the new selection adds to and removes from the current favorites.
    /// </summary>
    internal static (List<Guid> Added, List<Guid> Removed) Difference(IEnumerable<Guid> current, IEnumerable<Guid> chosen)
    {
        // Both sides become sets, so duplicates count once; for example, before {A, B} and after
        // {B, C} give ([C], [A]).
        var before = current.ToHashSet();
        var after = chosen.ToHashSet();
        return (after.Where(id => !before.Contains(id)).ToList(), before.Where(id => !after.Contains(id)).ToList());
    }
}
