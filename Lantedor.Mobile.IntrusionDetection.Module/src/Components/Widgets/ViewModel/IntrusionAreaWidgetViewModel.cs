/*
 * Drives a widget for one intrusion area. It loads the area and its inputs, reads the user's
 * privileges, and offers arm, disarm, alarm and per-input actions as commands. SetManagedItem
 * wraps the area, checks privileges, loads the inputs in an abnormal state, subscribes to
 * state-change notifications and then builds the command list. Each notification updates the
 * wrapper or reloads the inputs, raises the bound properties, and rebuilds the commands on the UI
 * thread. In that rebuild the first executable command becomes PrimaryAction and the rest become
 * SecondaryActions. Area actions are sent without waiting, and their failures are reported through
 * one shared helper.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Pages;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Microsoft.Extensions.Logging;
using ResourcesLabels = Lantedor.Resources.Resources.Resources;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Net;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Workspace.EntitySynchronization.StateChange;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.Attributes;
using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;

/// <summary>
/// Every privilege GUID that this class checks with HasPrivilegesAsync appears in this list.
/// </summary>
[PrivilegeUsage("{29bc30eb-34d0-45d5-a00f-82384a89f8b3}",
    "{D2EF70FF-0708-4572-B0A6-5DF91AC07E85}",
    "{C92A01D5-17D6-4112-B7FA-339A1AD3EB7E}",
    "{5ab0955f-19f9-404f-9215-9d5e0dedb3fd}",
    "{d9ae66a3-ea94-408c-9434-c61db6088433}",
    "{81b04e90-6797-466f-a267-ce08c7959f97}",
    "{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}",
    "{7902233c-5e84-4de1-ae6e-7803ddf42384}")]
public sealed class IntrusionAreaWidgetViewModel : WidgetViewModel
{
    private readonly IPageDialogService _pageDialogService;
    private readonly INavigationService _navigationService;
    private readonly IToastMessageService _toastService;
    private readonly ICameraPresenterService _cameraPresenterService;
    /// <summary>
    /// Once SubscribeToSCFieldChangedAsync has registered the area and its inputs, this notifier
    /// delivers their changes to OnMeaningfulEntityStateChanged.
    /// </summary>
    private readonly IIntrusionEntityStateChangeNotifier _intrusionEntityStateChangeNotifier;

    /// <summary>
    /// Created in SetManagedItem and then updated in place by area notifications; it is null until
    /// SetManagedItem runs.
    /// </summary>
    private IntrusionAreaEntityWrapper _intrusionAreaWrapper;
    /// <summary>
    /// Holds only the inputs in an abnormal state. It is always replaced by a new list, never
    /// mutated, so the reference changes on every refresh.
    /// </summary>
    private List<IntrusionInputDeviceEntityWrapper> _inputDevices;
    public List<IntrusionInputDeviceEntityWrapper> InputDevices
    {
        get => _inputDevices;
        set => SetProperty(ref _inputDevices, value);
    }

    /// <summary>
    /// Before the wrapper exists this reads Unknown, and AlarmStateId below reads Normal.
    /// </summary>
    public ArmingStateId ArmingStateId => _intrusionAreaWrapper?.ArmingStateId ?? ArmingStateId.Unknown;

    public AlarmStateId AlarmStateId => _intrusionAreaWrapper?.AlarmStateId ?? AlarmStateId.Normal;

    /// <summary>
    /// This is null-safe because bindings may read it before SetManagedItem sets the wrapper,
    /// as are ArmingStateId and AlarmStateId above.
    /// </summary>
    public bool IsAreaInAlarm => _intrusionAreaWrapper?.IsInAlarm ?? false;

    /// <summary>
    /// This and the two flags below are set once in SetManagedItem and raise no change
    /// notification. The bypass and camera CanExecute checks and the per-input action sheet read
    /// these cached values.
    /// </summary>
    public bool CanBypassInput
    {
        get;
        private set;
    }
    
    public bool CanViewCameras { get; private set; }
    
    public bool CanSilenceArea { get; private set; }

    /// <summary>
    /// Needs both an active alarm and the silence privilege. CanExecuteSilenceAlarmCommand also
    /// requires that the alarm is not already silenced.
    /// </summary>
    public bool IsAreaSilenceable => IsAreaInAlarm && CanSilenceArea;

    public bool IsAreaAlarmSilenced => _intrusionAreaWrapper?.IsAreaAlarmSilenced ?? false;

    /// <summary>
    /// The separator is " | " only when the alarm-state text is non-empty. With no wrapper the
    /// whole null-conditional chain is null, so the separator is empty.
    /// </summary>
    public string HeaderContentSeparator =>
        string.IsNullOrEmpty(_intrusionAreaWrapper?.AlarmStateId.ToText()) ? string.Empty : " | ";

    public ExtendedCommand PrimaryAction
    {
        get => _primaryAction;
        set
        {
            SetProperty(ref _primaryAction, value);
            // CanExecutePrimaryAction is derived from PrimaryAction, so its change must be raised
            // here or bindings would keep the old value.
            RaisePropertyChanged(nameof(CanExecutePrimaryAction));
        }
    }

    private ExtendedCommand _primaryAction;

    /// <summary>
    /// False when the last rebuild found no executable command, because PrimaryAction is then null.
    /// </summary>
    public bool CanExecutePrimaryAction => PrimaryAction?.CanExecute(null) ?? false;

    public ExtendedCommand DisarmAreaCommand { get; }

    public ExtendedCommand ArmAreaCommand { get; }

    public ExtendedCommand AcknowledgeAlarmCommand { get; }

    public ExtendedCommand SilenceAlarmCommand { get; }

    public ExtendedCommand TriggerAlarmCommand { get; }

    public ExtendedCommand MoreCommand { get; }

    public IActionCommand<IntrusionInputDeviceEntityWrapper> NavigateToIntrusionInputCommand { get; }

    public IActionCommand<IntrusionInputDeviceEntityWrapper> ShowActionsCommand { get; }

    public override bool SupportCustomAction { get; } = true;

    /// <summary>
    /// The area commands are created once here. OnAreaStateChanged only chooses which of them to
    /// show and in what order, and each command's CanExecute delegate is evaluated at that time.
    /// </summary>
    public IntrusionAreaWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        INavigationService navigationService,
        IPageDialogService pageDialogService,
        IToastMessageService toastService,
        ICameraPresenterService cameraPresenterService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        IIntrusionEntityStateChangeNotifier intrusionEntityStateChangeNotifier,
        ILogger<IntrusionAreaWidgetViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _navigationService = navigationService;
        _pageDialogService = pageDialogService;
        _toastService = toastService;
        _cameraPresenterService = cameraPresenterService;
        _intrusionEntityStateChangeNotifier = intrusionEntityStateChangeNotifier;

        ArmAreaCommand = new ExtendedCommand(
            "STE_BUTTON_ARM",
            ExecuteArmAreaCommand,
            CanExecuteArmAreaCommand)
        {
            Icon = Icons.unlock
        };

        DisarmAreaCommand =
            new ExtendedCommand(
                "STE_BUTTON_DISARM",
                ExecuteDisarmAreaCommand,
                CanExecuteDisarmAreaCommand)
            {
                Icon = Icons.restricted
            };
        SilenceAlarmCommand =
            new ExtendedCommand(
                "STE_BUTTON_SILENCE_ALARM",
                ExecuteSilenceAlarmCommand,
                CanExecuteSilenceAlarmCommand)
            {
                Icon = Icons.siren_mute
            };
        AcknowledgeAlarmCommand =
            new ExtendedCommand("STE_BUTTON_ACKNOWLEDGE_ALARM", ExecuteAcknowledgeCommand,
                CanExecuteAcknowledgeCommand)
            {
                Icon = Icons.alarm
            };
        TriggerAlarmCommand = new ExtendedCommand(
            "STE_BUTTON_TRIGGER_ALARM",
            ExecuteTriggerAlarmCommand,
            CanExecuteTriggerAlarmCommand)
        {
            Icon = Icons.siren
        };

        // The More button is disabled while the area is arming. Bindings may query it before
        // SetManagedItem sets the wrapper.
        MoreCommand = new ExtendedCommand(null, async void () => await ExecuteMoreCommand(),
            () => _intrusionAreaWrapper?.IsArming != true);
        // Both input commands receive the tapped input wrapper as their parameter.
        NavigateToIntrusionInputCommand = commandBuilder.Build<IntrusionInputDeviceEntityWrapper>(NavigateToIntrusionInput);

        ShowActionsCommand = commandBuilder.Build<IntrusionInputDeviceEntityWrapper>(ExecuteShowActionsCommand);
    }

    /// <summary>
    /// The wrapper must exist before the privilege checks, because HasPrivilegesAsync runs on it.
    /// The privileges must be known before OnAreaStateChanged, because the command CanExecute
    /// checks depend on them.
    /// </summary>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        IIntrusionAreaEntity area = await ExtractEntityAsync<IIntrusionAreaEntity>(managedItem);
        _intrusionAreaWrapper = new IntrusionAreaEntityWrapper(area);

        CanBypassInput = await _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new Guid("{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}")
        });
        CanSilenceArea = await _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new Guid("{5ab0955f-19f9-404f-9215-9d5e0dedb3fd}")
        });
        CanViewCameras = await _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new Guid("{7902233c-5e84-4de1-ae6e-7803ddf42384}")
        });
        
        // Raised by hand because the new wrapper can change the separator even though no alarm
        // notification has arrived yet.
        RaisePropertyChanged(nameof(HeaderContentSeparator));
        // All inputs are kept for the subscription, while only the abnormal ones are shown. A
        // normal input that later turns abnormal still sends a notification and appears after the
        // reload.
        List<IntrusionInputDeviceEntityWrapper> allInputDevices =
            await GetInputDeviceEntityWrappers(_intrusionAreaWrapper);
        InputDevices = new List<IntrusionInputDeviceEntityWrapper>(allInputDevices.Where(x => x.IsInAbnormalState));

        Header = _intrusionAreaWrapper?.Name ?? string.Empty;

        // The base class receives the unwrapped area entity, not the wrapper.
        await base.SetManagedItem(area, entitiesPrivileges);
        await SubscribeToSCFieldChangedAsync(_intrusionAreaWrapper, allInputDevices);
        // Builds the first command list now that the state, the privileges and the inputs are
        // loaded.
        OnAreaStateChanged();
    }

    /// <summary>
    /// Registers the area on its own and then every input, and attaches the handler after both
    /// registrations complete.
    /// </summary>
    private async Task SubscribeToSCFieldChangedAsync(IEntity intrusionAreaEntity,
        IEnumerable<IntrusionInputDeviceEntityWrapper> intrusionInputDeviceEntityWrappers)
    {
        await _intrusionEntityStateChangeNotifier.ListenToAsync(new List<IEntity>
            { intrusionAreaEntity });

        await _intrusionEntityStateChangeNotifier.ListenToAsync(intrusionInputDeviceEntityWrappers);

        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged += OnMeaningfulEntityStateChanged;
    }

    /// <summary>
    /// Stops listening by area Id only, evicts the area from EntityCache, and then detaches the
    /// handler. It reads the wrapper without a null check, so SetManagedItem must already have run.
    /// </summary>
    private async Task UnsubscribeFromSCFieldChangedHandlerAsync()
    {
        await _intrusionEntityStateChangeNotifier.StopListeningToAsync(_intrusionAreaWrapper.Id);
        await EntityCache.RemoveCachedEntityAsync(_intrusionAreaWrapper.Id);

        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged -= OnMeaningfulEntityStateChanged;
    }

    /// <summary>
    /// Makes two round trips. The first gets the area's inputs with only the AlarmState and
    /// Capabilities fields, and the second loads the full input entities by those Ids. Any failure
    /// is logged and returns an empty list, so the widget then shows no inputs instead of throwing.
    /// </summary>
    private async Task<List<IntrusionInputDeviceEntityWrapper>>
        GetInputDeviceEntityWrappers(IntrusionAreaEntityWrapper intrusionAreaEntityWrapper)
    {
        List<IntrusionInputDeviceEntityWrapper> inputDeviceEntityWrappers = new();
        try
        {
            ObservableCollection<IEntity> inputsAsEntities = await intrusionAreaEntityWrapper.GetInputsAsync(
                new QueryFilter("AlarmState", "Capabilities"));
            var inputs = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IIntrusionInputDeviceEntity>(
                inputsAsEntities.Select(x => x.Id));
            inputDeviceEntityWrappers.AddRange(
                inputs.Select(input => new IntrusionInputDeviceEntityWrapper(input)));
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while executing more actions on Intrusion Area");
        }

        return inputDeviceEntityWrappers;
    }

    /// <summary>
    /// Area notifications copy only the changed values into the existing wrapper. Input
    /// notifications reload and refilter every input from the server instead of patching the one
    /// that changed. Any entity type, matched or not, still leads to a command rebuild.
    /// </summary>
    private async void OnMeaningfulEntityStateChanged(object sender, MeaningfulEntityStateChangeEventArgs e)
    {
        if (e.Entity is IIntrusionAreaEntity intrusionAreaEntity)
        {
            // An ArmingState change updates only ArmingStateId. Dependent values such as IsBusy
            // and the command list are refreshed by the rebuild at the end.
            if (e.ChangedProperties.Contains("ArmingState"))
            {
                _intrusionAreaWrapper.ArmingState = intrusionAreaEntity.ArmingState;
                RaisePropertyChanged(nameof(ArmingStateId));
            }

            if (e.ChangedProperties.Contains("AlarmState"))
            {
                _intrusionAreaWrapper.AlarmState = intrusionAreaEntity.AlarmState;
                RaisePropertyChanged(nameof(IsAreaInAlarm));
                RaisePropertyChanged(nameof(HeaderContentSeparator));
                RaisePropertyChanged(nameof(IsAreaAlarmSilenced));
                RaisePropertyChanged(nameof(IsAreaSilenceable));
                RaisePropertyChanged(nameof(ArmingStateId));
                RaisePropertyChanged(nameof(AlarmStateId));
            }
        }
        else if (e.Entity is IIntrusionInputDeviceEntity intrusionInputEntity)
        {
            // Only these three fields affect whether an input counts as abnormal or bypassed.
            // Other input changes skip the reload.
            if (e.ChangedProperties.Contains("InputState") || e.ChangedProperties.Contains("AlarmState") ||
                e.ChangedProperties.Contains("BypassedState"))
            {
                List<IntrusionInputDeviceEntityWrapper> inputDevices =
                    await GetInputDeviceEntityWrappers(_intrusionAreaWrapper);
                InputDevices = new List<IntrusionInputDeviceEntityWrapper>(
                    inputDevices.Where(x => x.IsInAbnormalState));
            }
        }

        // The rebuild is queued on the UI thread because it changes SecondaryActions,
        // PrimaryAction and IsBusy. After an input reload it runs only once the reload has
        // completed.
        Device.BeginInvokeOnMainThread(OnAreaStateChanged);
    }

    /// <summary>
    /// Rebuilds the candidate commands from the arming state and then the alarm state. The order of
    /// each list sets the priority for PrimaryAction.
    /// </summary>
    private void OnAreaStateChanged()
    {
        // Cleared first so that commands from the previous state never linger.
        _commands.Clear();
        switch (_intrusionAreaWrapper?.ArmingStateId)
        {
            // In both of these states Arm and Disarm are offered together, and their CanExecute
            // checks decide which one can run.
            case ArmingStateId.DisarmingDisabled:
            case ArmingStateId.ArmingDisabled:
            {
                switch (_intrusionAreaWrapper?.AlarmStateId)
                {
                    case AlarmStateId.InAlarm:
                    case AlarmStateId.InTimedAlarm:
                        _commands.AddRange(new[] { AcknowledgeAlarmCommand, SilenceAlarmCommand, ArmAreaCommand,
                            DisarmAreaCommand });
                        break;
                    case AlarmStateId.InValidityAlarm:
                        _commands.AddRange(new[] { AcknowledgeAlarmCommand, TriggerAlarmCommand, ArmAreaCommand,
                            DisarmAreaCommand });
                        break;
                    default:
                        _commands.AddRange(new[] { TriggerAlarmCommand, ArmAreaCommand, DisarmAreaCommand });
                        break;
                }

                break;
            }
            // These states offer Arm but never Disarm. With no alarm, Arm is listed before
            // Trigger, so Arm becomes primary whenever it is allowed.
            case ArmingStateId.Disarmed:
            case ArmingStateId.NotAllInputsDevicesAreInNormalState:
                switch (_intrusionAreaWrapper?.AlarmStateId)
                {
                    case AlarmStateId.InAlarm:
                    case AlarmStateId.InTimedAlarm:
                        _commands.AddRange(new[] { AcknowledgeAlarmCommand, SilenceAlarmCommand, ArmAreaCommand });
                        break;
                    case AlarmStateId.InValidityAlarm:
                        _commands.AddRange(new[] { AcknowledgeAlarmCommand, TriggerAlarmCommand, ArmAreaCommand });
                        break;
                    default:
                        _commands.AddRange(new[] { ArmAreaCommand, TriggerAlarmCommand });
                        break;
                }

                break;
            // While arming, the method returns early, so PrimaryAction and SecondaryActions keep
            // their previous values. An ArmingStateId not listed here leaves the candidate list
            // empty, so the widget ends with no primary and no secondary actions.
            case ArmingStateId.Arming:
                IsBusy = true;
                return;
        }

        SecondaryActions.Clear();
        // Must happen before PrimaryAction is chosen, because every candidate's CanExecute returns
        // false while busy.
        IsBusy = false;

        // Example: Disarmed with InAlarm gives Acknowledge, Silence, Arm. Without the acknowledge
        // privilege, Silence becomes primary if it is silenceable and not yet silenced, and
        // otherwise Arm does. All the remaining candidates, executable or not, go to
        // SecondaryActions.
        PrimaryAction = (ExtendedCommand)_commands.FirstOrDefault(command => command.CanExecute(null));
        SecondaryActions.AddRange(_commands.Cast<ExtendedCommand>().Except(new[] { PrimaryAction }),
            NotifyCollectionChangedAction.Add);
    }

    /// <summary>
    /// Arming opens the arming settings page instead of calling the server. On success IsBusy stays
    /// set until the next rebuild clears it.
    /// </summary>
    private async void ExecuteArmAreaCommand()
    {
        IsBusy = true;
        try
        {
            AreaArmingSettingsParameters armingInitialSettings = new()
            {
                AreaEntity = _intrusionAreaWrapper,
                AllowForceArming = InputDevices.Any(x => x.IsInAbnormalState)
            };
            await _navigationService.NavigateAsync(Pages.Pages.AreaArmingSettings.Id, armingInitialSettings);
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while arming intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// Waits synchronously for the privilege check each time CanExecute is queried. It returns
    /// false while busy without checking the privilege at all.
    /// </summary>
    private bool CanExecuteArmAreaCommand()
    {
        return !IsBusy && _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new("{D2EF70FF-0708-4572-B0A6-5DF91AC07E85}")
        }).Result;
    }

    private void ExecuteDisarmAreaCommand()
    {
        IsBusy = true;
        try
        {
            // DisarmZoneAsync is not awaited. The catch here sees only exceptions thrown
            // synchronously before the task starts; later failures are shown by
            // ShowAreaActionFailureAsync. IsBusy is cleared by the next state change.
            ShowAreaActionFailureAsync(_intrusionAreaWrapper.DisarmZoneAsync(), "disarming").FireAndForget();
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while disarming intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// Waits for an area action sent without waiting; a failed call or an answer other than 200 OK
    /// is logged and shown as the error toast, and the widget stops being busy.
    /// </summary>
    private async Task ShowAreaActionFailureAsync(Task<IRestResponse> request, string action)
    {
        try
        {
            var response = await request;
            // A null response also fails this check, since null is not OK. For example, a 403
            // answer throws with that status code in the message, and the catch below reports it.
            if (response?.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Error while {action} intrusion area. Status Code: {response?.StatusCode}");
            }
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while {Action} intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                action, _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    private bool CanExecuteDisarmAreaCommand()
    {
        return !IsBusy && _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new("{C92A01D5-17D6-4112-B7FA-339A1AD3EB7E}")
        }).Result;
    }

    /// <summary>
    /// Follows the same pattern as disarm: the request is sent without waiting, and
    /// ShowAreaActionFailureAsync handles its result.
    /// </summary>
    private void ExecuteSilenceAlarmCommand()
    {
        IsBusy = true;
        try
        {
            ShowAreaActionFailureAsync(_intrusionAreaWrapper.SilenceIntrusionAlarmAsync(), "silencing").FireAndForget();
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while silencing intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// Uses the cached CanSilenceArea instead of a server call. The check turns false once the
    /// alarm is silenced, which also hides Silence from the More sheet.
    /// </summary>
    private bool CanExecuteSilenceAlarmCommand()
    {
        return !IsBusy && IsAreaSilenceable && !IsAreaAlarmSilenced;
    }

    /// <summary>
    /// Uses the same send-and-report pattern as disarm.
    /// </summary>
    private void ExecuteAcknowledgeCommand()
    {
        IsBusy = true;
        try
        {
            ShowAreaActionFailureAsync(_intrusionAreaWrapper.AcknowledgeIntrusionAlarmAsync(), "acknowledging alarm on").FireAndForget();
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while acknowledging alarm on intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// Uses the same blocking privilege check as CanExecuteArmAreaCommand.
    /// </summary>
    private bool CanExecuteAcknowledgeCommand()
    {
        return !IsBusy && _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new("{81b04e90-6797-466f-a267-ce08c7959f97}")
        }).Result;
    }

    /// <summary>
    /// Uses the same send-and-report pattern as disarm. IsBusy stays set until the next rebuild or
    /// a reported failure.
    /// </summary>
    private void ExecuteTriggerAlarmCommand()
    {
        IsBusy = true;
        try
        {
            ShowAreaActionFailureAsync(_intrusionAreaWrapper.TriggerIntrusionAlarmAsync(), "triggering alarm on").FireAndForget();
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while triggering alarm on intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    private bool CanExecuteTriggerAlarmCommand()
    {
        return !IsBusy && _intrusionAreaWrapper.HasPrivilegesAsync(new List<Guid>
        {
            new("{d9ae66a3-ea94-408c-9434-c61db6088433}")
        }).Result;
    }

    /// <summary>
    /// Shows the labels of the secondary actions that can run now, then executes whichever command
    /// the user picks.
    /// </summary>
    private async Task ExecuteMoreCommand()
    {
        try
        {
            var actions = new List<string>();
            // Non-executable secondary actions are left out, so the sheet can be empty apart from
            // Cancel.
            foreach (ExtendedCommand secondaryAction in SecondaryActions)
            {
                if (secondaryAction.CanExecute(null))
                    actions.Add(secondaryAction.ToString());
            }

            var result =
                await _pageDialogService.DisplayActionSheetAsync(
                    ResourcesProvider.GetString(nameof(ResourcesLabels.STE_LABEL_AREA_ACTIONS)),
                    ResourcesProvider.GetString(nameof(ResourcesLabels.STR_CANCEL)), null,
                    actions.ToArray());
            
            // Matches the chosen text against the ToString of every candidate command, so labels
            // must be unique. A result that matches no label, such as Cancel, executes nothing.
            var command = _commands.Cast<ExtendedCommand>().Where(x => string.Equals(x.ToString(), result));
            command.FirstOrDefault()?.Execute(null);
        }
        catch (Exception exception)
        {
            Logger.LogError(exception, "An error has occurred while showing more active alarms");
        }
    }
    
    /// <summary>
    /// The asynchronous work runs without being awaited, and any exception that escapes it is
    /// logged.
    /// </summary>
    private void ExecuteShowActionsCommand(IntrusionInputDeviceEntityWrapper inputDeviceEntityWrapper)
    {
        ExecuteShowActionsCommandAsync(inputDeviceEntityWrapper)
            .OnException(exception => Logger.LogError(exception, "Failed to show actions"))
            .FireAndForget();
    }
    
    /// <summary>
    /// Builds the action sheet for one input from the cached privileges. The sheet is given the
    /// commands themselves, and its return value is not used here.
    /// </summary>
    private async Task ExecuteShowActionsCommandAsync(IntrusionInputDeviceEntityWrapper inputDeviceWrapper)
    {
        try
        {
            ObservableRangeCollection<ExtendedCommand> inputActions = new();

            if (CanViewCameras)
            {
                QueryFilter query = new("ThumbnailId", "RunningState", "Maintenance");
                ObservableCollection<IEntity> cameras = await inputDeviceWrapper.GetCamerasAsync(query);
                // The camera option appears only with the camera privilege and at least one linked
                // camera. The fetched list is captured by the command's closure.
                if (cameras.Count > 0)
                {
                    inputActions.Add(new ExtendedCommand(
                        nameof(ResourcesLabels.STE_LABEL_VIEW_CAMERAS),
                        async () => await ExecuteShowCamerasCommand(cameras),
                        CanExecuteShowCamerasCommand));
                }
            }

            if (CanBypassInput)
            {
                // Whether the sheet offers Bypass or Unbypass depends on the input's IsBypassed
                // value at the moment the sheet opens.
                inputActions.Add(inputDeviceWrapper.IsBypassed
                    ? new ExtendedCommand(
                        nameof(ResourcesLabels.STE_LABEL_UNBYPASS),
                        async () => await ExecuteUnbypassCommand(inputDeviceWrapper),
                        CanExecuteBypassInputCommand)
                    : new ExtendedCommand(
                        nameof(ResourcesLabels.STE_LABEL_BYPASS),
                        async () => await ExecuteBypassCommand(inputDeviceWrapper),
                        CanExecuteBypassInputCommand));
            }

            // When the user has neither privilege, or there are no cameras and no bypass right, no
            // sheet is shown.
            if (inputActions.Count > 0)
            {
                await _pageDialogService.DisplayActionSheetAsync(
                    ResourcesProvider.GetString(nameof(ResourcesLabels.STE_LABEL_INPUT_ACTIONS)),
                    ResourcesProvider.GetString(nameof(ResourcesLabels.STR_CANCEL)), null,
                    inputActions);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while showing input actions for area {IntrusionAreaName}",
                _intrusionAreaWrapper.Name);
        }
    }

    /// <summary>
    /// Only a 200 OK answer counts as success, and a null response fails. On success IsBusy stays
    /// set until the bypass notification leads to a rebuild that clears it.
    /// </summary>
    private async Task ExecuteBypassCommand(IntrusionInputDeviceEntityWrapper inputDeviceWrapper)
    {
        IsBusy = true;
        try
        {
            var response = await inputDeviceWrapper.BypassInputAsync();
            if (response?.StatusCode == HttpStatusCode.OK)
            {
                Logger.LogInformation("Input bypassed, Bypassed Input {InputDeviceName} ({InputDeviceId})",
                    inputDeviceWrapper.Name, inputDeviceWrapper.Id);
            }
            else
            {
                throw new Exception(
                    $"Error bypassing input {inputDeviceWrapper.Name} ({inputDeviceWrapper.Id}. Status Code: {response?.StatusCode}");
            }
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while bypassing input on intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// The navigation request is synchronous, so IsBusy is set and then cleared by the finally
    /// block within the same call.
    /// </summary>
    private void NavigateToIntrusionInput(IntrusionInputDeviceEntityWrapper inputDeviceEntityWrapper)
    {
        IsBusy = true;
        try
        {
            OnNavigationRequested(new List<object> { inputDeviceEntityWrapper });
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while navigating to drawer for Intrusion Input {InputDeviceName} from intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                inputDeviceEntityWrapper.Name, _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Mirrors ExecuteBypassCommand, with the same success rule and the same handling of IsBusy.
    /// </summary>
    private async Task ExecuteUnbypassCommand(IntrusionInputDeviceEntityWrapper inputDeviceWrapper)
    {
        IsBusy = true;
        try
        {
            var response = await inputDeviceWrapper.UnbypassInputAsync();
            if (response?.StatusCode == HttpStatusCode.OK)
            {
                Logger.LogInformation("Input un-bypassed, Un-bypassed Input {InputDeviceName} ({InputDeviceId})",
                    inputDeviceWrapper.Name, inputDeviceWrapper.Id);
            }
            else
            {
                throw new Exception(
                    $"Error cancelling bypass for input {inputDeviceWrapper.Name} ({inputDeviceWrapper.Id}.  Status Code: {response?.StatusCode}");
            }
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while cancelling bypass on intrusion area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
            IsBusy = false;
        }
    }

    /// <summary>
    /// Reads the cached bypass privilege instead of querying the server.
    /// </summary>
    private bool CanExecuteBypassInputCommand()
    {
        return !IsBusy && CanBypassInput;
    }

    /// <summary>
    /// Passes a new list of the captured cameras, with no cancellation. The finally block clears
    /// IsBusy whether the display succeeds or fails.
    /// </summary>
    private async Task ExecuteShowCamerasCommand(IEnumerable<IEntity> cameras)
    {
        IsBusy = true;
        try
        {
            await _cameraPresenterService.ShowCameraFromEntities(cameras.ToList(), null, false,
                CancellationToken.None);
        }
        catch (Exception exception)
        {
            Logger.LogInformation(exception,
                "Error while displaying cameras corresponding to a Intrusion Area {IntrusionAreaName} ({IntrusionAreaId})",
                _intrusionAreaWrapper?.Name, _intrusionAreaWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString(nameof(ResourcesLabels.STR_ERROR_EXECUTE_ACTION)));
        }
        finally
        {
            IsBusy = false;
        }
    }

    private bool CanExecuteShowCamerasCommand()
    {
        return !IsBusy && CanViewCameras;
    }
    
    /// <summary>
    /// Unsubscribes only when destroying. The unsubscribe runs without being awaited, so the base
    /// Destroy call continues before it completes.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            UnsubscribeFromSCFieldChangedHandlerAsync().OnException(ex =>
                    Logger.LogError(ex, "Error while unsubscribing Intrusion Area entities"))
                .FireAndForget();
        }

        base.Destroy(destroying);
    }
}
