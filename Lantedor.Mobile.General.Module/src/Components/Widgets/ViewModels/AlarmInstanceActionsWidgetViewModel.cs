/*
 * Drives the actions sub-widget of an alarm instance. SetManagedItem stores the instance, hides
 * the header and sets three flags: a position on the map, other active instances of the same
 * alarm, and a procedure read from the alarm entity. Each flag gates one command, which observes
 * it, so the buttons follow the flags. The commands only navigate, using the stored instance and
 * alarm, which the flags ensure are set before a command can run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.General.Pages;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using IAlarmInstance = Lantedor.Mobile.Interfaces.Services.IAlarmInstance;

namespace Lantedor.Mobile.General.Components.Widgets.ViewModels;

/// <summary>
/// Actions on an alarm instance: show it on the map when it has a position, show the procedure of
/// its alarm when it has one, and list the other active instances of its alarm.
/// </summary>
public sealed class AlarmInstanceActionsWidgetViewModel : WidgetViewModel
{
    private readonly IAlarmService _alarmService;
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Set by SetManagedItem and read by all three navigation methods.
    /// </summary>
    private IAlarmInstance _instance;
    /// <summary>
    /// Read only by ShowProcedureAsync; HaveProcedure is true only when it is non-null.
    /// </summary>
    private IAlarmEntity _alarm;
    private bool _availableOnMap;
    private bool _haveProcedure;
    private bool _haveOtherInstances;
    private string _showOtherInstancesCommandText;

    public AlarmInstanceActionsWidgetViewModel(IWorkspaceSecurityCenterClient scClient,
                                               IPageDialogService pageDialogService,
                                               IExternalModuleActionService<DrawerContext> externalModuleActionService,
                                               IAlarmService alarmService,
                                               INavigationService navigationService,
                                               ILogger<AlarmInstanceActionsWidgetViewModel> logger,
                                               ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _alarmService = alarmService;
        _navigationService = navigationService;

        // Each command re-evaluates its can-execute when its flag raises a change; the flags start
        // false, so every button starts disabled.
        ShowInMapCommand = commandBuilder.ThatObservesProperty(() => AvailableOnMap).Build(ShowInMapAsync, () => AvailableOnMap);
        ShowProcedureCommand = commandBuilder.ThatObservesProperty(() => HaveProcedure).Build(ShowProcedureAsync, () => HaveProcedure);
        ShowAllAlarmsCommand = commandBuilder.ThatObservesProperty(() => HaveOtherInstances).Build(ShowAllAlarmsAsync, () => HaveOtherInstances);
        _commands.Add(ShowInMapCommand);
        _commands.Add(ShowProcedureCommand);
        _commands.Add(ShowAllAlarmsCommand);
    }

    public override bool ShouldContainEntity => false;

    public IAsyncCommand ShowInMapCommand { get; }

    public IAsyncCommand ShowProcedureCommand { get; }

    public IAsyncCommand ShowAllAlarmsCommand { get; }

    public bool AvailableOnMap
    {
        get => _availableOnMap;
        private set => SetProperty(ref _availableOnMap, value);
    }

    public bool HaveProcedure
    {
        get => _haveProcedure;
        private set => SetProperty(ref _haveProcedure, value);
    }

    public bool HaveOtherInstances
    {
        get => _haveOtherInstances;
        private set => SetProperty(ref _haveOtherInstances, value);
    }

    public string ShowOtherInstancesCommandText
    {
        get => _showOtherInstancesCommandText;
        private set => SetProperty(ref _showOtherInstancesCommandText, value);
    }

    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        await base.SetManagedItem(managedItem, entitiesPrivileges);
        // Any other item returns here, leaving the flags and commands as they were.
        _instance = managedItem as IAlarmInstance;
        if (_instance == null)
        {
            return;
        }

        // The header is hidden; the instance widget's Show already uses the alarm name as its
        // header.
        IsHeaderVisible = false;
        // (0, 0) counts as no position: latitude 45.5 with longitude 0 still enables the map
        // button, but both at zero disable it.
        AvailableOnMap = _instance.Latitude != 0d || _instance.Longitude != 0d;

        // The service's list is filtered again to the same alarm and without this instance: three
        // active instances of the alarm, this one included, give others = 2 and a text ending in
        // (2); with none, the text still shows (0) but the command is disabled.
        var others = _alarmService.GetEntityActiveAlarms(_instance.AlarmId).Count(other => other.AlarmId == _instance.AlarmId && other.InstanceId != _instance.InstanceId);
        HaveOtherInstances = others > 0;
        ShowOtherInstancesCommandText = $"{ResourcesProvider.GetString("STE_LABEL_SHOW_OTHER_INSTANCES")} ({others})";

        try
        {
            // Only the two fields the procedure check needs are requested; a failure here leaves
            // the map and other-instance flags already set.
            _alarm = await WorkspaceSecurityCenterClient.GetEntityAsync<IAlarmEntity>(_instance.AlarmId, "EnableProcedure", "Procedure");
            // A procedure counts only when enabled and not blank, so a whitespace-only address
            // keeps the button off.
            HaveProcedure = _alarm != null && _alarm.EnableProcedure && !string.IsNullOrWhiteSpace(_alarm.Procedure);
        }
        catch (Exception exception)
        {
            Logger.LogWarning(exception, "The procedure of alarm {AlarmId} could not be read", _instance.AlarmId);
            HaveProcedure = false;
        }
    }

    /// <summary>
    /// Zooms on the alarm entity id, not on the instance.
    /// </summary>
    private Task ShowInMapAsync() =>
        _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.Map.Id, new MapParameters { ZoomedEntity = _instance.AlarmId });

    /// <summary>
    /// The procedure of an alarm is the address of a page.
    /// </summary>
    private Task ShowProcedureAsync() =>
        _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.Web.Id, new WebParameters { Title = _instance.AlarmName, Url = _alarm.Procedure });

    /// <summary>
    /// Opens the alarm page for the alarm id and name rather than for this instance.
    /// </summary>
    private Task ShowAllAlarmsAsync() =>
        _navigationService.NavigateAsync(Pages.Pages.Alarm.Id, new AlarmReportParameters { AlarmId = _instance.AlarmId, AlarmName = _instance.AlarmName });
}
