using System.Diagnostics.CodeAnalysis;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;

/// <summary>
/// Encapsulates the logical state of the feedback loop in attempting to sign into an Add'l system.
/// The underlying feedback loop logic is as follows:
/// 
/// Initial State = DetermineSignInInfoValidityState
/// ------------------------------------------------
/// When the feedback loop begins, the app needs to validate the SignInInfo to see if the user has entered complete/valid
/// information. In this state, the following events could be published:
/// - SignInInfoValidatedEvent
/// 
/// If the information is valid, we set the new state to perform the sign in with the validated token.
/// Otherwise, we determine if the user selected an OpenID-based system (the OpenID token needs to be refreshed)
/// or if the user needs to re-enter their password.
/// 
/// State = ReEnterPasswordState
/// ----------------------------
/// The AddOrModifyASystemPerformedEvent surfaces whether the add'l system was successfully added or modified.
/// 
/// State = RefreshOpenIdTokenState
/// -------------------------------
/// The OpenIdTokenRefreshedEvent signals the result of the token refresh. If it succeeded, we attempt the sign in.
/// 
/// State = PerformSignInState
/// --------------------------
/// The SignInResultEvent means the app has attempted to sign into an add'l. Regardless of the
/// success state, the result is surfaced back to the consumer of this feedback loop.
/// 
/// A cancel event, which can be published via the cancellation token, ends the sign in attempt in any state.
/// </summary>
internal sealed class AttemptSignInReducer : IStateReducer
{
    /// <summary>
    /// Initial state of the feedback loop.
    /// </summary>
    /// <param name="SignInInfo">Represents the sign-in information to validate.</param>
    internal sealed record DetermineSignInInfoValidityState(SignInInfo SignInInfo) : IState;

    /// <summary>
    /// Represents the state right before the app needs the user to re-enter their password to
    /// sign into an add'l.
    /// </summary>
    internal sealed record ReEnterPasswordState(SignInInfo SignInInfo) : IState;

    /// <summary>
    /// Represents the state right before attempting to refresh an OpenID token.
    /// This state happens after the user selected an OpenID-based system originally so we
    /// need to refresh the token before trying to sign into the add'l system.
    /// </summary>
    internal sealed record RefreshOpenIdTokenState(SignInInfo SignInInfo) : IState;

    /// <summary>
    /// Represents the state right before performing the sign in logic.
    /// </summary>
    /// <param name="SignInData">Represents the data needed to perform the sign-in logic.</param>
    internal sealed record PerformSignInState(SignInData SignInData) : IState;

    /// <summary>
    /// Represents the state after the app attempted to sign into an add'l system.
    /// </summary>
    /// <param name="DidSignInAttemptSucceed">true if the attempt succeeded, false otherwise.</param>
    internal sealed record SignInResultState(bool DidSignInAttemptSucceed) : IState;

    /// <inheritdoc />
    [SuppressMessage(
        "ReSharper", "EntityNameCapturedOnly.Global", Justification = "Need to deconstruct the type to provide a nice API.")]
    [SuppressMessage(
        "ReSharper", "EntityNameCapturedOnly.Local", Justification = "Need to deconstruct the type to provide a nice API.")]
    [SuppressMessage(
        "ReSharper", "EntityAssignedButNotUsed.Global", Justification = "Need to deconstruct the type to provide a nice API.")]
    public IState Reduce(IState currentState, IEvent publishedEvent)
    {
        // Switch arms are tried top to bottom, so order matters. The valid-info arm must come
        // before the two OpenIdProviderId arms, because those match any SignInInfoValidatedEvent,
        // valid or not. CancelEvent is checked after the state-specific arms, but none of those
        // match a CancelEvent, so a cancel reaches SignInResultState(false) from every state,
        // including the final one. Any pair with no arm, such as an unrelated event or a second
        // event after SignInResultState, leaves the state unchanged, so stray events are ignored
        // instead of throwing.
        return (currentState, publishedEvent) switch
               {
                   // validation has completed on the sign-in information entered
                   (DetermineSignInInfoValidityState { SignInInfo: var validatedInfo },
                    SignInInfoValidatedEvent { IsValid: true } signInInfoValidated) =>
                       new PerformSignInState(CreateSignInData(validatedInfo, signInInfoValidated.TokenInfo.Token)),

                   // user needs to enter more information to proceed with sign-in
                   (DetermineSignInInfoValidityState { SignInInfo: { OpenIdProviderId: null } validInfo }, SignInInfoValidatedEvent) =>
                       new ReEnterPasswordState(validInfo),

                   // user selected an OpenID-compatible sign-in to proceed
                   // so we need to refresh the OpenId token and attempt the sign-in logic
                   (DetermineSignInInfoValidityState { SignInInfo: { OpenIdProviderId: not null } validInfo }, SignInInfoValidatedEvent) =>
                       new RefreshOpenIdTokenState(validInfo),

                   // result of the add or modify depending on flow it could be the first event to occur
                   (ReEnterPasswordState, AddOrModifyASystemPerformedEvent addOrModifyPerformed) =>
                       new SignInResultState(addOrModifyPerformed.SuccessfullyAddedOrModifiedASystem),

                   // User successfully obtained an OpenId compatible token -> attempt sign-in
                   (RefreshOpenIdTokenState { SignInInfo: var signInInfo },
                    OpenIdTokenRefreshedEvent { Succeeded: true } openIdTokenRefreshed) =>
                       new PerformSignInState(CreateSignInData(signInInfo, openIdTokenRefreshed.Token)),

                   // Could not refresh OpenID token entirely; cancel sign-in
                   (RefreshOpenIdTokenState, OpenIdTokenRefreshedEvent { Succeeded: false }) =>
                       new SignInResultState(false),

                   // result of logging into the add'l
                   (PerformSignInState, SignInResultEvent signInResult) =>
                       new SignInResultState(signInResult.Succeeded),
                   
                   // cancel the sign in attempt
                   (_, CancelEvent _) =>
                       new SignInResultState(false),

                   _ => currentState
               };
    }

    /// <summary>
    /// The sign-in always uses token-based data. The token comes either from the validation event
    /// or from the OpenID refresh, and the directory and load-balanced directories are copied from
    /// the original SignInInfo. The cast only changes the static type passed to the constructor; it
    /// does not copy or convert the collection.
    /// </summary>
    [SuppressMessage(
        "ReSharper",
        "ArrangeObjectCreationWhenTypeEvident",
        Justification = "Opinionated; The esthetic choice is to not repeat the type name before using an object initializer.")]
    private SignInData CreateSignInData(SignInInfo signInInfo, string token) => new SignInData.TokenSignInData(
        signInInfo.Directory,
        token,
        signInInfo.LoadBalancedDirectories);
}
