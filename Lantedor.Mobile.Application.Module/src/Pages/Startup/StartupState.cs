namespace Lantedor.Mobile.Application.Pages.Startup;

using Lantedor.FeedbackLoop;

/// <summary>
/// The state indicating that this app may have started fresh.
/// </summary>
/// <param name="IsFromStartup">Whether this is from a startup.</param>
internal sealed record UnknownAppStartupState(bool IsFromStartup) : IState;

/// <summary>
/// The state indicating that the web browser for Lantedor Horizon sign-in has been opened.
/// </summary>
/// <param name="ShouldFetchPortalEndpoints">True if should fetch Horizon Portal Endpoints. Otherwise, false.</param>
/// <param name="HorizonPortalEndpoints">The Horizon Portal Endpoint options.</param>
internal sealed record BrowserOpenedState(bool ShouldFetchPortalEndpoints, IEnumerable<Workspace.Data.Horizon.HorizonPortalEndpoint> HorizonPortalEndpoints) : IState;

/// <summary>
/// The state indicating that the web browser for Lantedor Horizon sign-in has been closed.
/// </summary>
/// <param name="HorizonPortalEndpoints">The Horizon Portal Endpoint options.</param>
internal sealed record BrowserClosedState(IEnumerable<Workspace.Data.Horizon.HorizonPortalEndpoint> HorizonPortalEndpoints) : IState;

/// <summary>
/// The state indicating that this app is started fresh in which Horizon environment.
/// </summary>
/// <param name="IsTestEnvironment">Whether this is for a Test environment.</param>
/// <param name="SelectedHorizonPortalEndpoint">The Horizon Portal Endpoint User selected.</param>
internal sealed record HorizonAppStartupState(bool IsTestEnvironment, string SelectedHorizonPortalEndpoint = null) : IState;

/// <summary>
/// The state indicating that this app is retrieving available Identity Providers for the organization in Horizon.
/// </summary>
/// <param name="OrganizationData">The Organization data.</param>
internal sealed record RetrieveOrganizationLantedorOneOpenIdProviderState(Workspace.Data.Horizon.OrganizationData OrganizationData) : IState;

/// <summary>
/// The state indicating that this app is attempting Horizon sign-in with user credential.
/// </summary>
/// <param name="SignInInfo">The sign-in information.</param>
internal sealed record AttemptSignInState(Data.SignInInfo SignInInfo) : IState;

/// <summary>
/// The state indicating that the Lantedor Horizon sign-in has succeeded.
/// </summary>
/// <param name="SignInInfo">The sign-in information.</param>
internal sealed record HorizonSignInSucceededState(Data.SignInInfo SignInInfo) : IState;

/// <summary>
/// The state indicating that an error occurred in the Feedback Loop.
/// </summary>
internal sealed record ErrorState() : IState;

/// <summary>
/// The event indicating that user selected a Horizon Portal Endpoint.
/// </summary>
/// <param name="SelectedHorizonPortalEndpoint">The Horizon Portal Endpoint User selected.</param>
internal sealed record HorizonPortalEndpointSelectedEvent(string SelectedHorizonPortalEndpoint) : IEvent;

/// <summary>
/// The event indicating that available Horizon Portal Endpoints were retrieved successfully.
/// </summary>
/// <param name="HorizonPortalEndpoints">The Horizon Portal Endpoint options.</param>
internal sealed record RetrievedHorizonPortalEndpointsEvent(IEnumerable<Workspace.Data.Horizon.HorizonPortalEndpoint> HorizonPortalEndpoints) : IEvent;

/// <summary>
/// The event indicating that the request to go back to sign-in was received.
/// </summary>
internal sealed record BackToSignInEvent() : IEvent;
