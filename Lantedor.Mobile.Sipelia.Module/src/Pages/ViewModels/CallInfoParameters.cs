/*
 * Navigation parameter carrying a CallInfo; CallContentViewModel.InitializeAsync accepts only this
 * type and reads the call from it.
 */
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels
{
    public sealed class CallInfoParameters : NavigationParameters
    {
        public CallInfo CallInfo {get;init;}

        public CallInfoParameters(CallInfo callInfo)
        {
            CallInfo = callInfo;
        }
    }
}
