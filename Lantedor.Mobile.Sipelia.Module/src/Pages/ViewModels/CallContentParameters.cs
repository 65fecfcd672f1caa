/*
 * Navigation parameter naming a call by id, which the call container page declines and answers
 * with a refresh.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class CallContentParameters : NavigationParameters
    {
        public Guid CallId {get;init;}

        public CallContentParameters(Guid callId)
        {
            CallId = callId;
        }
    }
}
