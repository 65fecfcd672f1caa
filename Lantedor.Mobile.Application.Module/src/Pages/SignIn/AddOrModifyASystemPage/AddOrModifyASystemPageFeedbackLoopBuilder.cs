/*
 * Assembles the feedback loop behind the add-or-modify-system sign-in page. Build hands the
 * injected builder three things: a logger factory, a set of on-enter-state feedbacks and a
 * reducer, starting from an initial navigation state. Each feedback adapts a side effect to its
 * state's execution context by pulling the directory, sign-in data or sign-in info out of that
 * state. Callers set the optional callbacks through the chaining With methods first. Two of those
 * callbacks are copied into side effects while Build runs, but the failure callback is read each
 * time a sign-in is performed.
 */
using System;
using System.Threading.Tasks;

using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Lantedor.Workspace.SecurityCenterClient;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;

#nullable enable

/// <summary>
/// Wires the add-or-modify-system state machine: each feedback runs a side effect on entering its
/// state, and the reducer maps events to the next state.
/// </summary>
internal sealed class AddOrModifyASystemPageFeedbackLoopBuilder : IAddOrModifyASystemPageFeedbackLoopBuilder
{
	#region Private Members
	/// <summary>
	/// Typed nullable although the constructor parameter is not; it is passed unchanged to the
	/// builder, the reducer and the side effects that log.
	/// </summary>
	private readonly ILoggerFactory? _loggerFactory;
	private readonly ISignInFlowService _signInFlowService;
	private readonly IFeedbackLoopBuilder _feedbackLoopBuilder;
	private readonly IServerStatusService _serverStatusService;
	private readonly IOidcClientSignInService _oidcClientSignInService;
	private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
	private readonly IUserIdentityClaimsService _userIdentityClaimsService;
	private readonly IOpenIdSignInDataCreator _openIdSignInDataCreator;
	private readonly IRestSignInService _restSignInService;
	private readonly ISignInHistoryService _signInHistoryService;
	private readonly IOidcBrowser _oidcBrowser;
	private readonly ITimeProvider _timeProvider;
	private readonly IAnalyticsService _analyticsService;
	private readonly IHttpsRequestService _httpsRequestService;
	private readonly ISignInInfoTokenService _signInInfoTokenService;

	/// <summary>
	/// Optional callbacks set through the With methods; each stays null until set, and a null value
	/// is handed on to the side effects as is.
	/// </summary>
	private Action<OpenIdProvidersRetrievedEvent>? _onOpenIdProvidersRetrieved;
	private Func<SuccessfulSignInData, Task>? _onSignInSucceededCallbackAsync;
	private Action<SignInResult>? _onSignInFailed;

	#endregion

	#region Constructor / Destructor
	public AddOrModifyASystemPageFeedbackLoopBuilder(
		IFeedbackLoopBuilder feedbackLoopBuilder,
		ILoggerFactory loggerFactory,
		IServerStatusService serverStatusService,
		IOidcClientSignInService oidcClientSignInService,
		ISignInFlowService signInFlowService,
		IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
		IRestSignInService restSignInService,
		IOpenIdSignInDataCreator openIdSignInDataCreator,
		IUserIdentityClaimsService userIdentityClaimsService,
		ISignInHistoryService signInHistoryService,
		ISignInInfoTokenService signInInfoTokenService,
		ITimeProvider timeProvider,
		IAnalyticsService analyticsService,
		IHttpsRequestService httpsRequestService,
		IOidcBrowser oidcBrowser)
	{
		_loggerFactory = loggerFactory;
		_signInFlowService = signInFlowService;
		_feedbackLoopBuilder = feedbackLoopBuilder;
		_serverStatusService = serverStatusService;
		_oidcClientSignInService = oidcClientSignInService;
		_workspaceSecurityCenterClient = workspaceSecurityCenterClient;
		_userIdentityClaimsService = userIdentityClaimsService;
		_openIdSignInDataCreator = openIdSignInDataCreator;
		_restSignInService = restSignInService;
		_signInHistoryService = signInHistoryService;
		_signInInfoTokenService = signInInfoTokenService;
		_timeProvider = timeProvider;
		_analyticsService = analyticsService;
		_httpsRequestService = httpsRequestService;
		_oidcBrowser = oidcBrowser;
	}
	#endregion

	#region Public Methods

	/// <summary>
	/// Call the With...Callback methods before Build, because the side effects read the callback
	/// fields when they are constructed here and keep those values.
	/// </summary>
	public IFeedbackLoop Build()
	{
		// Each Build call makes a fresh initial state and reducer, so two loops built from one
		// builder keep separate state while sharing the injected services.
		var initialNavigationState = new InitialNavigationState();
		var stateReducer = new AddOrModifyASystemPageStateReducer(_loggerFactory);
		// ValidateServerStatusState gets two feedbacks: the status check uses CancelOnNewState,
		// while the time-sync check is registered with FeedbackFlags.None instead of the flag used
		// everywhere else. TrapState triggers a silent sign-out through the REST sign-in service.
		return _feedbackLoopBuilder
			.WithLoggerFactory(_loggerFactory)
			.WithFeedbacks(
				Feedback.OnEnterState<ValidateServerStatusState>(new ValidateServerStatusSideEffect(_serverStatusService, _loggerFactory).ExecuteAsync,
					FeedbackFlags.CancelOnNewState),
				Feedback.OnEnterState<ValidateServerStatusState>(CheckServerTimeSync(), FeedbackFlags.None),
				Feedback.OnEnterState<PerformSignInState>(PerformSignInAsync(), FeedbackFlags.CancelOnNewState),
				Feedback.OnEnterState<ModifyUserState>(RetrieveOpenIdProviders(), FeedbackFlags.CancelOnNewState),
				Feedback.OnEnterState<SignInSucceededState>(StoreSignInInfoInSignInHistory(), FeedbackFlags.CancelOnNewState),
				Feedback.OnEnterState<RefreshOpenIdTokenState>(RefreshOpenIdToken(), FeedbackFlags.CancelOnNewState),
				Feedback.OnEnterState<TrapState>(new SignOutSideEffect(_restSignInService, SignOutMethod.SilentlyDisconnect).ExecuteAsync, FeedbackFlags.CancelOnNewState)
			).Build(initialNavigationState, stateReducer);
	}

