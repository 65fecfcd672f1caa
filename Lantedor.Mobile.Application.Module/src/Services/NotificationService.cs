/*
 * Turns security-center notifications into envelopes, stores the mailbox ones, and shows local
 * notifications through a flood guard that holds back bursts of flood-protected envelopes. Clicks
 * on shown or push notifications come back as results, and these run envelope behavior only while
 * logged on. A push result that arrives before logon is held in single deferred slots and replayed
 * once workspace modules load. The flood guard is built from role settings when modules load and
 * dropped on disconnect, so nothing is displayed while it is null. A set of received notification
 * ids filters repeated deliveries until the mailbox is emptied.
 */
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace Lantedor.Mobile.Application.Services
{
	/// <summary>
	/// Service to handle the notifications.
	/// </summary>
	internal class NotificationService : INotificationService
	{
		#region fields

		private readonly IThreadService _threadService;
		private readonly IEnvelopeBuilderService _envelopeBuilderService;
		private readonly ILocalNotificationService _localNotificationService;
		private readonly IMailboxService _mailboxService;
		private readonly INavigationService _navigationService;
		private readonly IPageDialogService _pageDialogService;
		private readonly IPushNotificationService _pushNotificationService;
		private readonly IToastMessageService _toastService;
		private readonly IWorkspace _workspace;
		private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
		private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
		private readonly ILogger _logger;
		/// <summary>
		/// Null until modules load, and null again after a disconnect; while it is null, received
		/// envelopes are neither counted nor shown.
		/// </summary>
		private NotificationFloodGuard _notificationFloodGuard;

		/// <summary>
		/// Set only for a push result that arrives before logon for a mailbox notification; the
		/// next EnvelopesChanged consumes it by marking the matching envelope read.
		/// </summary>
		private OfflineNotification _deferredMailboxNotification;
		/// <summary>
		/// Single slot, paired with the result below: a later result received before logon
		/// overwrites an earlier one, and OnWorkspaceModulesLoaded replays and clears both.
		/// </summary>
		private OfflineNotification _deferredNotification;
		private INotificationResult _deferredNotificationResult;
		/// <summary>
		/// UniqueIds of notifications already handled, used to drop repeated deliveries; it grows
		/// until the mailbox raises Emptied.
		/// </summary>
		private readonly HashSet<Guid> _notificationsReceived = new();

		#endregion fields

		/// <summary>
		/// Indicate if the push notifications is enabled.
		/// </summary>
		public bool ArePushNotificationsEnabled => _pushNotificationService.AreRemoteNotificationsEnabled();

		#region constructor
		/// <summary>
		/// Initialize a new instance of a <see cref="NotificationService"/> class.
		/// </summary>
		/// <param name="localNotificationService">The <see cref="ILocalNotificationService"/> service used when a notification is received.</param>
		/// <param name="scClient">The <see cref="IWorkspaceSecurityCenterClient"/> used to interact with the security center.</param>
		/// <param name="pushNotificationService">The <see cref="IPushNotificationService"/> used to receive notification from users.</param>
		/// <param name="toastService">The <see cref="IToastMessageService"/> used display message to the user.</param>
		/// <param name="navigationService">The <see cref="INavigationService"/> used to navigate to an other page.</param>
		/// <param name="workspace">The <see cref="IWorkspace"/> used to load the modules.</param>
		/// <param name="pageDialogService">The <see cref="IPageDialogService"/> used to display dialog windows.</param>
		/// <param name="threadService">The <see cref="IThreadService"/> used to run actions on the UI thread.</param>
		/// <param name="envelopeBuilderService">The <see cref="IEnvelopeBuilderService"/> used to create envelope from notification.</param>
		/// <param name="logger">The <see cref="ILogger{TCategoryName}"/> instance.</param>
		public NotificationService(
			ILocalNotificationService localNotificationService,
			IWorkspaceSecurityCenterClient scClient,
			IPushNotificationService pushNotificationService,
			IToastMessageService toastService,
			INavigationService navigationService,
			IWorkspace workspace,
			IPageDialogService pageDialogService,
			IThreadService threadService,
			IEnvelopeBuilderService envelopeBuilderService,
			IMailboxService mailboxService,
			IRoleAdvancedSettingsService roleAdvancedSettingsService,
			ILogger<NotificationService> logger)
		{
			_threadService = threadService;
			_envelopeBuilderService = envelopeBuilderService;
			_toastService = toastService;
			// The mailbox service goes through ThrowIfNull and is subscribed to without a check,
			// while every other event source is null-checked before subscribing.
			_mailboxService = mailboxService.ThrowIfNull();
			_navigationService = navigationService;
			_localNotificationService = localNotificationService;
			_workspaceSecurityCenterClient = scClient;
			_pageDialogService = pageDialogService;
			_pushNotificationService = pushNotificationService;
			_workspace = workspace;
			_roleAdvancedSettingsService = roleAdvancedSettingsService;
			_logger = logger;

			if (_workspaceSecurityCenterClient != null)
			{
				_workspaceSecurityCenterClient.NotificationReceived += OnNotificationReceived;
				_workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;
			}

			if (_workspace != null)
			{
				_workspace.ModulesLoaded += OnWorkspaceModulesLoaded;
			}

			if (_pushNotificationService != null)
			{
				_pushNotificationService.PushNotificationResultReceived += OnOfflineNotificationResultReceived;
			}

			_mailboxService.EnvelopesChanged += OnEnvelopesChanged;
			_mailboxService.Emptied += OnMailboxEmptied;
		}

		private void OnMailboxEmptied(object sender, EventArgs e)
		{
			_notificationsReceived.Clear();
		}

		private void OnEnvelopesChanged(object sender, EventArgs b)
		{
			// Any mailbox change clears delivered local notifications before the deferred envelope
			// lookup.
			_localNotificationService.CancelAllDelivered();

			//isread is set to false in OnOfflineNotification.
			//work around because if the notification is handled in the background,
			//then isRead is never updated.
			if (_deferredMailboxNotification != null)
			{
				// Matches by UniqueId; the slot is cleared even when no envelope matches, so the
				// read flag is applied at most once.
				INotificationEnvelope deferredEnvelope = _mailboxService.GetEnvelopes()?.FirstOrDefault(e => e.UniqueId.Equals(_deferredMailboxNotification.UniqueId));
				if (deferredEnvelope != null)
				{
					deferredEnvelope.IsRead = true;
				}
				_deferredMailboxNotification = null;
			}
		}
		#endregion constructor

		#region OnNotificationReceived

		private async void OnNotificationReceived(object sender, Notification notification)
		{
			IEntity entity = null;

			try
			{
				//we receive the same notification twice.
				if (_notificationsReceived.Contains(notification.UniqueId))
				{
					return;
				}

				_logger.LogDebug("Notification received");

				_notificationsReceived.Add(notification.UniqueId);

				// If the fetch fails, entity stays null and processing continues, so envelopes are
				// still built without the source entity; GetSourceEntityAsync also yields null
				// when logged off or when the source is Guid.Empty.
				entity = await GetSourceEntityAsync(notification.SourceEntity);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Unable to get source entity");
			}

			try
			{
				IList<INotificationEnvelope> envelopes =
					await _envelopeBuilderService.CreateEnvelopesAsync(entity, notification);
				if (envelopes is not null)
				{
					List<INotificationEnvelope> currentNotifications =
						new List<INotificationEnvelope>(_mailboxService.GetEnvelopes());
					// Only envelopes not already in the mailbox, as compared by Except, are
					// inserted and shown.
					List<INotificationEnvelope> envelopesToTakeCare = envelopes.Except(currentNotifications).ToList();
					// Non-mailbox notifications skip insertion, but their new envelopes are still
					// passed on for display.
					if (notification.IsInMailbox)
					{
						await _mailboxService.InsertEnvelopesAsync(envelopesToTakeCare);
					}

					foreach (INotificationEnvelope envelope in envelopesToTakeCare)
					{
						// Display goes through the flood guard, which may suppress it or, when the
						// guard is null, drop it.
						ShowEnvelopeNotificationAsync(envelope);
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception occurred while creating notification");
			}
		}

		/// <summary>
		/// Takes the display task itself so that local and push results share one path; a faulted
		/// task is skipped without calling the envelope.
		/// </summary>
		internal async Task OnNotificationResult(INotificationEnvelope envelope, Task<INotificationResult> result)
		{
			try
			{
				if (!result.IsFaulted)
				{
					INotificationResult notificationResult = result.Result;
					// The envelope always receives the result first; default execution follows
					// only for clicks or in-app actions, when the envelope opts into the default
					// behavior and the client is logged on.
					await envelope.OnNotificationResult(_navigationService, notificationResult);
					if (notificationResult.Action is NotificationAction.Clicked or NotificationAction.InAppAction)
					{
						if (envelope.UseDefaultBehaviorWhenNotificationClicked)
						{
							if (_workspaceSecurityCenterClient.IsLoggedOn)
							{
								//Calling SCS only if already logged
								await envelope.Execute(notificationResult.ClickedAction);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Unable to process notification result for {EnvelopeType}",envelope.GetType());
			}
		}

		#endregion OnNotificationReceived

		#region OnNotificationsSuspended

		private void OnNotificationsSuspended()
		{
			// The guard is read on the main thread and the toast is skipped if a disconnect has
			// set it to null by then.
			_threadService.InvokeOnMainThreadAsync(() =>
			{
				if (_notificationFloodGuard != null)
				{
					// Shows the clamped timeout, which is at least 10 seconds.
					_toastService.DisplayLongToast(
						string.Format(ResourcesProvider.GetString("STR_TOO_MANY_NOTIFICATIONS_SUSPEND"),
							_notificationFloodGuard.SuspendTimeout.TotalSeconds));
				}
			});
		}

		#endregion OnNotificationsSuspended

		#region OnOfflineNotificationResultReceived

		private void OnOfflineNotificationResultReceived(object sender, INotificationResult result)
		{
			// Bridges the event to the async overload; the task is not awaited, and OnException
			// logs its failures.
			OnOfflineNotificationResultReceived(sender as OfflineNotification, result)
				.OnException(e =>
				{
					_logger.LogError(e, "Exception occurred OnOfflineNotificationResultReceived");
				}).FireAndForget();
		}

		internal async Task OnOfflineNotificationResultReceived(OfflineNotification notification, INotificationResult result)
		{
			// The SC API cannot be called before logon, so the result is parked for
			// OnWorkspaceModulesLoaded; mailbox notifications are also parked for the read-flag
			// update in OnEnvelopesChanged.
			if (!_workspaceSecurityCenterClient.IsLoggedOn)
			{
				_deferredNotification = notification;
				_deferredNotificationResult = result;

				if (notification.IsInMailbox)
				{
					_deferredMailboxNotification = notification;
				}

				return;
			}

			IEntity entity = null;

			try
			{
				_logger.LogDebug("Notification result received Offline action clicked {ClickedAction}", result.ClickedAction);

				entity = await GetSourceEntityAsync(notification.SourceEntity);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Unable to get source entity");
			}

			try
			{
				IList<INotificationEnvelope> envelopes =
					await _envelopeBuilderService.CreateEnvelopesAsync(entity, notification);
				if (envelopes != null)
				{
					// Only the first built envelope receives the result; Task.FromResult wraps it
					// so OnNotificationResult handles it like a completed local display.
					INotificationEnvelope envelope = envelopes.FirstOrDefault();

					if (envelope != null)
					{
						await OnNotificationResult(envelope, Task.FromResult(result));
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception occurred while handling deferred notification action");
			}
		}

		#endregion OnOfflineNotificationResultReceived

		#region OnShowNotification

		/// <summary>
		/// Invoked by the flood guard for each envelope it lets through; being async void, it must
		/// catch its own failures.
		/// </summary>
		private async void OnShowNotification(INotificationEnvelope envelope)
		{
			try
			{
				NotificationOptions notificationOptions = await envelope.GetNotificationOptions();

				await _threadService.InvokeOnMainThreadAsync(() =>
				{
					// Push permission is checked at display time; when it is off, the envelope is
					// not shown but stays in the mailbox if it was inserted.
					if (ArePushNotificationsEnabled)
					{
						// The continuation runs whether NotifyAsync succeeds or faults, and it
						// returns to the main thread to process the user's response.
						_localNotificationService.NotifyAsync(notificationOptions)
							.ContinueWith(
								(result) =>
								{
									_threadService
										.InvokeOnMainThreadAsync(async () =>
											await OnNotificationResult(envelope, result));
								})
							.OnException(e =>
							{
								_logger.LogError(e, "Exception occurred while displaying local notification");
							})
							.FireAndForget();
					}
				});
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Unable to show notification");
			}
		}

		#endregion OnShowNotification

		#region OnWorkspaceModulesLoaded

		private void OnWorkspaceModulesLoaded(object sender, EventArgs eventArgs)
		{
			OnWorkspaceModulesLoaded()
				.OnException(e =>
				{
					_logger.LogError(e, "Exception occurred OnWorkspaceModulesLoaded");
				})
				.FireAndForget();
		}
		
		/// <summary>
		/// Replays the parked push result now that the SC API is usable, then rebuilds the flood
		/// guard so that role settings available after loading take effect.
		/// </summary>
		internal async Task OnWorkspaceModulesLoaded()
		{
			try
			{
				//because OnOfflineNotificationResultReceived calls SC API, it can only be
				//called after modules are loaded.
				if (_deferredNotification != null && _deferredNotificationResult != null)
				{
					await OnOfflineNotificationResultReceived(_deferredNotification, _deferredNotificationResult);
					_deferredNotification = null;
					_deferredNotificationResult = null;
				}

				RefreshNotificationFloodGuard();
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "Exception occurred OnWorkspaceModulesLoaded");
			}
		}

		#endregion OnWorkspaceModulesLoaded

		#region OnClientDisconnected

		private void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs disconnectedEventArgs)
		{
			// Dropping the guard stops all display until modules load again and a new guard is
			// built.
			_notificationFloodGuard?.Dispose();
			_notificationFloodGuard = null;
		}

		#endregion OnClientDisconnected

		#region EnableNotificationsAsync

		/// <summary>
		/// This method can be used to tell the user to enable push notifications.
		/// Cannot enable from the app, but can open settings page.
		/// </summary>
		public async Task<bool> EnableNotificationsAsync(bool enable)
		{
			await _threadService.InvokeOnMainThreadAsync(async () =>
			{
				string enableString = ArePushNotificationsEnabled
					? ResourcesProvider.GetString("STE_LABEL_DISABLE")
					: ResourcesProvider.GetString("STE_LABEL_ENABLE");
				string title = ArePushNotificationsEnabled
					? ResourcesProvider.GetString("STE_LABEL_NOTIFICATIONS_ALLOWED")
					: ResourcesProvider.GetString("STE_LABEL_NOTIFICATIONS_NOT_ALLOWED");
				string question =
					string.Format(ResourcesProvider.GetString("STE_MESSAGE_INFO_MODIFY_NOTIFICATIONS_FROM_APP_SETTINGS"), enableString.ToLower());
				string positive = ResourcesProvider.GetString("Str_Settings");
				string negative = ResourcesProvider.GetString("STE_LABEL_LATER");

				bool acceptedToGoToSettings =
					await _pageDialogService.DisplayAlertAsync(title, question, positive, negative);
				if (acceptedToGoToSettings)
				{
					AppInfo.ShowSettingsUI();
				}
			});
			return false;
		}

		#endregion EnableNotificationsAsync

		#region UnregisterFromPushNotificationsAsync

		/// <inheritdoc/>
		public Task UnregisterFromPushNotificationsAsync()
		{
			return _pushNotificationService.UnregisterDeviceFromPushNotificationsAsync();
		}

		#endregion UnregisterFromPushNotificationsAsync

		#region RefreshPushHandleTokenAsync

		/// <inheritdoc/>
		public Task RefreshPushHandleTokenAsync()
		{
			return _pushNotificationService.RefreshPushHandleTokenAsync();
		}

		#endregion RefreshPushHandleTokenAsync

		#region GetSourceEntityAsync

		/// <summary>
		/// Get the source entity.
		/// </summary>
		/// <param name="sourceEntity">The source entity.</param>
		/// <returns>The source entity.</returns>
		private async Task<IEntity> GetSourceEntityAsync(Guid sourceEntity)
		{
			// Skipping the call when logged off gives callers a null entity instead of a failure;
			// only Name, FirstName and LastName are requested.
			if (sourceEntity == Guid.Empty || !_workspaceSecurityCenterClient.IsLoggedOn) return null;
			return await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(sourceEntity,
				"Name", "FirstName", "LastName");
		}

		#endregion GetSourceEntityAsync

		#region RefreshNotificationFloodGuard

		private void RefreshNotificationFloodGuard()
		{
			// The old guard is disposed first, which releases its debouncer before the replacement
			// is built.
			_notificationFloodGuard?.Dispose();
			
			// Each limit starts from its setting's default and is replaced by the role value when
			// TryGetValue finds one; the guard constructor then applies its lower bounds.
			TimeSpan suspendThreshold =
				TimeSpan.FromSeconds(AdvancedSettingDefinitions.NotificationFloodSuspendThreasholdCheckInSeconds.DefaultValue);
			int graceCount = AdvancedSettingDefinitions.NotificationFloodSuspendThreasholdCheckCount.DefaultValue;
			TimeSpan suspendTimeoutThreshold =
				TimeSpan.FromSeconds(AdvancedSettingDefinitions.NotificationFloodSuspendTimeoutInSeconds.DefaultValue);

			if (_roleAdvancedSettingsService.TryGetValue(
				    AdvancedSettingDefinitions.NotificationFloodSuspendThreasholdCheckInSeconds.Name,
				    out int secondsThreshold))
			{
				suspendThreshold = TimeSpan.FromSeconds(secondsThreshold);
			}

			if (_roleAdvancedSettingsService.TryGetValue(
				    AdvancedSettingDefinitions.NotificationFloodSuspendThreasholdCheckCount.Name, out int count))
			{
				graceCount = count;
			}

			if (_roleAdvancedSettingsService.TryGetValue(
				    AdvancedSettingDefinitions.NotificationFloodSuspendTimeoutInSeconds.Name,
				    out int timeoutThresholdThreshold))
			{
				suspendTimeoutThreshold = TimeSpan.FromSeconds(timeoutThresholdThreshold);
			}

			_notificationFloodGuard =
				new NotificationFloodGuard(OnShowNotification, OnNotificationsSuspended, suspendThreshold,
					suspendTimeoutThreshold, graceCount);
		}

		#endregion RefreshNotificationFloodGuard

		#region ShowEnvelopeNotificationAsync

		private void ShowEnvelopeNotificationAsync(INotificationEnvelope envelope)
		{
			// With no guard, the envelope is neither counted nor displayed.
			_notificationFloodGuard?.Trigger(envelope);
		}

		#endregion ShowEnvelopeNotificationAsync

		#region Nested Classes

		/// <summary>
		/// Counts flood-protected envelopes per debounce period and suspends their display when one
		/// period exceeds the grace count, raising the suspended callback on entry; envelopes not
		/// marked ProtectAgainstFlood always pass through.
		/// </summary>
		private class NotificationFloodGuard : IDisposable
		{
			#region Fields

			private readonly Debouncer _debouncer;
			private readonly int _graceCount;
			private readonly Action<INotificationEnvelope> _showNotificationAction;
			private readonly Action _suspendedAction;
			private readonly TimeSpan _suspendThreshold;
			private readonly TimeSpan _suspendTimeoutThreshold;

			private bool _suspended;
			private DateTime _suspendedTime;
			private int _triggerCount;
			private bool _waitNextDebounce;

			#endregion Fields

			#region Properties

			public TimeSpan SuspendTimeout => _suspendTimeoutThreshold;

			#endregion Properties

			#region Constructor

			public NotificationFloodGuard(
				Action<INotificationEnvelope> showNotificationAction,
				Action suspendedAction,
				TimeSpan suspendThreshold,
				TimeSpan suspendTimeoutThreshold,
				int graceCount)
			{
				// Lower bounds are a grace count of at least 2 and a timeout and threshold of at
				// least 10 and 5 seconds; for example, a configured threshold of 3 seconds becomes
				// 5.
				_graceCount = Math.Max(2, graceCount);

				_suspendTimeoutThreshold = suspendTimeoutThreshold > TimeSpan.FromSeconds(10)
					? suspendTimeoutThreshold
					: TimeSpan.FromSeconds(10);

				_suspendThreshold = suspendThreshold > TimeSpan.FromSeconds(5)
					? suspendThreshold
					: TimeSpan.FromSeconds(5);

				_showNotificationAction = showNotificationAction;
				_suspendedAction = suspendedAction;

				// Both Debouncer timing arguments are the threshold in milliseconds, for example
				// 5000 at the 5-second floor.
				_debouncer = new Debouncer(false, OnDebounce,
					(int)_suspendThreshold.TotalMilliseconds, (int)_suspendThreshold.TotalMilliseconds);
			}

			#endregion Constructor

			#region IDispose implementation

			public void Dispose()
			{
				_debouncer.Dispose();
			}

			#endregion IDispose implementation

			#region Event handlers

			/// <summary>
			/// Called by the debouncer; each call closes a counting period, so the count is read
			/// and reset before any branch.
			/// </summary>
			private void OnDebounce()
			{
				bool isOverFloodThreshold = _triggerCount > _graceCount;
				_triggerCount = 0;

				//if currently suspended, we need a clear debounce without too many notification
				if (_suspended && !_waitNextDebounce)
				{
					//the suspended state will last as long as there
					//are new notifications or if we are not past the timeout
					if (_suspendedTime + _suspendTimeoutThreshold > DateTime.Now - _suspendThreshold)
					{
						return;
					}

					// Past the timeout the guard stays suspended for one more period; the next
					// call takes the else branch and either suspends again if that period exceeded
					// the grace count or lifts the suspension.
					_waitNextDebounce = true;
				}
				else
				{
					_waitNextDebounce = false;

					// With a grace count of 2, three protected envelopes in one period trigger a
					// suspension; two do not.
					if (isOverFloodThreshold)
					{
						_suspendedTime = DateTime.Now;
						_suspended = true;

						// The callback fires on each entry into suspension, not on each suppressed
						// envelope.
						_suspendedAction.Invoke();
					}
					else
					{
						_suspended = false;
					}
				}
			}

			#endregion Event handlers

			#region Public methods

			public void Trigger(INotificationEnvelope envelope)
			{
				bool displayNotification = true;

				if (envelope.ProtectAgainstFlood)
				{
					// Counted and re-armed even while suspended, so continued traffic feeds the
					// periods that decide when the suspension ends.
					_triggerCount++;
					_debouncer.Trigger();

					if (_suspended)
					{
						displayNotification = false;
					}
				}

				if (displayNotification)
				{
					_showNotificationAction.Invoke(envelope);
				}
			}

			#endregion Public methods
		}
		#endregion Nested Classes
	}
}
