/*
 * Runs the sign-in landing page as a state machine. Reduce matches first on the type of the
 * current state and then on the type of the published event, and returns the next state. An event
 * not listed for the current state leaves that state unchanged. History loading leads to
 * ResolveServerStatusesState. Selecting a server leads to DetermineSignInInfoValidityState, whose
 * validation result picks between a token sign-in, an OpenId token refresh or re-entering
 * credentials. Finished alias, removal and refresh actions go back to LoadingHistoryState so the
 * history is loaded again. The reducer has no fields, so each next state carries whatever data
 * later steps need, copied from the event.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Workspace.Services.SignIn.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    internal class SignInLandingPageStateReducer : IStateReducer
    {
        /// <summary>
        /// Each discard arm returns currentState itself, so late or unexpected events are ignored
        /// rather than rejected. SignInInfoValidatedEvent is accepted in three different states,
        /// and all three route it through the same handler, so it yields the same outcome wherever
        /// it arrives.
        /// </summary>
        public IState Reduce(IState currentState, IEvent publishedEvent)
        {
            return currentState switch
            {
                LoadingHistoryState => publishedEvent switch
                {
                    LoadHistorySideEffect.SignInHistoryFetchedEvent signInHistoryFetchedEvent => new ResolveServerStatusesState(signInHistoryFetchedEvent.SignInHistory),
                    SignInInfoValidatedEvent signInInfoValidatedEvent => HandleSignInInfoValidatedEvent(signInInfoValidatedEvent),
                    ServerSelectedEvent serverSelectedEvent => HandleServerSelectedEvent(serverSelectedEvent),
                    _ => currentState
                },
                RemoveServerState => publishedEvent switch
                {
                    ServerRemovedEvent => new LoadingHistoryState(),
                    _ => currentState
                },
                ResolveServerStatusesState => publishedEvent switch
                {
                    ServerSelectedEvent serverSelectedEvent => HandleServerSelectedEvent(serverSelectedEvent),
                    ForceServerRefreshEvent => new LoadingHistoryState(),
                    AddOrModifyASystemEvent addOrModifyASystemEvent => HandleAddOrModifyASystemEvent(addOrModifyASystemEvent),
                    SetAliasEvent setAliasEvent => HandleSetAliasEvent(setAliasEvent),
                    ClearAliasEvent clearAliasEvent => HandleClearAliasEvent(clearAliasEvent),
                    RemoveServerEvent removeServerEvent => HandleRemoveServerEvent(removeServerEvent),
                    SignInInfoValidatedEvent signInInfoValidatedEvent => HandleSignInInfoValidatedEvent(signInInfoValidatedEvent),
                    DemoSystemSelectedEvent => new RetrieveDemoSystemSignInInfoState(),
                    _ => currentState
                },
                SignInFailedState => publishedEvent switch
                {
                    ForceServerRefreshEvent => new LoadingHistoryState(),
                    _ => currentState
                },
                RetrieveDemoSystemSignInInfoState => publishedEvent switch
                {
                    DemoSystemSignInInfoRetrievedEvent demoSystemSignInInfoRetrievedEvent => HandleDemoSystemSignInInfoRetrievedEvent(demoSystemSignInInfoRetrievedEvent),
                    _ => currentState
                },
                PerformSignInState performSignInState => publishedEvent switch
                {
                    SignInResultEvent signInResultEvent => HandleSignInResultEvent(performSignInState, signInResultEvent),
                    CancelEvent => new SignInFailedState(),
                    _ => currentState
                },
                DetermineSignInInfoValidityState => publishedEvent switch
                {
                    SignInInfoValidatedEvent signInInfoValidatedEvent => HandleSignInInfoValidatedEvent(signInInfoValidatedEvent),
                    CancelEvent => new SignInFailedState(),
                    _ => currentState
                },
                AddOrModifyASystemState => publishedEvent switch
                {
                    AddOrModifyASystemPerformedEvent addOrModifyASystemPerformedEvent => HandleAddOrModifyASystemPerformedEvent(addOrModifyASystemPerformedEvent),
                    _ => currentState
                },
                SetAliasState => publishedEvent switch
                {
                    AliasSetEvent => new LoadingHistoryState(),
                    _ => currentState
                },
                ClearAliasState => publishedEvent switch
                {
                    AliasClearedEvent => new LoadingHistoryState(),
                    _ => currentState
                },
                InvalidCredentialsState => publishedEvent switch
                {
                    CorrespondingSignInInfoResultEvent correspondingSignInInfoResultEvent => HandleCorrespondingSignInInfoResultEvent(correspondingSignInInfoResultEvent),
                    _ => currentState
                },
                RefreshOpenIdTokenState => publishedEvent switch
                {
                    OpenIdTokenRefreshedEvent openIdTokenRefreshedEvent => HandleOpenIdTokenRefreshedEvent(openIdTokenRefreshedEvent),
                    _ => currentState
                },
                _ => currentState
            };
        }

        /// <summary>
        /// If the refresh failed, the page goes back to loading the history. If it succeeded, the
        /// saved directory and load-balanced directories are reused with the newly issued token,
        /// and a token sign-in is attempted.
        /// </summary>
        private IState HandleOpenIdTokenRefreshedEvent(OpenIdTokenRefreshedEvent openIdTokenRefreshedEvent)
        {
            if (!openIdTokenRefreshedEvent.Succeeded)
            {
                return new LoadingHistoryState();
            }

            var openIdSignInInfo = openIdTokenRefreshedEvent.SignInInfo;
            var tokenSignInData = new SignInData.TokenSignInData(openIdSignInInfo.Directory, openIdTokenRefreshedEvent.Token, openIdSignInInfo.LoadBalancedDirectories);
            return new PerformSignInState(tokenSignInData, openIdSignInInfo);

        }

        /// <summary>
        /// These one-line handlers copy the event's payload into the next state's constructor
        /// without checking it.
        /// </summary>
        private IState HandleServerSelectedEvent(ServerSelectedEvent serverSelectedEvent) => new DetermineSignInInfoValidityState(serverSelectedEvent.SignInInfo, serverSelectedEvent.TokenGetter);
        private IState HandleAddOrModifyASystemEvent(AddOrModifyASystemEvent addOrModifyASystemEvent) => new AddOrModifyASystemState(addOrModifyASystemEvent.SignInInfo, addOrModifyASystemEvent.Objective);
        private IState HandleSetAliasEvent(SetAliasEvent setAliasEvent) => new SetAliasState(setAliasEvent.SignInInfo, setAliasEvent.NewAlias);
        private IState HandleClearAliasEvent(ClearAliasEvent clearAliasEvent) => new ClearAliasState(clearAliasEvent.SignInInfo);
        private IState HandleRemoveServerEvent(RemoveServerEvent removeServerEvent) => new RemoveServerState(removeServerEvent.SignInInfoToRemove);

        /// <summary>
        /// The checks run in a fixed order, and the first match decides the outcome: no event, no
        /// result, success, credential rejection, then any other failure.
        /// </summary>
        private IState HandleSignInResultEvent(PerformSignInState performSignInState, SignInResultEvent signInResultEvent)
        {
            // A missing event is treated as success, using the sign-in info held by the current
            // PerformSignInState.
            if (signInResultEvent is null)
            {
                return new SignInSucceededState(performSignInState.SignInInfo);
            }

            // This check comes before the Succeeded test, so the LogonResult and StatusCode reads
            // below never dereference a null SignInResult.
            if (signInResultEvent.SignInResult is null)
            {
                return new SignInFailedState();
            }

            if (signInResultEvent.Succeeded)
            {
                return new SignInSucceededState(performSignInState.SignInInfo);
            }

            // Either signal alone is enough. For example, Succeeded false with StatusCode 401 and
            // any LogonResult gives InvalidCredentialsState, carrying the SignInData that was
            // attempted. A 500 with another LogonResult falls through to SignInFailedState.
            if (!signInResultEvent.Succeeded && (signInResultEvent.SignInResult.LogonResult == "InvalidCredentials" || signInResultEvent.SignInResult.StatusCode == System.Net.HttpStatusCode.Unauthorized))
            {
                return new InvalidCredentialsState(signInResultEvent.SignInData);
            }

            return new SignInFailedState();
        }

        /// <summary>
        /// There are three outcomes. A valid event with a token signs in with that token.
        /// Otherwise, info created through OpenId gets a token refresh. Anything else reopens the
        /// add-or-modify form. A valid event whose TokenInfo is null does not take the first
        /// branch.
        /// </summary>
        private IState HandleSignInInfoValidatedEvent(SignInInfoValidatedEvent signInInfoValidatedEvent)
        {
            var signInInfo = signInInfoValidatedEvent.SignInInfo;

            if (signInInfoValidatedEvent.IsValid && signInInfoValidatedEvent.TokenInfo is not null)
            {
                var tokenInfo = signInInfoValidatedEvent.TokenInfo;
                var tokenSignInData = new SignInData.TokenSignInData(signInInfo.Directory, tokenInfo.Token, signInInfo.LoadBalancedDirectories);
                return new PerformSignInState(tokenSignInData, signInInfo);
            }

            // Only reached when the info is invalid or no token came back. OpenId systems get a
            // new token instead of asking for credentials.
            if (signInInfo.WasCreatedWithOpenId)
            {
                return new RefreshOpenIdTokenState(signInInfo);
            }

            // This will essentially force asking the end-user to retype their credentials.
            return new AddOrModifyASystemState(signInInfoValidatedEvent.SignInInfo, AddOrModifyASystemObjective.RefreshSignInInfo);
        }

        /// <summary>
        /// On success, the signed-in info comes from the event rather than from any earlier state,
        /// since the form may have changed it.
        /// </summary>
        private IState HandleAddOrModifyASystemPerformedEvent(AddOrModifyASystemPerformedEvent addOrModifyASystemPerformedEvent)
        {
            if (addOrModifyASystemPerformedEvent.SuccessfullyAddedOrModifiedASystem)
            {
                return new SignInSucceededState(addOrModifyASystemPerformedEvent.TheAddedOrModifiedSignInInfo);
            }

            return new SignInFailedState();
        }

        /// <summary>
        /// Used from InvalidCredentialsState. If stored sign-in info matching the rejected data is
        /// found, the credentials form reopens for it. A null result falls back to reloading the
        /// history.
        /// </summary>
        private IState HandleCorrespondingSignInInfoResultEvent(CorrespondingSignInInfoResultEvent correspondingSignInInfoResultEvent)
        {
            if (correspondingSignInInfoResultEvent.SignInInfo is not null)
            {
                return new AddOrModifyASystemState(correspondingSignInInfoResultEvent.SignInInfo, AddOrModifyASystemObjective.RefreshSignInInfo);
            }

            return new LoadingHistoryState();
        }

        /// <summary>
        /// A successful lookup goes straight to a sign-in with the demo system's data and info. Any
        /// failure ends in SignInFailedState.
        /// </summary>
        private IState HandleDemoSystemSignInInfoRetrievedEvent(DemoSystemSignInInfoRetrievedEvent demoSystemSignInInfoRetrievedEvent)
        {
            if (demoSystemSignInInfoRetrievedEvent.IsSuccessful)
            {
                return new PerformSignInState(demoSystemSignInInfoRetrievedEvent.SignInData, demoSystemSignInInfoRetrievedEvent.SignInInfo);
            }

            return new SignInFailedState();
        }
    }

    /// <summary>
    /// This state has no members. As a record it compares equal to any other instance, and every
    /// transition into it builds a new one.
    /// </summary>
    internal sealed record LoadingHistoryState : IState
    {
    }

    /// <summary>
    /// Keeps the SignInData of the rejected attempt. Its only way out is
    /// CorrespondingSignInInfoResultEvent.
    /// </summary>
    public sealed record InvalidCredentialsState(SignInData SignInData) : IState
    {
    }

    /// <summary>
    /// This state is reached from a cancel, an unusable or failed sign-in result, or a failed demo
    /// or add-or-modify step. Only ForceServerRefreshEvent leaves it, going back to
    /// LoadingHistoryState.
    /// </summary>
    public sealed record SignInFailedState : IState
    {
    }
}
