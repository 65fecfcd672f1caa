/*
 * Lets the user pick one item from a list by typing search text in a popup. InitializeAsync copies
 * the items into a cache and takes the caller's TaskCompletionSource, and each search change
 * refills the visible list from that cache. Selecting an item, applying the search or closing the
 * popup completes the task once with a success flag and an item.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;

public sealed class SearchableDropdownPopupPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Full item list from the parameters; the filter always reads from here, never from
    /// FilteredItems.
    /// </summary>
    private readonly ObservableCollection<object> _itemsCache;
    private ObservableCollection<object> _filteredItems;
    private string _headerTitle;
    private string _searchFilter;
    private string _initialSearchFilter;

    private object _selectedItem;
    /// <summary>
    /// Shared with the caller through the parameters; the first TrySetResult decides the outcome
    /// and later calls are ignored.
    /// </summary>
    private TaskCompletionSource<(bool, object)> _taskCompletionSource;

    public SearchableDropdownPopupPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _searchFilter = string.Empty;
        _initialSearchFilter = string.Empty;
        _itemsCache = new ObservableCollection<object>();
        _filteredItems = new ObservableCollection<object>();

        ApplySearchCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteApplySearch);
        ClosePopupCommand = CreateCommandThatObserveAndChangeIsBusy(ExecuteClosePopup);
    }

    public ICommand ApplySearchCommand { get; }

    public ICommand ClosePopupCommand { get; }

    public object SelectedItem
    {
        get => _selectedItem;
        // Only a non-null selection completes the task, so clearing the selection does not close
        // the popup.
        set => SetProperty(ref _selectedItem, value, () =>
        {
            if (value != null)
            {
                ExecuteSelectItem();
            }
        });
    }

    public ObservableCollection<object> FilteredItems
    {
        get => _filteredItems;
        set => SetProperty(ref _filteredItems, value);
    }

    public string HeaderTitle
    {
        get => _headerTitle;
        set => SetProperty(ref _headerTitle, value);
    }

    public string SearchFilter
    {
        get => _searchFilter;
        // ApplySearchFilter is passed as the setter callback, so the list follows the typed text.
        set => SetProperty(ref _searchFilter, value, ApplySearchFilter);
    }

    public override Task InitializeAsync(NavigationParameters parameters)
    {
        if (parameters is SearchableDropdownPopupParameters dropDownPopupParameters)
        {
            _itemsCache.Clear();
            _itemsCache.AddRange(dropDownPopupParameters.Items);
            _taskCompletionSource = dropDownPopupParameters.TaskCompletion;
            _initialSearchFilter = dropDownPopupParameters.InitialSearchString;
            SearchFilter = dropDownPopupParameters.InitialSearchString;
            HeaderTitle = dropDownPopupParameters.HeaderTitle;
        }
        return base.InitializeAsync(parameters);
    }

    public override Task OnNavigatedTo(NavigationParameters parameters)
    {
        // When navigated, we need to populate the list.
        ApplySearchFilter();
        return base.OnNavigatedTo(parameters);
    }

    private void ExecuteClosePopup()
    {
        // Cancellation result: success is false and there is no item.
        _taskCompletionSource?.TrySetResult((false, null));
    }

    private void ExecuteSelectItem()
    {
        if (SelectedItem != null)
        {
            _taskCompletionSource?.TrySetResult((true, SelectedItem));
        }
    }

    private void ExecuteApplySearch()
    {
        // With blank search text or no matches nothing happens; otherwise the first, best-ranked
        // match is returned.
        if (!string.IsNullOrWhiteSpace(SearchFilter) && FilteredItems.Count > 0)
        {
            _taskCompletionSource?.TrySetResult((true, FilteredItems.FirstOrDefault()));
        }
    }

    private void ApplySearchFilter()
    {
        // The same collection instance is cleared and refilled, so a bound list sees item changes
        // rather than a new collection.
        FilteredItems.Clear();

        if (!string.IsNullOrWhiteSpace(SearchFilter))
        {
            // Keeps items whose text contains the filter, ignoring case, ordered by match
            // position: filter "ab" on "xab", "abc", "zz" gives 1, 0, -1, so the result is "abc",
            // "xab". OrderBy is stable, so ties keep cache order.
            var filteredItems = _itemsCache.Select(item => new
            {
                Key = item,
                Index = item.ToString().IndexOf(SearchFilter, StringComparison.CurrentCultureIgnoreCase)
            })
            .Where(tuple => tuple.Index >= 0)
            .OrderBy(tuple => tuple.Index)
            .Select(tuple => tuple.Key).ToList();
            FilteredItems.AddRange(filteredItems);
        }
        else
        {
            FilteredItems.AddRange(_itemsCache);
        }
    }
}
