using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents the state used when the sign-in is successful.
    /// </summary>
    /// <param name="SignInInfo">
    /// Anchor object for the sign-in.
    /// </param>
    internal sealed record SignInSucceededState(SignInInfo SignInInfo) : IState;
}
