using Lantedor.Tests.Server;
using Lantedor.Tests.Start;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// Adding a system and the Horizon sign-in through the Security Center stand-in's identity provider, the app started as the
/// phone stand-in starts it: the provider the directory lists signs the user in, in the browser
/// (adding a system) or in the web view (the Horizon build's organisation pick); it refuses a
/// wrong password, which leaves the app signed out.
/// </summary>
[Collection(AppStartCollection.Name)]
public sealed class OpenIdSignInTests(StandInServer server) : IClassFixture<StandInServer>
{
    [Fact]
    public void A_system_added_through_its_provider_is_signed_in_to_as_the_user_the_provider_signed_in()
    {
        var (_, transcript) = AppStartTests.Start(new Typing([
            .. Lantedor.Tests.Controls.DrawerWidgetTests.AddSystem(server.Address), "wait 10 Stand-in sign-in",
            "tap Stand-in sign-in", "wait 10 Browser", "type username=guard&password=wrong", "tap OK", "wait 10 Back]",
            "tap Stand-in sign-in", "wait 10 Browser", "type username=guard&password=Guard123", "tap OK", "wait 30 Favorites", "menu", "quit"]));

        var refused = transcript.IndexOf("Sign-in refused: the user name or password is incorrect.", StringComparison.Ordinal);
        var retried = transcript.IndexOf("> type username=guard&password=Guard123", StringComparison.Ordinal);
        Assert.True(refused >= 0 && refused < retried, transcript);
        Assert.True(transcript.IndexOf("[screen] FavoritesPage", StringComparison.Ordinal) > retried, transcript);
        Assert.Contains($"[1 guard {server.Address}]", transcript);
    }

    [Fact]
    public void The_organisation_picked_in_the_Horizon_build_is_signed_in_to_through_its_provider()
    {
        var (_, transcript) = AppStartTests.Start(new Typing(
            "wait 10 web page:", $"browse \"com.lantedor.securitycenter.cloud://organizationselected?mobileEndpoint={server.Address}&systemName=Acme\"",
            (Func<bool>)SignInPageOpened, "browse username=admin&password=wrong", "browse username=admin&password=pass", "wait 30 Favorites", "menu", "quit"), "--horizon");

        var refused = transcript.IndexOf("[web page] 401 Sign in Sign-in refused: the user name or password is incorrect.", StringComparison.Ordinal);
        var retried = transcript.IndexOf("> browse username=admin&password=pass", StringComparison.Ordinal);
        Assert.True(refused >= 0 && refused < retried, transcript);
        Assert.True(transcript.IndexOf("[screen] FavoritesPage", StringComparison.Ordinal) > retried, transcript);
        Assert.Contains($"[1 admin {server.Address}]", transcript);
    }

    /// <summary>The app's web view (hidden while it signs in) has the provider's sign-in page.</summary>
    private static bool SignInPageOpened()
    {
        try
        {
            return Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Page?.GetVisualTreeDescendants().OfType<WebView>()
                .Any(view => (view.Source as UrlWebViewSource)?.Url?.Contains("/oidc/authorize") == true) == true;
        }
        catch (InvalidOperationException)
        {
            // The tree changed while it was read: look again.
            return false;
        }
    }

    /// <summary>The user's lines; a condition before a line holds it back until the user sees that.</summary>
    private sealed class Typing(params object[] lines) : TextReader
    {
        private int _next;

        public override string ReadLine()
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            while (_next < lines.Length && lines[_next] is Func<bool> ready)
            {
                if (ready() || DateTime.UtcNow > end)
                {
                    _next++;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }

            return _next < lines.Length ? (string)lines[_next++] : null;
        }
    }
}
