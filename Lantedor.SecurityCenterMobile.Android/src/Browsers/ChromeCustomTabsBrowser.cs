/*
 * Opens the sign-in URL in a Chrome Custom Tab from the current activity and, after a successful
 * result, starts MainActivity again so the app comes back to the front.
 */
using Android.Content;
using AndroidX.Browser.CustomTabs;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Uri = Android.Net.Uri;

namespace Lantedor.SecurityCenterMobile.Android.Browsers;

public class ChromeCustomTabsBrowser : AndroidBrowserBase
{
    /// <summary>
    /// Request code passed to StartActivityForResult for the custom tab.
    /// </summary>
    public const int ResultRequestCode = 1001;

    public ChromeCustomTabsBrowser(IApplicationContextProvider applicationContextProvider) : base(applicationContextProvider)
    {
    }

    protected override void OpenBrowser(Uri uri, Context? context = null)
    {
        using (CustomTabsIntent.Builder builder = new())
        using (CustomTabsIntent intent = builder.Build())
        {
            Intent intentObject = intent.Intent;
            // ClearTop closes activities above an existing instance of the target rather than
            // stacking a new copy on top of them.
            intentObject.AddFlags(ActivityFlags.ClearTop);
            intentObject.SetData(uri);
            ApplicationContextProvider.Activity.StartActivityForResult(intentObject, ResultRequestCode);
        }
    }

    protected override void OnBrowserResultReceived(OidcBrowserResult browserResult)
    {
        // UserCancel results return here, so MainActivity is restarted only on Success.
        if (browserResult.ResultType != OidcBrowserResultType.Success)
        {
            return;
        }

        Intent intent = new Intent(ApplicationContextProvider.ApplicationContext.ApplicationContext, typeof(MainActivity));
        intent.AddFlags(ActivityFlags.ClearTop);
        ApplicationContextProvider.Activity.StartActivity(intent);
    }
}
