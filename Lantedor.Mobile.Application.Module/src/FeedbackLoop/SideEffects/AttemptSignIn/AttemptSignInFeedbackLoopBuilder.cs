/*
 * Builds the feedback loop that drives one sign-in attempt, starting in the state that checks
 * whether the given sign-in info is still valid. Each of the four reducer states gets one handler,
 * which runs when the loop enters that state and returns a Task<IEvent>. The handlers call
 * side-effect objects resolved from InstanceResolver during Build. The token service and the OIDC
 * browser passed to Build are captured in those handlers, so every loop built here uses them until
 * it ends.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.OpenID;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;

internal sealed class AttemptSignInFeedbackLoopBuilder : IAttemptSignInFeedbackLoopBuilder
{
    private readonly IFeedbackLoopBuilder _feedbackLoopBuilder;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly ILoggerFactory _loggerFactory;

    public AttemptSignInFeedbackLoopBuilder(IFeedbackLoopBuilder feedbackLoopBuilder,
                                            ISignInInfoTokenService signInInfoTokenService,
                                            ILoggerFactory loggerFactory)
    {
        _feedbackLoopBuilder = feedbackLoopBuilder;
        _signInInfoTokenService = signInInfoTokenService;
        _loggerFactory = loggerFactory;
    }

    public IFeedbackLoop Build(SignInInfo signInInfo, IOidcBrowser oidcBrowser)
    {
        // A fresh reducer and initial state are created on every Build call, so separate sign-in
        // attempts never share loop state.
        var reducer = new AttemptSignInReducer();
        var initialState = new AttemptSignInReducer.DetermineSignInInfoValidityState(signInInfo);

        // Each Feedback.OnEnterState registration is keyed by a state type, so adding a reducer
        // state without registering it here leaves no handler for it.
        var feedbackLoop =
            _feedbackLoopBuilder
               .WithLoggerFactory(_loggerFactory)
               .WithFeedbacks
                (
                    Feedback
                       .OnEnterState<AttemptSignInReducer.DetermineSignInInfoValidityState>(DetermineSignInInfoValidity()),
                    Feedback
                       .OnEnterState<AttemptSignInReducer.RefreshOpenIdTokenState
                       >(RefreshOpenIdToken(oidcBrowser)),
                    Feedback
                       .OnEnterState<AttemptSignInReducer.PerformSignInState>(SignIn()),
                    Feedback
                       .OnEnterState<AttemptSignInReducer.ReEnterPasswordState>(ReEnterPassword())
                )
               .Build(initialState, reducer);

        return feedbackLoop;
    }

    /// <summary>
    /// Re-entering the password reuses the add-or-modify-system side effect with the
    /// RefreshSignInInfo objective, passing the sign-in info held by the state.
    /// </summary>
    private Func<ExecutionContext<AttemptSignInReducer.ReEnterPasswordState>, Task<IEvent>> ReEnterPassword()
    {
        // Resolved once when Build runs, not on each state entry, so this same instance serves
        // every entry into the state.
        var sideEffect = CreateSideEffect<AddOrModifyASystemSideEffect>();

        return context => sideEffect.ExecuteAsync(context.State.SignInInfo,
                                                  Pages.SignIn.Enums.AddOrModifyASystemObjective.RefreshSignInInfo,
                                                  null);
    }

    private Func<ExecutionContext<AttemptSignInReducer.PerformSignInState>, Task<IEvent>> SignIn()
    {
        var sideEffect = CreateSideEffect<PerformSignInSideEffect>();

        // Passes the loop's cancellation token, so cancelling the loop can stop the sign-in call.
        return context => sideEffect.ExecuteAsync(context.State.SignInData, context.CancellationToken);
    }

    private Func<ExecutionContext<AttemptSignInReducer.RefreshOpenIdTokenState>, Task<IEvent>> RefreshOpenIdToken(IOidcBrowser oidcBrowser)
    {
        var sideEffect = CreateSideEffect<RefreshOpenIdTokenSideEffect>();

        // The browser comes from the Build argument, captured in the closure.
        return context => sideEffect.ExecuteAsync(context.State.SignInInfo, oidcBrowser, context.CancellationToken);
    }

    private Func<ExecutionContext<AttemptSignInReducer.DetermineSignInInfoValidityState>, Task<IEvent>> DetermineSignInInfoValidity()
    {
        var sideEffect = CreateSideEffect<DetermineSignInInfoValiditySideEffect>();

        // The side effect receives a lookup delegate rather than the token service itself; the
        // delegate wraps GetTokenInfoAsync for whatever sign-in info it is given.
        return context =>
            sideEffect
               .ExecuteAsync(context.State.SignInInfo,
                             async signInInfo => (await _signInInfoTokenService.GetTokenInfoAsync(signInInfo)));
    }

    private T CreateSideEffect<T>()
    {
        // Resolution goes through the static container, so each side-effect type must be
        // registered there before Build is called.
        return InstanceResolver.Resolve<T>();
    }
}
