/*
 * Deletes every cookie held by the Android WebView cookie manager. It throws through Guard if the
 * manager instance is null, and it passes no callback, so completion is not awaited.
 */
using Android.Webkit;
using CommunityToolkit.Diagnostics;
using Lantedor.Workspace.Services.Horizon;

namespace Lantedor.SecurityCenterMobile.Android.Services.Horizon;
internal sealed class HorizonWebBrowserCookieStorageService : IHorizonWebBrowserCookieStorageService
{
    public void ClearCookies()
    {
        Guard.IsNotNull(CookieManager.Instance, nameof(CookieManager.Instance));
        CookieManager.Instance.RemoveAllCookies(null);
    }
}
