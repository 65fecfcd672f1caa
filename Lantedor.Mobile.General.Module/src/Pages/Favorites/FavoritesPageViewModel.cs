/*
 * Lists the user's favorites as tiles. RefreshAsync reads the favorites and drops offline entities
 * unless the setting allows them. It builds tiles through the builder factory, whose context sends
 * a tapped entity to the drawer. It then swaps the collection on the main thread and destroys the
 * replaced tiles. A refresh runs on initialization, through the refresh command, after editing and
 * whenever FavoritesChanged is raised. Destroy unsubscribes and destroys the tiles still shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.Favorites;

/// <summary>
/// How the favorites' tiles are built: for the favorites list, a tap opening the entity in the
/// drawer.
/// </summary>
internal sealed class FavoritesTileViewModelBuilderContext : ITileViewModelBuilderContext
{
    /// <summary>
    /// The callback is the page's SelectAsync, handed to the tile builder for taps.
    /// </summary>
    public FavoritesTileViewModelBuilderContext(Func<object, Task> onTappedCallback)
    {
        OnTappedCallback = onTappedCallback;
    }

    public TileViewModelContext TileViewModelContext => TileViewModelContext.FavoritesList;

    public IComparer<IEntity> TileComparer => null;

    public Func<object, Task> OnTappedCallback { get; }
}

/// <summary>
/// The favorites of the user as tiles, kept up to date when they change; offline ones only when
/// the settings say so.
/// </summary>
public sealed class FavoritesPageViewModel : PageViewModelBase
{
    private readonly IFavoritesProviderService _favoritesProviderService;
    private readonly IFavoritesEditorService _favoritesEditorService;
    private readonly IUserFavoritesService _userFavoritesService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly ITileViewModelBuilderFactory _tileViewModelBuilderFactory;
    private readonly IThreadService _threadService;
    private readonly ILogger<FavoritesPageViewModel> _logger;
    private IDrawerViewModel _drawer;
    /// <summary>
    /// Cleared both by RefreshAsync's finally and by the refresh command's post-execution action.
    /// </summary>
    private bool _isRefreshing;

    public FavoritesPageViewModel(INavigationService navigationService,
                                  ICommandBuilder commandBuilder,
                                  IFavoritesProviderService favoritesProviderService,
                                  IFavoritesEditorService favoritesEditorService,
                                  IUserFavoritesService userFavoritesService,
                                  IGeneralPersistentSettings generalPersistentSettings,
                                  ITileViewModelBuilderFactory tileViewModelBuilderFactory,
                                  IThreadService threadService,
                                  ILogger<FavoritesPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _favoritesProviderService = favoritesProviderService;
        _favoritesEditorService = favoritesEditorService;
        _userFavoritesService = userFavoritesService;
        _generalPersistentSettings = generalPersistentSettings;
        _tileViewModelBuilderFactory = tileViewModelBuilderFactory;
        _threadService = threadService;
        _logger = logger;

        Title = ResourcesProvider.GetString("STE_LABEL_FAVORITES");
        // Because RefreshAsync clears IsRefreshing itself, the flag also ends false when a refresh
        // comes from initialization, editing or a change event.
        RefreshCommand = commandBuilder.WithPostExecutionAction(() => IsRefreshing = false).Build(RefreshAsync);
        EditCommand = commandBuilder.ThatPreventsMultipleExecutions().Build(EditAsync);

        // Unsubscribed in Destroy.
        _userFavoritesService.FavoritesChanged += OnFavoritesChanged;
    }

    public IAsyncCommand RefreshCommand { get; }

    public IAsyncCommand EditCommand { get; }

    public ObservableCollection<ITileViewModel> Favorites { get; } = new();

    public IDrawerViewModel Drawer
    {
        get => _drawer;
        set => SetProperty(ref _drawer, value);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // First load of the tiles.
        await RefreshAsync();
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            _userFavoritesService.FavoritesChanged -= OnFavoritesChanged;
            // Tiles still shown are destroyed when the page is destroyed.
            DestroyTiles(Favorites.ToList());
        }

        base.Destroy(destroying);
    }

    /// <summary>
    /// Reloads the favorites.
    /// </summary>
    internal async Task RefreshAsync()
    {
        try
        {
            var favorites = await _favoritesProviderService.GetFavoritesAsync();
            // The setting is read once per refresh, so a change shows at the next refresh.
            var showOffline = _generalPersistentSettings.FavoritesShowOfflineEntities;
            // Filtering happens before building, so offline entities get no tile. For example,
            // with the setting off, a favorite whose RunningState is "Offline" is left out.
            var tiles = await _tileViewModelBuilderFactory.BuildFromAsync(
                favorites.Where(entity => showOffline || !IsOffline(entity)).ToList(),
                new FavoritesTileViewModelBuilderContext(SelectAsync));

            // The bound collection is changed on the main thread. The old tiles are captured first
            // and destroyed only after the new ones are in.
            await _threadService.InvokeOnMainThreadAsync(() =>
            {
                var previous = Favorites.ToList();
                Favorites.Clear();
                foreach (var tile in tiles)
                {
                    Favorites.Add(tile);
                }

                DestroyTiles(previous);
            });
        }
        catch (Exception exception)
        {
            // A failed read or build throws before the swap, leaving the current tiles in place.
            _logger.LogError(exception, "The favorites could not be listed");
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    /// <summary>
    /// A case-insensitive match on the two running states that count as offline; any other value,
    /// including null, counts as online.
    /// </summary>
    internal static bool IsOffline(IEntity entity) =>
        string.Equals(entity.RunningState, "NotRunning", StringComparison.OrdinalIgnoreCase)
        || string.Equals(entity.RunningState, "Offline", StringComparison.OrdinalIgnoreCase);

    private async Task EditAsync()
    {
        await _favoritesEditorService.EditFavoritesAsync(FavoriteEditionType.Entity);
        // Reloads after the editor returns, so the list reflects the edits.
        await RefreshAsync();
    }

    private async Task SelectAsync(object entity)
    {
        // A tap before a drawer is set, or with no entity, does nothing.
        if (entity != null && Drawer != null)
        {
            // The entity goes to the drawer as a one-item list, tagged with the favorites page id.
            await Drawer.SetRequestedAsync(new List<object> { entity }, FavoritesPageDescriptor.Id);
        }
    }

    /// <summary>
    /// Tiles no longer shown stop following their entities.
    /// </summary>
    private static void DestroyTiles(IEnumerable<ITileViewModel> tiles)
    {
        // Only tiles that implement IDestructible are destroyed; others are left as they are.
        foreach (var tile in tiles.OfType<IDestructible>())
        {
            tile.Destroy();
        }
    }

    /// <summary>
    /// The event handler cannot await, so the refresh runs without being awaited, with the logger
    /// passed to FireAndForgetSafe.
    /// </summary>
    private void OnFavoritesChanged(object sender, UserFavoritesChangedArgs e) => RefreshAsync().FireAndForgetSafe(_logger);
}
