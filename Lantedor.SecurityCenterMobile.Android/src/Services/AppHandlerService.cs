/*
 * Opens a URI in whichever app handles it and reports whether an activity was started. The work
 * runs synchronously, and the result is returned as an already completed task.
 */
using Android.Content;
using Lantedor.Mobile.Core.Services;
using System.Threading.Tasks;
using Android.Net;
using Microsoft.Maui.Platform;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
    public class AppHandlerService : IAppHandlerService
    {
        public Task<bool> LaunchApp(string uri)
        {
            bool canLaunchAppLink = false;
            try
            {
				// Starting an activity from the application context here requires the NewTask flag.
				var androidUri = global::Android.Net.Uri.Parse(uri.ToString());
				var intent = new Intent(Intent.ActionView, androidUri);
				intent.AddFlags(ActivityFlags.NewTask);
				global::Android.App.Application.Context.StartActivity(intent);

				canLaunchAppLink = true;
			}
            catch (ActivityNotFoundException)
            {
				canLaunchAppLink = false;

			}
            

            // False only when no activity handles the URI; other exceptions are not caught and
            // reach the caller.
            return Task.FromResult(canLaunchAppLink);
        }
    }
}
