/*
 * Side-menu action, labelled with the call string and call icon, that opens calling. If the call
 * service reports an active call, the user goes back to that call; otherwise the app navigates to
 * the address book page. The side-menu context passed to ExecuteAsync is not read.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using static Lantedor.Mobile.Sipelia.Data.Pages;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using NavigationParameters = Lantedor.Mobile.Core.Navigation.NavigationParameters;

namespace Lantedor.Mobile.Sipelia.ExternalActions;

internal sealed class ShowAddressBookAction : ExternalModuleActionBase<SideMenuContext>
{
    private readonly INavigationService _navigationService;
    private readonly ICallService _callService;

    public ShowAddressBookAction(
        INavigationService navigationService,
        ICallService callService,
        ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        _navigationService = navigationService;
        _callService = callService;

        // Enabled unconditionally, so the entry shows whatever the call state; ExecuteAsync picks
        // the destination at click time.
        IsEnable = true;
        DisplayText = ResourcesProvider.GetString("STE_LABEL_CALL");
        Icon = Icons.action_call;
    }

    protected override async Task ExecuteAsync(SideMenuContext context)
    {
        if (_callService.HasActiveCall())
        {
            await _callService.NavigateToActiveCallAsync();
        }
        else
        {
            await _navigationService.NavigateAsync(AddressBook.Id);
        }
    }
}
