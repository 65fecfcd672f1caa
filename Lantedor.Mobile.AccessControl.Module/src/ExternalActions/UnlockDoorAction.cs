/*
 * Provides an unlock command for one door and disables the command while that door is reported
 * unlocked. The constructor builds an event filter for four door event types. If the client is
 * already logged on, it registers that filter with the server and starts listening to events;
 * otherwise both steps wait for the Connected event, and listening stops on Disconnected.
 * Executing looks the door up in a debounced entity cache, remembers its id and unlocks it, after
 * which incoming events for that door flip IsEnable and Icon. Disposing unhooks the connection
 * handlers, then stops listening and removes the server filter in the background.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AccessControl.ExternalActions
{
    public sealed class UnlockDoorAction : ExternalModuleActionBase<SipeliaDoorRequestContext>
    {
        #region Service references
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ILogger _logger;
        #endregion

        private readonly IEntityCacheTask _entityCache;
        /// <summary>
        /// Holds the door that the last successful lookup in ExecuteAsync found; OnEventReceived
        /// reacts only to events whose source entity equals this id.
        /// </summary>
        private Guid _doorId;
        /// <summary>
        /// Holds the server-side id of the registered event filter; Guid.Empty means no filter is
        /// registered yet, which is the condition AddDoorFilterAsync checks.
        /// </summary>
        private Guid _filterId;
        private bool _isDisposed = false;
        private readonly EventFilter _doorFilter;

        public UnlockDoorAction(
            IWorkspaceSecurityCenterClient scClient,
            ILogger<UnlockDoorAction> logger, ICommandBuilder commandBuilder) : base(commandBuilder)
        {
            Icon = Icons.ToggleDoorUnlock;
            DisplayText = ResourcesProvider.GetString("Str_Unlock");
            IsEnable = true;
            _logger = logger;
            _doorFilter = new EventFilter();
            _doorFilter.EventTypes.Add("DoorLock");
            _doorFilter.EventTypes.Add("DoorUnlock");
            _doorFilter.EventTypes.Add("DoorForcedOpen");
            _doorFilter.EventTypes.Add("DoorManuallyUnlocked");

            _workspaceSecurityCenterClient = scClient;
            _workspaceSecurityCenterClient.Connected += OnWorkspaceSecurityCenterClientConnected;
            _workspaceSecurityCenterClient.Disconnected += OnWorkspaceSecurityCenterClientDisconnected;
            _entityCache = _workspaceSecurityCenterClient.BuildEntityMonitor(debounce: 1000, maxDebouce: 10000);

            if (_workspaceSecurityCenterClient.IsLoggedOn)
            {
                // Filter registration runs without being awaited because a constructor cannot
                // await; any failure is only logged.
                AddDoorFilterAsync()
                    .ContinueWith(task => _logger.LogDebug("Adding doorfilter completed with success"))
                    .OnException(ex => _logger.LogError("An error occured while adding doorFilter")).FireAndForget();

                Subscribe();
            }
        }

        protected override async Task ExecuteAsync(SipeliaDoorRequestContext context)
        {
            if (context == null)
            {
                _logger.LogWarning("Context can't be null");
                throw new ArgumentNullException("context can't be null");
            }

            // The door id is recorded only after the door is found, so a failed lookup leaves the
            // previously tracked door in place.
            IDoorEntity door = await _entityCache.GetEntityAsync<IDoorEntity>(context.DoorId);

            if (door == null)
            {
                _logger.LogDebug("No door found with provided Id");
                throw new ArgumentException("provided door id returned null");
            }

            _doorId = context.DoorId;

            _logger.LogInformation($"Unlocking door {door.Name} ({door.Id})");
            await door.UnlockAsync();
        }


        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _workspaceSecurityCenterClient.Connected -= OnWorkspaceSecurityCenterClientConnected;
                _workspaceSecurityCenterClient.Disconnected -= OnWorkspaceSecurityCenterClientDisconnected;
                _isDisposed = true;
                // Cleanup runs without being awaited because Dispose is synchronous; errors from
                // removing the filter are only logged.
                DisposeOfSubscription().OnException(ex => _logger.LogError(ex, "An error occured while disposing UnlockDoorAction"))
                           .FireAndForget();
            }
            base.Dispose(isDisposing);
        }

        private async Task DisposeOfSubscription()
        {
            Unsubscribe();
            await _workspaceSecurityCenterClient.RemoveFilter(_filterId);
        }


        private void OnEventReceived(object sender, EventReceivedArgs e)
        {
            EventBase eventReceived = e.Event;
            // Null events and events from any other door leave the action's state unchanged.
            if (eventReceived == null || eventReceived.SourceEntity != _doorId)
            {
                _logger.LogDebug("Received door event not relevant to process");
                return;
            }

            // Any of the three unlock-type events disables the action and shows the denied icon,
            // DoorLock restores both, and other event types change nothing.
            if (eventReceived.EventType == "DoorUnlock"
                || eventReceived.EventType == "DoorForcedOpen"
                || eventReceived.EventType == "DoorManuallyUnlocked")
            {
                IsEnable = false;
                Icon = Icons.ToggleDoorUnlockDenied;
                return;
            }

            if (eventReceived.EventType == "DoorLock")
            {
                IsEnable = true;
                Icon = Icons.ToggleDoorUnlock;
            }
        }

        private async Task AddDoorFilterAsync()
        {
            // The filter is registered only once: after a reconnect the existing filter id is kept
            // and no second filter is added.
            if (_filterId == Guid.Empty)
            {
                _filterId = await _workspaceSecurityCenterClient.AddFilter(_doorFilter);
            }
        }

        private void OnWorkspaceSecurityCenterClientConnected(object sender, ConnectedEventArgs e)
        {
            AddDoorFilterAsync()
                    .ContinueWith(task => _logger.LogDebug("Adding doorfilter completed with success"))
                    .OnException(ex => _logger.LogError("An error occured while adding doorFilter")).FireAndForget();

            Subscribe();
        }

        /// <summary>
        /// A disconnect stops only event listening; the filter id is kept, so reconnecting
        /// resubscribes without registering the filter again.
        /// </summary>
        private void OnWorkspaceSecurityCenterClientDisconnected(object sender, DisconnectedEventArgs e)
        {
            Unsubscribe();
        }

        private void Subscribe() => _workspaceSecurityCenterClient.EventReceived += OnEventReceived;
        private void Unsubscribe() => _workspaceSecurityCenterClient.EventReceived -= OnEventReceived;
    }
}
