/*
 * Lets the user edit a plate report filter (report type, queried plate, hit rules, hit types and
 * LPR units) plus a time filter, and returns the outcome through a TaskCompletionSource that the
 * caller passes in the navigation parameters. InitializeAsync copies the caller's initial filter
 * into one private PlateFilter, and each select command opens another page or a value selection
 * dialog and writes the user's pick back into that same object. Change notifications from that
 * PlateFilter are relayed by OnPlateFiltersChanged, which also raises the derived text properties
 * and IsHits. Done completes the task with the edited filter and the time selection, while Cancel
 * completes it with the initial values. The handler is attached on initialization and again on
 * navigating back, and detached when leaving the page or on destroy.
 */
using System.ComponentModel;
using CommunityToolkit.Maui.Core.Extensions;
using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AutoVu.Converters;
using Lantedor.Mobile.AutoVu.Data;
using Lantedor.Mobile.AutoVu.PersistentSettings;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AutoVu.Pages.ViewModels;

/// <summary>
/// A view model used on the PlateReportFilter page.
/// </summary>
public sealed class PlateReportFilterPageViewModel : PageViewModelBase
{
    #region Consts

    /// <summary>
    /// Passed to the entity browser in ExecuteSelectUnitsCommandAsync as both the start and the
    /// save root area key.
    /// </summary>
    private const string LastRootAreaEntityKey = "PlateReportFilter";

    #endregion

    #region Fields
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IAutoVuPersistentSettings _autoVuPersistentSettings;
    private readonly ILogger _logger;
    /// <summary>
    /// Working copy edited by this page. Being readonly, it is only changed through its setters and
    /// Copy, so the PropertyChanged subscription and any bindings always refer to the same
    /// instance.
    /// </summary>
    private readonly PlateFilter _plateFilters = new PlateFilter();

    /// <summary>
    /// Set only when InitializeAsync receives PlateReportFilterParameters. Cancel and Done call
    /// SetResult on it, and any exception from that call, such as a second completion, is caught
    /// and logged by those handlers.
    /// </summary>
    private TaskCompletionSource<PlateReportFilterResults> _taskCompletion;

    /// <summary>
    /// Returned unchanged by Cancel. It stays null when the caller supplies none, and then
    /// _plateFilters keeps the values of a new PlateFilter.
    /// </summary>
    private PlateFilter _initialPlateFilters;

    /// <summary>
    /// Returned unchanged by Cancel, in place of the current time selection.
    /// </summary>
    private TimeFilter _initialTimeFilter;
    #endregion

    #region Private Properties
    /// <summary>
    /// Starts at the setting's default and is overridden in the constructor only when the role
    /// defines a value. ExecuteSelectUnitsCommandAsync combines it with the persisted user
    /// preference.
    /// </summary>
    private bool CanShowOfflineEntities { get; } = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets a view model of the TimeFilterSelection.
    /// </summary>
    public TimeFilterSelectionViewModel TimeFilterSelection { get; set; }

    /// <summary>
    /// Gets a value indicating whether Is Hits report is selected.
    /// </summary>
    public bool IsHits => PlateReportType == PlateReportType.Hit;

    /// <summary>
    /// Gets or sets plate Report Type selected by user.
    /// </summary>
    public PlateReportType PlateReportType
    {
        // Delegates to _plateFilters, so the change comes back through OnPlateFiltersChanged,
        // which raises both PlateReportType and IsHits.
        get => _plateFilters.PlateReportType;
        set => _plateFilters.PlateReportType = value;
    }

    /// <summary>
    /// Gets or sets queried plate (used for hit searches only).
    /// </summary>
    public string QueriedPlate
    {
        // Stored on the shared filter, so it is part of what Done returns and what Reset clears.
        get => _plateFilters.QueriedPlate;
        set => _plateFilters.QueriedPlate = value;
    }

    /// <summary>
    /// Gets the test label for the hit rules filter.
    /// </summary>
    public string HitRulesText => GenerateHitRulesText();

    /// <summary>
    /// Gets the text of the hit types filter.
    /// </summary>
    public string SelectedHitTypesText => GenerateHitTypesText();

    /// <summary>
    /// Gets the text representation of the units filter.
    /// </summary>
    public string SelectedUnitsText => GenerateUnitsText();

