/*
 * Shows a browsable list of entities fetched through the Security Center client and keeps a
 * selection over it. Hierarchical mode lists the members of a root entity, with a favorites
 * section at the system root. Flat and search modes use one name/type query. Taps act by selection
 * mode: they navigate into areas or user groups, raise SelectEntity, toggle multi-selection, or
 * open a drawer or camera view. Each refresh cancels the previous query through a shared token
 * source, rebuilds Items on a worker thread, then re-marks rows found in SelectedItems.
 * OnNavigatedTo relies on the settings InitializeAsync copies from the navigation parameters and
 * attaches the event handlers that Cleanup detaches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Windows.Controls.Builders;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Debouncer = Lantedor.Sdk.Rest.Client.Helpers.Debouncer;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    using Resources = Lantedor.Resources.Resources.Resources;

    /// <summary>
    /// The view model behind entity browser pages. It implements IRefreshable through Refresh,
    /// which either raises IsRefreshing or runs RefreshCommand directly.
    /// </summary>
    public sealed class EntityBrowserCtlViewModel : ViewModelBase, IRefreshable
    {
        #region Variables
        private readonly string _selectAllString = Resources.STR_SELECT_ALL;
        private readonly string _unselectAllString = Resources.STR_UNSELECT_ALL;
        private readonly string _favoritesGroupName = Resources.STR_FAVORITES;
        private readonly string _addFavoritesString = Resources.STR_ADD_FAVORITE;
        private readonly string _removeFavoritesString = Resources.STR_REMOVE_FAVORITE;
        private readonly string _filterSelectionString = Resources.STE_LABEL_FILTER;
        /// <summary>
        /// Only these fields are requested for the root entity. Its Name becomes the section header
        /// shown under the favorites section.
        /// </summary>
        private readonly string[] _rootMemberEntityFields = { "Name", "IsFederatedDirectory" };
        private IEntity _rootEntity;
        /// <summary>
        /// The entity whose members are listed in hierarchical mode. It starts at the system
        /// configuration, can be overridden once by SetInitialRootEntityId, and changes on each
        /// breadcrumb jump.
        /// </summary>
        private Guid _rootEntityId = Guids.SystemConfiguration;

        /// <summary>
        /// The source for the refresh currently in flight. Each refresh cancels and disposes the
        /// previous one before creating its own, and Destroy cancels whatever is left.
        /// </summary>
        private CancellationTokenSource _token;
        /// <summary>
        /// Calls ExecuteRefreshCanNavigate after a navigation into an area or user group, which
        /// re-opens CanNavigateIntoArea.
        /// </summary>
        private readonly Debouncer _timeBeforeNavigationDebouncer;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IEntityItemBuilder _entityItemBuilder;
        private readonly IToastMessageService _toastService;
        private readonly INavigationService _navigationService;
        private readonly ICameraPresenterService _cameraPresenterService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IGeneralPersistentSettings _generalPersistentSettings;
        private readonly IRoleConnectionStateService _roleConnectionStateService;
        private readonly ILogger<EntityBrowserCtlViewModel> _logger;
        private readonly IUserFavoritesService _userFavoritesService;
        private readonly IRoleFeatureService _roleFeatureService;
        /// <summary>
        /// Saved by StartMultiSelectMode so that CancelSelectAllCommand can return to the mode that
        /// was active before multi-selection began.
        /// </summary>
        private SelectionModeEnum _previousSelectionMode;
        private readonly ISessionData _sessionData;
        /// <summary>
        /// Re-read from persistent settings on every OnNavigatedTo. In browse mode it lets
        /// camera-capable entities without actions open the camera view instead of the drawer.
        /// </summary>
        private bool _skipDrawerForCameras;
        /// <summary>
        /// Ids removed from hierarchical member lists by RemoveExcludedEntities. Search and flat
        /// queries do not apply this set.
        /// </summary>
        private ISet<Guid> _excludedEntities;
        /// <summary>
        /// Exists only while PlaySelection is showing cameras, so CancelSelectAllCommand can cancel
        /// that display; it is disposed and nulled afterwards.
        /// </summary>
        private CancellationTokenSource _cancelSelectAllTokenSource;

        /// <summary>
        /// Lazily built cache behind EntriesQueryFields.
        /// </summary>
        private string[] _entriesQueryFields;

        private bool _shouldFavorite;
        private bool _isBreadcrumbVisible;
        private bool _isFlat;
        private SelectionModeEnum _selectionMode;
        private bool _canFilter = true;
        private AllowedSelectionEnum? _allowedSelection;
        private int _entityCount;
        private ISet<string> _selectedEntityTypes;
        private string _selectAllText;
        private string _searchText;
        /// <summary>
        /// Starts as an empty set, but InitializeAsync can set it to null when the parameters carry
        /// no types. This is why every reader uses a null-conditional check and treats null as
        /// "nothing is multi-selectable".
        /// </summary>
        private ISet<string> _multiSelectableEntityTypes = new HashSet<string>();

        /// <summary>
        /// The selection that outlives refreshes: it holds item objects from earlier queries,
        /// matched to current rows by entity id, not by reference.
        /// </summary>
        private ObservableRangeCollection<IEntityItem> _selectedItems = new();
        private bool _canPlaySelection;
        private bool _canFavorite;
        private BreadcrumbEntityViewModel _breadcrumbEntity;
        private bool _showOfflineEntities;
        /// <summary>
        /// Starts at the setting's declared default. The constructor overwrites it only when the
        /// role actually defines the setting.
        /// </summary>
        private bool _canShowOfflineSetting = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;
        private bool _tooManyResults;
        #endregion

        #region Constructor

        public EntityBrowserCtlViewModel(IWorkspaceSecurityCenterClient scClient,
            IEntityItemBuilder entityItemBuilder,
            IPageDialogService pageDialogService,
            IToastMessageService toastService,
            INavigationService navigationService,
            ICameraPresenterService cameraPresenterService,
            ISessionData sessionData,
            IGeneralPersistentSettings generalPersistentSettings,
            IRoleConnectionStateService roleConnectionStateService,
            ILogger<EntityBrowserCtlViewModel> logger,
            IRoleAdvancedSettingsService roleAdvancedSettingsService,
            IUserFavoritesService userFavoritesService,
            IRoleFeatureService roleFeatureService,
            ICommandBuilder commandBuilder) : base(commandBuilder)
        {
            _workspaceSecurityCenterClient = scClient;
            _entityItemBuilder = entityItemBuilder;
            _toastService = toastService;
            _navigationService = navigationService;
            _cameraPresenterService = cameraPresenterService;
            _pageDialogService = pageDialogService;
            _sessionData = sessionData;
            _generalPersistentSettings = generalPersistentSettings;
            _roleConnectionStateService = roleConnectionStateService;
            _logger = logger;
            _userFavoritesService = userFavoritesService;
            _roleFeatureService = roleFeatureService;

            // A fresh browser starts hierarchical. Setting IsFlat later hides the breadcrumb
            // again.
            IsBreadcrumbVisible = true;

            CheckBoxTappedCommand = commandBuilder.Build<IEntityItem>(OnCheckBoxTappedCommand);
            SelectNewMapCommand = commandBuilder.Build<IListBaseItem>(OnSelectNewMapCommand);
            SelectNewGroupCommand = commandBuilder.Build<IListBaseItem>(OnSelectNewGroupCommand);
            SelectItemCommand = CreateCommand<IListBaseItem>(OnSelectItemCommand);
            SearchCommand = commandBuilder.Build(OnSearchCommandExecute);
            SeeMultiSelectedListCommand = commandBuilder.Build(OnSeeMultiSelectedListCommandExecuteAsync);
            // Playing the selection and the more-actions menu are disabled while a refresh or play
            // is in progress.
            PlaySelectionCommand = commandBuilder.Build(OnPlaySelectionCommandExecuteAsync, () => !IsBusy);
            RefreshCommand = commandBuilder.Build(OnRefreshCommandExecuteAsync);
            StartedMultiSelectionCommand = commandBuilder.Build<IEntityItem>(OnStartedMultiSelectionCommandExecute);
            MoreActionsCommand = commandBuilder.Build(OnMoreActionsCommandExecuteAsync, () => !IsBusy);
            FilterCommand = CreateCommand(OnFilterCommandExecuteAsync);

            _timeBeforeNavigationDebouncer = new Debouncer(true, ExecuteRefreshCanNavigate, 500, 1000);

            // If the role does not define the setting, both the offline flag and its visibility
            // keep their defaults. A role value of false also forces offline entities off, so
            // InitializeAsync cannot turn them on.
            if (roleAdvancedSettingsService.TryGetValue<bool>(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out var canShowOfflineEntities))
            {
                if (!canShowOfflineEntities)
                    ShowOfflineEntities = false;

                CanShowOfflineSetting = canShowOfflineEntities;
            }
        }

        #endregion

        #region private Properties

        /// <summary>
        /// Built on first access from the client's default fields plus the extra fields that the
        /// item builder, display filter and favorites use. The result is kept for the lifetime of
        /// this instance.
        /// </summary>
        private string[] EntriesQueryFields =>
            _entriesQueryFields ??= new FieldList(_workspaceSecurityCenterClient.DefaultFields.ToArray().Concat(new[] { "Description",
                                        "Maintenance",
                                        "RunningState",
                                        "HiddenFromUI",
                                        "DefaultPartition",
                                        "Link",
                                        "IsFederatedDirectory",
                                        "CameraSubType",
                                        "ThumbnailId",
                                        "RecordingState",
                                        "EncryptionEnabled",
                                        "IsPrivacyProtected",
                                        "FirstName",
                                        "LastName",
                                        "WebClientLanguage",
                                        "EmailAddress",
                                        "UrlDisplayMode" }).ToArray())
                                    .ToArray();

        #endregion

        #region Public Properties

        /// <summary>
        /// Types to show and query when no filter selection exists. InitializeAsync can replace it
        /// with null, in which case flat queries send no type filter and only areas pass
        /// IsEntityDisplayed.
        /// </summary>
        public ISet<string> DefaultEntityTypes { get; set; } = new HashSet<string>();

        public ISet<string> MultiSelectableEntityTypes
        {
            get => _multiSelectableEntityTypes;
            set => SetProperty(ref _multiSelectableEntityTypes, value);
        }

        public bool ShouldStayMultiselect { get; set; }

        /// <summary>
        /// True when at least one selected item is not both favoritable and already a favorite.
        /// This decides whether the more-actions menu offers adding or removing favorites.
        /// </summary>
        public bool ShouldFavorite
        {
            get => _shouldFavorite;
            set => SetProperty(ref _shouldFavorite, value);
        }

        public bool IsBreadcrumbVisible
        {
            get => _isBreadcrumbVisible;
            set => SetProperty(ref _isBreadcrumbVisible, value);
        }

        /// <summary>
        /// Flat lists have no hierarchy, so the breadcrumb is hidden together with this flag.
        /// </summary>
        public bool IsFlat
        {
            get => _isFlat;
            set
            {
                SetProperty(ref _isFlat, value);
                IsBreadcrumbVisible = !value;
            }
        }

        /// <summary>
        /// On a change the callback clears every selection, so any selection must be applied after
        /// the mode is set.
        /// </summary>
        public SelectionModeEnum SelectionMode
        {
            get => _selectionMode;
            set => SetProperty(ref _selectionMode, value, OnMultiSelectionModeChanged);
        }

        public bool CanFilter
        {
            get => _canFilter;
            set => SetProperty(ref _canFilter, value);
        }

        public AllowedSelectionEnum? AllowedSelection
        {
            get => _allowedSelection;
            set => SetProperty(ref _allowedSelection, value);
        }

        public string SaveToRootAreaEntityKey { get; set; }

        public string StartFromRootAreaEntityKey { get; set; }

        public int EntityCount
        {
            get => _entityCount;
            set => SetProperty(ref _entityCount, value);
        }

        /// <summary>
        /// Result of the filter page. When null or empty, queries and IsEntityDisplayed fall back
        /// to DefaultEntityTypes.
        /// </summary>
        public ISet<string> SelectedEntityTypes
        {
            get => _selectedEntityTypes;
            set => SetProperty(ref _selectedEntityTypes, value);
        }

        /// <summary>
        /// Label plus count computed by UpdateSelectAllText. The more-actions menu compares the
        /// chosen entry against this exact string.
        /// </summary>
        public string SelectAllText
        {
            get => _selectAllText;
            set => SetProperty(ref _selectAllText, value);
        }

        /// <summary>
        /// Only clearing the text triggers work through OnSearchTextChanged. A non-empty text is
        /// applied when SearchCommand runs.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value, OnSearchTextChanged);
        }

        public bool CanPlaySelection
        {
            get => _canPlaySelection;
            set => SetProperty(ref _canPlaySelection, value);
        }

        public bool CanFavorite
        {
            get => _canFavorite;
            set => SetProperty(ref _canFavorite, value);
        }

        public BreadcrumbEntityViewModel BreadcrumbEntity
        {
            get => _breadcrumbEntity;
            set => SetProperty(ref _breadcrumbEntity, value);
        }

        /// <summary>
        /// Handlers are attached to whichever collection is assigned here when OnNavigatedTo runs,
        /// and detached from the one present when Cleanup runs.
        /// </summary>
        public ObservableRangeCollection<IEntityItem> SelectedItems
        {
            get => _selectedItems;
            set => SetProperty(ref _selectedItems, value);
        }

        /// <summary>
        /// If true, offline entities should be shown.
        /// </summary>
        public bool ShowOfflineEntities
        {
            get => _showOfflineEntities;
            set => SetProperty(ref _showOfflineEntities, value);
        }

        /// <summary>
        /// Role-level permission from the constructor. InitializeAsync only honours the caller's
        /// ShowOfflineEntities request when this is true.
        /// </summary>
        public bool CanShowOfflineSetting
        {
            get => _canShowOfflineSetting;
            set => SetProperty(ref _canShowOfflineSetting, value);
        }

        /// <summary>
        /// If true, too many results were returned for the query
        /// </summary>
        public bool TooManyResults
        {
            get => _tooManyResults;
            set => SetProperty(ref _tooManyResults, value);
        }

        #endregion

        #region Commands
        public IAsyncCommand RefreshCommand { get; }
        public IActionCommand<IEntityItem> StartedMultiSelectionCommand { get; }
        public IActionCommand<IListBaseItem> SelectItemCommand { get; }
        public IActionCommand SearchCommand { get; }
        public IActionCommand<IEntityItem> CheckBoxTappedCommand { get; }
        public IAsyncCommand FilterCommand { get; }
        public IAsyncCommand MoreActionsCommand { get; }
        public IAsyncCommand SeeMultiSelectedListCommand { get; }
        public IAsyncCommand PlaySelectionCommand { get; }
        public IActionCommand<IListBaseItem> SelectNewMapCommand { get; }
        public IActionCommand<IListBaseItem> SelectNewGroupCommand { get; }
        #endregion

        #region Public Actions
        /// <summary>
        /// Callback supplied by the host page. It receives an entity chosen in single-selection
        /// mode and items picked by the map and group commands.
        /// </summary>
        public Action<IEntityItem> SelectEntity { get; set; }
        #endregion

        #region Public Events

        /// <summary>
        /// Raised on every change of SelectedItems, after ShouldFavorite and SelectAllText are
        /// updated, passing the live collection itself.
        /// </summary>
        public event EventHandler<IList<IEntityItem>> SelectionChanged;
        public event EventHandler SelectionModeChanged;
        /// <summary>
        /// Receives the selected entities when a drawer is opened from browse mode. It receives
        /// null when multi-selection starts or when the mode changes to anything other than
        /// multi-selection.
        /// </summary>
        public event EventHandler<IList<IEntity>> DrawerRequested;
        /// <summary>
        /// Raised at the end of a refresh that was not superseded, whether the query succeeded,
        /// returned nothing or failed.
        /// </summary>
        public event EventHandler Refreshed;
        public event EventHandler SelectedEntityTypesChanged;
        public event EventHandler ScrollToTopRequested;
        #endregion

        #region Public Methods
        /// <summary>
        /// Cancels the camera display started by PlaySelection, if any. Restoring the saved mode
        /// also clears all selection through the SelectionMode callback.
        /// </summary>
        public void CancelSelectAllCommand()
        {
            _cancelSelectAllTokenSource?.Cancel();
            SelectionMode = _previousSelectionMode;
        }

        /// <summary>
        /// Applies the list returned by the multi-selection page. Entries that are no longer
        /// multi-selected are dropped from SelectedItems, and visible rows are reset by
        /// UnselectAll. Each returned item is then toggled back on through MultiSelectItem, which
        /// also re-adds it to SelectedItems.
        /// </summary>
        public void UpdateSelection(List<IEntityItem> entities)
        {
            if (entities == null)
                return;

            ObservableCollection<IEntityItem> selectedEntityItems = new(entities.Where(entity => entity.IsMultiSelected).ToList());
            // Items unticked on the selection page are no longer multi-selected, so UnselectAll leaves them selected.
            SelectedItems.Where(item => selectedEntityItems.All(selected => selected.Entity.Id != item.Entity.Id)).ToList().ForEach(item => SelectedItems.Remove(item));

            // UnselectAll clears IsMultiSelected on every visible row, so the toggles that follow
            // turn each returned entity on rather than off. For example, if A and B come back
            // ticked, both rows are reset and then both are set again.
            UnselectAll();

            if (selectedEntityItems.Count > 0)
            {
                foreach (var eItem in selectedEntityItems)
                {
                    MultiSelectItem(eItem);
                }
            }
        }

        /// <summary>
        /// Items also holds header rows, so only entity rows are returned.
        /// </summary>
        public List<IEntityItem> GetAllEntities()
        {
            return Items.Where(item => item is IEntityItem).Cast<IEntityItem>().ToList();
        }

        /// <summary>
        /// Runs as async void from InitializeAsync, so it can finish after the first refresh has
        /// started; failures are only logged. Only ids not already in SelectedItems are fetched.
        /// The new items go into SelectedItems without marking list rows; SynchronizeSelection
        /// marks them after a refresh when the browser is in multi-selection mode.
        /// </summary>
        public async void SetDefaultSelection(List<Guid> selection)
        {
            if (selection == null || selection.Count <= 0) return;

            // Query for entities that are not already selected

            try
            {
                var toAdd = new List<Guid>();
                foreach (var entity in selection)
                {
                    if (SelectedItems.Any(selectedItem => selectedItem.Entity.Id == entity))
                    {
                        continue;
                    }

                    toAdd.Add(entity);
                }

                var entities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(toAdd, EntriesQueryFields);

                if (entities == null)
                {
                    return;
                }

                // Not tied to the refresh token, so a refresh restarting in the meantime does not
                // abandon the default selection.
                var entityItems = await CreateEntityItemsWithFavoriteAsync(entities, CancellationToken.None, IsEntityMultiSelectable);
                if (entityItems.Any())
                {
                    SelectedItems.AddRange(entityItems, NotifyCollectionChangedAction.Add);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error occurred while setting default selection");
            }
        }

        public void RaiseScrollToTop()
        {
            ScrollToTopRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion Public Methods

        #region ViewModelBase
        /// <summary>
        /// Copies the page parameters into this instance. IsBusy is raised until the first refresh
        /// completes. The collection parameters are turned into new sets, so later edits here do
        /// not reach the caller's collections, and missing ones become null.
        /// </summary>
        public override async Task InitializeAsync(NavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);
            if (parameters is IEntityBrowserParameters browserParams)
            {
                IsFlat = browserParams.IsFlat;
                AllowedSelection = browserParams.AllowedSelection;
                CanFavorite = browserParams.CanFavorite;
                CanFilter = browserParams.CanFilter;
                CanPlaySelection = browserParams.CanPlaySelection;
                SelectionMode = browserParams.SelectionMode;
                ShouldStayMultiselect = browserParams.ShouldStayMultiselect;
                DefaultEntityTypes = browserParams.DefaultEntityTypes?.ToHashSet();
                MultiSelectableEntityTypes = browserParams.MultiSelectableEntityTypes?.ToHashSet();
                SelectedEntityTypes = browserParams.SelectedEntityTypes?.ToHashSet();
                SaveToRootAreaEntityKey = browserParams.SaveToRootAreaEntityKey;
                StartFromRootAreaEntityKey = browserParams.StartFromRootAreaEntityKey;
                // The caller's request applies only when the role allows offline entities to be
                // shown.
                ShowOfflineEntities = CanShowOfflineSetting && browserParams.ShowOfflineEntities;
                // Comes after SelectionMode is assigned because the mode callback clears the
                // selection. Applying the selection first would lose it.
                SetDefaultSelection(browserParams.InitialSelection?.ToList());
                // An empty id keeps the current root, which is the system configuration for a new
                // instance.
                SetInitialRootEntityId(browserParams.InitialRootEntityId);
                _excludedEntities = browserParams.ExcludedEntities;
                IsBusy = true;
            }
        }

        /// <summary>
        /// Runs on every arrival at the page. Handlers and the drawer are re-enabled on each
        /// arrival, but navigating back keeps the existing items and root without querying again.
        /// </summary>
        public override async Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);
            // Paired with Cleanup in OnNavigatedFrom, so handlers are attached only while the page
            // is shown.
            RegisterEvents();

            if (BreadcrumbEntity != null)
            {
                // Since the breadcrumb is tied to (the lifetime of) the current view model, and the view model lifetime
                // is tied to the current page, we need to set the breadcrumb related actions in OnNavigatedTo
                BreadcrumbEntity.OnSelectBreadcrumbItem = OnBreadcrumbItemSelected;
                BreadcrumbEntity.OnGoToRootCommand = OnGoToRoot;
            }

            _skipDrawerForCameras = _generalPersistentSettings.AreaViewSkipDrawerForCameras;

            // Re-enable drawer
            CanSelectItem = true;

            if (parameters.IsNavigatingBack)
            {
                return;
            }

            // The saved map of root entities per key is reloaded on forward navigation, so a root
            // stored by an earlier page instance can be restored.
            _lastRootAreaEntities = _sessionData.Load<IDictionary<string, Guid>>(LastRootAreaEntitiesId, new Dictionary<string, Guid>());

            // The breadcrumb is moved before refreshing so that the first query lists the restored
            // root's members.
            await NavigateToInitialRootEntityAsync();

            // Refresh page
            Refresh();
        }

        /// <summary>
        /// The breadcrumb handles the hardware back button, for example to step up a level. Without
        /// a breadcrumb the press is reported as not handled.
        /// </summary>
        public override bool OnAndroidBackButtonPressed()
        {
            return BreadcrumbEntity?.OnAndroidBackButtonPressed() ?? false;
        }

        public override async Task OnNavigatedFrom()
        {
            await base.OnNavigatedFrom();
            Cleanup();

            // Disable drawer
            CanSelectItem = false;
        }

        #endregion

        // As the pages implementing this vm make use of a behavior (in xaml) to determine if the refresh command can be executed,
        // all we have to do to refresh the page is set IsRefreshing to true.
        public void Refresh()
        {
            // When IsRefreshing is already true, setting it again would not change the property
            // and the view's behavior would not react, so the command is run directly instead.
            if (IsRefreshing)
            {
                RefreshCommand.ExecuteAsync().FireAndForget();
            }
            else
            {
                IsRefreshing = true;
            }
        }

        #region Destructor

        /// <summary>
        /// Cancelling the token stops a query that may still be running on a worker thread before
        /// the handlers are detached.
        /// </summary>
        protected override void Destroy(bool destroy)
        {
            // dispose the managed and unmanaged objects
            if (destroy)
            {
                _token?.Cancel();
                _token?.Dispose();
                _token = null;
                Cleanup();
            }

            base.Destroy(destroy);
        }

        #endregion

        #region Private Methods

        private void RegisterEvents()
        {
            _userFavoritesService.FavoritesChanged += OnUserFavoritesChanged;
            SelectedItems.CollectionChanged += OnSelectedItemsCollectionChanged;
            Items.CollectionChanged += OnItemsCollectionChanged;
            _roleConnectionStateService.Connected += OnConnected;
        }

        private void Cleanup()
        {
            _userFavoritesService.FavoritesChanged -= OnUserFavoritesChanged;
            SelectedItems.CollectionChanged -= OnSelectedItemsCollectionChanged;
            Items.CollectionChanged -= OnItemsCollectionChanged;
            _roleConnectionStateService.Connected -= OnConnected;

        }

        /// <summary>
        /// A favorites change elsewhere updates both the star flags on rows and the favorites
        /// section, so the whole list is reloaded.
        /// </summary>
        private void OnUserFavoritesChanged(object sender, UserFavoritesChangedArgs userFavoritesChangedArgs)
        {
            Refresh();
        }

        /// <summary>
        /// Keeps the menu state and the footer in line with the selection. The cached menu values
        /// are updated before SelectionChanged subscribers see the collection.
        /// </summary>
        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateShouldFavorite();
            UpdateSelectAllText();
            SelectionChanged?.Invoke(this, SelectedItems);
            UpdateIsFooterVisible();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectAllText();
        }

        /// <summary>
        /// A restored role connection reloads the list, since earlier queries may have failed while
        /// disconnected.
        /// </summary>
        private void OnConnected(object sender, ConnectedEventArgs connectedEventArgs)
        {
            Refresh();
        }

        /// <summary>
        /// With an empty selection All returns true, so ShouldFavorite becomes false. With two
        /// selected items of which one is already a favorite, it becomes true and the menu offers
        /// to add.
        /// </summary>
        private void UpdateShouldFavorite()
        {
            ShouldFavorite = !SelectedItems.All(selectedItem => selectedItem.CanFavorite && selectedItem.IsFavorite);
        }

        #endregion

        #region Breadcrumbs interactions
        private void OnBreadcrumbItemSelected(BreadcrumbItem breadcrumbItem) => OnGoToBreadcrumbItem(breadcrumbItem.Id);

        private void OnGoToRoot() => OnGoToBreadcrumbItem(Guids.SystemConfiguration);

        /// <summary>
        /// Jumping to the level already shown does nothing. Otherwise Items is cleared before the
        /// refresh so the old level is not shown while the new query runs. When a save key is
        /// configured, the new root is stored in session data; a later OnNavigatedTo with the same
        /// StartFromRootAreaEntityKey then opens at this level.
        /// </summary>
        private void OnGoToBreadcrumbItem(Guid itemId)
        {
            if (itemId == _rootEntityId)
                return;

            // Remove old entries and re-fresh
            Items.Clear();
            _rootEntityId = itemId;
            Refresh();
            ScrollToTopRequested?.Invoke(this, EventArgs.Empty);

            if (!string.IsNullOrEmpty(SaveToRootAreaEntityKey))
            {
                _lastRootAreaEntities[SaveToRootAreaEntityKey] = _rootEntityId;
                _sessionData.Save(LastRootAreaEntitiesId, _lastRootAreaEntities);
            }
        }
        #endregion

        #region FilterCommand

        /// <summary>
        /// Opens the filter page and waits for its result. A copy of the selected types is passed,
        /// so edits on that page do not change this instance until applied. The list scrolls to the
        /// top afterwards whatever the outcome.
        /// </summary>
        private async Task OnFilterCommandExecuteAsync()
        {
            try
            {
                var parameters = new EntityBrowserFiltersParameters
                {
                    DefaultEntityTypes = DefaultEntityTypes,
                    SelectedEntityTypes = SelectedEntityTypes?.ToHashSet(),
                    ShowOfflineEntities = ShowOfflineEntities
                };

                var filterResult = (
                    await _navigationService
                        .NavigateAsyncWithResult<EntityBrowserFiltersResult>(EntityBrowserFilter.Id, parameters)
                ).Result;

                // A null result means the filter page closed without applying anything. Changes
                // are only applied while RefreshCommand is allowed to run.
                if (filterResult != null && RefreshCommand.CanExecute(null))
                {
                    var requiresRefresh = false;

                    if (ShowOfflineEntities != filterResult.ShowOfflineEntities)
                    {
                        requiresRefresh = true;
                        ShowOfflineEntities = filterResult.ShowOfflineEntities;
                    }

                    // We use a full check on entity types instead of reference equality
                    // because filter page instantiates a new set of entity types
                    if (SelectedEntityTypes == null || !new HashSet<string>(SelectedEntityTypes).SetEquals(filterResult.SelectedEntityTypes))
                    {
                        // A null current selection always counts as a change, so any result
                        // replaces it and triggers a refresh.
                        requiresRefresh = true;
                        SelectedEntityTypes = filterResult.SelectedEntityTypes;
                        SelectedEntityTypesChanged?.Invoke(this, EventArgs.Empty);
                    }

                    if (requiresRefresh)
                    {
                        Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while applying filter");
                _toastService.DisplayLongToast(Resources.STR_ERROR_APPLY_CHANGES);
            }
            finally
            {
                RaiseScrollToTop();
            }
        }
        #endregion

        #region MultiSelection
        /// <summary>
        /// Any mode change, including into multi-selection, starts with an empty selection. Leaving
        /// multi-selection also raises DrawerRequested with null.
        /// </summary>
        private void OnMultiSelectionModeChanged()
        {
            ClearAllSelection();
            if (SelectionMode != SelectionModeEnum.MultiSelection)
            {
                DrawerRequested?.Invoke(this, null);
            }
            SelectionModeChanged?.Invoke(this, EventArgs.Empty);
            UpdateIsFooterVisible();
        }
        #endregion

        #region RefreshCommand

        /// <summary>
        /// Replaces Items with the result of a new query. A query that returns nothing leaves the
        /// current rows in place, but EntityCount is still reset.
        /// </summary>
        private async Task OnRefreshCommandExecuteAsync()
        {
            IsBusy = true;
            // Without a logged-on client nothing is queried, and the method returns before the try
            // block.
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
            {
                return;
            }
            // Cancel old requests if needed
            if (_token != null)
            {
                // The superseded query sees its token cancelled and returns null, so only the
                // newest refresh updates the list.
                await _token.CancelAsync();
                _token.Dispose();
            }
            _token = new CancellationTokenSource();
            var token = _token.Token;
            try
            {
                // The query runs on the thread pool so that building many items does not block the
                // UI. It returns null on failure or cancellation.
                var result = await Task.Run(async () => await QueryEntitiesAsync(token), token);
                // A newer refresh has started, and it owns Items, IsRefreshing and the Refreshed
                // event.
                if (token.IsCancellationRequested)
                    return;

                EntityCount = 0;

                IsRefreshing = false;

                // Example: with MaxSearchResultCount 100 and a count of 120, TooManyResults is set
                // and 20 excluded entities are logged.
                if (result is var (items, itemsCount) && items != null)
                {
                    Items.ReplaceRange(items);
                    EntityCount = itemsCount;
                    TooManyResults = itemsCount > MaxSearchResultCount;
                    if (TooManyResults)
                    {
                        _logger.LogInformation("Entities returned exceeded max count of {MaxSearchResultCount}, {ExcludedCount} entities were excluded",
                            MaxSearchResultCount, itemsCount - MaxSearchResultCount);
                    }
                }

                // The new rows are new objects, so rows whose entities are still in SelectedItems
                // are ticked again. ShouldFavorite is then recomputed against the new favorite
                // flags.
                SynchronizeSelection();
                UpdateShouldFavorite();
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                // OperationCanceledException is not caught here and passes through the finally
                // block to the caller. Other errors from a superseded query are ignored silently.
                if (token.IsCancellationRequested)
                    return;

                var errorMessage = Resources.STR_ERROR_REFRESH_PAGE;
                _logger.LogError(exception, errorMessage);
                _toastService.DisplayShortToast(errorMessage);
            }
            finally
            {
                // IsBusy is cleared and the footer recomputed even when the refresh was
                // superseded.
                if (!token.IsCancellationRequested)
                {
                    Refreshed?.Invoke(this, EventArgs.Empty);
                }

                IsBusy = false;
                UpdateIsFooterVisible();
            }
        }

        /// <summary>
        /// Both the group and the map commands pass entity rows to the host through SelectEntity.
        /// Headers and other non-entity rows are ignored.
        /// </summary>
        private void OnSelectNewGroupCommand(IListBaseItem item)
        {
            if (item is not IEntityItem entityItem)
                return;

            SelectEntity?.Invoke(entityItem);
        }

        private void OnSelectNewMapCommand(IListBaseItem item)
        {
            if (item is not IEntityItem entityItem)
                return;

            SelectEntity?.Invoke(entityItem);
        }
        #endregion

        #region SelectItemCommand
        private void OnSelectItemCommand(IListBaseItem item)
        {
            SelectItem(item);
        }

        /// <summary>
        /// Runs as async void, so errors only reach the log. CanSelectItem is false while the page
        /// is not shown or while a camera dialog opened from here is pending. In multi-selection
        /// and browse modes, areas are always navigated into rather than selected.
        /// </summary>
        private async void SelectItem(IListBaseItem item)
        {
            // Prevent re-entrancy
            if (!CanSelectItem)
                return;

            if (item is not IEntityItem entityItem)
            {
                return;
            }

            try
            {
                switch (SelectionMode)
                {
                    case SelectionModeEnum.SingleSelection:
                        SingleSelectItem(entityItem);
                        break;
                    case SelectionModeEnum.MultiSelection:
                        if (entityItem is AreaItem area)
                        {
                            NavigateIntoArea(area);
                        }
                        else
                        {
                            MultiSelectItem(entityItem);
                        }

                        break;
                    case SelectionModeEnum.Browse:
                        if (entityItem is AreaItem areaItem)
                        {
                            NavigateIntoArea(areaItem);
                        }
                        else
                        {
                            // Entities with actions always use the drawer. Other entities open the
                            // camera view directly only when the skip-drawer setting is on.
                            if (entityItem.SupportsActions || !_skipDrawerForCameras)
                            {
                                OpenDrawer(entityItem);
                            }
                            else
                            {
                                // Disable drawer until camera dialog is closed
                                CanSelectItem = false;

                                // If the entity has no cameras, or the camera service reports that
                                // nothing was shown, the drawer opens instead. When cameras are
                                // shown, CanSelectItem stays false until the next OnNavigatedTo
                                // restores it.
                                if (entityItem.SupportsCameras &&
                                    await _cameraPresenterService.ShowCameraFromEntities(
                                        new List<IEntity> { entityItem.Entity }))
                                {
                                    return;
                                }

                                // Re-enable drawer
                                CanSelectItem = true;
                                OpenDrawer(entityItem);
                            }
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred while selecting item {itemName}", item.Name);
            }
        }

        /// <summary>
        /// Makes the tapped row the only selection and hands its entity to the drawer. After
        /// ClearAllSelection the toggle sets IsSelected to true for a row in Items, so
        /// SelectedItems then holds exactly that item.
        /// </summary>
        private void OpenDrawer(IListBaseItem item)
        {
            if (item is AreaItem)
                return;

            ClearAllSelection();
            item.IsSelected = !item.IsSelected;
            if (item.IsSelected && item is IEntityItem entityItem)
            {
                SelectedItems.Add(entityItem);
            }
            DrawerRequested?.Invoke(this, SelectedItems.Select(selectedItem => selectedItem.Entity).ToList());
        }
        /// <summary>
        /// Toggles every visible row carrying the same entity id, because one entity can appear
        /// both in the favorites section and in the member list. Nothing happens when the tapped
        /// entity's type is not multi-selectable. Example: an entity shown twice has both rows
        /// ticked, but SelectedItems gains one entry, since the second row is skipped by the id
        /// check.
        /// </summary>
        private void MultiSelectItem(IEntityItem entityItem)
        {
            var entities = GetAllEntities().Where(entity => entity.Entity.Id == entityItem.Entity.Id
                                                            && (MultiSelectableEntityTypes?.Contains(entityItem.Entity.EntityType) ?? false))
                                                             .ToList();
            if (entities.Count == 0)
                return;

            foreach (var entity in entities)
            {

                entity.IsMultiSelected = !entity.IsMultiSelected;
                entity.IsSelected = false;
                if (entity.IsMultiSelected)
                {
                    if (SelectedItems.Any(selectedItem => selectedItem.Entity.Id == entity.Entity.Id))
                        continue;

                    SelectedItems.Add(entity);
                }
                else
                {
                    var selectedEntityItem = SelectedItems.FirstOrDefault(selectedItem => selectedItem.Entity.Id == entity.Entity.Id);
                    if (selectedEntityItem != null)
                    {
                        SelectedItems.Remove(selectedEntityItem);
                    }
                }
            }
        }

        /// <summary>
        /// The area and user-group cases come before the general EntityItem case. Any other
        /// IEntityItem type matches no case and is ignored.
        /// </summary>
        private void SingleSelectItem(IEntityItem entityItem)
        {
            var item = entityItem;
            switch (item)
            {
                case AreaItem areaItem:
                    NavigateIntoArea(areaItem);
                    break;
                case UserGroupItem userGroupItem:
                    NavigateIntoUserGroup(userGroupItem);
                    break;
                case EntityItem _:
                    entityItem.IsSelected = true;

                    // Refresh the view model
                    SelectEntity?.Invoke(entityItem);
                    break;
            }
        }

        /// <summary>
        /// Passes true to the breadcrumb when a search is active or the group is a favorite. A
        /// search in progress is ended, which refreshes the list and shows the breadcrumb again.
        /// Unlike NavigateIntoArea, this path does not check or close CanNavigateIntoArea; it only
        /// triggers the debouncer.
        /// </summary>
        private async void NavigateIntoUserGroup(UserGroupItem userGroupItem)
        {
            if (BreadcrumbEntity != null)
            {
                await BreadcrumbEntity.NavigateTo(userGroupItem.UserGroup,
                    !string.IsNullOrEmpty(SearchText) || userGroupItem.IsFavorite);
            }

            if (!string.IsNullOrEmpty(SearchText))
            {
                SearchText = string.Empty;
                IsBreadcrumbVisible = true;
            }

            _timeBeforeNavigationDebouncer.Trigger();
        }

        /// <summary>
        /// CanNavigateIntoArea blocks repeated taps until the debouncer calls
        /// ExecuteRefreshCanNavigate. The breadcrumb call receives the same search-or-favorite flag
        /// as for user groups.
        /// </summary>
        private async void NavigateIntoArea(AreaItem areaItem)
        {
            if (CanNavigateIntoArea)
            {
                CanNavigateIntoArea = false;

                if (BreadcrumbEntity != null)
                {
                    await BreadcrumbEntity.NavigateTo(areaItem.Area, !string.IsNullOrEmpty(SearchText) || areaItem.IsFavorite);
                }

                if (!string.IsNullOrEmpty(SearchText))
                {
                    SearchText = string.Empty;
                    IsBreadcrumbVisible = true;
                }

                _timeBeforeNavigationDebouncer.Trigger();
            }
        }
        #endregion

        #region SelectAllCommand
        /// <summary>
        /// Resets both selection flags on every row, headers included, and empties SelectedItems.
        /// Entries with no visible row are removed as well.
        /// </summary>
        public void ClearAllSelection()
        {
            Items.ForEach(item =>
            {
                item.IsSelected = false;
                item.IsMultiSelected = false;
            });
            SelectedItems.Clear();
        }

        /// <summary>
        /// Ticks every visible multi-selectable row that is not yet multi-selected. Only entities
        /// not already in SelectedItems are added, as one range addition.
        /// </summary>
        public void SelectAll()
        {
            // If multi selection is not enabled, we should not allow select all
            if (SelectionMode != SelectionModeEnum.MultiSelection)
                return;

            var newSelectedItems = new List<IEntityItem>();
            // This might include areas in the future, so we can't just select items
            foreach (var item in GetAllEntities().Where(item => (MultiSelectableEntityTypes?.Contains(item.Entity.EntityType) ?? false) && !item.IsMultiSelected))
            {
                item.IsMultiSelected = true;
                if (SelectedItems.All(selectedItem => selectedItem.Entity.Id != item.Entity.Id))
                {
                    newSelectedItems.Add(item);
                }
            }

            SelectedItems.AddRange(newSelectedItems, NotifyCollectionChangedAction.Add);
        }

        // When selected items in next page will be displayed at first level of Select All or rooted at the same entities,
        // we update their states according the values in current page
        public async Task UpdateEntitiesState(IList<object> items)
        {
            try
            {
                if (items != null && items.Count > 0)
                {
                    var entities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(items.OfType<IEntity>().Select(entity => entity.Id), EntriesQueryFields);

                    if (entities != null)
                    {
                        var allSelected = GetAllEntities();

                        foreach (var resultEntity in entities)
                        {
                            if (resultEntity is null)
                            {
                                continue;
                            }

                            var toChange = allSelected.FirstOrDefault(entity => entity.Entity.Id == resultEntity.Id);
                            if (toChange != null)
                            {
                                toChange.Entity = resultEntity;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error occurred while updating entities state");
            }
        }

        /// <summary>
        /// Outside multi-selection it clears the single-selection flag on selectable rows; in
        /// multi-selection it clears the multi-selection flag on multi-selectable rows. Matching
        /// entries leave SelectedItems, but selected entities with no visible row remain.
        /// </summary>
        public void UnselectAll()
        {
            var all = GetAllEntities();
            if (SelectionMode != SelectionModeEnum.MultiSelection)
            {
                foreach (var item in all.Where(item => item != null && item.IsSelectable && item.IsSelected))
                {
                    item.IsSelected = false;
                    var selectedItem = SelectedItems.FirstOrDefault(selectedItem => selectedItem.Entity.Id == item.Entity.Id);
                    if (selectedItem != null)
                    {
                        SelectedItems.Remove(selectedItem);
                    }
                }
            }
            else
            {
                foreach (var item in all.Where(item => (MultiSelectableEntityTypes?.Contains(item.Entity.EntityType) ?? false) && item.IsMultiSelected))
                {
                    item.IsMultiSelected = false;
                    var selectedItem = SelectedItems.FirstOrDefault(selectedItem => selectedItem.Entity.Id == item.Entity.Id);
                    if (selectedItem != null)
                    {
                        SelectedItems.Remove(selectedItem);
                    }
                }
            }
        }
        #endregion

        #region FavoriteCommand

        /// <summary>
        /// Runs as async void from the action sheet. If any favoritable, multi-selected item is not
        /// yet a favorite, every item in that set is sent to be added; the toast counts only the
        /// new ones. Example: three candidates with one favorite add three ids and report 2. With
        /// no candidates the count is zero and the remove branch runs on the whole selection.
        /// </summary>
        private async void OnFavoriteCommandExecute()
        {
            var itemsToFavorite = SelectedItems.Where(selectedEntity => selectedEntity.CanFavorite && selectedEntity.IsMultiSelected).ToList();

            var numOfNoneFavorites = itemsToFavorite.Count(itemToFavorite => !itemToFavorite.IsFavorite);

            // If new favorites should be added
            if (numOfNoneFavorites > 0)
            {
                var itemIdsToFavorite = itemsToFavorite.Select(favoriteEntityItem => favoriteEntityItem.Entity.Id);

                var result = await _userFavoritesService.AddFavoritesAsync(itemIdsToFavorite);

                switch (result)
                {
                    case FavoriteOperationResult.Success:
                        itemsToFavorite.ForEach(entityItem => entityItem.IsFavorite = true);
                        _toastService.DisplayShortToast(string.Format(Resources.STR_ADDED_X_TO_FAVORITES,
                            numOfNoneFavorites));
                        break;
                    case FavoriteOperationResult.MaxRetries:
                        _toastService.DisplayShortToast(string.Format(Resources.STR_LIMIT_X_FAVORITES_REACHED, 30));
                        break;
                    case FavoriteOperationResult.ExceededMaxFavorites:
                        _toastService.DisplayShortToast(string.Format(Resources.STR_EXCEED_FAVORITES_LIMIT, 30));
                        break;
                    case FavoriteOperationResult.Failure:
                        _toastService.DisplayShortToast(Resources.STR_FAILED_TO_UPDATE_FAVORITES);
                        break;
                }
            }
            else // Else remove selected from favorites
            {
                // Removal sends every selected id, including items that cannot be favorited.
                var result = await _userFavoritesService.RemoveFavoritesAsync(SelectedItems.Select(selectedItem => selectedItem.Entity.Id));

                switch (result)
                {
                    case FavoriteOperationResult.Success:
                        SelectedItems.ForEach(selectedItem => selectedItem.IsFavorite = false);
                        _toastService.DisplayShortToast(string.Format(Resources.STR_REMOVED_X_FROM_FAVORITES,
                            SelectedItems.Count));
                        break;
                    case FavoriteOperationResult.Failure:
                        _toastService.DisplayShortToast(Resources.STR_FAILED_TO_UPDATE_FAVORITES);
                        break;
                }
            }

            // Lets the host keep the browser in multi-selection mode after a favorites action.
            if (ShouldStayMultiselect)
            {
                SelectionMode = SelectionModeEnum.MultiSelection;
            }
        }
        #endregion

        #region SeeMultiSelectListCommand

        /// <summary>
        /// Opens the selection review page with a copy of the current selection. A null result
        /// means the page returned nothing, and the selection is left as it was.
        /// </summary>
        private async Task OnSeeMultiSelectedListCommandExecuteAsync()
        {
            var parameters = new MultiSelectionParameters
            {
                Entities = SelectedItems.ToList()
            };
            try
            {
                var applyFilter =
                    (await _navigationService.NavigateAsyncWithResult<List<IEntityItem>>(MultiSelection.Id, parameters)).Result;
                if (applyFilter != null)
                {
                    UpdateSelection(applyFilter);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while navigating to multi select list");
            }
        }
        #endregion

        #region SearchCommand
        /// <summary>
        /// Typing does not query anything. Clearing the text ends the search: the breadcrumb
        /// returns unless the list is flat, and the full level is reloaded.
        /// </summary>
        private void OnSearchTextChanged()
        {
            if (!string.IsNullOrEmpty(SearchText))
                return;

            IsBreadcrumbVisible = !IsFlat;
            Refresh();
        }

        /// <summary>
        /// Hides the breadcrumb because the hierarchical query switches to a name search while
        /// SearchText is non-empty.
        /// </summary>
        private void OnSearchCommandExecute()
        {
            Refresh();
            IsBreadcrumbVisible = false;
        }
        #endregion

        #region SelectAllText
        /// <summary>
        /// Counts the visible multi-selectable rows and offers "unselect" only when all of them are
        /// ticked. Example: 5 rows with 2 unticked give the select label with (5); 5 ticked rows
        /// give the unselect label with (5); no rows give the select label with (0). A null type
        /// set leaves the text unchanged.
        /// </summary>
        private void UpdateSelectAllText()
        {
            if (MultiSelectableEntityTypes == null)
                return;

            var entities = GetAllEntities().Where(entity => MultiSelectableEntityTypes.Contains(entity.Entity.EntityType)).ToList();
            var buttonString = entities.Any()
                ? entities.Any(entity => !entity.IsMultiSelected)
                    ? _selectAllString
                    : _unselectAllString
                : _selectAllString;
            SelectAllText = $"{buttonString} ({entities.Count})";
        }

        /// <summary>
        /// Acts as a toggle with the same rule as the label: any unticked multi-selectable row
        /// selects all, otherwise everything is unselected.
        /// </summary>
        private void ExecuteSelectAllCommand()
        {
            var selectAll = GetAllEntities().Where(entity => MultiSelectableEntityTypes?.Contains(entity.Entity.EntityType) ?? false).Any(entity => !entity.IsMultiSelected);
            if (selectAll)
            {
                SelectAll();
            }
            else
            {
                UnselectAll();
            }
        }
        #endregion

        #region CheckboxTapCommand

        private void OnCheckBoxTappedCommand(IEntityItem item)
        {
            MultiSelectItem(item);
        }
        #endregion

        #region MoreActionCommands
        /// <summary>
        /// With an empty selection, the button toggles select-all directly without a menu.
        /// Otherwise it builds an action sheet whose labels include the selection count and matches
        /// the choice by string equality. A cancel or any other result matches no label and does
        /// nothing.
        /// </summary>
        public async Task OnMoreActionsCommandExecuteAsync()
        {
            try
            {
                if (SelectedItems.Count == 0)
                {
                    ExecuteSelectAllCommand();
                    return;
                }

                var actions = new List<string>();
                var favoriteString = ShouldFavorite ? _addFavoritesString : _removeFavoritesString;
                var favorites = $"{favoriteString} ({SelectedItems.Count})";
                var filterToSelection = $"{_filterSelectionString} ({SelectedItems.Count})";

                // Recomputed here so the label added to the sheet and the string compared
                // afterwards are the same current value.
                UpdateSelectAllText();
                if (CanFavorite)
                    actions.Add(favorites);
                actions.Add(filterToSelection);
                if (SelectAllText != null)
                    actions.Add(SelectAllText);

                var result = await _pageDialogService.DisplayActionSheetAsync(Resources.STR_SELECT_AN_ACTION,
                    Resources.STR_CANCEL,
                    null,
                    actions.ToArray());

                if (result == favorites)
                {
                    OnFavoriteCommandExecute();
                }
                else if (result == filterToSelection)
                {
                    OnSeeMultiSelectedListCommandExecuteAsync().FireAndForget();
                }
                else if (result == SelectAllText)
                {
                    ExecuteSelectAllCommand();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occurred with multi selection menu actions");
            }
        }
        #endregion

        /// <summary>
        /// Typically fired by a long press. Nothing happens unless at least one type is
        /// multi-selectable. Entering multi-selection clears the selection first, so the pressed
        /// item becomes the first one selected. Areas are toggled directly instead of being
        /// navigated into, as SelectItem would do.
        /// </summary>
        public void OnStartedMultiSelectionCommandExecute(IEntityItem item)
        {
            if (MultiSelectableEntityTypes?.Count is not > 0)
                return;

            if (SelectionMode != SelectionModeEnum.MultiSelection)
            {
                StartMultiSelectMode();
            }

            if (item is AreaItem areaItem)
            {
                MultiSelectItem(areaItem);
            }
            else
            {
                SelectItem(item);
            }
        }

        private void ExecuteRefreshCanNavigate()
        {
            CanNavigateIntoArea = true;
        }

        /// <summary>
        /// The mode is saved before switching because the switch itself clears the selection and
        /// raises the mode events.
        /// </summary>
        private void StartMultiSelectMode()
        {
            _previousSelectionMode = SelectionMode;
            SelectionMode = SelectionModeEnum.MultiSelection;
            DrawerRequested?.Invoke(this, null);
        }

        #region PlaySelectionCommand
        /// <summary>
        /// Shows the cameras of all selected entities. The token lets CancelSelectAllCommand stop
        /// the display. Cancellation and other errors are logged at debug level only. Whatever the
        /// outcome, the browser ends in multi-selection mode.
        /// </summary>
        private async Task OnPlaySelectionCommandExecuteAsync()
        {
            IsBusy = true;
            try
            {
                _cancelSelectAllTokenSource = new CancellationTokenSource();
                var selectedEntities = new List<IEntity>(SelectedItems.Select(entityItem => entityItem.Entity).ToList());
                await _cameraPresenterService.ShowCameraFromEntities(selectedEntities, null, false, _cancelSelectAllTokenSource.Token);
            }
            catch (OperationCanceledException ex)
            {
                _logger.LogDebug(ex, "PlaySelectionCommand operation cancelled by user.");
            }
            catch (Exception ex)
            {
                _logger.LogDebug(ex, "An unexpected error occurred");
            }
            finally
            {
                _cancelSelectAllTokenSource?.Dispose();
                _cancelSelectAllTokenSource = null;
                IsBusy = false;
                SelectionMode = SelectionModeEnum.MultiSelection;
            }
        }
        #endregion

        #region internal api stuff
        /// <summary>
        /// Picks the query by mode and maps a cancellation, a cancelled web request or any logged
        /// error to null. OperationCanceledException is left to propagate to the refresh handler.
        /// </summary>
        private async Task<(List<IListBaseItem>, int)?> QueryEntitiesAsync(CancellationToken token)
        {
            try
            {
                var results = IsFlat
                    ? await QueryFlatAsync(token)
                    : await QueryHierarchicalAsync(token);

                return token.IsCancellationRequested ? null : results;
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.RequestCanceled)
            {
                return null;
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                _logger.LogError(ex, "Failed to refresh entities");

                return null;
            }
        }

        /// <summary>
        /// Lists the members of the current root, sorted, capped at MaxSearchResultCount and
        /// wrapped as items. At the system root it also adds a favorites section. A non-empty
        /// search text switches to a plain name search. The count it returns excludes header rows.
        /// </summary>
        private async Task<(List<IListBaseItem>, int)?> QueryHierarchicalAsync(CancellationToken token)
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                return await QueryHierarchicalSearchAsync(token);
            }

            var entityCount = 0;
            var entities = new List<IListBaseItem>();

            _rootEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(_rootEntityId, token, _rootMemberEntityFields);
            // Showing user groups at the system root depends on the filter containing the
            // "UserGroups" type.
            var displayUsers = SelectedEntityTypes?.Contains("UserGroups") == true;

            if (token.IsCancellationRequested)
                return null;

            _logger.LogInformation("Querying for members of root entity with id: {rootEntityId}", _rootEntityId);
            IList<IEntity> members = null;

            // The purpose of this function is to organise results so that Entities show a level below, which is the reverse of what the API does.
            var sortFunction = AreaEntitySortingPredicate;
            // A root that is neither the system configuration, an area nor a user group leaves
            // members null, so the method returns null and the current rows stay.
            switch (_rootEntity)
            {
                case ISystemConfigurationEntity systemConfiguration:
                    if (displayUsers)
                    {
                        sortFunction = UserGroupEntitySortingPredicate;
                        members = await GetRootUserGroupsAsync(token);
                    }
                    else
                    {
                        members = await systemConfiguration.GetMembersAsync(new QueryFilter(EntriesQueryFields));
                    }
                    break;
                case IAreaEntity area:
                    members = await area.GetMembersAsync(new QueryFilter(EntriesQueryFields));
                    break;
                case IUserGroupEntity userGroup:
                    members = await userGroup.GetMembersAsync(new QueryFilter(EntriesQueryFields));
                    break;
            }

            _logger.LogInformation("Entity Query returned: {membersCount} entities", members?.Count);
            if (token.IsCancellationRequested || members is null)
            {
                return null;
            }

            RemoveExcludedEntities(members);

            // OrderBy on a boolean puts false first, so the predicate lifts areas (or user groups)
            // above other entities. Each group is then sorted by name and filtered by
            // IsEntityDisplayed.
            var sortedMembers = SortMembers(members, sortFunction);

            sortedMembers = sortedMembers.Take(MaxSearchResultCount).ToList();

            // An empty member list returns an empty tuple, so Items are cleared and EntityCount
            // stays at zero.
            if (sortedMembers is not { Count: > 0 })
                return (entities, 0);

            var favoriteIds = (await _userFavoritesService.GetFavoritesAsync()).ToList();
            if (token.IsCancellationRequested) return null;

            var sortedEntityItems = _entityItemBuilder.CreateEntityItems(sortedMembers, IsEntityMultiSelectable);
            InitializeFavoriteForEntities(sortedEntityItems, favoriteIds);
            bool sortedItemAdded = false;

            // The favorites section is built only at the system configuration root. Only favorites
            // that pass the display filter produce it.
            if (favoriteIds.Any() && _rootEntityId == Guids.SystemConfiguration)
            {
                var favoriteItems = (await CreateFavoriteItems(favoriteIds, token)).ToList();
                if (token.IsCancellationRequested) return null;

                bool hasFavorites = false;
                if (favoriteItems.Any())
                {
                    entities.Add(new HeaderItem(_favoritesGroupName));
                    entities.AddRange(favoriteItems);

                    hasFavorites = true;
                }

                if (hasFavorites)
                {
                    if (sortedEntityItems.Any())
                    {
                        entities.Add(new HeaderItem(_rootEntity.Name));
                        entities.AddRange(sortedEntityItems);
                    }

                    // Example: 3 displayable favorites and 10 members give Items of two headers
                    // and 13 rows, with a count of 13. An entity can be counted in both sections.
                    entityCount = favoriteItems.Count() + sortedEntityItems.Count;
                    sortedItemAdded = true;
                }
            }

            if (!sortedItemAdded)
            {
                entities.AddRange(sortedEntityItems);
                // In this branch Items holds no headers, so the row count is the entity count.
                entityCount = entities.Count;
            }

            return (entities, entityCount);
        }

        /// <summary>
        /// Edits the member list in place, removing the first member matching each excluded id, and
        /// logs how many were dropped.
        /// </summary>
        private void RemoveExcludedEntities(IList<IEntity> members)
        {
            var entitiesExcludedCount = 0;
            _excludedEntities?.ForEach(excludedEntity =>
            {
                var toRemove = members.FirstOrDefault(member => member.Id == excludedEntity);
                if (toRemove != null)
                {
                    members.Remove(toRemove);

                    entitiesExcludedCount++;
                }
            });
            if (entitiesExcludedCount > 0)
            {
                _logger.LogInformation("{entitiesExcludedCount} entities were excluded from the results", entitiesExcludedCount);
            }
        }

        private bool UserGroupEntitySortingPredicate(IEntity entity) => entity is not IUserGroupEntity;

        private bool AreaEntitySortingPredicate(IEntity entity) => entity is not IAreaEntity;

        private List<IEntity> SortMembers(IList<IEntity> members, Func<IEntity, bool> orderByFunction)
        {
            return members
                .OrderBy(orderByFunction)
                .ThenBy(member => member.Name)
                .Where(IsEntityDisplayed)
                .ToList();
        }

        /// <summary>
        /// Ignores the breadcrumb and queries by name, with the selected types if any, otherwise
        /// the default ones. ToHashSet copies the set, so adding "Areas" does not change either
        /// property. Leading and trailing spaces are trimmed from the name. A null query result
        /// returns null, which leaves the current rows in place.
        /// </summary>
        private async Task<(List<IListBaseItem>, int)?> QueryHierarchicalSearchAsync(CancellationToken token)
        {
            // If searching, disregard the breadcrumb and perform a simple search
            var query = new EntityQuery
            {
                PageSize = MaxSearchResultCount,
                Page = 1
            };

            var queryEntityTypes = DefaultEntityTypes?.ToHashSet();
            if (SelectedEntityTypes is { Count: > 0 })
            {
                queryEntityTypes = SelectedEntityTypes?.ToHashSet();
            }

            queryEntityTypes ??= new HashSet<string>();

            // we need always query Areas entities for maintaining the search tree (front-end tree) structure.
            queryEntityTypes.Add("Areas");

            query.EntityTypes.AddRange(queryEntityTypes);

            if (!string.IsNullOrEmpty(SearchText))
            {
                query.Name = SearchText.Trim(' ');
            }
            query.DisplayHiddenFromUI = false;

            if (token.IsCancellationRequested)
                return null;

            query.Fields.AddRange(EntriesQueryFields);
            _logger.LogInformation("Querying for entities with fields: {fields}", query.Fields);

            var queriedEntities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(query, token);
            _logger.LogInformation("Entity Query returned: {count} Entities", queriedEntities?.Count);

            if (queriedEntities == null || token.IsCancellationRequested)
                return null;


            var sortedEntities = queriedEntities
                .OrderBy(queriedEntity => queriedEntity.Name)
                .Where(IsEntityDisplayed)
                .ToList();

            sortedEntities = sortedEntities.Take(MaxSearchResultCount).ToList();

            var items = (await CreateEntityItemsWithFavoriteAsync(sortedEntities, token, IsEntityMultiSelectable)).Cast<IListBaseItem>().ToList();

            if (token.IsCancellationRequested)
                return null;

            return (items, items.Count);
        }

        /// <summary>
        /// Builds the items and marks the favorites among them. The favorites service is skipped
        /// when no items were built. A cancellation after the favorites lookup yields an empty
        /// list.
        /// </summary>
        private async Task<IList<IEntityItem>> CreateEntityItemsWithFavoriteAsync(IEnumerable<IEntity> entities, CancellationToken cancellationToken, Func<IEntity, bool> isMultiSelectableEvaluationFunc)
        {
            var entityItems = _entityItemBuilder.CreateEntityItems(entities, isMultiSelectableEvaluationFunc);

            if (entityItems.Any())
            {
                // Get user favorites
                var favorites = await _userFavoritesService.GetFavoritesAsync();
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<IEntityItem>();
                }

                InitializeFavoriteForEntities(entityItems, favorites);
            }

            return entityItems;
        }

        private static void InitializeFavoriteForEntities(IEnumerable<IEntityItem> entityItems,
            IEnumerable<Guid> favorites)
        {
            foreach (var entityItem in entityItems)
            {
                entityItem.IsFavorite = favorites.Contains(entityItem.Entity?.Id ?? Guid.Empty);
            }
        }

        /// <summary>
        /// Fetches every user group and user, then removes anything found among the recursive
        /// members of any group, leaving only the top-level entries. Example: if the query returns
        /// groups A and B and users C and D, and A's recursive members are B, C and D, only A
        /// remains. The member lookups for all groups run concurrently.
        /// </summary>
        private async Task<IList<IEntity>> GetRootUserGroupsAsync(CancellationToken token)
        {
            var entityQuery = new EntityQuery();
            List<string> entityTypes = ["UserGroups", "Users"];
            entityQuery.EntityTypes.AddRange(entityTypes);
            entityQuery.Fields.AddRange(new List<string> { "FirstName", "LastName", "EmailAddress" });

            var result = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(entityQuery, token);
            if (token.IsCancellationRequested)
                return new List<IEntity>();

            var groups = result.Where(entity => entity is IUserGroupEntity).Cast<IUserGroupEntity>().ToList();

            // The returned result isn't complete, for example if first group A has a group B withing which users C and D,
            // group B and users C and D will not be turned from the query above, but will be part of the result.
            // Here we get all the groups' sub children and remove the one already included in the result
            var allChildrenTasks = groups.Select(group => group.GetMembersRecursiveAsync(new QueryFilter(EntriesQueryFields))).ToList();
            await allChildrenTasks.AwaitOrCancelAsync(token);
            if (token.IsCancellationRequested)
                return new List<IEntity>();

            // Groups whose member task yielded null contribute nothing to the removal set.
            var recursiveEntities = allChildrenTasks.Where(task => task.Result != null).Cast<Task<ObservableCollection<IEntity>>>().SelectMany(task => task.Result).ToList();

            foreach (var subChild in recursiveEntities)
            {
                var toRemove = result.FirstOrDefault(entity => entity.Id == subChild.Id);
                if (toRemove != null)
                {
                    result.Remove(toRemove);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one query with the selected types, or the default ones when no filter applies. When
        /// both are null, no type filter is sent. The search text is passed untrimmed, and "Areas"
        /// is not added. A null result gives an empty list with count 0, which clears Items.
        /// </summary>
        private async Task<(List<IListBaseItem>, int)?> QueryFlatAsync(CancellationToken token)
        {
            var query = new EntityQuery
            {
                PageSize = MaxSearchResultCount,
                Page = 1
            };

            var queryEntityTypes = DefaultEntityTypes;
            if (SelectedEntityTypes is { Count: > 0 })
            {
                queryEntityTypes = SelectedEntityTypes;
            }

            if (queryEntityTypes != null)
            {
                query.EntityTypes.AddRange(queryEntityTypes);
            }

            if (!string.IsNullOrEmpty(SearchText))
            {
                query.Name = SearchText;
            }
            query.DisplayHiddenFromUI = false;

            if (token.IsCancellationRequested)
                return null;

            query.Fields.AddRange(EntriesQueryFields);
            _logger.LogInformation("Querying for entities with fields: {Fields}", query.Fields);

            var queriedEntities = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(query, token);
            _logger.LogInformation("Entity Query returned: {Count} Entities", queriedEntities?.Count);

            if (token.IsCancellationRequested)
                return null;

            var entities = new List<IListBaseItem>();
            if (queriedEntities != null)
            {
                var sortedEntities = queriedEntities
                    .OrderBy(queriedEntity => queriedEntity.Name)
                    .Where(IsEntityDisplayed)
                    .ToList();

                sortedEntities = sortedEntities.Take(MaxSearchResultCount).ToList();

                var createdEntities = await CreateEntityItemsWithFavoriteAsync(sortedEntities, token, IsEntityMultiSelectable);

                if (token.IsCancellationRequested)
                    return null;

                entities.AddRange(createdEntities);
            }

            return (entities, entities.Count);
        }

        /// <summary>
        /// Decides whether the item builder makes a row multi-selectable. A null type set means no
        /// row is.
        /// </summary>
        private bool IsEntityMultiSelectable(IEntity entity)
        {
            return MultiSelectableEntityTypes?.Contains(entity.EntityType) ?? false;
        }

        /// <summary>
        /// The footer shows only when the browser is idle, not in multi-selection mode and nothing
        /// is selected. It is recomputed from refresh, mode and selection changes.
        /// </summary>
        private void UpdateIsFooterVisible()
        {
            IsFooterVisible = !IsBusy && !IsRefreshing && SelectionMode != SelectionModeEnum.MultiSelection && SelectedItems.Count == 0;
        }

        /// <summary>
        /// Runs after each refresh, and only in multi-selection mode with a non-empty selection.
        /// Every selectable row whose entity id is in SelectedItems is ticked, including duplicates
        /// across sections. Rows not in the selection are not touched.
        /// </summary>
        private void SynchronizeSelection()
        {
            if (!SelectedItems.Any() || SelectionMode != SelectionModeEnum.MultiSelection)
                return;

            // Compatible with rootless fixed entities in flat mode 
            var all = GetAllEntities().Where(entity => entity.IsSelectable).ToList();
            foreach (var selectedItem in SelectedItems)
            {
                var sameEntities = all.Where(entity => entity.Entity.Id == selectedItem.Entity.Id).ToList();

                if (sameEntities.Count <= 0) continue;

                sameEntities.ForEach(entity => entity.IsMultiSelected = true);
            }
        }

        /// <summary>
        /// Checks are applied in order. A missing running state counts as not running and is hidden
        /// unless offline entities are shown. Tile plugins are kept only in "Url" display mode.
        /// Areas always pass the type check so the tree stays navigable. Example: with no selected
        /// types and default types of only "Cameras", a running camera and an area are shown, but a
        /// door is not.
        /// </summary>
        private bool IsEntityDisplayed(IEntity entity)
        {
            if (entity == null)
                return false;

            if (entity.HiddenFromUI)
                return false;

            if (!ShowOfflineEntities && (entity.RunningState ?? "NotRunning") == "NotRunning")
                return false;

            // Hide features that are not supported by the API
            if (!_roleFeatureService.IsEntitySupported(entity))
                return false;

            if (entity is ITilePluginEntity consoleEntity && consoleEntity.UrlDisplayMode != "Url")
                return false;

            var browserTypes = SelectedEntityTypes;

            if (browserTypes is not { Count: > 0 })
            {
                browserTypes = DefaultEntityTypes;
            }

            // No need to check for units as we do not create entity items for entities that cannot be displayed
            return entity.EntityType == "Areas" || (browserTypes?.Contains(entity.EntityType) ?? false);
        }

        /// <summary>
        /// Fetches the favorite entities, keeps the displayable ones sorted by name and flags every
        /// resulting item as a favorite. A cancellation returns an empty sequence.
        /// </summary>
        private async Task<IEnumerable<IEntityItem>> CreateFavoriteItems(IEnumerable<Guid> favoriteIds, CancellationToken token)
        {
            var favorites = await _workspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(favoriteIds, token, EntriesQueryFields);
            if (token.IsCancellationRequested)
            {
                return Array.Empty<IEntityItem>();
            }

            var orderedSelectedItems = favorites.Where(IsEntityDisplayed).OrderBy(favorite => favorite.Name);
            var entityItems = _entityItemBuilder.CreateEntityItems(orderedSelectedItems, IsEntityMultiSelectable);
            entityItems.ForEach(entityItem => entityItem.IsFavorite = true);

            return entityItems;
        }

        /// <summary>
        /// Only relevant when the breadcrumb is shown. An id saved under StartFromRootAreaEntityKey
        /// takes priority over the current root id. When the target is empty or the system
        /// configuration itself, the breadcrumb stays at the top.
        /// </summary>
        private async Task NavigateToInitialRootEntityAsync()
        {
            if (IsBreadcrumbVisible)
            {
                Guid entityToNavigateToId;

                if (!string.IsNullOrEmpty(StartFromRootAreaEntityKey)
                    && _lastRootAreaEntities.ContainsKey(StartFromRootAreaEntityKey))
                {
                    entityToNavigateToId = _lastRootAreaEntities[StartFromRootAreaEntityKey];
                }
                else
                {
                    entityToNavigateToId = _rootEntityId;
                }

                if (entityToNavigateToId != Guid.Empty && entityToNavigateToId != Guids.SystemConfiguration)
                {
                    var entityToNavigateTo = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(entityToNavigateToId, EntriesQueryFields);

                    if (entityToNavigateTo != null && BreadcrumbEntity != null)
                    {
                        await BreadcrumbEntity.NavigateTo(entityToNavigateTo, true);
                    }
                }
            }
        }

        /// <summary>
        /// An empty id leaves the current root in place.
        /// </summary>
        private void SetInitialRootEntityId(Guid entityId)
        {
            if (entityId != Guid.Empty)
            {
                _rootEntityId = entityId;
            }
        }

        /// <summary>
        /// Maps each save key to the root last chosen under it. It is written by
        /// OnGoToBreadcrumbItem and reloaded from session data on each forward navigation.
        /// </summary>
        private IDictionary<string, Guid> _lastRootAreaEntities = new Dictionary<string, Guid>();
        /// <summary>
        /// Fixed session-data key under which the map is saved and loaded.
        /// </summary>
        private static Guid LastRootAreaEntitiesId = Guid.Parse("74dbaa31-36cb-4eda-bbec-c7426db445a1");

        /// <summary>
        /// Closed by NavigateIntoArea and reopened by the debouncer callback, so rapid taps cannot
        /// start several area navigations.
        /// </summary>
        public bool CanNavigateIntoArea { get; set; } = true;
        /// <summary>
        /// Closed when the page is left or a camera dialog opens from a tap, and reopened in
        /// OnNavigatedTo.
        /// </summary>
        public bool CanSelectItem { get; private set; } = true;
        /// <summary>
        /// Mixed list of header rows and entity rows. Each successful refresh replaces it as a
        /// whole, and a breadcrumb jump clears it.
        /// </summary>
        public ObservableRangeCollection<IListBaseItem> Items { get; } = new();

        private bool _isFooterVisible = true;

        /// <summary>
        /// Used as the page size for flat and search queries and as the cut-off for every sorted
        /// result list.
        /// </summary>
        public int MaxSearchResultCount = 100;
        private bool _isRefreshing;

        /// <summary>
        /// If true, an item is currently refreshing
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value, UpdateIsFooterVisible);
        }

        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            set => SetProperty(ref _isFooterVisible, value);
        }
        #endregion
    }
}
