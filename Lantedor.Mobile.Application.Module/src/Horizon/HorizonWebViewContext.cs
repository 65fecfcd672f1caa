/*
 * Drives a web view for Horizon sign-in and organization selection by handing URLs to a
 * caller-supplied setter and returning tasks from callback listeners. Each operation asks its
 * listener for the pending result before navigating and returns that task unawaited. Completion
 * therefore depends on the listener receiving its callback, not on the navigation itself.
 */
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Data.Horizon;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.Horizon;

internal sealed class HorizonWebViewContext : IHorizonOidcBrowser
{
    private readonly IOidcBrowserResultCallbackListener _oidcBrowserResultCallbackListener;
    private readonly IOrganizationSelectedCustomUrlSchemeCallbackListener _organizationSelectedCustomUrlSchemeCallbackListener;
    private readonly Action<string> _urlSetter;


    /// <summary>
    /// Initializes a new instance of the <see cref="HorizonWebViewContext"/> class.
    /// </summary>
    public HorizonWebViewContext(
        IOidcBrowserResultCallbackListener oidcBrowserResultCallbackListener,
        IOrganizationSelectedCustomUrlSchemeCallbackListener organizationSelectedCustomUrlSchemeCallbackListener,
        Action<string> urlSetter)
    {
        _oidcBrowserResultCallbackListener = oidcBrowserResultCallbackListener;
        _organizationSelectedCustomUrlSchemeCallbackListener = organizationSelectedCustomUrlSchemeCallbackListener;
        _urlSetter = urlSetter;
    }

    public Task<OidcBrowserResult> InvokeAsync(OidcBrowserOptions options, CancellationToken cancellationToken)
    {
        // Obtained before NavigateTo, so the wait already exists by the time the page can respond.
        // The cancellation token goes only to the listener, not to the navigation.
        Task<OidcBrowserResult> callback = _oidcBrowserResultCallbackListener.WaitForOidcBrowserResultAsync(cancellationToken);
        NavigateTo(options.StartUrl);

        return callback;
    }

    public Task<OrganizationData> SelectOrganizationAsync(string horizonPortalUrl, CancellationToken cancellationToken)
    {
        Task<OrganizationData> callback = _organizationSelectedCustomUrlSchemeCallbackListener.WaitForOrganizationSelectionAsync(cancellationToken);
        NavigateTo(horizonPortalUrl);

        return callback;
    }

    private void NavigateTo(string url)
        => _urlSetter.Invoke(url);
}
