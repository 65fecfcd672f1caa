using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Pages.Login;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Common.Services;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Tests.Server;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// Signing in to the Security Center stand-in through the app's sign-in flow, and signing out.
/// </summary>
public sealed class SignInTests(StandInServer server) : IClassFixture<StandInServer>
{
    /// <summary>
    /// Upper bound for the Connected and Disconnected events.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    private SignInData.BasicSignInData Credentials(string username, string password) => new(server.Address, username, password);

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task An_administrator_signs_in_with_the_licence_read_and_signs_out(bool newClient)
    {
        // newClient picks the client implementation; both runs must pass the same assertions.
        var session = new SignInSession(newClient);
        var connected = new TaskCompletionSource();
        var disconnected = new TaskCompletionSource();
        // TrySetResult, because a repeated event would make SetResult throw.
        session.Client.Connected += (_, _) => connected.TrySetResult();
        session.Client.Disconnected += (_, _) => disconnected.TrySetResult();

        var result = await session.Flow.SignInAsync(Credentials("admin", "pass"), null);

        // On failure the message gives the status code, logon result and error text.
        Assert.True(result.Succeeded, $"{result.StatusCode} {result.LogonResult} {result.ErrorMessage}");
        await connected.Task.WaitAsync(Wait);
        Assert.Equal(LogonState.LoggedOn, session.Client.CurrentLogonState);
        Assert.Equal("admin", session.Claims.UserName);
        Assert.Equal("STAND-IN-0001", session.Client.LicenseDetails.SystemId);
        Assert.False(session.Client.LicenseDetails.VideoEnabled);

        // The token kept for the saved system signs in again by itself while valid.
        var token = session.Claims.UserToken;
        // The token from this sign-in is used by a second session, which must sign in without a
        // password.
        Assert.True(token.IsTokenValid);
        var again = new SignInSession();
        Assert.True((await again.Flow.SignInAsync(new SignInData.TokenSignInData(server.Address, token.Token), null)).Succeeded);
        Assert.Equal("admin", again.Claims.UserName);
        // Signs the second session out silently so only the first is checked for sign-out below.
        await again.Client.SignOutAsync(SignOutMethod.SilentlyDisconnect);

        // Signing out as the logging-off page does.
        await session.Client.SignOutAsync(SignOutMethod.ManuallySignOut);
        // Sign-out state is checked only after Disconnected has fired.
        await disconnected.Task.WaitAsync(Wait);
        Assert.False(session.Client.IsLoggedOn);
        Assert.True(session.Client.LastLogoffHasBeenRequested);
        // The licence read at sign-in is dropped on sign-out.
        Assert.Null(session.Client.LicenseDetails);
    }

    [Theory]
    [InlineData("admin", "wrong", "InvalidCredentials")]
    [InlineData("nologon", "Nologon1", "InsufficientPrivileges")]
    [InlineData("locked", "Locked12", "UserAccountDisabledOrLocked")]
    public async Task A_refused_sign_in_reports_why_the_server_refused(string username, string password, string logonResult)
    {
        // The server refuses these users, and LogonResult names its reason as text.
        var result = await new SignInSession().Flow.SignInAsync(Credentials(username, password), null);

        Assert.False(result.Succeeded);
        Assert.Equal(logonResult, result.LogonResult);
    }

