/*
 * Drives a page where the user picks hit rules in an entity browser, narrows them by rule type,
 * and hands the chosen ids back to the caller through a TaskCompletionSource. OnNavigatedTo reads
 * HitRulesFilterParameters, builds four type toggles and records the starting type filter. Tapping
 * a toggle flips it but never leaves all four off. Closing the filters pane pushes a changed type
 * set to the browser and saves it. Search text goes through a 500 ms debounce before the browser
 * refreshes. Apply completes the task with the selected ids and Cancel with the initial ids.
 */
using Lantedor.Mobile.AutoVu.PersistentSettings;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI;
using Lantedor.Resources;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using System.Collections.ObjectModel;
using Lantedor.Client.Enums;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Commands;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

public class HitRulesFilterPageViewModel : PageViewModelBase
{
    private readonly IToastMessageService _toastMessageService;
    private readonly IAutoVuPersistentSettings _autoVuPersistentSettings;
    private readonly ICommandBuilder _commandBuilder;
    private readonly ILogger _logger;
    /// <summary>
    /// Entity type keys last applied to the browser, seeded at navigation; Refresh compares against
    /// it to skip redundant refreshes and saves.
    /// </summary>
    private ISet<string> _lastFilters;
    /// <summary>
    /// Copy of the ids passed in at navigation, returned unchanged when the user cancels.
    /// </summary>
    private ISet<Guid> _initialSelection;
    /// <summary>
    /// Owned by the caller; Apply and Cancel both complete it with TrySetResult, so only the first
    /// completion takes effect.
    /// </summary>
    private TaskCompletionSource<ISet<Guid>> _taskCompletion;
    private EntityBrowserCtlViewModel _entityBrowser;
    private ObservableCollection<SelectableView> _hitRuleTypes;
    private bool _isFiltersPaneVisible;
    private string _searchString;
    private string _selectedHitTypes;

    public EntityBrowserCtlViewModel EntityBrowser
    {
        get => _entityBrowser;
        set => SetProperty(ref _entityBrowser, value);
    }

    public ObservableCollection<SelectableView> HitRuleTypes
    {
        get => _hitRuleTypes;
        set => SetProperty(ref _hitRuleTypes, value);
    }

    public bool IsFiltersPaneVisible
    {
        get => _isFiltersPaneVisible;
        set => SetProperty(ref _isFiltersPaneVisible, value);
    }

    public string SearchString
    {
        get => _searchString;
        // Passes DebouncedSearch to SetProperty as the change callback, so typing runs the
        // debounced wrapper rather than refreshing the browser directly.
        set => SetProperty(ref _searchString, value, DebouncedSearch);
    }

    public string SelectedHitTypes
    {
        get => _selectedHitTypes;
        set => SetProperty(ref _selectedHitTypes, value);
    }

    public IActionCommand ApplyCommand { get; }
    public IActionCommand CancelCommand { get; }
    public IActionCommand EditHitRulesTypesFiltersCommand { get; }

    /// <summary>
    /// Settable, so the 500 ms wrapper built in the constructor can be swapped out.
    /// </summary>
    public Action DebouncedSearch { get; set; }

    public IActionCommand<SelectableView> FilterItemTapCommand { get; }

