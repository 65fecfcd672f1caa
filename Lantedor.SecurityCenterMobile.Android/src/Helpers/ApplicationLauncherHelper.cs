/*
 * Builds the launch intent for the "com.lantedor.platformmobile" package with the details of an
 * incoming VoIP call attached, and starts an activity from it. Call details are turned into a
 * Bundle, flagged with "IsCallLaunch" and stored under the "AppLaunchPayload" extra for the
 * launched activity to read. Each step logs and returns null on missing input, so
 * LaunchFromVoipCall quietly does nothing when no intent can be built.
 */
using Android.Content;
using Android.OS;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.SecurityCenterMobile.Common.Helpers;

namespace Lantedor.SecurityCenterMobile.Android.Helpers
{
    internal static class ApplicationLauncherHelper
    {
        public const string PackageName = "com.lantedor.platformmobile";
        
        public static void LaunchFromVoipCall(Context context, AndroidWebRtcCallDetails details)
        {
            Intent startApplicationIntent = GetStartApplicationForVoIPIntent(context, details);
  
            if (startApplicationIntent != null)
            {
                context.StartActivity(startApplicationIntent);
            }
        }

        public static Intent GetStartApplicationForVoIPIntent(Context context, AndroidWebRtcCallDetails details)
        {
            if (context == null || details == null)
            {
                Logger.Trace(typeof(ApplicationLauncherHelper), Logger.EventType.Error, "Unable to start application following a VOIP push", "Null arguments");

                return null;
            }

            // Android returns null here when the package is not installed or has no launcher
            // activity; that null is handled by AppendCallDetailsAsExtraInIntent.
            Intent startApplicationIntent = context.PackageManager.GetLaunchIntentForPackage(PackageName);

            return AppendCallDetailsAsExtraInIntent(startApplicationIntent, details);
        }

        public static Intent AppendCallDetailsAsExtraInIntent(Intent startApplicationIntent, AndroidWebRtcCallDetails details)
        {
            if (startApplicationIntent == null)
            {
                Logger.Trace(typeof(ApplicationLauncherHelper), Logger.EventType.Error, $"Unable to retreive the application package for {PackageName}", "Unavailable package");

                return null;
            }

            Bundle args = details.ToBundle();
            // The flag goes into the same bundle as the call details, so the receiver gets one
            // payload to read.
            args.PutBoolean("IsCallLaunch", true);

            startApplicationIntent.PutExtra("AppLaunchPayload", args);

            return startApplicationIntent;
        }
    }
}
