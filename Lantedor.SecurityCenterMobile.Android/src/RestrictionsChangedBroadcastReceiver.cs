/*
 * Reapplies managed app restrictions when Android reports that they changed. MainActivity
 * registers an instance while resumed and also enforces restrictions once at creation. In both
 * places the same settings service receives the restrictions bundle as a dictionary.
 */
using Android.App;
using Android.Content;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Resources;
using Lantedor.SecurityCenterMobile.Android.Services;
using Lantedor.SecurityCenterMobile.Common.Helpers;
using System;
using System.ComponentModel.Design;
using System.IO;
using Android.Media;
using Lantedor.SecurityCenterMobile.Common.Services;
using Java.IO;
using Microsoft.Extensions.Logging;
using Boolean = Java.Lang.Boolean;
using File = Java.IO.File;

namespace Lantedor.SecurityCenterMobile.Android
{
   [BroadcastReceiver(Exported = false)]
   [IntentFilter(new[] { global::Android.Content.Intent.ActionApplicationRestrictionsChanged })]
   public class RestrictionsChangedBroadcastReceiver : BroadcastReceiver
   {
      public override void OnReceive(Context context, Intent intent)
      {
         Logger.Trace(this, "Debug", "RestrictionsChangedBroadcastReceiver.OnReceive", string.Empty);

         // Intents with any other action are ignored after the trace. Enforce runs only if the
         // settings service resolves.
         if (intent.Action == global::Android.Content.Intent.ActionApplicationRestrictionsChanged)
         {
            var restrictions = ((RestrictionsManager)context.GetSystemService(Context.RestrictionsService)).ApplicationRestrictions;
            InstanceResolver.Resolve<IEnforcedSettingsService>()?.Enforce(restrictions.ToDictionary());
         }
      }
   }
}