	/// <summary>
	/// Returns a plain Task, not Task&lt;IEvent&gt;, so this feedback yields no event, unlike the
	/// sign-in, provider and token feedbacks. One side effect instance serves every entry into the
	/// state.
	/// </summary>
	private Func<ExecutionContext<ValidateServerStatusState>, Task> CheckServerTimeSync()
    {
        var sideEffect = new CheckServerTimeSyncSideEffect(_httpsRequestService, _timeProvider, _analyticsService, _loggerFactory);
        // The server URL is derived from the entered directory with the "Mobile" argument, and the
        // state's cancellation token is passed along.
        return context => sideEffect.ExecuteAsync(WorkspaceSecurityCenterClient.ExtractUrlFromDirectory(context.State.Directory, "Mobile"), context.CancellationToken);
    }

	private Func<ExecutionContext<SignInSucceededState>, Task> StoreSignInInfoInSignInHistory()
	{
		// The success callback is captured now, so setting it after Build has no effect on this
		// loop.
		var sideEffect = new SaveSuccessfulSignInDataSideEffect(
			_userIdentityClaimsService,
			_workspaceSecurityCenterClient,
			_signInHistoryService,
			_signInInfoTokenService,
			_onSignInSucceededCallbackAsync);
		// Like the time-sync feedback, this returns a Task with no event. The sign-in info comes
		// from the state on each entry.
		return context => sideEffect.ExecuteAsync(context.State.SignInInfo);
	}

	private Func<ExecutionContext<PerformSignInState>, Task<IEvent>> PerformSignInAsync()
	{
		// The side effect is created once per Build and reused for every entry into
		// PerformSignInState. Its Task<IEvent> carries the event produced by the sign-in attempt.
		var sideEffect = new PerformSignInSideEffect(_signInFlowService, _loggerFactory);
		// The failure callback is read when the side effect runs, unlike the callbacks captured at
		// construction.
		return context => sideEffect.ExecuteAsync(context.State.SignInData, context.CancellationToken, _onSignInFailed);
	}

	private Func<ExecutionContext<ModifyUserState>, Task<IEvent>> RetrieveOpenIdProviders()
	{
		// The providers callback is captured here, at Build time.
		var retrieveOpenIdProvidersSideEffect = new RetrieveOpenIdProvidersSideEffect(_oidcClientSignInService, _loggerFactory, _onOpenIdProvidersRetrieved);
		return context =>
		{
			// A new DirectoryData is built from the state's current directory on each entry, so a
			// changed directory is picked up the next time the state is entered.
			var directoryData = new DirectoryData(context.State.Directory);
			return retrieveOpenIdProvidersSideEffect.ExecuteAsync(directoryData, context.CancellationToken);
		};
	}

	private Func<ExecutionContext<RefreshOpenIdTokenState>, Task<IEvent>> RefreshOpenIdToken()
	{
		var refreshOpenIdTokenSideEffect = new RefreshOpenIdTokenSideEffect(_openIdSignInDataCreator, _loggerFactory);
		// The OIDC browser is passed on each call rather than to the side effect's constructor,
		// together with the sign-in info held by the state.
		return context => refreshOpenIdTokenSideEffect.ExecuteAsync(context.State.SignInInfo, _oidcBrowser, context.CancellationToken);
	}

	/// <summary>
	/// Null clears a callback that was set earlier.
	/// </summary>
	public IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInSucceededCallback(Func<SuccessfulSignInData, Task>? onSignInSucceededCallbackAsync)
    {
        // Returns the same builder so calls can chain, as in
        // WithSignInSucceededCallback(a).WithSignInFailedCallback(b).Build(). A later call
        // overwrites an earlier value.
        _onSignInSucceededCallbackAsync = onSignInSucceededCallbackAsync;
        return this;
    }

    public IAddOrModifyASystemPageFeedbackLoopBuilder WithOpenIdProvidersRetrievedCallback(Action<OpenIdProvidersRetrievedEvent>? onOpenIdProvidersRetrieved)
    {
        // Must be set before Build to reach the provider side effect, which keeps whatever value
        // it was given at construction.
        _onOpenIdProvidersRetrieved = onOpenIdProvidersRetrieved;
        return this;
    }

    public IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInFailedCallback(Action<SignInResult>? onSignInFailed)
    {
        // Setting this after Build still affects a loop that is already built, since the sign-in
        // feedback reads the field on each run.
        _onSignInFailed = onSignInFailed;
        return this;
    }

	#endregion
}

/// <summary>
/// Positional record holding a directory string. Records compare by value, so two instances with
/// the same Directory are equal.
/// </summary>
internal sealed record ModifyServerData(string Directory);
