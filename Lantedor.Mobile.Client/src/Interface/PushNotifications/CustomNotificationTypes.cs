namespace Lantedor.Mobile.Interface.PushNotifications
{
    /// <summary>
    /// Payload types of the notifications that plug-in roles send to the phone; a notification's
    /// PayloadType names one of them, and the module that owns it builds the notification's
    /// envelope.
    /// </summary>
    public static class CustomNotificationTypes
    {
        /// <summary>
        /// Mission Control: an incident was triggered for the user.
        /// </summary>
        public static readonly Guid MissionControlIncident = new("{6E3C1D52-8A41-4F0B-9B7E-2F5A1C0D9E31}");

        /// <summary>
        /// Sipelia: an incoming voice call.
        /// </summary>
        public static readonly Guid SipeliaVoIP = new("{A4F2B7C9-3D15-4E68-8C2A-7B91E0F4D653}");

        /// <summary>
        /// Tells whether a notification's payload type (as sent, a GUID string) is an incoming call.
        /// </summary>
        public static bool IsVoIPType(string payloadType)
            => Guid.TryParse(payloadType, out var type) && type == SipeliaVoIP;
    }
}