    public HitRulesFilterPageViewModel(INavigationService navigationService, IToastMessageService toastMessageService, IAutoVuPersistentSettings autoVuPersistentSettings,
        ILogger logger, ICommandBuilder commandBuilder) 
    : base(navigationService, commandBuilder)
    {
        _autoVuPersistentSettings = autoVuPersistentSettings;
        _logger = logger;
        _commandBuilder = commandBuilder;
        Title = ResourcesProvider.GetString("STE_LABEL_HIT_RULES", false);
        _toastMessageService = toastMessageService;
        FilterItemTapCommand = commandBuilder.Build<SelectableView>(ExecuteFilterItemTapCommand);
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand, OnCommandCanExecute);
        EditHitRulesTypesFiltersCommand = commandBuilder.Build(ExecuteEditHitRulesTypesFiltersCommand);
        // Wraps UpdateSearch with a 500 ms debounce.
        DebouncedSearch = ((Action)UpdateSearch).Debounce(500);
        ApplyCommand = commandBuilder.Build(ExecuteApplyCommand, OnCommandCanExecute);
    }
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        if (parameters is HitRulesFilterParameters p)
        {
            _taskCompletion = p.TaskCompletion;
            _initialSelection = p.InitialSelection.ToHashSet();
            // A null or empty type list means no filter, so every toggle starts selected; for
            // example, null gives all four on.
            var selectAll = p.SelectedEntityTypes == null || p.SelectedEntityTypes.Count < 1;
            HitRuleTypes = new() {
                new SelectableView(ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE", false), Icons.HotlistRule,"Hotlists", _commandBuilder)
                {
                    IsSelected = selectAll || p.SelectedEntityTypes.Contains("Hotlists"),
                    FilterItemTapCommand = FilterItemTapCommand
                },
                new SelectableView(ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE", false), Icons.OvertimeRule,"OvertimeRules", _commandBuilder)
                {
                    IsSelected = selectAll || p.SelectedEntityTypes.Contains("OvertimeRules"),
                    FilterItemTapCommand = FilterItemTapCommand
                },
                new SelectableView(ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT", false), Icons.Permit,"Permits", _commandBuilder)
                {
                    IsSelected = selectAll || p.SelectedEntityTypes.Contains("Permits"),
                    FilterItemTapCommand = FilterItemTapCommand
                },
                new SelectableView(ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE", false), Icons.PermitRestrictionRule, "PermitRules", _commandBuilder)
                {
                    IsSelected = selectAll || p.SelectedEntityTypes.Contains("PermitRules"),
                    FilterItemTapCommand = FilterItemTapCommand
                }
            };
            // Seeding _lastFilters with the starting set means closing the pane without changes
            // triggers no refresh and no save.
            var newFilters = HitRuleTypes.Where(x => x.IsSelected).Select(x => x.EntityType).ToHashSet();
            _lastFilters = newFilters;
        }
        UpdateSelectedHitTypesText();
    }
    private bool OnCommandCanExecute()
    {
        // Apply and Cancel are both disabled while IsBusy is set, which blocks a second tap during
        // completion.
        return IsBusy is false;
    }
    private void ExecuteApplyCommand()
    {
        IsBusy = true;
        try
        {
            // An empty browser selection yields null rather than an empty set.
            _taskCompletion.TrySetResult(EntityBrowser.SelectedItems.Any() ? EntityBrowser.SelectedItems.Select(x=>x.Entity.Id).ToHashSet() : null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to navigate back from hit rules filter page after pressing apply");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void ExecuteCancelCommand()
    {
        IsBusy = true;
        try
        {
            // Returns the very set captured at navigation, so cancelling restores the caller's
            // earlier selection.
            _taskCompletion.TrySetResult(_initialSelection);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to navigate back from hit rules filter page after cancelling");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void ExecuteFilterItemTapCommand(SelectableView item)
    {
        // Flip first, then check: if only Permits is on and the user taps it, all four become off,
        // so it is switched back on and a toast explains why.
        item.IsSelected = !item.IsSelected;
        if (HitRuleTypes.All(x => x.IsSelected is false))
        {
            item.IsSelected = true;
            _toastMessageService.DisplayShortToast(ResourcesProvider.GetString("STR_SELECTION_REQUIRED", false));
        }
        UpdateSelectedHitTypesText();
    }
    private void ExecuteEditHitRulesTypesFiltersCommand()
    {
        IsFiltersPaneVisible = !IsFiltersPaneVisible;
        // The browser refreshes only when the pane closes, so several taps while it is open cost a
        // single refresh.
        if(IsFiltersPaneVisible is false)
            Refresh();
        UpdateSelectedHitTypesText();
    }
    
    private void UpdateSelectedHitTypesText()
    {
        var selectedTypes = HitRuleTypes.Where(x => x.IsSelected).ToList();
        // When all four toggles are on, the localized "all rules" label is shown. Otherwise the
        // display names are joined, for example two selected give "Name1, Name2".
        if (selectedTypes.Count == HitRuleTypes.Count)
        {
            SelectedHitTypes = ResourcesProvider.GetString("STE_LABEL_ALL_RULES", false);
        }
        else
        {
            SelectedHitTypes = string.Join(", ", selectedTypes.Select(x => x.Name));
        }
    }
    private void UpdateSearch()
    {
        // The browser may not be assigned yet, and then searching is a no-op.
        if (EntityBrowser is null)
            return;
        EntityBrowser.SearchText = SearchString;
        EntityBrowser.Refresh();
        UpdateSelectedHitTypesText();
    }
    
    private  void Refresh()
    {
        if (EntityBrowser is null)
            return;
        var selectedEntityTypes = HitRuleTypes.Where(x => x.IsSelected).Select(x => x.EntityType).ToHashSet();
        // Skips refreshing and persisting when the selected types match the last applied set.
        if (_lastFilters is not null && _lastFilters.SequenceEqual(selectedEntityTypes))
            return;
        // The browser gets the new type set before its refresh, and the new set is recorded only
        // after the refresh.
        EntityBrowser.SelectedEntityTypes = selectedEntityTypes;
        EntityBrowser.Refresh();
        _lastFilters = selectedEntityTypes;
        // Saves the applied type filter to the persistent settings.
        _autoVuPersistentSettings.HitRulesEntityTypesFilter = _lastFilters;
    }
}
/// <summary>
/// One selectable rule-type toggle. EntityType is the fixed key used for filtering and Name is the
/// display text. Taps reach the page through FilterItemTapCommand.
/// </summary>
public class SelectableView : Bindable
{
    private string _icon;
    private bool _isSelected;
    private string _name;
    public string EntityType { get; }
    
    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }
    public IActionCommand SelectItemCommand { get; }
    public IActionCommand<SelectableView> FilterItemTapCommand {  get; set; }
    public SelectableView(string name, Icons icon, string entityType, ICommandBuilder commandBuilder)
    {
        Name = name;
        EntityType = entityType;
        Icon = icon.GetIcon(true);
        // Starts unselected. The page sets IsSelected in its object initializer, which runs after
        // this constructor.
        IsSelected = false;
        SelectItemCommand = commandBuilder.Build(ExecuteSelectItemCommand);
    }
    
    private void ExecuteSelectItemCommand()
    {
        // Forwards the tap with this item to the command assigned after construction, so the
        // page's selection rules apply to it.
        FilterItemTapCommand.Execute(this);
    }
}
