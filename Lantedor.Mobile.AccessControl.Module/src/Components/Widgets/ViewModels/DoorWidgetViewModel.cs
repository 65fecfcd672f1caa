using System.Collections.Concurrent;
using System.Net;
using System.Windows.Input;
using Lantedor.Client;
using Lantedor.Mobile.AccessControl.Pages;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels;

/// <summary>
/// The two GUIDs declared here are the override and unlock privileges checked in SetManagedItem;
/// the third override privilege and the maintenance privilege checked there are not declared.
/// </summary>
[PrivilegeUsage("{89488826-4ffd-4110-8c6e-e1eaa9f7d95d}", "{6c5daa2a-f973-4f02-91bd-629e01423d00}")]
public sealed class DoorWidgetViewModel : WidgetViewModel
{
	private IDoorEntity? _door;

	private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

	private readonly INavigationService _navigationService;

	private readonly IToastMessageService _toastService;

	private readonly IPageDialogService _pageDialogService;

	private bool _preventMaintenanceCommand;

	private Guid _eventFilterId;

	private bool _canOverrideUnlockSchedule;

	/// <summary>
	/// Indicates if the user has the privileges to override the unlock schedule
	/// </summary>
	public bool CanOverrideUnlockSchedule
	{
		get
		{
			return _canOverrideUnlockSchedule;
		}
		set
		{
			SetProperty(ref _canOverrideUnlockSchedule, value, nameof(CanOverrideUnlockSchedule));
		}
	}

	private bool _canModifyUnlockSchedule;

	/// <summary>
	/// Indicates the editability of the unlock schedule
	/// </summary>
	public bool CanModifyUnlockSchedule
	{
		get
		{
			return _canModifyUnlockSchedule;
		}
		set
		{
			SetProperty(ref _canModifyUnlockSchedule, value, nameof(CanModifyUnlockSchedule));
		}
	}

	private bool _canMaintenanceMode;

	/// <summary>
	/// Indicates if the user has the privileges to toggle the maintenance mode
	/// </summary>
	public bool CanMaintenanceMode
	{
		get
		{
			return _canMaintenanceMode;
		}
		set
		{
			SetProperty(ref _canMaintenanceMode, value, nameof(CanMaintenanceMode));
		}
	}

	private bool _canUnlock;

	/// <summary>
	/// Indicates if the user can unlock the door
	/// </summary>
	public bool CanUnlock
	{
		get
		{
			return _canUnlock;
		}
		set
		{
			SetProperty(ref _canUnlock, value, nameof(CanUnlock));
		}
	}

	private bool _isInMaintenanceMode;

	/// <summary>
	/// Indicates if the door is in maintenance mode
	/// </summary>
	public bool IsInMaintenanceMode
	{
		get
		{
			return _isInMaintenanceMode;
		}
		set
		{
			SetProperty(ref _isInMaintenanceMode, value, OnIsInMaintenanceModeChanged, nameof(IsInMaintenanceMode));
		}
	}

	private bool _isMaintenanceRequested;

	/// <summary>
	/// Indicates if the maintenance mode is requested for the door
	/// </summary>
	public bool IsMaintenanceRequested
	{
		get
		{
			return _isMaintenanceRequested;
		}
		set
		{
			SetProperty(ref _isMaintenanceRequested, value, nameof(IsMaintenanceRequested));
		}
	}

	private bool _isLocked;

	/// <summary>
	/// Indicates if the door is locked
	/// </summary>
	public bool IsLocked
	{
		get
		{
			return _isLocked;
		}
		set
		{
			SetProperty(ref _isLocked, value, OnIsLockedChanged, nameof(IsLocked));
		}
	}

	private Color _lockStatusColor;

	/// <summary>
	/// Color of the lock status
	/// </summary>
	public Color LockStatusColor
	{
		get
		{
			return _lockStatusColor;
		}
		set
		{
			SetProperty(ref _lockStatusColor, value, nameof(LockStatusColor));
		}
	}

