using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents the state required to refresh the OpenId token.
    /// </summary>
    /// <param name="SignInInfo">
    /// The anchor object for the refresh OpenId token process.
    /// </param>
    internal sealed record RefreshOpenIdTokenState(SignInInfo SignInInfo) : IState;
}
