/*
 * Hosts the app as its portrait-locked launcher activity and adds Android behavior on top of the
 * shared MAUI app setup. Creation runs in two steps: OnWillCreateApp first sets the theme, window,
 * saved state and toast platform, and OnDidCreateApp later requires the current main page to be a
 * MainAppPage. OnDidCreateApp then wires orientation and display events, managed restrictions,
 * push call payloads, the back button and link events. Because the launch mode is single top,
 * later launches arrive through OnNewIntent, which replaces Intent so that payload and link
 * handling run again on the new data. The restrictions receiver is registered only between
 * OnResume and OnPause, and both event subscriptions are dropped in OnDestroy.
 */
using System;
using Android;
using Android.OS;
using Android.Runtime;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;
using Android.Views;
using Android.Webkit;



using Lantedor.Mobile.Core;
using Lantedor.Mobile.UI;

using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.SecurityCenterMobile.Android.Helpers;
using Lantedor.SecurityCenterMobile.Android.Renderers;
using Lantedor.SecurityCenterMobile.Android.Services;
using Lantedor.SecurityCenterMobile.Common;
using Lantedor.SecurityCenterMobile.Common.Entities;
using Lantedor.SecurityCenterMobile.Common.Events;
using Lantedor.SecurityCenterMobile.Common.Services;
using Android.Gms.Common;
using Lantedor.SecurityCenterMobile.Common.Helpers;
using Console = System.Console;
using CommunityToolkit.Diagnostics;
using FeatureFlags = Lantedor.Client.FeatureFlags;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Microsoft.Maui.Devices;

namespace Lantedor.SecurityCenterMobile.Android
{
   /// <summary>
   /// Orientation, size and layout changes are declared handled here, so the activity is not
   /// recreated when they happen; portrait is the starting lock that
   /// OnSupportedOrientationsChangeEvent may later relax.
   /// </summary>
   [Activity(
       Theme = "@style/splashscreen",
       MainLauncher = true,
       ConfigurationChanges = ConfigChanges.Density | ConfigChanges.SmallestScreenSize |
                              ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.ScreenLayout |
                              ConfigChanges.Orientation | ConfigChanges.Navigation,
       ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ResizeableActivity = true)]
   public sealed class MainActivity : GenMainActivity
      {
         public const string TAG = "MainActivity";
         private readonly OfflineNotificationHelper _offlineNotificationHelper = new OfflineNotificationHelper();
         private RestrictionsChangedBroadcastReceiver _broadcastReceiver;
         private DeviceDisplayInfoChangedEvent _deviceDisplayInfoChangedEvent;
         private SupportedOrientationsChangeEvent _supportedOrientationsChangeEvent;
         private Func<bool> _hardwareBackButtonHandler;
         /// <summary>
         /// Set on each creation to this activity's window so that other code can reach it
         /// statically.
         /// </summary>
         public static Window MainWindow { get; private set; }

         protected override void OnWillCreateApp(Bundle savedInstanceState)
         {
            base.OnWillCreateApp(savedInstanceState);

            SetTheme(Resource.Style.AppTheme);

            // Logs each launch extra read as a string; an extra of another type logs as null.
            if (Intent?.Extras != null)
            {
               foreach (var key in Intent.Extras.KeySet())
               {
                  var value = Intent.Extras.GetString(key);

                  Log.Debug(TAG, "Key: {0} Value: {1}", key, value);
               }
            }

            MainWindow = Window;
            // Saved state reaches the street view renderer through a static property rather than
            // through a call.
            ExtendedStreetViewRenderer.Bundle = savedInstanceState;

            // Toasts are set up with the app's notification icon as their small icon.
            var platformOptions = new PlatformOptions { SmallIconDrawable = AndroidApp.GetNotificationIconId() };
            ToastNotification.Init(this, platformOptions);

             RequestedOrientation = ScreenOrientation.Portrait; // Mandatory to prevent the activity to always re-created for orientation change(https://developer.android.com/guide/topics/resources/runtime-changes)
         }

