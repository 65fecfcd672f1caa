/*
 * Edits an alarm filter on a page opened with a TaskCompletionSource, and hands the result back
 * through that source. InitializeAsync copies the incoming filter into _initialFilter and the
 * page's fields. The select command navigates to the entity browser and passes the chosen ids and
 * entities to SetSelectedAlarmsAsync. That method keeps the distinct ids and builds the display
 * text, reading names from the server when the picked entities don't supply one per id. Done
 * completes the task with a fresh copy of the page's state, and cancel with a copy of the initial
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// The filter of the alarm list: which alarms are listed (all when none is picked) and whether
/// only active instances are. Apply gives the filter back, cancel the one the page opened with.
/// </summary>
public sealed class AlarmReportFilterPageViewModel : PageViewModelBase
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly ILogger<AlarmReportFilterPageViewModel> _logger;
    /// <summary>
    /// Set only when the page is opened with AlarmReportFilterParameters; while it is null, done
    /// and cancel do nothing.
    /// </summary>
    private TaskCompletionSource<AlarmFilter> _taskCompletion;
    /// <summary>
    /// Starts as a default filter, so cancel and InitializeAsync have a filter even when no
    /// parameters came.
    /// </summary>
    private AlarmFilter _initialFilter = new();
    private List<Guid> _selectedAlarms = new();
    private bool _showActiveOnly;
    private string _selectedAlarmsText;

    public AlarmReportFilterPageViewModel(INavigationService navigationService,
                                          ICommandBuilder commandBuilder,
                                          IWorkspaceSecurityCenterClient scClient,
                                          ILogger<AlarmReportFilterPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _scClient = scClient;
        _logger = logger;

        // A clone, so the caller gets its own copy; TrySetResult ignores any completion after the
        // first, so a second tap changes nothing.
        CancelCommand = commandBuilder.Build(() => _taskCompletion?.TrySetResult(_initialFilter.Clone()));
        DoneCommand = commandBuilder.Build(() => _taskCompletion?.TrySetResult(CurrentFilter));
        ResetDefaultCommand = commandBuilder.Build(OnResetDefaultCommandExecuteAsync);
        // Prevents a second navigation to the entity browser while one is still open.
        SelectAlarmsCommand = commandBuilder.ThatPreventsMultipleExecutions().Build(OnSelectAlarmsCommandExecuteAsync);
        SelectedAlarmsText = ResourcesProvider.GetString("STR_ALL");
    }

    public IActionCommand CancelCommand { get; }

    public IActionCommand DoneCommand { get; }

    public IAsyncCommand ResetDefaultCommand { get; }

    public IAsyncCommand SelectAlarmsCommand { get; }

    public bool ShowActiveOnly
    {
        get => _showActiveOnly;
        set => SetProperty(ref _showActiveOnly, value);
    }

    /// <summary>
    /// Gets the names of the alarms picked, or "All" when none is.
    /// </summary>
    public string SelectedAlarmsText
    {
        get => _selectedAlarmsText;
        private set => SetProperty(ref _selectedAlarmsText, value);
    }

    /// <summary>
    /// Gets the filter as the page shows it.
    /// </summary>
    internal AlarmFilter CurrentFilter => new() { SelectedAlarms = _selectedAlarms.ToList(), ShowActiveOnly = ShowActiveOnly };

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        if (parameters is AlarmReportFilterParameters filterParameters)
        {
            _taskCompletion = filterParameters.TaskCompletion;
            // A copy, so edits on this page leave the caller's filter untouched; a null initial
            // value becomes the default filter.
            _initialFilter = filterParameters.InitialValue?.Clone() ?? new AlarmFilter();
        }

        ShowActiveOnly = _initialFilter.ShowActiveOnly;
        // No entities are passed here, so the names are read from the server.
        await SetSelectedAlarmsAsync(_initialFilter.SelectedAlarms);
    }

    /// <summary>
    /// Back to every alarm, active instances only.
    /// </summary>
    private async Task OnResetDefaultCommandExecuteAsync()
    {
        ShowActiveOnly = true;
        await SetSelectedAlarmsAsync(new List<Guid>());
    }

    private async Task OnSelectAlarmsCommandExecuteAsync()
    {
        try
        {
            // The one type is offered, preselected and multi-selectable, so only alarms can be
            // picked.
            var types = new HashSet<string> { "Alarms" };
            var parameters = new EntityBrowserSelectionParameters
            {
                DefaultEntityTypes = types,
                MultiSelectableEntityTypes = types,
                SelectedEntityTypes = types,
                InitialSelection = _selectedAlarms.ToHashSet(),
                PageTitle = ResourcesProvider.GetString("Str_Alarms"),
            };

            var result = await NavigationService.NavigateAsyncWithResult(Lantedor.Mobile.Windows.Controls.Pages.Pages.EntityBrowserSelection.Id, parameters);
            var entities = result?.Result?.Entities;
            // Anything but a successful result with entities, such as backing out of the browser,
            // keeps the current selection.
            if (result?.Success == true && entities != null)
            {
                // Entities that are not alarms are dropped; their names are handed on so the
                // server is asked only when they don't cover every id.
                await SetSelectedAlarmsAsync(entities.OfType<IAlarmEntity>().Select(alarm => alarm.Id).ToList(), entities.OfType<IAlarmEntity>().ToList());
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error has occurred while picking alarms");
        }
    }

    private async Task SetSelectedAlarmsAsync(List<Guid> alarmIds, IList<IAlarmEntity> known = null)
    {
        // Duplicates are removed: ids [A, A, B] keep two entries, so the count later compared with
        // the names is 2.
        _selectedAlarms = alarmIds?.Distinct().ToList() ?? new List<Guid>();
        if (_selectedAlarms.Count == 0)
        {
            SelectedAlarmsText = ResourcesProvider.GetString("STR_ALL");
            return;
        }

        var names = known?.Select(alarm => alarm.Name).ToList();
        // Names are fetched when none came with the ids or their count differs, e.g. three ids
        // with two entities.
        if (names == null || names.Count != _selectedAlarms.Count)
        {
            try
            {
                // Entities the server returns as null are dropped, so a missing alarm leaves the
                // name count short and the text falls back to a count.
                names = (await _scClient.GetEntitiesAsync<IAlarmEntity>(_selectedAlarms, "Name"))
                    .Where(alarm => alarm != null)
                    .Select(alarm => alarm.Name)
                    .ToList();
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "The names of the alarms could not be read");
                // An empty list makes FormatSelection show the count instead of names.
                names = new List<string>();
            }
        }

        SelectedAlarmsText = FormatSelection(names, _selectedAlarms.Count);
    }

    /// <summary>
    /// The names of the alarms picked, in order; their count when some name is unknown.
    /// </summary>
    internal static string FormatSelection(IList<string> names, int count)
    {
        if (count == 0)
        {
            return ResourcesProvider.GetString("STR_ALL");
        }

        // Names are sorted case-insensitively in the current culture, not kept in pick order; e.g.
        // 3 ids with 2 names give the "selected" text formatted with 3.
        return names != null && names.Count == count
            ? string.Join(", ", names.OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase))
            : string.Format(ResourcesProvider.GetString("STR_X_SELECTED"), count);
    }
}
