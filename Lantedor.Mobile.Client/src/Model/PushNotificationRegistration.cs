using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client.Model
{
    //PushNotificationRegistration is the class which is used to create a push notification registration.
    public class PushNotificationRegistration : PushNotificationRegistrationBase
    {
        //Push Handle is the handle that is going to be returned from Apple/Google after successful registration for push notification.
        public string PushHandle { get; private set; }

        //DeviceId is the unique identifier of the handset.
        public string DeviceId { get; private set; }

        /// <summary>
        /// This would be the app's bundle Id. Could be something like "Com.Lantedor.MyApp.Debug", or
        /// "Com.Lantedor.MyApp.Release", and this way APNS can certify VoIP (Apple only) and normal push notification tokens separately depending on the bundle Id,
        /// which allows us to separate our Debug and Release builds.
        /// Can be set to "TBD"
        /// </summary>
        public string BundleId { get; private set; }

        /// <summary>
        /// This would be the Voip token that APPLE will generate for apps that contain the Voip capability.The Voip specific app intents can be launched when a Voip notification is received.
        /// Can be set to "TBD"
        /// </summary>
        public string VoIPToken { get; private set; }

        /// <summary>
        /// Used to determine which APNS service (development versus non-development) to use to send the actual Voip notification to apple.IMPORTANT: the bundle Id and IsVoIPTokenMeantForProd mus have right combination otherwise the Voip notification will NOT be delivered to the device(Dev builds use bundle id that ends with ".Dev")
        /// </summary>
        public bool IsVoIPTokenMeantForProd { get; private set; }

        public PushNotificationRegistration(PushNotificationServiceType pushNotificationType, string deviceId, string pushHandle, string bundleId = null,
            string voipToken = null, bool? isVoIPTokenMeantForProd = null, List<string> tags = null) : base(pushNotificationType, tags)
        {
            // Push handle and device id are kept as given, including null.
            PushHandle = pushHandle;
            DeviceId = deviceId;
            // Empty or null bundle id and VoIP token are replaced with "TBD" so the serialized
            // registration always carries a value.
            BundleId = string.IsNullOrEmpty(bundleId) ? "TBD" : bundleId;
            VoIPToken = string.IsNullOrEmpty(voipToken) ? "TBD" : voipToken;
            // A missing prod flag means development APNS; it must match the bundle id or VoIP
            // notifications are not delivered.
            IsVoIPTokenMeantForProd = isVoIPTokenMeantForProd ?? false;
        }

        /// <summary>
        /// Adds these fields after the base ones; Add throws if a key already exists, so a subclass
        /// cannot reuse these names.
        /// </summary>
        public override JObject ToJObject()
        {
            var jObject = base.ToJObject();
            jObject.Add("PushHandle", PushHandle);
            jObject.Add("DeviceId", DeviceId);
            jObject.Add("BundleId", BundleId);
            jObject.Add("VoIPToken", VoIPToken);
            jObject.Add("IsVoIPTokenMeantForProd", IsVoIPTokenMeantForProd);
            return jObject;
        }

        public static PushNotificationRegistration FromJObject(JObject jObject)
        {
            // The service type and tags were written as JSON strings by ToJObject, hence the extra
            // deserialize step; a missing token makes this throw.
            var notificationType = JsonConvert.DeserializeObject<PushNotificationServiceType>(jObject.SelectStringToken("PushNotificationServiceType"));
            var tags = JsonConvert.DeserializeObject<List<string>>(jObject.SelectStringToken("Tags"));
            var pushHandle = jObject.SelectStringToken("PushHandle");
            var deviceId = jObject.SelectStringToken("DeviceId");
            var bundleId = jObject.SelectStringToken("BundleId");
            var voIPToken = jObject.SelectStringToken("VoIPToken");
            bool? isVoIPTokenMeantForProd = jObject.SelectBoolToken("IsVoIPTokenMeantForProd");
            // Goes through the constructor, so an empty bundle id or token read back becomes "TBD"
            // again.
            return new PushNotificationRegistration(notificationType, deviceId, pushHandle, bundleId, voIPToken, isVoIPTokenMeantForProd, tags);
        }
    }
}
