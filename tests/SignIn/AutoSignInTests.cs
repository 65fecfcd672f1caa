using Lantedor.Tests.Controls;
using Lantedor.Tests.Server;
using Lantedor.Tests.Start;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// The app started again on the same phone, with auto sign-in on.
/// </summary>
[Collection(AppStartCollection.Name)]
public sealed class AutoSignInTests(StandInServer server) : IClassFixture<StandInServer>
{
    /// <summary>
    /// Signed out, the user's token is gone: the next start asks for the password, and the sign-in
    /// it makes leads to the home page once, without starting over.
    /// </summary>
    [Fact]
    public void Started_again_after_signing_out_the_password_typed_signs_in_once_and_shows_the_home_page()
    {
        var data = Path.Combine(Path.GetTempPath(), "lantedor-auto-" + Guid.NewGuid().ToString("N"));
        try
        {
            DrawerWidgetTests.RunApp(data, true, [
                .. DrawerWidgetTests.SignInAsAdministrator(server.Address), "wait 20 Favorites",
                "menu", "tap Settings", "wait 5 Security", "tap Security", "wait 5 Auto signin", "tap 1", "wait 5 Auto signin: on", "back",
                "wait 5 Done", "tap Done", "menu", "tap admin", "wait 5 Signout", "tap Signout", "wait 10 Connect new system", "quit"]);

            var transcript = DrawerWidgetTests.RunApp(data, false,
                "wait 20 Password", "type 2 pass", "tap Signin", "wait 30 Favorites", "quit");

            Assert.Contains("[screen] FavoritesPage", transcript);
            Assert.Single(transcript.Split('\n'), line => line.StartsWith("[screen] UserSessionStartupPage"));
            Assert.DoesNotContain("[log Error]", transcript);
        }
        finally
        {
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
        }
    }
}
