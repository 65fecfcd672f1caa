/*
 * Adds a side menu action with an envelope icon and a localized label. It is visible and enabled
 * from construction, and it navigates to the inbox page when run.
 */
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Application.Pages;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;

namespace Lantedor.Mobile.Application.ExternalActions
{
    /// <summary>
    /// Side menu entry that opens the inbox of received notifications.
    /// </summary>
    internal sealed class InboxExternalAction : ExternalModuleActionBase<SideMenuContext>
    {
        private readonly INavigationService _navigationService;

        public InboxExternalAction(INavigationService navigationService,
            IResourcesProviderService resourcesProviderService,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            _navigationService = navigationService;
            Icon = Icons.Envelop;
            DisplayText = resourcesProviderService.GetString("Str_Inbox");
            // Both flags are set once here and nothing in this class changes them afterwards.
            IsVisible = IsEnable = true;
        }

        protected override Task ExecuteAsync(SideMenuContext context)
        {
            // The navigation task is returned as it is, so a navigation failure reaches whatever
            // awaits ExecuteAsync. A fresh, empty InboxParameters is passed on each run.
            return _navigationService.NavigateAsync(Pages.Pages.Inbox.Id, new InboxParameters(), true);
        }
    }
}
