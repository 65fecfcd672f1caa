using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents the state used to determine the validity of SignInInfo.
    /// </summary>
    /// <param name="SignInInfo">
    /// Information that needs to be validated.
    /// </param>
    /// <param name="TokenGetter">
    /// Function used to get the authentication token.
    /// </param>
    internal sealed record DetermineSignInInfoValidityState(
        SignInInfo SignInInfo, 
        Func<SignInInfo, Task<TokenInfo>> TokenGetter
    ) : IState;
}
