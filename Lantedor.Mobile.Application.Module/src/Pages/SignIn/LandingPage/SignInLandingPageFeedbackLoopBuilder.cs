/*
 * Builds the landing page's feedback loop by attaching one side effect to each state, so that
 * entering a state runs its side effect and the events that side effect returns go to a fresh
 * SignInLandingPageStateReducer. The With* methods store callbacks in fields. The sign-in
 * succeeded callback is captured when Build runs, while the server status, sign-in failed and
 * system added callbacks are read each time their side effect runs. Saved history and stored
 * tokens are changed only through the helpers at the end, which are passed into the remove and
 * alias side effects.
 */
using System;
using System.Threading.Tasks;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage;

/// <summary>
/// Wires the landing page state machine: each feedback runs a side effect on entering its state,
/// and <see cref="SignInLandingPageStateReducer"/> maps the events to the next state. Callbacks are
/// read when Build runs, so they are set before it.
/// </summary>
internal sealed class SignInLandingPageFeedbackLoopBuilder : ISignInLandingPageFeedbackLoopBuilder
{
    /// <summary>
    /// WithFeedback adds to this builder directly, so feedbacks added that way end up in the same
    /// loop Build creates, as long as they are added before Build runs.
    /// </summary>
    private readonly IFeedbackLoopBuilder _feedbackLoopBuilder;
    private readonly ILoggerFactory _loggerFactory;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly IServerStatusService _serverStatusService;
    private readonly ISignInFlowService _signInFlowService;
    private readonly IOpenIdSignInDataCreator _openIdSignInDataCreator;
    private readonly IOidcBrowser _oidcBrowser;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly INavigationService _navigationService;
    private readonly IThreadService _threadService;

    /// <summary>
    /// These fields stay null until their With* method is called. The status and system-added
    /// callbacks are invoked with ?. so a missing one does nothing.
    /// </summary>
    private Action<ResolvedServerStatus> _onServerStatusReceived;
    private Action<SignInResult> _onSignInFailed;
    private Func<SuccessfulSignInData, Task> _onSignInSucceededCallbackAsync;
    private Action<SignInInfo> _onSystemAddedOrModified;

    public SignInLandingPageFeedbackLoopBuilder(
        IFeedbackLoopBuilder feedbackLoopBuilder,
        ILoggerFactory loggerFactory,
        ISignInHistoryService signInHistoryService,
        ISignInInfoTokenService signInInfoTokenService,
        IServerStatusService serverStatusService,
        ISignInFlowService signInFlowService,
        IOpenIdSignInDataCreator openIdSignInDataCreator,
        IOidcBrowser oidcBrowser,
        IUserIdentityClaimsService userIdentityClaimsService,
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        INavigationService navigationService,
        IThreadService threadService)
    {
        _feedbackLoopBuilder = feedbackLoopBuilder;
        _loggerFactory = loggerFactory;
        _signInHistoryService = signInHistoryService;
        _signInInfoTokenService = signInInfoTokenService;
        _serverStatusService = serverStatusService;
        _signInFlowService = signInFlowService;
        _openIdSignInDataCreator = openIdSignInDataCreator;
        _oidcBrowser = oidcBrowser;
        _userIdentityClaimsService = userIdentityClaimsService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _navigationService = navigationService;
        _threadService = threadService;
    }

    /// <inheritdoc />
    public IFeedbackLoop Build(IState initialState)
    {
        // Each Build gets its own reducer, so two loops built from this builder share no reducer
        // instance.
        var stateReducer = new SignInLandingPageStateReducer();

        // SignInSucceededState has two feedbacks, one saving the sign-in data and one navigating
        // home. Clearing an alias reuses SetAlias with a null alias, and the demo-system side
        // effect is resolved from the container once per Build.
        return _feedbackLoopBuilder
            .WithLoggerFactory(_loggerFactory)
            .WithFeedbacks(
                Feedback.OnEnterState<LoadingHistoryState>(new LoadHistorySideEffect(_signInHistoryService.GetSignInHistory).Execute),
                Feedback.OnEnterState<ResolveServerStatusesState>(ResolveServerStatuses()),
                Feedback.OnEnterState<RemoveServerState>(new RemoveServerSideEffect(RemoveSignInInfoAsync).ExecuteAsync),
                Feedback.OnEnterState<SetAliasState>(new SetAliasSideEffect(SetAlias).Execute),
                Feedback.OnEnterState<ClearAliasState>(new ClearAliasSideEffect(signInInfo => SetAlias(signInInfo, null)).Execute),
                Feedback.OnEnterState<DetermineSignInInfoValidityState>(DetermineSignInInfoValidity()),
                Feedback.OnEnterState<RetrieveDemoSystemSignInInfoState>(InstanceResolver.Resolve<RetrieveDemoSystemSignInInfoSideEffect>().Execute),
                Feedback.OnEnterState<PerformSignInState>(PerformSignIn()),
                Feedback.OnEnterState<RefreshOpenIdTokenState>(RefreshOpenIdToken()),
                Feedback.OnEnterState<AddOrModifyASystemState>(AddOrModifyASystem()),
                Feedback.OnEnterState<InvalidCredentialsState>(FindCorrespondingSignInInfo()),
                Feedback.OnEnterState<SignInSucceededState>(SaveSuccessfulSignInData()),
                Feedback.OnEnterState<SignInSucceededState>(NavigateToHomePage()))
            .Build(initialState, stateReducer);
    }

    /// <inheritdoc />
    public ISignInLandingPageFeedbackLoopBuilder WithResolvedStatusCallback(Action<ResolvedServerStatus> onServerStatusReceived)
    {
        _onServerStatusReceived = onServerStatusReceived;
        return this;
    }