	/// <summary>
	/// Text of the lock status of the door
	/// </summary>
	public string LockStatus
	{
		get
		{
			if (!_isLocked || IsInMaintenanceMode)
			{
				return ResourcesProvider.GetString("STR_UNLOCKED");
			}
			return ResourcesProvider.GetString("STR_LOCKED");
		}
	}

	/// <summary>
	/// Indicates if the door schedule is overriden
	/// </summary>
	public bool IsScheduleOverridden
	{
		get
		{
			return _isScheduleOverridden;
		}
		set
		{
			SetProperty(ref _isScheduleOverridden, value, nameof(IsScheduleOverridden));
		}
	}

	private bool _isScheduleOverridden;

	/// <summary>
	/// Text of the lock status of the schedule override
	/// </summary>
	public string OverrideLockStatus
	{
		get
		{
			if (!_isOverrideLocking || IsInMaintenanceMode)
			{
				return ResourcesProvider.GetString("STR_UNLOCKED");
			}
			return ResourcesProvider.GetString("STR_LOCKED");
		}
	}

	private bool _isOpened;

	/// <summary>
	/// Indicates if the door is opened or not
	/// </summary>
	public bool IsOpened
	{
		get
		{
			return _isOpened;
		}
		set
		{
			SetProperty(ref _isOpened, value, OnIsOpenedChanged, nameof(IsOpened));
		}
	}

	public bool IsUnlocked => !IsLocked;

	private EventBase? _lastEvent;

	/// <summary>
	/// Last event received for the door
	/// </summary>
	public EventBase? LastEvent
	{
		get
		{
			return _lastEvent;
		}
		set
		{
			SetProperty(ref _lastEvent, value, nameof(LastEvent));
		}
	}

	/// <summary>
	/// Text of the open status of the door
	/// </summary>
	public string OpenStatus
	{
		get
		{
			if (!_isOpened)
			{
				return ResourcesProvider.GetString("STR_CLOSED");
			}
			return ResourcesProvider.GetString("STR_OPENED");
		}
	}

	/// <summary>
	/// <see cref="ICommand">ICommand</see> tied to unlocking the door
	/// </summary>
	public IActionCommand UnlockCommand { get; private set; }

	/// <summary>
	/// <see cref="ICommand">ICommand</see> tied to setting the door in maintenance mode
	/// </summary>
	public IActionCommand<string> MaintenanceModeCommand { get; private set; }

	/// <summary>
	/// <see cref="ICommand">ICommand</see> tied to set door a schedule override
	/// </summary>
	public IActionCommand OverrideUnlockScheduleCommand { get; private set; }

	/// <summary>
	/// <see cref="ICommand">ICommand</see> tied to navigate to the door monitoring page
	/// </summary>
	public IActionCommand NavigateToDoorMonitoringCommand { get; private set; }

	private bool _isOverrideLocking;

	/// <summary>
	/// Indicates if is override locking
	/// </summary>
	public bool IsOverrideLocking
	{
		get
		{
			return _isOverrideLocking;
		}
		set
		{
			SetProperty(ref _isOverrideLocking, value, OnIsOverrideLockedChanged, nameof(IsOverrideLocking));
		}
	}

	private DateTime _from;

	/// <summary>
	/// Gets the starting date and time of <see cref="T:Lantedor.Sdk.Rest.Client.Client.Interfaces.IAutoUnlockOverride" />
	/// </summary>
	public DateTime From
	{
		get
		{
			return _from;
		}
		set
		{
			SetProperty(ref _from, value, nameof(From));
		}
	}

	private DateTime _to;

	/// <summary>
	/// Gets the ending date and time of <see cref="T:Lantedor.Sdk.Rest.Client.Client.Interfaces.IAutoUnlockOverride" />
	/// </summary>
	public DateTime To
	{
		get
		{
			return _to;
		}
		set
		{
			SetProperty(ref _to, value, nameof(To));
		}
	}

