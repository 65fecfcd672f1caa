/*
 * Activity that catches links with the com.lantedor.platformmobile scheme, passes the URL on and
 * brings MainActivity to the front. OnCreate publishes the URL on CustomUrlSchemeCallbackEvent,
 * sends it through ActivityMediator, starts MainActivity with the same data, and then finishes
 * itself whether or not a URL was present.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.SecurityCenterMobile.Android;

[Activity(Label = "CustomUrlSchemeInterceptorActivity"
          , Exported = true
         , ConfigurationChanges = Microsoft.Maui.ApplicationModel.ConfigChanges.ScreenSize | Microsoft.Maui.ApplicationModel.ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
[IntentFilter(new string[] { Intent.ActionView }, DataScheme = "com.lantedor.platformmobile", Categories = new string[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
public class CustomUrlSchemeInterceptorActivity : AppCompatActivity
{
    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Null when the activity is launched without data; in that case only Finish runs.
        var rep = this.Intent?.Data?.ToString();
        if (rep != null)
        {
            // System.Uri throws UriFormatException if the string is not a valid absolute URI.
            var uri = new Uri(rep);
            var absoluteUrl = uri.AbsoluteUri;


            var workspaceSecurityCenterClient = InstanceResolver.Resolve<IWorkspaceSecurityCenterClient>();

            var customSchemeCallbackEvent = InstanceResolver.Resolve<CustomUrlSchemeCallbackEvent>();
            customSchemeCallbackEvent?.Publish(absoluteUrl);

            ActivityMediator.Instance.Send(absoluteUrl);

            var resultIntent = new Intent(ApplicationContext?.ApplicationContext, typeof(MainActivity));
            // NewTask is needed because the start goes through the application context rather than
            // an activity; ReorderToFront brings a running MainActivity to the top instead of
            // stacking a new one.
            resultIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ReorderToFront);
            resultIntent.SetData(this.Intent?.Data);
            ApplicationContext?.StartActivity(resultIntent);
        }
        this.Finish();
    }
}
