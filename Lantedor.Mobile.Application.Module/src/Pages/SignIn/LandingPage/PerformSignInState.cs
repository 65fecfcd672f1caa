using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents the state used to perform sign-in.
    /// </summary>
    /// <param name="SignInData">
    /// An object providing sign-in data.
    /// </param>
    /// <param name="SignInInfo">
    /// An object providing sign-in information.
    /// </param>
    internal sealed record PerformSignInState(SignInData SignInData, SignInInfo SignInInfo) : IState;
}
