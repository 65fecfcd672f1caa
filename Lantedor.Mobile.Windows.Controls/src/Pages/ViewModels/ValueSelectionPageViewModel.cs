/*
 * Drives a page where the user picks one or several values and hands the result back through a
 * TaskCompletionSource supplied in the navigation parameters. InitializeAsync stores the options
 * and the completion source. OnNavigatedTo opens an execution scope, awaits the caller's value
 * factory with the scope's cancellation token, wires each value's selection callbacks to this view
 * model and runs the search to fill FilteredValues. The selection callbacks enforce single-select,
 * multi-select and the mandatory-selection rule, while Done and Cancel complete the task. Leaving
 * the page ends the scope, and Destroy unhooks the callbacks and empties the list.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Pages.ViewModels;

public class ValueSelectionPageViewModel : PageViewModelBase
{
    private readonly IExecutionScopeService _executionScopeService;
    private readonly IToastMessageService _toastMessageService;
    private readonly ILogger _logger;
    private readonly IList<IValueSelection> _values;
    /// <summary>
    /// Assigned only in InitializeAsync, so Done and Cancel do nothing while it is null;
    /// TrySetResult ignores any completion after the first one.
    /// </summary>
    private TaskCompletionSource<ISet<IValueSelection>> _taskCompletion;
    private bool _isSelectionMandatory;
    private string _icon;
    private bool _isMultiselect;
    private bool _isSearchBarDisplayed;
    private string _searchText;
    private IList<IValueSelection> _filteredValues;
    /// <summary>
    /// A new scope is opened on each navigation to the page; its HasEnded flag is checked after the
    /// await so that late results are dropped.
    /// </summary>
    private IExecutionScope _currentExecutionScope;

    #region Properties

    public bool IsSelectionMandatory
    {
        get => _isSelectionMandatory;
        set => SetProperty(ref _isSelectionMandatory, value);
    }

    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value);
    }

    public bool IsMultiselect
    {
        get => _isMultiselect;
        set => SetProperty(ref _isMultiselect, value);
    }

    public bool IsSearchBarDisplayed
    {
        get => _isSearchBarDisplayed;
        set => SetProperty(ref _isSearchBarDisplayed, value);
    }

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public IList<IValueSelection> FilteredValues
    {
        get => _filteredValues;
        set => SetProperty(ref _filteredValues, value);
    }

    #endregion

    #region Constructor

    public ValueSelectionPageViewModel(
        INavigationService navigationService,
        IExecutionScopeService executionScopeService,
        IToastMessageService toastMessageService,
        ICommandBuilder commandBuilder,
        ILogger<ValueSelectionPageViewModel> logger) : base(navigationService, commandBuilder)
    {
        _executionScopeService = executionScopeService;
        _toastMessageService = toastMessageService;
        _logger = logger;
        DoneCommand = commandBuilder.Build(OnDoneCommandExecute, OnCommandCanExecute);
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute, OnCommandCanExecute);
        SearchCommand = commandBuilder.Build(OnSearchCommandExecute);
        _searchText = string.Empty;
        _values = new List<IValueSelection>();
        // Stays null until the first search runs at the end of OnNavigatedTo.
        FilteredValues = null;
    }

    #endregion

    #region Public Methods

    public override async Task InitializeAsync(NavigationParameters? parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is ValueSelectionParameters pageParameters)
        {
            _taskCompletion = pageParameters.TaskCompletion;
            IsSelectionMandatory = pageParameters.IsSelectionMandatory;
            IsSearchBarDisplayed = pageParameters.WithSearchBar;
            Title = pageParameters.Title;
            IsMultiselect = pageParameters.MultiSelection;
        }
    }

    public override Task OnNavigatedFrom()
    {
        _executionScopeService.EndScope();
        return base.OnNavigatedFrom();
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        if (parameters is ValueSelectionParameters pageParameters)
        {
            _currentExecutionScope = _executionScopeService.BeginScope();

            // Create the values to display
            ISet<IValueSelection> possibleValues = null;
            try
            {
                // The null-forgiving operator assumes the parameters always carry a factory; if
                // the factory fails, the page continues with an empty list.
                possibleValues = await pageParameters.PossibleValuesCreatorFunc!(_currentExecutionScope.CancellationToken);
            }
            catch (Exception e)
            {
                // Once the scope has ended, the failure is not logged and the method returns
                // before running the search.
                if (_currentExecutionScope.HasEnded)
                {
                    return;
                }

                _logger.LogError(e, "PossibleValuesCreatorFunc failed to create possible values to display");
            }

            if (possibleValues != null && !_currentExecutionScope.HasEnded)
            {
                foreach (var value in possibleValues)
                {
                    // Guard throws on a null Payload, stopping the loop while keeping the values
                    // already added.
                    Guard.IsNotNull(value.Payload, nameof(value.Payload));
                    value.CanExecuteSelectDelegate = CanExecuteSelectCommand;
                    value.OnSelected = OnValueSelected;
                    value.OnWillBeSelected = OnWillSelectValue;
                    _values.Add(value);
                }
            }

            // SearchText is still empty here on first entry, so every loaded value is shown.
            SearchCommand.Execute();
        }
    }

    #endregion

    #region Protected Methods

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // The callbacks are cleared because the values may outlive this view model and would
            // otherwise keep calling into it.
            _executionScopeService.Dispose();
            foreach (var value in _values)
            {
                value.CanExecuteSelectDelegate = null;
                value.OnSelected = null;
                value.OnWillBeSelected = null;
            }
            _values.Clear();
        }

        base.Destroy(destroying);
    }

    #endregion

    #region Commands

    public IActionCommand DoneCommand { get; }

    public IActionCommand CancelCommand { get; }

    public IActionCommand SearchCommand { get; }

    private void OnSearchCommandExecute()
    {
        // Blank search text matches everything, and values with no DisplayName always pass; for
        // example, "ap" matches "Apple" and "Grape" but not "Pear".
        FilteredValues = _values.Where(value => string.IsNullOrWhiteSpace(SearchText)
                                                || value.DisplayName == null
                                                || value.DisplayName.Contains(SearchText, StringComparison.OrdinalIgnoreCase))
            .ToList();
    }

    private void OnDoneCommandExecute()
    {
        // OnCommandCanExecute reports false while IsBusy is set, so Done and Cancel are blocked
        // during completion.
        IsBusy = true;
        try
        {
            _taskCompletion?.TrySetResult(_values.ToHashSet());
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnCancelCommandExecute()
    {
        IsBusy = true;
        try
        {
            _taskCompletion?.TrySetResult(null);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while navigating");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool OnCommandCanExecute()
    {
        return !IsBusy;
    }

    #endregion

    #region Private Methods

    private void OnWillSelectValue(IValueSelection value)
    {
        // In single-select mode, picking an unselected value first clears every value, so only the
        // new pick ends up selected.
        if (!value.IsSelected && !IsMultiselect)
        {
            foreach (var val in _values)
            {
                val.IsSelected = false;
            }
        }
    }

    private void OnValueSelected()
    {
        if (!IsMultiselect)
        {
            // In single-select mode, one pick completes the page at once.
            OnDoneCommandExecute();
        }
    }

    /// <summary>
    /// Unselectable values are always refused; in single-select, only an unselected value can be
    /// chosen; in optional multi-select, any toggle is allowed.
    /// </summary>
    private bool CanExecuteSelectCommand(IValueSelection value)
    {
        if (!value.IsSelectable)
        {
            return false;
        }

        if (!IsMultiselect)
        {
            return !value.IsSelected;
        }

        if (!IsSelectionMandatory)
        {
            return true;
        }

        var selectedValues = _values.Where(val => val.IsSelected);
        // The count is predicted after the toggle. For example, with two values selected,
        // deselecting one leaves 2 - 1 = 1, which is allowed. With one value selected, deselecting
        // it leaves 0, which is refused with a toast. Selecting an unselected value always gives
        // at least 1.
        if ((selectedValues.Count() + (value.IsSelected ? -1 : 1)) > 0)
        {
            return true;
        }

        _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STR_SELECTION_REQUIRED", false));
        return false;
    }

    #endregion

}
