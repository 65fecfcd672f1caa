/*
 * Builds push notification payloads for Android and iOS as hand-assembled JSON strings, and a
 * property dictionary for VoIP pushes, from a Notification and a badge count. Title and body go
 * through Newtonsoft escaping. The shared trailing fields come from GetNotificationContent, which
 * quotes every value as a string. GetPayload decodes a Base64 payload back into ASCII text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Client.Model.Notifications
{
    /// <summary>
    /// Provide helper methods to manipulate data specific to device notifications
    /// </summary>
    public static class DeviceNotificationHelpers
    {
        #region Public Constants

        /// <summary>
        /// Field names written into both platform payloads and used as keys of the VoIP property
        /// dictionary.
        /// </summary>
        public const string BadgeKey = "badge";
        public const string BodyKey = "body";
        public const string DirectoryKey = "directoryId";
        public const string IsInMailboxKey = "isInMailbox";
        public const string PayloadKey = "payload";
        public const string PayloadTypeKey = "payloadType";
        public const string PriorityKey = "priority";
        public const string SoundKey = "sound";
        public const string SourceEntityKey = "sourceEntity";
        public const string TitleKey = "title";
        public const string UniqueIdKey = "uniqueId";
        public const string VersionKey = "version";

        #endregion 

        #region Public Methods

        /// <summary>
        /// Generate the appropriate notification format with platform-specific wrapping.
        /// </summary>
        public static string GetAndroidNotification(Notification notification, int badgeCount)
        {
            // Android notification format
            var message =
                 "{" + $"\"{PriorityKey}\":\"high\",\"data\" : "
                 + "{" + $"\"{BadgeKey}\":\"{badgeCount}\","
                 + $"\"{TitleKey}\":{JsonConvert.ToString(notification.Title)},"
                 + EscapedBody.Get(notification.Message) + ","
                 + GetNotificationContent(notification)
                 + "}}";

            // For a badge count of 3 the result has the shape {"priority":"high","data" :
            // {"badge":"3","title":...,"body":...,<shared fields>}}. The badge is quoted as a
            // string here, while the iOS form writes it as a number.
            return message;
        }

        /// <summary>
        /// Nests an aps block holding the payload type as category, an alert with title and body,
        /// content-available 1, a numeric badge and the default sound. The shared fields follow aps
        /// inside the payload object.
        /// </summary>
        public static string GetiOsNotification(Notification notification, int badgeCount)
        {
            // Ios notification format
            var message =
                 "{\"payload\":{\"aps\" : {\"category\" :" + "\"" + notification.PayloadType + "\"" + ","
                 + "\"alert\" : {"
                 + $"\"{TitleKey}\":{JsonConvert.ToString(notification.Title)},"
                 + EscapedBody.Get(notification.Message)
                 + "},"
                 + "\"Content-available\" : 1,"
                 + $"\"{BadgeKey}\": {badgeCount},"
                 + "\"sound\":\"default\"},"
                 + GetNotificationContent(notification)
                 + "}}";

            return message;
        }

        /// <summary>
        /// Returns the same shared fields as raw objects rather than quoted text, so IsInMailbox
        /// stays a bool and Version stays a Version object. Only the payload gets the quote
        /// escaping.
        /// </summary>
        public static IDictionary<String, Object> GetVoIPCustomProperties(Notification notification)
        {
            return new Dictionary<String, Object>()
            {
                { DirectoryKey, notification.DirectoryId },
                { IsInMailboxKey, notification.IsInMailbox },
                { PayloadKey, EscapeString(notification.Payload) },
                { PayloadTypeKey, notification.PayloadType },
                { SourceEntityKey, notification.SourceEntity},
                { UniqueIdKey, notification.UniqueId },
                { VersionKey, notification.Version }
            };
        }

        /// <summary>
        /// Decodes Base64 text into ASCII. Any failure, including null or invalid Base64, yields an
        /// empty string instead of an exception.
        /// </summary>
        public static string GetPayload(string payload)
        {
            return FromBytesString(payload);
        }

        #endregion

        #region Internal classes

        /// <summary>
        /// Serves only to make Newtonsoft serialize a message as a body property. The lowercase
        /// property name is what makes the output key match BodyKey.
        /// </summary>
        public class EscapedBody
        {
            #region Public Properties

            public string body { get; set; }

            #endregion

            #region Constructors

            private EscapedBody(string messageToEscape)
            {
                body = messageToEscape;
            }

            #endregion

            #region Public & Internal Methods

            public static string Get(string messageToEscape)
            {
                // escape the message
                var messageContent = JsonConvert.SerializeObject(new EscapedBody(messageToEscape));
                // erase redundancy added by EscapedBody
                messageContent = messageContent.Remove(0, 1);
                // For the message Hi, serializing gives {"body":"Hi"}. Dropping the first and last
                // characters removes the braces and leaves "body":"Hi", ready to splice into an
                // object. A null message gives "body":null.
                return messageContent.Remove(messageContent.Length - 1, 1);
            }

            #endregion
        }

        #endregion

        #region Private Methods

        private static string EscapeString(string stringToEscape)
        {
            // Only double quotes are escaped. A backslash or newline in the payload passes through
            // unchanged into the JSON string. A missing payload stays null and is written as empty.
            return stringToEscape?.Replace("\"", "\\\"");
        }

        private static string FromBytesString(string stringToConvert)
        {
            string retValue;
            try
            {
                byte[] bytes = Convert.FromBase64String(stringToConvert);
                // ASCII decoding turns any byte above 127 into a question mark.
                retValue = System.Text.Encoding.ASCII.GetString(bytes);
            }
            catch
            {
                retValue = string.Empty;
            }

            return retValue;
        }

        private static string GetNotificationContent(Notification notification)
        {
            StringBuilder notificationContent = new StringBuilder();
            notificationContent.Append($"\"{DirectoryKey}\":\"{notification.DirectoryId}\",");
            notificationContent.Append($"\"{IsInMailboxKey}\":\"{notification.IsInMailbox}\",");
            notificationContent.Append($"\"{PayloadKey}\":\"{EscapeString(notification.Payload)}\",");
            notificationContent.Append($"\"{PayloadTypeKey}\":\"{notification.PayloadType}\",");
            notificationContent.Append($"\"{SourceEntityKey}\":\"{notification.SourceEntity}\",");
            notificationContent.Append($"\"{UniqueIdKey}\":\"{notification.UniqueId}\",");
            notificationContent.Append($"\"{VersionKey}\":\"{notification.Version}\"");

            return notificationContent.ToString();
        }

        /// <summary>
        /// Reverse of FromBytesString: encodes the text as ASCII, where non-ASCII characters become
        /// question marks, and returns it as Base64.
        /// </summary>
        private static string ToBytesString(string stringToConvert)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(stringToConvert);
            return Convert.ToBase64String(bytes);
        }

        #endregion
    }
}
