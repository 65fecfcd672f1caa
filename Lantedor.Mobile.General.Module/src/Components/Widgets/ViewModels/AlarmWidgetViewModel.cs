/*
 * Provides the view model of an alarm widget, whose command triggers the alarm. SetManagedItem
 * must run first. It resolves the alarm and sets the header to the alarm's name. It enables the
 * command only when an alarm was found and the user holds TriggerAlarmsPrivilege. TriggerAsync
 * then calls the alarm and reports the outcome in a toast and in the log. While that call is
 * pending, _isTriggering keeps the command's predicate false.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Components.Widgets.ViewModels;

/// <summary>
/// Widget of an alarm: users who may trigger alarms get a button that triggers it.
/// </summary>
[PrivilegeUsage(TriggerAlarmsPrivilege)]
public sealed class AlarmWidgetViewModel : WidgetViewModel
{
    /// <summary>
    /// The same constant feeds the class attribute and the check in SetManagedItem, so both name
    /// one privilege.
    /// </summary>
    internal const string TriggerAlarmsPrivilege = "{3F8E2A41-6C5B-4D7E-9A10-B2C4D6E8F012}";

    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IToastMessageService _toastService;
    private IAlarmEntity _alarm;
    private bool _canTrigger;
    /// <summary>
    /// Read by the command's predicate; as a plain field, its changes raise no property
    /// notification of their own.
    /// </summary>
    private bool _isTriggering;

    public AlarmWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                                IPageDialogService pageDialogService,
                                IExternalModuleActionService<DrawerContext> externalModuleActionService,
                                IUserIdentityClaimsService userIdentityClaimsService,
                                IToastMessageService toastService,
                                ILogger<AlarmWidgetViewModel> logger,
                                ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _userIdentityClaimsService = userIdentityClaimsService;
        _toastService = toastService;

        // The command observes CanTrigger, which SetManagedItem changes; its predicate also
        // requires that no trigger is in progress.
        TriggerCommand = commandBuilder
            .ThatObservesProperty(() => CanTrigger)
            .ThatPreventsMultipleExecutions()
            .Build(TriggerAsync, () => CanTrigger && !_isTriggering);
        _commands.Add(TriggerCommand);
    }

    public override bool SupportCustomAction => true;

    public IAsyncCommand TriggerCommand { get; }

    public bool CanTrigger
    {
        get => _canTrigger;
        private set => SetProperty(ref _canTrigger, value);
    }

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);

        // CurrentEntity is read after the base call above, so this order matters. When it is not
        // an alarm, ExtractEntityAsync tries the managed item, and a null result leaves an empty
        // header and no trigger.
        _alarm = CurrentEntity as IAlarmEntity ?? await ExtractEntityAsync<IAlarmEntity>(managedItem);
        Header = _alarm?.Name ?? string.Empty;
        // Short-circuits: with no alarm the privilege is not checked and the result is false; an
        // alarm with a user lacking the privilege also gives false.
        CanTrigger = _alarm != null && _userIdentityClaimsService.HasPrivilege(TriggerAlarmsPrivilege);
    }

    /// <summary>
    /// Triggers the alarm; the toast tells whether it was.
    /// </summary>
    internal async Task TriggerAsync()
    {
        // Guards a call made before SetManagedItem found an alarm.
        if (_alarm == null)
        {
            return;
        }

        _isTriggering = true;
        try
        {
            await _alarm.TriggerAsync();
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_MESSAGE_ALARM_TRIGGERED"));
            Logger.LogInformation("Triggered alarm {AlarmName} ({AlarmId})", _alarm.Name, _alarm.Id);
        }
        catch (Exception exception)
        {
            // Any exception from the alarm call lands here; the name and id are logged, and the
            // name is formatted into the long failure toast.
            Logger.LogError(exception, "Alarm {AlarmName} ({AlarmId}) could not be triggered", _alarm.Name, _alarm.Id);
            _toastService.DisplayLongToast(string.Format(ResourcesProvider.GetString("STR_MESSAGE_XFAILEDTOEXECUTE"), _alarm.Name));
        }
        finally
        {
            // Reset in finally, so a failed call does not leave the command disabled.
            _isTriggering = false;
        }
    }
}
