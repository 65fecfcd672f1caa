namespace Lantedor.Mobile.Core.Permissions
{
    /// <summary>
    /// The device permissions the application asks for.
    /// </summary>
    public enum Permission
    {
        Camera,
        Microphone,
        Location,
        LocationWhenInUse,
        UserLocation,
        Photos,
        MediaLibrary,
        ExternalStorageWrite,
        Notifications,
        PostNotification,
        PostNotifications = PostNotification,
    }
}