	/// <seealso cref="P:Lantedor.Mobile.Windows.Controls.Widgets.ViewModels.WidgetViewModel.SupportCustomAction" />
	public override bool SupportCustomAction { get; } = true;


	/// <summary>
	/// Initializes a new instance of the <see cref="T:Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels.DoorWidgetViewModel" /> class.
	/// </summary>
	/// <param name="scClient">Instance of the security center client for connecting to Security Center</param>
	/// <param name="navigationService">The service to navigate to different pages</param>
	/// <param name="pageDialogService">The service to interact with the page dialog</param>
	/// <param name="toastService">The service to display a toast</param>
	/// <param name="externalModuleActionService">Service to handle the custom drawer context actions.</param>
	/// <param name="logger">The logger</param>
	/// <param name="commandBuilder">The command builder.</param>
	public DoorWidgetViewModel(IWorkspaceSecurityCenterClient scClient, INavigationService navigationService, IPageDialogService pageDialogService, IToastMessageService toastService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger logger, ICommandBuilder commandBuilder)
		: base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
	{
		_workspaceSecurityCenterClient = scClient;
		_navigationService = navigationService;
		_pageDialogService = pageDialogService;
		_toastService = toastService;
		_commands.Add(UnlockCommand = commandBuilder.Build(ExecuteUnlockCommand));
		_commands.Add(MaintenanceModeCommand = commandBuilder.Build<string>(ExecuteMaintenanceModeCommand));
		_commands.Add(OverrideUnlockScheduleCommand = commandBuilder.Build(ExecuteOverrideUnlockScheduleCommand));
		_commands.Add(NavigateToDoorMonitoringCommand = commandBuilder.Build(ExecuteNavigateToDoorMonitoringCommand));
	}
	protected override void Destroy(bool destroying)
	{
		if (destroying)
		{
			UnsubscribeFromSecurityCenterClientAsync().OnException(delegate(Exception ex)
			{
				LoggerExtensions.LogError(base.Logger, ex, "Error while unsubscribing door events", Array.Empty<object>());
			});
		}
		base.Destroy(destroying);
	}

	/// <summary>
	/// Refresh all widget state with entity information.
	/// </summary>
	private void RefreshState()
	{
		try
		{
			if (_door == null)
			{
				LoggerExtensions.LogError(base.Logger, "Cannot refresh door state. Door is null.", Array.Empty<object>());
				return;
			}
			// While a schedule override exists, IsLocked comes from the override in
			// UpdateIsScheduleOverriddenAsync, so the entity's raw lock state must not overwrite it
			// here.
			IsLocked = ((!IsScheduleOverridden) ? _door.IsLocked : IsLocked);
			IsOpened = _door.DoorOpened;
			IsInMaintenanceMode = _door.MaintenanceModeActive;
			// Resets the toggle to the confirmed state so an unconfirmed or failed maintenance
			// request is discarded on refresh.
			IsMaintenanceRequested = IsInMaintenanceMode;
		}
		catch (Exception exception)
		{
			LoggerExtensions.LogError(base.Logger, exception, "An error has occurred while refreshing door widget", Array.Empty<object>());
		}
	}