         protected override void OnDidCreateApp(Bundle savedInstanceState)
         {
            base.OnDidCreateApp(savedInstanceState);

            IsPlayServicesAvailable();

            StartListeningToOnSupportedOrientationsChangeEvent();
            StartListeningToDeviceDisplayInfoChangedEvent();

            // Restrictions are enforced once at creation; later changes come through the broadcast
            // receiver while the activity is resumed. Enforce is skipped if the service does not
            // resolve.
            var restrictions = ((RestrictionsManager)GetSystemService(RestrictionsService)).ApplicationRestrictions;

            InstanceResolver.Resolve<IEnforcedSettingsService>()?.Enforce(restrictions.ToDictionary());

            // Created here but registered only in OnResume.
            _broadcastReceiver = new RestrictionsChangedBroadcastReceiver();

            // False marks a cold launch; OnNewIntent passes true.
            ParseIntentForPushNotificationCall(Intent, false);

            var mainAppPage = Microsoft.Maui.Controls.Application.Current?.MainPage as MainAppPage;
            // Throws if there is no main page or it is another page type, so the next line can
            // dereference it safely.
            Guard.IsNotNull(mainAppPage, nameof(mainAppPage));

            // OnBackPressed asks this navigation handler first and falls back to the default only
            // when it returns false.
            _hardwareBackButtonHandler = mainAppPage.MainNavigation.AndroidHardwareBackButtonPressed;
            NativeMedia.Platform.Init(this, savedInstanceState);

            PublishOpenedAppFromLinkEvent();
         }

         /// <summary>
         /// Hands the "AppLaunchPayload" bundle to the call initiator adapter; intents without that
         /// bundle do nothing.
         /// </summary>
         private void ParseIntentForPushNotificationCall(Intent intent, bool isFromResume)
         {
            var pushNotificationCallInitiatorAdapter = InstanceResolver.Resolve<IPushNotificationCallInitiatorAdapter>();
            var extras = intent.GetBundleExtra("AppLaunchPayload");
            if (extras is not null)
            {
               pushNotificationCallInitiatorAdapter.Initialize(extras, isFromResume);
            }
         }

         private void PublishOpenedAppFromLinkEvent()
         {
            // Publishes the intent's data string, which may be null, only when the
            // open-camera-from-link flag is on.
            if (InstanceResolver.Resolve<IFeatureFlagService>().IsFlagEnabled(FeatureFlags.OpenCameraFromLink))
            {
               InstanceResolver.Resolve<OpenedAppFromLinkEvent>().Publish(Intent.DataString, false);
            }
         }

         /// <summary>
         /// Request code 1001 carries the result of a custom URL scheme flow. A cancel publishes
         /// "UserCancel", and any other result publishes data's URI string, which may be null.
         /// </summary>
         protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
         {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 1001)
            {
               var activityMediator = ActivityMediator.Instance;
               var customUrlSchemeCallbackEvent = InstanceResolver.Resolve<CustomUrlSchemeCallbackEvent>();
               if (resultCode == Result.Canceled)
               {
                  customUrlSchemeCallbackEvent.Publish("UserCancel", false);
                  activityMediator.Cancel();
               }
               else
               {
                  var result = data?.DataString;
                  customUrlSchemeCallbackEvent.Publish(result, false);
                  activityMediator.Send(result);
               }
            }

            // This check runs for every request code, so a 1001 result is also offered to the
            // media picker.
            if (NativeMedia.Platform.CheckCanProcessResult(requestCode, resultCode, data))
            {
               NativeMedia.Platform.OnActivityResult(requestCode, resultCode, data);
            }
         }

