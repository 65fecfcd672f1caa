/*
 * Lists alarm instances from the alarm service and keeps the list current. The user can show one
 * instance in the drawer or pick several for acknowledgement. InitializeAsync reads the
 * acknowledge privilege, rebuilds the filter from persistent settings and session data, and
 * applies optional navigation parameters. It then subscribes to the service's triggered and
 * acknowledged events and loads the list. RefreshAsync is the path that rebuilds _results,
 * carrying the drawer selection and acknowledgement picks over by instance id. Acknowledging sets
 * IsAcknowledgingAlarms, which disables the filter and acknowledge commands and suppresses event
 * reloads until EndAcknowledgementAsync leaves multi-select mode and reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Pages.ViewModels;

/// <summary>
/// The alarm list: the instances of the alarms the filter names (all by default), active ones
/// only unless the filter says otherwise. Tapping an instance shows it in the drawer; in
/// multi-select mode tapping picks it for acknowledgement.
/// </summary>
[PrivilegeUsage(new[] { ViewAlarmsPrivilege, AcknowledgeAlarmsPrivilege })]
public sealed class AlarmReportPageViewModel : PageViewModelBase
{
    internal const string ViewAlarmsPrivilege = "{d72f6995-548c-4c38-a4fa-0fddd2a7674d}";
    internal const string AcknowledgeAlarmsPrivilege = "{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}";

    /// <summary>
    /// Id under which the alarms the filter names are kept until sign-out.
    /// </summary>
    internal static readonly Guid SelectedAlarmsFilterId = new("{A0C4B1E7-52D3-4F86-9E2A-7B1D3C5E8F90}");

    private readonly IAlarmService _alarmService;
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IGeneralPersistentSettings _generalPersistentSettings;
    private readonly ISessionData _sessionData;
    private readonly IPageDialogService _pageDialogService;
    private readonly IToastMessageService _toastService;
    private readonly IThreadService _threadService;
    private readonly ILogger<AlarmReportPageViewModel> _logger;
    // One instance, bound as Results, for the page's lifetime; RefreshAsync swaps its content with
    // ReplaceRange on the main thread.
    private readonly Lantedor.Mobile.Windows.Controls.Data.ObservableRangeCollection<AlarmItem> _results = new();

    private AlarmFilter _filter = new();
    private IDrawerViewModel _drawer;
    // The item shown in the drawer, kept so SelectAsync can clear its IsSelected flag and
    // RefreshAsync can re-mark it by instance id.
    private AlarmItem _selectedItem;
    private Guid _selectedAlarmId = Guid.Empty;
    private string _header;
    private string _headerPrefix;
    private bool _isRefreshing;
    private bool _isMultiSelectMode;
    private bool _isAcknowledgingAlarms;
    private bool _tooManyResults;
    private bool _directNavigation;
    // True until UpdateIsRecipientAsync learns otherwise, and kept when that query fails.
    private bool _isRecipient = true;
    private bool _canAcknowledgeAlarms;
    // Stops the handlers from being attached twice, which would reload the list twice per event.
    private bool _isSubscribed;

    public AlarmReportPageViewModel(INavigationService navigationService,
                                    ICommandBuilder commandBuilder,
                                    IAlarmService alarmService,
                                    IWorkspaceSecurityCenterClient scClient,
                                    IUserIdentityClaimsService userIdentityClaimsService,
                                    IGeneralPersistentSettings generalPersistentSettings,
                                    ISessionData sessionData,
                                    IPageDialogService pageDialogService,
                                    IToastMessageService toastService,
                                    IThreadService threadService,
                                    ILogger<AlarmReportPageViewModel> logger)
        : base(navigationService, commandBuilder)
    {
        _alarmService = alarmService;
        _scClient = scClient;
        _userIdentityClaimsService = userIdentityClaimsService;
        _generalPersistentSettings = generalPersistentSettings;
        _sessionData = sessionData;
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _threadService = threadService;
        _logger = logger;

        // RefreshAsync also clears IsRefreshing in its finally block; this action clears it once
        // the command ends.
        RefreshCommand = commandBuilder
            .WithPostExecutionAction(() => IsRefreshing = false)
            .Build(RefreshAsync);
        // Disabled while acknowledging; ThatObservesProperty re-evaluates the condition when
        // IsAcknowledgingAlarms changes.
        FilterCommand = commandBuilder
            .ThatObservesProperty(() => IsAcknowledgingAlarms)
            .Build(OnFilterCommandExecuteAsync, () => !IsAcknowledgingAlarms);
        ToggleMultiSelectCommand = commandBuilder.Build(() => IsMultiSelectMode = !IsMultiSelectMode);
        SelectCommand = commandBuilder.Build<AlarmItem>(OnSelectCommandExecuteAsync);
        // Started without awaiting, so the command returns at once; FireAndForgetSafe gets the
        // logger for failures.
        AcknowledgeSelectionCommand = commandBuilder
            .ThatObservesProperty(() => IsAcknowledgingAlarms)
            .Build(() => AcknowledgeSelectionAsync().FireAndForgetSafe(_logger), () => !IsAcknowledgingAlarms);
        AckAllCommand = commandBuilder
            .ThatObservesProperty(() => IsAcknowledgingAlarms)
            .Build(() => AcknowledgeAllAsync().FireAndForgetSafe(_logger), () => !IsAcknowledgingAlarms);
        DoneCommand = commandBuilder.Build(() => NavigationService.GoBackAsync().FireAndForgetSafe(_logger));

        // Raising SelectedItems on each add, remove or clear lets bindings that read from the
        // collection, such as its count, update.
        SelectedItems.CollectionChanged += (_, _) => RaisePropertyChanged(nameof(SelectedItems));
    }

    #region Properties

    public IAsyncCommand RefreshCommand { get; }

    public IAsyncCommand FilterCommand { get; }

    public IActionCommand ToggleMultiSelectCommand { get; }

    public IAsyncCommand<AlarmItem> SelectCommand { get; }

    public IActionCommand AcknowledgeSelectionCommand { get; }

    public IActionCommand AckAllCommand { get; }

    public IActionCommand DoneCommand { get; }

    /// <summary>
    /// Gets the listed instances. The list itself never changes; its content is replaced.
    /// </summary>
    public IList Results => _results;

    /// <summary>
    /// Gets the instances picked for acknowledgement.
    /// </summary>
    public ObservableCollection<AlarmItem> SelectedItems { get; } = new();

    /// <summary>
    /// Gets or sets the drawer of the page, given by the page when it is built.
    /// </summary>
    public IDrawerViewModel Drawer
    {
        get => _drawer;
        set => SetProperty(ref _drawer, value);
    }

    /// <summary>
    /// Gets the alarm whose instances alone are listed; empty when the list follows the filter.
    /// </summary>
    public Guid SelectedAlarmId
    {
        get => _selectedAlarmId;
        private set => SetProperty(ref _selectedAlarmId, value);
    }

    public string Header
    {
        get => _header;
        set => SetProperty(ref _header, value);
    }

    public string HeaderPrefix
    {
        get => _headerPrefix;
        set => SetProperty(ref _headerPrefix, value);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public bool IsMultiSelectMode
    {
        get => _isMultiSelectMode;
        set => SetProperty(ref _isMultiSelectMode, value, OnMultiSelectModeChanged);
    }

    public bool IsAcknowledgingAlarms
    {
        get => _isAcknowledgingAlarms;
        set => SetProperty(ref _isAcknowledgingAlarms, value);
    }

    public bool TooManyResults
    {
        get => _tooManyResults;
        set => SetProperty(ref _tooManyResults, value);
    }

    public bool DirectNavigation
    {
        get => _directNavigation;
        set => SetProperty(ref _directNavigation, value);
    }

    /// <summary>
    /// Gets a value indicating whether the user receives alarms at all.
    /// </summary>
    public bool IsRecipient
    {
        get => _isRecipient;
        private set => SetProperty(ref _isRecipient, value);
    }

    public bool CanAcknowledgeAlarms
    {
        get => _canAcknowledgeAlarms;
        private set => SetProperty(ref _canAcknowledgeAlarms, value);
    }

    /// <summary>
    /// Gets the filter the list follows.
    /// </summary>
    internal AlarmFilter Filter => _filter;

    #endregion

    #region Navigation

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Read before the first RefreshAsync, because AlarmItem fixes CanAcknowledge when it is
        // built.
        CanAcknowledgeAlarms = _userIdentityClaimsService.HasPrivilege(AcknowledgeAlarmsPrivilege);
        // Active-only comes from persistent settings and the picked alarms from session data; a
        // null loaded list becomes empty, so RefreshAsync never passes null.
        _filter = new AlarmFilter
        {
            ShowActiveOnly = _generalPersistentSettings.ShowActiveAlarmsOnly,
            SelectedAlarms = _sessionData.Load(SelectedAlarmsFilterId, new List<Guid>()) ?? new List<Guid>(),
        };

        var instanceId = 0;
        if (parameters is AlarmReportParameters alarmParameters)
        {
            DirectNavigation = alarmParameters.DirectNavigation;
            instanceId = alarmParameters.InstanceId;
            // An empty alarm id leaves the list to the filter; a set one narrows the list to that
            // alarm and titles the page with its name.
            if (alarmParameters.AlarmId != Guid.Empty)
            {
                SelectedAlarmId = alarmParameters.AlarmId;
                HeaderPrefix = ResourcesProvider.GetString("STE_LABEL_INSTANCES_OF") + " ";
                Header = alarmParameters.AlarmName;
            }
        }

        // Subscribed before the first load, so changes that arrive while the load runs cause
        // another reload.
        Subscribe();
        await RefreshAsync();
        await UpdateIsRecipientAsync();

        // Runs after the load, so an instance already listed is reused rather than inserted again.
        if (instanceId != 0)
        {
            await ShowInstanceAsync(instanceId);
        }
    }

    public override bool OnAndroidBackButtonPressed()
    {
        // Back first leaves multi-select mode, then goes to the drawer; returning false leaves it
        // to default handling.
        if (IsMultiSelectMode)
        {
            IsMultiSelectMode = false;
            return true;
        }

        return Drawer?.OnAndroidBackButtonPressed() ?? false;
    }

    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Removing the handlers stops the alarm service from calling into a destroyed page
            // model.
            Unsubscribe();
        }

        base.Destroy(destroying);
    }

    #endregion

    /// <summary>
    /// Shows <paramref name="instanceId"/> in the drawer, adding it to the list when it isn't
    /// listed (an instance opened from a notification may be filtered out).
    /// </summary>
    public async Task ShowInstanceAsync(int instanceId)
    {
        var item = _results.FirstOrDefault(result => result.InstanceId == instanceId);
        // An instance missing from the list is fetched and inserted at the top on the main thread,
        // where the bound collection is changed.
        if (item == null)
        {
            var instance = await _alarmService.GetAlarmInstance(instanceId);
            // An unknown instance only shows a toast naming its id; the drawer is left as it was.
            if (instance == null)
            {
                _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_ALARM_TRIGGERED"), instanceId));
                return;
            }

            item = new AlarmItem(instance, CanAcknowledgeAlarms);
            await _threadService.InvokeOnMainThreadAsync(() => _results.Insert(0, item));
        }

        await SelectAsync(item);
    }

    /// <summary>
    /// Reloads the list from the server.
    /// </summary>
    internal async Task RefreshAsync()
    {
        try
        {
            // A fixed alarm id from navigation overrides the filter's alarm list.
            var alarmIds = SelectedAlarmId != Guid.Empty ? new List<Guid> { SelectedAlarmId } : _filter.SelectedAlarms;
            var instances = await _alarmService.QueryAlarmsAsync(alarmIds, _filter.ShowActiveOnly);
            // At most MaxResultShown items are built, while the full count still decides
            // TooManyResults; e.g. 250 instances with a limit of 200 list 200 and set it.
            var items = instances
                .Take(_alarmService.MaxResultShown)
                .Select(instance => new AlarmItem(instance, CanAcknowledgeAlarms))
                .ToList();

            // Selections are remembered by instance id because the refreshed items are new
            // objects.
            var selectedId = _selectedItem?.InstanceId;
            var multiSelected = SelectedItems.Select(selected => selected.InstanceId).ToHashSet();
            await _threadService.InvokeOnMainThreadAsync(() =>
            {
                foreach (var item in items)
                {
                    item.IsSelected = item.InstanceId == selectedId;
                    // A pick survives only if the new item can still be acknowledged, so an
                    // instance acknowledged elsewhere drops out of SelectedItems.
                    item.IsMultiSelected = multiSelected.Contains(item.InstanceId) && item.CanAcknowledge;
                }

                _results.ReplaceRange(items);
                // If the drawer's instance is no longer listed, _selectedItem becomes null.
                _selectedItem = items.FirstOrDefault(item => item.IsSelected);
                SelectedItems.Clear();
                foreach (var item in items.Where(item => item.IsMultiSelected))
                {
                    SelectedItems.Add(item);
                }

                TooManyResults = instances.Count > _alarmService.MaxResultShown;
                // Raised although the collection object is unchanged, so bindings that read
                // Results again refresh.
                RaisePropertyChanged(nameof(Results));
            });
        }
        catch (Exception exception)
        {
            // On failure the previous list stays as it was.
            _logger.LogError(exception, "The alarms could not be listed");
        }
        finally
        {
            // Runs on every path, so the indicator set by pull-to-refresh or by the filter command
            // is cleared.
            IsRefreshing = false;
        }
    }

    private async Task OnSelectCommandExecuteAsync(AlarmItem item)
    {
        if (item == null)
        {
            return;
        }

        if (IsMultiSelectMode)
        {
            // Instances that can't be acknowledged can't be picked, so the tap does nothing.
            if (!item.CanAcknowledge)
            {
                return;
            }

            item.IsMultiSelected = !item.IsMultiSelected;
            if (item.IsMultiSelected)
            {
                SelectedItems.Add(item);
            }
            else
            {
                SelectedItems.Remove(item);
            }

            return;
        }

        await SelectAsync(item);
    }

    private async Task SelectAsync(AlarmItem item)
    {
        // Only a different previous item is cleared, so tapping the selected item again keeps it
        // selected and sends it to the drawer again.
        if (_selectedItem != null && _selectedItem != item)
        {
            _selectedItem.IsSelected = false;
        }

        _selectedItem = item;
        item.IsSelected = true;
        // Without a drawer yet, the item is only marked selected.
        if (Drawer != null)
        {
            await Drawer.SetRequestedAsync(new List<object> { item.Instance }, AlarmReportPageDescriptor.Id);
        }
    }

    private async Task OnFilterCommandExecuteAsync()
    {
        try
        {
            var parameters = new AlarmReportFilterParameters(_filter.Clone());
            var result = await NavigationService.NavigateAsyncWithResult(Pages.AlarmReportFilter.Id, parameters, true);
            var chosen = result?.Result;
            // Backing out, an empty result or a filter equal to the current one leaves the list
            // untouched, with no reload.
            if (result?.Success != true || chosen == null || chosen.IsSameAs(_filter))
            {
                return;
            }

            // Cloned, so later edits to the returned object can't change the filter in use.
            _filter = chosen.Clone();
            // Active-only is saved in persistent settings and the alarm list in session data,
            // matching where InitializeAsync reads them.
            _generalPersistentSettings.ShowActiveAlarmsOnly = _filter.ShowActiveOnly;
            _sessionData.Save(SelectedAlarmsFilterId, _filter.SelectedAlarms);
            // Shows the refresh indicator during the reload; RefreshAsync clears it.
            IsRefreshing = true;
            await RefreshAsync();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error has occurred while opening the alarm filter");
        }
    }

    /// <summary>
    /// Acknowledges the picked instances, then leaves multi-select mode and reloads the list.
    /// </summary>
    internal async Task AcknowledgeSelectionAsync()
    {
        // A snapshot, so changes to SelectedItems during the awaits don't disturb the loop.
        var items = SelectedItems.ToList();
        if (items.Count == 0)
        {
            return;
        }

        // Disables the filter and acknowledge commands and makes OnAlarmsChanged skip the reloads
        // these acknowledgements trigger.
        IsAcknowledgingAlarms = true;
        var failed = 0;
        try
        {
            foreach (var item in items)
            {
                // One request per instance, in order; a non-2xx response counts as a failure, and
                // the loop goes on.
                var response = await _scClient.AlarmManager.AckAlarmAsync(item.AlarmId, item.InstanceId);
                if (!IsSuccess(response))
                {
                    failed++;
                    _logger.LogWarning("Alarm instance {InstanceId} was not acknowledged ({StatusCode})", item.InstanceId, response?.StatusCode);
                }
            }
        }
        catch (Exception exception)
        {
            // An exception counts every picked instance as failed, even those acknowledged before
            // it.
            failed = items.Count;
            _logger.LogError(exception, "The alarms could not be acknowledged");
        }
        finally
        {
            IsAcknowledgingAlarms = false;
        }

        // Called after IsAcknowledgingAlarms is cleared, so the final reload runs with the page
        // idle.
        await EndAcknowledgementAsync(failed);
    }

    /// <summary>
    /// Acknowledges every alarm the user sees, once the user confirms.
    /// </summary>
    internal async Task AcknowledgeAllAsync()
    {
        var confirmed = await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("STE_LABEL_REQUEST_ACK_ALL_BUTTON"),
            ResourcesProvider.GetString("STE_LABEL_REQUEST_ACK_ALL"), ResourcesProvider.GetString("Str_Acknowledge"), ResourcesProvider.GetString("STR_CANCEL"));
        if (!confirmed)
        {
            return;
        }

        IsAcknowledgingAlarms = true;
        var failed = 0;
        try
        {
            // A single request covers every alarm; a failure is counted as 1 only to choose the
            // failure toast.
            var response = await _scClient.AlarmManager.ForceAckAllAlarmsAsync();
            if (!IsSuccess(response))
            {
                failed = 1;
                _logger.LogWarning("The alarms were not all acknowledged ({StatusCode})", response?.StatusCode);
            }
        }
        catch (Exception exception)
        {
            failed = 1;
            _logger.LogError(exception, "The alarms could not be acknowledged");
        }
        finally
        {
            IsAcknowledgingAlarms = false;
        }

        await EndAcknowledgementAsync(failed);
    }

    private async Task EndAcknowledgementAsync(int failed)
    {
        // Any failure shows the long failure toast, and zero failures the short success toast.
        if (failed > 0)
        {
            _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_XFAILEDTOEXECUTE"), ResourcesProvider.GetString("Str_Acknowledge")));
        }
        else
        {
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_MESSAGE_ALARMACKNOWLEDGED"));
        }

        // Leaving multi-select mode on the main thread clears the picks through
        // OnMultiSelectModeChanged before the list reloads.
        await _threadService.InvokeOnMainThreadAsync(() => IsMultiSelectMode = false);
        await RefreshAsync();
    }

    // Null is a failure; otherwise the status must be 200 to 299, so 204 passes and 404 or 500
    // fail.
    private static bool IsSuccess(Lantedor.Sdk.Rest.Client.Client.Interfaces.IRestResponse response) =>
        response != null && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;

    private void OnMultiSelectModeChanged()
    {
        // Entering the mode has nothing to clear; leaving it unmarks every picked item before
        // emptying the collection.
        if (IsMultiSelectMode)
        {
            return;
        }

        foreach (var item in SelectedItems.ToList())
        {
            item.IsMultiSelected = false;
        }

        SelectedItems.Clear();
    }

    private async Task UpdateIsRecipientAsync()
    {
        try
        {
            // True when the service lists at least one alarm related to the current user.
            IsRecipient = (await _alarmService.GetCurrentUserRelatedAlarms()).Count > 0;
        }
        catch (Exception exception)
        {
            // Logged at debug level only; IsRecipient keeps its previous value.
            _logger.LogDebug(exception, "The alarms of the user could not be listed");
        }
    }

    private void Subscribe()
    {
        if (_isSubscribed)
        {
            return;
        }

        _isSubscribed = true;
        _alarmService.Triggered += OnAlarmsChanged;
        _alarmService.Acknowledged += OnAlarmsChanged;
    }

    private void Unsubscribe()
    {
        if (!_isSubscribed)
        {
            return;
        }

        _isSubscribed = false;
        _alarmService.Triggered -= OnAlarmsChanged;
        _alarmService.Acknowledged -= OnAlarmsChanged;
    }

    /// <summary>
    /// An alarm was triggered or acknowledged elsewhere: the list is reloaded, unless this page is
    /// acknowledging, which reloads when it is done.
    /// </summary>
    private void OnAlarmsChanged(object sender, EventArgs e)
    {
        // While acknowledging, the reload is left to EndAcknowledgementAsync, so each
        // acknowledgement event doesn't start one of its own.
        if (!IsAcknowledgingAlarms)
        {
            // Not awaited, since the event handler returns void; errors go to the logger.
            RefreshAsync().FireAndForgetSafe(_logger);
        }
    }
}