	/// <summary>
	/// Sets the door managed by the widget and its privileges
	/// </summary>
	public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges? entitiesPrivileges)
	{
		_door = await ExtractEntityAsync<IDoorEntity>(managedItem);
		string header = string.Empty;
		if (_door != null)
		{
			if (entitiesPrivileges != null && entitiesPrivileges.ContainsEntity(_door))
			{
				CanUnlock = entitiesPrivileges.HasGrantedPrivilege(_door, "{6c5daa2a-f973-4f02-91bd-629e01423d00}");
				// Overriding needs both privileges, and federated doors are always excluded even
				// when both are granted.
				CanOverrideUnlockSchedule = entitiesPrivileges.HasGrantedPrivilege(_door, "{89488826-4ffd-4110-8c6e-e1eaa9f7d95d}") && entitiesPrivileges.HasGrantedPrivilege(_door, "{7d5fbfa3-5b0d-4e1d-b80c-6ef089902793}") && !_door.IsFederated;
				CanMaintenanceMode = entitiesPrivileges.HasGrantedPrivilege(_door, "{95355180-a73a-4059-9e77-b129a2d37051}");
			}
			else
			{
				CanUnlock = false;
				CanOverrideUnlockSchedule = false;
				CanMaintenanceMode = false;
			}
			// Set from the current maintenance state regardless of privileges;
			// OnIsInMaintenanceModeChanged updates it when that state changes.
			CanModifyUnlockSchedule = !IsInMaintenanceMode;
			header = _door.Name;
			// Subscription runs after the privileges are set, because it calls RefreshState, and
			// the property callbacks raised there depend on the current state.
			await UnsubscribeFromSecurityCenterClientAsync();
			await SubscribeToSecurityCenterClientAsync();
		}
		else
		{
			// A null entity releases any filter and handler left from a previously managed door.
			await UnsubscribeFromSecurityCenterClientAsync();
		}
		base.Header = header;
		await base.SetManagedItem(managedItem, entitiesPrivileges);
	}

	/// <summary>
	/// Navigated to widget
	/// </summary>
	/// <param name="parameters">The navigation parameters</param>
	public override async Task OnNavigatedTo(NavigationParameters parameters)
	{
		await base.OnNavigatedTo(parameters);
		// Only on back navigation, so changes made on the monitoring or override pages show up
		// without waiting for a cache notification.
		if (parameters.IsNavigatingBack)
		{
			RefreshState();
		}
	}

	/// <summary>
	/// Navigate to the DoorMonitoringPage
	/// </summary>
	private async void ExecuteNavigateToDoorMonitoringCommand()
	{
		DoorMonitoringParameters parameters = new DoorMonitoringParameters
		{
			Door = _door
		};
		await _navigationService.NavigateAsync(Pages.Pages.DoorMonitoringPage.Id, parameters, true);
	}

	/// <summary>
	/// Action triggered when receiving an event.
	/// </summary>
	private void OnEventReceived(object? sender, EventReceivedArgs e)
	{
		// The client raises events for every filter it holds, so anything not coming from this
		// door is dropped.
		if (_door == null || e.Event?.SourceEntityType != "Doors" || e.Event.SourceEntity != _door.Id)
		{
			return;
		}
		LastEvent = e.Event;
	}

	private void OnIsInMaintenanceModeChanged()
	{
		RaisePropertyChanged("LockStatus");
		RaisePropertyChanged("OverrideLockStatus");
		UpdateStatusColor();
		// Maintenance mode locks out schedule editing; leaving it restores editability.
		CanModifyUnlockSchedule = !_isInMaintenanceMode;
		// Keeps the bound toggle equal to the actual state so ExecuteMaintenanceModeCommand sees
		// no pending request.
		IsMaintenanceRequested = IsInMaintenanceMode;
	}

	private void OnIsLockedChanged()
	{
		RaisePropertyChanged("IsUnlocked");
		RaisePropertyChanged("LockStatus");
		UpdateStatusColor();
	}

	private void OnIsOverrideLockedChanged()
	{
		RaisePropertyChanged("OverrideLockStatus");
	}

	private void OnIsOpenedChanged()
	{
		RaisePropertyChanged("OpenStatus");
	}

	private async void ExecuteOverrideUnlockScheduleCommand()
	{
		try
		{
			RefreshState();
			OverrideDoorScheduleParameters parameters = new OverrideDoorScheduleParameters
			{
				Door = _door
			};
			await _navigationService.NavigateAsync(Pages.Pages.OverrideDoorSchedule.Id, parameters);
		}
		catch (Exception e)
		{
			LoggerExtensions.LogError(base.Logger, e, "An error has occurred while navigating to override door schedule", Array.Empty<object>());
			_toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
		}
	}

	/// <summary>
	/// Sets the in maintenance mode when the command is executed.
	/// </summary>
	private async void ExecuteMaintenanceModeCommand(string parameter)
	{
		if (_door == null)
		{
			LoggerExtensions.LogError(base.Logger, "Cannot set the door in maintenance. Door is null.", Array.Empty<object>());
		}
		else
		{
			// Set by the cache callback when the server changed maintenance mode; the toggle
			// update it causes re-fires this command once, and that single run must not open the
			// dialog or send an update.
			if (_preventMaintenanceCommand)
			{
				_preventMaintenanceCommand = false;
				return;
			}
			// No request differs from the door's current state, so there is nothing to confirm or
			// send.
			if (IsMaintenanceRequested == _door.MaintenanceModeActive)
			{
				return;
			}
			bool result = await _pageDialogService.DisplayAlertAsync(string.Empty, ResourcesProvider.GetString("STR_MESSAGE_AC_SYNCHRONIZATION_ACTION"), ResourcesProvider.GetString("STR_OK"), ResourcesProvider.GetString("STR_CANCEL"));
			if (result)
			{
				// The entity is changed before the PATCH because UpdateAsync sends the entity
				// itself.
				_door.MaintenanceModeActive = IsMaintenanceRequested;
				try
				{
					IRestResponse patchResponse = await _workspaceSecurityCenterClient.UpdateAsync(_door);
					// Any status other than OK, or a null response, falls through to the rollback
					// below without a toast.
					if (patchResponse?.StatusCode == HttpStatusCode.OK)
					{
						IsInMaintenanceMode = IsMaintenanceRequested;
						LoggerExtensions.LogInformation(base.Logger, "Changed door maintenance mode, Maintenance mode set to {IsMaintenanceRequested} on door {DoorName} ({DoorId})", new object[3] { IsMaintenanceRequested, _door.Name, _door.Id });
						return;
					}
				}
				catch (Exception e)
				{
					LoggerExtensions.LogInformation(base.Logger, e, "Error while trying to change maintenance mode on door {DoorName} ({DoorId})", new object[2]
					{
						_door?.Name,
						_door?.Id
					});
					_toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
				}
			}
			// Reached on cancel, failure or exception: flips the toggle back and restores the
			// entity so it matches the server again.
			IsMaintenanceRequested = !IsMaintenanceRequested;
			if (_door != null && _door.MaintenanceModeActive != IsMaintenanceRequested)
			{
				_door.MaintenanceModeActive = IsMaintenanceRequested;
			}
		}
	}

	/// <summary>
	/// Unlocks the door when the command is executed.
	/// </summary>
	private async void ExecuteUnlockCommand()
	{
		try
		{
			if (_door == null)
			{
				LoggerExtensions.LogError(base.Logger, "Cannot unlock door. Door is null.", Array.Empty<object>());
				return;
			}
			await _door.UnlockAsync();
			LoggerExtensions.LogInformation(base.Logger, "Door unlocked, Unlocked door {DoorName} ({DoorId})", new object[2] { _door.Name, _door.Id });
		}
		catch (Exception e)
		{
			LoggerExtensions.LogInformation(base.Logger, e, "Error while trying to unlock door {DoorName} ({DoorId})", new object[2]
			{
				_door?.Name,
				_door?.Id
			});
			_toastService.DisplayLongToast(ResourcesProvider.GetString("STR_ERROR_APPLY_CHANGES"));
		}
	}

	/// <summary>
	/// Subscribes the events
	/// </summary>
	private async Task SubscribeDoorEventsAsync()
	{
		EventFilter filter = new EventFilter();
		filter.EventTypes.Add("AccessAbsentSupervisor");
		filter.EventTypes.Add("AccessAntipassbackViolation");
		filter.EventTypes.Add("AccessCardAndPINTimeout");
		filter.EventTypes.Add("AccessDeniedByAccessRule");
		filter.EventTypes.Add("AccessEscortNotSupported");
		filter.EventTypes.Add("AccessEscortRequired");
		filter.EventTypes.Add("AccessExpiredCredential");
		filter.EventTypes.Add("AccessGranted");
		filter.EventTypes.Add("AccessInactiveCredential");
		filter.EventTypes.Add("AccessInactivePerson");
		filter.EventTypes.Add("AccessInsufficientPrivileges");
		filter.EventTypes.Add("AccessInvalidPin");
		filter.EventTypes.Add("AccessLostCredential");
		filter.EventTypes.Add("AccessNoAccessRuleAssigned");
		filter.EventTypes.Add("AccessOutOfSchedule");
		filter.EventTypes.Add("AccessRefused");
		filter.EventTypes.Add("AccessSecondCardholderRequired");
		filter.EventTypes.Add("AccessStolenCredential");
		filter.EventTypes.Add("AccessUnassignedCredential");
		filter.EventTypes.Add("AccessUnknownCredential");
		filter.EventTypes.Add("AccessValidCardInactivePIN");
		filter.EventTypes.Add("AccessValidCardInvalidPin");
		filter.EventTypes.Add("DoorClose");
		filter.EventTypes.Add("DoorEntryAssumed");
		filter.EventTypes.Add("DoorEntryDetected");
		filter.EventTypes.Add("DoorForcedOpen");
		filter.EventTypes.Add("DoorLock");
		filter.EventTypes.Add("DoorManuallyUnlocked");
		filter.EventTypes.Add("DoorNoEntryDetected");
		filter.EventTypes.Add("DoorOpen");
		filter.EventTypes.Add("DoorOpenedForTooLong");
		filter.EventTypes.Add("DoorOpenWhileLockSecure");
		filter.EventTypes.Add("DoorPullStationActivated");
		filter.EventTypes.Add("DoorPullStationNormal");
		filter.EventTypes.Add("DoorRexOff");
		filter.EventTypes.Add("DoorRexOn");
		filter.EventTypes.Add("DoorScheduledLock");
		filter.EventTypes.Add("DoorScheduledUnlock");
		filter.EventTypes.Add("DoorSupervisorInAccessRule");
		filter.EventTypes.Add("DoorSupervisorInUnlockingSchedule");
		filter.EventTypes.Add("DoorTamper");
		filter.EventTypes.Add("DoorUnlock");
		// The returned id is kept so UnsubscribeDoorEventsAsync can remove exactly this filter;
		// Guid.Empty means no filter was added.
		_eventFilterId = await base.WorkspaceSecurityCenterClient.AddFilter(filter);
	}

	/// <summary>
	/// Unsubscribes the events
	/// </summary>
	private async Task UnsubscribeDoorEventsAsync()
	{
		if (_eventFilterId != Guid.Empty)
		{
			await base.WorkspaceSecurityCenterClient.RemoveFilter(_eventFilterId);
			_eventFilterId = Guid.Empty;
		}
	}

	/// <summary>
	/// Subscribes to the door events and field changes and other Security Center client information related task
	/// </summary>
	private async Task SubscribeToSecurityCenterClientAsync()
	{
		if (_door == null)
		{
			LoggerExtensions.LogError(base.Logger, "Failed to subscribe to door events. Door is null.", Array.Empty<object>());
			return;
		}
		// Clears the previous door's event so it is not shown under the new header.
		LastEvent = null;
		// The handler is attached before the filter is added so no event delivered right after
		// registration is missed.
		_workspaceSecurityCenterClient.EventReceived += OnEventReceived;
		await SubscribeDoorEventsAsync();
		await base.EntityCache.DetectFieldChangeAsync(() => _door.MaintenanceModeActive, delegate(IEntity entity, bool newValue, bool oldValue)
		{
			// Each callback replaces _door with the instance the cache reports, so later commands
			// work on the up-to-date entity.
			_door = entity as IDoorEntity;
			if (newValue != IsInMaintenanceMode)
			{
				// A server-side change must not be treated as a user request when the toggle
				// binding re-fires MaintenanceModeCommand.
				_preventMaintenanceCommand = true;
				IsInMaintenanceMode = newValue;
			}
			return Task.CompletedTask;
		});
		await base.EntityCache.DetectFieldChangeAsync(() => _door.IsLocked, delegate(IEntity entity, bool newValue, bool oldValue)
		{
			_door = entity as IDoorEntity;
			IsLocked = newValue;
			return Task.CompletedTask;
		});
		await base.EntityCache.DetectFieldChangeAsync(() => _door.DoorOpened, delegate(IEntity entity, bool newValue, bool oldValue)
		{
			_door = entity as IDoorEntity;
			IsOpened = newValue;
			return Task.CompletedTask;
		});
		// Re-reads the override whenever the door's override relation changes, passing the new
		// entity so the stale _door is not used.
		await base.EntityCache.DetectRelationChangeAsync(() => _door.GetAutoUnlockOverrideAsync(), null, async delegate(IEntity newEntity, IEntity oldEntity)
		{
			await UpdateIsScheduleOverriddenAsync(newEntity as IDoorEntity);
		});
		// Runs after the watchers are registered so the state read here is not missed between
		// reading and watching.
		RefreshState();
		// Not awaited so subscribing is not delayed by the override request; errors are logged
		// inside.
		UpdateIsScheduleOverriddenAsync().FireAndForget();
	}

	/// <summary>
	/// Unsubscribe to all Access Controller client information related task
	/// </summary>
	private async Task UnsubscribeFromSecurityCenterClientAsync()
	{
		// Removing the filter first stops deliveries before the handler is detached.
		await UnsubscribeDoorEventsAsync();
		_workspaceSecurityCenterClient.EventReceived -= OnEventReceived;
	}

	private void UpdateStatusColor()
	{
		// Maintenance takes precedence over the lock state, matching LockStatus, which reports
		// unlocked during maintenance.
		if (IsInMaintenanceMode)
		{
			LockStatusColor = Lantedor.Mobile.Windows.Controls.Services.ThemeService.GetColor("MaintenanceColor");
		}
		else if (IsLocked)
		{
			LockStatusColor = Lantedor.Mobile.Windows.Controls.Services.ThemeService.GetColor("ForegroundColorSecondary");
		}
		else if (!IsLocked)
		{
			LockStatusColor = Lantedor.Mobile.Windows.Controls.Services.ThemeService.GetColor("SuccessColor");
		}
	}

	/// <summary>
	/// Update if schedule is overriden
	/// </summary>
	/// <param name="door">Use only for <see cref="M:Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels.DoorWidgetViewModel.SubscribeToSecurityCenterClientAsync" /></param>
	private async Task UpdateIsScheduleOverriddenAsync(IDoorEntity? door = null)
	{
		try
		{
			// The explicit door comes only from the relation-change callback; other callers fall
			// back to the current entity.
			door = door ?? _door;
			if (door == null)
			{
				LoggerExtensions.LogError(base.Logger, "Cannot update overriden schedule. Door is null.", Array.Empty<object>());
			}
			else
			{
				IAutoUnlockOverride overrideSchedule = await door.GetAutoUnlockOverrideAsync();
				if (overrideSchedule != null)
				{
					IsScheduleOverridden = true;
					// A pending override does not change the displayed lock yet; for example, an
					// unlocking override starting in one hour leaves IsLocked at the door's own
					// value until then.
					IsLocked = overrideSchedule.Start <= DateTime.UtcNow ? (!overrideSchedule.IsUnlocking) : door.IsLocked;
					IsOverrideLocking = !overrideSchedule.IsUnlocking;
					// Start and End are compared against UtcNow above, so they are treated as UTC
					// and converted only for display.
					From = overrideSchedule.Start.ToLocalTime();
					To = overrideSchedule.End.ToLocalTime();
				}
				else
				{
					IsScheduleOverridden = false;
					IsLocked = door.IsLocked;
				}
			}
		}
		catch (Exception ex)
		{
			LoggerExtensions.LogError(base.Logger, ex, "Error while updating the override unlock schedule status of the door", Array.Empty<object>());
		}
	}
}