         protected override void OnNewIntent(Intent intent)
         {
            base.OnNewIntent(intent);

				// Replacing Intent lets later reads, such as OnResume's notification check and the
				// link event, see the new intent and not the launch one.
				Intent = intent;
				ParseIntentForPushNotificationCall(Intent, true);
            PublishOpenedAppFromLinkEvent();
         }

         protected override void OnPause()
         {
            base.OnPause();

            // Paired with the registration in OnResume, so restriction broadcasts are handled only
            // while the activity is in the foreground.
            UnregisterReceiver(_broadcastReceiver);
         }

         protected override void OnResume()
         {
            base.OnResume();

            RegisterReceiver(_broadcastReceiver, new IntentFilter(Intent.ActionApplicationRestrictionsChanged));

            // A handled notification action clears Intent so that the next resume does not handle
            // the same action again.
            if (_offlineNotificationHelper.HandleNotificationAction(Intent))
            {
               Intent = null;
            }
         }


         private void StartListeningToOnSupportedOrientationsChangeEvent()
         {
            _supportedOrientationsChangeEvent = InstanceResolver.Resolve<SupportedOrientationsChangeEvent>();
            _supportedOrientationsChangeEvent.Subscribe(OnSupportedOrientationsChangeEvent, EventThreadOption.UIThread);
         }

         private void StopListeningToOnSupportedOrientationsChangeEvent()
         {
            _supportedOrientationsChangeEvent.Unsubscribe();
         }

         private void OnSupportedOrientationsChangeEvent(PageViewModelBase vm)
         {
            // A view model that supports landscape unlocks rotation with Unspecified; any other
            // locks the activity back to portrait.
            RequestedOrientation = vm.SupportsLandscape ? ScreenOrientation.Unspecified : ScreenOrientation.Portrait;
         }

         private void StartListeningToDeviceDisplayInfoChangedEvent()
         {
            _deviceDisplayInfoChangedEvent = InstanceResolver.Resolve<DeviceDisplayInfoChangedEvent>();
            _deviceDisplayInfoChangedEvent.Subscribe(OnDeviceDisplayInfoChanged, EventThreadOption.UIThread);
         }

         private void StopListeningToDeviceDisplayInfoChangedEvent()
         {
            _deviceDisplayInfoChangedEvent.Unsubscribe();
         }

         private void OnDeviceDisplayInfoChanged(DisplayInfo displayInfo)
         {
            // Landscape goes fullscreen; portrait or any other orientation clears the flag.
            if (displayInfo.Orientation == DisplayOrientation.Landscape)
            {
               Window.AddFlags(WindowManagerFlags.Fullscreen);
            }
            else
            {
               Window.ClearFlags(WindowManagerFlags.Fullscreen);
            }
         }

         protected override void OnDestroy()
         {
            // Before teardown, broadcasts an end-call payload that only holders of the broadcast
            // permission can receive, then drops both event subscriptions.
            var intent = new Intent("com.lantedor.platformmobile.webrtc.background").PutExtra("PAYLOADTYPE", "ENDCALL_CALL_ACTION");
            this.SendBroadcast(intent, "com.lantedor.platformmobile.permission.BROADCAST");
            StopListeningToOnSupportedOrientationsChangeEvent();
            StopListeningToDeviceDisplayInfoChangedEvent();
            base.OnDestroy();
         }

         public override void OnBackPressed()
         {
            // A null handler counts as not handled.
            if (_hardwareBackButtonHandler?.Invoke() ?? false)
            {
               return;
            }

            base.OnBackPressed();
         }

         /// <summary>
         /// Returns true only on success. A user-resolvable error is just logged, while any other
         /// error also finishes the activity; both cases return false.
         /// </summary>
         public bool IsPlayServicesAvailable()
         {
            var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
               if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
               {
                  Console.WriteLine("Error:" + GoogleApiAvailability.Instance.GetErrorString(resultCode));
               }
               else
               {
                  Console.WriteLine("Error: Play services not supported");
                  Finish();
               }
               return false;
            }
            return true;
         }
      }
}
