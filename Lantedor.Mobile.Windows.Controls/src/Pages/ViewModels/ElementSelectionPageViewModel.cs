using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Microsoft.Extensions.Logging;
using System.Collections;
using System.ComponentModel;
using Lantedor.Client.Extensions;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Windows.Controls.Cells;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

/// <summary>
/// Represents the view model for the element selection page
/// </summary>
public class ElementSelectionPageViewModel : PageViewModelBase
{
    private const int PageSize = 50;
    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private bool _canApply;
    private bool _hasMorePages;
    private bool _isItemAlreadySelected;
    private bool _loadingElements;
    private bool _isProcessingMultiselection;
    private string? _multiselectCommandName;
    private string? _navigationBarName;
    private ElementSelectionPageDelegateBase? _elementSelectionPageDelegate;
    private DataTemplateSelector? _dataTemplateSelector;
    private int _currentPage = 1;
    private string? _selectedCountText;
    private string? _searchString = string.Empty;
    private TaskCompletionSource<List<object>?>? _taskCompletion;
    private IList<object>? _groupedElements;
    private bool _hasElements;

    /// <summary>
    /// Gets or sets the list of all selected elements
    /// </summary>
    public List<IElementView> AllSelectedElements { get; set; } = null!;

    /// <summary>
    /// Gets an observable collection of all elements loaded in element selection list
    /// </summary>
    public ObservableRangeCollection<IElementView> Elements { get; } = [];

    /// <summary>
    /// Gets or sets the element selection view template selector
    /// </summary>
    public DataTemplateSelector? ElementSelectionViewTemplateSelector
    {
        get => _dataTemplateSelector;
        set => SetProperty(ref _dataTemplateSelector, value);
    }

