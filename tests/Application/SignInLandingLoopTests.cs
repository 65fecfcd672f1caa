/*
 * Tests the sign-in landing page's loop by running its side effects for real and feeding the
 * events they return to SignInLandingPageStateReducer. AnsweringSignInFlow returns a SignInResult
 * built from a canned REST response. SignInAnsweredWith turns that result into the next state from
 * PerformSignInState, and records any result the side effect reports. The second test covers
 * DetermineSignInInfoValiditySideEffect, where token expiry and an OpenID provider choose between
 * signing in with the token, asking for credentials and refreshing the OpenID token.
 */
using System.Net;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Application;

/// <summary>
/// The sign-in landing page's loop: what a saved system's sign-in leads to.
/// </summary>
public sealed class SignInLandingLoopTests
{
    /// <summary>
    /// The saved system that every case starts from; its directory string is used only as data.
    /// </summary>
    private static readonly SignInInfo SavedSystem = new("sc.example.test:4590") { Username = "guard" };

    /// <summary>
    /// Returns the same result whatever sign-in data it is given.
    /// </summary>
    private sealed class AnsweringSignInFlow(SignInResult result) : ISignInFlowService
    {
        public Task<SignInResult> SignInAsync(ISignInData signInData, CancellationTokenSource cancellationToken = null) => Task.FromResult(result);
    }

    private static async Task<(IState State, SignInResult Reported)> SignInAnsweredWith(RestResponse answer)
    {
        var signInData = new SignInData.BasicSignInData(SavedSystem.Directory, "guard", "wrong");
        SignInResult reported = null;
        // The side effect uses the fake flow, so the outcome depends only on the status and logon
        // result in the answer.
        var sideEffect = new PerformSignInSideEffect(new AnsweringSignInFlow(SignInResult.FromResponse(answer)), NullLoggerFactory.Instance);
        // The callback fires only for a reported result, so reported stays null when none is
        // reported, as in the accepted case.
        var signInEvent = await sideEffect.ExecuteAsync(signInData, CancellationToken.None, result => reported = result);
        return (new SignInLandingPageStateReducer().Reduce(new PerformSignInState(signInData, SavedSystem), signInEvent), reported);
    }

    [Fact]
    public async Task Refused_credentials_lead_to_reentering_them_and_other_failures_wait_for_a_refresh()
    {
        // A 403 carrying a logon result leads to InvalidCredentialsState; the typed username is
        // kept and the refusal is reported with its logon result.
        var (refused, refusal) = await SignInAnsweredWith(new RestResponse(HttpStatusCode.Forbidden) { LogonResult = "InvalidCredentials" });
        var invalidCredentials = Assert.IsType<InvalidCredentialsState>(refused);
        Assert.Equal("guard", Assert.IsType<SignInData.BasicSignInData>(invalidCredentials.SignInData).Username);
        Assert.Equal("InvalidCredentials", refusal.LogonResult);

        // A bare 401 with no logon result also leads to reentering credentials.
        var (unauthorized, _) = await SignInAnsweredWith(new RestResponse(HttpStatusCode.Unauthorized));
        Assert.IsType<InvalidCredentialsState>(unauthorized);

        // A 500 leads to SignInFailedState, and the reported result keeps the status code.
        var (serverError, error) = await SignInAnsweredWith(new RestResponse(HttpStatusCode.InternalServerError));
        Assert.IsType<SignInFailedState>(serverError);
        Assert.Equal(HttpStatusCode.InternalServerError, error.StatusCode);

        var reducer = new SignInLandingPageStateReducer();
        // From the failed state, selecting the same server again stays failed; only a forced
        // refresh moves on to loading the history.
        Assert.IsType<SignInFailedState>(reducer.Reduce(serverError, new ServerSelectedEvent(SavedSystem, _ => Task.FromResult<TokenInfo>(null))));
        Assert.IsType<LoadingHistoryState>(reducer.Reduce(serverError, new ForceServerRefreshEvent()));

        // A 200 reaches SignInSucceededState with the saved system and reports nothing.
        var (accepted, notReported) = await SignInAnsweredWith(new RestResponse(HttpStatusCode.OK));
        Assert.Equal(SavedSystem, Assert.IsType<SignInSucceededState>(accepted).SignInInfo);
        Assert.Null(notReported);
    }

    [Fact]
    public async Task A_saved_system_signs_in_with_its_token_while_valid_else_asks_for_credentials_or_refreshes_openid()
    {
        var reducer = new SignInLandingPageStateReducer();
        var validity = new DetermineSignInInfoValiditySideEffect();

        // A token that expires in an hour leads to PerformSignInState with token sign-in data
        // carrying that token.
        var valid = await validity.ExecuteAsync(SavedSystem, _ => Task.FromResult(new TokenInfo("token-1", DateTime.UtcNow.AddHours(1))));
        var perform = Assert.IsType<PerformSignInState>(reducer.Reduce(new DetermineSignInInfoValidityState(SavedSystem, null), valid));
        Assert.Equal("token-1", Assert.IsType<SignInData.TokenSignInData>(perform.SignInData).Token);

        // A token that expired a minute ago sends the user back to the add-or-modify page with the
        // RefreshSignInInfo objective.
        var expired = await validity.ExecuteAsync(SavedSystem, _ => Task.FromResult(new TokenInfo("token-0", DateTime.UtcNow.AddMinutes(-1))));
        var retype = Assert.IsType<AddOrModifyASystemState>(reducer.Reduce(new DetermineSignInInfoValidityState(SavedSystem, null), expired));
        Assert.Equal(AddOrModifyASystemObjective.RefreshSignInInfo, retype.Objective);

        // The with-expression copies the saved system and adds an OpenID provider; with no token,
        // that system goes to RefreshOpenIdTokenState.
        var openIdSystem = SavedSystem with { OpenIdProviderId = "provider" };
        var noToken = await validity.ExecuteAsync(openIdSystem, _ => Task.FromResult<TokenInfo>(null));
        Assert.IsType<RefreshOpenIdTokenState>(reducer.Reduce(new DetermineSignInInfoValidityState(openIdSystem, null), noToken));
    }
}
