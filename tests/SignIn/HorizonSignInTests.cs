/*
 * Drives the startup page's reducer through the Horizon path, using the side effect that lets the
 * user pick an organisation. A proxy stands in for the browser: it records the address it was
 * opened at and returns a preset organisation. The reducer takes environment determined, browser
 * opened, then the event the selection returns. From that state a list of OpenID providers leads
 * to a sign-in attempt with the first one, and an empty list leads to an error state.
 */
using System.Reflection;
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects;
using Lantedor.Mobile.Application.Pages.Startup;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Data.Horizon;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Options.Methods;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// The Horizon sign-in: with the Horizon environment active, the startup page opens the portal's organisation
/// picker; the organisation picked is signed in to through its directory's first OpenID provider.
/// </summary>
public sealed class HorizonSignInTests
{
    /// <summary>The portal in the phone's browser: the user picks <see cref="Picked"/>.</summary>
    public class Portal : DispatchProxy
    {
        /// <summary>
        /// Handed back, wrapped in a completed task, from whichever browser method is called.
        /// </summary>
        public OrganizationData Picked;
        public string OpenedAt;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            // Any call's first argument is taken as the address opened.
            OpenedAt = (string)args[0];
            return Task.FromResult(Picked);
        }
    }

    [Fact]
    public async Task The_organisation_picked_on_the_portal_is_signed_in_to_with_its_first_provider_and_one_without_provider_fails()
    {
        var reducer = new StartupPageStateReducer();
        var browser = DispatchProxy.Create<IHorizonOidcBrowser, Portal>();
        var portal = (Portal)browser;
        portal.Picked = new OrganizationData("https://org.example:4590", "Our site");
        var selection = new SelectOrganizationSideEffect(browser, DispatchProxy.Create<ICloudConfigService, SessionJobsTests.Phone>(),
            DispatchProxy.Create<IHorizonEndpointPersistentSettings, SessionJobsTests.Phone>());

        IState state = new UnknownAppStartupState(true);
        state = reducer.Reduce(state, new EnvironmentDeterminedEvent(EnvironmentType.Horizon));
        state = reducer.Reduce(state, new BrowserOpenedEvent());
        // The event the side effect returns is reduced at once; the resulting picked state is
        // reused below for both provider lists.
        var picked = reducer.Reduce(state, await selection.ExecuteAsync("https://portal.example/pick", CancellationToken.None));

        Assert.Equal("https://portal.example/pick", portal.OpenedAt);
        var directory = new DirectoryData(portal.Picked.MobileEndpoint);
        var signIn = Assert.IsType<AttemptSignInState>(reducer.Reduce(picked, new OpenIdProvidersRetrievedEvent(
            [new OpenIdSignInOption("Cloud", "provider-1", directory), new OpenIdSignInOption("Other", "provider-2", directory)])));
        // Directory and alias come from the organisation's endpoint and name; the provider id is
        // the first option's, provider-1, not provider-2.
        Assert.Equal(("https://org.example:4590", "Our site", "provider-1"), (signIn.SignInInfo.Directory, signIn.SignInInfo.Alias, signIn.SignInInfo.OpenIdProviderId));

        Assert.IsType<ErrorState>(reducer.Reduce(picked, new OpenIdProvidersRetrievedEvent([])));
    }
}
