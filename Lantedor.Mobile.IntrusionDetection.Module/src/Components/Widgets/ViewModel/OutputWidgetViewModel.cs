/*
 * Widget view model that shows one intrusion output device and lets the user trigger its
 * behaviors. SetManagedItem binds the device wrapper, reads its output state and trigger
 * privilege, then subscribes to state changes. The trigger command sends the request and holds
 * IsBusy until a state change event arrives or a five-second wait ends. Destroy unsubscribes.
 * IsBusy and HasTriggerPrivilege together drive IsTriggerCommandEnabled and the command's
 * can-execute check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.EntitySynchronization.StateChange;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel
{
    [PrivilegeUsage(new string[] { "{1e86af99-963d-410e-9307-8a04fd3222af}", "{2e01687e-8049-4ca5-9c17-947a8da71abe}" })]
    public sealed class OutputWidgetViewModel : WidgetViewModel
    {
        private readonly IIntrusionEntityStateChangeNotifier _intrusionEntityStateChangeNotifier;
        private readonly IToastMessageService _toastService;
        // Milliseconds a successful trigger keeps the widget busy, unless a state change event
        // clears IsBusy first.
        private const int actionTimeoutMs = 5000;
        private bool _isBusy;
        private IntrusionOutputDeviceEntityWrapper _outputWrapper;
        private OutputStateId _outputStateId;
        private bool _hasTriggerPrivilege;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                SetProperty(ref _isBusy, value, nameof(IsBusy));
                // IsTriggerCommandEnabled is derived from IsBusy, so bound views need their own
                // notification for it.
                RaisePropertyChanged(nameof(IsTriggerCommandEnabled));
            }
        }

        public OutputStateId OutputStateId
        {
            get => _outputStateId;
            private set => SetProperty(ref _outputStateId, value, nameof(OutputStateId));
        }

        public bool HasTriggerPrivilege
        {
            get => _hasTriggerPrivilege;
            private set
            {
                SetProperty(ref _hasTriggerPrivilege, value, nameof(HasTriggerPrivilege));
                RaisePropertyChanged(nameof(IsTriggerCommandEnabled));
                // The command's can-execute check also reads this value, so the command is told to
                // re-evaluate.
                TriggerOutputCommand?.RaiseCanExecuteChanged();
            }
        }

        public bool IsTriggerCommandEnabled => HasTriggerPrivilege && !IsBusy;

        public ObservableCollection<OutputBehavior> OutputBehaviors => _outputWrapper?.OutputBehaviors;

        // One more than the number of behaviors: 3 behaviors give 4, and with no wrapper or no
        // behavior list the count is 1.
        public int BehaviorCount => (_outputWrapper?.OutputBehaviors?.Count).GetValueOrDefault() + 1;

        public IAsyncCommand<OutputBehavior> TriggerOutputCommand { get; }

        public override bool SupportCustomAction { get; } = true;

        public OutputWidgetViewModel(
            IWorkspaceSecurityCenterClient scClient,
            IPageDialogService pageDialogService,
            IToastMessageService toastService,
            IExternalModuleActionService<DrawerContext> externalModuleActionService,
            IIntrusionEntityStateChangeNotifier intrusionEntityStateChangeNotifier,
            ILogger<OutputWidgetViewModel> logger,
            ICommandBuilder commandBuilder)
            : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _intrusionEntityStateChangeNotifier = intrusionEntityStateChangeNotifier;
            _toastService = toastService;
            // The command runs TriggerOutputAsync, gated by CanExecuteTriggerOutputCommand, and is
            // also added to the base class's _commands list.
            TriggerOutputCommand = commandBuilder.Build<OutputBehavior>(TriggerOutputAsync, CanExecuteTriggerOutputCommand);
            _commands.Add(TriggerOutputCommand);
        }

        // Ignores the behavior argument, so only busy state and privilege decide.
        private bool CanExecuteTriggerOutputCommand(OutputBehavior arg)
        {
            return !IsBusy && HasTriggerPrivilege;
        }

        private async Task ExecuteTriggerOutput(OutputBehavior outputBehavior)
        {
            try
            {
                IsBusy = true;
                IRestResponse response = await _outputWrapper.TriggerOutputAsync(outputBehavior.OutputBehaviorId, default(CancellationToken?));
                // A null response also fails this test, since null never equals OK, so it throws
                // as well, with an empty status in the message.
                if (response?.StatusCode != HttpStatusCode.OK)
                {
                    throw new HttpRequestException($"Error executing command {outputBehavior.Name}. (Status Code: {response?.StatusCode})");
                }

                // Keeps IsBusy true after a successful call for up to five seconds;
                // OnMeaningfulEntityStateChanged may clear it sooner.
                await Task.Delay(actionTimeoutMs);
            }
            catch (Exception)
            {
                // Every failure, including the non-OK status thrown above, ends as a short toast
                // naming the behavior, and nothing is rethrown.
                _toastService?.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION", false) + " " + outputBehavior.Name);
            }
            finally
            {
                // Runs after success, failure or the delay, so busy state is cleared in every
                // case.
                IsBusy = false;
            }
        }

        // Registers the device with the notifier, then attaches the handler; the notifier's event
        // is shared, so the handler filters by entity id.
        private async Task SubscribeToSecurityCenterClientAsync(IOutputDeviceEntity outputDeviceEntity)
        {
            await _intrusionEntityStateChangeNotifier.ListenToAsync(new List<IEntity> { outputDeviceEntity });
            _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged += OnMeaningfulEntityStateChanged;
        }

        private void OnMeaningfulEntityStateChanged(object sender, MeaningfulEntityStateChangeEventArgs e)
        {
            // Only an OutputState change for the same device id as the bound wrapper updates the
            // state.
            if (e.ChangedProperties.Contains("OutputState") && e.Entity is IntrusionOutputDeviceEntityWrapper outputWrapper
                && _outputWrapper != null && outputWrapper.Id == _outputWrapper.Id)
            {
                _outputWrapper.OutputState = outputWrapper.OutputState;
                // A state string that does not parse falls back to default(OutputStateId).
                OutputStateId = Enum.TryParse(_outputWrapper.OutputState, out OutputStateId stateId) ? stateId : default(OutputStateId);
            }

            // Clears busy for every event received, whatever entity or property it concerns.
            IsBusy = false;
        }

        private async Task UnsubscribeFromSecurityCenterClientAsync(IOutputDeviceEntity outputDeviceEntity)
        {
            await _intrusionEntityStateChangeNotifier.StopListeningToAsync(_outputWrapper.Id);
            _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged -= OnMeaningfulEntityStateChanged;
        }

        public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            // A null item leaves the widget unchanged.
            if (managedItem == null)
                return;

            // Direct cast: an item of any other type throws InvalidCastException.
            _outputWrapper = (IntrusionOutputDeviceEntityWrapper)managedItem;
            TriggerOutputCommand.RaiseCanExecuteChanged();
            OutputStateId = Enum.TryParse(_outputWrapper.OutputState, out OutputStateId outputStateId) ? outputStateId : default(OutputStateId);
            // Checks only the first of the two privileges in the class attribute; the result feeds
            // IsTriggerCommandEnabled and the command's can-execute check.
            HasTriggerPrivilege = await _outputWrapper.HasPrivilegesAsync(new List<Guid> { new Guid("{1e86af99-963d-410e-9307-8a04fd3222af}") });
            Header = _outputWrapper?.Name ?? string.Empty;
            // Subscription and the base call come last, after state, privilege and header are set.
            await SubscribeToSecurityCenterClientAsync(_outputWrapper);
            await base.SetManagedItem(managedItem, entitiesPrivileges);
        }

        protected override void Destroy(bool destroying)
        {
            if (_outputWrapper != null)
                UnsubscribeFromSecurityCenterClientAsync(_outputWrapper).FireAndForget();

            base.Destroy(destroying);
        }

        private async Task TriggerOutputAsync(OutputBehavior behavior)
        {
            await ExecuteTriggerOutput(behavior);
        }
    }
}
