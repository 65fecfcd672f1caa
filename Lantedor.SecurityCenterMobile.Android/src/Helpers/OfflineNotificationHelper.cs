/*
 * Turns remote push data into app notifications along two paths. ParseIncomingNotification checks
 * the payload type: VoIP payloads are handed to the Android TelecomManager as an incoming call,
 * and everything else, including data whose type check throws, is shown as a toast notification by
 * ShowOfflineNotification. When the user taps a notification, HandleNotificationAction rebuilds
 * the notification from the intent's "RemoteMessage" bundle and publishes an
 * OfflineNotificationReceivedEvent with the clicked action. BuildNotification is shared by both
 * the show path and the tap path.
 */
using Android.Content;
using Android.OS;
using Android.Telecom;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interface.PushNotifications;
using Lantedor.SecurityCenterMobile.Common.Helpers;
using Lantedor.Workspace.Events;
using System;
using System.Collections.Generic;
using Lantedor.Workspace.Services;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;

namespace Lantedor.SecurityCenterMobile.Android.Helpers
{
    public class OfflineNotificationHelper
    {
        /// <summary>
        /// Resolved on first use in HandleNotificationAction and reused for later taps.
        /// </summary>
        private OfflineNotificationReceivedEvent _offlineNotificationReceivedEvent;
        
        /// <summary>
        /// Builds a OfflineNotification based on its string dictionary representation (from a remote message)
        /// </summary>
        public Mobile.Client.Model.Notifications.OfflineNotification BuildNotification(IDictionary<string, string> data)
        {
            // Only "directoryId" is checked for presence; every other key is read with the
            // indexer, so it must exist in the data.
            string title = data["title"];
            string message = data["body"];
            // Both uniqueId and badge must parse, or the method returns null. For example, a badge
            // of "3" with a non-GUID uniqueId yields null.
            if (Guid.TryParse(data["uniqueId"], out var uniqueId) && int.TryParse(data["badge"], out var badge))
            {
                Guid directoryId = Guid.Empty;

                if (data.ContainsKey("directoryId") && Guid.TryParse(data["directoryId"], out var dir))
                {
                    directoryId = dir;
                }

                // If sourceEntity does not parse, the out value stays Guid.Empty.
                Guid.TryParse(data["sourceEntity"], out var sourceEntity);

                string payload = data["payload"];
                string payloadType = data["payloadType"];

                var notification = new Mobile.Client.Model.Notifications.OfflineNotification(uniqueId, directoryId, title, message, sourceEntity, payloadType, payload, DateTime.UtcNow, badge);

                // An unparsable "isInMailbox" leaves IsInMailbox as the constructor set it.
                if (bool.TryParse(data["isInMailbox"], out var isInMailbox))
                {
                    notification.IsInMailbox = isInMailbox;
                }

                return notification;
            }

            return null;
        }

        /// <summary>
        /// Handles the in app action of clicking a notification
        /// </summary>
        public bool HandleNotificationAction(Intent intent)
        {
            try
            {
                if (intent == null)
                {
                    return false;
                }

                // The tapped notification carries the original push data as a bundle, which is
                // flattened back into the string dictionary BuildNotification expects.
                var remoteMessage = intent.GetBundleExtra("RemoteMessage");
                var clickedAction = intent.GetStringExtra("ClickedAction");
                // Defaults to 0 when the intent has no NotificationId extra.
                var notificationId = intent.GetIntExtra("NotificationId", 0);

                if (remoteMessage == null)
                {
                    return false;
                }

                var notification = BuildNotification(remoteMessage.ToStringDictionary());

                if (notification != null)
                {
                    var result = new NotificationResult
                    {
                        Action = NotificationAction.InAppAction,
                        ClickedAction = clickedAction,
                        Id = notificationId,
                        Payload = notification.Payload
                    };

                    // Resolved only when a notification was built, so a tap with no usable data
                    // never touches the container.
                    if (_offlineNotificationReceivedEvent == null)
                    {
                        _offlineNotificationReceivedEvent = InstanceResolver.Resolve<OfflineNotificationReceivedEvent>();
                    }

                    _offlineNotificationReceivedEvent.Publish(new OfflineNotificationReceivedEventArgs(notification, result));

                    return true;
                }
                else
                {
                    Logger.Trace(this, Logger.EventType.Error, "Notification action error", "Failed to build notification from message");
                }
            }
            catch (Exception e)
            {
                Logger.Trace(this, Logger.EventType.Error, "Notification action error", e.Message);
            }

            return false;
        }

        private INotificationResult ParseVoIPNotification(Context context, IDictionary<string, string> notificationData)
        {
            try
            {
                string directoryId = notificationData["directoryId"];
                string payload = notificationData["payload"];

                var telecomManager = (TelecomManager)context.GetSystemService(Context.TelecomService);
                var phoneAccountHandle = WebRtcPhoneAccountHandle.Handle;

                // The JSON payload must carry a Caller with Name and Extension; a missing Caller
                // throws and is logged below.
                var payloadData = JsonConvert.DeserializeObject<IncomingVoIPPushCallPayload>(payload);

                int extensionNumber;
                // A non-numeric extension leaves extensionNumber at 0.
                int.TryParse(payloadData.Caller.Extension, out extensionNumber);

                var webRtcCallDetails = new AndroidWebRtcCallDetails
                    (Guid.NewGuid(), payloadData.Caller.Name, extensionNumber, true, directoryId, payload, true);

                // The call is registered with the system telecom service under the shared WebRTC
                // phone account, which then drives the incoming-call flow; no notification result
                // is produced.
                telecomManager.AddNewIncomingCall(phoneAccountHandle, webRtcCallDetails.ToBundle());
            }
            catch (Exception ex)
            {
                Logger.Trace(this, Logger.EventType.Error, "An error occured while parsing the VoIP payload.", ex.ToString());
            }

            // Returns null in every case, so callers of the VoIP path get no INotificationResult.
            return null;
        }

        internal INotificationResult ParseIncomingNotification(Context context, IDictionary<string, string> notificationData)
        {
            try
            {
                // A missing "payloadType" key or a failing type check is caught below and falls
                // through to a regular notification.
                if (CustomNotificationTypes.IsVoIPType(notificationData["payloadType"]))
                {
                    return ParseVoIPNotification(context, notificationData);
                }
            }
            catch (Exception ex)
            {
                Logger.Trace(this, Logger.EventType.Error, "An error occured while parsing the payload type. Parsing notification as a regular offline notification.", ex.Message);
            }

            return ShowOfflineNotification(notificationData);
        }

        internal INotificationResult ShowOfflineNotification(IDictionary<string, string> notificationData)
        {
            // BuildNotification can return null, in which case no notification is shown.
            var notification = BuildNotification(notificationData);

            if (notification == null)
            {
                Logger.Trace(this, Logger.EventType.Error, "Notification error", "Failed to build notification from message");
                return null;
            }

            var platformOptions = new PlatformOptions
            {
                SmallIconDrawable = AndroidApp.GetNotificationIconId()
            };

            // Init runs before each new ToastNotification so the notification icon is set before
            // Notify is called.
            ToastNotification.Init(null, platformOptions);

            var plugin = new ToastNotification();

            var options = new NotificationOptions
            {
                NotificationData = notificationData,
                Title = notification.Title,
                Description = notification.Message,
                IsClickable = true,
                AllowTapInNotificationCenter = true
            };

            // Result blocks the calling thread until the toast plugin finishes notifying.
            return plugin.Notify(options).Result;
        }
    }
}
