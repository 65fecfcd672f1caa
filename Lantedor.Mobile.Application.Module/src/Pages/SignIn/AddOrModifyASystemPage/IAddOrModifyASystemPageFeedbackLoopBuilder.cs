using System;
using System.Threading.Tasks;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core.Biometrics;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Services.SignIn;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;

/// <summary>
/// Fluent builder: register callbacks with the With methods before calling Build.
/// </summary>
internal interface IAddOrModifyASystemPageFeedbackLoopBuilder
{
    /// <summary>
    /// Create the <see cref="IFeedbackLoop"/>
    /// </summary>
    /// <returns>An instance of <see cref="IFeedbackLoop"/>.</returns>
    IFeedbackLoop Build();

    /// <summary>
    /// Feedback loop will invokes this callback in case the sign in succeeded.
    /// </summary>
    /// <param name="onSignInSucceededCallbackAsync">Callback when sign in succeeded.</param>
    /// <returns>An instance of <see cref="IAddOrModifyASystemPageFeedbackLoopBuilder"/> with set callback.</returns>
    IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInSucceededCallback(Func<SuccessfulSignInData, Task> onSignInSucceededCallbackAsync);

    /// <summary>
    /// Feedback loop will invokes this callback once the list of <see cref="Data.OpenIdProvider" /> are retrieved.
    /// </summary>
    /// <param name="onOpenIdProvidersRetrieved">Callback to call once <see cref="Data.OpenIdProvider" /> are retrieved.</param>
    /// <returns>An instance of <see cref="IAddOrModifyASystemPageFeedbackLoopBuilder"/> with set callback.</returns>
    IAddOrModifyASystemPageFeedbackLoopBuilder WithOpenIdProvidersRetrievedCallback(Action<OpenIdProvidersRetrievedEvent> onOpenIdProvidersRetrieved);

    /// <summary>
    /// Feedback loop will invokes this callback in case the sign in failed.
    /// </summary>
    /// <param name="onSignInFailed">Callback to call when sign in failed.</param>
    /// <returns>An instance of <see cref="IAddOrModifyASystemPageFeedbackLoopBuilder"/> with set callback.</returns>
    IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInFailedCallback(Action<SignInResult> onSignInFailed);
}
