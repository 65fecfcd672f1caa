/*
 * Lets the user pick a manually triggerable incident type from a tree of categories and hands the
 * choice back to whoever opened the page through a TaskCompletionSource. A refresh loads the types
 * and categories from the API services together and wraps each in an IncidentTypeItem with its
 * icon. It then links the flat list into a tree under a synthetic root. VisibleItems shows one
 * tree level at a time: choosing a category, a breadcrumb item, or the Android back button moves
 * between levels, and the breadcrumb records the path. A non-empty search instead shows matching
 * types from every level.
 */
using System.ComponentModel;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;
using Category = Lantedor.Mobile.MissionControl.Models.Category;
using IncidentType = Lantedor.Mobile.MissionControl.Models.IncidentType;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class IncidentTypeListPageViewModel : PageViewModelBase
{
    #region Fields

    /// <summary>
    /// The API services supply the raw types, categories and icons that a refresh turns into
    /// IncidentTypeItem nodes.
    /// </summary>
    private readonly IIncidentCategoryApiService _categoryService;
    private readonly IIncidentTypeApiService _typeService;
    private readonly IIncidentIconApiService _iconService;
    private readonly ILogger _logger;
    private readonly IExecutionScopeService _executionScopeService;
    private ObservableRangeCollection<IncidentTypeItem> _visibleItems = new();
    private BreadcrumbViewModel? _breadcrumb = null;
    /// <summary>
    /// Supplied by the navigation parameters; it is completed with the chosen type, or with null on
    /// cancel.
    /// </summary>
    private TaskCompletionSource<IncidentTypeItem?>? _taskCompletion;
    /// <summary>
    /// Synthetic root of the tree built by the last completed refresh; it stays null until a
    /// refresh reaches that point.
    /// </summary>
    private IncidentTypeItem? _rootItem;
    private string? _searchText;
    private bool _isRefreshing;

    #endregion

    #region Properties

    public ObservableRangeCollection<IncidentTypeItem> VisibleItems
    {
        get => _visibleItems;
        set => SetProperty(ref _visibleItems, value);
    }

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value, OnSearchChanged);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        // Changing the refreshing flag also runs the search-changed callback, which resets the
        // breadcrumb when the search text is empty.
        set => SetProperty(ref _isRefreshing, value, OnSearchChanged);
    }

    public BreadcrumbViewModel? Breadcrumb
    {
        get => _breadcrumb;
        // The callback wires the breadcrumb's root label, icon and navigation actions to this view
        // model whenever a new breadcrumb is assigned.
        set
        {
            SetProperty(ref _breadcrumb, value, () =>
            {
                _breadcrumb.RootName = ResourcesProvider.GetString("STE_LABEL_TYPES");
                _breadcrumb.RootImage = Icons.IncidentTypes.GetIcon();
                _breadcrumb.OnGoToRootCommand = ChangeItemsToRoot;
                _breadcrumb.OnSelectBreadcrumbItem = ExecuteGoToItem;
            });
        }
    }

    /// <summary>
    /// True for any non-empty search text; OnSearchChanged raises its change notification.
    /// </summary>
    public bool IsSearching
    {
        get => !string.IsNullOrEmpty(SearchText);
    }

    #endregion

    #region Commands

    public IActionCommand<IncidentTypeItem> ChooseCategoryCommand { get; }

    public IActionCommand<IncidentTypeItem> ChooseIncidentTypeCommand { get; }

    public IActionCommand CancelCommand { get; }

    public IActionCommand SearchCommand { get; }

    public IAsyncCommand RefreshCommand { get; }

    #endregion

    #region Constructors

    public IncidentTypeListPageViewModel(INavigationService navigationService,
        IIncidentCategoryApiService categoryService,
        IIncidentTypeApiService typeService,
        IIncidentIconApiService iconService,
        ILogger<IncidentTypeListPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IExecutionScopeService executionScopeService)
        : base(navigationService, commandBuilder)
    {
        _categoryService = categoryService;
        _typeService = typeService;
        _iconService = iconService;
        _logger = logger;
        _executionScopeService = executionScopeService;
        ChooseCategoryCommand = commandBuilder.Build<IncidentTypeItem>(ExecuteChooseCategoryCommand);
        ChooseIncidentTypeCommand = commandBuilder.Build<IncidentTypeItem>(ExecuteChooseIncidentTypeCommand);
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
        SearchCommand = commandBuilder.Build(ExecuteSearchCommand);
        RefreshCommand = commandBuilder.Build(OnRefreshCommandExecute);
    }

    #endregion

    #region IPageLifeCycleAware

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // Only sets the refreshing flag; this method does not call OnRefreshCommandExecute, which
        // loads the data and clears the flag again.
        IsRefreshing = true;
    }

    #endregion

    #region Private methods

    private async Task OnRefreshCommandExecute()
    {
        // The scope lets the method notice that it has ended while awaiting and then drop the
        // loaded results instead of touching the UI state.
        IExecutionScope scope = _executionScopeService.BeginScope();

        try
        {
            // Both requests are started before either is awaited, so they run concurrently.
            var incidentTypesTask = _typeService.GetManuallyTriggerableIncidentTypesAsync();
            var categoriesTask = _categoryService.GetCategories();
            await Task.WhenAll(incidentTypesTask, categoriesTask);

            if (scope.HasEnded)
            {
                return;
            }

            var typeItemsTask = CreateItemForTypeAsync(incidentTypesTask.Result);
            var categoryItemsTask = CreateItemForCategoryAsync(categoriesTask.Result);
            // Type items and category items are merged into one flat list; the tree is built from
            // their ParentId values.
            IList<IncidentTypeItem> typeItems = (await Task.WhenAll(typeItemsTask, categoryItemsTask))
                .SelectMany(item => item)
                .ToList();

            if (scope.HasEnded)
            {
                return;
            }

            _rootItem = CreateHierarchicalTypeItemTree(typeItems);
            VisibleItems.ReplaceRange(_rootItem.Children);

            if (string.IsNullOrEmpty(SearchText))
            {
                ResetBreadcrumb();
            }
            else
            {
                SearchText = string.Empty; // Clear search text to avoid confusion; don't try to re-apply search
            }
        }
        finally
        {
            // The flag is left as it is when the scope has ended, including after an early return
            // or an exception.
            if (!scope.HasEnded)
            {
                IsRefreshing = false;
            }
        }
    }

    /// <summary>
    /// Searches the whole tree, not only the visible level, for the item whose id matches the
    /// breadcrumb item and shows its children. If the tree is not loaded or no item matches, the
    /// list is cleared. Any exception is logged and the list is left unchanged.
    /// </summary>
    private void ExecuteGoToItem(BreadcrumbItem item)
    {
        try
        {
            if(_rootItem == null)
            {
                VisibleItems.Clear();
                return;
            }

            var children = _rootItem.Children
                .SelectRecursive(i => i.Children)
                .FirstOrDefault(x => x.Id == item.Id)
                ?.Children
                .ToList();

            if(children == null)
            {
                VisibleItems.Clear();
                return;
            }

            VisibleItems.ReplaceRange(children);
        }
        catch(Exception e)
        {
            _logger.LogError(e, "Unable to find incident type item with id {Id}", item.Id);
        }
    }

    /// <summary>
    /// Icons are awaited one at a time, in input order. A type's CategoryId becomes its ParentId,
    /// so it is attached under that category.
    /// </summary>
    private async Task<List<IncidentTypeItem>> CreateItemForTypeAsync(IEnumerable<IncidentType> types)
    {
        var typeList = new List<IncidentTypeItem>();
        foreach (IncidentType type in types)
        {
            Icon icon = await _iconService.GetIconImage(type.IconId);
            typeList.Add(new IncidentTypeItem(type.Id, type.Name, icon, type.CategoryId, isCategory: false));
        }

        return typeList;
    }

    /// <summary>
    /// A category's ParentId links it under another category. A null ParentId puts it at the top
    /// level.
    /// </summary>
    private async Task<List<IncidentTypeItem>> CreateItemForCategoryAsync(IEnumerable<Category> categories)
    {
        var typeList = new List<IncidentTypeItem>();
        foreach (Category category in categories)
        {
            Icon?   icon = await _iconService.GetIconImage(category.IconId);
            typeList.Add(new IncidentTypeItem(category.Id, category.Name, icon, category.ParentId, isCategory: true));
        }

        return typeList;
    }

    /// <summary>
    /// Matching ignores case, because both sides are lowercased invariantly, and categories are
    /// excluded. For example, "fire" matches a type named "Forest Fire" at any depth. Empty text
    /// restores the top level instead.
    /// </summary>
    private void ExecuteSearchCommand()
    {
        ResetBreadcrumb();

        if (string.IsNullOrEmpty(SearchText))
        {
            VisibleItems.ReplaceRange(_rootItem?.Children ?? []);
            return;
        }

        List<IncidentTypeItem>? searchedItems = _rootItem?.Children
            .SelectRecursive(x => x.Children)
            .Where(x =>
            {
                string itemNameToLower = x.Name.ToLowerInvariant();
                string searchedTextToLower = SearchText.ToLowerInvariant();
                return !x.IsCategory && itemNameToLower.Contains(searchedTextToLower);
            })
            .ToList();

        // searchedItems is null only when no tree has been loaded yet.
        if(searchedItems == null)
        {
            VisibleItems.Clear();
            return;
        }

        VisibleItems.ReplaceRange(searchedItems);
    }

    private void ChangeItemsToRoot()
    {
        VisibleItems.ReplaceRange(_rootItem?.Children ?? []);
    }

    private void OnSearchChanged()
    {
        if (string.IsNullOrEmpty(SearchText))
        {
            ResetBreadcrumb();
        }

        RaisePropertyChanged(nameof(IsSearching));
    }

    /// <summary>
    /// The chosen category's children become the visible level, and the category is pushed onto the
    /// breadcrumb so that breadcrumb and back navigation can return from it.
    /// </summary>
    private void ExecuteChooseCategoryCommand(IncidentTypeItem category)
    {
        VisibleItems.ReplaceRange(category.Children);
        Breadcrumb!.AddBreadcrumbItem(new BreadcrumbItem(category.Id, category.Name, true));
    }

    private void ExecuteChooseIncidentTypeCommand(IncidentTypeItem incidentType)
    {
        // TrySetResult does nothing if the result is already set, for example after a cancel.
        // TrySetResult in cancel does not throw.
        _taskCompletion?.TrySetResult(incidentType);
    }
    
    /// <summary>
    /// Completing with null tells the awaiting caller that nothing was chosen.
    /// </summary>
    private void ExecuteCancelCommand()
    {
        try
        {
            _taskCompletion?.TrySetResult(null);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to navigate back from IncidentTypeListPageViewModel after cancelling");
        }
    }

    /// <summary>
    /// Returns true when the press was handled here. An active search is cleared first. Otherwise
    /// the parent of the first visible item shows which level is on screen: an empty list or a
    /// top-level list returns false and leaves the press to the default handling.
    /// </summary>
    public override bool OnAndroidBackButtonPressed()
    {
        if(!string.IsNullOrEmpty(SearchText))
        {
            SearchText = string.Empty;
            return true;
        }

        var parent = VisibleItems.FirstOrDefault()?.Parent;
        if(parent == null || parent.IsRoot)
        {
            return false;
        }

        Breadcrumb!.NavigateBack();
        // Shows the level that contains the current parent, falling back to the root's children
        // and then to an empty list.
        VisibleItems.ReplaceRange(parent.Parent?.Children ?? _rootItem?.Children ?? []);
        return true;
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // Only IncidentTypeListParameters carries a completion source; with other parameters the
        // previous one is kept.
        if (parameters is not IncidentTypeListParameters incidentTypeListParameters)
        {
            return;
        }

        _taskCompletion = incidentTypeListParameters.TaskCompletion;
    }

    /// <summary>
    /// Converts a flat list of incident types and categories into a hierarchical tree structure
    /// by assigning child relationships from the incident type and category parent ids.
    /// Uses recursion to process the hierarchy one level at a time, starting from the dummy root.
    ///
    /// Example flow:
    /// - Create dummy root
    /// - Find items with ParentId = dummy root id
    /// - Attach those items to dummy root (their parent is the dummy root)
    /// - Find items with ParentId matching each of the items in previous step and so on...
    /// 
    /// Then dummy root is sure to have the collection of top-level items
    /// and all other items are linked properly to their parents and children trough their IncidentTypeItem.Children property.
    ///
    /// </summary>
    /// <param name="allItems">Complete list of all incident types and categories from API</param>
    /// <returns>Root item containing the complete hierarchical tree structure</returns>
    private IncidentTypeItem CreateHierarchicalTypeItemTree(IList<IncidentTypeItem> allItems)
    {
        // Trace: category A (id 5, ParentId null), category B (id 7, ParentId 5) and type T
        // (CategoryId 7) give root → A → B → T.
        var root = new IncidentTypeItem(IncidentTypeItem.RootCategoryId, string.Empty, null, null, isCategory: true);
        root.Children = IterateLevel(allItems.Where(IsRootIncidentTypeItem).ToList(), root);
        return root;

        IList<IncidentTypeItem> IterateLevel(IEnumerable<IncidentTypeItem> items, IncidentTypeItem parent)
        {
            var list = new List<IncidentTypeItem>();

            foreach (IncidentTypeItem item in items)
            {
                item.Parent = parent;
                // Children are found by scanning the full flat list for each item, so nesting of
                // any depth is linked.
                List<IncidentTypeItem> children = allItems.Where(x => x.ParentId != null && x.ParentId == item.Id).ToList();
                if (children.Count > 0)
                {
                    IList<IncidentTypeItem> iterateLevel = IterateLevel(children, item);
                    item.Children = iterateLevel;
                }
                
                list.Add(item);
                // Sorting after every add keeps each level ordered by IncidentTypeItem's own
                // comparison.
                list.Sort();
            }

            return list;
        }
    }

    /// <summary>
    /// Both a null ParentId and the root category id place an item at the top level.
    /// </summary>
    private static bool IsRootIncidentTypeItem(IncidentTypeItem incidentTypeItem)
    {
        return incidentTypeItem.ParentId == IncidentTypeItem.RootCategoryId || incidentTypeItem.ParentId == null;
    }

    private void ResetBreadcrumb()
    {
        // The go-to-root command runs only when its CanExecute allows it.
        if (Breadcrumb!.GoToRootCommand!.CanExecute())
        {
            Breadcrumb.GoToRootCommand.Execute();
        }
    }

    protected override void Destroy(bool destroying)
    {
        // The icon service and execution scope service are disposed only when destroying is true,
        // before base cleanup runs.
        if (destroying)
        {
            _iconService.Dispose();
            ((IDisposable)_executionScopeService).Dispose();
        }

        base.Destroy(destroying);
    }

    #endregion
}
