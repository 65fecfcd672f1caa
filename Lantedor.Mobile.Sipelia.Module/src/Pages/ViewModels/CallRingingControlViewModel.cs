/*
 * Ringing-state call panel that adds nothing of its own; it only forwards the call service, the
 * leave-call navigation service and the command builder to the shared call content base class.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class CallRingingControlViewModel : CallContentViewModel
    {
        public CallRingingControlViewModel(
            ICallService callService,
            INavigateOutOfCallService goBackFromCallService,
            ICommandBuilder commandBuilder)
            : base(callService, goBackFromCallService, commandBuilder)
        {
        }
    }
}
