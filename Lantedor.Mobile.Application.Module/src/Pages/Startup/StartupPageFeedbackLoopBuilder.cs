/*
 * Builds the startup state machine, a feedback loop whose events go to StartupPageStateReducer.
 * The machine begins in UnknownAppStartupState, which runs the common startup steps. Entering
 * HorizonAppStartupState starts three feedbacks: storing the endpoint in a test environment, a
 * delayed browser-opened event, and the organization prompt. Later states fetch portal endpoints,
 * retrieve the organization's OpenID provider, sign in with the same browser, and on success
 * navigate home and record the sign-in. Each factory method builds its side effect once per Build
 * call and returns a closure that reads its input from the entered state.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.Startup
{
    /// <summary>
    /// Builds the state machine for cloud startup: pick an endpoint and organization in a browser,
    /// sign in, then save to history.
    /// </summary>
    internal sealed class StartupPageFeedbackLoopBuilder : IStartupPageFeedbackLoopBuilder
    {
        /// <summary>
        /// Delay before reporting the browser as open; BrowserOpenedState, and with it the endpoint
        /// fetch, waits this long.
        /// </summary>
        private const int TimeToLetBrowserOpenInMS = 450;
        /// <summary>
        /// Injected services are kept only to be handed to the side effects made in the factory
        /// methods below; the builder holds no other mutable state.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        private readonly IFeedbackLoopBuilder _feedbackLoopBuilder;
        private readonly IOidcClientSignInService _oidcClientSignInService;
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ISignInHistoryService _signInHistoryService;
        private readonly ISignInInfoTokenService _signInInfoTokenService;
        private readonly INavigationService _navigationService;
        private readonly IThreadService _threadService;
        private readonly ICloudConfigService _cloudConfigService;
        private readonly IHorizonEndpointPersistentSettings _horizonEndpointPersistentSettings;

        /// <summary>
        /// Each dependency is stored without checks, so a null service only surfaces when a side
        /// effect that uses it runs.
        /// </summary>
        public StartupPageFeedbackLoopBuilder(
            ILoggerFactory loggerFactory,
            IFeedbackLoopBuilder feedbackLoopBuilder,
            IOidcClientSignInService oidcClientSignInService,
            INavigationService navigationService,
            IThreadService threadService,
            IUserIdentityClaimsService userIdentityClaimsService,
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            ISignInHistoryService signInHistoryService,
            ISignInInfoTokenService signInInfoTokenService,
            ICloudConfigService cloudConfigService,
            IHorizonEndpointPersistentSettings horizonEndpointPersistentSettings
        )
        {
            _loggerFactory = loggerFactory;
            _feedbackLoopBuilder = feedbackLoopBuilder;
            _oidcClientSignInService = oidcClientSignInService;
            _userIdentityClaimsService = userIdentityClaimsService;
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _signInHistoryService = signInHistoryService;
            _signInInfoTokenService = signInInfoTokenService;
            _navigationService = navigationService;
            _threadService = threadService;
            _cloudConfigService = cloudConfigService;
            _horizonEndpointPersistentSettings = horizonEndpointPersistentSettings;
        }

        /// <summary>
        /// The same browser instance both selects the organization and signs in, so both steps
        /// share one browser session.
        /// </summary>
        public IFeedbackLoop Build(bool isFromStartup, IHorizonOidcBrowser horizonOidcBrowser)
        {
            // isFromStartup travels inside the initial state and is read back by
            // PerformCommonAppStartupSteps when that state is entered.
            var initialState = new UnknownAppStartupState(isFromStartup);
            var stateReducer = new StartupPageStateReducer();

            // Several feedbacks can share one state, three for HorizonAppStartupState and two for
            // HorizonSignInSucceededState. Feedbacks typed to return Task give no event, while
            // those returning IEvent or Task<IEvent> hand their event on to the reducer.
            return _feedbackLoopBuilder
                .WithLoggerFactory(_loggerFactory)
                .WithFeedbacks(
                    Feedback.OnEnterState<UnknownAppStartupState>(PerformCommonAppStartupSteps()),
                    Feedback.OnEnterState<HorizonAppStartupState>(PersistSelectedHorizonPortalEndpoint()),
                    Feedback.OnEnterState<HorizonAppStartupState>(NotifyThatTheBrowserIsOpened(), FeedbackFlags.None),
                    Feedback.OnEnterState<HorizonAppStartupState>(PromptUserToSelectAnOrganization(horizonOidcBrowser), FeedbackFlags.None),
                    Feedback.OnEnterState<BrowserOpenedState>(FetchHorizonPortalEndpoints(), FeedbackFlags.None),
                    Feedback.OnEnterState<RetrieveOrganizationLantedorOneOpenIdProviderState>(RetrieveOrganizationLantedorOneOpenIdProvider()),
                    Feedback.OnEnterState<AttemptSignInState>(AttemptSignIn(horizonOidcBrowser)),
                    Feedback.OnEnterState<HorizonSignInSucceededState>(NavigateToHomePage()),
                    Feedback.OnEnterState<HorizonSignInSucceededState>(SaveOrganizationInSignInHistory()))
                .Build(initialState, stateReducer);
        }

        /// <summary>
        /// The endpoint side effect is created here, once per Build call, and the same instance is
        /// reused on every entry into BrowserOpenedState.
        /// </summary>
        private Func<ExecutionContext<BrowserOpenedState>, IEvent> FetchHorizonPortalEndpoints()
        {
            var sideEffect = new RetrieveHorizonPortalEndpointsSideEffect(_cloudConfigService);
            return context =>
            {
                // Entering BrowserOpenedState without this flag produces NoEvent, so the reducer
                // receives no endpoint list.
                if (context.State.ShouldFetchPortalEndpoints)
                {
                    // Execute returns its event synchronously, so this feedback needs no Task.
                    return sideEffect.Execute();
                }

                return new NoEvent();
            };
        }

        /// <summary>
        /// Returns Task rather than an event, so storing the endpoint never moves the machine to
        /// another state.
        /// </summary>
        private Func<ExecutionContext<HorizonAppStartupState>, Task> PersistSelectedHorizonPortalEndpoint()
        {
            var sideEffect = new PersistHorizonPortalEndpointSideEffect(_horizonEndpointPersistentSettings);

            return context =>
            {
                // The chosen endpoint is stored only in a test environment; otherwise nothing is
                // persisted here.
                if (context.State.IsTestEnvironment)
                {
                    // Execute is called synchronously and its result is not used, so the feedback
                    // finishes with the completed task straight after.
                    sideEffect.Execute(context.State.SelectedHorizonPortalEndpoint);
                }

                return Task.CompletedTask;
            };
        }

        private Func<ExecutionContext<HorizonSignInSucceededState>, Task> NavigateToHomePage()
        {
            // Navigation goes through the thread service as well as the navigation service, and
            // the returned task is awaited by the loop with no event produced.
            var sideEffect = new NavigateToHomePageSideEffect(_navigationService, _threadService);

            return _ => sideEffect.ExecuteAsync();
        }

        private Func<ExecutionContext<UnknownAppStartupState>, Task<IEvent>> PerformCommonAppStartupSteps()
        {
            // Resolved from the container once, when Build runs, and reused each time the state is
            // entered.
            var sideEffect = InstanceResolver.Resolve<PerformCommonAppStartupStepsSideEffect>();
            // Passes back the flag given to Build, so the common steps can tell a launch from
            // startup apart from any other entry.
            return context => sideEffect.ExecuteAsync(context.State.IsFromStartup);
        }

        private Func<ExecutionContext<HorizonSignInSucceededState>, Task> SaveOrganizationInSignInHistory()
        {
            // The final argument is a callback that returns an already completed task, so the
            // history side effect's extra step does nothing on this page.
            var sideEffect = new SaveSuccessfulSignInDataSideEffect(
                _userIdentityClaimsService,
                _workspaceSecurityCenterClient,
                _signInHistoryService,
                _signInInfoTokenService,
                _ => Task.CompletedTask);

            // Reads SignInInfo from the succeeded state, the same data AttemptSignIn used, so
            // history records the organization that just signed in.
            return context => sideEffect.ExecuteAsync(context.State.SignInInfo);
        }

        private Func<ExecutionContext<RetrieveOrganizationLantedorOneOpenIdProviderState>, Task<IEvent>> RetrieveOrganizationLantedorOneOpenIdProvider()
        {
            // The trailing action is a no-op, so nothing extra happens when the provider side
            // effect invokes it.
            var sideEffect = new RetrieveOpenIdProvidersSideEffect(
                _oidcClientSignInService,
                _loggerFactory,
                _ => { });
            // The directory address comes from the organization's MobileEndpoint picked in the
            // browser.
            return context => sideEffect.ExecuteAsync(new DirectoryData(context.State.OrganizationData.MobileEndpoint), context.CancellationToken);
        }

        /// <summary>
        /// The parameter is the base browser interface; Build passes its IHorizonOidcBrowser here,
        /// so the organization prompt and sign-in drive one browser session.
        /// </summary>
        private Func<ExecutionContext<AttemptSignInState>, Task<IEvent>> AttemptSignIn(IOidcBrowser oidcBrowser)
        {
            // Resolved from the container once per Build, like the common startup side effect, and
            // captured by the closure below.
            var sideEffect = InstanceResolver.Resolve<AttemptSignInSideEffect>();
            return context =>
            {
                // The state's cancellation token is passed through, so the sign-in attempt can be
                // cancelled when the state changes.
                return sideEffect.ExecuteAsync(
                    context.State.SignInInfo,
                    oidcBrowser,
                    context.CancellationToken);
            };
        }

        private Func<ExecutionContext<HorizonAppStartupState>, Task<IEvent>> PromptUserToSelectAnOrganization(IHorizonOidcBrowser horizonOidcBrowser)
        {
            // The organization prompt gets the browser together with the cloud config and endpoint
            // settings, combined with the endpoint the state carries.
            var sideEffect = new SelectOrganizationSideEffect(
                horizonOidcBrowser,
                _cloudConfigService,
                _horizonEndpointPersistentSettings);

            // Runs with the state's cancellation token, so leaving the state stops the
            // organization prompt.
            return context => sideEffect.ExecuteAsync(context.State.SelectedHorizonPortalEndpoint, context.CancellationToken);
        }

        /// <summary>
        /// The execution context is ignored; the result depends only on the fixed delay.
        /// </summary>
        private Func<ExecutionContext<HorizonAppStartupState>, Task<IEvent>> NotifyThatTheBrowserIsOpened()
        {
            return async _ =>
            {
                // Fixed wait rather than a signal from the browser; the event comes after this
                // delay however long the browser actually takes.
                await Task.Delay(TimeToLetBrowserOpenInMS);

                return new BrowserOpenedEvent();
            };
        }
    }
}
