namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Kind of device token: the one for regular push notifications or the one for VoIP call
    /// notifications. Each kind is known under the several names its users give it.
    /// </summary>
    public enum TokenContext
    {
        PushNotification = 0,
        Push = PushNotification,
        PushToken = PushNotification,
        FcmNewToken = PushNotification,

        VoIP = 1,
        Voip = VoIP,
        VoIPPushToken = VoIP,
    }
}
