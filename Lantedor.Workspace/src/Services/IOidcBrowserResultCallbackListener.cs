using Lantedor.Mobile.Core.OpenID;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Waits for the browser of an OpenID sign-in to call the application back.
/// </summary>
public interface IOidcBrowserResultCallbackListener
{
    Task<OidcBrowserResult> WaitForOidcBrowserResultAsync(CancellationToken cancellationToken);
}
