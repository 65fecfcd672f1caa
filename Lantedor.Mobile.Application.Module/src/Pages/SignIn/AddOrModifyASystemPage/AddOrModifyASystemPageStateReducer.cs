/*
 * Drives the add-or-modify-a-system sign-in page as a state machine. Reduce pairs the current
 * state with each published event to pick the next state, and keeps the current one when no pair
 * matches or a handler yields null. From the initial navigation the page goes to server entry or
 * user entry. Debounced server input runs through server validation and back to server entry. User
 * entry leads either to a direct sign-in or to an OpenID token refresh that then signs in. A
 * cancel event ends in TrapState from any state not claimed by an earlier arm.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Core.FeedbackLoop;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Interfaces.Enums;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage
{
    internal class AddOrModifyASystemPageStateReducer : IStateReducer
    {
        private readonly ILogger _logger;

        public AddOrModifyASystemPageStateReducer(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<AddOrModifyASystemPageStateReducer>();
        }

        public IState Reduce(IState currentState, IEvent publishedEvent)
        {
            // Arms are tried top to bottom, so CancelEvent reaches TrapState only when no earlier
            // arm matches the pair. ContinuePressedEvent starts user entry with the chosen
            // directory and every other field empty. A validated server takes its directory from
            // the state, not from the event. Input entered during validation drops back to server
            // entry with no data.
            var nextState = (currentState, publishedEvent) switch
            {
                (InitialNavigationState, NavigationParametersReceivedEvent @event) => HandleNavigationParametersReceivedEvent(@event),
                (ModifyServerState, InputDebouncedEvent @event) => HandleInputDebouncedEvent(@event),
                (ModifyServerState, ContinuePressedEvent @event) => new ModifyUserState(new ModifyUserData(@event.ModifyServerData.Directory, string.Empty, string.Empty, string.Empty, null)),
                (ModifyUserState, PerformSignInEvent @event) => new PerformSignInState(@event.SignInData, @event.SignInInfo),
                (ModifyUserState state, GoBackPressedEvent) => new ValidateServerStatusState(state.Directory),
                (ModifyUserState, OpenIdSignInOptionSelectedEvent @event) => HandleOpenIdSignInOptionSelected(@event),
                (ValidateServerStatusState state, ServerValidatedEvent @event) => new ModifyServerState(new ModifyServerData(state.Directory), @event.ServerStatus, false),
                (ValidateServerStatusState state, InputEnteredEvent) => new ModifyServerState(null, ServerStatus.Unknown, true),
                (PerformSignInState state, SignInResultEvent @event) => HandleSignInResultEvent(state, @event),
                (RefreshOpenIdTokenState state, OpenIdTokenRefreshedEvent @event) => HandleOpenIdTokenRefreshedEvent(state, @event),
                (_, CancelEvent) => new TrapState(),
                _ => null
            };

            // Null means no transition, so the page stays in its current state. For example, an
            // unmatched pair or a rejected navigation parameter leaves InitialNavigationState in
            // place.
            return nextState ?? currentState;
        }

        /// <summary>
        /// A failed refresh returns to user entry and keeps only the directory from the state's
        /// sign-in info. A successful one builds token sign-in data from the event's own sign-in
        /// info and token, not from the state's.
        /// </summary>
        private IState HandleOpenIdTokenRefreshedEvent(RefreshOpenIdTokenState refreshOpenIdTokenState, OpenIdTokenRefreshedEvent openIdtokenRefreshedEvent)
        {
            if (openIdtokenRefreshedEvent.Succeeded == false)
            {
                var modifyUserData = new ModifyUserData(refreshOpenIdTokenState.SignInInfo.Directory);
                return new ModifyUserState(modifyUserData);
            }

            var signInInfo = openIdtokenRefreshedEvent.SignInInfo;
            var signInData = new Workspace.Services.SignIn.Data.SignInData.TokenSignInData(signInInfo.Directory, openIdtokenRefreshedEvent.Token, signInInfo.LoadBalancedDirectories);
            return new PerformSignInState(signInData, signInInfo);
        }

        /// <summary>
        /// Starts a token refresh for the selected provider. The new sign-in info carries the
        /// option's directory and provider id. RefreshOpenIdTokenState is later resolved by
        /// HandleOpenIdTokenRefreshedEvent.
        /// </summary>
        private IState HandleOpenIdSignInOptionSelected(OpenIdSignInOptionSelectedEvent openIdSignInOptionSelectedEvent)
        {
            var openIdSignInOption = openIdSignInOptionSelectedEvent.OpenIdSignInOption;
            var signInInfo = new Application.Data.SignInInfo(openIdSignInOption.Directory)
            {
                OpenIdProviderId = openIdSignInOptionSelectedEvent.OpenIdSignInOption.ProviderId
            };

            return new RefreshOpenIdTokenState(signInInfo);
        }

        /// <summary>
        /// Blank input such as "   " resets server entry to an empty directory with Unknown status,
        /// without any check. Any other text moves to ValidateServerStatusState, which
        /// ValidateServerStatusSideEffect consumes.
        /// </summary>
        private IState HandleInputDebouncedEvent(InputDebouncedEvent @event)
        {
            if (string.IsNullOrWhiteSpace(@event.Directory))
            {
                return new ModifyServerState(new ModifyServerData(string.Empty), ServerStatus.Unknown, false);
            }

            return new ValidateServerStatusState(@event.Directory);
        }

        /// <summary>
        /// CreateNewSystem opens server entry prefilled with the given directory. Any other
        /// objective skips to user entry prefilled with directory, username and alias, leaving the
        /// other two fields empty. Parameters of another type are logged and yield null, so Reduce
        /// keeps the initial state.
        /// </summary>
        private IState HandleNavigationParametersReceivedEvent(NavigationParametersReceivedEvent navigationParameters)
        {
            if (navigationParameters.NavigationParameters is AddOrModifyASystemParameters parameters)
            {
                var signInInfo = parameters.SignInInfoToModify;
                if (parameters.Objective is AddOrModifyASystemObjective.CreateNewSystem)
                {
                    var addSystemData = new ModifyServerData(signInInfo.Directory);
                    return new ModifyServerState(addSystemData, ServerStatus.Unknown, false);
                }

                var modifyUserData = new ModifyUserData(signInInfo.Directory, signInInfo.Username, string.Empty, string.Empty, signInInfo.Alias);
                return new ModifyUserState(modifyUserData);
            }

            _logger.LogError("{NavigationParameters} are not of type AddOrModifyASystemPage.Parameters", navigationParameters.NavigationParameters);
            return null;
        }

        /// <summary>
        /// Success carries the state's sign-in info into SignInSucceededState. Failure returns to
        /// user entry, built from the attempted directory alone.
        /// </summary>
        private IState HandleSignInResultEvent(PerformSignInState performSignInState, SignInResultEvent signInResultEvent)
        {
            if (signInResultEvent.Succeeded)
            {
                return new SignInSucceededState(performSignInState.SignInInfo);
            }

            var modifyUserData = new ModifyUserData(performSignInState.SignInData.Directory);
            return new ModifyUserState(modifyUserData);
        }
    }
}
