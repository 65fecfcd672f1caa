/*
 * Backs the incident filter page, which edits an incident filter and hands it back to the page
 * that opened it. InitializeAsync loads the users, priorities, types and non-closed states offered
 * as choices, then reads the starting filter and a TaskCompletionSource from the navigation
 * parameters. Each Select command opens a multi-selection picker, or the entity browser for
 * locations, and writes the chosen set back into IncidentFilterData. Done completes the awaited
 * task with the edited filter and Cancel with the initial one, so both rely on InitializeAsync
 * having received IncidentFilterParameters. Location picks also persist entity-type and
 * offline-entity choices, and a single chosen location's name is looked up for display.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.PersistentSettings;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.EntityBrowser;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

/// <summary>
/// The <see cref="IncidentFilterPageViewModel"/> provides data and operations for the filter incident page.
/// </summary>
public sealed class IncidentFilterPageViewModel : PageViewModelBase
{
    /// <summary>
    /// The same key is passed to the entity browser as both StartFromRootAreaEntityKey and
    /// SaveToRootAreaEntityKey, so this page's browser reads and writes one stored root-area value.
    /// </summary>
    private const string LastRootAreaEntityKey = "IncidentFilter";
    private readonly IValueSelectionService _valueSelectionService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;
    private readonly IMCPersistentSettings _mcPersistentSettings;
    private readonly ILogger _logger;
    /// <summary>
    /// Starts from the advanced setting's default and is replaced in the constructor when the role
    /// defines its own value. At the location picker it is ANDed with the persisted user flag, so
    /// offline entities appear only when both are true.
    /// </summary>
    private readonly bool CanShowOfflineEntities = AdvancedSettingDefinitions.CanShowOfflineEntities.DefaultValue;

    /// <summary>
    /// Set only when InitializeAsync receives IncidentFilterParameters. Done and Cancel complete
    /// it, and whoever navigated here awaits its task to get the result.
    /// </summary>
    private TaskCompletionSource<IncidentFilterResults>? _taskCompletion;
    private readonly IIncidentTypeApiService _typeService;
    private readonly IIncidentStateService _incidentStateService;
    private readonly IIncidentPriorityService _incidentPriorityService;
    /// <summary>
    /// Kept as a separate reference from IncidentFilterData so Cancel can return the filter exactly
    /// as it was passed in, ignoring edits made on the page.
    /// </summary>
    private IncidentFilterData? _initialFilterData;

    private IncidentFilterData _incidentFilterData = new();

    /// <summary>
    /// The current filter data.
    /// </summary>
    public IncidentFilterData IncidentFilterData
    {
        get => _incidentFilterData;
        set => SetProperty(ref _incidentFilterData, value);
    }

    private ISet<IncidentType>? _availableIncidentTypes;

    /// <summary>
    /// The available incident types.
    /// </summary>
    public ISet<IncidentType>? AvailableIncidentTypes
    {
        get => _availableIncidentTypes;
        set => SetProperty(ref _availableIncidentTypes, value);
    }

    private ISet<State>? _availableStates;

    /// <summary>
    /// The list of available states to filter by.
    /// </summary>
    public ISet<State>? AvailableStates
    {
        get => _availableStates;

        set => SetProperty(ref _availableStates, value);
    }

    private ISet<Priority>? _availablePriorities;

    /// <summary>
    /// The available incident priorities.
    /// </summary>
    public ISet<Priority>? AvailablePriorities
    {
        get => _availablePriorities;
        set => SetProperty(ref _availablePriorities, value);
    }

    /// <summary>
    /// The number of available incident types.
    /// </summary>
    public int AvailableTypesFilterCount => _availableIncidentTypes == null ? 0 : _availableIncidentTypes.Count;

    /// <summary>
    /// The number of available incident priorities.
    /// </summary>
    public int AvailablePrioritiesFilterCount => _availablePriorities == null ? 0 : _availablePriorities.Count;

    /// <summary>
    /// The number of available incident states.
    /// </summary>
    public int AvailableStatesFilterCount => _availableStates == null ? 0 : _availableStates.Count;

    private ISet<IUserEntity>? _availableUsers;

    /// <summary>
    /// The available user entities.
    /// </summary>
    public ISet<IUserEntity>? AvailableUsers
    {
        get => _availableUsers;
        set => SetProperty(ref _availableUsers, value);
    }

    private string? _selectedLocation;

    /// <summary>
    /// The selected location.
    /// </summary>
    public string? SelectedLocation
    {
        get => _selectedLocation;
        private set => SetProperty(ref _selectedLocation, value);
    }

    /// <summary>
    /// Cancels filter editing without filtering incidents.
    /// </summary>
    public IActionCommand CancelCommand { get; }

    /// <summary>
    /// Completes filtering by clicking done button.
    /// </summary>
    public IActionCommand DoneCommand { get; }

    /// <summary>
    /// Reset filter data to default.
    /// </summary>
    public IActionCommand ResetDefaultCommand { get; }

    /// <summary>
    /// Select types command.
    /// </summary>
    public IAsyncCommand SelectTypesCommand { get; }

    /// <summary>
    /// Select states command.
    /// </summary>
    public IAsyncCommand SelectStatesCommand { get; }

    /// <summary>
    /// Select locations command.
    /// </summary>
    public IAsyncCommand SelectLocationsCommand { get; }

    /// <summary>
    /// Select priorities command.
    /// </summary>
    public IAsyncCommand SelectPrioritiesCommand { get; }

    /// <summary>
    /// Select owners command.
    /// </summary>
    public IAsyncCommand SelectOwnersCommand { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="IncidentFilterPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="valueSelectionService">The value selection service.</param>
    /// <param name="workspaceSecurityCenterClient">The workspace security center client.</param>
    /// <param name="incidentStateService">The incident state service.</param>
    /// <param name="typeService">The incident type service.</param>
    /// <param name="incidentPriorityService">The incident priority service.</param>
    /// <param name="allowedEntityTypeService">Allowed entity type service</param>
    /// <param name="mcPersistentSettings">MC persistent settings</param>
    /// <param name="roleAdvancedSettingsService">The role advanced settings service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="commandBuilder">The command builder.</param>
    public IncidentFilterPageViewModel(
        INavigationService navigationService,
        IValueSelectionService valueSelectionService,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IIncidentStateService incidentStateService,
        IIncidentTypeApiService typeService,
        IIncidentPriorityService incidentPriorityService,
        IAllowedEntityTypeService allowedEntityTypeService,
        IMCPersistentSettings mcPersistentSettings,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        ILogger<IncidentFilterPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _valueSelectionService = valueSelectionService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _incidentStateService = incidentStateService;
        _typeService = typeService;
        _incidentPriorityService = incidentPriorityService;
        _allowedEntityTypeService = allowedEntityTypeService;
        _mcPersistentSettings = mcPersistentSettings;

        _logger = logger;

        // Done and Cancel are enabled only while IsBusy is false; both set IsBusy during
        // completion, so neither can run while a result is being set.
        CancelCommand = commandBuilder.Build(
            OnCancelCommandExecute,
            () => !IsBusy);

        DoneCommand = commandBuilder.Build(
            OnDoneCommandExecute,
            () => !IsBusy);

        // Reset has no busy guard and stays enabled at all times.
        ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute);
        SelectTypesCommand = CreateCommand(OnTypesSelectedCommandExecutedAsync);
        SelectStatesCommand = CreateCommand(OnStatesSelectedCommandExecutedAsync);
        SelectLocationsCommand = CreateCommand(OnLocationsSelectedCommandExecutedAsync);
        SelectPrioritiesCommand = CreateCommand(OnPrioritiesSelectedCommandExecutedAsync);
        SelectOwnersCommand = CreateCommand(OnOwnersSelectedCommandExecutedAsync);

        // When the role has no value for this setting, TryGetValue returns false and the default
        // from the field initializer stays in place.
        if (roleAdvancedSettingsService.TryGetValue<bool>(AdvancedSettingDefinitions.CanShowOfflineEntities.Name, out var roleCanShowOfflineEntities))
        {
            CanShowOfflineEntities = roleCanShowOfflineEntities;
        }
    }

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // The four sources are awaited one after another, so the page shows its choices only after
        // every load has finished.
        AvailableUsers = await GetAllUsersAsync();
        AvailablePriorities = (await _incidentPriorityService.GetPriorities()).ToHashSet();
        AvailableIncidentTypes = (await _typeService.GetAllIncidentTypesAsync()).ToHashSet();

        // Only states that are not "Closed"
        AvailableStates = (await _incidentStateService.GetStatesAsync(state => state.Id != StateGuids.Closed)).ToHashSet();

        // With any other parameter type, _initialFilterData stays null and the page starts from a
        // new, empty IncidentFilterData.
        if (parameters is IncidentFilterParameters pageParameters)
        {
            _initialFilterData = pageParameters.InitialFilterData;
            _taskCompletion = pageParameters.TaskCompletion;
        }

        if (_initialFilterData is not null)
        {
            // The initial data is passed to Copy on the existing IncidentFilterData instance
            // instead of being assigned, so _initialFilterData remains a distinct reference for
            // Cancel.
            IncidentFilterData.Copy(_initialFilterData);
            // Called after the copy so the location label reflects the initial LocationIds; for
            // example, a filter with one location shows that entity's name.
            await UpdateSelectedLocationAsync();
        }
    }

    private void OnCancelCommandExecute()
    {
        IsBusy = true;

        try
        {
            // Completes with the untouched initial filter, discarding all edits. TrySetResult
            // returns false instead of throwing if the task is already completed, so only the
            // first of Done or Cancel decides the result.
            _taskCompletion!.TrySetResult(new IncidentFilterResults(_initialFilterData!));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnDoneCommandExecute()
    {
        IsBusy = true;

        try
        {
            // Completes with the live IncidentFilterData object that this page edited, not a
            // separate snapshot of it.
            _taskCompletion!.TrySetResult(new IncidentFilterResults(IncidentFilterData));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error has occurred while navigating back from filter page");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void OnResetDefaultCommandExecute()
    {
        // Replaces the whole object through the property setter so bindings see a new filter, and
        // clears the location label to match.
        IncidentFilterData = new IncidentFilterData();
        SelectedLocation = string.Empty;
    }

    private async Task OnOwnersSelectedCommandExecutedAsync()
    {
        // AvailableUsers is null until GetAllUsersAsync has returned a result, and then no user is
        // offered. The selection is offered by user Id, and the converter maps each Id back to a
        // name.
        var availableUserIds = AvailableUsers?.Select(user => user.Id).ToHashSet() ?? new HashSet<Guid>();

        // Choices and initial selection are Guids; the converter receives the full user set so it
        // can show names. The callback replaces OwnerIds with a new set built from the returned
        // Ids.
        await _valueSelectionService.Title(ResourcesProvider.GetString("STE_LABEL_USERS"))
                                    .WithSelectionMode(SelectionModeFlags.Multiple)
                                    .WithValueSelectionFactory<Guid>(builder => builder
                                        .UseDisplayNameConverter(new UserEntityToNameConverter
                                        {
                                            AvailableUsers = AvailableUsers
                                        })
                                        .SelectFrom(availableUserIds)
                                        .WithInitialSelection(IncidentFilterData.OwnerIds)
                                    )
                                    .RunWithEnumerableResult(filterResult =>
                                    {
                                        IncidentFilterData.OwnerIds = filterResult.ToHashSet();
                                    });
    }

    private async Task OnPrioritiesSelectedCommandExecutedAsync()
    {
        // The converter gets the same priority set the picker chooses from, so it can map each
        // offered Priority to its display name. The returned priorities replace the previous set.
        await _valueSelectionService.Title(ResourcesProvider.GetString("STE_LABEL_PRIORITIES"))
                                    .WithSelectionMode(SelectionModeFlags.Multiple)
                                    .WithValueSelectionFactory<Priority>(builder => builder
                                        .UseDisplayNameConverter(new IncidentPriorityToNameConverter
                                        {
                                            AvailablePriorities = _availablePriorities
                                        })
                                        .SelectFrom(_availablePriorities)
                                        .WithInitialSelection(IncidentFilterData.Priorities)
                                    )
                                    .RunWithEnumerableResult(filterResult =>
                                    {
                                        IncidentFilterData.Priorities = filterResult.ToHashSet();
                                    });
    }

    private async Task OnLocationsSelectedCommandExecutedAsync()
    {
        // Entity types this filter may browse, taken from the Mission Control filter template;
        // they serve as the defaults and as the multi-selectable types.
        var availableEntityTypes = new HashSet<string>(_allowedEntityTypeService.RetrieveFrom(EntityTypeTemplateHelper.MissionControlFilterEntityTypeTemplate));
        var entityTypes = _mcPersistentSettings.IncidentFilterAllowedEntityTypes;
        // A null or empty persisted selection falls back to all template types. For example, if
        // the template yields three types and the setting holds an empty set, all three start out
        // selected.
        if (_mcPersistentSettings.IncidentFilterAllowedEntityTypes == null || !_mcPersistentSettings.IncidentFilterAllowedEntityTypes.Any())
        {
            entityTypes = availableEntityTypes.ToHashSet();
        }
        var locationParameters = new EntityBrowserSelectionParameters
        {
            SelectionMode = SelectionModeEnum.MultiSelection,
            AllowedSelection = AllowedSelectionEnum.AllowAll,
            PageTitle = ResourcesProvider.GetString("STR_LOCATIONS"),
            ShowOfflineEntities = _mcPersistentSettings.IncidentFilterShowOfflineEntities && CanShowOfflineEntities,
            SelectedEntityTypes = entityTypes,
            DefaultEntityTypes = availableEntityTypes,
            MultiSelectableEntityTypes = availableEntityTypes,
            InitialSelection = IncidentFilterData.LocationIds,
            StartFromRootAreaEntityKey = LastRootAreaEntityKey,
            SaveToRootAreaEntityKey = LastRootAreaEntityKey
        };

        // Waits until the entity browser page returns; a null Result leaves the filter and
        // settings as they were.
        var results = await NavigationService.NavigateAsyncWithResult<EntityBrowserSelectionResults>(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, locationParameters);
        var locationDatas = results.Result;

        if (locationDatas is not null)
        {
            // Persisted entity types are overwritten only when the browser reports a type filter,
            // while the offline flag is stored on every non-null result.
            if (locationDatas.FilterSelectedEntityType is not null)
            {
                _mcPersistentSettings.IncidentFilterAllowedEntityTypes = locationDatas.FilterSelectedEntityType;
            }
            // Stored into the same setting the browser was opened with.
            _mcPersistentSettings.IncidentFilterShowOfflineEntities = locationDatas.FilterShowOfflineEntities;

            // A null entity list leaves LocationIds and the label unchanged; an empty list clears
            // LocationIds and so empties the label.
            if (locationDatas.Entities is not null)
            {
                // Only entity Ids are kept, and the set drops any duplicates before the label is
                // recomputed.
                IncidentFilterData.LocationIds = locationDatas.Entities.Select(entity => entity.Id).ToHashSet();
                await UpdateSelectedLocationAsync();
            }
        }
    }

    private async Task UpdateSelectedLocationAsync()
    {
        // A name is shown only for exactly one location: with 0 or 3 Ids the label is empty,
        // because several locations have no single name.
        if (IncidentFilterData.LocationIds.Count == 1)
        {
            var entityId = IncidentFilterData.LocationIds.First();
            // If the entity lookup returns null, the label falls back to an empty string instead
            // of null.
            var entity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(entityId);
            SelectedLocation = entity?.Name ?? string.Empty;
        }
        else
        {
            SelectedLocation = string.Empty;
        }
    }

    /// <summary>
    /// Offered states come from _availableStates, which excludes Closed, so a Closed state cannot
    /// be picked here.
    /// </summary>
    private async Task OnStatesSelectedCommandExecutedAsync()
    {
        await _valueSelectionService.Title(ResourcesProvider.GetString("STE_LABEL_STATES"))
                                    .WithSelectionMode(SelectionModeFlags.Multiple)
                                    .WithValueSelectionFactory<State>(builder => builder
                                        .UseDisplayNameConverter(new IncidentStateToNameConverter
                                        {
                                            AvailableStates = _availableStates
                                        })
                                        .SelectFrom(_availableStates)
                                        .WithInitialSelection(IncidentFilterData.States)
                                    )
                                    .RunWithEnumerableResult(filterResult =>
                                    {
                                        // The returned states replace the previous selection as a
                                        // new set.
                                        IncidentFilterData.States = filterResult.ToHashSet();
                                    });
    }

    private async Task OnTypesSelectedCommandExecutedAsync()
    {
        // The converter gets the same type set the picker chooses from, so each offered
        // IncidentType can be shown by name.
        await _valueSelectionService.Title(ResourcesProvider.GetString("STE_LABEL_TYPES"))
                                    .WithSelectionMode(SelectionModeFlags.Multiple)
                                    .WithValueSelectionFactory<IncidentType>(builder => builder
                                        .UseDisplayNameConverter(new IncidentTypeToNameConverter
                                        {
                                            AvailableTypes = _availableIncidentTypes
                                        })
                                        .SelectFrom(_availableIncidentTypes)
                                        .WithInitialSelection(IncidentFilterData.Types)
                                    )
                                    .RunWithEnumerableResult(filterResult =>
                                    {
                                        IncidentFilterData.Types = filterResult.ToHashSet();
                                    });
    }

    /// <summary>
    /// Queries the Users entity type and requests only FirstName and LastName, the fields the owner
    /// picker needs to show names.
    /// </summary>
    private async Task<ISet<IUserEntity>?> GetAllUsersAsync()
    {
        var entityQuery = new EntityQuery();
        var entityTypes = new List<string> { "Users" };
        entityQuery.EntityTypes.AddRange(entityTypes);
        entityQuery.Fields.AddRange(new List<string> { "FirstName", "LastName" });
        var result = await _workspaceSecurityCenterClient.GetEntitiesAsync<IUserEntity>(entityQuery);
        // A null query result passes through as null, leaving AvailableUsers null; otherwise the
        // users are gathered into a set.
        return result?.ToHashSet();
    }
}
