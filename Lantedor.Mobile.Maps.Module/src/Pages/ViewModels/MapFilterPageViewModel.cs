/*
 * Runs the map's filter page. InitializeAsync takes the supported entity types, the filter in
 * force and the completion source from MapFilterParameters. The selector command lets the user
 * pick types from the supported set, and Done or Cancel completes the source the map awaits.
 * SelectedEntityTypes is the shared state: each assignment rebuilds SelectedEntityTypesText
 * through the SetProperty callback, and Done copies it into the returned EntityFilterData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Resources;

namespace Lantedor.Mobile.Maps.Pages.ViewModels;

/// <summary>
/// Filter page of the map: picks the entity types the map shows among those its providers give,
/// and whether offline users are shown; hands the new filter back to the map, or null when
/// cancelled.
/// </summary>
public sealed class MapFilterPageViewModel : PageViewModelBase
{
    private readonly IValueSelectionService _valueSelectionService;

    /// <summary>
    /// Set only from MapFilterParameters; while it is null, Done and Cancel complete nothing. A
    /// TaskCompletionSource keeps only its first result, so a second tap of Done or Cancel changes
    /// nothing.
    /// </summary>
    private TaskCompletionSource<EntityFilterData> _taskCompletion;

    /// <summary>
    /// Starts empty, so a page opened without MapFilterParameters offers no types, and reset and
    /// the "all" test still have a set to read.
    /// </summary>
    private ISet<string> _supportedEntityTypes = new HashSet<string>();
    private ISet<string> _selectedEntityTypes = new HashSet<string>();
    private string _selectedEntityTypesText;
    private bool _showOfflineUsers;
    private bool _canShowOfflineUsers;

    public ISet<string> SelectedEntityTypes
    {
        get => _selectedEntityTypes;
        // Only assignment goes through SetProperty; adding to or removing from the set in place
        // does not refresh the text.
        set => SetProperty(ref _selectedEntityTypes, value, UpdateEntityTypesText);
    }

    public string SelectedEntityTypesText
    {
        get => _selectedEntityTypesText;
        set => SetProperty(ref _selectedEntityTypesText, value);
    }

    public bool ShowOfflineUsers
    {
        get => _showOfflineUsers;
        set => SetProperty(ref _showOfflineUsers, value);
    }

    public bool CanShowOfflineUsers
    {
        get => _canShowOfflineUsers;
        set => SetProperty(ref _canShowOfflineUsers, value);
    }

    public IActionCommand CancelCommand { get; }
    public IActionCommand DoneCommand { get; }
    public IActionCommand ResetDefaultCommand { get; }
    public IAsyncCommand EntityTypesSelectorCommand { get; }

    public MapFilterPageViewModel(INavigationService navigationService,
        IValueSelectionService valueSelectionService,
        ICommandBuilder commandBuilder) : base(navigationService, commandBuilder)
    {
        _valueSelectionService = valueSelectionService;
        // Cancel, Done and Reset are disabled while the page is busy.
        CancelCommand = CreateCommand(OnCancelCommandExecute, OnCommandCanExecute);
        DoneCommand = CreateCommand(OnDoneCommandExecute, OnCommandCanExecute);
        ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecute, OnCommandCanExecute);
        EntityTypesSelectorCommand = CreateCommand(OnEntityTypesSelectorCommandExecuteAsync);
    }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        if (parameters is MapFilterParameters pageParameters)
        {
            _taskCompletion = pageParameters.TaskCompletion;
            _supportedEntityTypes = pageParameters.SupportedEntityTypes ?? new HashSet<string>();

            // The filter in force keeps only the types the map can still show; none left means
            // all of them.
            var initialFilter = pageParameters.InitialEntityFilter;
            // For example, supported {Camera, Door} with a filter of {Door, Zone} keeps {Door}; a
            // filter of {Zone} keeps nothing and falls back to both supported types. ToHashSet
            // gives the page its own set rather than the caller's.
            var selected = initialFilter?.SelectedEntityTypes?.Where(_supportedEntityTypes.Contains).ToHashSet();
            SelectedEntityTypes = selected is { Count: > 0 } ? selected : _supportedEntityTypes.ToHashSet();
            CanShowOfflineUsers = initialFilter?.CanShowOfflineUsers ?? false;
            // The switch can be on only when the filter allows offline users; otherwise it is
            // forced off, whatever the filter held.
            ShowOfflineUsers = CanShowOfflineUsers && (initialFilter?.ShowOfflineUsers ?? false);
        }
    }

    private bool OnCommandCanExecute() => !IsBusy;

    private void OnCancelCommandExecute()
    {
        // Null tells the map the filter was left unchanged.
        _taskCompletion?.TrySetResult(null);
    }

    private void OnDoneCommandExecute()
    {
        // The types are copied into a new set, so later edits of the page's selection leave the
        // returned filter unchanged; a null selection gives an empty set.
        _taskCompletion?.TrySetResult(new EntityFilterData
        {
            SelectedEntityTypes = new HashSet<string>(SelectedEntityTypes ?? Enumerable.Empty<string>()),
            ShowOfflineUsers = ShowOfflineUsers,
            CanShowOfflineUsers = CanShowOfflineUsers
        });
    }

    private void OnResetDefaultCommandExecute()
    {
        // A fresh copy, so later edits of the selection leave _supportedEntityTypes unchanged.
        SelectedEntityTypes = _supportedEntityTypes.ToHashSet();
        ShowOfflineUsers = false;
    }

    private async Task OnEntityTypesSelectorCommandExecuteAsync()
    {
        // Opens a multiple choice among the supported types, shown by display name and starting
        // from the current selection; the chosen values replace SelectedEntityTypes as a new set.
        await _valueSelectionService
            .Title(ResourcesProvider.GetString("STR_ENTITY_TYPES", false))
            .WithSelectionMode(SelectionModeFlags.Multiple)
            .WithValueSelectionFactory<string>(builder => builder.UseDisplayNameConverter(new EntityTypeToStringConverter())
                                                                .SelectFrom(_supportedEntityTypes)
                                                                .WithInitialSelection(SelectedEntityTypes))
            .RunWithEnumerableResult(entityTypesResult =>
            {
                SelectedEntityTypes = entityTypesResult.ToHashSet();
                UpdateEntityTypesText();
            });
    }

    private void UpdateEntityTypesText()
    {
        // No type, or every type the map can show, reads as "all"; one type shows its name, more
        // a count.
        if (SelectedEntityTypes is not { Count: > 0 } || _supportedEntityTypes.All(SelectedEntityTypes.Contains))
        {
            // For example, with supported {A, B, C}, either {A, B, C} or an empty set shows "all",
            // {A} shows A's friendly name, and {A, B} shows the count 2. An empty supported set
            // also reads as "all", because All is true when there are no items.
            SelectedEntityTypesText = ResourcesProvider.GetString("STR_ALL", false);
        }
        else if (SelectedEntityTypes.Count == 1)
        {
            SelectedEntityTypesText = EntityTypesHelper.GetFriendlyName(SelectedEntityTypes.First());
        }
        else
        {
            SelectedEntityTypesText = string.Format(ResourcesProvider.GetString("STR_X_SELECTED", false), SelectedEntityTypes.Count);
        }
    }
}
