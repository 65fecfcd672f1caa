namespace Lantedor.Workspace.Services.Horizon;

/// <summary>
/// The cookies the Horizon sign-in left in the browser.
/// </summary>
public interface IHorizonWebBrowserCookieStorageService
{
    void ClearCookies();
}