    /// <summary>
    /// Gets the ApplyCommand that will be executed when the user applies to the current selection.
    /// </summary>
    public IAsyncCommand ApplyCommand { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the current apply command can be used
    /// </summary>
    public bool CanApply
    {
        get => _canApply;
        set => SetProperty(ref _canApply, value);
    }

    /// <summary>
    /// Gets the CancelCommand that will be executed when the user cancels the element selection process.
    /// </summary>
    public IActionCommand CancelCommand { get; }

    public Action DebouncedSearch { get; set; }

    /// <summary>
    /// Gets the command that loads the next page of elements
    /// </summary>
    public IAsyncCommand LoadNextPageCommand { get; }

    /// <summary>
    /// Gets or sets grouped elements.
    /// </summary>
    public IList<object> GroupedElements
    {
        get => _groupedElements!;
        private set => SetProperty(ref _groupedElements, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is processing multiselection
    /// </summary>
    public bool IsProcessingMultiselection
    {
        get => _isProcessingMultiselection;
        set => SetProperty(ref _isProcessingMultiselection, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether the view model is loading new elements
    /// </summary>
    public bool LoadingElements
    {
        get => _loadingElements;
        set => SetProperty(ref _loadingElements, value);
    }

    /// <summary>
    /// Gets or sets the Multiselect command custom name, set by element selection page delegate
    /// </summary>
    public string? MultiselectCommandName
    {
        get => _multiselectCommandName;
        set => SetProperty(ref _multiselectCommandName, value);
    }

    /// <summary>
    /// Gets navigation bar name, set by element selection page delegate
    /// </summary>
    public string? NavigationBarName
    {
        get => _navigationBarName;
        set => SetProperty(ref _navigationBarName, value);
    }

    /// <summary>
    /// Gets or sets the search string.
    /// </summary>
    public string? SearchString
    {
        get => _searchString;
        set
        {
            SetProperty(ref _searchString, value);
            // The search runs even when the value did not change.
            DebouncedSearch();
        }
    }

    /// <summary>
    /// Gets or sets the element Selection count text
    /// </summary>
    public string? SelectedCountText
    {
        get => _selectedCountText;
        set => SetProperty(ref _selectedCountText, value);
    }

    /// <summary>
    /// Gets a value indicating whether this instance has elements.
    /// </summary>
    public bool HasElements
    {
        get => _hasElements;
        set => SetProperty(ref _hasElements, value);
    }

    /// <summary>
    /// Gets the SingleApplyCommand that will apply the single selected element
    /// </summary>
    public IActionCommand<IElementView> SingleApplyCommand { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementSelectionPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="threadService">The thread service.</param>
    /// <param name="commandBuilder">The command builder.</param>
    public ElementSelectionPageViewModel(INavigationService navigationService, ILogger<ElementSelectionPageViewModel> logger, IThreadService threadService, ICommandBuilder commandBuilder) :
        base(navigationService, commandBuilder)
    {
        _logger = logger;
        _threadService = threadService;

        // Each SearchString change restarts the 500 ms timer, so the search runs only after typing
        // pauses.
        DebouncedSearch = new Action(UpdateSearch).Debounce(500);
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
        ApplyCommand = commandBuilder.Build(() => ExecuteApplyCommand());
        SingleApplyCommand = commandBuilder.Build<IElementView>(ExecuteSingleApplyCommand);
        // The keyboard stays open while more pages load during a search.
        LoadNextPageCommand = commandBuilder.ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(() => ExecuteLoadNextPageCommand(), CanExecuteNextPageCommand);

        _groupedElements = new List<object>();
        // The page reports loading until the first query completes.
        LoadingElements = true;
        AllSelectedElements = [];
        OnSelectedElementsChanged();
        Elements.CollectionChanged += OnElementsCollectionChanged;
    }

    #region Methods

    private void OnElementsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        HasElements = Elements.Count > 0;
    }

    private void OnElementSelected(IElementView elementView)
    {
        // AllSelectedElements is also locked in AddToSelectedElements and in both save and reapply
        // steps, so all changes to it go through the same monitor.
        lock (AllSelectedElements)
        {
            // A non-multi-selectable element completes the selection as soon as it is selected.
            if (!elementView.IsMultiSelectable)
            {
                ExecuteSingleApplyCommand(elementView);
                return;
            }

            if (elementView.IsMultiSelectable)
            {
                if (elementView.IsSelected)
                {
                    AddToSelectedElements(elementView);
                    CanApply = true;
                }
                else
                {
                    // The count text is refreshed and Apply stays enabled only while something
                    // remains selected.
                    AllSelectedElements.Remove(elementView);
                    OnSelectedElementsChanged();
                    CanApply = AllSelectedElements.Count > 0;
                }
            }
        }
    }

    /// <summary>
    /// Called when the page disappears; allows a new selection to be applied.
    /// </summary>
    public override void OnDisappearing()
    {
        // The guard is reset so that the page can deliver a new result when it is shown again.
        _isItemAlreadySelected = false;
        base.OnDisappearing();
    }

    /// <summary>
    /// Executed when the view is initializing.
    /// </summary>
    /// <param name="parameters">Execution parameters of type ElementSelectionParameters</param>
    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);

        if (parameters is ElementSelectionParameters pageParams)
        {
            _elementSelectionPageDelegate = pageParams.ElementSelectionHandler;

            ElementSelectionViewTemplateSelector = new ElementSelectionDataTemplateSelector
            {
                ElementGroupHeaderDataTemplate = new DataTemplate(() => new ElementListHeader { StyleClass = ["RowSize"] }),
                ElementDataTemplateSelector = _elementSelectionPageDelegate.ItemTemplateSelector
            };
        }
    }

    /// <summary>
    /// Native method called by .NET MAUI
    /// </summary>
    /// <param name="parameters">Execution parameters of type ElementSelectionParameters</param>
    public override async Task OnNavigatedTo(NavigationParameters? parameters)
    {
        await base.OnNavigatedTo(parameters);

        if (parameters is not ElementSelectionParameters pageParams)
        {
            return;
        }

        _taskCompletion = pageParams.TaskCompletion;
        MultiselectCommandName = pageParams.MultiselectCommandName;
        NavigationBarName = pageParams.NavigationBarName;
        // The button text pairs the command name with the selection count, for example "Add (3)".
        SelectedCountText = $"{MultiselectCommandName} ({AllSelectedElements?.Count ?? 0})";

        // Each navigation to the page loads the list with an empty search.
        await LoadElementsAsync(string.Empty);
    }

    /// <summary>
    /// This method is called when the ViewModel object is destroyed.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Group headers are emptied before the flat list is cleared, and then the elements are
            // unsubscribed and disposed.
            ClearGroupedElements();
            ClearCurrentElements();
            // The delegate is owned by this view model and is disposed along with it.
            _elementSelectionPageDelegate?.Dispose();
            _elementSelectionPageDelegate = null;
            Elements.CollectionChanged -= OnElementsCollectionChanged;
        }

        base.Destroy(destroying);
    }

    private void AddToSelectedElements(IElementView elementView)
    {
        lock (AllSelectedElements)
        {
            if (!AllSelectedElements.Contains(elementView))
            {
                AllSelectedElements.Add(elementView);
                OnSelectedElementsChanged();
            }
        }
    }

    private async Task ExecuteApplyCommand()
    {
        // The result can be set only once. SetResult throws if the task is already completed, so
        // later apply, single-apply or cancel calls return early.
        if (_isItemAlreadySelected)
        {
            return;
        }

        IsProcessingMultiselection = true;

        SaveSelectedElementsBeforeUpdate();

        // When nothing is loaded and nothing is selected, the caller receives null, as on cancel.
        if (Elements.Count == 0 && AllSelectedElements.Count == 0)
        {
            _taskCompletion?.SetResult(default);
            _isItemAlreadySelected = true;
            return;
        }

        // Confirm the selection before returning the result
        var selectedElements = AllSelectedElements.Where(i => i.IsSelected).ToList();

        // When more than one element is selected and a multi-selection handler exists, the handler
        // takes over. The pending task is not completed here, and _isItemAlreadySelected stays
        // false, so Apply can be run again.
        if (selectedElements?.Count > 1 && _elementSelectionPageDelegate?.MultiSelectionHandler != null)
        {
            try
            {
                await _elementSelectionPageDelegate.MultiSelectionHandler(selectedElements, _elementSelectionPageDelegate.AvailableSelection.ToList());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                IsProcessingMultiselection = false;
            }

            return;
        }
        else
        {
            // When zero or one element is selected, the result is a list of the underlying
            // elements. Zero selected elements give an empty list, not null.
            _taskCompletion?.SetResult(selectedElements?.Select(selectedElement => selectedElement.Element).ToList());
            selectedElements = null;
        }

        _isItemAlreadySelected = true;
    }

    private void ExecuteCancelCommand()
    {
        if (_isItemAlreadySelected)
        {
            return;
        }

        // TrySetResult leaves an already completed task untouched.
        _taskCompletion?.TrySetResult(default);
        _isItemAlreadySelected = true;
    }

    private bool CanExecuteNextPageCommand()
    {
        // Paging requires more pages, a delegate that enables paging, and no load in progress.
        return _hasMorePages && _elementSelectionPageDelegate?.PagingEnabled == true && !_loadingElements;
    }

    private async Task ExecuteLoadNextPageCommand()
    {
        // The page counter is advanced before the query, and the current search text is kept for
        // the next page.
        _currentPage++;
        await LoadElementsAsync(SearchString ?? string.Empty);
    }

    private void ExecuteSingleApplyCommand(IElementView elementView)
    {
        if (_isItemAlreadySelected)
        {
            return;
        }

        _taskCompletion?.SetResult([elementView.Element]);
        _isItemAlreadySelected = true;
    }

    private void OnSelectedElementsChanged() => SelectedCountText = $"{MultiselectCommandName} ({AllSelectedElements?.Count ?? 0})";

    private void GroupElements()
    {
        // Groups are keyed by GroupName, and a null GroupName would make the dictionary throw. The
        // first element of a group decides whether that group shows Select All.
        var groupedElementsDict = new Dictionary<string, ElementList>();

        foreach (var elementView in Elements)
        {
            var groupName = elementView.GroupName;

            if (groupedElementsDict.TryGetValue(groupName, out var currentList))
            {
                currentList.AddElement(elementView);
            }
            else
            {
                // A group's ShowSelectAll is fixed when the group is created and does not change
                // for later elements of the same group.
                var newList = new ElementList(null) { ShowSelectAll = elementView.IsMultiSelectable, GroupName = groupName };
                newList.AddElement(elementView);
                groupedElementsDict.Add(groupName, newList);
            }
        }

        var groupedView = new List<ElementList>();
        var ungroupedView = new List<ElementList>();

        foreach (var kvp in groupedElementsDict)
        {
            ElementList entList = kvp.Value;

            if (entList.ShowSelectAll)
            {
                groupedView.Add(entList);
            }
            else
            {
                ungroupedView.Add(entList);
            }
        }

        // Multi-selectable groups come first and single-select groups follow, each sorted by name.
        // For groups B (multi), A (single) and C (multi), the order is B, C, A.
        groupedView = groupedView.OrderBy(entList => entList.GroupName).ToList();
        ungroupedView = ungroupedView.OrderBy(entList => entList.GroupName).ToList();

        var elementList = new List<object>();

        // The flat list holds each group header immediately followed by that group's elements,
        // which is what the template selector renders.
        foreach (var entList in groupedView.Concat(ungroupedView))
        {
            elementList.Add(entList);
            elementList.AddRange(entList.Elements);
        }

        GroupedElements = elementList;
    }

    private void SubscribeElementsPropertyChanged()
    {
        foreach (var element in Elements)
        {
            element.PropertyChanged += OnElementViewPropertyChanged;
        }
    }

    private async Task LoadElementsAsync(string searchQuery)
    {
        try
        {
            var availableSelection = _elementSelectionPageDelegate?.AvailableSelection;

            // When no selection source is available, or it is empty, nothing is queried and the
            // list stays as it is.
            if (availableSelection is { Count: > 0 })
            {
                LoadingElements = true;
                List<IElementView> pastElements;

                // Store the current elements of the list for adding new items to it.
                if (_currentPage == 1)
                {
                    // A first page replaces the list, so the old elements are unsubscribed and
                    // disposed before the query.
                    ClearCurrentElements();
                    pastElements = [];
                }
                else
                {
                    // Every element in Elements is subscribed again after the reload, including
                    // the past ones. Unsubscribing here keeps each element to a single handler
                    // instead of two.
                    UnsubscribeElementsPropertyChanged();
                    pastElements = Elements.ToList();
                }

                IList<IElementView> queryResult = await _elementSelectionPageDelegate!.Query(_currentPage, searchQuery, PageSize);

                // Determine if there are more items in the source beyond the finite number queried.
                _hasMorePages = queryResult.Count > PageSize;

                // The list update runs on the main thread because it replaces bound collections.
                // Errors there are logged and not rethrown to this method.
                _threadService.InvokeOnMainThreadAsync(() => ProcessQueryResult(pastElements, queryResult))
                    .OnException(exception => _logger.LogError(exception, "Failed to load elements"))
                    .FireAndForget();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error occured while loading elements list");
        }
        finally
        {
            // LoadingElements is cleared once the query returns, even when it fails.
            LoadingElements = false;
        }
    }

    private void ProcessQueryResult(IList<IElementView> pastElements, IList<IElementView> queryResult)
    {
        // Selections are captured from the current elements before they are replaced, so that a
        // selection survives a search that hides its element.
        SaveSelectedElementsBeforeUpdate();

        // Update the Elements list
        Elements.ReplaceRange(pastElements.Concat([.. queryResult]));

        // Subscribe to new elements PropertyChanged event.
        SubscribeElementsPropertyChanged();
        GroupElements();
        ReapplySelectedElementsAfterUpdate();
    }

    private void ClearGroupedElements()
    {
        GroupedElements.Where(groupedElement => groupedElement is ElementList)
            .Cast<ElementList>()
            .ToList()
            .ForEach(groupedElement => groupedElement.ClearItems());

        GroupedElements.Clear();
    }

    private void ClearCurrentElements()
    {
        foreach (var element in Elements)
        {
            element.PropertyChanged -= OnElementViewPropertyChanged;
            element.Dispose();
        }

        Elements.Clear();
    }

    private void UnsubscribeElementsPropertyChanged()
    {
        foreach (var element in Elements)
        {
            element.PropertyChanged -= OnElementViewPropertyChanged;
        }
    }

    private void OnElementViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is not IElementView elementView)
        {
            return;
        }

        if (e.PropertyName == nameof(IElementView.IsSelected))
        {
            OnElementSelected(elementView);
        }

        // A change of group moves the element, so the whole flat list is rebuilt.
        if (e.PropertyName == nameof(IElementView.GroupName))
        {
            GroupElements();
        }
    }