    /// <summary>
    /// Gets a command to cancel.
    /// </summary>
    public IActionCommand CancelCommand { get; }

    /// <summary>
    /// Gets a command to confirm filter definition.
    /// </summary>
    public IActionCommand DoneCommand { get; }

    /// <summary>
    /// Gets a command to apply default filter settings.
    /// </summary>
    public IActionCommand ResetDefaultCommand { get; }

    /// <summary>
    /// Gets a command that selects the LPR units.
    /// </summary>
    public IAsyncCommand SelectUnitsCommand { get; }

    /// <summary>
    /// Gets a command that selects the smart lists.
    /// </summary>
    public IAsyncCommand SelectHitRulesCommand { get; }

    /// <summary>
    /// Gets a command that selects the hit types.
    /// </summary>
    public IAsyncCommand SelectHitTypesCommand { get; }

    /// <summary>
    /// Gets a command that selects the plate report type.
    /// </summary>
    public IAsyncCommand SelectReportTypeCommand { get; }
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PlateReportFilterPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="valueSelectionService">The value selection service.</param>
    /// <param name="allowedEntityTypeService">The allowed entity type service.</param>
    /// <param name="roleAdvancedSettingsService">The role advanced settings service.</param>
    /// <param name="autoVuPersistentSettings">AutoVu persistent settings.</param>
    /// <param name="logger">Logger to log any page navigation issue.</param>
    /// <param name="commandBuilder">The command builder.</param>
    public PlateReportFilterPageViewModel(
        INavigationService navigationService,
        IValueSelectionService valueSelectionService,
        IAllowedEntityTypeService allowedEntityTypeService,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        IAutoVuPersistentSettings autoVuPersistentSettings,
        ILogger logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _allowedEntityTypeService = allowedEntityTypeService;
        _valueSelectionService = valueSelectionService;
        _autoVuPersistentSettings = autoVuPersistentSettings;
        _logger = logger;

        // Cancel, Done and Reset are synchronous actions built directly. The select commands are
        // async and are created through the base class's CreateCommand.
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute);
        DoneCommand = commandBuilder.Build(OnDoneCommandExecute);
        ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute);
        SelectUnitsCommand = CreateCommand(ExecuteSelectUnitsCommandAsync);
        SelectHitRulesCommand = CreateCommand(ExecuteSelectHitRulesCommandAsync);
        SelectHitTypesCommand = CreateCommand(ExecuteSelectHitTypesCommandAsync);
        SelectReportTypeCommand = CreateCommand(ExecuteSelectReportTypeCommandAsync);

        // Set property value with value from roleAdvancedSettingsService
        if (roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out bool value))
        {
            // Replaces the default only when the role setting exists and is read as a bool.
            CanShowOfflineEntities = value;
        }
    }
    #endregion

    #region Commands Methods

    private async Task ExecuteSelectHitRulesCommandAsync()
    {
        // ToHashSet hands the filter page a new set, so the page cannot change the live selection
        // before a result is assigned.
        var parameters = new HitRulesFilterParameters
        {
            InitialSelection = _plateFilters.HitRules.ToHashSet(),
            SelectedEntityTypes = _autoVuPersistentSettings.HitRulesEntityTypesFilter
        };

        var results = await NavigationService.NavigateAsyncWithResult<ISet<Guid>>(Pages.HitRulesFilter.Id, parameters);

        // The returned set replaces the rules as a whole. GenerateHitRulesText shows "Any" when
        // the result is null or empty.
        _plateFilters.HitRules = results.Result;
    }

    private async Task ExecuteSelectHitTypesCommandAsync()
    {
        // Multi-select dialog over every HitType value, preselected with the current hit types,
        // with names and icons supplied by the converters.
        await _valueSelectionService
            .Title(ResourcesProvider.GetString("STE_LABEL_HITTYPE"))
            .WithSelectionMode(SelectionModeFlags.Multiple)
            .WithValueSelectionFactory<HitType>(
                builder => builder
                    .UseDisplayNameConverter(new HitTypeToStringConverter())
                    .UseIconConverter(new HitTypeToIconConverter())
                    .SelectFrom(EnumExtensions.GetValues<HitType>())
                    .WithInitialSelection(_plateFilters.HitTypes))
            .RunWithEnumerableResult(hitTypes =>
            {
                // Replaces the whole set with the user's picks, which raises SelectedHitTypesText
                // through OnPlateFiltersChanged.
                _plateFilters.HitTypes = hitTypes.ToHashSet();
            });
    }

    private async Task ExecuteSelectReportTypeCommandAsync()
    {
        // Single-select dialog over every PlateReportType value, starting from the current type.
        await _valueSelectionService
            .Title(ResourcesProvider.GetString("STE_LABEL_TYPE"))
            .WithValueSelectionFactory<PlateReportType>(
                builder => builder
                    .UseDisplayNameConverter(new PlateReportTypesToStringConverter())
                    .SelectFrom(EnumExtensions.GetValues<PlateReportType>())
                    .WithInitialSelection(PlateReportType))
            .RunWithResult(newPlateReportType =>
            {
                // Goes through the property, so the value lands in _plateFilters and IsHits is
                // refreshed.
                PlateReportType = newPlateReportType;
            });
    }

    /// <summary>
    /// Executes the select LPR units command.
    /// </summary>
    private async Task ExecuteSelectUnitsCommandAsync()
    {
        // The same allowed set is used both as the browser's default types and as its
        // multi-selectable types.
        HashSet<string> allowedEntityTypes = _allowedEntityTypeService.RetrieveFrom(EntityTypeTemplateHelper.PlateReportFilterEntityTypeTemplate).ToHashSet();

        // Offline entities are shown only when both the persisted user preference and the role
        // setting allow it.
        var entityBrowserSelectionParameters = new EntityBrowserSelectionParameters
        {
            DefaultEntityTypes = allowedEntityTypes,
            MultiSelectableEntityTypes = allowedEntityTypes,
            SelectedEntityTypes = _autoVuPersistentSettings.PlateReportEntityTypesFilter,
            ShowOfflineEntities = _autoVuPersistentSettings.PlateReportShowOfflineEntities && CanShowOfflineEntities,
            InitialSelection = _plateFilters.SelectedLprUnits.ToHashSet(),
            StartFromRootAreaEntityKey = LastRootAreaEntityKey,
            SaveToRootAreaEntityKey = LastRootAreaEntityKey
        };

        var result = (await NavigationService.NavigateAsyncWithResult<EntityBrowserSelectionResults>(Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, entityBrowserSelectionParameters)).Result;

        // A null result leaves both the unit selection and the persisted browser settings
        // untouched.
        if (result != null)
        {
            // When Entities is null, the previous units are kept, but the browser's filter options
            // below are still saved.
            if (result.Entities != null)
            {
                // Only the entity Ids are kept. For example, picking three units stores three
                // Guids, and the units text then shows the "x selected" string with 3.
                _plateFilters.SelectedLprUnits = result.Entities.Select(i => i.Id).ToHashSet();
            }

            _autoVuPersistentSettings.PlateReportShowOfflineEntities = result.FilterShowOfflineEntities;
            _autoVuPersistentSettings.PlateReportEntityTypesFilter = result.FilterSelectedEntityType;
        }
    }

    private void OnCancelCommandExecute()
    {
        try
        {
            // Edits are discarded by returning the initial values. _plateFilters itself is not
            // reverted.
            _taskCompletion.SetResult(new PlateReportFilterResults(_initialPlateFilters, _initialTimeFilter));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
    }

    private void OnDoneCommandExecute()
    {
        try
        {
            // Hands back the edited plate filter together with whatever TimeFilterSelection
            // currently holds.
            _taskCompletion.SetResult(new PlateReportFilterResults(_plateFilters, TimeFilterSelection.Result));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
    }

    private void OnResetDefaultCommandExecute()
    {
        // Copies from a new PlateFilter instead of replacing the readonly instance, so the
        // subscription and bindings stay attached. The time filter is reset separately because it
        // is not part of PlateFilter.
        _plateFilters.Copy(new PlateFilter());
        TimeFilterSelection.ResetToDefaultValues();
    }
    #endregion

    #region Overridden Methods
    /// <inheritdoc/>
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Subscribes before the initial values are copied, so any notifications raised during Copy
        // reach the page and refresh its texts.
        _plateFilters.PropertyChanged += OnPlateFiltersChanged;

        // For any other parameter type, _taskCompletion and both initial values stay null.
        if (parameters is PlateReportFilterParameters typesPageParameters)
        {
            _taskCompletion = typesPageParameters.TaskCompletion;
            _initialPlateFilters = typesPageParameters.PlateFiltersInitialValue;
            _initialTimeFilter = typesPageParameters.TimeFilterInitialValue;
        }

        // Copies the caller's values into the existing instance, which keeps the caller's object
        // separate from the page's edits.
        if (_initialPlateFilters is not null)
        {
            _plateFilters.Copy(_initialPlateFilters);
        }
    }

    /// <inheritdoc/>
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        // OnNavigatedFrom detaches the handler whenever a child page (hit rules or entity browser)
        // is opened. Reattaching here on return means picks assigned after the await still raise
        // their texts, and the handler is attached at most once.
        if (parameters.IsNavigatingBack)
        {
            // Subscribe to property changed event when navigating back
            _plateFilters.PropertyChanged += OnPlateFiltersChanged;
        }

        await base.OnNavigatedTo(parameters);
    }

    /// <inheritdoc />
    public override async Task OnNavigatedFrom()
    {
        // Pairs with the reattach in OnNavigatedTo, so repeated trips to child pages never stack
        // duplicate handlers.
        _plateFilters.PropertyChanged -= OnPlateFiltersChanged;
        await base.OnNavigatedFrom();
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        if (destroying)
        {
            // Removing a handler that is not attached has no effect in C#, so this is harmless
            // after OnNavigatedFrom has already detached it.
            _plateFilters.PropertyChanged -= OnPlateFiltersChanged;
        }
    }
    #endregion

    #region Private Methods

    private void OnPlateFiltersChanged(object sender, PropertyChangedEventArgs e)
    {
        // Maps each filter property to the view model property derived from it, so the labels
        // update whenever the filter changes.
        switch (e.PropertyName)
        {
            case nameof(PlateFilter.HitTypes):
                RaisePropertyChanged(nameof(SelectedHitTypesText));
                break;
            case nameof(PlateFilter.HitRules):
                RaisePropertyChanged(nameof(HitRulesText));
                break;
            case nameof(PlateFilter.PlateReportType):
                RaisePropertyChanged(nameof(IsHits));
                break;
            case nameof(PlateFilter.SelectedLprUnits):
                RaisePropertyChanged(nameof(SelectedUnitsText));
                break;
        }

        // Forwards the original name as well. PlateReportType and QueriedPlate share their names
        // with PlateFilter's properties, so their bindings refresh through this line.
        RaisePropertyChanged(e.PropertyName);
    }

    private string GenerateUnitsText()
    {
        var selectedLprUnits = _plateFilters.SelectedLprUnits;
        var units = string.Empty;

        // A null or empty selection shows "Any". Otherwise the else branch formats the "x
        // selected" string with the count, so two units gives that string with 2.
        if (selectedLprUnits is null || !selectedLprUnits.Any())
        {
            units = ResourcesProvider.GetString("STR_ANY");
        }
        else if (selectedLprUnits.Any())
        {
            units = string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), selectedLprUnits.Count);
        }

        return units;
    }

    private string GenerateHitRulesText()
    {
        ISet<Guid> hitRules = _plateFilters.HitRules;
        // A null or empty rule set shows "Any", and otherwise the count is formatted into the "x
        // selected" string.
        return hitRules is not null && hitRules.Any()
            ? string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), hitRules.Count)
            : ResourcesProvider.GetString("STR_ANY");
    }

    private string GenerateHitTypesText()
    {
        ISet<HitType> hitTypes = _plateFilters.HitTypes;

        string typeText;
        // No selection and a full selection both show "All". For example, if every HitType value
        // is picked, the count equals Enum.GetValues(...).Length and this branch is taken.
        if ((hitTypes is null || !hitTypes.Any()) || hitTypes.Count() == Enum.GetValues(typeof(HitType)).Length)
        {
            typeText = ResourcesProvider.GetString("STR_ALL");
        }
        else if (hitTypes.Count == 1)
        {
            // A single type shows its own display name, taken from the same converter the picker
            // uses.
            typeText = new HitTypeToStringConverter().Convert(hitTypes.FirstOrDefault());
        }
        else
        {
            string key = "STR_X_SELECTED";
            // With two or more types picked, but not all of them, the count is formatted into the
            // "x selected" string.
            typeText = string.Format(ResourcesProvider.GetString(key), hitTypes.Count);
        }

        return typeText;
    }
    #endregion
}