    /// <inheritdoc />
    public ISignInLandingPageFeedbackLoopBuilder WithSignInFailedCallback(Action<SignInResult> onSignInFailed)
    {
        _onSignInFailed = onSignInFailed;
        return this;
    }

    /// <inheritdoc />
    public ISignInLandingPageFeedbackLoopBuilder WithSignInSucceededCallback(Func<SuccessfulSignInData, Task> onSignInSucceededCallbackAsync)
    {
        // This callback is passed into the save side effect when Build runs, so it has to be set
        // before Build to take effect.
        _onSignInSucceededCallbackAsync = onSignInSucceededCallbackAsync;
        return this;
    }

    /// <inheritdoc />
    public ISignInLandingPageFeedbackLoopBuilder WithOnSystemAddedOrModified(Action<SignInInfo> onSystemAddedOrModified)
    {
        _onSystemAddedOrModified = onSystemAddedOrModified;
        return this;
    }

    /// <inheritdoc />
    public ISignInLandingPageFeedbackLoopBuilder WithFeedback(IFeedback feedback)
    {
        // Adds the feedback straight to the wrapped builder rather than storing it.
        _feedbackLoopBuilder.WithFeedback(feedback);
        return this;
    }

    private Func<ExecutionContext<ResolveServerStatusesState>, Task> ResolveServerStatuses()
    {
        // The lambda reads the field on each status, so a callback set after Build is still used.
        var sideEffect = new ResolveServerStatusesSideEffect(_serverStatusService, _loggerFactory, status => _onServerStatusReceived?.Invoke(status));
        return sideEffect.ExecuteAsync;
    }

    private Func<ExecutionContext<DetermineSignInInfoValidityState>, Task<IEvent>> DetermineSignInInfoValidity()
    {
        var sideEffect = new DetermineSignInInfoValiditySideEffect();
        // Unpacks the state into plain arguments, so the side effect does not depend on the
        // context type.
        return context => sideEffect.ExecuteAsync(context.State.SignInInfo, context.State.TokenGetter);
    }

    private Func<ExecutionContext<PerformSignInState>, Task<IEvent>> PerformSignIn()
    {
        var sideEffect = new PerformSignInSideEffect(_signInFlowService, _loggerFactory);
        // The context's cancellation token reaches the sign-in flow, and _onSignInFailed is read
        // when the state is entered, not when Build runs.
        return context => sideEffect.ExecuteAsync(context.State.SignInData, context.CancellationToken, _onSignInFailed);
    }

    private Func<ExecutionContext<RefreshOpenIdTokenState>, Task<IEvent>> RefreshOpenIdToken()
    {
        var sideEffect = new RefreshOpenIdTokenSideEffect(_openIdSignInDataCreator, _loggerFactory);
        return context => sideEffect.ExecuteAsync(context.State.SignInInfo, _oidcBrowser, context.CancellationToken);
    }

    private Func<ExecutionContext<AddOrModifyASystemState>, Task<IEvent>> AddOrModifyASystem()
    {
        var sideEffect = new AddOrModifyASystemSideEffect(_navigationService);
        return async context =>
        {
            // No token info is passed. The cast holds because the side effect's ExecuteAsync
            // returns an AddOrModifyASystemPerformedEvent on every path.
            var performedEvent = (AddOrModifyASystemPerformedEvent)await sideEffect.ExecuteAsync(context.State.SignInInfoToModify, context.State.Objective, null);

            // The page signed into the system it returns, so its row is shown as signing in.
            if (performedEvent.SuccessfullyAddedOrModifiedASystem)
            {
                // The callback runs on the main thread and is awaited, so it has finished before
                // the event is handed back to the loop. A page closed without signing in skips it.
                await _threadService.InvokeOnMainThreadAsync(() => _onSystemAddedOrModified?.Invoke(performedEvent.TheAddedOrModifiedSignInInfo));
            }

            return performedEvent;
        };
    }

    private Func<ExecutionContext<InvalidCredentialsState>, Task<IEvent>> FindCorrespondingSignInInfo()
    {
        // Resolved once from the container when Build runs, and reused for every
        // InvalidCredentialsState.
        var sideEffect = InstanceResolver.Resolve<FindCorrespondingSignInInfoSideEffect>();
        return context => sideEffect.ExecuteAsync(context.State.SignInData);
    }

    private Func<ExecutionContext<SignInSucceededState>, Task> SaveSuccessfulSignInData()
    {
        var sideEffect = new SaveSuccessfulSignInDataSideEffect(
            _userIdentityClaimsService,
            _workspaceSecurityCenterClient,
            _signInHistoryService,
            _signInInfoTokenService,
            _onSignInSucceededCallbackAsync);
        return context => sideEffect.ExecuteAsync(context.State.SignInInfo);
    }

    private Func<ExecutionContext<SignInSucceededState>, Task> NavigateToHomePage()
    {
        var sideEffect = new NavigateToHomePageSideEffect(_navigationService, _threadService);
        // The context is ignored, because navigating home needs nothing from the state.
        return _ => sideEffect.ExecuteAsync();
    }

    private async Task RemoveSignInInfoAsync(SignInInfo signInInfo)
    {
        // The token is removed before the history entry. If removing the token throws, the saved
        // entry stays in the history.
        await _signInInfoTokenService.RemoveTokenInfoAsync(signInInfo);
        _signInHistoryService.Remove(signInInfo);
    }

    private void SetAlias(SignInInfo signInInfo, string alias)
    {
        // The with expression copies the entry with only the alias replaced, and the old and new
        // entries are both given to ModifyEntry. A null alias clears it.
        _signInHistoryService.ModifyEntry(signInInfo, signInInfo with { Alias = alias });
    }
}
