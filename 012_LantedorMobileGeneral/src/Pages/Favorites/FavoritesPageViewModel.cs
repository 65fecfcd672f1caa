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
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.Favorites;

/// <summary>
/// A favorite entity in the list.
/// </summary>
public sealed class FavoriteItem
{
    public FavoriteItem(IEntity entity)
    {
        Entity = entity;
    }

    public IEntity Entity { get; }

    public string Name => Entity.Name;
}

/// <summary>
/// The favorites of the user, kept up to date when they change; offline ones only when the
/// settings say so.
/// </summary>
public sealed class FavoritesPageViewModel : PageViewModelBase
{
    private readonly IFavoritesProviderService _favoritesProviderService;
    private readonly IFavoritesEditorService _favoritesEditorService;
    private readonly IUserFavoritesService _userFavoritesService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly IThreadService _threadService;
    private readonly ILogger<FavoritesPageViewModel> _logger;
    private IDrawerViewModel _drawer;
    private bool _isRefreshing;

    public FavoritesPageViewModel(INavigationService navigationService,
                                  ICommandBuilder commandBuilder,
                                  IFavoritesProviderService favoritesProviderService,
                                  IFavoritesEditorService favoritesEditorService,
                                  IUserFavoritesService userFavoritesService,
                                  IGeneralPersistentSettings generalPersistentSettings,
                                  IThreadService threadService,
                                  ILogger<FavoritesPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _favoritesProviderService = favoritesProviderService;
        _favoritesEditorService = favoritesEditorService;
        _userFavoritesService = userFavoritesService;
        _generalPersistentSettings = generalPersistentSettings;
        _threadService = threadService;
        _logger = logger;

        Title = ResourcesProvider.GetString("STE_LABEL_FAVORITES");
        RefreshCommand = commandBuilder.WithPostExecutionAction(() => IsRefreshing = false).Build(RefreshAsync);
        EditCommand = commandBuilder.ThatPreventsMultipleExecutions().Build(EditAsync);
        SelectCommand = commandBuilder.Build<FavoriteItem>(SelectAsync);

        _userFavoritesService.FavoritesChanged += OnFavoritesChanged;
    }

    public IAsyncCommand RefreshCommand { get; }

    public IAsyncCommand EditCommand { get; }

    public IAsyncCommand<FavoriteItem> SelectCommand { get; }

    public ObservableCollection<FavoriteItem> Favorites { get; } = new();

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
        await RefreshAsync();
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            _userFavoritesService.FavoritesChanged -= OnFavoritesChanged;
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
            var showOffline = _generalPersistentSettings.FavoritesShowOfflineEntities;
            var items = favorites
                .Where(entity => showOffline || !IsOffline(entity))
                .Select(entity => new FavoriteItem(entity))
                .ToList();

            await _threadService.InvokeOnMainThreadAsync(() =>
            {
                Favorites.Clear();
                foreach (var item in items)
                {
                    Favorites.Add(item);
                }
            });
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The favorites could not be listed");
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    internal static bool IsOffline(IEntity entity) =>
        string.Equals(entity.RunningState, "NotRunning", StringComparison.OrdinalIgnoreCase)
        || string.Equals(entity.RunningState, "Offline", StringComparison.OrdinalIgnoreCase);

    private async Task EditAsync()
    {
        await _favoritesEditorService.EditFavoritesAsync(FavoriteEditionType.Entity);
        await RefreshAsync();
    }

    private async Task SelectAsync(FavoriteItem item)
    {
        if (item != null && Drawer != null)
        {
            await Drawer.SetRequestedAsync(new List<object> { item.Entity }, FavoritesPageDescriptor.Id);
        }
    }

    private void OnFavoritesChanged(object sender, UserFavoritesChangedArgs e) => RefreshAsync().FireAndForgetSafe(_logger);
}
