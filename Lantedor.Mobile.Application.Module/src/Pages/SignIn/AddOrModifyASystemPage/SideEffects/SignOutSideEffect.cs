/*
 * Signs out through the REST sign-in service, using the sign-out method fixed at construction.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Workspace.Services.SignIn;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    public sealed class SignOutSideEffect
    {
        private IRestSignInService _restSignInService;
        private SignOutMethod _signOutMethod;

        public SignOutSideEffect(IRestSignInService restSignInService, SignOutMethod signOutMethod)
        {
            _restSignInService = restSignInService;
            _signOutMethod = signOutMethod;
        }

        /// <summary>
        /// The execution context is ignored. The service's task is returned directly, so its
        /// failures reach whoever awaits it.
        /// </summary>
        public Task ExecuteAsync(Lantedor.FeedbackLoop.ExecutionContext arg) => _restSignInService.SignOutAsync(_signOutMethod);
    }
}
