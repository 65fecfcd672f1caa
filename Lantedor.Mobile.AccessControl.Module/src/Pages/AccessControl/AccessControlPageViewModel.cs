/*
 * Drives a paged, searchable list of cardholder and visitor items. Pages are fetched on a
 * background thread and either replace the list (refresh) or are appended to it; each loaded item
 * then gets its picture loaded and live field-change subscriptions. A refresh begins a new
 * execution scope, and every later step of a load checks that scope's cancellation token, so a
 * cancelled load drops its results. _refreshLock guards the flags that decide whether a load may
 * start. Access-status changes, remote removals and additions that sort early only set
 * NeedsRefresh rather than reloading. Selection is mirrored into a drawer that also hosts the
 * display options.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Lantedor.Client;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Builders;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Transactions;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public sealed class AccessControlPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Besides being the requested page size, this is the threshold CanLoadNextPage uses: the
    /// next-page command is only enabled once the list holds at least this many items.
    /// </summary>
    private const int PageSize = 51;

    private readonly ICardholderAndVisitorPagingService _cardholderAndVisitorPagingService;
    private readonly IEntityItemBuilder _entityItemBuilder;
    private readonly IEntityCacheTask _entityCache;
    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private readonly IExecutionScopeService _executionScopeService;
    private readonly ITransactionFactory _transactionFactory;
    private readonly ICardholderChangesDetectionHelper _cardholderChangesDetectionHelper;
    private readonly IEntityGetter _entityGetter;
    private readonly ILogonService _logonService;

    /// <summary>
    /// Scope of the latest refresh, replaced on each refresh. It stays null until the first
    /// refresh, so next-page loads are refused before then. Next-page loads reuse this scope's
    /// cancellation token.
    /// </summary>
    private IExecutionScope _refreshExecutionScope;
    private readonly ICommandBuilder _commandBuilder;
    private readonly IAccessControlDisplayOptionsService _accessControlDisplayOptionsService;
    private object _selectedItem;

    private IDrawerViewModel _drawerViewModel;

    private DisplayOptionsData _displayOptionsData;

    private bool _isLoadingNextPage;

    private bool _isRefreshing;
    /// <summary>
    /// True while the drawer is showing display options rather than a selected item. It decides
    /// whether DisplayOptionsCommand closes the drawer and whether clearing the selection closes
    /// it.
    /// </summary>
    private bool _isShowingDisplayOptions;
    private readonly object _refreshLock = new();

    private bool _hasSearched;
    /// <summary>
    /// Handles returned by DetectFieldChangeAsync, added concurrently from many per-item
    /// subscriptions; drained by UnsubscribeFromScClientFieldChanges at each refresh.
    /// </summary>
    private readonly ConcurrentBag<Guid> _fieldDetectionHandles = [];

    private string _searchText = string.Empty;

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public bool HasSearchText => !string.IsNullOrWhiteSpace(SearchText);

    public object SelectedItem
    {
        get => _selectedItem;

        set
        {
            // While IsRefreshing is true, non-null selections are ignored, because a refresh
            // disposes the current items; clearing the selection is still allowed.
            if (IsRefreshing && value != null)
            {
                return;
            }

            // The old value is captured before SetProperty overwrites the field, so the callback
            // can clear IsSelected on the old item and set it on the new one.
            var oldSelectedItem = _selectedItem;
            SetProperty(ref _selectedItem, value, () => OnSelectedItemChanged(oldSelectedItem, value));
        }
    }

    public IDrawerViewModel DrawerViewModel
    {
        get => _drawerViewModel;
        set => SetProperty(ref _drawerViewModel, value);
    }

    public ObservableRangeCollection<ICardholderItem> EntityItems { get; } = new();

    public DisplayOptionsData DisplayOptionsData
    {
        get => _displayOptionsData;
        set => SetProperty(ref _displayOptionsData, value);
    }

    public bool IsLoadingNextPage
    {
        get => _isLoadingNextPage;
        set => SetProperty(ref _isLoadingNextPage, value);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public bool HasSearched
    {
        get => _hasSearched;
        set => SetProperty(ref _hasSearched, value);
    }

    private bool _needsRefresh = false;

    public bool NeedsRefresh
    {
        get => _needsRefresh;
        set => SetProperty(ref _needsRefresh, value);
    }

    /// <summary>
    /// Built fresh on each read and has no backing field, so the load path raises its change
    /// notification by hand after HasSearched changes.
    /// </summary>
    public CardholderSearchStatus SearchStatus => new(HasSearched, HasSearchText);

    public bool IsTilesViewFeatureEnabled { get; }

    public bool ShouldDisplayOptionModificationAdvice { get; }

    public IAsyncCommand RefreshCommand { get; }

    public IActionCommand RefreshRequestedCommand { get; }

    public IAsyncCommand DisplayOptionsCommand { get; }

    public IAsyncCommand LoadNextPageCommand { get; }

    public IActionCommand<ICardholderItem> OnCheckoutSuccessfulCommand { get; private set; }

    public AccessControlPageViewModel(
        INavigationService navigationService,
        IEntityGetter entityGetter,
        IEntityItemBuilder entityItemBuilder,
        ILogger logger,
        IFeatureFlagService featureFlagService,
        IThreadService threadService,
        IExecutionScopeService executionScopeService,
        ICardholderAndVisitorPagingService cardholderAndVisitorPagingService,
        ITransactionFactory transactionFactory,
        ICardholderChangesDetectionHelper cardholderChangesDetectionHelper,
        ILogonService logonService,
        ICommandBuilder commandBuilder,
        IAccessControlDisplayOptionsService accessControlDisplayOptionsService)
        : base(navigationService, commandBuilder)
    {
        _entityGetter = entityGetter;
        _entityItemBuilder = entityItemBuilder;
        _logger = logger;
        _threadService = threadService;
        _executionScopeService = executionScopeService;
        _cardholderAndVisitorPagingService = cardholderAndVisitorPagingService;
        _transactionFactory = transactionFactory;
        _cardholderChangesDetectionHelper = cardholderChangesDetectionHelper;
        _accessControlDisplayOptionsService = accessControlDisplayOptionsService;
        _logonService = logonService;
        _logonService.LogonStateChanged += OnLogonStateChanged;
        // The monitor is given field masks for both entity types, so monitored cardholders and
        // visitors carry the detailed field sets.
        _entityCache = entityGetter.BuildEntityMonitor();

        _entityCache.AddEntityTypeMask("Cardholders",
            EntityFieldsHelper.DetailedCardholdersFields);
        _entityCache.AddEntityTypeMask("Visitors",
            EntityFieldsHelper.DetailedVisitorsFields);

        // Always executable; overlapping refreshes are resolved through execution scopes inside
        // the load, not by CanExecute.
        RefreshCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(OnRefreshCommandExecuteAsync, () => true);

        RefreshRequestedCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(OnRefreshRequestedCommandExecuteAsync);

        DisplayOptionsCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(OnDisplayOptionsCommandExecuteAsync);

        // Guarded by CanLoadNextPage, which needs a full-sized list and no load in progress.
        LoadNextPageCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(OnLoadNextPageCommandExecuteAsync, CanLoadNextPage);

        _commandBuilder = commandBuilder;
        // Must run after _commandBuilder is assigned, since CreateOnCheckoutSuccessfulCommand
        // builds from that field.
        CreateOnCheckoutSuccessfulCommand();

        // Read once here; later option changes arrive only through the ModifyOptions callback.
        _displayOptionsData = _accessControlDisplayOptionsService.CurrentOptions;

        IsTilesViewFeatureEnabled = featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersTileView);
        // The advice requires both the tile view and the filter feature flags.
        ShouldDisplayOptionModificationAdvice = IsTilesViewFeatureEnabled
                                                && featureFlagService.IsFlagEnabled(FeatureFlags.CardholdersFilter);
    }


    /// <summary>
    /// Loads the first page of cardholders and visitors, with the current display options.
    /// </summary>
    public Task LoadAsync(CancellationToken cancellationToken)
    {
        // A cancelled token completes at once without loading. Otherwise this runs a full refresh,
        // and the token is not passed on.
        return cancellationToken.IsCancellationRequested ? Task.CompletedTask : RefreshCommand.ExecuteAsync();
    }

    public override Task InitializeAsync(NavigationParameters parameters)
    {
        var baseTask = base.InitializeAsync(parameters);

        // The hidden handler is attached only if a drawer is already set when initialization runs;
        // Destroy detaches it the same way.
        if (DrawerViewModel != null)
        {
            DrawerViewModel.DrawerHidden += OnDrawerViewModelOnDrawerHidden;
        }

        var cardholderChangesTask =
                _cardholderChangesDetectionHelper.SubscribeToCardholdersAddedAsync(OnCardholdersAdded);

        // Base initialization and the cardholder-added subscription run concurrently and are
        // awaited together.
        return Task.WhenAll(baseTask, cardholderChangesTask);
    }

    private async void OnLogonStateChanged(object sender, LogonStateChangedArgs e)
    {
        if (e.State is LogonState.LoggedOff)
        {
            // The reset and refresh happen only on logoff and only when nothing is selected.
            if (SelectedItem == null)
            {
                //in case there's an error at login, reset the command
                CreateOnCheckoutSuccessfulCommand();
                RefreshRequestedCommand.Execute();
                await _cardholderChangesDetectionHelper.ResetEventHandlersSubscriptionsAsync();
            }
        }
    }

    private void CreateOnCheckoutSuccessfulCommand()
    {
        // Rebuilding replaces the property's command; visitor items built from this point on
        // receive the new instance through LoadNextEntityPage.
        OnCheckoutSuccessfulCommand = _commandBuilder.Build<ICardholderItem>(OnCheckoutSuccessfulCommandExecute);
    }

    private Task OnRefreshCommandExecuteAsync()
    {
        return OnLoadNextPageCommandExecuteAsync(true);
    }

    private void OnRefreshRequestedCommandExecuteAsync()
    {
        // Two-stage request: if IsRefreshing is already true, a refresh runs without being
        // awaited. Otherwise the method only sets IsRefreshing, which also blocks non-null
        // selections, and starts no load.
        if (IsRefreshing)
        {
            RefreshCommand.ExecuteAsync().FireAndForget();
        }
        else
        {
            IsRefreshing = true;
        }
    }

    private async Task OnDisplayOptionsCommandExecuteAsync()
    {
        //if already displayed then close it
        if ((DrawerViewModel?.IsShown ?? false) && _isShowingDisplayOptions)
        {
            DrawerViewModel.ResetRequested();
        }
        else
        {
            try
            {
                _isShowingDisplayOptions = true;
                // Clearing the selection while _isShowingDisplayOptions is true does not reset the
                // drawer, because OnSelectedItemChanged checks that flag.
                SelectedItem = null;

                await _accessControlDisplayOptionsService.ModifyOptions(
                    newDisplayOptionsData =>
                    {
                        // Only a filter change (by Equals) or a sorting change triggers a reload;
                        // other option changes just replace DisplayOptionsData. Example: the same
                        // filter with a different sort order gives shouldRefresh true.
                        bool shouldRefresh = !DisplayOptionsData.CardholderAccessStatusFilter
                                                 .Equals(newDisplayOptionsData.CardholderAccessStatusFilter) ||
                                             (DisplayOptionsData.CardholderSortingOptions !=
                                              newDisplayOptionsData.CardholderSortingOptions);

                        // Assigned after the comparison, which has to read the old options.
                        DisplayOptionsData = newDisplayOptionsData;
                        if (shouldRefresh)
                        {
                            RefreshRequestedCommand.Execute();
                        }
                    },
                    DrawerViewModel);
            }
            catch (Exception ex)
            {
                // On failure _isShowingDisplayOptions stays true until the drawer-hidden handler
                // resets it.
                _logger.LogError(ex, "An error has occurred while opening the display options page");
            }
        }
    }

    private Task OnLoadNextPageCommandExecuteAsync()
    {
        return OnLoadNextPageCommandExecuteAsync(false);
    }

    private async Task OnLoadNextPageCommandExecuteAsync(bool refresh)
    {
        // Snapshot for next-page loads; a refresh replaces it inside the lock below.
        var currentScope = _refreshExecutionScope;

        // The lock makes checking and setting IsLoadingNextPage and replacing the scope one step,
        // so two concurrent next-page calls cannot both start.
        lock (_refreshLock)
        {
            if (refresh)
            {
                currentScope = _executionScopeService.BeginScope();
                _refreshExecutionScope = currentScope;
                // The pending-refresh hint is cleared because this load rebuilds the list.
                NeedsRefresh = false;
                SelectedItem = null;
            }
            else if (IsLoadingNextPage || currentScope == null)
            {
                return;
            }

            IsLoadingNextPage = true;
        }

        var cancellationToken = currentScope.CancellationToken;
        // Starts empty, so the picture and subscription steps below get an empty list when loading
        // throws.
        IList<ICardholderItem> loadedCardholderItems = Enumerable.Empty<ICardholderItem>().ToList();

        try
        {
            // The page is fetched and its items are built on a background thread; the list updates
            // after this await.
            loadedCardholderItems = (await _threadService
                                        .InvokeOnBackgroundThreadAsync(async () =>
                                                                           await LoadNextEntityPage(
                                                                               cancellationToken, refresh))).ToList();

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (refresh)
            {
                // Subscriptions for the old items are removed before those items are disposed. The
                // token is checked again after this await because a newer refresh may have started
                // meanwhile.
                await UnsubscribeFromScClientFieldChanges();

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The old items are disposed before being replaced, since the list owns them.
                EntityItems.ForEach(entityItem => entityItem.Dispose());
                EntityItems.ReplaceRange(loadedCardholderItems);
            }
            else
            {
                // A next-page load appends without touching existing items or subscriptions.
                EntityItems.AddRange(loadedCardholderItems);
            }

            HasSearched = true;
            RaisePropertyChanged(nameof(SearchStatus));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex,
                             refresh
                                 ? "An error has occurred refreshing cardholders"
                                 : "An error has occurred loading the next page of cardholders");
        }

        // Only a load whose scope is still live clears the flags. Example: if refresh A is
        // superseded by refresh B, A leaves IsLoadingNextPage set for B to clear.
        lock (_refreshLock)
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                IsLoadingNextPage = false;
                IsRefreshing = false;
            }
        }

        if (cancellationToken.IsCancellationRequested) return;

        // Pictures and subscriptions run concurrently for the newly loaded items only. The flags
        // are already cleared, so another page load can start meanwhile.
        var tasks = new List<Task>
        {
            LoadPicturesAsync(loadedCardholderItems, cancellationToken),
            SubscribeToScClientEntityChangesAsync(loadedCardholderItems, cancellationToken)
        };

        await tasks.AwaitOrCancelAsync(cancellationToken);
    }

    private void OnDrawerViewModelOnDrawerHidden(object sender, DrawerHiddenEventArgs e)
    {
        // The drawer is gone, so the display-options mode ends and the selection is dropped.
        _isShowingDisplayOptions = false;
        SelectedItem = null;
    }

    private void OnCheckoutSuccessfulCommandExecute(ICardholderItem cardholderItem)
    {
        try
        {
            // For an item that is no longer valid, the selection is cleared; valid items keep the
            // current selection.
            if (cardholderItem.ValidityState != ValidityState.Valid)
            {
                SelectedItem = null;
            }

            // The item leaves the list and is disposed in the same step.
            EntityItems.Remove(cardholderItem);
            cardholderItem.Dispose();
        }
        catch (Exception)
        {
            // The exception itself is not passed to the log; only the item name is recorded.
            _logger.LogError("Visitor " + cardholderItem.Name + " could not be removed from the list");
        }
    }

    public override bool OnAndroidBackButtonPressed()
    {
        // Returns false when there is no drawer.
        return DrawerViewModel?.OnAndroidBackButtonPressed() ?? false;
    }

    private void OnSelectedItemChanged(object oldSelectedItem, object newSelectedItem)
    {
        if (oldSelectedItem is IListBaseItem oldItem)
        {
            oldItem.IsSelected = false;
        }

        if (newSelectedItem is IListBaseItem newItem)
        {
            newItem.IsSelected = true;
        }

        if (newSelectedItem == null)
        {
            // Clearing the selection closes the drawer only when it is shown with item details,
            // not display options.
            if (DrawerViewModel is { IsShown: true } && !_isShowingDisplayOptions)
            {
                DrawerViewModel.ResetRequested();
            }
        }
        else
        {
            _isShowingDisplayOptions = false;

            // Not awaited; failures of showing the item in the drawer are logged.
            DrawerViewModel?.SetRequestedAsync([newSelectedItem], AccessControlPageDescriptor.Id)
                .OnException(ex => _logger.LogError(ex, "An error has occurred selecting item")).FireAndForget();
        }
    }

    private async Task<IEnumerable<ICardholderItem>> LoadNextEntityPage(CancellationToken cancellationToken,
                                                                        bool refresh)
    {
        var emptyResult = Enumerable.Empty<ICardholderItem>();

        if (cancellationToken.IsCancellationRequested)
        {
            return emptyResult;
        }

        // Whitespace-only text means no name filter; otherwise the text is trimmed, e.g. "  Ann "
        // becomes "Ann".
        string nameSearchFilter = string.IsNullOrWhiteSpace(SearchText)
                                      ? null
                                      : SearchText.Trim();

        var accessStatusFilter = DisplayOptionsData.CardholderAccessStatusFilter;
        var sortingOption = DisplayOptionsData.CardholderSortingOptions;

        var entities = await _cardholderAndVisitorPagingService.GetNextPageAsync(nameSearchFilter,
                                                                                 accessStatusFilter,
                                                                                 sortingOption,
                                                                                 PageSize,
                                                                                 refresh,
                                                                                 cancellationToken);

        if (cancellationToken.IsCancellationRequested)
        {
            return emptyResult;
        }

        var entityItems = _entityItemBuilder.CreateEntityItems(entities);

        // Cast throws InvalidCastException if the builder returns an item that is not an
        // ICardholderItem; the caller's catch then logs it.
        var cardholderItems = entityItems.Cast<ICardholderItem>().ToList();

        // A visitor checked out from its widget leaves the list through this page's command.
        foreach (var visitorItem in cardholderItems.OfType<VisitorItem>())
        {
            visitorItem.OnCheckoutSuccessfulCommand = OnCheckoutSuccessfulCommand;
        }

        // Items built after cancellation are disposed here, because no list will own them.
        if (cancellationToken.IsCancellationRequested)
        {
            cardholderItems.ForEach(cardholderItem => cardholderItem.Dispose());
            return emptyResult;
        }

        return cardholderItems;
    }

    private async Task LoadPicturesAsync(IEnumerable<ICardholderItem> cardholderItems,
                                         CancellationToken cancellationToken)
    {
        // One transaction collects all picture loads and is executed once after every item has
        // registered. Cancellation during the loop returns without executing it; the using
        // disposes it either way.
        using var transaction = _transactionFactory.CreateTransaction();

        foreach (var item in cardholderItems)
        {
            await item.LoadPictureAsync(transaction);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
        }

        await transaction.ExecuteAsync(cancellationToken);
    }


    private Task SubscribeToScClientEntityChangesAsync(IEnumerable<ICardholderItem> cardholderItems,
                                                       CancellationToken cancellationToken)
    {
        // Materialized once, so the items are not enumerated twice below.
        var itemsArray = cardholderItems as ICardholderItem[] ?? cardholderItems.ToArray();

        // Not awaited; the loaded entities are added to the monitor before the per-item
        // subscriptions start.
        _entityCache.AddEntitiesAsync(itemsArray.Select(x => x.Entity),
                                      true);

        // Each item gets three subscriptions, run concurrently. A failure for one item is logged
        // and does not stop the others.
        return itemsArray.AwaitOrCancelAsync(async cardholderItem =>
        {
            if (cancellationToken.IsCancellationRequested) return;

            try
            {
                var entityChangesTask =
                    SubscribeToScClientEntityChangesAsync(cardholderItem, cancellationToken);
                var fieldChangesTask =
                    SubscribeToScPictureFieldChangesAsync(cardholderItem, cancellationToken);
                var entityRemovedTask =
                    SubscribeToScClientEntityRemovedAsync(cardholderItem, cancellationToken);

                await Task.WhenAll(entityChangesTask, fieldChangesTask, entityRemovedTask);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                                 $"An error has occurred subscribing cardholder item {cardholderItem.Name} for field changes");
            }
        }, cancellationToken);
    }

    private async Task SubscribeToScClientEntityChangesAsync(ICardholderItem cardholderItem,
                                                             CancellationToken cancellationToken)
    {
        Expression<Func<string>> accessStatusFieldExpr = null;
        Action<string> accessStatusFieldSetter = null;
        // Only cardholder and visitor entities have an access status; any other entity leaves both
        // delegates null and gets no subscription.
        switch (cardholderItem.Entity)
        {
            case ICardholderEntity cardholderEntity:
                accessStatusFieldExpr = () => cardholderEntity.AccessStatus;
                accessStatusFieldSetter = newAccessStatus => cardholderEntity.AccessStatus = newAccessStatus;
                break;
            case IVisitorEntity visitorEntity:
                accessStatusFieldExpr = () => visitorEntity.AccessStatus;
                accessStatusFieldSetter = newAccessStatus => visitorEntity.AccessStatus = newAccessStatus;
                break;
        }

        if (accessStatusFieldExpr == null || accessStatusFieldSetter == null)
        {
            return;
        }

        var handle = await _entityCache.DetectFieldChangeAsync(accessStatusFieldExpr
                                                 , (entity, newValue, _)
                                                       =>
                                                   {
                                                       // The local entity is updated before deciding
                                                       // whether the list needs reloading.
                                                       accessStatusFieldSetter(newValue);

                                                       // Flags a refresh when the new status is one the
                                                       // current filter hides. Example: with ShowExpired
                                                       // false, a change to "Expired" sets NeedsRefresh.
                                                       // Other status strings never flag. && binds tighter
                                                       // than ||.
                                                       if (newValue == "Active"
                                                               && !DisplayOptionsData.CardholderAccessStatusFilter
                                                                   .ShowActive ||
                                                           newValue == "Inactive"
                                                               && !DisplayOptionsData.CardholderAccessStatusFilter
                                                                   .ShowInactive ||
                                                           newValue == "Expired"
                                                               && !DisplayOptionsData.CardholderAccessStatusFilter
                                                                   .ShowExpired)
                                                       {
                                                           NeedsRefresh = true;
                                                       }

                                                       return Task.CompletedTask;
                                                   });

        // Kept so the next refresh can clear this detection.
        _fieldDetectionHandles.Add(handle);
    }

    private async Task SubscribeToScPictureFieldChangesAsync(ICardholderItem item,
                                                             CancellationToken cancellationToken)
    {
        const string fieldName = "PictureId";

        switch (item.Entity)
        {
            case ICardholderEntity cardholderEntity:
            {
                // Cardholders are watched only if they carry a PictureId field; visitors are
                // always watched through HasPicture.
                if (cardholderEntity.HasField(fieldName))
                {
                    Expression<Func<Guid>> cardholderPictureFieldExpr = () => cardholderEntity.PictureId;
                    await SubscribeToFieldChangeAsync(cardholderPictureFieldExpr);
                }

                break;
            }
            case IVisitorEntity visitorEntity:
            {
                Expression<Func<bool>> visitorPictureFieldExpr = () => visitorEntity.HasPicture;
                await SubscribeToFieldChangeAsync(visitorPictureFieldExpr);
                break;
            }
        }


        // The local function captures item, so each detection updates the item it was made for.
        async Task SubscribeToFieldChangeAsync<T>(Expression<Func<T>> cardholderChangePictureFieldExpr)
                where T : new()
        {
            var handle = await _entityCache.DetectFieldChangeAsync<T>(cardholderChangePictureFieldExpr,
                                                                      async (entity, _, _) =>
                                                                          {
                                                                              // The changed entity is copied into the item's
                                                                              // entity before the HasPicture check below.
                                                                              item.Entity.LoadFrom(entity);

                                                                              if (item.HasPicture)
                                                                              {
                                                                                  await item.LoadPictureAsync();
                                                                              }
                                                                              else
                                                                              {
                                                                                  // With no picture, the existing picture data is
                                                                                  // cleared.
                                                                                  item.PictureData = null;
                                                                              }
                                                                          });
            _fieldDetectionHandles.Add(handle);
        }
    }

    private async Task SubscribeToScClientEntityRemovedAsync(ICardholderItem cardholderItem,
                                                             CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested) return;

        // Called once per item; the callback only marks state and returns a completed task at
        // once.
        await _entityCache.DetectEntityRemovedAsync(cardholderItem.Id, guid =>
        {
            // The state change is marshalled to the main thread and not awaited; failures are
            // logged as warnings.
            _threadService.InvokeOnMainThreadAsync(() =>
                {
                    // Only a still-valid item with an entity moves to RemovedRemotely, so a
                    // repeated removal does not flag again.
                    if (cardholderItem is { Entity: not null, ValidityState: ValidityState.Valid })
                    {
                        cardholderItem.ValidityState = ValidityState.RemovedRemotely;
                        NeedsRefresh = true;
                    }
                })
                .OnException(exception =>
                                 _logger.LogWarning(exception,
                                                    "Detecting entity removed failed for entity {CardholderItemId}.",
                                                    cardholderItem.Id))
                .FireAndForget();

            return Task.CompletedTask;
        });
    }

    private async Task UnsubscribeFromScClientFieldChanges()
    {
        // The bag is snapshotted and then cleared, so handles added after this point stay for the
        // next refresh.
        var fieldDetectionHandles = _fieldDetectionHandles.ToList();
        _fieldDetectionHandles.Clear();

        // Failures are logged and not rethrown, so the refresh continues.
        await fieldDetectionHandles
              .AwaitOrCancelAsync(handle => _entityCache.ClearAllDetectionAsync(handle))
              .OnException(ex =>
                               _logger.LogError(ex, "An error has occurred unsubscribing cardholder from field changes"));
    }

    private bool CanLoadNextPage()
    {
        // Example: with PageSize 51, a first page of 30 items keeps the next-page command
        // disabled.
        return EntityItems.Count >= PageSize && !IsLoadingNextPage;
    }

    private async void OnCardholdersAdded(object sender, List<EntityAddedArgs> entitiesAddedArgs)
    {
        var lastCardholder = EntityItems.LastOrDefault();
        // With an empty list there is nothing to compare against, so additions are ignored.
        if (lastCardholder == null) return;

        var entityQuery = new EntityQuery();
        entityQuery.Fields.Add("Id");
        entityQuery.Fields.Add("Name");
        // Both branches request the same name fields; entities of other types get only Id and
        // Name.
        if (entitiesAddedArgs.Any(x => x.EntityType == "Cardholders"))
        {
            entityQuery.Fields.Add("FirstName");
            entityQuery.Fields.Add("LastName");
        }
        else if (entitiesAddedArgs.Any(x => x.EntityType == "Visitors"))
        {
            entityQuery.Fields.Add("FirstName");
            entityQuery.Fields.Add("LastName");
        }

        entityQuery.Guids.AddRange(entitiesAddedArgs.Select(entityAddedArgs => entityAddedArgs.Id));
        try
        {
            var addedEntities = await _entityGetter.GetEntitiesAsync<IEntity>(entityQuery);
            // An added entity that sorts before the last shown item by first name would fall
            // inside the pages already loaded, so the list is flagged for refresh. Later-sorting
            // entities do not flag it.
            var firstCardholder = addedEntities.FirstOrDefault(addedEntity =>
                                                                   CardholderOrVisitorFirstNameComparer.Instance
                                                                                                       .Compare(addedEntity,
                                                                                                        lastCardholder
                                                                                                           .Entity) < 0);

            if (firstCardholder != null)
            {
                NeedsRefresh = true;
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred handling added cardholders");
        }
    }

    protected override void Destroy(bool destroying)
    {
        // Disposal runs only when destroying; the base class is called either way.
        if (destroying)
        {
            // The entity monitor and every listed item are disposed, and the handle bag is emptied
            // without clearing detections one by one.
            _entityCache.Dispose();
            EntityItems.ForEach(entityItem => entityItem.Dispose());
            EntityItems.Clear();
            _fieldDetectionHandles.Clear();
            _refreshExecutionScope?.Dispose();
            // The unsubscribe is not awaited; the drawer and logon events are detached right after
            // it.
            _cardholderChangesDetectionHelper.UnsubscribeToCardholdersAddedAsync(OnCardholdersAdded).FireAndForget();

            if (DrawerViewModel != null)
            {
                DrawerViewModel.DrawerHidden -= OnDrawerViewModelOnDrawerHidden;
            }

            _logonService.LogonStateChanged -= OnLogonStateChanged;
        }

        base.Destroy(destroying);
    }
}
