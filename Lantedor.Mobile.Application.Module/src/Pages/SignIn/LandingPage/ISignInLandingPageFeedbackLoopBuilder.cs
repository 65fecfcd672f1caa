using System;
using System.Threading.Tasks;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Workspace.Services.SignIn;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage;

/// <summary>
/// Fluent builder for the landing page loop; configure callbacks and feedback before Build, which
/// starts from the given state.
/// </summary>
internal interface ISignInLandingPageFeedbackLoopBuilder
{
    /// <summary>
    /// Creates the <see cref="IFeedbackLoop"/>.
    /// </summary>
    /// <param name="initialState">Initial state of the feedback loop.</param>
    /// <returns>An instance of <see cref="IFeedbackLoop"/>.</returns>
    IFeedbackLoop Build(IState initialState);

    /// <summary>
    /// Invokes the callback if the server status resolved.
    /// </summary>
    /// <param name="onServerStatusReceived">Callback invoked when receiving the resolved status.</param>
    /// <returns>An instance of <see cref="ISignInLandingPageFeedbackLoopBuilder"/>.</returns>
    ISignInLandingPageFeedbackLoopBuilder WithResolvedStatusCallback(Action<ResolvedServerStatus> onServerStatusReceived);

    /// <summary>
    /// Invokes the callback if sign in failed.
    /// </summary>
    /// <param name="onSignInFailed">Callback invoked if the sign in failed.</param>
    /// <returns>An instance of <see cref="ISignInLandingPageFeedbackLoopBuilder"/>.</returns>
    ISignInLandingPageFeedbackLoopBuilder WithSignInFailedCallback(Action<SignInResult> onSignInFailed);

    /// <summary>
    /// Invokes the callback if sign in succeeded.
    /// </summary>
    /// <param name="onSignInSucceededCallbackAsync">Callback invoked if the sign in Succeeded.</param>
    /// <returns>An instance of <see cref="ISignInLandingPageFeedbackLoopBuilder"/>.</returns>
    ISignInLandingPageFeedbackLoopBuilder WithSignInSucceededCallback(Func<SuccessfulSignInData, Task> onSignInSucceededCallbackAsync);

    /// <summary>
    /// Invokes the callback if the sign in info is modified.
    /// </summary>
    /// <param name="onSystemAddedOrModified">Callback invoked after modifying sign in information.</param>
    /// <returns>An instance of <see cref="ISignInLandingPageFeedbackLoopBuilder"/>.</returns>
    ISignInLandingPageFeedbackLoopBuilder WithOnSystemAddedOrModified(Action<SignInInfo> onSystemAddedOrModified);

    /// <summary>
    /// Sets the actual feedback. Reducer will return optional action.
    /// </summary>
    /// <param name="feedback">An instance of <see cref="IFeedback"/>.</param>
    /// <returns>An instance of <see cref="ISignInLandingPageFeedbackLoopBuilder"/>.</returns>
    ISignInLandingPageFeedbackLoopBuilder WithFeedback(IFeedback feedback);
}
