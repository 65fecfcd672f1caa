/*
 * Runs the startup page's state machine: each call pairs the current state with a published event
 * and returns the next state, or returns the current state unchanged when no pair matches. The
 * Horizon path goes from the unknown startup state to the Horizon startup state, then to an open
 * browser. From there, choosing an organization leads to an OpenID provider lookup and then a
 * sign-in attempt; cancelling leads to a closed browser, where the user can go back to sign-in or
 * pick a portal endpoint. The reducer keeps no fields, so the states and events carry all the
 * data.
 */
using System.Linq;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Workspace.Data.Horizon;
using Lantedor.Workspace.Services.SignIn.Options.Methods;

namespace Lantedor.Mobile.Application.Pages.Startup
{
    public sealed class StartupPageStateReducer : IStateReducer
    {
        /// <summary>
        /// Arms are checked from top to bottom, so the failed auto sign-in arm only applies when no
        /// earlier pair matched, and the final discard arm ignores every other pair. A successful
        /// AutoSignInResultEvent falls through and keeps the current state.
        /// </summary>
        public IState Reduce(IState currentState, IEvent publishedEvent) => (currentState, publishedEvent) switch
        {
            (UnknownAppStartupState, EnvironmentDeterminedEvent { Environment: EnvironmentType.Horizon }) => new HorizonAppStartupState(false),
            (UnknownAppStartupState, EnvironmentDeterminedEvent { Environment: EnvironmentType.HorizonTest }) => new HorizonAppStartupState(true),
            (UnknownAppStartupState, AutoSignInSystemFoundEvent autoSignInEvent) => new AttemptSignInState(autoSignInEvent.SignInInfo),
            (HorizonAppStartupState horizonAppStartupState, BrowserOpenedEvent) => new BrowserOpenedState(horizonAppStartupState.IsTestEnvironment, Enumerable.Empty<HorizonPortalEndpoint>()),
            (BrowserOpenedState, OrganizationSelectedEvent organizationSelectedEvent) => new RetrieveOrganizationLantedorOneOpenIdProviderState(organizationSelectedEvent.Organization),
            (BrowserOpenedState, RetrievedHorizonPortalEndpointsEvent retrievedHorizonPortalEndpointsEvent) => new BrowserOpenedState(false, retrievedHorizonPortalEndpointsEvent.HorizonPortalEndpoints),
            (BrowserOpenedState browserOpenedState, CancelEvent) => new BrowserClosedState(browserOpenedState.HorizonPortalEndpoints),
            (BrowserClosedState, BackToSignInEvent) => new UnknownAppStartupState(false),
            (BrowserClosedState, HorizonPortalEndpointSelectedEvent hpeSelectedEvent) => new HorizonAppStartupState(true, hpeSelectedEvent.SelectedHorizonPortalEndpoint),
            (RetrieveOrganizationLantedorOneOpenIdProviderState retrieveOpenIdProvidersState, OpenIdProvidersRetrievedEvent openIdProvidersRetrievedEvent) => HandleOpenIdProvidersRetrieved(retrieveOpenIdProvidersState, openIdProvidersRetrievedEvent),
            (AttemptSignInState attemptSignInState, AttemptSignInResultEvent attemptSignInResultEvent) => attemptSignInResultEvent.DidAttemptSucceed ? (IState)new HorizonSignInSucceededState(attemptSignInState.SignInInfo) : new ErrorState(),
            (ErrorState, BackToSignInEvent) => new UnknownAppStartupState(false),
            (_, AutoSignInResultEvent asr) when asr.Succeeded == false => new ErrorState(),
            _ => currentState,
        };

        /// <summary>
        /// Turns the provider lookup result into sign-in data for the chosen organization. The
        /// result is ErrorState when no usable provider id comes back.
        /// </summary>
        private IState HandleOpenIdProvidersRetrieved(RetrieveOrganizationLantedorOneOpenIdProviderState retrieveOpenIdProvidersState, OpenIdProvidersRetrievedEvent openIdProvidersRetrievedEvent)
        {
            // Only the first option is used. An empty Options sequence makes FirstOrDefault return
            // null, and the null-conditional then gives a null providerId.
            var providerId = openIdProvidersRetrievedEvent.Options.FirstOrDefault()?.ProviderId;

            // Both a null and an all-whitespace id end here, so no sign-in is attempted without a
            // provider.
            if (string.IsNullOrWhiteSpace(providerId))
            {
                return new ErrorState();
            }

            var organizationData = retrieveOpenIdProvidersState.OrganizationData;
            // The mobile endpoint goes to the constructor, while the alias and the provider id are
            // set afterwards. For example, organization data with alias "Sales" and provider "p1"
            // becomes an AttemptSignInState that carries Alias "Sales" and OpenIdProviderId "p1".
            var loginInfo = new SignInInfo(organizationData.MobileEndpoint)
            {
                Alias = organizationData.SystemAlias,
                OpenIdProviderId = providerId
            };
            return new AttemptSignInState(loginInfo);
        }
    }
}