    [Fact]
    public async Task A_user_without_the_mobile_privilege_is_refused_by_the_app()
    {
        var session = new SignInSession();

        var result = await session.Flow.SignInAsync(Credentials("nomobile", "Nomobile1"), null);

        // The server accepts this user, but the flow cancels because the user lacks the mobile
        // privilege.
        Assert.True(result.Cancelled);
        Assert.Equal(ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGES"), result.ErrorMessage);
    }

    [Fact]
    public async Task A_user_without_the_mobile_privilege_is_signed_out_of_the_server_again()
    {
        var session = new SignInSession();

        var result = await session.Flow.SignInAsync(Credentials("nomobile", "Nomobile1"), null);

        Assert.True(result.Cancelled);
        // The flow signs the refused user out of the server silently.
        Assert.Equal(SignOutMethod.SilentlyDisconnect, session.Client.LastSignOutMethod);
    }

    /// <summary>
    /// Short and long toasts go into one list, so a test counts every toast.
    /// </summary>
    private sealed class Toasts : IToastMessageService
    {
        public List<string> Shown = [];

        public void DisplayShortToast(string message) => Shown.Add(message);

        public void DisplayLongToast(string message) => Shown.Add(message);
    }

    /// <summary>
    /// Builder fake that keeps only the failure callback; Build returns a recording proxy and the
    /// other callbacks are ignored.
    /// </summary>
    private sealed class AddPageLoop : IAddOrModifyASystemPageFeedbackLoopBuilder
    {
        public Action<Lantedor.Workspace.Services.SignIn.SignInResult> Failed;

        /// <summary>
        /// Uses SessionJobsTests.Phone, so calls on the loop are recorded and answered with
        /// defaults.
        /// </summary>
        public IFeedbackLoop Build() => System.Reflection.DispatchProxy.Create<IFeedbackLoop, SessionJobsTests.Phone>();

        public IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInSucceededCallback(Func<Lantedor.Mobile.Application.FeedbackLoop.SideEffects.SuccessfulSignInData, Task> callback) => this;

        public IAddOrModifyASystemPageFeedbackLoopBuilder WithOpenIdProvidersRetrievedCallback(Action<OpenIdProvidersRetrievedEvent> callback) => this;

        public IAddOrModifyASystemPageFeedbackLoopBuilder WithSignInFailedCallback(Action<Lantedor.Workspace.Services.SignIn.SignInResult> onSignInFailed)
        {
            Failed = onSignInFailed;
            return this;
        }
    }

    [Theory]
    [InlineData("admin", "wrong", "STR_INVALID_CREDENTIALS")]
    [InlineData("nologon", "Nologon1", "STR_INSUFFICIENT_PRIVILEGES")]
    [InlineData("nomobile", "Nomobile1", "STR_INSUFFICIENT_PRIVILEGES")]
    [InlineData("expired", "Expired1", "STR_PASSWORD_EXPIRED")]
    public async Task The_page_adding_a_system_says_why_the_sign_in_was_refused(string username, string password, string message)
    {
        var (loop, toasts) = (new AddPageLoop(), new Toasts());
        // Built only for its constructor: it must pass its failure callback to the loop, or Failed
        // stays null and the call below throws.
        _ = new Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels.AddOrModifyASystemPageViewModel(
            System.Reflection.DispatchProxy.Create<INavigationService, SessionJobsTests.Phone>(), loop, toasts,
            NullLogger<Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.ViewModels.AddOrModifyASystemPageViewModel>.Instance,
            new Lantedor.Mobile.Core.Services.Commands.CommandBuilder());
        var session = new SignInSession();

        // The flow's refusal is handed to the page's callback as the loop would hand it.
        loop.Failed(await session.Flow.SignInAsync(Credentials(username, password), null));

        // Exactly one toast, with the text for the expected reason.
        Assert.Equal(ResourcesProvider.GetString(message), Assert.Single(toasts.Shown));
        await session.Client.SignOutAsync(SignOutMethod.SilentlyDisconnect);
    }

    [Fact]
    public async Task An_expired_password_is_changed_under_the_server_rules_then_the_new_one_signs_in()
    {
        // No new password is queued, so the change password page is cancelled and the sign-in ends
        // cancelled with the expired message.
        var declined = await new SignInSession().Flow.SignInAsync(Credentials("expired", "Expired1"), null);
        Assert.True(declined.Cancelled);
        Assert.Equal(ResourcesProvider.GetString("STR_PASSWORD_EXPIRED"), declined.ErrorMessage);

        var session = new SignInSession { OldPassword = "Expired1" };
        // Refused with the length hint: 6 characters against a minimum of 8.
        session.NewPasswords.Enqueue("Short1");
        // Long enough but still refused, giving the second hint.
        session.NewPasswords.Enqueue("renewed12");
        // Accepted and sent, so the flow goes on to sign in.
        session.NewPasswords.Enqueue("Renewed12");
        var changed = await session.Flow.SignInAsync(Credentials("expired", "Expired1"), null);

        Assert.True(changed.Succeeded, $"{changed.StatusCode} {changed.LogonResult} {changed.ErrorMessage}");
        Assert.Equal(2, session.Hints.Count);
        // The first hint is the length constraint formatted with 8.
        Assert.Equal(string.Format(ResourcesProvider.GetString("STR_PASSWORD_LENGTH_CONSTRAINT"), 8), session.Hints[0]);
        // New sessions prove the server stored the change: the new password works and the old one
        // is now invalid.
        Assert.True((await new SignInSession().Flow.SignInAsync(Credentials("expired", "Renewed12"), null)).Succeeded);
        Assert.Equal("InvalidCredentials", (await new SignInSession().Flow.SignInAsync(Credentials("expired", "Expired1"), null)).LogonResult);
    }

    [Fact]
    public async Task A_signed_in_user_changes_the_password_from_the_profile()
    {
        var session = new SignInSession { OldPassword = "Guard123" };
        Assert.True((await session.Flow.SignInAsync(Credentials("guard", "Guard123"), null)).Succeeded);
        session.NewPasswords.Enqueue("Guard4567");

        // The page returns the new password it sent.
        Assert.Equal("Guard4567", await session.UseChangePasswordPageAsync(new ChangePasswordParameters { ManualRequest = true }));

        await session.Client.SignOutAsync(SignOutMethod.ManuallySignOut);
        // Signs in again in a new session, so the check reaches the server and not this session's
        // state.
        Assert.True((await new SignInSession().Flow.SignInAsync(Credentials("guard", "Guard4567"), null)).Succeeded);
    }

    [Fact]
    public void Saved_systems_keep_their_alias_and_removals_across_restarts()
    {
        // A fresh temporary folder, so no run reads another run's history.
        var storage = new PersistentStorageService(Path.Combine(Path.GetTempPath(), "lantedor-history-" + Guid.NewGuid().ToString("N")));
        // Each call builds a new service over the same storage, as an app restart would.
        SignInHistoryService Start() => new(NullLogger<SignInHistoryService>.Instance, storage, new SerializationService());
        var office = new Lantedor.Mobile.Application.Data.SignInInfo(server.Address) { Username = "admin" };
        var plant = new Lantedor.Mobile.Application.Data.SignInInfo("plant.example.test") { Username = "guard" };
        var history = Start();
        history.SignedInWith(office);
        history.SignedInWith(plant);

        history.ModifyEntry(office, office with { Alias = "Head office" });
        // A blank alias is set before the entry is removed.
        history.ModifyEntry(plant, plant with { Alias = "  " });
        history.Remove(plant);

        // After a restart only the office remains, keeping its alias.
        var saved = Assert.Single(Start().GetSignInHistory());
        Assert.Equal("Head office", saved.Alias);
        // The last system signed in with was the plant, now removed, so there is none.
        Assert.Null(Start().GetLastSignedInWith());
    }

    /// <summary>
    /// In-memory secure storage, so the test can see which keys the token service leaves.
    /// </summary>
    private sealed class PhoneSecureStorage : Lantedor.Mobile.Core.Services.SecureStorage.ISecureStorageService<Lantedor.Mobile.Interfaces.Data.TokenInfo>
    {
        public Dictionary<string, Lantedor.Mobile.Interfaces.Data.TokenInfo> Saved = [];

        public Task<Lantedor.Mobile.Interfaces.Data.TokenInfo> GetAsync(string key) => Task.FromResult(Saved.GetValueOrDefault(key));

        public Task SetAsync(string key, Lantedor.Mobile.Interfaces.Data.TokenInfo value)
        {
            Saved[key] = value;
            return Task.CompletedTask;
        }

        public Task RemoveAsync(string key)
        {
            Saved.Remove(key);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// A token saved under a system's old key by an earlier launch is found after a restart and
    /// moved to the system's key.
    /// </summary>
    [Fact]
    public async Task A_token_saved_under_the_old_key_by_an_earlier_launch_is_found_and_moved()
    {
        var plant = new Lantedor.Mobile.Application.Data.SignInInfo("plant.example.test") { Username = "guard" };
        var token = new Lantedor.Mobile.Interfaces.Data.TokenInfo("token-1", DateTime.UtcNow.AddDays(1));
        var storage = new PhoneSecureStorage();
        // The token is saved under the old key only.
        storage.Saved["PLANT.EXAMPLE.TEST--203976476"] = token;
        var tokens = new SignInInfoTokenService(storage, new Lantedor.Mobile.Core.Services.DataMigration.DataMigratorBuilderFactory());

        // Reading by the system must find it and leave exactly one entry, keyed by plant.Id.
        Assert.Equal(token, await tokens.GetTokenInfoAsync(plant));
        var moved = Assert.Single(storage.Saved);
        Assert.Equal((plant.Id, token), (moved.Key, moved.Value));
    }

    [Theory]
    [InlineData("   ", ServerStatus.Unknown)]
    [InlineData("stand-in", ServerStatus.Trusted)]
    public async Task The_status_of_a_typed_server_name_is_checked_unless_blank(string typed, ServerStatus expected)
    {
        var directory = typed == "stand-in" ? server.Address : typed;
        var reducer = new AddOrModifyASystemPageStateReducer(NullLoggerFactory.Instance);
        // A blank name is expected to stay in ModifyServerState with Unknown; a real name moves to
        // ValidateServerStatusState.
        var state = reducer.Reduce(new ModifyServerState(), new InputDebouncedEvent(directory));

        // Only a validation state runs the side effect that asks the server.
        if (state is ValidateServerStatusState validate)
        {
            var storage = new PersistentStorageService(Path.Combine(Path.GetTempPath(), "lantedor-status-" + Guid.NewGuid().ToString("N")));
            var client = new SignInSession().Client;
            // The certificate check persists its settings in a fresh temporary folder.
            var certificates = new CertificateValidatorService(client, null, null, new LogonPersistentSettings(storage), null, null,
                NullLogger<CertificateValidatorService>.Instance);
            var status = new ServerStatusService(client, certificates, NullLogger<ServerStatusService>.Instance);
            var validated = await new ValidateServerStatusSideEffect(status, NullLoggerFactory.Instance)
                .ExecuteAsync(new ExecutionContext<ValidateServerStatusState>(default, validate, CancellationToken.None));
            // The side effect's result is reduced back into a ModifyServerState carrying the
            // status.
            state = reducer.Reduce(validate, validated);
        }

        Assert.Equal(expected, Assert.IsType<ModifyServerState>(state).ServerStatus);
    }
}

/// <summary>
/// Signing in to the demo system as a new user meets it: the demo system the remote configuration names (here the
/// stand-in's administrator) is offered on the landing page and signs in to the favorites.
/// </summary>
[Collection(Lantedor.Tests.Start.AppStartCollection.Name)]
public sealed class DemoSystemTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public void The_demo_system_signs_in_with_the_remote_configuration()
    {
        // A unique file name, so parallel runs do not share one config.
        var config = Path.Combine(Path.GetTempPath(), "lantedor-config-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(config, $$"""{ "ConnectToDemoSystemConfig": { "Directory": "{{server.Address}}", "Username": "admin", "Password": "pass" } }""");
        try
        {
            // The script waits up to 10 seconds for the demo entry, taps it, waits up to 20
            // seconds for Favorites, then quits.
            var (_, transcript) = Lantedor.Tests.Start.AppStartTests.Start("wait 10 Demo system\ntap Demo system\nwait 20 Favorites\nquit\n", "--config", config);

            Assert.DoesNotContain("Demo system unavailable", transcript);
            // Reaching the favorites page proves the demo sign-in succeeded.
            Assert.Contains("[screen] FavoritesPage", transcript);
        }
        finally
        {
            // Removed even when an assertion fails.
            File.Delete(config);
        }
    }
}
