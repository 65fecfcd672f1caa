/*
 * Drives the input-device widget. SetManagedItem loads and wraps the device, sets the header, and
 * grants the bypass and area-navigation commands from privileges. It then finds the area that
 * holds the input and subscribes to state changes; the widget must be bound this way before
 * Destroy can unsubscribe. Each matching state-change notification replaces the wrapper so the
 * view rebinds. The bypass command compares the toggle's requested value with the actual bypass
 * state, sends a bypass or unbypass request with a timeout, and resets the toggle on failure or on
 * a server-side bypass change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Microsoft.Extensions.Logging;
#nullable enable

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;

/// <summary>
/// View model of the input widget.
/// </summary>
[PrivilegeUsage(["{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}", "{29bc30eb-34d0-45d5-a00f-82384a89f8b3}"])]
public sealed class InputWidgetViewModel : WidgetViewModel
{
    private readonly IToastMessageService _toastService;
    private readonly IMapService _mapService;
    private readonly IIntrusionEntityStateChangeNotifier _intrusionEntityStateChangeNotifier;

    /// <summary>
    /// Limits how long ExecuteBypass waits for either a bypass or an unbypass response.
    /// </summary>
    private readonly TimeSpan BypassCommandTimeout = TimeSpan.FromSeconds(5);

    private IntrusionInputDeviceEntityWrapper? _inputWrapper;
    private EventBase? _lastEvent;
    /// <summary>
    /// Both command flags start false, so the commands stay disabled until SetManagedItem grants
    /// them.
    /// </summary>
    private bool _bypassCanExecute = false;
    private bool _navigateToIntrusionAreaCommandCanExecute = false;
    /// <summary>
    /// The value the view's toggle asks for; ExecuteBypass acts only when it differs from
    /// IsBypassed.
    /// </summary>
    private bool _isBypassedRequested = false;
    private IIntrusionAreaEntity? _inputArea;

    /// <inheritdoc />
    public override bool SupportCustomAction { get; } = true;

    /// <inheritdoc />
    public InputWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        IToastMessageService toastService,
        IMapService mapService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        IIntrusionEntityStateChangeNotifier intrusionEntityStateChangeNotifier,
        ILogger<InputWidgetViewModel> logger,
        ICommandBuilder commandBuilder) : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _toastService = toastService;
        _mapService = mapService;
        _intrusionEntityStateChangeNotifier = intrusionEntityStateChangeNotifier;

        // Each command's can-execute delegate reads the matching property, so later changes to
        // that property decide whether it runs.
        _commands.Add(BypassCommand = commandBuilder.Build(ExecuteBypass, () => BypassCanExecute));
        _commands.Add(NavigateToIntrusionAreaCommand = commandBuilder.Build(ExecuteNavigateToIntrusionArea, () => NavigateToIntrusionAreaCommandCanExecute));
    }

    /// <summary>
    /// Gets the input device wrapper displayed in the view.
    /// </summary>
    public IntrusionInputDeviceEntityWrapper? InputWrapper
    {
        get => _inputWrapper;
        set => SetProperty(ref _inputWrapper, value);
    }

    /// <summary>
    /// Gets the last event received from the server.
    /// </summary>
    public EventBase? LastEvent
    {
        get => _lastEvent;
        set => SetProperty(ref _lastEvent, value);
    }

    /// <summary>
    /// Gets whether the input device is in a bypassed state.
    /// </summary>
    public bool IsBypassed => InputWrapper?.BypassStateId == BypassStateId.Bypassed;

    /// <summary>
    /// Gets or sets whether a bypass of the input device is requested.
    /// </summary>
    public bool IsBypassedRequested
    {
        get => _isBypassedRequested;
        set => SetProperty(ref _isBypassedRequested, value);
    }

    /// <summary>
    /// Gets the area that is linked to the input device.
    /// </summary>
    public IIntrusionAreaEntity? InputArea
    {
        get => _inputArea;
        set => SetProperty(ref _inputArea, value);
    }

    /// <summary>
    /// Gets the header content separator.
    /// </summary>
    /// <remarks>
    /// Header content contains additional information about the header, specifically the alarm state for deterrent inputs. We need to show a seperator between header content and the header.
    /// </remarks>
    public string HeaderContentSeparator => string.IsNullOrEmpty(InputWrapper?.AlarmStateId.ToText()) ? string.Empty : " | ";

    /// <summary>
    /// Bypass command.
    /// </summary>
    public IActionCommand BypassCommand { get; }

    /// <summary>
    /// Determines whether the bypass command can be executed.
    /// </summary>
    public bool BypassCanExecute
    {
        get => _bypassCanExecute;
        set => SetProperty(ref _bypassCanExecute, value);
    }

    /// <summary>
    /// Navigate to intrusion area command.
    /// </summary>
    public IActionCommand NavigateToIntrusionAreaCommand { get; }

    /// <summary>
    /// Determines whether the navigate to intrusion area command can be executed.
    /// </summary>
    public bool NavigateToIntrusionAreaCommandCanExecute
    {
        get => _navigateToIntrusionAreaCommandCanExecute;
        set => SetProperty(ref _navigateToIntrusionAreaCommandCanExecute, value);
    }

    /// <inheritdoc />
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges? entitiesPrivileges)
    {
        // The managed item must implement IEntity; only its Id is used to fetch the full input
        // device from the server.
        InputWrapper = await ExtractWrapper((IEntity)managedItem);
        // When no input device is found, the method returns early, so privileges, area,
        // subscription and the base call are all skipped.
        if (InputWrapper == null)
            return;

        Header = InputWrapper.Name;
        // Starts the toggle at the real bypass state so ExecuteBypass sees no pending change.
        IsBypassedRequested = IsBypassed;

        // Bypass privilege
        BypassCanExecute = entitiesPrivileges != null
            && entitiesPrivileges.ContainsEntity(InputWrapper.Id)
            && entitiesPrivileges.HasGrantedPrivilege(InputWrapper.Id, "{29FF7A66-0B39-4F1F-B169-6E7DFC57B10F}");

        // Navigate privilege
        NavigateToIntrusionAreaCommandCanExecute = WorkspaceSecurityCenterClient.IdentityClaims.GrantedPrivileges.Contains(new Guid("{29bc30eb-34d0-45d5-a00f-82384a89f8b3}"));

        // Both the area lookup and the subscription read InputWrapper, so they must come after the
        // early return above.
        InputArea = await GetInputArea();
        await SubscribeToFieldChangesAsync(InputWrapper);

        // The base implementation runs last, after this widget's own state is set.
        await base.SetManagedItem(managedItem, entitiesPrivileges);
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);

        // On a back navigation, IsBypassed is re-raised so the view reads it again from the
        // current wrapper.
        if (parameters.IsNavigatingBack)
        {
            // Make sure we don't inherit state from child widgets
            RaisePropertyChanged(nameof(IsBypassed));
        }
    }

    private async Task<IntrusionInputDeviceEntityWrapper?> ExtractWrapper(IEntity managedItem)
    {
        // Requests only this item's Id, so at most the first result is used.
        var entities = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IIntrusionInputDeviceEntity>(new List<Guid>() { managedItem.Id });
        var device = entities.FirstOrDefault();
        return device != null ? new IntrusionInputDeviceEntityWrapper(device) : null;
    }

    private async Task<IIntrusionAreaEntity?> GetInputArea()
    {
        try
        {
            // Relies on SetManagedItem having set InputWrapper. The loop walks the unit's areas in
            // order and returns the first whose inputs include this input's Id; for example, with
            // areas A and B and the input only in B, A's inputs are checked and then B is
            // returned.
            var unit = await WorkspaceSecurityCenterClient.GetEntityAsync<IIntrusionUnitEntity>(InputWrapper!.Unit);
            var areas = await unit.GetIntrusionAreasAsync();

            foreach (IIntrusionAreaEntity area in areas.Cast<IIntrusionAreaEntity>())
            {
                var inputs = await area.GetInputsAsync();
                var matchingInputs = inputs.Where(x => x.Id == InputWrapper.Id).ToArray();
                if (matchingInputs.Any())
                    return area;
            }
        }
        catch (Exception e)
        {
            // Any failure in the lookup is only logged, and the widget carries on with no area.
            Logger.LogError(e, "An error has occurred while getting intrusion Area");
        }

        // Returned both after an error and when no area of the unit holds the input.
        return null;
    }

    private async Task SubscribeToFieldChangesAsync(IInputDeviceEntity inputDeviceEntity)
    {
        // The handler is attached only after listening starts for this single device.
        await _intrusionEntityStateChangeNotifier.ListenToAsync(new List<IEntity>() { inputDeviceEntity });
        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged += OnMeaningfulEntityStateChanged;
    }

    private void OnMeaningfulEntityStateChanged(object? sender, Workspace.EntitySynchronization.StateChange.MeaningfulEntityStateChangeEventArgs e)
    {
        // The checks are independent, so one notification that changes several properties can
        // replace the wrapper more than once.
        if (e.ChangedProperties.Contains(nameof(IIntrusionInputDeviceEntity.InputState)))
            InputWrapper = (IntrusionInputDeviceEntityWrapper)e.Entity;

        if(e.ChangedProperties.Contains(nameof(IIntrusionInputDeviceEntity.AlarmState)))
        {
            InputWrapper = (IntrusionInputDeviceEntityWrapper)e.Entity;
            // The separator depends on the alarm state text, so it needs its own change
            // notification.
            RaisePropertyChanged(nameof(HeaderContentSeparator));
        }

        if(e.ChangedProperties.Contains(nameof(IIntrusionInputDeviceEntity.BypassedState)))
        { 
            InputWrapper = (IntrusionInputDeviceEntityWrapper)e.Entity;
            // A bypass change from the server also resets the toggle to the new actual state.
            IsBypassedRequested = IsBypassed;
        }
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
        if (destroying)
        {
            // Unsubscribing is not awaited, and any error is only logged, so teardown goes on at
            // once.
            UnsubscribeFromFieldChangesAsync().OnException((ex) => Logger.LogError(ex, "Error while unsubscribing Intrusion Input entities")).FireAndForget();
        }

        base.Destroy(destroying);
    }

    private async Task UnsubscribeFromFieldChangesAsync()
    {
        // Uses the device Id that SetManagedItem subscribed with.
        await _intrusionEntityStateChangeNotifier.StopListeningToAsync(InputWrapper!.Id);
        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged -= OnMeaningfulEntityStateChanged;
    }

    /// <summary>
    /// As an async void command handler, any exception must be caught here, so errors become a log
    /// entry and a toast.
    /// </summary>
    private async void ExecuteNavigateToIntrusionArea()
    {
        try
        {
            if (InputArea is not null)
            {
                // No location is given, so the cache is queried without the range limit, and an area
                // map object is preferred when one exists.
                var intrusionAreaMapObjects = _mapService is null ? null : await _mapService.QueryCacheAsync(mapObject => (mapObject as IEntityMapObject)?.EntityId == InputArea.Id, location: null);
                // The cast to object? lets the first map object, if any, fall back to the area
                // entity itself.
                object? itemToNavigateTo = (object?)intrusionAreaMapObjects?.FirstOrDefault() ?? InputArea;
                if (itemToNavigateTo is not null)
                {
                    OnNavigationRequested(new[] { itemToNavigateTo });
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "An error has occurred while navigating to Intrusion Area page");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
    }

    private async void ExecuteBypass()
    {
        try
        {
            // Runs only with the bypass privilege, a loaded device and a pending change; for
            // example, IsBypassed false with IsBypassedRequested true sends a bypass request.
            if (BypassCanExecute && InputWrapper is not null && IsBypassed != IsBypassedRequested)
            {
                // The current state picks the direction: a bypassed input is unbypassed, otherwise
                // it is bypassed.
                if (IsBypassed)
                {
                    var response = await InputWrapper.UnbypassInputAsync().TimeoutAfter(BypassCommandTimeout);
                    // Only HTTP 200 counts as success; a null response or any other status throws
                    // into the catch below.
                    if (response?.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Logger.LogInformation("Input un-bypassed, Un-bypassed Input {InputName} ({InputId})", InputWrapper.Name, InputWrapper.Id);
                    }
                    else
                    {
                        throw new Exception($"Error un-bypassing input {InputWrapper.Name} ({InputWrapper.Id}.  Status Code: {response?.StatusCode}");
                    }
                }
                else
                {
                    var response = await InputWrapper.BypassInputAsync().TimeoutAfter(BypassCommandTimeout);
                    // The same success rule as the unbypass path.
                    if (response?.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Logger.LogInformation("Input bypassed, Bypassed Input {InputName} ({InputId})", InputWrapper.Name, InputWrapper.Id);
                    }
                    else
                    {
                        throw new Exception($"Error bypassing input {InputWrapper.Name} ({InputWrapper.Id}. Status Code: {response?.StatusCode}");
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Failures are logged at information level and shown as a short toast.
            Logger.LogInformation(e, "Error while trying to perform action on input {InputName} ({InputId})", InputWrapper?.Name, InputWrapper?.Id);
            _toastService?.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
            // Puts the toggle back to the real state; for example, if a bypass request from false
            // to true fails, IsBypassedRequested returns to false.
            IsBypassedRequested = IsBypassed;
        }
    }
}
