/*
 * Widget view model for an action plan. When a managed item is set, it extracts the
 * IActionPlanEntity, shows the plan's name as the header and works out whether triggering is
 * allowed. TriggerCommand then asks the server to execute the plan. CanTrigger is both a bindable
 * property and the command's can-execute test, so it only becomes true after SetManagedItem has
 * run. A completed trigger closes the widget and shows a short success toast; a failure is traced
 * and shown as a long error toast.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Correlation.Components.Widgets.ViewModels
{
    /// <summary>
    /// ViewModel for the automation widget
    /// </summary>
    public sealed class AutomationWidgetViewModel : WidgetViewModel
    {
        /// <summary>
        /// The comparison uses System.Version ordering. For example, SecurityCenterVersion 5.11.9
        /// is refused, while 5.12 or 5.12.1 passes.
        /// </summary>
        internal static readonly Version MinimumTriggerAutomationSupportScVersion = new Version(5, 12);

        private readonly IToastMessageService _toastMessageService;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly ISecurityCenterService _scService;
        /// <summary>
        /// Backing field for CanTrigger. It stays false until a managed item yielding an action
        /// plan is set.
        /// </summary>
        private bool _canTrigger;

        /// <summary>
        /// Action Plan of the widget
        /// </summary>
        public IActionPlanEntity ActionPlan
        {
            get;
            private set;
        }

        ///<inheritdoc/>
        public override bool SupportCustomAction => true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance can trigger.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can trigger; otherwise, <c>false</c>.
        /// </value>
        public bool CanTrigger
        {
            get => _canTrigger;
            set => SetProperty(ref _canTrigger, value);
        }

        /// <summary>
        /// Trigger command
        /// </summary>
        public IActionCommand TriggerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AutomationWidgetViewModel(IWorkspaceSecurityCenterClient scClient, ISecurityCenterService scService, IToastMessageService toastMessageService, IPageDialogService pageDialogService,
              IUserIdentityClaimsService userIdentityClaimsService, IExternalModuleActionService<DrawerContext> externalModuleActionService, ILogger logger, ICommandBuilder commandBuilder)
            : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _scService = scService;
            _toastMessageService = toastMessageService;
            // The command is built from the execute and can-execute methods below and is added to
            // the base class's _commands collection. Its can-execute delegate just reads
            // CanTrigger.
            _commands.Add(TriggerCommand = commandBuilder.Build(OnCommandTriggerAutomationExecuted, OnCommandTriggerAutomationCanExecute));
            _userIdentityClaimsService = userIdentityClaimsService;
        }

        /// <summary>
        /// Called when [managed item is set].
        /// </summary>
        /// <param name="managedItem">The managed item.</param>
        public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            // ConfigureAwait(true) resumes on the captured synchronization context, so the
            // property setters below run there rather than on a pool thread.
            ActionPlan = await ExtractEntityAsync<IActionPlanEntity>(managedItem).ConfigureAwait(true);

            // When no action plan can be extracted, Header, CanTrigger and the command keep their
            // earlier state.
            if (ActionPlan is not null)
            {
                Header = ActionPlan.Name;
                // Both conditions must hold: the user holds the privilege with this id, and the
                // server version reaches MinimumTriggerAutomationSupportScVersion. If either
                // fails, CanTrigger is false.
                CanTrigger = _userIdentityClaimsService.HasPrivilege("{db2bc00f-1131-45e3-b37f-9dc372797228}") && _scService.SecurityCenterVersion >= MinimumTriggerAutomationSupportScVersion;
            }

            // The base call runs only after ActionPlan, Header and CanTrigger are set.
            await base.SetManagedItem(managedItem, entitiesPrivileges);
        }

        /// <summary>
        /// Determines whether this automation can be triggered.
        /// </summary>
        private bool OnCommandTriggerAutomationCanExecute()
        {
            // The command is only as enabled as CanTrigger, which SetManagedItem computes.
            return CanTrigger;
        }

        /// <summary>
        /// Triggers this automation.
        /// </summary>
        private async void OnCommandTriggerAutomationExecuted()
        {
            // Nothing awaits this async void handler, so the try block below is where every
            // failure of building or executing the plan is caught and reported.
            if (ActionPlan is not null)
            {
                try
                {
                    var actionTask = new BuildActionTask(WorkspaceSecurityCenterClient);
                    var response = await actionTask.BuildExecuteActionPlan(ActionPlan.Id, true);

                    // The close request is made as soon as the call returns and before the
                    // response is checked, so the widget closes even when no response comes back.
                    OnCloseRequested(true);

                    // A null response shows no toast at all, neither success nor error.
                    if (response is not null)
                    {
                        _toastMessageService.DisplayShortToast(Resources.ResourcesProvider.GetString("STR_SUCCESS"));
                    }
                }
                catch (Exception e)
                {
                    // The failure is traced with the plan's name and the exception, then the user
                    // sees a long error toast; the widget is not closed in this path.
                    Application.Current.Trace("Error", $"Unable to trigger action plan {ActionPlan.Name}", e);
                    _toastMessageService.DisplayLongToast(Resources.ResourcesProvider.GetString("STR_ERROR_EXECUTE_ACTION"));
                }
            }
        }
    }
}
