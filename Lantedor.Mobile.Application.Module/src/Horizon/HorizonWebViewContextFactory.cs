/*
 * Builds HorizonWebViewContext instances that share the two callback listeners injected once into
 * the factory, while each context gets its own URL setter from the caller. Only the setter varies
 * between contexts, so results are always delivered through the same listener objects, whichever
 * context is waiting.
 */
using Lantedor.Workspace.Browsers;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.Horizon;

internal sealed class HorizonWebViewContextFactory : IHorizonWebViewContextFactory
{
    private readonly IOidcBrowserResultCallbackListener _oidcBrowserResultCallbackListener;
    private readonly IOrganizationSelectedCustomUrlSchemeCallbackListener _organizationSelectedCustomUrlSchemeCallbackListener;

    /// <summary>
    /// Initializes a new instance of the <see cref="HorizonWebViewContextFactory"/> class.
    /// </summary>
    public HorizonWebViewContextFactory(
        IOidcBrowserResultCallbackListener oidcBrowserResultCallbackListener,
        IOrganizationSelectedCustomUrlSchemeCallbackListener organizationSelectedCustomUrlSchemeCallbackListener)
    {
        _oidcBrowserResultCallbackListener = oidcBrowserResultCallbackListener;
        _organizationSelectedCustomUrlSchemeCallbackListener = organizationSelectedCustomUrlSchemeCallbackListener;
    }

    public IHorizonOidcBrowser Create(Action<string> urlSetter)
        => new HorizonWebViewContext(_oidcBrowserResultCallbackListener, _organizationSelectedCustomUrlSchemeCallbackListener, urlSetter);
}
