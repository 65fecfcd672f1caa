/*
 * Shows an alarm instance and acknowledges or investigates it. SetManagedItem hands the instance
 * to Show, which sets Instance, raising change notifications for every property derived from it,
 * the header and CanAcknowledge. Each command calls RunAsync, which sends the matching alarm
 * manager request, shows a toast and reloads the instance through the alarm service. Acknowledged
 * and ContextChanged events of the alarm service also reload it, from the constructor's
 * subscription until Destroy removes it; IsBusy keeps those reloads and the commands off while
 * RunAsync runs.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Converters;
using Lantedor.Mobile.General.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using IAlarmInstance = Lantedor.Mobile.Interfaces.Services.IAlarmInstance;

namespace Lantedor.Mobile.General.Components.Widgets.ViewModels;

/// <summary>
/// Widget of an alarm instance: what triggered it and when, its state and who acknowledged it.
/// While it is active, users who may acknowledge alarms get the buttons that acknowledge it, with
/// the normal or the alternate reason, or put it under investigation.
/// </summary>
[PrivilegeUsage("{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}")]
public sealed class AlarmInstanceWidgetViewModel : WidgetViewModel
{
    /// <summary>
    /// Same value as the PrivilegeUsage attribute; Show checks it against the user's claims.
    /// </summary>
    internal const string AcknowledgeAlarmsPrivilege = "{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}";

    private readonly IAlarmService _alarmService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IToastMessageService _toastService;
    private readonly IThreadService _threadService;
    private IAlarmInstance _instance;
    private bool _canAcknowledge;

    public AlarmInstanceWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                                        IPageDialogService pageDialogService,
                                        IExternalModuleActionService<DrawerContext> externalModuleActionService,
                                        IAlarmService alarmService,
                                        IUserIdentityClaimsService userIdentityClaimsService,
                                        IToastMessageService toastService,
                                        IThreadService threadService,
                                        ILogger<AlarmInstanceWidgetViewModel> logger,
                                        ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _alarmService = alarmService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _toastService = toastService;
        _threadService = threadService;

        // Both acknowledge commands share one condition and observe both inputs, so the buttons
        // refresh when either CanAcknowledge or IsBusy changes.
        AcknowledgeCommand = commandBuilder
            .ThatObservesProperty(() => CanAcknowledge)
            .ThatObservesProperty(() => IsBusy)
            .Build(() => RunAsync(AlarmAction.Acknowledge), () => CanAcknowledge && !IsBusy);
        AcknowledgeAlternateCommand = commandBuilder
            .ThatObservesProperty(() => CanAcknowledge)
            .ThatObservesProperty(() => IsBusy)
            .Build(() => RunAsync(AlarmAction.AcknowledgeAlternate), () => CanAcknowledge && !IsBusy);
        // Uses CanInvestigate, which is also false once the instance is already being
        // investigated.
        InvestigateCommand = commandBuilder
            .ThatObservesProperty(() => CanInvestigate)
            .ThatObservesProperty(() => IsBusy)
            .Build(() => RunAsync(AlarmAction.Investigate), () => CanInvestigate && !IsBusy);
        _commands.Add(AcknowledgeCommand);
        _commands.Add(AcknowledgeAlternateCommand);
        _commands.Add(InvestigateCommand);

        // The handlers keep this view model referenced by the service until Destroy unsubscribes
        // them.
        _alarmService.Acknowledged += OnAlarmsChanged;
        _alarmService.ContextChanged += OnAlarmsChanged;
    }

    /// <summary>
    /// RunAsync maps Acknowledge to AckAlarmAsync, AcknowledgeAlternate to NackAlarmAsync, and any
    /// other value, Investigate included, to InvestigateAlarmAsync.
    /// </summary>
    internal enum AlarmAction
    {
        Acknowledge,
        AcknowledgeAlternate,
        Investigate,
    }

    public override bool ShouldContainEntity => false;

    public override bool SupportCustomAction => true;

    /// <summary>
    /// External actions target the alarm, not the instance; id and name are null until an instance
    /// is shown.
    /// </summary>
    protected override Guid? ExternalActionEntityId => _instance?.AlarmId;

    protected override string ExternalActionEntityName => _instance?.AlarmName;

    public IAsyncCommand AcknowledgeCommand { get; }

    public IAsyncCommand AcknowledgeAlternateCommand { get; }

    public IAsyncCommand InvestigateCommand { get; }

    public IAlarmInstance Instance
    {
        get => _instance;
        // Every property computed from _instance must be listed here, or bindings keep its old
        // value after Show or a reload.
        private set
        {
            if (SetProperty(ref _instance, value))
            {
                RaisePropertyChanged(nameof(SourceName));
                RaisePropertyChanged(nameof(TriggerEvent));
                RaisePropertyChanged(nameof(TriggerTime));
                RaisePropertyChanged(nameof(StateText));
                RaisePropertyChanged(nameof(IsAcknowledged));
                RaisePropertyChanged(nameof(AcknowledgedText));
                RaisePropertyChanged(nameof(Context));
                RaisePropertyChanged(nameof(HasContext));
                RaisePropertyChanged(nameof(Priority));
                RaisePropertyChanged(nameof(CanInvestigate));
            }
        }
    }

    public string SourceName => _instance?.SourceName;

    public string TriggerEvent => _instance?.TriggerEvent;

    /// <summary>
    /// The stored time is converted to local time; with no instance the default DateTime is
    /// returned.
    /// </summary>
    public DateTime TriggerTime => _instance?.TriggerTime.ToLocalTime() ?? default;

    public int Priority => _instance?.Priority ?? 0;

    public string StateText => new AlarmStateToLabelConverter().Convert(_instance?.State);

    /// <summary>
    /// Any state AlarmService.IsActive rejects counts as acknowledged; with no instance it is
    /// false, so AcknowledgedText is empty.
    /// </summary>
    public bool IsAcknowledged => _instance != null && !AlarmService.IsActive(_instance.State);

    /// <summary>
    /// Gets who acknowledged the instance and when, e.g. "Acknowledged by admin - 08:15".
    /// </summary>
    public string AcknowledgedText => IsAcknowledged
        ? $"{ResourcesProvider.GetString("STR_ACKNOWLEDGED_BY")} {_instance.AcknowledgedByName} - {_instance.AcknowledgedTime.ToLocalTime():g}"
        : string.Empty;

    public string Context => _instance?.Context;

    public bool HasContext => !string.IsNullOrEmpty(_instance?.Context);

    public bool CanAcknowledge
    {
        get => _canAcknowledge;
        // Also notifies CanInvestigate, which is computed from this value.
        private set
        {
            if (SetProperty(ref _canAcknowledge, value))
            {
                RaisePropertyChanged(nameof(CanInvestigate));
            }
        }
    }

    /// <summary>
    /// Gets a value indicating whether the instance can be put under investigation: it is active and
    /// nobody investigates it yet.
    /// </summary>
    public bool CanInvestigate => CanAcknowledge && !AlarmStates.Is(_instance?.State, AlarmStates.Investigating);

    /// <summary>
    /// The base is set first; an item that is no alarm instance leaves the shown instance
    /// unchanged.
    /// </summary>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);
        if (managedItem is IAlarmInstance instance)
        {
            Show(instance);
        }
    }

    protected override void Destroy(bool destroying)
    {
        // Unsubscribes only when destroying, so the alarm service stops calling OnAlarmsChanged.
        if (destroying)
        {
            _alarmService.Acknowledged -= OnAlarmsChanged;
            _alarmService.ContextChanged -= OnAlarmsChanged;
        }

        base.Destroy(destroying);
    }

    /// <summary>
    /// Runs <paramref name="action"/> on the instance, then shows its new state.
    /// </summary>
    internal async Task RunAsync(AlarmAction action)
    {
        // Captured so the request, logs, toasts and reload of this run use one instance even if an
        // event-driven reload replaces _instance meanwhile.
        var instance = _instance;
        if (instance == null)
        {
            return;
        }

        // Disables all three commands and makes OnAlarmsChanged skip reloads; the finally block
        // clears it after success, refusal and exception alike.
        IsBusy = true;
        try
        {
            var manager = WorkspaceSecurityCenterClient.AlarmManager;
            var response = action switch
            {
                AlarmAction.Acknowledge => await manager.AckAlarmAsync(instance.AlarmId, instance.InstanceId),
                AlarmAction.AcknowledgeAlternate => await manager.NackAlarmAsync(instance.AlarmId, instance.InstanceId),
                _ => await manager.InvestigateAlarmAsync(instance.AlarmId, instance.InstanceId),
            };

            // A missing response or a status outside 200 to 299, such as 403, is a refusal: a
            // warning, a failure toast and no reload.
            if (response == null || (int)response.StatusCode < 200 || (int)response.StatusCode >= 300)
            {
                Logger.LogWarning("{Action} of alarm instance {InstanceId} refused ({StatusCode})", action, instance.InstanceId, response?.StatusCode);
                _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_XFAILEDTOEXECUTE"), instance.AlarmName));
                return;
            }

            // Only after a success is the instance read again, so the buttons and state text
            // follow the server's new state.
            _toastService.DisplayShortToast(ResourcesProvider.GetString(action == AlarmAction.Investigate ? "STR_MESSAGE_ALARMUNDERINVESTIGATION" : "STR_MESSAGE_ALARMACKNOWLEDGED"));
            await ReloadAsync(instance.InstanceId);
        }
        catch (Exception exception)
        {
            // Exceptions from the request or from the reload end here with the same failure toast.
            Logger.LogError(exception, "{Action} of alarm instance {InstanceId} failed", action, instance.InstanceId);
            _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_XFAILEDTOEXECUTE"), instance.AlarmName));
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void Show(IAlarmInstance instance)
    {
        Instance = instance;
        Header = instance.AlarmName;
        // Both conditions are needed: an active instance seen by a user without the privilege
        // leaves all three buttons disabled.
        CanAcknowledge = AlarmService.IsActive(instance.State) && _userIdentityClaimsService.HasPrivilege(AcknowledgeAlarmsPrivilege);
    }

    private async Task ReloadAsync(int instanceId)
    {
        // When the service returns null the displayed instance is kept.
        var updated = await _alarmService.GetAlarmInstance(instanceId);
        if (updated != null)
        {
            // Show sets bound properties, so it goes through the thread service's main-thread
            // invoke rather than running on the await's continuation.
            await _threadService.InvokeOnMainThreadAsync(() => Show(updated));
        }
    }

    /// <summary>
    /// Any Acknowledged or ContextChanged event reloads this instance without checking the sender
    /// or arguments; while busy it is skipped, as RunAsync reloads on its own. The reload is not
    /// awaited and its task is passed to FireAndForgetSafe with the logger.
    /// </summary>
    private void OnAlarmsChanged(object sender, EventArgs e)
    {
        var instance = _instance;
        if (instance != null && !IsBusy)
        {
            ReloadAsync(instance.InstanceId).FireAndForgetSafe(Logger);
        }
    }
}
