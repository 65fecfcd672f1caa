using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Lantedor.Mobile.Client.Model
{
    //PushNotificationRegistrationBase is the base class for all the push notification registration related classes that we would use for the diffrent use cases.
    public abstract class PushNotificationRegistrationBase
    {
        //PushNotificationType is used to specify if it is a V1 registration or V2 registration.
        public PushNotificationServiceType PushNotificationServiceType { get; set; }

        //Tags is list of tags that we would be sending this registration under.
        public List<string> Tags { get; private set; }

        protected PushNotificationRegistrationBase(PushNotificationServiceType pushNotificationType, List<string> tags = null)
        {
            PushNotificationServiceType = pushNotificationType;
            // A null tag list becomes an empty one, so Tags is never null.
            Tags = tags ?? new List<string>();
        }

        public virtual JObject ToJObject()
        {
            // Both values are stored as JSON-encoded strings rather than nested JSON, so readers
            // must deserialize them a second time, as FromJObject does.
            return new JObject
            {
                { "PushNotificationServiceType", JsonConvert.SerializeObject(PushNotificationServiceType) },
                { "Tags", JsonConvert.SerializeObject(Tags) },
            };
        }
    }
}