    private void ReapplySelectedElementsAfterUpdate()
    {
        lock (AllSelectedElements)
        {
            foreach (var elementView in Elements)
            {
                // The elements after a reload are new instances, so matching relies on Equals
                // rather than on reference identity.
                var equivalentElement = AllSelectedElements.FirstOrDefault(x => x.Equals(elementView));

                if (equivalentElement != null)
                {
                    // Replace current tracking element with the one newly created. Changing the selected
                    // parameter will have no effect as it is not watched for mutli select elements
                    AllSelectedElements.Remove(equivalentElement);
                    AddToSelectedElements(elementView);
                    // Setting IsSelected raises PropertyChanged, because the new elements are
                    // already subscribed, and that calls OnElementSelected again.
                    // AddToSelectedElements skips duplicates through Contains, and the lock is
                    // re-entrant on the same thread, so this nested path neither throws nor
                    // deadlocks.
                    elementView.IsSelected = equivalentElement.IsSelected;
                }
                else if (elementView.IsSelected)
                {
                    // This can happen when the program select an item but the camera is removed from the database and no longer returned by Query.
                    AddToSelectedElements(elementView);
                }
            }
        }
    }

    private void SaveSelectedElementsBeforeUpdate()
    {
        lock (AllSelectedElements)
        {
            // Compare the Elements with AllSelectedElements to determine which item should be remove/added in AllSelectedElements.
            foreach (var elementView in Elements)
            {
                var equivalentElement = AllSelectedElements.FirstOrDefault(x => x.Equals(elementView));

                if (equivalentElement != null)
                {
                    // The tracked copy is dropped first and is added back below only if this
                    // instance is still selected. The tracked element is thereby replaced by the
                    // one currently shown.
                    AllSelectedElements.Remove(equivalentElement);
                }

                // Now that we've removed unselected elements, add all selected to the list
                if (elementView.IsSelected)
                {
                    AddToSelectedElements(elementView);
                }
            }
        }

        // Remove unselected by user elements (in case an element vanished from search term then came back but then the user unselected it)
        AllSelectedElements.RemoveAll(x => !x.IsSelected);
    }

    private async void UpdateSearch()
    {
        // A new search starts again from the first page and disables paging until the query result
        // says otherwise.
        _currentPage = 1;
        _hasMorePages = false;

        var searchQuery = SearchString;

        await LoadElementsAsync(searchQuery);
    }
    #endregion
}
